using System.Collections.Generic;
using UnityEngine;
using LitJson;


/// <summary>
/// Progress for one level. Each of the three task flags is worth one star.
/// </summary>
public struct LevelData
{
    public int id;
    public int Level;
    public int Star;
    public int Score;
    public bool Metal;
    public bool OneComplete;
    public bool TwoComplete;
    public bool ThreeComplete;
    public string lastTime;


    /// <summary>
    /// A new level starts with no task done and an empty lastTime.
    /// </summary>
    public LevelData(int i, int l, int s, int sc, bool m)
    {
        id = i;
        Level = l;
        Star = s;
        Score = sc;
        Metal = m;
        OneComplete = false;
        TwoComplete = false;
        ThreeComplete = false;
        lastTime = string.Empty;
    }
}



public struct ChapterData
{
    public int Chapter;
    public string Name;
    /// <summary>
    /// Levels are keyed by level id.
    /// </summary>
    public Dictionary<int, LevelData> Levels;

    public ChapterData(int c, string name)
    {
        Chapter = c;
        Name = name;
        // default(ChapterData) skips this constructor and leaves Levels null.
        Levels = new Dictionary<int, LevelData>();
    }
}

public class DataDefine
{
    public int Coin { get; set; }

    public int EquipBow { get; set; }

    public int JianDaiNum { get; set; }

    public int EquipArrow { get; set; }

    public int EquipEffect { get; set; }

    public bool Miaozhun { get; set; }

    public int EquipHero { get; set; }  // 1-男 2-女

    public Dictionary<int, BowConfig> OwnGong = new Dictionary<int, BowConfig>();
    public Dictionary<int, ArrowConfig> OwnArrow = new Dictionary<int, ArrowConfig>();
    public Dictionary<int, ComConfig> OwnCom = new Dictionary<int, ComConfig>();
    public Dictionary<int, ChapterData> Chapters = new Dictionary<int, ChapterData>();
    public Dictionary<int, SignConfig> SignData = new Dictionary<int, SignConfig>();
    public Dictionary<int, HeroConfig> HeroData = new Dictionary<int, HeroConfig>();


}

/// <summary>
/// The game's configuration, read from the database that DataUpdater keeps in persistentDataPath.
/// </summary>
public class GameData
{
    static GameData _instance;

    // Debug switches: test opens every chapter and level and always shows the guides,
    // quickUnlock ends each round at once with three stars.
    public static bool test = false;
    public static bool quickUnlock = false;

    public Dictionary<int, ArrowConfig> arrowData;
    public Dictionary<int, BowConfig> bowData;
    public Dictionary<int, ComConfig> comData;
    public Dictionary<int, QuiverConfig> quiverData;
    public Dictionary<int, HeroConfig> HeroData;
    public Dictionary<int, SignConfig> SignData;
    public Dictionary<int, MissionConfig> MissionData;
    public Dictionary<int, ChapterConfig> chapterData;
    public Dictionary<int, PvpLevelConfig> pvpData;
    private Dictionary<int, LevelConfig> levelData;
    private Dictionary<int, TaskConfig> taskData;

    public static GameData GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameData();
        }
        return _instance;
    }

    /// <summary>
    /// Brings the local database up to date, then reads every table of it.
    /// </summary>
    public void GetData()
    {
        BaseAllSceneSingleton<DataUpdater>.GetInstance().BeginUpdateData();

        SqliteDatabase db = new SqliteDatabase(System.IO.Path.Combine(Application.persistentDataPath, UpdateConfig.DBFile + ".sqlite"));
        db.Open();
        levelData = ReadTable<LevelConfig>(db, "SELECT * FROM level");
        pvpData = ReadTable<PvpLevelConfig>(db, "SELECT * FROM pvp");
        arrowData = ReadTable<ArrowConfig>(db, "SELECT * FROM arrow");
        bowData = ReadTable<BowConfig>(db, "SELECT * FROM bow");
        comData = ReadTable<ComConfig>(db, "SELECT * FROM com");
        quiverData = ReadTable<QuiverConfig>(db, "SELECT * FROM quiver");
        HeroData = ReadTable<HeroConfig>(db, "SELECT * FROM hero");
        SignData = ReadTable<SignConfig>(db, "SELECT * FROM sign");
        chapterData = ReadTable<ChapterConfig>(db, "SELECT * FROM chapter");
        MissionData = ReadTable<MissionConfig>(db, "SELECT * FROM mission");
        taskData = ReadTable<TaskConfig>(db, "SELECT * FROM task");
        db.Close();
    }

    /// <summary>
    /// Rows keyed by their id column; each other column fills the public field of the same name.
    /// </summary>
    private static Dictionary<int, T> ReadTable<T>(SqliteDatabase db, string query) where T : new()
    {
        Dictionary<int, T> table = new Dictionary<int, T>();
        foreach (DataRow row in db.ExecuteQuery(query).Rows)
        {
            object item = new T();
            foreach (System.Reflection.FieldInfo field in typeof(T).GetFields())
            {
                if (row[field.Name] != null)
                {
                    field.SetValue(item, System.Convert.ChangeType(row[field.Name], field.FieldType));
                }
            }
            table[System.Convert.ToInt32(row["id"])] = (T)item;
        }
        return table;
    }

    /// <summary>
    /// levelId is the global id: 30 * (chapter - 1) + level.
    /// </summary>
    public LevelConfig GetLevelInfo(int chapter, int levelId)
    {
        return levelData[levelId];
    }

    /// <summary>
    /// The text that goes before a task's number, for task types 1 to 5.
    /// </summary>
    public string GetTaskDesc(int taskType)
    {
        return taskData[taskType].desc;
    }
}
