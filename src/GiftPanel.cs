/*
 * Gift panel that slides in from above and offers a random coin reward. Tapping Get plays the open
 * animation, shows an ad, flies the coin icon out and then adds the coins. Every way out goes
 * through OutToAct, which finishes any reward still opening, slides the panel up and sends
 * Msg_StartGame. The panel is on the layer stack while it lives, so back goes to OnBack.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public class GiftPanel : MonoBehaviour,LayerOderInterface {

    public RectTransform bg;
    public RectTransform Coin;
    public Text CoinNum;
    public Button Get;
    public Button Play;
    private int nCoin;
    private bool isOut;
    private Sequence getSeq;

    public SkeletonGraphic skeletonAnimation;

    [SpineAnimation]
    public string breathAnimation;

    [SpineAnimation]
    public string openAnimation;
	// Use this for initialization
	void Start () {
        // The panel starts 1700 units above its place and IntoAct brings it down to (0, 100) after
        // 0.3 s.
        bg.anchoredPosition += new Vector2(0, 1700);
        StartCoroutine(IntoAct());
        skeletonAnimation.AnimationState.SetAnimation(0, breathAnimation, true);
        // The int range leaves out its top value, so the reward is 20 to 49 coins.
        nCoin = UnityEngine.Random.Range(20, 50);
        CoinNum.text = nCoin.ToString();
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
	void Update () {
	
	}

    public void OnClickGet()
    {
        // Hiding Get means this button can start the reward only once.
        Get.gameObject.SetActive(false);
        Play.gameObject.SetActive(true);
        SDKManager.ShowGiftAd();
        skeletonAnimation.AnimationState.SetAnimation(0, openAnimation, false);
        var seq = getSeq = DOTween.Sequence();
        // At 0.8 s the coin shows and flies out, and at 1.0 s the coins are added.
        seq.AppendInterval(0.8f);
        seq.AppendCallback(()=>
        {
            Coin.gameObject.SetActive(true);
        });
        seq.AppendCallback(()=>
        {
            Coin.DOAnchorPos(new Vector2(-90,11), 0.2f);
            Coin.DOScale(1.1f, 0.2f).SetEase(Ease.OutBack);
            skeletonAnimation.gameObject.SetActive(false);
        });
        seq.AppendInterval(0.2f);
        seq.AppendCallback(()=>
        {
            UserData.GetInstance().AddCoin(nCoin);
        });
        seq.SetAutoKill(true);
        seq.Play();

    }

    public void OnClickStart()
    {
        OutToAct();
    }

    public void OnClickClose()
    {
        OutToAct();
    }

    public IEnumerator IntoAct()
    {
        yield return new WaitForSeconds(0.3f);
        bg.DOAnchorPos(new Vector2(0, 100), 0.3f).SetEase(Ease.OutBack);
    }

    public void OutToAct()
    {
        // Leaves once, so the game is started once.
        if (isOut) return;
        isOut = true;
        // A reward still opening is finished at once, before the panel goes.
        if (getSeq != null)
        {
            // Complete with true also fires the callbacks, so the coins are still added when the
            // panel is closed early.
            getSeq.Complete(true);
        }
        var seq = DOTween.Sequence();
        seq.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        // This second tween goes to the same spot, so it only holds the panel off screen for
        // another 0.3 s before the callback.
        seq.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        seq.AppendCallback(()=>
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_StartGame",null);
            Destroy(gameObject);
        });
        
        seq.SetAutoKill(true);
        seq.Play();
    }
}
