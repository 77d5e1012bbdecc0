using UnityEngine;
using System.Collections;
using DG.Tweening;
using AssemblyCSharp;
/// <summary>
/// Revive offer: a video keeps the run going; declining shows the lose screen.
/// </summary>
public class RevivePanel : MonoBehaviour,LayerOderInterface {

    public RectTransform bg;
    private bool isOut;
	// Use this for initialization
	void Start () {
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
        OnClickNo();
    }
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The panel starts sliding out before the video is requested, and no result message is sent
    /// from here.
    /// </summary>
    public void OnClickVideo()
    {
        // A second tap during the slide-out asks for no second video.
        if (isOut) return;
        OutToAct();
        SDKManager.PlayVedio();
    }
    public void OnClickNo()
    {
        OutToActLose();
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
        var seq = DOTween.Sequence();
        seq.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        // The second tween to the same spot only adds a 0.3 s hold; the panel is destroyed after
        // 0.6 s.
        seq.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        seq.AppendCallback(()=>
        {
            Destroy(gameObject);
        });

        seq.SetAutoKill(true);
        seq.Play();
    }

    public void OutToActLose()
    {
        // Leaves once, so a second tap during the slide-out does nothing.
        if (isOut) return;
        isOut = true;
        var seq = DOTween.Sequence();
        seq.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        seq.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        seq.AppendCallback(() =>
        {
            // The lose screen is raised only after the panel has left the screen.
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_ShowLose", null);
            Destroy(gameObject);
        });

        seq.SetAutoKill(true);
        seq.Play();
    }
}
