// The prefabs the game's code instantiates from Resources, as the engine's part: for each path, the game's scripts on it
// and the few engine parts the code reads (colliders with their tag and layer, Animator, AudioSource, Rigidbody,
// MeshRenderer, named children). Art-only paths are left to Resources' blank placeholder, and the serialized fields not
// set here to the blank children of StandIn.Prefabs.Register.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using StandIn;

namespace Host
{
    public static class PrefabTable
    {
        public const int WaterLayer = 4;
        // The height the shoot camera looks along: target centres sit there, so a shot aimed straight ahead is central.
        public const float EyeY = 0.761f, EyeZ = -35.85f;

        static GameObject Add(GameObject parent, string name, params Type[] types) => Prefabs.AddChild(parent, name, types);
        static T Get<T>(GameObject g) => g.GetComponent<T>();
        static void Set(Component c, string field, object value) => c.GetType().GetField(field)?.SetValue(c, value);
        static GameObject At(GameObject g, float x, float y, float z) { g.transform.localPosition = new Vector3(x, y, z); return g; }

        static void Reg(string path, Type[] scripts, Action<GameObject> build = null)
        {
            var g = Prefabs.Create(path.Substring(path.LastIndexOf('/') + 1), scripts);
            build?.Invoke(g);
            Prefabs.Register("prefab/" + path, g);
        }
        static Type[] T(params Type[] t) => t;

        // A Button or Toggle whose click or onValueChanged calls the method on the target, as the prefab's stored listener does.
        static T Call<T>(GameObject parent, string name, GameObject target, string method, params Type[] more) where T : Selectable
        {
            var g = Add(parent, name, more.Prepend(typeof(T)).Append(typeof(StoredCall)).ToArray());
            Get<StoredCall>(g).target = target;
            Get<StoredCall>(g).method = method;
            return Get<T>(g);
        }
        static void Coin(GameObject g) => Add(g, "coin", typeof(Text), typeof(CoinUpdater));
        static ShopToggleGroup Dots(GameObject page, int n)
        {
            var g = Add(page, "tgroup", typeof(ShopToggleGroup));
            Get<ShopToggleGroup>(g).toggles = Enumerable.Range(1, n).Select(i => Get<Toggle>(Add(g, "dot" + i, typeof(Toggle)))).ToList();
            return Get<ShopToggleGroup>(g);
        }
        // The wind-arrow and bow sight buttons, and the item icons whose Image sprites the HUDs read.
        static void Hud(GameObject g, Component hud)
        {
            Set(hud, "Item1", Add(g, "Item1", typeof(Image)));
            Set(hud, "timeobj", Add(g, "timeobj", typeof(Image)));
            Set(hud, "winds", Enumerable.Range(1, 5).Select(i => Call<Button>(g, "wind" + i, g, "OnWind" + i + "BtnClick", typeof(Image))).ToArray());
            Set(hud, "miaozhun", Call<Button>(g, "miaozhun", g, "OnClickMiaozhun"));
            Set(hud, "WindBg", Add(g, "WindBg", typeof(Wind), typeof(Animator)));
        }

        // A target: the script, its AudioSource, a "move" part carrying the centre with the "jianba" face collider (the
        // rings reach 0.6005 m; 0.5 m deep, more than an arrow flies in a frame), and the blinks shan_1..shan_11.
        static void Target(string path, Type script, int mode, float rootY, int ways = 0)
        {
            Reg(path, T(script, typeof(AudioSource)), g =>
            {
                var move = Add(g, script == typeof(AnimalJianba) ? "body" : "move");
                var center = At(Add(move, "center", typeof(BoxCollider)), 0, EyeY - rootY, 0);
                center.tag = "jianba";
                Get<BoxCollider>(center).isTrigger = true;
                Get<BoxCollider>(center).size = new Vector3(1.2f, 1.2f, 0.5f);
                var shan = Add(center, "shan");
                for (int i = 1; i <= 11; i++) Add(shan, "shan_" + i).SetActive(false);
                var s = g.GetComponent(script);
                Set(s, "center", center.transform);
                Set(s, "shan", shan.transform);
                Set(s, "move", move.transform);
                Set(s, "JianBaMode", mode);
                if (ways == 0) return;
                Set(s, "ListSize", ways);
                var path4 = new[] { new Vector3(-1.2f, 0, 0), new Vector3(1.2f, 0, 0), new Vector3(1.2f, 0.5f, 0), new Vector3(-1.2f, 0.5f, 0) };
                for (int i = 0; i < ways; i++) Add(g, "way0 (" + i + ")").transform.localPosition = path4[i % 4];
                move.transform.localPosition = path4[0];
            });
        }

