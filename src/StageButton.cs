/*
 * Shows one level's button from a LevelConfig and a player LevelData. Both must be passed in
 * through SetConfig and SetData before Init, because Init reads both. A data id of -1 leaves the
 * button unopened, while any other id shows the opened state with medal and stars.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageButton : MonoBehaviour
{
    private LevelData data;
    private LevelConfig config;
    public Text LevelTxt;
    public GameObject Unlock;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    public GameObject metal;
    public GameObject normal;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init()
    {
        // Every fifth id that is not a multiple of LevelNum hides the normal art; with LevelNum
        // 20, ids 5, 10 and 15 hide it and 20 keeps it. It is never reactivated here.
        if (config.id % 5 == 0 && config.id % GameConfig.LevelNum != 0 && normal != null)
        {
            normal.SetActive(false);
        }
        // This path leaves the Button's interactable state as it is and hides Unlock unless in
        // test mode.
        if (data.id == -1)
        {
            if (!GameData.test)
            {
                Unlock.SetActive(false);
            }
            LevelTxt.text = config.Level.ToString();
        }
        else
        {
            Unlock.SetActive(true);
            GetComponent<Button>().interactable = true;
            LevelTxt.text = config.Level.ToString();

            if (data.Metal)
            {
                metal.SetActive(true);
            }
            else
            {
                metal.SetActive(false);
            }

            // Stars fill cumulatively: Star 2 shows star1 and star2 only, values of 3 or more show
            // all three, and 0 or less shows none.
            if (data.Star >= 1)
            {
                star1.SetActive(true);
            }
            else
            {
                star1.SetActive(false);
            }

            if (data.Star >= 2)
            {
                star2.SetActive(true);
            }
            else
            {
                star2.SetActive(false);
            }

            if (data.Star >= 3)
            {
                star3.SetActive(true);
            }
            else
            {
                star3.SetActive(false);
            }
        }
    }
    public void OnClickLevel()
    {
        // Sends config.id, the level number counted across all chapters.
        MSGCenter.GetInstance().RunListener("Msg_ClickStageButton", config.id);
    }

    public void SetData(LevelData d)
    {
        data = d;
    }

    public void SetConfig(LevelConfig d)
    {
        config = d;
    }
}
