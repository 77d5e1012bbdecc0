/*
 * Fills the inspector-assigned level buttons for the chapter selected in ViewBigMap.MapId, giving
 * each its player record and config before asking it to draw.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StageSelect : MonoBehaviour
{
    /// <summary>
    /// Must hold at least LevelNum entries, each carrying a StageButton.
    /// </summary>
    public GameObject[] objs = new GameObject[GameConfig.LevelNum];
    public Text MapName;
    public Transform StageRoot;
    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Init()
    {
        MapName.text = GameData.GetInstance().chapterData[ViewBigMap.MapId + 1].Name;
        for (int i = 0; i < GameConfig.LevelNum; i++)
        {
            var newObj = objs[i];
            // Level ids run on across chapters: with LevelNum 20 and MapId 1, i = 0 gives id 21.
            var levelData = UserData.GetInstance().GetLevelInfo(ViewBigMap.MapId + 1, GameConfig.LevelNum * ViewBigMap.MapId + i + 1);
            var levelConfig = GameData.GetInstance().GetLevelInfo(ViewBigMap.MapId + 1, GameConfig.LevelNum * ViewBigMap.MapId + i + 1);
            newObj.GetComponent<StageButton>().SetData(levelData);
            newObj.GetComponent<StageButton>().SetConfig(levelConfig);
            // Init comes last because it reads both the data and the config set just before.
            newObj.GetComponent<StageButton>().Init();
        }

    }
}
