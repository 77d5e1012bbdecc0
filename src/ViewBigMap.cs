/*
 * Runs the map and stage selection screen. Start shows either the map list or, when enterMode is
 * not 1, the stage list, and may then open a gift panel. Messages drive the rest:
 * "Msg_ShowStageSelect" swaps the map list for the stage list. "Msg_ClickStageButton" fills
 * GameConfig with the chosen level's data, target path and scene path, then goes to the game or
 * opens a gift panel. "Msg_StartGame" goes to the game. The static fields outlive the screen and
 * carry choices into its next Start.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

/*
 * signal event :
 * Msg_ShowStageSelect
 * Msg_ClickStageButton
 * Msg_StartGame
 */
public class ViewBigMap : MonoBehaviour,LayerOderInterface {

    public Transform root;

    private GameObject selectMap = null;
    private GameObject selectStage = null;

    /// <summary>
    /// MapId is zero-based and is passed on as MapId + 1. enterMode and gift are read by the next
    /// Start.
    /// </summary>
    public static int MapId = 0;
    public static int enterMode = 1;//1,from start panel enter;2,from shop back;
    public static int gift = 0;

    public void Awake()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_ShowStageSelect", OnShowStageSelect);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_ClickStageButton", OnStageButtonClick);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_StartGame", OnStartGame);
    }

    public void OnDestroy()
    {

        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_ShowStageSelect", OnShowStageSelect);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_ClickStageButton", OnStageButtonClick);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_StartGame", OnStartGame);

        LayerOderManager.GetInstance().Remove(this);
    }

    void Start()
    {
        GameConfig.GetInstance().GameMode = 1;

        // An enterMode of 1 shows the map list. Any other value shows the stage list and, when
        // gift is 1, also the gift panel after 0.26 s.
        if(enterMode == 1)
        {
            AddSelectMapDelay();
        }else
        {
            AddSelectStageDelay();
            if(gift == 1)
            {
                StartCoroutine(DelayGift());
            }
        }

        LayerOderManager.GetInstance().Push(this);
    }

    public void OnBack()
    {
        OnClickBack();
    }

    // Update is called once per frame
    void Update()
    {
	
    }

    public void AddSelectMap()
    {
        
        // Nothing is built when root is not assigned.
        if (root)
        {
            selectMap = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/ui/mapSelect")) as GameObject;
            selectMap.transform.SetParent(root, false);
        }
        

    }

    //再次添加关卡之后多一个delay
    public void AddSelectMapDelay()
    {
        if (root)
        {
            selectMap = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/ui/mapSelect")) as GameObject;
            selectMap.transform.SetParent(root, false);
            // The list stays inactive until DelayMap turns it on 0.2 s later.
            selectMap.SetActive(false);
            StartCoroutine(DelayMap(selectMap));
        }
    }

    public void AddSelectStage()
    {

        if (root)
        {
            selectStage = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/ui/stageSelect")) as GameObject;
            selectStage.transform.SetParent(root, false);
        }


    }

    //进入的时候多一个delay
    public void AddSelectStageDelay()
    {
        if (root)
        {
            selectStage = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/ui/stageSelect")) as GameObject;
            selectStage.transform.SetParent(root, false);
            selectStage.SetActive(false);
            StartCoroutine(DelayMap(selectStage));

            // Sends the one-based map number; for example, a MapId of 0 sends 1.
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_ChangeMap", MapId + 1);
        }
    }

    public void OnClickBack()
    {
        // With a stage list open, back swaps it for the map list at once. Otherwise back leaves
        // for the start screen. Both paths set enterMode to 1.
        if (selectStage)
            {
                Destroy(selectStage);
                selectStage = null;
                AddSelectMap();
                enterMode = 1;
            }
        else
            {
                //回到start页面
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GoTo", "start");
                Destroy(this.gameObject);
                enterMode = 1;
            }
    }

    public void OnClickShop()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GoTo", "shop");
        
        Destroy(this.gameObject);
    }

    public void OnShowStageSelect(object data)
    {
        //到关卡选择
        GameConfig.GetInstance().MapIndex = MapId;
        // The map list is destroyed and replaced by the stage list. Setting enterMode to 2 makes a
        // rebuilt screen open on the stage list.
        Destroy(selectMap);
        selectMap = null;

        AddSelectStage();

        enterMode = 2;
    }

    public void OnStageButtonClick(object data)
    {
        // The message data must be a boxed int; any other type throws InvalidCastException.
        int stageId = (int)data;

        // A locked stage is ignored unless GameData.test is set. Adding 1 to MapIndex gives the
        // one-based map number used by both lookups.
        if (!(UserData.GetInstance().IsLevelUnlock(GameConfig.GetInstance().MapIndex + 1, stageId)||GameData.test))
            return;

        GameConfig.GetInstance().LevelId = stageId;

        //下面可以直接开始游戏了
        GameConfig.GetInstance().data = UserData.GetInstance().GetLevelInfo(GameConfig.GetInstance().MapIndex + 1, GameConfig.GetInstance().LevelId);
        GameConfig.GetInstance().config = GameData.GetInstance().GetLevelInfo(GameConfig.GetInstance().MapIndex + 1, GameConfig.GetInstance().LevelId);


        //箭靶
        if(GameConfig.GetInstance().config.JianbaMode == 1)
        {
            // JianbaMode 1 uses the guding path, or "xueren" in chapter 3. Mode 2 uses the yidong
            // path, and mode 4 leaves the path empty. Any other mode appends its number; for
            // example, 5 gives "prefab/jianba/jianba_sp_5".
            GameConfig.GetInstance().JianBa = "prefab/jianba/jianba_guding_1";
            if(GameConfig.GetInstance().config.Chapter == 3)
            {
                GameConfig.GetInstance().JianBa = "prefab/jianba/xueren";
            }
        }else if(GameConfig.GetInstance().config.JianbaMode == 2)
        {
            GameConfig.GetInstance().JianBa = "prefab/jianba/jianba_yidong_1";
        }else if(GameConfig.GetInstance().config.JianbaMode == 4)
        {
            GameConfig.GetInstance().JianBa = string.Empty;
        }else
        {
            GameConfig.GetInstance().JianBa = "prefab/jianba/jianba_sp_" + GameConfig.GetInstance().config.JianbaMode;
        }


        //背景
        GameConfig.GetInstance().SelectCJ = "prefab/cj/scene-" + (MapId + 1);

        // For special levels this replaces both the scene and the target path set above, so the
        // check has to come after them.
        if (GameConfig.GetInstance().IsSpLevel())
        {
            GameConfig.GetInstance().SelectCJ = "prefab/cj/scene-1";
            GameConfig.GetInstance().JianBa = "prefab/jianba/jiazi";
        }

        // Without a gift this screen leaves for the game at once. With a gift it stays, and the
        // gift panel is placed as the last sibling under this screen's parent.
        if (!SDKManager.IsGiftAvilable())
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GoTo", "game");
            Destroy(this.gameObject);
        }
        else
        {
            GameObject giftObject = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/ui/giftPanel")) as GameObject;
            giftObject.transform.SetParent(transform.parent, false);
            giftObject.transform.SetAsLastSibling();
        }
    }

    public void OnStartGame(object data)
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GoTo", "game");
        Destroy(this.gameObject);
    }

    public IEnumerator DelayMap(GameObject ob)
    {
        yield return new WaitForSeconds(0.2f);
        // The object may already be destroyed by the time the wait ends, for example by a quick
        // back, so it is checked first.
        if(ob)
            ob.SetActive(true);
    }

    public IEnumerator DelayGift()
    {
        // Waits slightly longer than DelayMap's 0.2 s, so the stage list is shown before the gift
        // panel is added.
        yield return new WaitForSeconds(0.26f);
        //执行礼包界面
        GameObject go = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/ui/giftPanel")) as GameObject;
        go.transform.SetParent(transform.parent, false);
        go.transform.SetAsLastSibling();
    }
}
