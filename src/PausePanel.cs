/*
 * Shows the pause panel, with either the three task goals and their checkmarks or, on a special
 * level, the red, yellow and blue counts. Start pauses music, registers the panel with
 * LayerOderManager, shows the pause ad and suspends buffs. In the non-native layout the panel
 * slides in from above. Resume, retry and menu each resume music before sending their message.
 * Resume and retry also call OutToAct, which plays the exit and destroys the panel in its final
 * callback.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PausePanel : MonoBehaviour,LayerOderInterface
{
    public Text task1;
    public Text task2;
    public Text task3;
    public GameObject gou1;
    public GameObject gou2;
    public GameObject gou3;

    public RectTransform bg;




    public bool Native;
    private bool isOut;
    
    public GameObject normal;
    public GameObject sp;
    public Text red;
    public Text blue;
    public Text yellow;
    
    void Start()
    {
        SoundManager.GetInstance().PauseBGM();
        if (GameConfig.GetInstance().IsSpLevel())
        {
            sp.SetActive(true);
            normal.SetActive(false);
            red.text = "x" + GameConfig.GetInstance().red;
            yellow.text = "x" + GameConfig.GetInstance().yellow;
            blue.text = "x" + GameConfig.GetInstance().blue;
           
        }
        else
        {
            sp.SetActive(false);
            normal.SetActive(true);
            Init();
        }
        if(!Native)
        {
            // Pushes the panel 1700 units up so IntoAct can slide it down. IntoAct sets an
            // absolute target of (0, 100), so the slide ends there whatever the starting position.
            bg.anchoredPosition += new Vector2(0, 1700);






            StartCoroutine(IntoAct());
        }
        LayerOderManager.GetInstance().Push(this);
        SDKManager.ShowFullScreenAdPause();
        // The native layout skips the slide and shows the native pop-up, with the banner shown or
        // hidden as GetNativeWithBanner says.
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
            SDKManager.ShowPopNative();
        }
        // Buffs stay off while paused; OnClickResume sends true to turn them back on.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableBuff",false);
        
    }

    void OnDestroy()
    {
        // Undoes the Push in Start, so the layer stack does not keep a destroyed panel.
        LayerOderManager.GetInstance().Remove(this);
    }

    /// <summary>
    /// The back action resumes the game, as the resume button does.
    /// </summary>
    public void OnBack()
    {
        OnClickResume();
    }

    void Update()
    {

    }

    void Init()
    {
        // Each checkmark follows the matching completion flag of the current level.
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
        // Task one always uses description type 1 with a score target. Tasks two and three use the
        // types and counts from config.
        task1.text = GameData.GetInstance().GetTaskDesc(1) + GameConfig.GetInstance().config.TaskOneScore;
        task2.text = GameData.GetInstance().GetTaskDesc(GameConfig.GetInstance().config.TaskTwoType) +
                     GameConfig.GetInstance().config.TaskTwoNum;
        task3.text = GameData.GetInstance().GetTaskDesc(GameConfig.GetInstance().config.TaskThreeType) +
                     GameConfig.GetInstance().config.TaskThreeNum;
    }

    public IEnumerator IntoAct()
    {
        
        yield return new WaitForSeconds(0.3f);
        
        
        bg.DOAnchorPos(new Vector2(0, 100), 0.3f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Non-native exit: a 0.3s slide to y=1800, then the callback. Native exit: the callback runs
    /// at once. The callback hides the native ad, shows the banner and destroys the panel.
    /// </summary>
    public void OutToAct()
    {
        // Leaves once, so a second tap during the slide-out does nothing.
        if (isOut) return;
        isOut = true;
        

        
        Sequence s = DOTween.Sequence();
        if (!Native)
        {
            s.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        }
        s.AppendCallback(()=>
        {
            SDKManager.HideNative();
            SDKManager.ShowBanner();
            Destroy(gameObject);
        });
        s.SetAutoKill();
        s.Play();

    }





    public void OnClickRetry()
    {
        // A second tap during the slide-out retries no second time.
        if (isOut) return;
        // Locks the equipped arrow before the retry message is sent.
        UserData.GetInstance().LockArrow(UserData.GetInstance().GetEquipArrow());
        SoundManager.GetInstance().ResumeBGM();
        OutToAct();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_Retry", null);
    }

    public void OnClickResume()
    {
        SoundManager.GetInstance().ResumeBGM();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableBuff",true);
        OutToAct();
    }


    /// <summary>
    /// Sends the map request without OutToAct, so this path gives no slide-out and no isOut guard.
    /// </summary>
    public void OnClickMenu()
    {
        SoundManager.GetInstance().ResumeBGM();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GoTo","map");
    }
}
