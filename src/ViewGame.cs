/*
 * Drives the in-game HUD of a shooting level. Awake subscribes handlers to MSGCenter messages and
 * OnDestroy removes the same pairs; the handlers update counters, pop-up tips, tweened feedback
 * and a countdown ring that follows the aim point. Start reads the initial state from GameConfig
 * and UserData, finds the shooting camera and pushes the view onto LayerOderManager. The five wind
 * buttons either re-equip the matching arrowData entry or open a purchase confirmation panel. On
 * level ids 6 and 3, a guide step moves Item2 or Item1 into a guide panel and returns it when the
 * guided button is clicked.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Implements LayerOderInterface so that LayerOderManager can hold it; it is pushed in Start and
/// removed in OnDestroy.
/// </summary>
public class ViewGame : MonoBehaviour ,LayerOderInterface{

    /// <summary>
    /// Item1 shows Item1Sprite when DefWind.id is 1, and otherwise the sprite of the equipped wind
    /// button; during guide 2 it is moved into the guide panel.
    /// </summary>
    public GameObject Item1;
    public Sprite Item1Sprite; 
    public GameObject Item2;
    public Button pause;
    public Text ArrowTxt;
    public Text ChanceTxt;
    public Text BullTxt;
    public RectTransform timeCircle;
    public GameObject timeobj;
    public Button miaozhun;

    /// <summary>
    /// Slot i maps to arrowData[i + 2] and DefWind id i + 2, so slots 0..4 cover ids 2..6;
    /// RefreshWindBtns reads all five slots.
    /// </summary>
    public Button[] winds = new Button[5];
    public Button wind;
    public GameObject WindBtnPanel;
    public Button outWind;
    /// <summary>
    /// Mirrors whether WindBtnPanel is shown; only OnOutWindClick and ClosewindBtnPanel change it,
    /// and both keep it in step with the panel.
    /// </summary>
    private bool open = false;

    public GameObject warn;
    public Image perfect;
    public Text resultTxt;
    public Text arrowRecyleTxt;
    public GameObject WindBg;

    public GameObject BuffPanel;
    public GameObject Windbuff;
    public GameObject ScoreBuff;
    public Text windTxt;
    public RectTransform Increase;
    public RectTransform Decrease;
    public Text IncreaseTxt;
    public GameObject QuickBtn;

    public GameObject ColorSwitch;


    private Camera shoot;
    /// <summary>
    /// Seconds left on the countdown ring. Update divides by the same 10.75, so the ring is full at
    /// reset; both values must change together.
    /// </summary>
    private float time = 10.75f;

    /// <summary>
    /// Half the screen size, used by OnJianbaPerfect to turn a screen point into an offset from the
    /// screen centre. Start reads these values again from Screen.
    /// </summary>
    float w = Screen.width * 0.5f;
    float h = Screen.height * 0.5f;


   
    /// <summary>
    /// Every message registered here has a matching Remove in OnDestroy; a new handler needs both,
    /// or MSGCenter keeps calling into a destroyed view.
    /// </summary>
    void Awake()
    {
        MSGCenter.GetInstance().Register("Msg_EnableBlank", EnableItemBlank);
        MSGCenter.GetInstance().Register("Msg_ArrowNum", UpdateArrowNum);
        MSGCenter.GetInstance().Register("Msg_IncreaseArrowNum", OnIncreaseArrowNum);
        MSGCenter.GetInstance().Register("Msg_DecreaseArrowNum", OnDecreaseArrowNum);
        MSGCenter.GetInstance().Register("Msg_HitNum", UpdateHitNum);
        MSGCenter.GetInstance().Register("Msg_BullNum", UpdateBullNum);
        MSGCenter.GetInstance().Register("Msg_Tips", ShowTips);
        MSGCenter.GetInstance().Register("Msg_TaskComplte", TaskCompleteTips);
        MSGCenter.GetInstance().Register("Msg_EnableCircle", EnableTimeCircle);
        MSGCenter.GetInstance().Register("Msg_GameUIRefresh", RefreshUI);
        MSGCenter.GetInstance().Register("Msg_JianbaPerfect", OnJianbaPerfect);
        MSGCenter.GetInstance().Register("Msg_HitResult", OnHitResult);
        MSGCenter.GetInstance().Register("Msg_ChangeWind", OnWindChange);
        MSGCenter.GetInstance().Register("Msg_ArrowBack", OnArrowRecyle);
        MSGCenter.GetInstance().Register("Msg_EnableBuff", EnableBuff);
        MSGCenter.GetInstance().Register("Msg_VideoSuccess", OnVideoSuccess);
        MSGCenter.GetInstance().Register("Msg_DetecGuide", OnDetecGuide);
    }


    void OnDestroy()
    {
        MSGCenter.GetInstance().Remove("Msg_EnableBlank", EnableItemBlank);
        MSGCenter.GetInstance().Remove("Msg_ArrowNum", UpdateArrowNum);
        MSGCenter.GetInstance().Remove("Msg_IncreaseArrowNum", OnIncreaseArrowNum);
        MSGCenter.GetInstance().Remove("Msg_DecreaseArrowNum", OnDecreaseArrowNum);
        MSGCenter.GetInstance().Remove("Msg_HitNum", UpdateHitNum);
        MSGCenter.GetInstance().Remove("Msg_BullNum", UpdateBullNum);
        MSGCenter.GetInstance().Remove("Msg_Tips", ShowTips);
        MSGCenter.GetInstance().Remove("Msg_TaskComplte", TaskCompleteTips);
        MSGCenter.GetInstance().Remove("Msg_EnableCircle", EnableTimeCircle);
        MSGCenter.GetInstance().Remove("Msg_GameUIRefresh", RefreshUI);
        MSGCenter.GetInstance().Remove("Msg_JianbaPerfect", OnJianbaPerfect);
        MSGCenter.GetInstance().Remove("Msg_HitResult", OnHitResult);
        MSGCenter.GetInstance().Remove("Msg_ChangeWind", OnWindChange);
        MSGCenter.GetInstance().Remove("Msg_ArrowBack", OnArrowRecyle);
        MSGCenter.GetInstance().Remove("Msg_EnableBuff", EnableBuff);
        MSGCenter.GetInstance().Remove("Msg_VideoSuccess", OnVideoSuccess);
        MSGCenter.GetInstance().Remove("Msg_DetecGuide", OnDetecGuide);
        // Pairs with the Push in Start.
        LayerOderManager.GetInstance().Remove(this);
    }

	void Start () {
        w = Screen.width * 0.5f;
        h = Screen.height * 0.5f;
        // These handlers ignore their argument, so passing null just fills the texts from current
        // GameConfig values.
        UpdateArrowNum(null);
        UpdateHitNum(null);
        UpdateBullNum(null);

        // shoot is assigned only here, so Update and OnJianbaPerfect depend on Start having run.
        shoot = ManagerScene.GetInstance().CurScene.GetComponent<SceneGame>().ShootCamera.GetComponent<Camera>();
        RefreshUI(null);
        LayerOderManager.GetInstance().Push(this);
        // Reports the level start to SDKManager with the configured level id.
        SDKManager.StartLevel(GameConfig.GetInstance().config.id);

    }

    /// <summary>
    /// Back is routed to pause, so it does nothing while the pause button is not interactable.
    /// </summary>
    public void OnBack()
    {
        OnPauseClick();
    }

    /// <summary>
    /// Rebuilds button states, buff badges and the warning from GameConfig and UserData. It runs
    /// from Start, on Msg_GameUIRefresh and after a wind item is re-equipped.
    /// </summary>
    public void RefreshUI(object data)
    {
        // Hides both items on special levels; the non-special case is not reactivated here, as
        // EnableItemBlank handles that.
        if(GameConfig.GetInstance().IsSpLevel())
        {
            this.Item1.SetActive(false);
            this.Item2.SetActive(false);
        }

        // If miaozhun is already owned, the button is interactable only during guide 1. Otherwise
        // it is interactable when coins cover comData[2].Price, or during guide 1. Example: with
        // 50 coins, a price of 100 and no guide, it is disabled.
        if (UserData.GetInstance().HaveMiaozhun())
        {
            if(IsGuide1())
            {
                this.miaozhun.interactable = true;
            }
            else
            {
                this.miaozhun.interactable = false;
            }
            
            this.ScoreBuff.SetActive(true);
        }
        else
        {
            this.ScoreBuff.SetActive(false);
            if(UserData.GetInstance().GetCoin() < GameData.GetInstance().comData[2].Price)
            {
                if (IsGuide1())
                {
                    this.miaozhun.interactable = true;
                }
                else
                {
                    this.miaozhun.interactable = false;
                }
            }
            else
            {
                this.miaozhun.interactable = true;
            }
        }

        // Id 1 means no wind item. Other ids pick winds[id - 2]: id 4 uses winds[2]. Defend is
        // formatted with N0 in the current culture, so 1500 shows as "-1,500" under en-US.
        if(GameConfig.GetInstance().DefWind.id == 1)
        {
            this.Windbuff.SetActive(false);
            this.Item1.GetComponent<Image>().sprite = this.Item1Sprite;
        }
        else
        {
            this.Item1.GetComponent<Image>().sprite = this.winds[GameConfig.GetInstance().DefWind.id - 2].GetComponent<Image>().sprite;
            this.Windbuff.SetActive(true);
            windTxt.text = "-"+string.Format("{0:N0}", GameConfig.GetInstance().DefWind.Defend);
        }

        RefreshWindBtns();
        // The warning shows only when BowRangeEnough is false.
        if(GameConfig.GetInstance().BowRangeEnough)
        {
            this.warn.SetActive(false);
        }
        else
        {
            this.warn.SetActive(true);
        }
    }

    public void RefreshWindBtns()
    {
        // Button i is disabled when arrowData[i + 2] costs more than the coins held, or when it is
        // the equipped item. Example: i = 0 checks arrowData[2] and DefWind id 2.
        for(int i=0;i<5;i++)
        {
            if (GameData.GetInstance().arrowData[i + 2].Price > UserData.GetInstance().GetCoin() || GameConfig.GetInstance().DefWind.id == i + 2)
            {
                this.winds[i].interactable = false;
            }
            else
            {
                this.winds[i].interactable = true;
            }
        }
    }

    public void OnOutWindClick()
    {
        // During guide 2 this click ends the guide. Item1 goes back under this view, the guide is
        // removed and guide2 is stored, so later IsGuide2 calls return false unless GameData.test
        // is set. The panel is not toggled.
        if (IsGuide2())
        {
            Item1.transform.SetParent(this.transform, false);
            MSGCenter.GetInstance().RunListener("Msg_RemoveGuide", null);
            PlayerPrefs.SetInt("guide2", 1);
            return;
        }
        if (open)
        {
            this.open = false;
            WindBtnPanel.SetActive(false);
        }
        else
        {
            this.open = true;
            WindBtnPanel.SetActive(true);
        }
    }

    public void ClosewindBtnPanel()
    {
        this.open = false;
        WindBtnPanel.SetActive(false);
    }

    /// <summary>
    /// When DefWind.id is already 2, DefWind is set again to arrowData[2] and Msg_ChangeArrow is
    /// sent. Otherwise, if the coins are enough, a confirmation panel is opened and the wind panel
    /// is closed. If neither holds, nothing happens.
    /// </summary>
    public void OnWind1BtnClick()
    {
        if(GameConfig.GetInstance().DefWind.id == 2)
        {
            GameConfig.GetInstance().DefWind = GameData.GetInstance().arrowData[2];
            MSGCenter.GetInstance().RunListener("Msg_ChangeArrow",null);
            RefreshUI(null);
        }
        else if(UserData.GetInstance().GetCoin() >= GameData.GetInstance().arrowData[2].Price)
        {
            BuyData bd = new BuyData();
            // BuyType 1 marks an arrowData item; OnClickMiaozhun uses 2 for comData.
            bd.BuyType = 1;
            bd.id = 2;
            bd.price = GameData.GetInstance().arrowData[2].Price;
            GameObject panel = (GameObject)GameObject.Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/buySurePanel"));
            // The panel is placed beside this view under the same parent, not inside it.
            panel.transform.SetParent(this.transform.parent, false);       
            panel.GetComponent<BuySurePanel>().data = bd;
            ClosewindBtnPanel();
        }
    }
    /// <summary>
    /// Same flow as OnWind1BtnClick, for arrowData[3], DefWind id 3 and slot winds[1].
    /// </summary>
    public void OnWind2BtnClick()
    {
        if (GameConfig.GetInstance().DefWind.id == 3)
        {
            GameConfig.GetInstance().DefWind = GameData.GetInstance().arrowData[3];
            MSGCenter.GetInstance().RunListener("Msg_ChangeArrow", null);
            RefreshUI(null);
        }
        else if (UserData.GetInstance().GetCoin() >= GameData.GetInstance().arrowData[3].Price)
        {
            BuyData bd = new BuyData();
            bd.BuyType = 1;
            bd.id = 3;
            bd.price = GameData.GetInstance().arrowData[3].Price;
            GameObject panel = (GameObject)GameObject.Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/buySurePanel"));
            panel.transform.SetParent(this.transform.parent, false);      
            panel.GetComponent<BuySurePanel>().data = bd;
            ClosewindBtnPanel();
        }
    }
    /// <summary>
    /// Same flow, for arrowData[4] and id 4.
    /// </summary>
    public void OnWind3BtnClick()
    {
        if (GameConfig.GetInstance().DefWind.id == 4)
        {
            GameConfig.GetInstance().DefWind = GameData.GetInstance().arrowData[4];
            MSGCenter.GetInstance().RunListener("Msg_ChangeArrow", null);
            RefreshUI(null);
        }
        else if (UserData.GetInstance().GetCoin() >= GameData.GetInstance().arrowData[4].Price)
        {
            BuyData bd = new BuyData();
            bd.BuyType = 1;
            bd.id = 4;
            bd.price = GameData.GetInstance().arrowData[4].Price;
            GameObject panel = (GameObject)GameObject.Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/buySurePanel"));
            panel.transform.SetParent(this.transform.parent, false);       
            panel.GetComponent<BuySurePanel>().data = bd;
            ClosewindBtnPanel();
        }
    }
    /// <summary>
    /// Same flow, for arrowData[5] and id 5.
    /// </summary>
    public void OnWind4BtnClick()
    {
        if (GameConfig.GetInstance().DefWind.id == 5)
        {
            GameConfig.GetInstance().DefWind = GameData.GetInstance().arrowData[5];
            MSGCenter.GetInstance().RunListener("Msg_ChangeArrow", null);
            RefreshUI(null);
        }
        else if (UserData.GetInstance().GetCoin() >= GameData.GetInstance().arrowData[5].Price)
        {
            BuyData bd = new BuyData();
            bd.BuyType = 1;
            bd.id = 5;
            bd.price = GameData.GetInstance().arrowData[5].Price;
            GameObject panel = (GameObject)GameObject.Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/buySurePanel"));
            panel.transform.SetParent(this.transform.parent, false);       
            panel.GetComponent<BuySurePanel>().data = bd;
            ClosewindBtnPanel();
        }
    }
    /// <summary>
    /// Same flow, for arrowData[6] and id 6.
    /// </summary>
    public void OnWind5BtnClick()
    {
        if (GameConfig.GetInstance().DefWind.id == 6)
        {
            GameConfig.GetInstance().DefWind = GameData.GetInstance().arrowData[6];
            MSGCenter.GetInstance().RunListener("Msg_ChangeArrow", null);
            RefreshUI(null);
        }
        else if (UserData.GetInstance().GetCoin() >= GameData.GetInstance().arrowData[6].Price)
        {
            BuyData bd = new BuyData();
            bd.BuyType = 1;
            bd.id = 6;
            bd.price = GameData.GetInstance().arrowData[6].Price;
            GameObject panel = (GameObject)GameObject.Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/buySurePanel"));
            panel.transform.SetParent(this.transform.parent, false);      
            panel.GetComponent<BuySurePanel>().data = bd;
            ClosewindBtnPanel();
        }
    }

    public void OnClickMiaozhun()
    {
        // During guide 1 the item is granted through AddMiaozhun instead of being bought. Item2
        // returns to this view, the guide is removed, the UI is refreshed through the message and
        // guide1 is stored.
        if(IsGuide1())
        {
            UserData.GetInstance().AddMiaozhun();
            Item2.transform.SetParent(this.transform, false);
            MSGCenter.GetInstance().RunListener("Msg_RemoveGuide", null);
            MSGCenter.GetInstance().RunListener("Msg_GameUIRefresh", null);
            PlayerPrefs.SetInt("guide1", 1);
            return;
        }
        // Outside the guide it opens a BuyType 2 confirmation for comData[2] when affordable.
        // Unlike the wind handlers, it leaves the wind panel as it is.
        if(UserData.GetInstance().GetCoin() >= GameData.GetInstance().comData[2].Price)
        {
            BuyData bd = new BuyData();
            bd.BuyType = 2;
            bd.id = 2;
            bd.price = GameData.GetInstance().comData[2].Price;
            GameObject panel = (GameObject)GameObject.Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/buySurePanel"));
            panel.transform.SetParent(this.transform.parent, false);      
            panel.GetComponent<BuySurePanel>().data = bd;
            
        }
    }

	// Update is called once per frame
	void Update () {
         // The countdown and tracking run only while timeCircle is active.
         if (timeCircle.gameObject.activeSelf)
         {
            time -= Time.deltaTime;
            // alpha is the fraction of time left: at 5.375 s it is 0.5.
            float alpha = time / 10.75f;
            timeobj.GetComponent<Image>().fillAmount = alpha;

            // The colour moves from (79, 244, 14) at alpha 1 to (246, 2, 2) at alpha 0. At alpha
            // 0.5 it gives (162.5, 123, 8). The start colour matches the reset in
            // EnableTimeCircle.
            float R = 167 * (1 - alpha) + 79;
            float G = 244 - 242 * (1 - alpha);
            float B = 14 - 12 * (1 - alpha);

            timeobj.GetComponent<Image>().color = new Color(R / 255, G / 255, B / 255, 1);

            Vector3 pos = ManagerScene.GetInstance().CurScene.GetComponent<SceneGame>().hand.GetZhunxingPos();
            Vector2 circlePos = shoot.WorldToScreenPoint(pos);
            // Screen pixels are scaled to a 1080 by 1920 layout. On a 540 by 960 screen, the point
            // (270, 480) becomes (540, 960).
            timeCircle.anchoredPosition = new Vector2(circlePos.x*1080/Screen.width, circlePos.y*1920/Screen.height);
         }
	}

    public void OnClickBack()
    {
        // Unity defers Destroy to the end of the frame, so the Msg_GoTo broadcast below still runs
        // from this object.
        Destroy(this.gameObject);
        MSGCenter.GetInstance().RunListener("Msg_GoTo", "map");
    }

    public void EnableItemBlank(object data)
    {
        // data must be a boxed bool, or the cast throws.
        bool isEnable = (bool)data;
        if (!GameConfig.GetInstance().IsSpLevel())
        {
            Item1.SetActive(isEnable);
            Item2.SetActive(isEnable);
            // The warning follows the flag only when the bow range is not enough; otherwise it
            // stays hidden.
            if(GameConfig.GetInstance().BowRangeEnough)
            {
                this.warn.SetActive(false);
            }
            else
            {
                this.warn.SetActive(isEnable);
            }
        }
        // Gates OnPauseClick and OnBack.
        this.pause.interactable = isEnable;
        // The quick button is shown only when GameData.quickUnlock is set; otherwise it is always
        // hidden.
        if (GameData.quickUnlock)
        {
            QuickBtn.SetActive(isEnable);
        }
        else
        {
            QuickBtn.SetActive(false);
        }
    }

    public void EnableBuff(object data)
    {
        bool isEnable = (bool)data;

        // Special levels hide BuffPanel again and show ColorSwitch in its place; other levels keep
        // ColorSwitch hidden.
        BuffPanel.SetActive(isEnable);
        if (GameConfig.GetInstance().IsSpLevel())
        {
            BuffPanel.SetActive(false);
            this.ColorSwitch.SetActive(isEnable);
        }
        else
        {
            this.ColorSwitch.SetActive(false);
        }
    }

    public void OnclickQuick()
    {
        MSGCenter.GetInstance().RunListener("Msg_Ready", null);
    }

    public void OnPauseClick()
    {
        // Pause opens only while the button is interactable, which EnableItemBlank controls.
        if(this.pause.interactable)
        {
            ManagerScene.GetInstance().CurScene.GetComponent<SceneGame>().InitPauseView();
        }
    }

    /// <summary>
    /// UpdateArrowNum and UpdateHitNum both write both texts, so either message refreshes both
    /// counters.
    /// </summary>
    public  void UpdateArrowNum(object data)
    {
        ArrowTxt.text = GameConfig.GetInstance().ArrowNum.ToString();
        ChanceTxt.text = GameConfig.GetInstance().HitNum.ToString();
    }

    public void UpdateHitNum(object data)
    {
        ArrowTxt.text = GameConfig.GetInstance().ArrowNum.ToString();
        ChanceTxt.text = GameConfig.GetInstance().HitNum.ToString();
    }

    public void UpdateBullNum(object data)
    {
        // Normal levels show progress as "TotalBull/TaskOneScore", such as "3/10"; special levels
        // show only the count.
        if (!GameConfig.GetInstance().IsSpLevel())
        {
            BullTxt.text = GameConfig.GetInstance().TotalBull.ToString() + "/" + GameConfig.GetInstance().config.TaskOneScore;
        }
        else
        {
            BullTxt.text = GameConfig.GetInstance().TotalBull.ToString();
        }
    }

    public void ShowTips(object data)
    {
        TipInfo info = (TipInfo)data;
        // Mode 1 uses the tip prefab and mode 2 the complete prefab. Any other mode shows nothing.
        // Both are placed inside this view.
        if(info.mode == 1)
        {
            GameObject panel = (GameObject)GameObject.Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/tip"));
            panel.transform.SetParent(this.transform, false);
            panel.GetComponent<CompleteTip>().txt = info.txt;
        }
        else if(info.mode == 2)
        {
            GameObject panel = (GameObject)GameObject.Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/complete"));
            panel.transform.SetParent(this.transform, false);
            panel.GetComponent<CompleteTip>().txt = info.txt;
        }
    }

    public void TaskCompleteTips(object data)
    {
        int taskId = (int)data;
        string txt = string.Empty;
        // Task 1 uses description 1 with TaskOneScore. Task 2 uses TaskTwoType and TaskTwoNum, and
        // any other id uses the task three values.
        if(taskId == 1)
        {
            txt = GameData.GetInstance().GetTaskDesc(1)+GameConfig.GetInstance().config.TaskOneScore.ToString();
        }
        else if(taskId == 2)
        {
            txt = GameData.GetInstance().GetTaskDesc(GameConfig.GetInstance().config.TaskTwoType) + GameConfig.GetInstance().config.TaskTwoNum.ToString();
        }
        else
        {
            txt = GameData.GetInstance().GetTaskDesc(GameConfig.GetInstance().config.TaskThreeType) + GameConfig.GetInstance().config.TaskThreeNum.ToString();
        }
        TipInfo info = new TipInfo();
        info.txt = txt;
        info.mode = 2;
        // The tip is queued through TipsManager with mode 2 instead of being shown here.
        TipsManager.GetInstance().PushTip(info);
    }

    public void EnableTimeCircle(object data)
    {
        bool isEnable = (bool)data;
        timeobj.SetActive(isEnable);
        
        // Enabling resets the countdown, fill and start colour, and lifts timeobj to the parent.
        // Disabling resets the time and puts timeobj back under this view.
        if(isEnable)
        {
            time = 10.75f;
            timeobj.GetComponent<Image>().fillAmount = 1;
            timeobj.GetComponent<Image>().color = new Color(79f / 255, 244f / 255, 14f / 255, 1);
            timeobj.transform.SetParent(this.transform.parent, false);
        }
        else
        {
            time = 10.75f;
            timeobj.transform.SetParent(this.transform, false);
        }
    }

    public void OnJianbaPerfect(object data)
    {
        Vector3 center = GameConfig.GetInstance().JianBaCenter.position;
        RectTransform rect = perfect.GetComponent<RectTransform>();
        // Subtracting half the screen makes the position relative to the centre. On 1080 by 1920,
        // the screen point (540, 960) becomes (0, 0).
        center = shoot.WorldToScreenPoint(center) - new Vector3(w, h, 0);

        rect.anchoredPosition3D = center;
        perfect.gameObject.SetActive(true);
        perfect.color = Color.white;
        // Rises 500 units and fades out over the same 0.8 s. Colour is reset to white first, so
        // repeated calls start visible.
        rect.DOAnchorPos3D(center + new Vector3(0, 500, 0), 0.8f);
        perfect.DOColor(new Color(1, 1, 1, 0), 0.8f);
    }

    public void OnHitResult(object data)
    {
        int score = (int)data;
        string txt = score.ToString();
        // Positive scores show as they are. Negative scores show with "+" and their magnitude, so
        // -5 becomes "+5". Zero shows "Miss".
        if(score > 0)
        {
            txt = score.ToString();
        }
        else if(score < 0)
        {
            txt = "+" + (-score).ToString();
        }
        else if(score == 0)
        {
            txt = "Miss";
        }
        resultTxt.text = txt;

        resultTxt.gameObject.SetActive(true);
        resultTxt.color = Color.white;

        // Holds the text for 1.5 s, then fades it over 1 s. The object stays active at alpha 0,
        // and the next call resets it to white.
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(1.5f)
            .Append(resultTxt.DOColor(new Color(1, 1, 1, 0), 1f));
        sequence.SetAutoKill(true);
        sequence.Play();

    }

    public void OnArrowRecyle(object data)
    {
        int arrowCount = (int)data;
        string txt = string.Empty;
        // A count of 1 gets the singular text; any other value shows "Add 2 arrows".
        if(arrowCount == 1)
        {
            txt = "Add 1 arrow";
        }
        else
        {
            txt = "Add 2 arrows";
        }
        arrowRecyleTxt.text = txt;

        arrowRecyleTxt.gameObject.SetActive(true);
        arrowRecyleTxt.color = Color.white;

        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(1.8f)
            .Append(arrowRecyleTxt.DOColor(new Color(1, 1, 1, 0), 1f));
        sequence.SetAutoKill(true);
        sequence.Play();
    }

    public void OnWindChange(object data)
    {
        // With WindMax at or below 0 the wind background is hidden. Otherwise its animator is
        // rewound to time 0 and Wind.FreshWind is called.
        if (GameConfig.GetInstance().config.WindMax <= 0)
        {
            this.WindBg.SetActive(false);
        }
        else
        {
            this.WindBg.SetActive(true);
            WindBg.GetComponent<Animator>().SetTime(0);
            WindBg.GetComponent<Wind>().FreshWind();
        }
    }


    public void OnIncreaseArrowNum(object data)
    {
        int arrowCount = (int)data;
        IncreaseTxt.text = "+" + arrowCount.ToString();
        // The badge starts at y -230 and rises to -154 in 0.3 s. The callback then starts 0.5 s
        // fades on the badge and the text as separate tweens, outside the sequence.
        Increase.anchoredPosition = new Vector2(-374,-230);
        Increase.gameObject.SetActive(true);
        Increase.GetComponent<Image>().color = Color.white;

        IncreaseTxt.color = Color.white;
        Sequence sequence = DOTween.Sequence();
        sequence.Append(Increase.DOAnchorPos(new Vector2(-374, -154), 0.3f));
        sequence.AppendCallback(()=>{
            Increase.GetComponent<Image>().DOColor(new Color(1, 1, 1, 0), 0.5f);
            IncreaseTxt.DOColor(new Color(1, 1, 1, 0), 0.5f);
        });

        sequence.SetAutoKill(true);
        sequence.Play();

    }

    /// <summary>
    /// Same animation as OnIncreaseArrowNum without a text; data is ignored.
    /// </summary>
    public void OnDecreaseArrowNum(object data)
    {
        
        Decrease.anchoredPosition = new Vector2(-374, -230);
        Decrease.gameObject.SetActive(true);
        Decrease.GetComponent<Image>().color = Color.white;

        Sequence sequence = DOTween.Sequence();
        sequence.Append(Decrease.DOAnchorPos(new Vector2(-374, -154), 0.3f));
        sequence.AppendCallback(() => {
            Decrease.GetComponent<Image>().DOColor(new Color(1, 1, 1, 0), 0.5f);
        });

        sequence.SetAutoKill(true);
        sequence.Play();
    }

    public void OnVideoSuccess(object data)
    {
        GameObject panel = (GameObject)GameObject.Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/earnPanel"));
        panel.transform.SetParent(this.transform.parent, false);
        // Under a shared parent, later siblings draw on top, so this moves the view above the new
        // earn panel.
        this.transform.SetAsLastSibling();
    }

    public void OnDetecGuide(object data)
    {
        // Guide 1 builds a mode 1 guide panel on top and moves Item2 into it as the first child.
        // OnClickMiaozhun later returns Item2 to this view.
        if(IsGuide1())
        {
            GameObject panel = (GameObject)GameObject.Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/guide"));
            panel.transform.SetParent(this.transform.parent, false);
            panel.transform.SetAsLastSibling();
            panel.GetComponent<GuidePanel>().mode = 1;
            Item2.transform.SetParent(panel.transform, false);
            Item2.transform.SetAsFirstSibling();
        }
        else if(IsGuide2())
        {
            // Guide 2 first equips arrowData[6] and refreshes the UI, then moves Item1 into a mode
            // 2 guide panel. OnOutWindClick returns Item1 to this view.
            GameConfig.GetInstance().DefWind = GameData.GetInstance().arrowData[6];
            MSGCenter.GetInstance().RunListener("Msg_GameUIRefresh", null);
            GameObject panel = (GameObject)GameObject.Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/guide"));
            panel.transform.SetParent(this.transform.parent, false);
            panel.transform.SetAsLastSibling();
            panel.GetComponent<GuidePanel>().mode = 2;
            Item1.transform.SetParent(panel.transform, false);
            Item1.transform.SetAsFirstSibling();
        }
    }

    public bool IsGuide1()
    {
        // True only on level id 6 while guide1 is not stored, or whenever GameData.test is set.
        if(GameConfig.GetInstance().config.id == 6)
        {
            if (PlayerPrefs.GetInt("guide1", 0) == 0 || GameData.test)
            {
                return true;
            }
            return false;
        }
        return false;
    }

    public bool IsGuide2()
    {
        // Same check as IsGuide1, for level id 3 and the guide2 key.
        if (GameConfig.GetInstance().config.id == 3)
        {
            if (PlayerPrefs.GetInt("guide2", 0) == 0 || GameData.test)
            {
                return true;
            }
            return false;
        }
        return false;
    }

}
