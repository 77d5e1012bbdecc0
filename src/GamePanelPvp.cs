/*
 * Drives the on-screen display of a two-sided shooting match by turning MSGCenter bus messages
 * into UI changes: score slots, totals, popups, the wind badge and two timers. Handlers are
 * registered in Awake and removed in OnDestroy under the same names, so every added listener needs
 * a matching removal. Start caches the shooting camera and the half screen size, then calls
 * ResetUI, which clears the scores and runs RefreshUI. Arrow (wind) and miaozhun purchases are not
 * completed here; the click handlers only open a BuySurePanel carrying a BuyData. Update runs a
 * 20-second turn countdown and a 10.75-second colour ring that follows the sight.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GamePanelPvp : MonoBehaviour, LayerOderInterface
{
    public GameObject Item1;
    public Sprite Item1Sprite;//初始为细蔓藤
    public GameObject Item2;
    public RectTransform timeCircle;
    public GameObject timeobj;
    public Button miaozhun;
    public Button wind;//反风
    /// <summary>
    /// winds[i] stands for arrow id i + 2, so the five buttons cover arrowData entries 2 to 6;
    /// RefreshUI and RefreshWindBtns both depend on this offset.
    /// </summary>
    public Button[] winds = new Button[5];
    public GameObject WindBtnPanel;
    /// <summary>
    /// Mirrors whether WindBtnPanel is shown; OnOutWindClick flips it and ClosewindBtnPanel clears
    /// it, so the panel should be hidden through one of them to keep the two in step.
    /// </summary>
    private bool open = false;
    public GameObject warn;
    public Image perfect;
    /// <summary>
    /// Five slots per side, one per shot; OnHitResult fills them and ResetUI sets all to "---", so
    /// both arrays need five assigned Text elements.
    /// </summary>
    public Text[] YouScoreTxt = new Text[5];
    public Text[] PlayerScoreTxt = new Text[5];
    public Text resultTxt;
    public GameObject WindBg;
    public GameObject BuffPanel;
    public GameObject Windbuff;
    public GameObject ScoreBuff;
    public Text windTxt;
    public Text YouBullTxt;
    public Text PlayerBullTxt;
    public Text PlayerName;
    public GameObject TurnTxt;
    //计时
    public GameObject TimeObj;
    public Text timeTxt;
    /// <summary>
    /// Set only by EnableTimeObj; while true, Update counts timeCounter down.
    /// </summary>
    private bool startCount;

    /// <summary>
    /// Projects the sight and JianBaCenter into screen space; it is fetched from the current
    /// SceneGame in Start, so positioning in Update and OnJianbaPerfect needs Start to have run.
    /// </summary>
    private Camera shoot;

    void Awake()
    {
        // Handlers take an object payload; EnableItemBlank, EnableTimeCircle, EnableBuff and
        // EnableTimeObj unbox it as bool and OnHitResult as int, so a sender passing null or
        // another type makes them throw.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_EnableBlank", EnableItemBlank);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_HitNum", UpdateHitNum);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_BullNum", UpdateBullNum);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_EnableCircle", EnableTimeCircle);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_GameUIRefresh", RefreshUI);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_JianbaPerfect", OnJianbaPerfect);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_HitResult", OnHitResult);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_ChangeWind", OnWindChange);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_EnableBuff", EnableBuff);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_VideoSuccess", OnVideoSuccess);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_Retry", ResetUI);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_EnableTimePvp", EnableTimeObj);        
    }

    void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_EnableBlank", EnableItemBlank);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_HitNum", UpdateHitNum);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_BullNum", UpdateBullNum);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_EnableCircle", EnableTimeCircle);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_GameUIRefresh", RefreshUI);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_JianbaPerfect", OnJianbaPerfect);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_HitResult", OnHitResult);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_ChangeWind", OnWindChange);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_EnableBuff", EnableBuff);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_VideoSuccess", OnVideoSuccess);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_Retry", ResetUI);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_EnableTimePvp", EnableTimeObj);      
        LayerOderManager.GetInstance().Remove(this);
    }
    void Start()
    {
        // Half the screen size, used by OnJianbaPerfect to turn bottom-left screen coordinates
        // into offsets from the centre.
        w = Screen.width*0.5f;
        h = Screen.height*0.5f;
        shoot = BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().ShootCamera.GetComponent<Camera>();
        ResetUI(null);
        LayerOderManager.GetInstance().Push(this);
        SDKManager.StartLevel(GameConfig.GetInstance().config.id);
    }

    public void OnBack()
    {
        
    }

    public void ResetUI(object data)
    {
        // UpdateHitNum has an empty body; UpdateBullNum fills both total-score texts from
        // GameConfig.
        UpdateHitNum(null);
        UpdateBullNum(null);
        for (int i = 0; i < 5; i++)
        {
            YouScoreTxt[i].text = "---";
            PlayerScoreTxt[i].text = "---";
        }
        RefreshUI(null);
    }
    //刷新ui
    public void RefreshUI(object data)
    {
        // The opponent nickname written into GameConfig by PvpMatchPanel when the match is found.
        PlayerName.text = GameConfig.GetInstance().PlayerId;     

        // Special levels hide both item slots; the miaozhun branch below can show Item2 again on
        // turn 1.
        if (GameConfig.GetInstance().IsSpLevel())
        {
            Item1.SetActive(false);
            Item2.SetActive(false);
        }

        // Owning miaozhun locks its button and shows Item2 on turn 1. Otherwise the button is
        // disabled on any turn when coins fall short of comData[2].Price, and enabled only on turn
        // 1 when they cover it.
        if (UserData.GetInstance().HaveMiaozhun())
        {
            if (GameConfig.GetInstance().turn == 1)
            {
                ScoreBuff.SetActive(true);
                miaozhun.interactable = false;
                Item2.SetActive(true);
            }
            else
            {
                ScoreBuff.SetActive(false);
                Item2.SetActive(false);
            }
            ScoreBuff.SetActive(true);
        }
        else
        {
            ScoreBuff.SetActive(false);
            if (UserData.GetInstance().GetCoin() < GameData.GetInstance().comData[2].Price)
            {
                miaozhun.interactable = false;
            }
            else
            {
                if (GameConfig.GetInstance().turn == 1)
                {
                    miaozhun.interactable = true;
                }
            }
        }

        // Arrow id 1 is the default: Item1 shows Item1Sprite and the wind badge hides. Any other
        // id borrows the sprite of winds[id - 2], e.g. id 4 uses winds[2], and the badge shows
        // Defend with group separators and no decimals, so 1500 reads "-1,500" under a culture
        // that uses commas.
        if (GameConfig.GetInstance().DefWind.id == 1)
        {
            Windbuff.SetActive(false);
            Item1.GetComponent<Image>().sprite = Item1Sprite;
        }
        else
        {
            Item1.GetComponent<Image>().sprite = winds[GameConfig.GetInstance().DefWind.id - 2].GetComponent<Image>().sprite;
            Windbuff.SetActive(true);
            windTxt.text = "-" + string.Format("{0:N0}", GameConfig.GetInstance().DefWind.Defend);
        }

        RefreshWindBtns();
        
        // warn hides whenever bow range is enough; otherwise it is shown on turn 1 and left
        // unchanged on other turns.
        if (GameConfig.GetInstance().BowRangeEnough)
        {
            warn.SetActive(false);
        }
        else
        {
            if (GameConfig.GetInstance().turn == 1)
            {
                warn.SetActive(true);
            }
        }
    }


    //刷新按钮
    public void RefreshWindBtns()
    {
        // Button i is disabled when arrow id i + 2 costs more than the coins held or is already
        // equipped; e.g. with 300 coins and arrow 3 priced 500, winds[1] is greyed out.
        for (int i = 0; i < 5; i++)
        {
            if ((GameData.GetInstance().arrowData[i + 2].Price > UserData.GetInstance().GetCoin()) || GameConfig.GetInstance().DefWind.id == i + 2)
            {
                winds[i].interactable = false;
            }
            else
            {
                winds[i].interactable = true;
            }
        }
    }

    //反风按钮点击 展开箭头列表
    public void OnOutWindClick()
    {
        if (open)
        {
            open = false;
            WindBtnPanel.SetActive(false);
        }
        else
        {
            open = true;
            WindBtnPanel.SetActive(true);
        }
    }

    //强制关闭反风列表
    public void ClosewindBtnPanel()
    {
        open = false;
        WindBtnPanel.SetActive(false);
    }
    //以下是反风列表点击

    public void OnWind1BtnClick()
    {
        //直接切换
        if (GameConfig.GetInstance().DefWind.id == 2)
        {
            // Picking the arrow already equipped re-assigns it, broadcasts Msg_ChangeArrow and
            // refreshes the UI without opening a purchase.
            GameConfig.GetInstance().DefWind = GameData.GetInstance().arrowData[2];
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_ChangeArrow", null);
            RefreshUI(null);
            return;
        }
        // Too few coins ends the click with no feedback, and the list stays open.
        if (UserData.GetInstance().GetCoin() < GameData.GetInstance().arrowData[2].Price)
        {
            return;
        }
        // BuyType 1 marks an arrow purchase; the data is handed to BuySurePanel after Instantiate,
        // and SetParent with false keeps the prefab's local layout under this panel's parent.
        BuyData data = new BuyData();
        data.BuyType = 1;
        data.id = 2;
        data.price = GameData.GetInstance().arrowData[data.id].Price;
        GameObject go = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/ui/buySurePanel")) as GameObject;
        go.transform.SetParent(this.transform.parent, false);
        go.GetComponent<BuySurePanel>().data = data;
        ClosewindBtnPanel();
    }
    /// <summary>
    /// Same flow as OnWind1BtnClick for arrow id 3 (winds[1]); the id in the check, the price
    /// lookup and data.id must all agree.
    /// </summary>
    public void OnWind2BtnClick()
    {
        //直接切换
        if (GameConfig.GetInstance().DefWind.id == 3)
        {
            GameConfig.GetInstance().DefWind = GameData.GetInstance().arrowData[3];
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_ChangeArrow", null);
            RefreshUI(null);
            return;
        }

        if (UserData.GetInstance().GetCoin() < GameData.GetInstance().arrowData[3].Price)
        {
            return;
        }
        
        BuyData data = new BuyData();
        data.BuyType = 1;
        data.id = 3;
        data.price = GameData.GetInstance().arrowData[data.id].Price;
        GameObject go = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/ui/buySurePanel")) as GameObject;
        go.transform.SetParent(this.transform.parent, false);
        go.GetComponent<BuySurePanel>().data = data;
        ClosewindBtnPanel();
    }
    /// <summary>
    /// Same flow for arrow id 4, shown on winds[2].
    /// </summary>
    public void OnWind3BtnClick()
    {
        //直接切换
        if (GameConfig.GetInstance().DefWind.id == 4)
        {
            GameConfig.GetInstance().DefWind = GameData.GetInstance().arrowData[4];
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_ChangeArrow", null);
            RefreshUI(null);
            return;
        }

        if (UserData.GetInstance().GetCoin() < GameData.GetInstance().arrowData[4].Price)
        {
            return;
        }
       
        BuyData data = new BuyData();
        data.BuyType = 1;
        data.id = 4;
        data.price = GameData.GetInstance().arrowData[data.id].Price;
        GameObject go = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/ui/buySurePanel")) as GameObject;
        go.transform.SetParent(this.transform.parent, false);
        go.GetComponent<BuySurePanel>().data = data;
        ClosewindBtnPanel();
    }
    /// <summary>
    /// Same flow for arrow id 5, shown on winds[3].
    /// </summary>
    public void OnWind4BtnClick()
    {
        //直接切换
        if (GameConfig.GetInstance().DefWind.id == 5)
        {
            GameConfig.GetInstance().DefWind = GameData.GetInstance().arrowData[5];
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_ChangeArrow", null);
            RefreshUI(null);
            return;
        }

        if (UserData.GetInstance().GetCoin() < GameData.GetInstance().arrowData[5].Price)
        {
            return;
        }

        BuyData data = new BuyData();
        data.BuyType = 1;
        data.id = 5;
        data.price = GameData.GetInstance().arrowData[data.id].Price;
        GameObject go = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/ui/buySurePanel")) as GameObject;
        go.transform.SetParent(this.transform.parent, false);
        go.GetComponent<BuySurePanel>().data = data;
        ClosewindBtnPanel();
    }
    /// <summary>
    /// Same flow for arrow id 6, shown on winds[4].
    /// </summary>
    public void OnWind5BtnClick()
    {
        //直接切换
        if (GameConfig.GetInstance().DefWind.id == 6)
        {
            GameConfig.GetInstance().DefWind = GameData.GetInstance().arrowData[6];
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_ChangeArrow", null);
            RefreshUI(null);
            return;
        }

        if (UserData.GetInstance().GetCoin() < GameData.GetInstance().arrowData[6].Price)
        {
            return;
        }

        BuyData data = new BuyData();
        data.BuyType = 1;
        data.id = 6;
        data.price = GameData.GetInstance().arrowData[data.id].Price;
        GameObject go = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/ui/buySurePanel")) as GameObject;
        go.transform.SetParent(this.transform.parent, false);
        go.GetComponent<BuySurePanel>().data = data;
        ClosewindBtnPanel();
    }


    /// <summary>
    /// Opens the confirm panel with BuyType 2 and comData index 2, the same price RefreshUI checks
    /// when enabling the button; unlike the arrow handlers, it closes no list.
    /// </summary>
    public void OnClickMiaozhun()
    {
        if (UserData.GetInstance().GetCoin() < GameData.GetInstance().comData[2].Price)
        {
            return;
        }
        BuyData data = new BuyData();
        data.BuyType = 2;
        data.id = 2;
        data.price = GameData.GetInstance().comData[2].Price;
        GameObject go = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/ui/buySurePanel")) as GameObject;
        go.transform.SetParent(this.transform.parent, false);
        go.GetComponent<BuySurePanel>().data = data;
    }

    void Update()
    {
        // Turn countdown, started from limiteTime (20 s) by EnableTimeObj(true).
        if (startCount)
        {
            if (timeCounter > 0)
            {
                timeCounter -= Time.deltaTime;

                // Clamping to 0 makes the outer timeCounter > 0 test fail from the next frame on,
                // so the timeout steps below run once per countdown.
                if (timeCounter <= 0)//倒计时结束
                {
                    timeCounter = 0;
                    timeCircle.gameObject.SetActive(false);
                    BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().hand.gameObject.SetActive(false);
                    BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().timeOut = true;
                    //箭为空
                    GameConfig.GetInstance().ShootPlayer0();
                    //移动跟随摄像机
                    BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().ShootCamera.GetComponent<FollowTarget>().StopAndMove();
                    //结算自己脱靶
                    GameConfig.GetInstance().OneShootResultPlayer0(0);
                    //至此准星检阅也已经完全停下，仍然能检阅，但不能震动；
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableJianbaMove", true);
                    //销毁最后的箭
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_DestroyLastArrow", null);
                }

                // The display truncates toward zero: 19.6 s left shows "19", and the last partial
                // second shows "0".
                timeTxt.text = ((int)timeCounter).ToString();
            }
        }



        // The ring below updates only while timeCircle is active, regardless of startCount.
        if (!timeCircle.gameObject.activeSelf)
        {
            return;
        }
        // time is reset to 10.75 by EnableTimeCircle, so the fill falls from 1 to 0 over 10.75 s.
        time -= Time.deltaTime;
        float percentage = time / 10.75f;
        timeobj.GetComponent<Image>().fillAmount = percentage;
        //rgb创建颜色
        float r = 167 * (1 - percentage) + 79;
        float g = 244 - 242 * (1 - percentage);
        float b = 14 - 12 * (1 - percentage);
        timeobj.GetComponent<Image>().color = new Color(r / 255, g / 255, b / 255, 1);
        // The ring tracks the sight: the hand's sight position in world space is projected through
        // the shooting camera to pixels.
        Vector3 sightPos = BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().hand.GetZhunxingPos();
        Vector2 screenPoint = shoot.WorldToScreenPoint(sightPos);
        // Scales screen pixels to a 1080x1920 reference canvas.
        float scaleX = 1080.0f / Screen.width;
        float scaleY = 1920.0f / Screen.height;
        // E.g. on a 540x960 screen both scales are 2, so pixel (270, 480) becomes (540, 960).
        timeCircle.anchoredPosition = new Vector2(screenPoint.x * scaleX, screenPoint.y * scaleY);
    }

    //计时开关
    public void EnableTimeObj(object data)
    {
        // data must be a boxed bool.
        bool en = (bool)data;
        //倒计时开关
        startCount = en;
        // The counter reloads from limiteTime on both enable and disable, so the next countdown
        // always starts at 20 s.
        timeCounter = limiteTime;
        TimeObj.SetActive(en);
    }

    /// <summary>
    /// Full ring duration in seconds; Update divides by the same 10.75 and EnableTimeCircle resets
    /// to it, so the three values must change together.
    /// </summary>
    private float time = 10.75f;//10.75 开始变色 0闪完红
    //空白开关
    public void EnableItemBlank(object data)
    {
        bool en = (bool)data;

        // Items are offered only in mode 1, or in mode 2 on turn 1; in every other case the item
        // slots and the warning are hidden whatever en is.
        if (GameConfig.GetInstance().GameMode == 1 || (GameConfig.GetInstance().GameMode == 2 && GameConfig.GetInstance().turn == 1))
        {
            this.Item1.SetActive(en);
            this.Item2.SetActive(en);
            // An owned miaozhun keeps its buy button locked whenever the slots are toggled.
            if (UserData.GetInstance().HaveMiaozhun())
            {
                miaozhun.interactable = false;
            }
            // warn follows en only when bow range is short.
            if (GameConfig.GetInstance().BowRangeEnough)
            {
                warn.SetActive(false);
            }
            else
            {
                warn.SetActive(en);
            }
        }
        else
        {
            this.Item1.SetActive(false);
            this.Item2.SetActive(false);
            warn.SetActive(false);
        }
    }

    public void EnableBuff(object data)
    {
        bool en = (bool)data;
        BuffPanel.SetActive(en);
        // Special levels override en: the panel is set and then hidden again.
        if (GameConfig.GetInstance().IsSpLevel())
        {
            BuffPanel.SetActive(false);
        }
    }

    //命中数
    public void UpdateHitNum(object data)
    {
    }
    
    //环数
    public void UpdateBullNum(object data)
    {
        YouBullTxt.text = GameConfig.GetInstance().TotalBull.ToString();
        PlayerBullTxt.text = GameConfig.GetInstance().TotalBullPlayer1.ToString();
    }

    public void EnableTimeCircle(object data)
    {
        bool en = (bool)data;

        // Only turn 1 shows the ring; on other turns it stays hidden whatever en is.
        if (GameConfig.GetInstance().turn == 1)
        {
            timeobj.SetActive(en);
            if (en)
            {
                // Enabling resets time, fill 1 and the green the Update formula gives at
                // percentage 1, then moves timeobj under this panel's parent so it sits outside
                // this panel; the false flag keeps its local values.
                time = 10.75f;
                timeobj.GetComponent<Image>().fillAmount = 1;
                timeobj.GetComponent<Image>().color = new Color(79f / 255, 244f / 255, 14f / 255, 1);
                timeobj.transform.SetParent(this.transform.parent, false);
            }
            else
            {
                time = 10.75f;
                // Disabling moves timeobj back under this panel and resets time so the next enable
                // starts full.
                timeobj.transform.SetParent(this.transform, false);
            }
        }
        else
        {
            timeobj.SetActive(false);
        }
    }

    /// <summary>
    /// Field initialisers; Start recomputes both from the screen size.
    /// </summary>
    float w = Screen.width * 0.5f;
    float h = Screen.height * 0.5f;
    /// <summary>
    /// Turn countdown length in seconds; EnableTimeObj reloads timeCounter from it.
    /// </summary>
    private float limiteTime = 20f;
    private float timeCounter = 20f;
    //检阅完美
    public void OnJianbaPerfect(object data)
    {
        // The screen position of JianBaCenter minus half the screen gives an offset from the
        // centre: on a 1080x1920 screen, point (540, 1200) becomes (0, 240). Unlike Update, no
        // reference-canvas scaling is applied.
        Vector3 worldPos = GameConfig.GetInstance().JianBaCenter.position;

        RectTransform rect = perfect.GetComponent<RectTransform>();
        worldPos = shoot.WorldToScreenPoint(worldPos);
        worldPos = worldPos - new Vector3(w, h, 0);
        rect.anchoredPosition3D = worldPos;
        perfect.gameObject.SetActive(true);
        // Alpha is set back to opaque on each showing because the previous fade leaves it at 0.
        perfect.color = Color.white;
        // Both tweens take 0.8 s: the label rises 500 units while fading out, then stays active
        // but transparent.
        rect.DOAnchorPos3D(worldPos + new Vector3(0, 500, 0), 0.8f);
        perfect.DOColor(new Color(1, 1, 1, 0), 0.8f);
    }

    public void OnHitResult(object data)
    {
        // data must be a boxed int score, where 0 means a miss.
        int result = (int)data;

        // Turn 1 writes your row, any other turn the opponent's. The slot is 5 - HitNum - 1, so
        // HitNum 4 fills slot 0 and HitNum 0 fills slot 4; HitNum must lie between 0 and 4 here.
        if (GameConfig.GetInstance().turn == 1)
        {
            YouScoreTxt[5 - GameConfig.GetInstance().HitNum - 1].text = result.ToString();
        }
        else
        {
            PlayerScoreTxt[5 - GameConfig.GetInstance().HitNumPlayer1 - 1].text = result.ToString();
        }

        // Scores of 11 or more are only written to their slot, with no popup. Positive values show
        // as they are, negatives as plus their magnitude (-3 reads "+3"), and 0 reads "Miss".
        if (result < 11)
        {
            string str = result.ToString();
            if (result > 0)
            {
                str = result.ToString();
            }
            else if (result < 0)
            {
                str = "+" + (-result).ToString();
            }
            else if (result == 0)
            {
                str = "Miss";
            }
            resultTxt.text = str;

            resultTxt.gameObject.SetActive(true);
            resultTxt.color = Color.white;

            // The popup stays fully white for 1.5 s and then fades over 1 s; the sequence is
            // killed on completion, and a new call starts another sequence on the same text.
            Sequence s = DOTween.Sequence();
            s.AppendInterval(1.5f);
            s.Append(resultTxt.DOColor(new Color(1, 1, 1, 0), 1f));
            s.SetAutoKill(true);
            s.Play();
        }
    }

    public void OnWindChange(object data)
    {
        // Mode 1 reads the level config, other modes the pvp config; a WindMax of zero or less
        // means no wind and hides the indicator.
        if (GameConfig.GetInstance().GameMode == 1)
        {
            if (GameConfig.GetInstance().config.WindMax <= 0)
            {
                WindBg.SetActive(false);
            }
            else
            {
                WindBg.SetActive(true);
                // Rewinds the indicator's Animator to time 0 before FreshWind.
                WindBg.GetComponent<Animator>().SetTime(0);
                WindBg.GetComponent<Wind>().FreshWind();
            }
        }
        else
        {
            if (GameConfig.GetInstance().pvpConfig.WindMax <= 0)
            {
                WindBg.SetActive(false);
            }
            else
            {
                WindBg.SetActive(true);
                WindBg.GetComponent<Animator>().SetTime(0);
                WindBg.GetComponent<Wind>().FreshWind();
            }
        }
               
    }

    public void OnVideoSuccess(object data)
    {
        // The earn panel is created under the same parent, then this panel is moved to last
        // sibling, so in Unity UI it draws on top of the new panel.
        GameObject go = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/ui/earnPanel")) as GameObject;
        go.transform.SetParent(this.transform.parent, false);
        this.transform.SetAsLastSibling();
    }
}
