using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lose overlay: slides in unless Native, registers with the layer stack, and shows a fail ad; in
/// Native mode it shows the pop native ad and sets the banner per GetNativeWithBanner.
/// </summary>
public class LosePanel : MonoBehaviour,LayerOderInterface
{
    public RectTransform bg;




    public bool Native;
    private bool isOut;

    void Start()
    {
        if (!Native)
        {
            // Starts 1700 above its laid-out position so IntoAct can drop it to y=100.
            bg.anchoredPosition += new Vector2(0, 1700);






            StartCoroutine(IntoAct());
        }
        LayerOderManager.GetInstance().Push(this);
        SDKManager.ShowFullScreenAdFail();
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

    }
    
    void OnDestroy()
    {
        // Restores full music volume and stops effects once the panel is gone.
        SoundManager.GetInstance().SetBGMVolume(1f);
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

    public IEnumerator IntoAct()
    {
        
        yield return new WaitForSeconds(0.3f);
        
        
        bg.DOAnchorPos(new Vector2(0, 100), 0.3f).SetEase(Ease.OutBack);
    }

    public void OutToAct()
    {
        // Leaves once, so a second tap during the slide-out does nothing.
        if (isOut) return;
        isOut = true;
        
        
        
        Sequence s = DOTween.Sequence();
        if (!Native)
        {
            s.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
            // The second slide to y=1800 holds the panel off-screen another 0.3s (0.6s in all)
            // before the callback; the native layout never slid in and leaves at once.
            s.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        }
        s.AppendCallback(()=>
        {
            SDKManager.HideNative();
            SDKManager.ShowBanner();
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_StartAnim",null);
            // Destroying here triggers OnDestroy, which removes the panel from the layer stack.
            Destroy(gameObject);
        });
        s.SetAutoKill();
        s.Play();

    }

    
    
    public void OnClickRetry()
    {
        // A second tap during the slide-out retries no second time.
        if (isOut) return;
        OutToAct();
        // Sent straight away, before the 0.3s or longer slide-out has finished.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_Retry", null);
    }


    public void OnClickMenu()
    {

        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GoTo","map");
    }
}
