/*
 * Popup that drops into view and leaves by sliding up. Close hands input back to the game through
 * two enable messages, and OK sends the view to the shop. Start registers it with LayerOderManager
 * and OnDestroy unregisters it. Both exits destroy the panel only after the slide-out finishes.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BowRangePanel : MonoBehaviour, LayerOderInterface
{

    public UnityEngine.UI.Text text;
    public RectTransform bg;

    // Use this for initialization
    void Start()
    {
        // This offset starts bg 1700 units up, so IntoAct can wait 0.3 s and then slide it down to
        // (0, 100).
        bg.anchoredPosition += new Vector2(0, 1700);

        StartCoroutine(IntoAct());
        LayerOderManager.GetInstance().Push(this);
    }
    void OnDestroy()
    {
        LayerOderManager.GetInstance().Remove(this);
    }

    public void OnBack()
    {
        OnClickClose();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickClose()
    {
        OutToAct();
    }

    public void OnClickOk()
    {
        
        OutToActShop();
    }


    public IEnumerator IntoAct()
    {
        yield return new WaitForSeconds(0.3f);
        bg.DOAnchorPos(new Vector2(0, 100), 0.3f).SetEase(Ease.OutBack);
    }


    public void OutToAct()
    {

        Sequence s = DOTween.Sequence();
        s.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        // The enable messages and the destroy wait until bg has reached 1800, so nothing reacts
        // mid-slide.
        s.AppendCallback(() =>
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableBlank", true);
			BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableBuff", true);
			GameObject.Destroy(this.gameObject);
        });
        s.SetAutoKill(true);
        s.Play();              
    }

    public void OutToActShop()
    {

        Sequence s = DOTween.Sequence();
        s.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        // The shop request is sent only after the slide-out ends, in the same callback that
        // destroys the panel.
        s.AppendCallback(() =>
        {

            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GoTo", "shop");
            GameObject.Destroy(this.gameObject);

            
        });
        s.SetAutoKill(true);
        s.Play();
       
    }
}
