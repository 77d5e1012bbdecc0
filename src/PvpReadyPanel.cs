/*
 * Ready panel for PvP that lets the player step through four levels, showing each one's name, fee
 * and award. Play checks the coins against the fee. When they are short it opens a coin-shortage
 * panel. Otherwise it takes the fee, stores the level and its prefab path in GameConfig, rolls the
 * bulls and sends Msg_ShowPvpMatch.
 */
using UnityEngine;
using AssemblyCSharp;
using UnityEngine.UI;
using DG.Tweening;
public class PvpReadyPanel : MonoBehaviour {
    private PvpLevelConfig config;
    private int curIndex = 1;
    public Text Title;
    public Text fee;
    public Text award;
    public Text online;
	// Use this for initialization
	void Start () {
        InitUI();
        EnterAct();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    private void InitUI()
    {
        // curIndex stays in 1 to 4, so only those pvpData entries are shown.
        config = GameData.GetInstance().pvpData[curIndex];
        Title.text = config.name;
        fee.text = config.Fee.ToString();
        // A random number from 80486 to 980988, since the int range leaves out its top.
        online.text = Random.Range(80486, 980989).ToString();
        // The award shown is twice the fee, so a fee of 100 shows 200.
        award.text = (config.Fee * 2).ToString();
        
    }

    public void OnClickRight()
    {
        curIndex++;
        // Right wraps 4 to 1 and left wraps 1 to 4.
        if (curIndex == 5)
        {
            curIndex = 1;
        }
        InitUI();
    }

    public void OnClickLeft()
    {
        curIndex--;
        if (curIndex == 0)
        {
            curIndex = 4;
        }
        InitUI();
    }

    private void EnterAct()
    {
    }

    public void OnClickPlay()
    {
        if (UserData.GetInstance().GetCoin() < config.Fee)
        {
            GameObject go = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/ui/coinNotEnoughPanel")) as GameObject;
            // Parented three levels up and set last so it is drawn over the PvP screen.
            go.transform.SetParent(transform.parent.parent.parent, false);
            go.transform.SetAsLastSibling();
        }
        else
        {
            GameConfig.GetInstance().pvpConfig = config;
            UserData.GetInstance().AddCoin(-config.Fee);
            // Mode 1 and mode 2 pick fixed prefabs, mode 4 picks none, and any other mode builds
            // the name, so mode 3 gives "prefab/jianba/jianba_sp_3".
            if (GameConfig.GetInstance().pvpConfig.JianbaMode == 1)
            {
                GameConfig.GetInstance().JianBa = "prefab/jianba/jianba_guding_1";
            }
            else if (GameConfig.GetInstance().pvpConfig.JianbaMode == 2)
            {
                GameConfig.GetInstance().JianBa = "prefab/jianba/jianba_yidong_1";
            }
            else if (GameConfig.GetInstance().pvpConfig.JianbaMode == 4)
            {
                GameConfig.GetInstance().JianBa = string.Empty;
            }
            else
            {
                GameConfig.GetInstance().JianBa = "prefab/jianba/jianba_sp_" + GameConfig.GetInstance().pvpConfig.JianbaMode.ToString();
            }
            GameConfig.GetInstance().RandomBulls();
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_ShowPvpMatch", null);
        }
    }

}
