/*
 * Shows the outcome of a pvp match from the totals in GameConfig, sets both avatars and the coin
 * winnings, and offers canned chat lines plus back and rematch actions. The panel registers with
 * LayerOderManager in Start and unregisters in OnDestroy. OnBack takes the same path as the back
 * button.
 */
using UnityEngine;
using UnityEngine.UI;

public class PvpOverPanel : MonoBehaviour, LayerOderInterface
{
    public Text YouCoin;
    public Text PlayerCoin;
    public GameObject YouWin;
    public GameObject YouLose;
    public GameObject PlayerWin;
    public GameObject PlayerLose;

    public GameObject TalkPanel;
    public GameObject YouTalk;
    public GameObject PlayerTalk;
    public Text YouTxt;
    public Text PlayerTxt;

    public Text PlayerName;

    public GameObject YouNan;
    public GameObject YouNv;
    public GameObject PlayerNan;
    public GameObject PlayerNv;

    public void OnDestroy()
    {
        LayerOderManager.GetInstance().Remove(this);
    }

    // Use this for initialization
    void Start()
    {
        InitUI();

        LayerOderManager.GetInstance().Push(this);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnBack()
    {
        OnClickBack();
    }



    public void InitUI()
    {
        PlayerName.text = GameConfig.GetInstance().PlayerId;
        if (UserData.GetInstance().GetEquipHero() == 1)
        {
            YouNan.SetActive(true);
            YouNv.SetActive(false);
        }
        else
        {
            YouNv.SetActive(true);
            YouNan.SetActive(false);
        }
        if (GameConfig.GetInstance().sex == 1)
        {
            PlayerNan.SetActive(true);
            PlayerNv.SetActive(false);
        }
        else
        {
            PlayerNv.SetActive(true);
            PlayerNan.SetActive(false);
        }
        // i is 0 to 10, and the opponent speaks only when it is above 5, in 5 of 11 outcomes.
        int i = UnityEngine.Random.Range(0, 11);

        // A tie counts as your win. The winner's label shows twice pvpConfig.Fee, so a fee of 100
        // shows "200", and the loser's shows "0".
        if (GameConfig.GetInstance().TotalBull >= GameConfig.GetInstance().TotalBullPlayer1)
        {
            YouWin.SetActive(true);
            YouLose.SetActive(false);
            PlayerWin.SetActive(false);
            PlayerLose.SetActive(true);
            YouCoin.text = (GameConfig.GetInstance().pvpConfig.Fee * 2).ToString();
            PlayerCoin.text = "0";
            if (i > 5)
            {
                PlayerSay("Well done!");
            }
        }
        else
        {
            YouWin.SetActive(false);
            YouLose.SetActive(true);
            PlayerWin.SetActive(true);
            PlayerLose.SetActive(false);
            PlayerCoin.text = (GameConfig.GetInstance().pvpConfig.Fee * 2).ToString();
            YouCoin.text = "0";
            if (i > 5)
            {
                PlayerSay("Thanks!");
            }
        }
    }


    public void OnClickBack()
    {
        // Sends Msg_GoTo "pvp" and then destroys this panel.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GoTo", "pvp");
        Destroy(this.gameObject);
    }

    public void OnClickTalk()
    {
        // Flips the chat picker open or closed.
        if (TalkPanel.activeSelf)
        {
            TalkPanel.SetActive(false);
        }
        else
        {
            TalkPanel.SetActive(true);
        }
    }

    public void YouSay(string s)
    {
        // Shows your bubble; the opponent's bubble is left as it is.
        YouTalk.SetActive(true);
        YouTxt.text = s;
    }

    public void PlayerSay(string s)
    {
        PlayerTalk.SetActive(true);
        PlayerTxt.text = s;
    }

    public void OnClickRematch()
    {
        // GamePanelPvp handles Msg_Retry with ResetUI, clearing scores and totals display for the
        // next match.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_Retry", null);
        Destroy(this.gameObject);
    }

    public void OnClickNice()
    {
        // Each preset choice closes the chat picker before putting its line in your bubble.
        TalkPanel.SetActive(false);
        YouSay("Nice try!");
    }
    public void OnClickOops()
    {
        TalkPanel.SetActive(false);
        YouSay("Oopsie!!");
    }
    public void OnClickThanks()
    {
        TalkPanel.SetActive(false);
        YouSay("Thanks!");
    }
    public void OnClickWell()
    {
        TalkPanel.SetActive(false);
        YouSay("Well done!");
    }
    public void OnClickClose()
    {
        TalkPanel.SetActive(false);
        YouSay("So close!");
    }
}
