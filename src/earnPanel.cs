/*
 * Panel that slides in from above and grants one arrow on OK. Back does the same as OK. Leaving
 * slides the panel up, sends the arrow count change and the continue message, then destroys the
 * panel.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using AssemblyCSharp;
public class earnPanel : MonoBehaviour,LayerOderInterface {


    public RectTransform bg;
    private bool isOut;
	// Use this for initialization
	void Start () {
        // Starts 1700 units up and IntoAct brings it to (0, 100) after 0.3 s.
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
        OnClickOK();
    }
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClickOK()
    {
        // A second tap during the slide-out grants nothing more.
        if (isOut) return;
        // The arrow is added at the tap, while the message raising the shown count is sent only
        // after the slide-out.
        GameConfig.GetInstance().AddArrow(1);
        OutToAct();
        
    }

    public IEnumerator IntoAct()
    {
        yield return new WaitForSeconds(0.3f);
        bg.DOAnchorPos(new Vector2(0, 100), 0.3f).SetEase(Ease.OutBack);
    }

    public void OutToAct()
    {
        // No guard here, so OnClickOK's isOut check is what keeps the arrow from being granted
        // twice.
        isOut = true;
        var seq = DOTween.Sequence();
        seq.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        // This second tween goes to the same spot, so it only holds the panel off screen for
        // another 0.3 s before the messages are sent.
        seq.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        seq.AppendCallback(()=>
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_IncreaseArrowNum", 1);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_ContinueGame",null);
            Destroy(gameObject);
        });

        seq.SetAutoKill(true);
        seq.Play();
    }
}
