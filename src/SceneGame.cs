/*
 * Runs an archery scene in Unity: it moves between the start, map, shop, PVP and game views,
 * builds and tears down each level, and turns touch or mouse drags into aiming and shooting. Awake
 * registers message handlers on MSGCenter and OnDestroy removes them. A view change goes OnGoTo →
 * LoadingManager.StartLoad → OnLoadOver; for the game view, OnLoadOver only raises
 * GameConfig.StartInitGame, and Update then builds the level once (InitGame or InitGamePVP). After
 * the entry step (Ruchang), Update aims by rotating handRoot from the drag offset and fires
 * through SendDir and Shoot; when Msg_Ready arrives, OnReady reloads an arrow, ends the level or
 * swaps PVP turns. The input flags, touch positions and the arrows list are shared across these
 * methods, as are GameConfig's GameMode and turn.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.EventSystems;
using System.Collections.Generic;
public class SceneGame : SceneBase
{
	/// <summary>
	/// Three scene cameras. Start, entry and the Camera*Pos methods switch which one is active.
	/// </summary>
	public Transform StartCamera;
	public Transform ShootCamera;
	public Transform SightCamera;

    /// <summary>
    /// Cached once by RecordCameraPos in Start and written back by ResetCameraPos, SightCameraPos
    /// and RetryCameraPos, so camera moves made during a view do not carry over.
    /// </summary>
    private Vector3 StartPos;
    private Vector3 ShootPos;
    private Vector3 ReadyPos;
    private Vector3 SightPos;
	
	public Transform UIRoot;

	[HideInInspector]
	public GameObject Hero;
	private Animator HeroAnimator;

	/// <summary>
	/// Set by Ruchang. While false, Update only waits for the entry step and reads no aim input.
	/// </summary>
	private bool ruchang = false;
    /// <summary>
    /// Gate for the single-player entry touch. StartManAnimate (Msg_StartAnim) sets it, and SetUI
    /// or RetryUI set it at once for special levels and PVP.
    /// </summary>
    private bool canRuchang = false;

    /// <summary>
    /// FOV tween started on touch-down. It is killed on a timeout or on a short tap so the camera
    /// can snap back to 60.
    /// </summary>
    private Tween CameraViewTween;

	/// <summary>
	/// Root of the local player's hand, created by SetHand. Its local Euler angles are the aim that
	/// Update changes each frame and that SendDir reads through Breath.GetZhunxingPos.
	/// </summary>
	private Transform handRoot;
	public Breath hand;
    /// <summary>
    /// Created only when GameMode is 2. UnloadHand destroys it only if it exists.
    /// </summary>
    private Transform handRootPlayer1;
    public Breath handPlayer1;

    /// <summary>
    /// Current target object. It is replaced by SetJianBa and SetJianBaAnim and destroyed by
    /// UnloadJianBa.
    /// </summary>
    public GameObject JianBa { get; private set; }
	private GameObject cj;

	//跟随catch target
	[HideInInspector]
	public Vector3 JianbaCenter;

	/// <summary>
	/// False until InitGame/InitGamePVP or a retry completes. While false, Update does nothing but
	/// check StartInitGame.
	/// </summary>
	private bool isInitedGame = false;

	/// <summary>
	/// Seconds the pointer has been pressed (and, on touch, moved) since the hold began.
	/// SetStartTouchPos and ResetStartTouchPos zero it.
	/// </summary>
	private float holdTime;
	/// <summary>
	/// While true, Update cancels any aim in progress. Player1ToShoot clears it at the start of
	/// each PVP turn.
	/// </summary>
	public bool timeOut = false;
	private Coroutine player1Shoot;     // the opponent's pending shot, stopped when the round is left or retried

	/// <summary>
	/// Only SetStartTouchPos and ResetStartTouchPosOutRange set this, and ResetStartTouchPos clears
	/// it. A hold that did not begin as a valid shot start therefore never aims or fires.
	/// </summary>
	private bool validTouch;     //触摸有效性

    private GameObject loadingPanel;
    private GameObject startPanel;
    private GameObject shopPanel;
    private GameObject pvpPanel;
    private GameObject bigMapPanel;
    private GameObject selectMapPanel;
    private GameObject selectStagePanel;
    private GameObject stageInfoPanel;
    private GameObject gamePanel;
    private GameObject winPanel;
    private GameObject bonusWinPanel;
    private GameObject losePanel;
    private GameObject pausePanel;
    /// <summary>
    /// Every arrow instance made by SetArrow or SetArrowPlayer1, in creation order. ChangeArrow and
    /// DestroyLastArrow treat the last entry as the current arrow.
    /// </summary>
    private List<GameObject> arrows = new List<GameObject>();

	private bool first = true;       //用于滑动部分的 第一次标志
	private bool canOp= true;        //是否可以点击（上上/换头像 的面板）   屏蔽过早的hand点击

	private float errLimite =0.5f;     //控制手指按住时长，不超过该值狭义认为是点击

    /// <summary>
    /// (-999,-999) marks "no hold recorded". SetStartTouchPos records an origin only while
    /// touchStartPos holds this value, so a second touch-down during a hold does not move it.
    /// </summary>
    private Vector2 touchStartPos = new Vector2(-999, -999);
    private Vector2 prevTouchPos = new Vector2(-999, -999);
    private Vector2 curTouchPos = new Vector2(-999, -999);
    private float r = 0.595f;

	public override void Awake()
	{
		base.Awake();
        // Every Register here has a matching Remove in OnDestroy. A new message needs both, or the
        // singleton keeps calling into a destroyed scene.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_Ready", OnReady);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_LoadDone", OnLoadOver);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_GoTo", OnGoTo);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_ChangeMap", ChangeMap);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_StartAnim", StartManAnimate);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_Retry", ReTry);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_ShowWin", ShowWinPanel);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_ShowLose", ShowLosePanel);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_ContinueGame", ContinueGame);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_ChangeHero", OnChangeHero);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_ChangeArrow", ChangeArrow);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_Player1Shoot", Player1ToShoot);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_DestroyLastArrow", DestroyLastArrow);
		
		// The calls only obtain the singletons, so they exist before Start and the first Update
		// use them.
		IOSAdManager.GetInstance ();
		SDKManager.GetInstance ();
		SoundManager.GetInstance ();
		LayerOderManager.GetInstance ();
        BaseAllSceneSingleton<KeyListener>.GetInstance();
		Application.runInBackground = true;
	}

	void OnDestroy()
	{
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_Ready", OnReady);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_LoadDone", OnLoadOver);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_GoTo", OnGoTo);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_ChangeMap", ChangeMap);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_StartAnim", StartManAnimate);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_Retry", ReTry);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_ShowWin", ShowWinPanel);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_ShowLose", ShowLosePanel);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_ContinueGame", ContinueGame);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_ChangeHero", OnChangeHero);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_ChangeArrow", ChangeArrow);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_Player1Shoot", Player1ToShoot);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_DestroyLastArrow", DestroyLastArrow);
	}
    /// <summary>
    /// Handles Msg_Player1Shoot at the start of a PVP turn. It returns early, without starting the
    /// turn timer, when GameConfig reports that PVP shooting cannot continue.
    /// </summary>
    public void Player1ToShoot(object data)
    {
        timeOut = false;
        if (GameConfig.GetInstance().CanShootPVP())
        {
            // 打开时间, 用于发消息
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableTimePvp", true);
        }
        else
        {
            return;
        }

        // 第一次射的话 开启手指操作
        if (GameConfig.GetInstance().turn == 1)
        {
            // On turn 1 the local player shoots, so only touch input is re-enabled.
            canOp = true;
        }
        // 第二次射的话 使用机器射击逻辑
        else
        {
            // On turn 2 the robot draws after 1–5 s and fires 3–8 s after that. For example,
            // delays of 2 and 4 make it draw at 2 s and shoot at 6 s.
            float delayLa = Random.Range(1.0f, 5.0f);
            float delayShe = Random.Range(3.0f, 8.0f);
            // The handle is kept so ReTryPVP and UnloadGame can stop a pending robot shot.
            player1Shoot = StartCoroutine(Player1ShootCase(delayLa, delayShe));
        }

    }

    /// <summary>
    /// Robot shot sequence: wait, draw the opponent hand and give it control, wait again, then run
    /// PlayerShoot.
    /// </summary>
    public IEnumerator Player1ShootCase(float delayLa, float delayShe)
    {
        yield return new WaitForSeconds(delayLa);
        handPlayer1.LaKai();
        handPlayer1.Ctrl(true);

        yield return new WaitForSeconds(delayShe);
        // PlayerShoot is started as a separate coroutine, not yielded, so it is not the coroutine
        // held in player1Shoot.
        StartCoroutine(PlayerShoot());
    }
	void Start()
	{
        // The loading panel is looked up by name under UIRoot. OnGoTo and DelayRemoveLoading
        // toggle it later.
        loadingPanel = UIRoot.FindChild("loadingPanel").gameObject;
		LoadingManager.GetInstance();
        // Must run before any ResetCameraPos, so the saved positions are the cameras' positions at
        // scene start.
        RecordCameraPos();
		GameData.GetInstance ().GetData();
        UserData.GetInstance();
	}
	
	// Update is called once per frame
	void Update()
	{
        #region init game
		// One-time level build. Update returns on every frame until it is done, so no entry or aim
		// input is read during setup.
		if(!isInitedGame)
		{
			if(GameConfig.GetInstance().StartInitGame)
			{
                // GameMode 2 is the networked/PVP mode and 1 is single player, as the comments
                // below mark.
                if (GameConfig.GetInstance().GameMode == 2)
                {
                    InitGamePVP();
                }
                else
                {
                    InitGame();
                }
			}
			return;
		}
        #endregion

        #region start animate
        // Entry phase. Single player waits for canRuchang and a touch, while PVP enters at once.
        if (!ruchang)
        {
            // 单机模式
            if (GameConfig.GetInstance().GameMode == 1)
            {
                if (canRuchang)
                {
                    if (IsTouchDown())
                    {
                        Ruchang();
                    }
                }
            }
            // 联机模式 直接执行
            else
            {
                Ruchang();
            }
            // Returning here keeps the touch that triggered the entry from also starting an aim on
            // the same frame.
            return;
        }
        #endregion

        #region shoot
        // 发射过之后不允许操作
        if (!canOp||!ruchang)
        {
            // canOp is cleared by Shoot and PlayerShoot and restored by OnReady/OnReadyPVP and
            // retries, so input stays blocked while an arrow is in flight.
            return;
        }
        // On the robot's PVP turn, local input is ignored entirely.
        if (GameConfig.GetInstance().GameMode == 2 && GameConfig.GetInstance().turn == 2)
        {
            return;
        }
        // IsTouchOnUI can be true only on the touch-down frame. A drag that began on UI is stopped
        // on later frames by validTouch staying false, because SetStartTouchPos was never called
        // for it.
        bool onUI = IsTouchOnUI();    //是否点在ui 上
        // A hold only counts as a shot start if GameConfig.CanShoot allows it. Otherwise
        // validTouch is not set and the rest of Update returns early.
        if (!onUI && IsTouchDown())
        {
            // 判断可以射击的时候
            if(GameConfig.GetInstance().CanShoot())
            {
                // 首次长按
                first = true;

                //记录触摸起始时的绝对坐标
                SetStartTouchPos();
                hand.Ctrl(true);
                hand.LaKai();
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableBlank", false);
                //显示准星
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableCircle", true);
                //渐变动画 相机fov 60-55
                CameraViewTween = ShootCamera.GetComponent<Camera>().DOFieldOfView(55, 1.3f);
                CameraViewTween.SetAutoKill(true);
            }

            
        }

		if(onUI)         //onui返回  屏蔽ui上滑动操作
		{
			return;
		}
		if(!validTouch)
        {
            return;
        }

		// The timeout path drops the hand to idle and restores the FOV. Because ResetStartTouchPos
		// clears validTouch, this runs once per hold and later frames return at the validTouch
		// check.
		if(timeOut)
		{
			hand.Idle();
			if(CameraViewTween!=null)
			{
				// Kill(false) leaves the FOV wherever the tween reached, which is why the next
				// line sets 60 explicitly.
				CameraViewTween.Kill(false);
			}
			ShootCamera.GetComponent<Camera>().fieldOfView=60;
			ResetStartTouchPos();
			return;
		}
      
        // Aim step, taken each frame the pointer is held (on touch, only while the finger is
        // moving).
        if (IsPress() && validTouch)
        {
            holdTime += Time.deltaTime;
            
            GetCurTouchPos();
            
            // The offset is measured from the hold origin, not from the previous frame, so a
            // finger held away from its start keeps turning the hand.
            Vector2 dif = curTouchPos - touchStartPos;
            
            // Swapping the axes turns a vertical drag into pitch (x) and a horizontal drag into
            // yaw (y). A drag straight up, dif (0, 50), gives (-50, 0, 0), which lowers x.
            Vector3 ad = new Vector3(-dif.y, dif.x, 0);
            
            ad.Normalize();
            
            // Rate in degrees per second grows with drag distance. For a 100-pixel drag and a
            // handSpeed of 10: 100 × 1.5 × 10 × 0.0006 = 0.9, so the hand turns 0.9° per second of
            // holding.
            float speed = dif.magnitude * 1.5f * GameConfig.GetInstance().handSpeed*0.0006f;
            Vector3 euler = handRoot.localEulerAngles + ad * Time.deltaTime * speed;
            // localEulerAngles come back in 0–360, so the clamps keep pitch in 356–360 or 0–4
            // (±4°) and yaw in 351–360 or 0–5 (−9° to +5°). For example, pitch 3.9 plus 0.3
            // becomes 4.2 and is clamped to 4.
            if (euler.x < -4f)
            {
                euler.x = -4f;
            // Each clamp moves the origin to the current pointer, so the offset drops to zero and
            // the hand stops pushing at the limit until the user drags again.
            ResetStartTouchPosOutRange();
            }
            if (euler.x < 356 && euler.x > 180)
            {
                euler.x = 356f;
            ResetStartTouchPosOutRange();
            }
            if (euler.x > 4 && euler.x < 180)
            {
                euler.x = 4;
            ResetStartTouchPosOutRange();
            }
            if (euler.y < -9)
            {
                euler.y = -9;
            ResetStartTouchPosOutRange();
            }
            if (euler.y<351 && euler.y> 180)
            {
                euler.y = 351f;
            ResetStartTouchPosOutRange();
            }
            if (euler.y > 5f && euler.y < 180)
            {
                euler.y = 5f;
            ResetStartTouchPosOutRange();
            }
            handRoot.localEulerAngles = euler;
            // A hold reaching 10.75 s fires on its own. ResetStartTouchPos then clears validTouch,
            // so the later release does not fire a second arrow.
            if (holdTime >= 10.75f)
            {
                SendDir();
                StartCoroutine(Shoot());
                ResetStartTouchPos();
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableCircle", false);
            }

            

        }

        // On release, a hold longer than errLimite fires, and anything shorter counts as a tap
        // that cancels the draw.
        if (IsTouchUp() && validTouch)
        {
            //箭头设为原值
            first = false;
            //停顿时间不超过 errLimite 界定点击   否则为计力
            if (holdTime > errLimite)	//射出
            {
                SendDir();
                StartCoroutine(Shoot());
            }
            else
            {
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableBlank", true);
                hand.Idle();
                CameraViewTween.Kill(false);
                ShootCamera.GetComponent<Camera>().fieldOfView = 60;
            }
            // Both release paths clear the hold state, ready for the next touch-down.
            ResetStartTouchPos();
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableCircle", false);
        }
        #endregion
	}

    /// <summary>
    /// Rolls a new wind for the next shot from the active config (pvpConfig in PVP). The lower
    /// bound is WindMin + 0.1, and both the bound and the result are capped at 5. For example,
    /// WindMin 2 and WindMax 7 give Range(2.1, 7); a roll of 6.3 is stored as 5.
    /// </summary>
    void CalWind()
    {
        float windFrom;
        float windTo;
        if (GameConfig.GetInstance().GameMode == 2)
        {
            windFrom = GameConfig.GetInstance().pvpConfig.WindMin + 0.1f;
            windTo = GameConfig.GetInstance().pvpConfig.WindMax;
        }
        else
        {
            windFrom = GameConfig.GetInstance().config.WindMin + 0.1f;
            windTo = GameConfig.GetInstance().config.WindMax;
        }
        if (windFrom >= 5)
        {
            windFrom = 5;
        }
        float windf = Random.Range(windFrom, windTo);
        if (windf >= 5)
        {
            windf = 5;
        }
        GameConfig.GetInstance().Wind = windf;
        // The int overload of Random.Range excludes its upper bound, so WindDir is 0 or 1. SendDir
        // reads it to pick the drift side.
        GameConfig.GetInstance().WindDir = Random.Range(0, 2);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_ChangeWind", null);
    }
    /// <summary>
    /// Entry step. It shows the game panel, switches from the start camera to the shoot camera,
    /// rolls the wind and sets ruchang so Update moves on to aiming.
    /// </summary>
    void Ruchang()
    {
        gamePanel.SetActive(true);
        // Hides the hero, since the first-person hand takes over from here.
        Hero.SetActive(false);
        //当前面板
        StartCamera.gameObject.SetActive(false);
        ShootCamera.gameObject.SetActive(true);
		// Single player shows the local hand. PVP shows only the current shooter's hand and turns
		// the shoot camera to yaw 0 for the player or −40 for the robot.
		if (GameConfig.GetInstance ().GameMode == 1)
		{
			handRoot.gameObject.SetActive (true);
		}
		else 
		{
			gamePanel.GetComponent<GamePanelPvp> ().TurnTxt.SetActive (true);
			if (GameConfig.GetInstance ().turn == 1)
			{
				handRoot.gameObject.SetActive (true);
				handRootPlayer1.gameObject.SetActive (false);
                ShootCamera.localEulerAngles = new Vector3(0, 0, 0);
			}
			else
			{
				handRoot.gameObject.SetActive (false);
				handRootPlayer1.gameObject.SetActive (true);
                ShootCamera.localEulerAngles = new Vector3(0, -40, 0);
			}
		}

        CalWind();
        ruchang = true;
		if (GameConfig.GetInstance ().GameMode == 1)
		{
			// The level tip is queued only when the config has a non-empty one.
			if (GameConfig.GetInstance ().config.Tip != string.Empty) {
				TipInfo tip;
				tip = new TipInfo();
				tip.txt= GameConfig.GetInstance().config.Tip;
				tip.mode = 1;
				TipsManager.GetInstance().PushTip(tip);
			}
            //检测新手指引
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_DetecGuide", null);
		}
        // When BowRangeEnough is false, the bow-range panel is stacked on top instead of enabling
        // the blank and buff UI.
        if (!GameConfig.GetInstance().BowRangeEnough)
        {
            GameObject bowRangePanel = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/bowRangePanel"));
            bowRangePanel.transform.SetParent(UIRoot, false);
            bowRangePanel.transform.SetAsLastSibling();
        }
        else
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableBlank", true);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableBuff", true);
        }
    }

    /// <summary>
    /// Waits five seconds, then allows the single-player entry touch.
    /// </summary>
    IEnumerator CanRuchang()
    {
        yield return new WaitForSeconds(5);
        canRuchang = true;
    }

    /// <summary>
    /// Swings the sight camera from yaw −12 to −50 over 1.5 s with an overshooting ease, then fires
    /// the hero animator's "ready" trigger once the swing ends.
    /// </summary>
    void Sight()
    {
        SightCamera.localEulerAngles = new Vector3(0, -12, 0);
        Sequence seq = DOTween.Sequence();
        seq.Append(SightCamera.DORotate(new Vector3(0, -50, 0), 1.5f).SetEase(Ease.OutBack));
        seq.AppendCallback(() =>
        {
            HeroAnimator.SetTrigger("ready");
        });
        seq.Play();
        seq.SetAutoKill(true);
    }
	
	//按下
	bool IsTouchDown()
	{
		// True on the frame the left mouse button goes down or the first touch begins.
		if (Input.GetMouseButtonDown(0) || ((Input.touchCount>0)&&(Input.GetTouch(0).phase == TouchPhase.Began)))
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	//press
	bool IsPress()
	{
		// A finger resting still is in the Stationary phase and does not count, so on touch
		// devices holdTime grows and aim changes only while the finger moves.
		if (Input.GetMouseButton(0) || ((Input.touchCount>0)&&(Input.GetTouch(0).phase == TouchPhase.Moved)))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

    //up
    bool IsTouchUp()
    {
        // Only the Ended phase counts as release, so a cancelled touch does not end a hold here.
        if (Input.GetMouseButtonUp(0) || ((Input.touchCount > 0) && (Input.GetTouch(0).phase == TouchPhase.Ended)))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
	//UI点击区域判定
	bool IsTouchOnUI()
	{
		// Checked only on the touch-down frame. On Android and iOS the first touch's fingerId is
		// passed so the EventSystem tests that touch, and other platforms test the mouse.
		if (IsTouchDown ()) 
		{
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
				if (Input.touchCount > 0) {
					if (EventSystem.current.IsPointerOverGameObject (Input.GetTouch (0).fingerId)) {
						return true;
					}
				}
				return false;
			} else 
			{
				if(EventSystem.current.IsPointerOverGameObject())
				{
					return true;
				}
				return false;
			}
		} 
		else 
		{
			return false;
		}
	}
	/// <summary>
	/// Records the hold origin from the mouse or the first touch, but only while touchStartPos is
	/// still the sentinel. It also marks the hold valid and zeroes holdTime.
	/// </summary>
	void SetStartTouchPos()
	{
		if (Input.GetMouseButtonDown (0)&&touchStartPos==new Vector2(-999,-999)) {
			validTouch = true;
			touchStartPos = Input.mousePosition;
			holdTime=0f;
		}
		if (Input.touchCount > 0) 
		{
			Touch touch=Input.GetTouch(0);
			if(touch.phase==TouchPhase.Began&&touchStartPos==new Vector2(-999,-999))
			{
				validTouch=true;
				touchStartPos = Input.GetTouch (0).position;
				holdTime=0f;
			}
		}
	}
	/// <summary>
	/// Moves the origin to the current pointer without touching holdTime, so the hold keeps
	/// counting toward errLimite and the 10.75 s auto-shot.
	/// </summary>
	void ResetStartTouchPosOutRange()
	{
		if (Input.GetMouseButton (0))
		{
			validTouch=true;
			touchStartPos = Input.mousePosition;
		}
		if (Input.touchCount > 0) 
		{
			Touch touch=Input.GetTouch(0);
			if(touch.phase==TouchPhase.Moved)
			{
				validTouch=true;
				touchStartPos = Input.GetTouch (0).position;
			}
		}
	}
	/// <summary>
	/// Ends a hold. The sentinel lets the next touch-down record a new origin, and clearing
	/// validTouch blocks aim and fire until then.
	/// </summary>
	void ResetStartTouchPos()
	{
		validTouch = false;
		touchStartPos = new Vector2(-999,-999);
        prevTouchPos = new Vector2(-999, -999);
        curTouchPos = new Vector2(-999, -999);
        holdTime = 0f;
	}
	
	/// <summary>
	/// Called only while IsPress is true. On mobile it reads the first touch, and elsewhere the
	/// mouse position.
	/// </summary>
	void GetCurTouchPos()
	{
        prevTouchPos = curTouchPos;
       
        if (Application.platform == RuntimePlatform.Android ||  Application.platform == RuntimePlatform.IPhonePlayer) {
            curTouchPos = Input.GetTouch(0).position;
        }
        else
        {
            curTouchPos = Input.mousePosition;
        }
		// On the first sample of a hold, prev is set equal to cur so there is no jump from the
		// sentinel.
		if (first) 
		{
            prevTouchPos = curTouchPos;
			first=false;
		}
    }
    
    /// <summary>
    /// Local shot sequence. It stops the PVP timer, records the shot in GameConfig, plays the
    /// hand's release and blocks input until Msg_Ready. Msg_Shoot goes out 0.08 s later.
    /// </summary>
    IEnumerator Shoot()
    {
		
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableTimePvp", false);
        //观察射出的箭头运动 11-20移到该处调用
		GameConfig.GetInstance().Shoot();
        hand.Shoot();
        canOp = false;
        // Jumps the hero animator to 4.6 s into its timeline.
        HeroAnimator.SetTime(4.6f);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableJianbaMove", false);

        yield return new WaitForSeconds(0.08f);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_Shoot", null);
    }

    /// <summary>
    /// Casts from the shoot camera through the hand's aim point against the Water layer only, up to
    /// 100 units. When it hits, it sends a wind-adjusted point as Msg_HitPos, and when it misses,
    /// it sends nothing.
    /// </summary>
    void SendDir()
    {
        RaycastHit hit;
        
        //射线发出方向由面板hand准心及相机点决定
        Vector3 direction = handRoot.gameObject.GetComponent<Breath>().GetZhunxingPos() - ShootCamera.position;
        direction.Normalize();
        
        int beamHit = 1 << LayerMask.NameToLayer("Water");
        bool isHit = Physics.Raycast(ShootCamera.position, direction, out hit, 100, beamHit);
        if (isHit)
        {
            Vector3 pos = hit.point;
            //处理防风弓箭逻辑
            float windTmp = GameConfig.GetInstance().Wind - GameConfig.GetInstance().DefWind.Defend;
            if (windTmp <= 0)
            {
                windTmp = 0;
            }
            if (GameConfig.GetInstance().WindDir == 0)
            {
                pos -= new Vector3(windTmp * 0.06f, 0, 0);
            }
            else 
            {
                pos += new Vector3(windTmp * 0.06f, 0, 0);
            }
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_HitPos", pos);
        }
    }

    /// <summary>
    /// Builds the level's target as a child of this object, replacing any existing one. With
    /// JianbaMode 4, the first animated variant is loaded as the initial target. A GameMode other
    /// than 1 or 2 leaves no target.
    /// </summary>
    public void SetJianBa()
    {
        if (JianBa != null)
        {
            UnloadJianBa();
        }

        if (GameConfig.GetInstance().GameMode == 1)
        {
            string jianbaPath = string.Empty;
            if (GameConfig.GetInstance().config.JianbaMode == 4)
            {
                jianbaPath = "prefab/jianba/jianba_anim_1";//随机动画的先加载一个
            }
            else
            {
                jianbaPath = GameConfig.GetInstance().JianBa;
            }

            JianBa = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject(jianbaPath));
            JianBa.transform.SetParent(transform, true);
        }
		else if (GameConfig.GetInstance().GameMode == 2)
		{
			string jianbaPath = string.Empty;
			if (GameConfig.GetInstance().pvpConfig.JianbaMode == 4)
			{
				jianbaPath = "prefab/jianba/jianba_anim_1";//随机动画的先加载一个
			}
			else
			{
				jianbaPath = GameConfig.GetInstance().JianBa;
			}
			
			JianBa = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject(jianbaPath));
			JianBa.transform.SetParent(transform, true);
		}
    }
    /// <summary>
    /// Rebuilds the target for the next shot. In mode 4 it picks Random.Range(1, 6), so one of
    /// variants 1–5, and otherwise loads GameConfig.JianBa. The prefab must carry AnimalJianba for
    /// SetPullDown.
    /// </summary>
    public void SetJianBaAnim()
    {
        if (JianBa != null)
        {
            UnloadJianBa();
        }
        int mode = 0;
        if (GameConfig.GetInstance().GameMode == 1)
        {
            mode = GameConfig.GetInstance().config.JianbaMode;
        }
        else if (GameConfig.GetInstance().GameMode == 2)
        {
            mode = GameConfig.GetInstance().pvpConfig.JianbaMode;
        }
        string jianbaPath = string.Empty;
        if (mode == 4)
        {
            int number = Random.Range(1, 6);
            jianbaPath = "prefab/jianba/jianba_anim_" + number;
        }
        else
        {
            jianbaPath = GameConfig.GetInstance().JianBa;
        }

        JianBa = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject(jianbaPath));
        JianBa.transform.SetParent(transform, true);

        //设置往下拉
        JianBa.GetComponent<AnimalJianba>().SetPullDown();

    }
    public void UnloadJianBa()
    {
        Destroy(JianBa);
        JianBa = null;
    }

    /// <summary>
    /// Both hands come from the same prefab and differ only by Breath.Mode: 1 is the local player
    /// and 2 the PVP opponent. They start inactive until Ruchang shows the right one.
    /// </summary>
    public void SetHand()
    {
        GameObject tmp = (GameObject)(Instantiate(LoadingManager.GetInstance().GetObject("prefab/hero/GG")));
        handRoot = tmp.transform;
        handRoot.SetParent(transform, true);
        hand = handRoot.GetComponent<Breath>();
        hand.Mode = 1;
        tmp.SetActive(false);
        
        if (GameConfig.GetInstance().GameMode == 2)
        {
            GameObject player1 = (GameObject)(Instantiate(LoadingManager.GetInstance().GetObject("prefab/hero/GG")));
            handRootPlayer1 = player1.transform;
            handRootPlayer1.SetParent(transform, true);
            handPlayer1 = handRootPlayer1.GetComponent<Breath>();
            handPlayer1.Mode = 2;
            player1.SetActive(false);
        }
        
    }
    public void UnloadHand()
    {
        Destroy(handRoot.gameObject);
		if (handRootPlayer1) {
			Destroy(handRootPlayer1.gameObject);
		}
    }

    /// <summary>
    /// Shows the hero and restarts its animator timeline at 0.
    /// </summary>
    public void SetMan()
    {
        Hero.SetActive(true);

        HeroAnimator.SetTime(0);
    }

    public void StartManAnimate(object data)
    {
        canRuchang = true;
    }

    public void UnloadMan()
    {
        Hero.SetActive(false);
    }

    /// <summary>
    /// The local player's arrow (single player, or PVP turn 1) is chosen by the wind-defence item's
    /// id. The robot's arrow comes from SetArrowPlayer1. If the prefab is missing, nothing is added
    /// to the list.
    /// </summary>
    public void SetArrow()
    {
        //设置防风弓箭
        if (GameConfig.GetInstance().GameMode == 1 || 
            (GameConfig.GetInstance().turn == 1 && GameConfig.GetInstance().GameMode == 2))
        {
            string arrowPath = "prefab/arrow/arrow_" + GameConfig.GetInstance().DefWind.id;
            GameObject arrow = (GameObject)(LoadingManager.GetInstance().GetObject(arrowPath));
            if (arrow)
            {
                GameObject tmp = GameObject.Instantiate(arrow) as GameObject;
                tmp.transform.SetParent(transform, true);
                arrows.Add(tmp);
            }
        }
        else
        {
			SetArrowPlayer1();
        }
    }
	/// <summary>
	/// Loads the arrow prefab numbered by PlayerData.EquipArrow.
	/// </summary>
	public void SetArrowPlayer1()
	{
		//设置防风弓箭
		string arrowPath = "prefab/arrow/arrow_";
		int eq = GameConfig.GetInstance().PlayerData.EquipArrow;
        arrowPath = arrowPath + eq;
		GameObject arrow = (GameObject)(LoadingManager.GetInstance().GetObject(arrowPath));
		if (arrow)
		{
			GameObject tmp = GameObject.Instantiate(arrow) as GameObject;
			tmp.transform.SetParent(transform, true);
			arrows.Add(tmp);
		}
	}
    /// <summary>
    /// Replaces the current arrow. The last entry is destroyed only if it is still parented to this
    /// object, so an arrow moved under another parent stays in place and in the list.
    /// </summary>
    public void ChangeArrow(object data)
	{
		int count = arrows.Count;
		if (arrows[count-1] != null && arrows[count-1].transform.parent == transform) 
		{
			Destroy(arrows[count-1]);
			arrows.RemoveAt(count-1);
		}
		SetArrow ();
    }

	/// <summary>
	/// Same removal as ChangeArrow, without creating a new arrow.
	/// </summary>
	public void DestroyLastArrow(object data)
	{
		int count = arrows.Count;
		if (arrows[count-1] != null && arrows[count-1].transform.parent == transform) 
		{
			Destroy(arrows[count-1]);
			arrows.RemoveAt(count-1);
		}
	}
    public void UnloadArrow()
    {
		// Skips entries that Unity has already destroyed, then empties the list.
		for (int i = 0, count = arrows.Count; i < count; i++) 
		{
			if(arrows[i] != null)
				Destroy(arrows[i]);
		}
		arrows.Clear ();
    }

    /// <summary>
    /// Replaces the scene backdrop with the prefab at GameConfig.SelectCJ. If that fails to load,
    /// cj stays null.
    /// </summary>
    public void SetCJ()
    {
        if (cj != null)
        {
            Destroy(cj);
            cj = null;
        }
       
        GameObject cjObj = (GameObject)(LoadingManager.GetInstance().GetObject(GameConfig.GetInstance().SelectCJ));

        if (cjObj)
        {
            cj = Instantiate(cjObj);
            cj.transform.SetParent(transform, true);
        }
    }
    /// <summary>
    /// Same as SetCJ() but with an explicit prefab path.
    /// </summary>
    public void SetCJ(string s)
    {
        if (cj != null)
        {
            Destroy(cj);
            cj = null;
        }
       
        GameObject cjObj = (GameObject)(LoadingManager.GetInstance().GetObject(s));

        if (cjObj)
        {
            cj = Instantiate(cjObj);
            cj.transform.SetParent(transform, true);
        }
    }

    public void ChangeMap(object data)
    {
        // data must be a boxed int. Map 2 loads "prefab/cj/scene-2".
        int mapIndex = (int)data;
        SetCJ("prefab/cj/scene-" + mapIndex);
    }
    public void UnloadCJ()
    {
        if (cj)
        {
            Destroy(cj);
            cj = null;
        }
    }

    /// <summary>
    /// Normal single-player levels get a hidden stage-info panel. Special levels and PVP have none
    /// and allow entry at once through canRuchang. Panels are created inactive and shown by
    /// DelayRemoveLoading, and SetAsFirstSibling draws them behind the other children of UIRoot.
    /// </summary>
    public void SetUI()
    {
        string gamePanelPath = "prefab/ui/gamePanel";

        //新手关卡没有 Blank UI
        if (!GameConfig.GetInstance().IsSpLevel() && GameConfig.GetInstance().GameMode == 1)
        {
            stageInfoPanel = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/stageInfoPanel"));
            stageInfoPanel.transform.SetParent(UIRoot, false);
            stageInfoPanel.transform.SetAsFirstSibling();
            stageInfoPanel.SetActive(false);
        }
        else
        {
            canRuchang = true;
        }

        // pvp 界面不一样
        if (GameConfig.GetInstance().GameMode == 2)
        {
            gamePanelPath = "prefab/ui/gamePanelPVP";
        }

        gamePanel = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject(gamePanelPath));
        gamePanel.transform.SetParent(UIRoot, false);
        gamePanel.transform.SetAsFirstSibling();
        gamePanel.SetActive(false);
    }

    /// <summary>
    /// On a retry, special levels and PVP skip the stage-info panel. Normal levels get a new one,
    /// active, at sibling index 2.
    /// </summary>
    public void RetryUI()
    {
        if (GameConfig.GetInstance().IsSpLevel() || GameConfig.GetInstance().GameMode == 2)
        {
            canRuchang = true;
        }
        else
        {
            stageInfoPanel = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/stageInfoPanel"));
            stageInfoPanel.transform.SetParent(UIRoot, false);
            stageInfoPanel.transform.SetSiblingIndex(2);
        }
    }

    /// <summary>
    /// Each panel is destroyed only if present, and its field is cleared so later checks see it as
    /// gone.
    /// </summary>
    public void UnloadUI()
    {
        if (gamePanel)
        {
            Destroy(gamePanel);
            gamePanel = null;
        }

        if (winPanel)
        {
            Destroy(winPanel);
            winPanel = null;
        }

        if (losePanel)
        {
            Destroy(losePanel);
            losePanel = null;
        }
        if (pausePanel)
        {
            Destroy(pausePanel);
            pausePanel = null;
        }

        if (stageInfoPanel)
        {
            Destroy(stageInfoPanel);
            stageInfoPanel = null;
        }
    }
    /// <summary>
    /// PVP level build. StartInitGame is cleared before building so Update does not start again,
    /// the hand must exist before Ruchang activates it, and isInitedGame is set last so Update
    /// waits until every object is in place.
    /// </summary>
    public void InitGamePVP()
    {
        ViewBigMap.gift = 0;
        GameConfig.GetInstance().InitCurDataPVP();
        canOp = true;
        ResetCameraPos();
        
        LoadingManager.GetInstance().UnLoadLastViewRes();
        GameConfig.GetInstance().StartInitGame = false;
        
        SetCJ("prefab/cj/scene_pvp");


        SetJianBa();
        
        SetArrow();
        SetHand();
        
        SetMan();
		SetUI();
        
        isInitedGame = true;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_HeroPos", null);
        StartCoroutine(DelayRemoveLoading());
    }
    /// <summary>
    /// Single-player level build, in the same order as InitGamePVP, with the backdrop taken from
    /// GameConfig.SelectCJ.
    /// </summary>
    public void InitGame()
    {
        ViewBigMap.gift = 0;
        GameConfig.GetInstance().InitCurData();
        canOp = true;
        ResetCameraPos();
        
        LoadingManager.GetInstance().UnLoadLastViewRes();
        GameConfig.GetInstance().StartInitGame = false;
        SetCJ();


        SetJianBa();
        SetArrow();
        SetHand();
        SetMan();
        SetUI();
        
        isInitedGame = true;

        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_HeroPos", null);
        StartCoroutine(DelayRemoveLoading());
    }

    /// <summary>
    /// Restarts a single-player level in place. Backdrop, target and hands are kept, while level
    /// data and arrows are rebuilt. Clearing ruchang and canRuchang sends Update back to the entry
    /// phase.
    /// </summary>
    public void ReTry(object data)
    {
        if(GameConfig.GetInstance().GameMode == 2)
        {
            ReTryPVP();
            return;
        }
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableBlank", false);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableBuff", false);
        UserData.GetInstance().LockArrow(UserData.GetInstance().GetEquipArrow());
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GameUIRefresh", null);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GiftBoxRefresh", null);
        ResetCameraPos();
        canOp = true;
        ruchang = false;
        canRuchang = false;
        
        RetryUI();

        // Level data is reloaded from UserData for the same chapter and id before InitCurData
        // rebuilds the current state.
        GameConfig.GetInstance().data = UserData.GetInstance().GetLevelInfo(GameConfig.GetInstance().config.Chapter, GameConfig.GetInstance().config.id);
        GameConfig.GetInstance().InitCurData();

        for (int i = 0, count = arrows.Count; i < count; i++)
        {
            Destroy(arrows[i]);
        }
		arrows.Clear ();
        SetMan();
        SetArrow();
        GameConfig.GetInstance().StartInitGame = false;
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_ArrowNum", null);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_HitNum", null);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_BullNum", null);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_HeroPos", null);
        isInitedGame = true;
    }

    /// <summary>
    /// Restarts a PVP match in place. A pending robot shot is stopped first so it cannot fire into
    /// the new match.
    /// </summary>
    public void ReTryPVP()
    {
        if (player1Shoot != null)
        {
            StopCoroutine(player1Shoot);
        }
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableBlank", false);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableBuff", false);
        UserData.GetInstance().LockArrow(UserData.GetInstance().GetEquipArrow());
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GameUIRefresh", null);
        ResetCameraPos();
        canOp = true;
        ruchang = false;
        canRuchang = false;

        RetryUI();

        GameConfig.GetInstance().InitCurDataPVP();

        for (int i = 0, count = arrows.Count; i < count; i++)
        {
            Destroy(arrows[i]);
        }
        arrows.Clear();

        // The int Random.Range excludes 3, so the new match starts on turn 1 or 2 at random.
        // SetArrow then loads the matching side's arrow.
        GameConfig.GetInstance().turn = Random.Range(1, 3);   //1 表示自己   2 表示robot
            SetArrow();
        
        GameConfig.GetInstance().StartInitGame = false;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_ArrowNum", null);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_HitNum", null);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_BullNum", null);
        isInitedGame = true;
    }

    /// <summary>
    /// Tears down the level. isInitedGame is cleared first, and the robot shot is stopped before
    /// the hands it uses are destroyed.
    /// </summary>
    public void UnloadGame()
    {
        isInitedGame = false;
        if (player1Shoot != null)
        {
            StopCoroutine(player1Shoot);
        }

        //ui卸载
        //性能卸载
        UnloadCJ();
        UnloadJianBa();
        UnloadHand();
        UnloadArrow();
        UnloadMan();
        UnloadUI();
        ruchang = false;
        canRuchang = false;
        ResetCameraPos();
        GameConfig.GetInstance().StartInitGame = false;
    }

    /// <summary>
    /// After 0.2 s it activates whichever view panels exist, then after another 0.2 s hides the
    /// loading panel, so the new view is in place before the loading screen goes.
    /// </summary>
    public IEnumerator DelayRemoveLoading()
    {
        yield return new WaitForSeconds(0.2f);

        if (bigMapPanel)
        {
            bigMapPanel.SetActive(true);
        }
        if (pvpPanel)
        {
            pvpPanel.SetActive(true);
        }
        if (startPanel)
        {
            startPanel.SetActive(true);
        }
        if (shopPanel)
        {
            shopPanel.SetActive(true);
        }
        if (gamePanel)
        {
            gamePanel.SetActive(true);
            if (GameConfig.GetInstance().GameMode == 1)
            {
                // In single player the blank UI stays off until entry or the next ready state
                // turns it back on.
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableBlank", false);
            }
        }
        
        if (stageInfoPanel)
        {
            stageInfoPanel.SetActive(true);
        }
        SDKManager.HideNative();
        SDKManager.ShowBanner();
        yield return new WaitForSeconds(0.2f);
        if (loadingPanel != null)
        {
            loadingPanel.SetActive(false);
        }
        SDKManager.HideNative();
    }
	
	/// <summary>
	/// Creates the hero if none exists, or replaces it when HeroPos.sex differs from the equipped
	/// hero. Equipped value 1 loads ready_nan and any other value ready_nv. If the sex already
	/// matches, nothing changes.
	/// </summary>
	public void OnChangeHero(object data)
	{
        if (Hero == null)
        {
            string heroPath = "prefab/hero/ready_nan";
            if (UserData.GetInstance().GetEquipHero() == 1)
            {
                heroPath = "prefab/hero/ready_nan";
            }
            else
            {
                heroPath = "prefab/hero/ready_nv";
            }

            GameObject heroObj = (GameObject)(LoadingManager.GetInstance().GetObject(heroPath));
            if (heroObj)
            {
                Hero = GameObject.Instantiate(heroObj) as GameObject;
                Hero.transform.SetParent(transform, true);
                HeroAnimator = Hero.GetComponent<Animator>();
            }
        }
        else if(Hero.GetComponent<HeroPos>().sex != UserData.GetInstance().GetEquipHero())
        {
            Destroy(Hero);
            Hero = null;
            string heroPath = "prefab/hero/ready_nan";
            if (UserData.GetInstance().GetEquipHero() == 1)
            {
                heroPath = "prefab/hero/ready_nan";
            }
            else
            {
                heroPath = "prefab/hero/ready_nv";
            }

            GameObject heroObj = (GameObject)(LoadingManager.GetInstance().GetObject(heroPath));
            if (heroObj)
            {
                Hero = GameObject.Instantiate(heroObj) as GameObject;
                Hero.transform.SetParent(transform, true);
                HeroAnimator = Hero.GetComponent<Animator>();
            }
        }
	}

    /// <summary>
    /// Start view: loads the hero if missing, or re-shows and repositions the existing one, then
    /// loads the scene-3 backdrop and a hidden start panel.
    /// </summary>
    public void InitStartView()
    {
        LoadingManager.GetInstance().UnLoadLastViewRes();
        ResetCameraPos();
        if (Hero == null)
        {
            string heroPath = "prefab/hero/ready_nan";
            if (UserData.GetInstance().GetEquipHero() == 1)
            {
                heroPath = "prefab/hero/ready_nan";
            }
            else
            {
                heroPath = "prefab/hero/ready_nv";
            }

            GameObject heroObj = (GameObject)(LoadingManager.GetInstance().GetObject(heroPath));
            if (heroObj)
            {
                Hero = GameObject.Instantiate(heroObj) as GameObject;
                Hero.transform.SetParent(transform, true);
                HeroAnimator = Hero.GetComponent<Animator>();
            }
        }
        else
        {
            SetMan();
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_HeroPos", null);
        }
		SetCJ("prefab/cj/scene-3");
		startPanel = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/startPanel"));
		startPanel.transform.SetParent(UIRoot, false);
		startPanel.transform.SetAsFirstSibling();
		startPanel.SetActive(false);
    }

    /// <summary>
    /// Map view: switches to the orbiting sight camera and adds a hidden map panel.
    /// </summary>
    public void InitMapView()
    {
        SightCameraPos();
        LoadingManager.GetInstance().UnLoadLastViewRes();
        bigMapPanel = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/bigMapPanel"));
        bigMapPanel.transform.SetParent(UIRoot, false);
		bigMapPanel.transform.SetAsFirstSibling();
		bigMapPanel.SetActive(false);

    }


    public void InitShopView()
    {
        LoadingManager.GetInstance().UnLoadLastViewRes();
        shopPanel = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/shopPanel"));
        shopPanel.transform.SetParent(UIRoot, false);
        shopPanel.transform.SetAsFirstSibling();
        shopPanel.SetActive(false);
    }

    /// <summary>
    /// PVP lobby: PVP backdrop, orbiting sight camera and a hidden PVP panel.
    /// </summary>
    public void InitPvpView()
    {
        SetCJ("prefab/cj/scene_pvp");
        SightCameraPos();
        LoadingManager.GetInstance().UnLoadLastViewRes();
        pvpPanel = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/pvpPanel"));
        pvpPanel.transform.SetParent(UIRoot, false);
        pvpPanel.transform.SetAsFirstSibling();
        pvpPanel.SetActive(false);
    }
    /// <summary>
    /// When SDKManager reports native ads available, the pausePanel1 variant is used instead.
    /// </summary>
    public void InitPauseView()
    {
        string pausePanelPath = "prefab/ui/pausePanel";
        if (SDKManager.IsNativeAble())
        {
			pausePanelPath="prefab/ui/pausePanel1";
        }
        pausePanel = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject(pausePanelPath));
        pausePanel.transform.SetParent(UIRoot, false);
        pausePanel.transform.SetSiblingIndex(2);
    }

    /// <summary>
    /// Runs after each shot resolves. StopLook runs even outside the game view, before the curView
    /// check.
    /// </summary>
    public void OnReady(object data)
    {
        //第一次进入游戏 相机不能响应其他操作
        ShootCamera.GetComponent<FollowTarget>().StopLook();

		if (LoadingManager.GetInstance ().curView != "game") 
		{
			return;
		}
		// 单机模式
		if (GameConfig.GetInstance ().GameMode == 1) 
		{

			// Resets camera and hand, reloads the target for random-animation levels, loads the
			// next arrow and re-enables input, in that order, before checking whether the level is
			// over.
			ShootCamera.GetComponent<FollowTarget>().ResetPos();
			hand.ResetAngle();
            hand.Ctrl(false);
            hand.Idle();
            
            //射击 → 消灭箭头 → 生成新的弓箭 → 检测胜利或者显示准星
            if (GameConfig.GetInstance().config.JianbaMode == 4)
            {
                SetJianBaAnim();
            }
            SetArrow();
            canOp = true;

			//检测結束
			if (!GameConfig.GetInstance().CanShoot())
			{
                if (!GameConfig.GetInstance().IsSpLevel()) //不存在特殊关卡
                {
                    ///显示结束面板
                    if (GameConfig.GetInstance().CurData.OneComplete)
                    {
                        SDKManager.winNUm++;
                        // Rating prompt: the first one comes on a win at stage id 5 or above while
                        // neither "rate" nor "winfive" is set. After "winfive" is set, it comes
                        // whenever the win counter is a multiple of 5, for example the 10th win.
                        // When it shows, the win panel is not opened here.
                        if (PlayerPrefs.GetInt("rate", 0) == 0 && PlayerPrefs.GetInt("winfive", 0) == 0 && GameConfig.GetInstance().config.id >= 5)
                        {
                            ShowComment();
                        }
                        else if (PlayerPrefs.GetInt("rate", 0) == 0 && PlayerPrefs.GetInt("winfive", 0) == 1 && SDKManager.winNUm % 5 == 0)
                        {
                            ShowComment();
                        }
                        else
                        {
                            ShowWinPanel(null);
                        }
                        if (GameConfig.GetInstance().config.id >= 5)
                        {
                            PlayerPrefs.SetInt("winfive",1);
                        }
                    }
                    //中箭大于0 箭已经用完 但是总分不足
                    else if (GameConfig.GetInstance().HitNum > 0 && GameConfig.GetInstance().ArrowNum <= 0 && SDKManager.IsVedioAble())
                    {
                        ShowVideo();
                    }
                    //一个箭头没有中箭   弹出普通失败界面
                    else
                    {
                        ShowLosePanel(null);
                    }
                }
				else //存在特殊关卡
                {

                    //判断之前是否显示过评分
                    if (PlayerPrefs.GetInt("rate", 0) == 0 && PlayerPrefs.GetInt("winfive", 0) == 0 && GameConfig.GetInstance().config.id >= 5)
                    {
                        ShowComment();
                    }
                    else if (PlayerPrefs.GetInt("rate", 0) == 0 && PlayerPrefs.GetInt("winfive", 0) == 1 && SDKManager.winNUm % 5 == 0)
                    {
                        ShowComment();
                    }
                    else
                    {
                        ShowWinPanelSp(null);
                    }
                    // "winfive" is set from stage id 5 onward, which switches the rating prompt
                    // to the every-fifth-win rule.
                    if (GameConfig.GetInstance().config.id >= 5)
                    {
                        PlayerPrefs.SetInt("winfive",1);
                    }
                }
            }
            else
            {
                // Not finished: re-enable the blank UI and roll new wind for the next shot.
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableBlank", true);
                CalWind();
            }
        }// pvp模式下
        else
        {
            OnReadyPVP(null);
        }
        
    }

    /// <summary>
    /// Replaces a random-animation target as a level does, then swaps turns. The other side's
    /// arrow is loaded and the new shooter's camera and hand are reset, unless PVP shooting is
    /// over, in which case the result panel is shown.
    /// </summary>
    public void OnReadyPVP(object data)
    {
        if (GameConfig.GetInstance().pvpConfig.JianbaMode == 4)
        {
            SetJianBaAnim();
        }
        //deal with player change
        if (GameConfig.GetInstance().turn == 1)
        {
            GameConfig.GetInstance().turn = 2;
            SetArrowPlayer1();

        }
        else
        {
            GameConfig.GetInstance().turn = 1;
            SetArrow();
            canOp = true;
        }

        gamePanel.GetComponent<GamePanelPvp>().TurnTxt.SetActive(true);
        // Checked after the swap, so the match ends as soon as GameConfig reports no more PVP
        // shots.
        if (!GameConfig.GetInstance().CanShootPVP())
        {
            ShowPvpOver();
        }
        else 
        {
            //deal with switch to camera
            if (GameConfig.GetInstance().turn == 1)
            {
                ShootCamera.GetComponent<FollowTarget>().ResetPos();
                hand.ResetAngle();
                hand.Ctrl(false);
                hand.Idle();
            }
            else
            {
                ShootCamera.GetComponent<FollowTarget>().ResetPosPVP();
                handPlayer1.ResetAngle();
                handPlayer1.Ctrl(false);
                handPlayer1.Idle();
            }

            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableBlank", true);
            CalWind();
        }

        
    }




    /// <summary>
    /// Robot shot, in the same order as Shoot but using the opponent hand. Msg_HitPos is sent with
    /// null rather than a point from SendDir.
    /// </summary>
    public IEnumerator PlayerShoot()
    {
        //标志射击后 不再响应超时
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableTimePvp", false);
        //观察射出的箭头运动 11-20移到该处调用
		GameConfig.GetInstance().Shoot();
        handPlayer1.Shoot();
        canOp = false;

        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableJianbaMove", false);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_HitPos", null);
        yield return new WaitForSeconds(0.08f);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_Shoot", null);
    }

    /// <summary>
    /// The PVP result is computed before the result panel is created.
    /// </summary>
    public void ShowPvpOver()
    {
        GameConfig.GetInstance().CalResultPVP();
        GameObject comm = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/pvpOverPanel"));
        comm.transform.SetParent(UIRoot, false);
        comm.transform.SetSiblingIndex(2);
    }

	/// <summary>
	/// Stacks the rating panel at sibling index 2, the same slot the other result panels use.
	/// </summary>
	public void ShowComment()
	{
		GameObject comm = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/ratePanel"));
		comm.transform.SetParent(UIRoot, false);
		comm.transform.SetSiblingIndex(2);
	}
	/// <summary>
	/// Stacks the revive panel, offered when a rewarded video is available.
	/// </summary>
	public void ShowVideo()
	{
		//广告
		GameObject comm = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject("prefab/ui/revivePanel"));
		comm.transform.SetParent(UIRoot, false);
		comm.transform.SetSiblingIndex(2);
	}

    /// <summary>
    /// Resumes play after a revive or similar: re-enables the blank UI and rolls new wind.
    /// </summary>
    public void ContinueGame(object data)
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableBlank", true);
        CalWind();
    }

    public void ShowLosePanel(object data)
    {
        // overNum counts losses. On every third (overNum % 3 == 0), the native-ad panel variant
        // also needs GetNativeWithNgs, and otherwise IsNativeAble alone picks it. For example,
        // overNum 3 needs both checks and overNum 4 only the first.
        SDKManager.overNum++;
		SDKManager.FailLevel(GameConfig.GetInstance().config.id);
        MicData micData = new MicData("fail",false);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", micData);
        SoundManager.GetInstance().SetBGMVolume(0.3f);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GameUIRefresh", null);

        string losePath = "prefab/ui/losePanel";
		if (SDKManager.overNum % 3 == 0) {
			if(SDKManager.IsNativeAble() && SDKManager.GetNativeWithNgs())
			{
				losePath="prefab/ui/losePanel1";
			}
		}
		else 
		{
			if(SDKManager.IsNativeAble())
			{
                losePath = "prefab/ui/losePanel1";
			}
		}

        losePanel = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject(losePath));
        losePanel.transform.SetParent(UIRoot, false);
        losePanel.transform.SetSiblingIndex(2);
    }

    /// <summary>
    /// Normal levels compute the result and pick a win panel with the same overNum rule as losses,
    /// reading overNum without changing it. Special levels go to ShowWinPanelSp.
    /// </summary>
    public void ShowWinPanel(object data)
    {

        if (!GameConfig.GetInstance().IsSpLevel())
        {
            SDKManager.FinishLevel(GameConfig.GetInstance().config.id);
            MicData micData = new MicData("success",false);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", micData);
            SoundManager.GetInstance().SetBGMVolume(0.3f);
            GameConfig.GetInstance().CalResult();
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GameUIRefresh", null);

            string WinPath = "prefab/ui/winPanel";
			if (SDKManager.overNum % 3 == 0) {
				if(SDKManager.IsNativeAble() && SDKManager.GetNativeWithNgs())
				{
					WinPath="prefab/ui/winPanel1";
				}
			}
			else 
			{
				if(SDKManager.IsNativeAble())
				{
					WinPath="prefab/ui/winPanel1";
				}
			}

            winPanel = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject(WinPath));
            winPanel.transform.SetParent(UIRoot, false);
            winPanel.transform.SetSiblingIndex(2);
        }
        else
        {
            ShowWinPanelSp(null);
        }
    }

	/// <summary>
	/// Win path for special levels, using CalResultSp for the result.
	/// </summary>
	public void ShowWinPanelSp(object data)
	{
		SDKManager.FinishLevel(GameConfig.GetInstance().config.id);
		MicData micData = new MicData("success", false);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener ("PLAY_EFFECT", micData);
		SoundManager.GetInstance().SetBGMVolume(0.3f);
		GameConfig.GetInstance().CalResultSp();
		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GameUIRefresh", null);
		
		string WinPath = "prefab/ui/winPanel";
		if (SDKManager.overNum % 3 == 0) {
			if(SDKManager.IsNativeAble() && SDKManager.GetNativeWithNgs())
			{
				WinPath="prefab/ui/winPanel1";
			}
		}
		else 
		{
			if(SDKManager.IsNativeAble())
			{
				WinPath="prefab/ui/winPanel1";
			}
		}
		winPanel = (GameObject)Instantiate(LoadingManager.GetInstance().GetObject(WinPath));
		winPanel.transform.SetParent(UIRoot, false);
		winPanel.transform.SetSiblingIndex(2);
	}
    /// <summary>
    /// Leaving the game view restores normal time scale and unloads the level first. data must be
    /// the target view name as a string, and loading finishes through Msg_LoadDone into OnLoadOver.
    /// </summary>
    public void OnGoTo(object data)
    {
        if (LoadingManager.GetInstance().curView == "game")
        {
            Time.timeScale = 1;
            UnloadGame();
        }
        string view = (string)data;
        loadingPanel.SetActive(true);
        LoadingManager.GetInstance().StartLoad(view);
        SDKManager.HideNative();
        SDKManager.ShowLoadingAD();
    }

    /// <summary>
    /// For the game view it only raises StartInitGame, and Update builds the level on a later
    /// frame. Background music is "BG" plus MapIndex + 1, so map 0 plays "BG1". Menu views are
    /// built here directly.
    /// </summary>
    public void OnLoadOver(object data)
    {
        if (LoadingManager.GetInstance().curView == "game")
        {
			GameConfig.GetInstance ().StartInitGame = true;
            string bgm = "BG" + (GameConfig.GetInstance().MapIndex + 1);
            MicData micData = new MicData(bgm, true);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_BGM", micData);
        }
        if (LoadingManager.GetInstance().curView == "start")
        {
            InitStartView();
            StartCoroutine(DelayRemoveLoading());


            MicData micData = new MicData("BGmenu", true);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_BGM", micData);
        }
        if (LoadingManager.GetInstance().curView == "map")
        {
            UnloadMan();
            InitMapView();
            StartCoroutine(DelayRemoveLoading());

            MicData micData = new MicData("BGmenu", true);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_BGM", micData);
        }
        if (LoadingManager.GetInstance().curView == "shop")
        {
            UnloadMan();
            InitShopView();
            StartCoroutine(DelayRemoveLoading());

            MicData micData = new MicData("BGmenu", true);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_BGM", micData);
        }
        if (LoadingManager.GetInstance().curView == "pvp")
        {
            UnloadMan();
            InitPvpView();
            StartCoroutine(DelayRemoveLoading());

            MicData micData = new MicData("BGmenu", true);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_BGM", micData);
        }
    }

    public void RecordCameraPos()
    {
        StartPos=StartCamera.position;
        ShootPos=ShootCamera.position;
        SightPos=SightCamera.position;
    }

    /// <summary>
    /// Restores saved positions and leaves only the start camera active, with orbit off and the
    /// shoot camera's rotation reset.
    /// </summary>
    public void ResetCameraPos()
    {
        StartCamera.position=StartPos;
        ShootCamera.position=ShootPos;
        SightCamera.position=SightPos;

        StartCamera.gameObject.SetActive(true);
        SightCamera.gameObject.SetActive(false);
        ShootCamera.gameObject.SetActive(false);
        SightCamera.GetComponent<Aroud>().EnableAround(false);
        ShootCamera.localRotation = Quaternion.identity;
    }
    /// <summary>
    /// Leaves only the orbiting sight camera active. The start camera's position is not restored
    /// here.
    /// </summary>
    public void SightCameraPos()
    {
        ShootCamera.position=ShootPos;
        SightCamera.position=SightPos;

        StartCamera.gameObject.SetActive(false);
        SightCamera.gameObject.SetActive(true);
        ShootCamera.gameObject.SetActive(false);
        SightCamera.GetComponent<Aroud>().EnableAround(true);
    }
    /// <summary>
    /// Restores saved positions and leaves only the shoot camera active.
    /// </summary>
    public void RetryCameraPos()
    {
        StartCamera.position=StartPos;
        ShootCamera.position=ShootPos;
        SightCamera.position=SightPos;

        StartCamera.gameObject.SetActive(false);
        SightCamera.gameObject.SetActive(false);
        ShootCamera.gameObject.SetActive(true);
        SightCamera.GetComponent<Aroud>().EnableAround(false);
    }

	/// <summary>
	/// On regaining focus, and only after UserData has initialised, sign-in data is refreshed.
	/// </summary>
	public void OnApplicationFocus(bool b)
	{
		if (b&&UserData.inited) 
		{
			UserData.GetInstance().InitSignData();
		}
	}
}
