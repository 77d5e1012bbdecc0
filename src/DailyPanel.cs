/*
 * Builds the seven-day sign-in panel from UserData's current day index. Each button is marked as
 * signed, signable or locked, and each gets its coin reward from GameData.SignData. The panel
 * slides in from above like the other panels. Both the sign button and back call UserData.Sign,
 * then slide the panel out and destroy it.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;

public class DailyPanel : MonoBehaviour,LayerOderInterface {

    public RectTransform bg;

    public DailyButton[] btns = new DailyButton[7];

    // Use this for initialization
    void Start()
    {
        int index = UserData.GetInstance().GetSignDayIndex();
        // i runs from 1 to 7, so btns[i - 1] is that day's button while SignData is read at index
        // i. For example, with index 3: days 1 and 2 are signed, day 3 is signable unless
        // IsSign(3) is true, and days 4 to 7 are locked.
        for (int i = 1; i <= 7;i++)
        {
            if(i < index)
            {
                btns[i - 1].SignedDay();
            }else if(i == index)
            {
                if(UserData.GetInstance().IsSign(i))
                {
                    btns[i - 1].SignedDay();
                }else
                {
                    btns[i - 1].CanSignDay();
                }
            }else
            {
                btns[i - 1].CannotSignDay();
            }

            // Coins are filled in for every day, whatever state the day's button is in.
            btns[i - 1].InitCoin(GameData.GetInstance().SignData[i].coin);
        }

        bg.anchoredPosition += new Vector2(0, 1700);

        StartCoroutine(IntoAct());

        LayerOderManager.GetInstance().Push(this);
    }

    private void OnDestroy()
    {
        LayerOderManager.GetInstance().Remove(this);
    }

    public void OnBack()
    {
        // Back goes through the same path as the sign button, so it also calls Sign before
        // closing.
        OnClickSign();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickSign()
    {
        UserData.GetInstance().Sign();
        OutToAct();
    }

    public IEnumerator IntoAct()
    {
        yield return new WaitForSeconds(0.3f);
        bg.DOAnchorPos(new Vector2(0, 100), 0.3f).SetEase(Ease.OutBack);
    }

    public void OutToAct()
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        seq.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        seq.AppendCallback(delegate
        {
            // Destruction is the last step of the sequence, so it waits until every tween queued
            // before it has played.
            Destroy(this.gameObject);
        });
        seq.SetAutoKill(true);
        seq.Play();
    }

    
}
