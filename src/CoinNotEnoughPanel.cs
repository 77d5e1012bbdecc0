/*
 * Shows a panel that starts off screen, slides in, and slides out before destroying itself. It
 * registers with LayerOderManager so that a back action reaches OnBack. The close button, the OK
 * button and back all run OutToAct. OutToAct sends "Msg_EnableBlank" and "Msg_EnableBuff" with
 * true before destroying the panel. OutToActShop sends "Msg_GoTo" with "shop" instead.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;
using UnityEngine.Events;

public class CoinNotEnoughPanel : MonoBehaviour,LayerOderInterface {

    public RectTransform bg;

    public UnityEngine.UI.Text text;

    // Use this for initialization
    void Start()
    {
        // Moves the panel 1700 units above its designed spot so it starts off screen. IntoAct then
        // tweens it to an absolute y of 100, wherever it started.
        bg.anchoredPosition += new Vector2(0, 1700);

        StartCoroutine(IntoAct());

        // Pairs with the Remove in OnDestroy, so the manager's entry for this panel is dropped
        // when the panel is destroyed.
        LayerOderManager.GetInstance().Push(this);
    }

    private void OnDestroy()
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
        OutToAct();
    }

    public IEnumerator IntoAct()
    {
        // The 0.3 s wait comes before the 0.3 s slide, so the panel settles about 0.6 s after
        // Start.
        yield return new WaitForSeconds(0.3f);
        bg.DOAnchorPos(new Vector2(0, 100), 0.3f).SetEase(Ease.OutBack);
    }

    public void OutToAct()
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        seq.AppendCallback(delegate
        {
            // Both messages are sent only after the slide-out tween ends, just before the panel is
            // destroyed.
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableBlank", true);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableBuff", true);
            Destroy(this.gameObject);
        });
        seq.SetAutoKill(true);
        seq.Play();
    }

    public void OutToActShop()
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        seq.AppendCallback(delegate
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GoTo", "shop");
            Destroy(this.gameObject);
        });
        seq.SetAutoKill(true);
        seq.Play();
    }


}
