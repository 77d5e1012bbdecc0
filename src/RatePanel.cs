/*
 * Rate panel that slides in from above and offers 20 coins for rating. Both rate and close leave
 * through OutToAct, which slides the panel up, sends Msg_ShowWin and destroys the panel. It also
 * times how long the app is out of focus.
 */
using UnityEngine;
using System.Collections;
using AssemblyCSharp;
using DG.Tweening;
public class RatePanel : MonoBehaviour,LayerOderInterface {

    public RectTransform bg;
    private float count;
    private bool startCount;
    private bool isOut;

    // Use this for initialization
    void Start () {
        // Starts 1825 units up and IntoAct brings it to (0, -25) after 0.3 s.
        bg.anchoredPosition += new Vector2(0, 1825);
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
	public void Update () {
	    if(startCount)
        {
            count += Time.deltaTime;
        }
	}

    public void OnClickRate()
    {
        // A second tap during the slide-out pays nothing more.
        if (isOut) return;
        UserData.GetInstance().AddCoin(20);
        // The "rate" key is stored as 1 once the reward is given.
        PlayerPrefs.SetInt("rate", 1);
        OutToAct();
        SDKManager.Comment();
    }

    public void OnClickClose()
    {
        OutToAct();
    }

    public IEnumerator IntoAct()
    {
        yield return new WaitForSeconds(0.3f);
        bg.DOAnchorPos(new Vector2(0, -25), 0.3f).SetEase(Ease.OutBack);
    }

    public void OutToAct()
    {
        // Leaves once, so the win screen is asked for once.
        if (isOut) return;
        isOut = true;
        var seq = DOTween.Sequence();
        seq.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        seq.AppendCallback(()=>
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_ShowWin",null);
            Destroy(gameObject);
        });

        seq.SetAutoKill(true);
        seq.Play();
    }

    public void OnApplicationFocus(bool b)
    {
        // Focus loss starts the count from zero, and focus return stops and clears it.
        if(b)
        {
            startCount = false;
            count = 0;
        }
        else
        {
            count = 0;
            startCount = true;
        }
    }
}