        public static void RegisterAll()
        {
            // start view
            Reg("ui/startPanel", T(typeof(ViewStart)), g =>
            {
                var v = Get<ViewStart>(g);
                var m = Add(g, "mission", typeof(Button), typeof(MissionButton));   // a direct child: missionPanel goes to its parent's parent
                v.mission = Get<Button>(m);
                Get<MissionButton>(m).self = v.mission;
                v.daily = Call<Button>(g, "daily", g, "OnClickDaily");
                v.Sound = Call<Toggle>(g, "Sound", g, "OnSoundClick");
                v.Music = Call<Toggle>(g, "Music", g, "OnMusicClick");
                Coin(g);
            });
            Reg("ui/dailyPanel", T(typeof(DailyPanel)));                            // btns: seven DailyButtons from Register
            Reg("ui/missionPanel", T(typeof(MissionPanel)), g =>                  // one picture for each of the four missions
                Get<MissionPanel>(g).pics = Enumerable.Range(1, 4).Select(i => Add(g, "pic" + i, typeof(Image))).ToList());
            Reg("ui/buySurePanel", T(typeof(BuySurePanel)));
            Reg("ui/coinNotEnoughPanel", T(typeof(CoinNotEnoughPanel)));
            Reg("hero/ready_nan", T(typeof(HeroPos), typeof(Animator)), g => Get<HeroPos>(g).sex = 1);
            Reg("hero/ready_nv", T(typeof(HeroPos), typeof(Animator)), g => Get<HeroPos>(g).sex = 2);

            // map view
            Reg("ui/bigMapPanel", T(typeof(ViewBigMap)), Coin);
            Reg("ui/mapSelect", T(typeof(MapSelect)), g =>
            {
                var pv = Add(g, "pageView", typeof(PageView));
                var pages = Enumerable.Range(1, 4).Select(i => Add(pv, "map" + i, typeof(Image), typeof(SingleMap))).ToArray();
                Get<PageView>(pv).pages = pages;
                Get<MapSelect>(g).pageView = Get<PageView>(pv);
                Get<MapSelect>(g).imgs = pages.Select(Get<Image>).ToArray();
                Get<MapSelect>(g).left = Call<Button>(g, "left", g, "OnClickPrevious");
                Get<MapSelect>(g).right = Call<Button>(g, "right", g, "OnClickNext");
            });
            Reg("ui/stageSelect", T(typeof(StageSelect)), g =>
                Get<StageSelect>(g).objs = Enumerable.Range(1, GameConfig.LevelNum).Select(i =>
                {
                    var b = Add(g, "stage" + i, typeof(StageButton), typeof(Button));
                    Get<Button>(b).interactable = false;                             // only an unlocked level enables it
                    foreach (var f in new[] { "star1", "star2", "star3", "metal" })   // hidden: a locked level leaves them as they are
                    {
                        var mark = Add(b, f);
                        mark.SetActive(false);
                        Set(Get<StageButton>(b), f, mark);
                    }
                    return b;
                }).ToArray());
            Reg("ui/giftPanel", T(typeof(GiftPanel)), g =>
            {
                var p = Get<GiftPanel>(g);
                p.breathAnimation = "breath"; p.openAnimation = "open";
                // the coin badge and Play are shown by OnClickGet
                (p.Coin = Get<RectTransform>(Add(g, "Coin", typeof(RectTransform)))).gameObject.SetActive(false);
                (p.Play = Get<Button>(Add(g, "Play", typeof(Button)))).gameObject.SetActive(false);
            });

            // shop view
            Reg("ui/shopPanel", T(typeof(shopPanel)), g =>
            {
                var sp = Get<shopPanel>(g);
                sp.BowPanel = Add(g, "BowPanel", typeof(BowPanel));
                sp.ArrowPanel = Add(g, "ArrowPanel", typeof(ArrowPanel));
                sp.ComPanel = Add(g, "ComPanel", typeof(ComPanel));
                sp.ArrowPanel.SetActive(false);                                    // hidden pages: woken only when their tab opens
                sp.ComPanel.SetActive(false);
                Get<BowPanel>(sp.BowPanel).tgroup = Dots(sp.BowPanel, 4);
                Get<ArrowPanel>(sp.ArrowPanel).tgroup = Dots(sp.ArrowPanel, 2);
                Get<ComPanel>(sp.ComPanel).tgroup = Dots(sp.ComPanel, 5);
                foreach (var page in new[] { sp.BowPanel, sp.ArrowPanel, sp.ComPanel })       // buy or equip
                    Set(page.GetComponent<MonoBehaviour>(), "coin", Call<Button>(page, "coin", page, "OnEquipClick"));
                foreach (var tab in new[] { "bow", "arrow", "com" })
                    Get<ChildPanel>(Add(g, "tab_" + tab, typeof(ChildPanel))).name = tab;
                Coin(g);
            });

            // pvp view
            Reg("ui/pvpPanel", T(typeof(PvpPanel)));                                 // root: a direct child, as the layers need
            Reg("ui/pvpReadyPanel", T(typeof(PvpReadyPanel)));
            Reg("ui/pvpMatchPanel", T(typeof(PvpMatchPanel)));
            Reg("ui/gamePanelPVP", T(typeof(GamePanelPvp)), g =>
            {
                var hud = Get<GamePanelPvp>(g);
                Hud(g, hud);
                hud.TurnTxt = Add(g, "TurnTxt", typeof(TurnCtrl));
                hud.TurnTxt.SetActive(false);                                      // SceneGame turns it on for each turn
            });
            Reg("ui/pvpOverPanel", T(typeof(PvpOverPanel)));

            // game view
            Reg("ui/gamePanel", T(typeof(ViewGame)), g =>
            {
                var hud = Get<ViewGame>(g);
                Hud(g, hud);
                hud.pause = Call<Button>(g, "pause", g, "OnPauseClick");
                hud.Increase = Get<RectTransform>(Add(g, "Increase", typeof(Image)));
                hud.Decrease = Get<RectTransform>(Add(g, "Decrease", typeof(Image)));
                hud.ColorSwitch = Add(g, "ColorSwitch", typeof(ColorSwitch));
                hud.ColorSwitch.SetActive(false);                                  // shown by Msg_EnableBuff on special levels
            });
            Reg("ui/stageInfoPanel", T(typeof(StageInfo)));
            foreach (var n in new[] { "", "1" })
            {
                Reg("ui/pausePanel" + n, T(typeof(PausePanel)), g => Get<PausePanel>(g).Native = n == "1");
                Reg("ui/winPanel" + n, T(typeof(WinPanel)), g => Get<WinPanel>(g).Native = n == "1");
                Reg("ui/losePanel" + n, T(typeof(LosePanel)), g => Get<LosePanel>(g).Native = n == "1");
            }
            Reg("ui/revivePanel", T(typeof(RevivePanel)));
            Reg("ui/ratePanel", T(typeof(RatePanel)));
            Reg("ui/earnPanel", T(typeof(earnPanel)));
            Reg("ui/bowRangePanel", T(typeof(BowRangePanel)));
            Reg("ui/tip", T(typeof(CompleteTip)));
            Reg("ui/complete", T(typeof(CompleteTip)));
            Reg("ui/guide", T(typeof(GuidePanel)), g => Add(g, "finger", typeof(RectTransform), typeof(HandAct)));

            // the hand: placed at the shoot camera, its sight point straight ahead, the arrow mounted on "J"
            Reg("hero/GG", T(typeof(Breath), typeof(Animator)), g =>
            {
                At(g, 0, EyeY, EyeZ);
                At(Add(g, "J"), 0.1f, -0.15f, 0.6f);
                Get<Breath>(g).zhunxingTrans = At(Add(g, "zhunxing"), 0, 0, 2).transform;
            });
            for (int i = 1; i <= 6; i++)
                Reg("arrow/arrow_" + i, T(typeof(Arrow), typeof(MeshRenderer), typeof(BoxCollider), typeof(Rigidbody)), g =>
                {
                    Get<BoxCollider>(g).isTrigger = true;
                    Get<BoxCollider>(g).size = new Vector3(0.05f, 0.05f, 0.05f);
                    Get<Rigidbody>(g).isKinematic = true;
                    Get<Rigidbody>(g).useGravity = false;
                });
            // the wall at the target plane that the aim ray hits
            Reg("wall/wall", T(typeof(BoxCollider)), g => { g.layer = WaterLayer; Get<BoxCollider>(g).size = new Vector3(200, 200, 0.1f); });

            Target("jianba/jianba_guding_1", typeof(Jianba), 1, 0.019f);
            Target("jianba/xueren", typeof(Jianba), 1, 0.019f);
            Target("jianba/jianba_yidong_1", typeof(Jianba), 2, 0.01f);
            // the special modes the level data uses
            Target("jianba/jianba_sp_3", typeof(Jianba), 3, 0.01f);
            Target("jianba/jianba_sp_5", typeof(SpecialJianba), 5, 0.15f, 4);
            for (int i = 1; i <= 5; i++) Target("jianba/jianba_anim_" + i, typeof(AnimalJianba), 4, 0.15f);

            // the special level's frame: turned up so that the grid Jiazi lays out in its x-z plane stands upright,
            // with nine gift boxes (red 1, yellow 2, blue 3)
            Reg("jianba/jiazi", T(typeof(Jiazi)), g =>
            {
                g.transform.localRotation = Quaternion.Euler(-90, 0, 0);
                Get<Jiazi>(g).boxs = Enumerable.Range(0, 9).Select(i =>
                {
                    var b = Add(g, "box" + (i + 1), typeof(Gift), typeof(MeshRenderer), typeof(BoxCollider));
                    b.tag = "gift";
                    Get<Gift>(b).score = i % 3 + 1;
                    Get<BoxCollider>(b).isTrigger = true;
                    Get<BoxCollider>(b).size = new Vector3(0.8f, 0.8f, 0.8f);
                    return b.transform;
                }).ToList();
            });
        }
    }

    // A Button's or a Toggle's stored listener in a prefab (a target object and a method name), added to its click or
    // onValueChanged when the copy wakes.
    public class StoredCall : MonoBehaviour
    {
        public GameObject target;
        public string method;

        void Awake()
        {
            if (GetComponent<Toggle>() != null) GetComponent<Toggle>().onValueChanged.AddListener(v => target.SendMessage(method, v));
            else GetComponent<Button>().onClick.AddListener(() => target.SendMessage(method));
        }
    }
}
