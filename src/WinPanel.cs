/*
 * Shows the end-of-level result panel, either as a bonus-only layout for special levels or as a
 * full layout with score, task checks, stars and a next-level button. Start fills the layout,
 * slides the panel in unless Native is set, registers it with LayerOderManager and triggers ads.
 * OnDestroy removes that registration and resets sound. Leaving goes through OutToAct, which
 * destroys the panel when its tween ends. OnClickNext instead rewrites the shared GameConfig level
 * state before asking for a scene change.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WinPanel : MonoBehaviour , LayerOderInterface
{
    public Text level;
    public Text task1;
    public Text task2;
    public Text task3;
    public GameObject gou1;
    public GameObject gou2;
    public GameObject gou3;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    public Text Coin;
    public Text Score;
    public RectTransform bg;
    public GameObject Next;
    public bool Native;
    /// <summary>
    /// Set by the first OutToAct call and never cleared, because the panel is destroyed at the end
    /// of that exit.
    /// </summary>
    private bool isOut;

    public GameObject normal;
    public GameObject sp;
    public Text coinSp;

    void Start()
    {
        if (GameConfig.GetInstance().IsSpLevel())
        {
            sp.SetActive(true);
            normal.SetActive(false);
            coinSp.text = "Bonus:+" + GameConfig.GetInstance().Coin;
        }
        else
        {
            sp.SetActive(false);
            normal.SetActive(true);
            Init();
        }
        if (!Native)
        {
            // Moves the panel 1700 units above its layout position so that IntoAct can slide it
            // down into view.
            bg.anchoredPosition += new Vector2(0,1700);
            StartCoroutine(IntoAct());
        }

        LayerOderManager.GetInstance().Push(this);
        
        SDKManager.ShowFullScreenAdWin();

        if (Native)
        {
            if (SDKManager.GetNativeWithBanner())
            {
                SDKManager.ShowBanner();
            }
            else
            {
                SDKManager.HideBanner();
            }
            SDKManager.ShowWinNative();
        }

        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableBuff", false);
    }

    void OnDestroy()
    {
        SoundManager.GetInstance().SetBGMVolume(1);
        SoundManager.GetInstance().StopEffect();
        LayerOderManager.GetInstance().Remove(this);
    }

    public void OnBack()
    {
        OnClickMenu();
    }

    void Update()
    {
       
    }
    void Init()
    {
        Score.text = "Score:" + GameConfig.GetInstance().CurData.Score;
        Coin.text = "Bonus:+" + GameConfig.GetInstance().Coin.ToString();
        if (GameConfig.GetInstance().CurData.OneComplete)
        {
            gou1.SetActive(true);
        }
        else
        {
            gou1.SetActive(false);
        }

        if (GameConfig.GetInstance().CurData.TwoComplete)
        {
            gou2.SetActive(true);
        }
        else
        {
            gou2.SetActive(false);
        }

        if (GameConfig.GetInstance().CurData.ThreeComplete)
        {
            gou3.SetActive(true);
        }
        else
        {
            gou3.SetActive(false);
        }

        // Stars map out of name order: one star turns on star2, two add star1 and three add star3.
        if (GameConfig.GetInstance().CurData.Star >= 1)
        {
            star2.SetActive(true);
        }
        else
        {
            star2.SetActive(false);
        }

        if (GameConfig.GetInstance().CurData.Star >= 2)
        {
            star1.SetActive(true);
        }
        else
        {
            star1.SetActive(false);
        }

        if (GameConfig.GetInstance().CurData.Star >= 3)
        {
            star3.SetActive(true);
        }
        else
        {
            star3.SetActive(false);
        }

        // Hides Next past the last level; with LevelNum 100 and Level 100, 101 > 100 hides it.
        if (GameConfig.GetInstance().config.Level + 1 > GameConfig.LevelNum)
        {
            Next.SetActive(false);
        }
        else
        {
            Next.SetActive(true);
        }

        // Task one always uses description type 1, while tasks two and three take their type from
        // the level config.
        task1.text = GameData.GetInstance().GetTaskDesc(1)+GameConfig.GetInstance().config.TaskOneScore;
        task2.text = GameData.GetInstance().GetTaskDesc(GameConfig.GetInstance().config.TaskTwoType)+GameConfig.GetInstance().config.TaskTwoNum;
        task3.text = GameData.GetInstance().GetTaskDesc(GameConfig.GetInstance().config.TaskThreeType)+GameConfig.GetInstance().config.TaskThreeNum;
    }

    public IEnumerator IntoAct()
    {

        yield return new WaitForSeconds(.3f);
        // OutBack overshoots slightly before the panel settles at (0, 100).
        bg.DOAnchorPos(new Vector2(0, 100), .3f).SetEase(Ease.OutBack);

    }

    public void OutToAct()
    {
        // Leaves once, so a second tap during the slide-out does nothing.
        if (isOut) return;
        isOut = true;
        Sequence seq = DOTween.Sequence();
        // Native panels were never moved off screen, so they skip the slide-out and go straight to
        // the callback.
        if (!Native)
        {
            seq.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        }
        // Runs after the slide-out, or at once for Native panels; destroying here triggers
        // OnDestroy, which unregisters the layer.
        seq.AppendCallback(() =>
        {
            SDKManager.HideNative();
            SDKManager.ShowBanner();
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_StartAnim", null);
            Destroy(gameObject);
        });
        seq.SetAutoKill(true);
        seq.Play();
    }
   public void OnClickRetry()
    {
        // A second tap during the slide-out retries no second time.
        if (isOut) return;
        OutToAct();
        // Sent right away, while the panel is still sliding out and before it is destroyed.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_Retry", null);
    }
   public void OnClickNext()
   {
       // Both lookups below read config.Chapter before config is replaced, so the next level is
       // looked up in the current chapter.
       GameConfig.GetInstance().LevelId = GameConfig.GetInstance().config.id + 1;
       GameConfig.GetInstance().data =UserData.GetInstance().GetLevelInfo(GameConfig.GetInstance().config.Chapter,GameConfig.GetInstance().LevelId);
       GameConfig.GetInstance().config = GameData.GetInstance().GetLevelInfo(GameConfig.GetInstance().config.Chapter, GameConfig.GetInstance().LevelId);
       // Mode 1 uses the fixed prefab (a different one in chapter 3), mode 2 uses the moving one,
       // mode 4 uses none, and any other mode uses a numbered prefab; for example, mode 3 gives
       // "prefab/jianba/jianba_sp_3".
       if (GameConfig.GetInstance().config.JianbaMode == 1)
       {
           GameConfig.GetInstance().JianBa = "prefab/jianba/jianba_guding_1";
           if (GameConfig.GetInstance().config.Chapter == 3)
           {
               GameConfig.GetInstance().JianBa = "prefab/jianba/xueren";
           }
       }
       else if(GameConfig.GetInstance().config.JianbaMode == 2)
       {
           GameConfig.GetInstance().JianBa = "prefab/jianba/jianba_yidong_1";
       }
       else if (GameConfig.GetInstance().config.JianbaMode == 4)
       {
           GameConfig.GetInstance().JianBa = string.Empty;
       }
       else
       {
           GameConfig.GetInstance().JianBa = "prefab/jianba/jianba_sp_"+GameConfig.GetInstance().config.JianbaMode;
       }

       GameConfig.GetInstance().SelectCJ = "prefab/cj/scene-" + GameConfig.GetInstance().config.Chapter;

       // IsSpLevel is checked against the newly loaded config and overrides both the scene and the
       // prefab chosen above.
       if (GameConfig.GetInstance().IsSpLevel())
       {
           GameConfig.GetInstance().SelectCJ = "prefab/cj/scene-1";
           GameConfig.GetInstance().JianBa = "prefab/jianba/jiazi";
       }
       // When a gift is available, the map opens with ViewBigMap.gift set instead of the level
       // starting.
       if (SDKManager.IsGiftAvilable())
       {
           ViewBigMap.gift = 1;
           BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GoTo","map");
       }
       else
           BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GoTo", "game");
   }

   public void OnClickMenu()
   {
       BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GoTo", "map");
   }
}
