/*
 * Purchase confirmation for either a one-round arrow or a bow sight, described by a BuyData
 * assigned before Start. Start writes the texts, slides the panel in and registers it with
 * LayerOderManager. OK charges the price and applies the purchase. Both OK and close slide the
 * panel out and destroy it, and isOut makes that exit happen once.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuySurePanel : MonoBehaviour, LayerOderInterface
{

    public UnityEngine.UI.Text descText;
    public UnityEngine.UI.Text text;
    public RectTransform bg;
    private bool isOut;

    /// <summary>
    /// Must be set before Start runs, which reads BuyType, price and id from it.
    /// </summary>
    public BuyData data { get; set; }
     
    // Use this for initialization
    void Start()
    {
        // BuyType 1 shows the arrow text with arrowData[id].Defend, and every other value shows
        // the sight text.
        switch (data.BuyType)
        {
            case 1:
                {
                    
                    text.text = "Do you want to buy arrows with <color=#ffa300ff>" + data.price+ "</color> coins for this round？";

                    descText.text = "Function : Wind - "+ GameData.GetInstance().arrowData[data.id].Defend;
                }
                break;
            default:
                {
                    text.text = "Do you want to buy 1 Bow sight with <color=#ffa300ff>" + data.price + "</color> coins？";

                    descText.text = "Function : The score = 10";
                }
                break;
        }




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
        // A second tap during the slide-out buys nothing more.
        if (isOut) return;

        UserData.GetInstance().AddCoin(-data.price);
        // BuyType 2 adds one sight. Any other type makes arrowData[id] the round's DefWind arrow
        // and announces Msg_ChangeArrow.
        if (data.BuyType == 2)
        {
            UserData.GetInstance().AddMiaozhun();
        }
        else
        {
           
            GameConfig.GetInstance().DefWind = GameData.GetInstance().arrowData[data.id];
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_ChangeArrow", null);
        }

        OutToAct();
        // This fires in the same frame the slide-out starts, well before the panel is destroyed.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GameUIRefresh", null);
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
        s.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        // Destroy waits until bg has slid up to 1800.
        s.AppendCallback(() =>
        {

            GameObject.Destroy(this.gameObject);
        });
        s.SetAutoKill(true);
        s.Play();
    }

}
