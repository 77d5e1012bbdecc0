/*
 * Simulates matchmaking: after a random wait it invents an opponent with random sex, equipment and
 * nickname, writes them into GameConfig and shows the versus layout. Two seconds later it removes
 * the UI and sends Msg_GoTo "game". Start prepares the opponent and the UI, and Update drives the
 * wait.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PvpMatchPanel : MonoBehaviour
{
    bool matched = false;
    float matchTime;
    float count;

    public Text PlayerName;
    public GameObject SelfCoin;
    public GameObject PlayerCoin;
    public Text SelfNum;
    public Text PlayerNum;
    public GameObject SelfNan;
    public GameObject SelfNv;
    public GameObject PlayerNan;
    public GameObject PlayerNv;
    public GameObject SexShadow;


    public GameObject Search;
    public GameObject Vs;

    public Text time;

    int playerSex = 1;

    // Use this for initialization
    void Start()
    {
        // The wait is 5 to 20 s, using the float Range with both ends inclusive; playerSex is 1 or
        // 2 because the int overload excludes its maximum.
        matchTime = Random.Range(5f, 20f);
        count = 0;
        playerSex = Random.Range(1, 3);
        //随机出参赛角色装备
        DataDefine d = new DataDefine();
        int mid = GameConfig.GetInstance().pvpConfig.id;
        // Higher pvp config ids raise the opponent's lowest bow: id 1 draws 1 to 4, id 2 draws 2
        // to 4, id 3 draws 3 to 4, and any other id fixes 4.
        if (mid == 1)
        {
            d.EquipBow = Random.Range(1, 5);
        }
        else if (mid == 2)
        {
            d.EquipBow = Random.Range(2, 5);
        }
        else if (mid == 3)
        {
            d.EquipBow = Random.Range(3, 5);
        }
        else
        {
            d.EquipBow = 4;
        }
       
        // Arrow is 1 to 6 and effect 0 to 3.
        d.EquipArrow = Random.Range(1, 7);
        d.EquipEffect = Random.Range(0, 4);
        d.EquipHero = playerSex;
        GameConfig.GetInstance().PlayerData = d;

        InitUI();      
    }

    // Update is called once per frame
    void Update()
    {
        if (matched)
        {
            return;
        }

        count += Time.deltaTime;
        time.text = ((int)count).ToString();
        if (count >= matchTime)
        {
            // matched is set first, so this block runs once; the nickname is "Player" plus 10 to
            // 99998, stored with the sex in GameConfig for the game and result panels.
            matched = true;

            //匹配玩家昵称，赋值给全局
            int id = Random.Range(10, 99999);
            string nickname = "Player" + id.ToString();
            this.PlayerName.text = nickname;
            GameConfig.GetInstance().sex = playerSex;
            GameConfig.GetInstance().PlayerId = nickname;

            if (playerSex == 1)
            {
                PlayerNan.SetActive(true);
                PlayerNv.SetActive(false);
            }
            else
            {
                PlayerNan.SetActive(false);
                PlayerNv.SetActive(true);
            }
            SexShadow.SetActive(false);
            SelfCoin.SetActive(true);
            PlayerCoin.SetActive(true);
            Search.SetActive(false);
            Vs.SetActive(true);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_HidePvpBack", null);
            //播音效
            MicData mData = new MicData("match", false);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", mData);
            StartCoroutine(DelayStart());
        }
    }


    public IEnumerator DelayStart()
    {
        yield return new WaitForSeconds(2);
        // Destroying the grandparent also removes this panel at the end of the frame, after the
        // message below has gone out.
        Destroy(this.transform.parent.parent.gameObject);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GoTo", "game");
    }

    public void InitUI()
    {
        this.PlayerName.text = "Waiting";
        SelfCoin.SetActive(false);
        PlayerCoin.SetActive(false);
        if (UserData.GetInstance().GetEquipHero() == 1)
        {
            SelfNan.SetActive(true);
            SelfNv.SetActive(false);
        }
        else
        {
            SelfNan.SetActive(false);
            SelfNv.SetActive(true);
        }
        // Both stakes show the same pvp entry fee.
        SelfNum.text = GameConfig.GetInstance().pvpConfig.Fee.ToString();
        PlayerNum.text = GameConfig.GetInstance().pvpConfig.Fee.ToString();
        PlayerNan.SetActive(false);
        PlayerNv.SetActive(false);
        Search.SetActive(true);
        Vs.SetActive(false);
        time.text = "0";
    }
}
