using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using LitJson;

/// <summary>
/// The player's profile. DataDefine is kept as one LitJson string in PlayerPrefs and saved after
/// every change; the last sign-in time and the running mission have PlayerPrefs keys of their own.
/// </summary>
public class UserData
{
    static UserData _instance;
    public static bool inited = false;

    const string DataKey = "userdata";
    const string SignTimeKey = "signTime";          // last sign-in, TimeFormat
    const string MissionTypeKey = "missionType";    // 0 = none
    const string MissionTimeKey = "missionTime";    // start of the mission, TimeFormat
    const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

    DataDefine data;

    public static UserData GetInstance()
    {
        if (_instance == null)
        {
            _instance = new UserData();
            _instance.Load();
            inited = true;
            _instance.InitSignData();
        }
        return _instance;
    }

    /// <summary>
    /// A new player starts with 500 coins, bow, hero and arrow 1, and the first level of chapter 1.
    /// </summary>
    void Load()
    {
        GameData gd = GameData.GetInstance();
        data = new DataDefine();
        string json = PlayerPrefs.GetString(DataKey, "");
        if (json == "")
        {
            data.Coin = 500;
            data.EquipBow = 1;
            data.EquipHero = 1;
            data.EquipArrow = 1;
            data.OwnGong[1] = gd.bowData[1];
            data.HeroData[1] = gd.HeroData[1];
            data.OwnArrow[1] = gd.arrowData[1];
            UnlockChapter(1);
            return;
        }
        // LitJson cannot read int dictionary keys, so the keys are read here and the owned items'
        // values taken from the config again.
        JsonData j = JsonMapper.ToObject(json);
        data.Coin = (int)j["Coin"];
        data.EquipBow = (int)j["EquipBow"];
        data.JianDaiNum = (int)j["JianDaiNum"];
        data.EquipArrow = (int)j["EquipArrow"];
        data.EquipEffect = (int)j["EquipEffect"];
        data.Miaozhun = (bool)j["Miaozhun"];
        data.EquipHero = (int)j["EquipHero"];
        foreach (int id in Ids(j["OwnGong"])) data.OwnGong[id] = gd.bowData[id];
        foreach (int id in Ids(j["OwnArrow"])) data.OwnArrow[id] = gd.arrowData[id];
        foreach (int id in Ids(j["OwnCom"])) data.OwnCom[id] = gd.comData[id];
        foreach (int id in Ids(j["SignData"])) data.SignData[id] = gd.SignData[id];
        foreach (int id in Ids(j["HeroData"])) data.HeroData[id] = gd.HeroData[id];
        foreach (int c in Ids(j["Chapters"]))
        {
            JsonData levels = j["Chapters"][c.ToString()]["Levels"];
            ChapterData chapter = new ChapterData(c, gd.chapterData[c].Name);
            foreach (int id in Ids(levels))
            {
                chapter.Levels[id] = JsonMapper.ToObject<LevelData>(levels[id.ToString()].ToJson());
            }
            data.Chapters[c] = chapter;
        }
    }

    static IEnumerable<int> Ids(JsonData j)
    {
        foreach (string k in j.Keys)
        {
            yield return int.Parse(k);
        }
    }

    void Save()
    {
        PlayerPrefs.SetString(DataKey, JsonMapper.ToJson(data));
        PlayerPrefs.Save();
    }

    public static DateTime GetTime(string s)
    {
        return DateTime.ParseExact(s, TimeFormat, CultureInfo.InvariantCulture);
    }

    static string TimeNow()
    {
        return DateTime.Now.ToString(TimeFormat, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Seconds from last to now.
    /// </summary>
    public static int GetTimeOffset(DateTime now, DateTime last)
    {
        return (int)(now - last).TotalSeconds;
    }

    public int GetCoin()
    {
        return data.Coin;
    }

    /// <summary>
    /// Negative to spend; callers check the balance.
    /// </summary>
    public void AddCoin(int n)
    {
        data.Coin += n;
        Save();
        MSGCenter.GetInstance().RunListener("Msg_CoinUpdate", data.Coin);
    }

    public bool HaveMiaozhun()
    {
        return data.Miaozhun;
    }

    public void AddMiaozhun()
    {
        data.Miaozhun = true;
        Save();
    }

    public void UseMiaozhun()
    {
        data.Miaozhun = false;
        Save();
    }

    public int GetEquipBow()
    {
        return data.EquipBow;
    }

    public bool HaveOwnBow(int id)
    {
        return data.OwnGong.ContainsKey(id);
    }

    public bool HaveEquipBow(int id)
    {
        return data.EquipBow == id;
    }

    public void UnlockBow(int id)
    {
        data.OwnGong[id] = GameData.GetInstance().bowData[id];
        Save();
    }

    public void EquipBow(int id)
    {
        data.EquipBow = id;
        Save();
    }

    public int GetEquipArrow()
    {
        return data.EquipArrow;
    }

    /// <summary>
    /// Fixes the arrow a round is played with as the equipped one.
    /// </summary>
    public void LockArrow(int id)
    {
        data.EquipArrow = id;
        Save();
    }

    // Trail effects are comData ids 3 to 5, 0 for none.
    public int GetEquipEffect()
    {
        return data.EquipEffect;
    }

    public bool HaveOwnEffect(int id)
    {
        return data.OwnCom.ContainsKey(id);
    }

    public bool HaveEquipEffect(int id)
    {
        return data.EquipEffect == id;
    }

    public void UnlockEffect(int id)
    {
        data.OwnCom[id] = GameData.GetInstance().comData[id];
        Save();
    }

    public void EquipEffect(int id)
    {
        data.EquipEffect = id;
        Save();
    }

    public int GetEquipHero()
    {
        return data.EquipHero;
    }

    public bool HavaOwnHero(int id)
    {
        return data.HeroData.ContainsKey(id);
    }

    public bool HavaEquipHero(int id)
    {
        return data.EquipHero == id;
    }

    public void UnlockHero(int id)
    {
        data.HeroData[id] = GameData.GetInstance().HeroData[id];
        Save();
    }

    public void EquipHero(int id)
    {
        data.EquipHero = id;
        Save();
    }

    // Quiver level 0 to 5.
    public int GetJiandaiLevel()
    {
        return data.JianDaiNum;
    }

    public void UpgradeJiandai()
    {
        if (data.JianDaiNum < 5)
        {
            data.JianDaiNum++;
            Save();
        }
    }

    Dictionary<int, LevelData> Levels(int chapter)
    {
        return IsChapterUnlock(chapter) ? data.Chapters[chapter].Levels : new Dictionary<int, LevelData>();
    }

    /// <summary>
    /// A level not unlocked comes back with id -1.
    /// </summary>
    public LevelData GetLevelInfo(int chapter, int levelId)
    {
        LevelData info;
        if (!Levels(chapter).TryGetValue(levelId, out info))
        {
            info = new LevelData(-1, 0, 0, 0, false);
        }
        return info;
    }

    /// <summary>
    /// The task flags are not passed in: the ones the round set (GameConfig.CurData) are added to
    /// the saved ones, as the best score and stars are kept by the caller.
    /// </summary>
    public void ChangeLevelInfo(int chapter, int levelId, int score, int star, bool metal)
    {
        LevelData cur = GameConfig.GetInstance().CurData;
        LevelData info = data.Chapters[chapter].Levels[levelId];
        info.Score = score;
        info.Star = star;
        info.Metal = metal;
        info.OneComplete |= cur.OneComplete;
        info.TwoComplete |= cur.TwoComplete;
        info.ThreeComplete |= cur.ThreeComplete;
        info.lastTime = TimeNow();
        data.Chapters[chapter].Levels[levelId] = info;
        Save();
    }

    public bool IsLevelUnlock(int chapter, int levelId)
    {
        return Levels(chapter).ContainsKey(levelId);
    }

    public void UnlockLevel(int chapter, int levelId)
    {
        data.Chapters[chapter].Levels[levelId] = new LevelData(levelId, levelId - GameConfig.LevelNum * (chapter - 1), 0, 0, false);
        Save();
    }

    public bool IsChapterUnlock(int chapter)
    {
        return data.Chapters.ContainsKey(chapter);
    }

    /// <summary>
    /// Also unlocks the chapter's first level.
    /// </summary>
    public void UnlockChapter(int chapter)
    {
        data.Chapters[chapter] = new ChapterData(chapter, GameData.GetInstance().chapterData[chapter].Name);
        UnlockLevel(chapter, GameConfig.LevelNum * (chapter - 1) + 1);
    }

    public int GetChapterStar(int chapter)
    {
        int n = 0;
        foreach (LevelData l in Levels(chapter).Values)
        {
            n += l.Star;
        }
        return n;
    }

    public int GetChapterMetal(int chapter)
    {
        int n = 0;
        foreach (LevelData l in Levels(chapter).Values)
        {
            if (l.Metal)
            {
                n++;
            }
        }
        return n;
    }

    public int GetUnlockLevelNum(int chapter)
    {
        return Levels(chapter).Count;
    }

    // Daily sign-in, a strip of seven days; DataDefine.SignData holds the days signed in this strip.
    public bool IsSignToday()
    {
        string last = PlayerPrefs.GetString(SignTimeKey, "");
        return last != "" && GetTime(last).Date == DateTime.Now.Date;
    }

    /// <summary>
    /// On a new day after the seventh slot was signed, the strip starts again at day 1.
    /// </summary>
    public void InitSignData()
    {
        if (!IsSignToday() && data.SignData.Count >= 7)
        {
            data.SignData.Clear();
            Save();
        }
    }

    /// <summary>
    /// Today's slot, 1 to 7: the last signed day once signed today, else the next one.
    /// </summary>
    public int GetSignDayIndex()
    {
        InitSignData();
        return IsSignToday() ? data.SignData.Count : data.SignData.Count + 1;
    }

    public bool IsSign(int day)
    {
        return data.SignData.ContainsKey(day);
    }

    /// <summary>
    /// Pays today's slot once a day.
    /// </summary>
    public void Sign()
    {
        if (IsSignToday())
        {
            return;
        }
        int day = GetSignDayIndex();
        data.SignData[day] = GameData.GetInstance().SignData[day];
        PlayerPrefs.SetString(SignTimeKey, TimeNow());
        AddCoin(GameData.GetInstance().SignData[day].coin);
    }

    public int RandMission()
    {
        return UnityEngine.Random.Range(1, GameData.GetInstance().MissionData.Count + 1);
    }

    public void GetMission(int type)
    {
        PlayerPrefs.SetInt(MissionTypeKey, type);
        PlayerPrefs.SetString(MissionTimeKey, TimeNow());
        PlayerPrefs.Save();
        MSGCenter.GetInstance().RunListener("Msg_GetMission", type);
    }

    public int GetLastMissionType()
    {
        return PlayerPrefs.GetInt(MissionTypeKey, 0);
    }

    public DateTime GetLastMissionTime()
    {
        return GetTime(PlayerPrefs.GetString(MissionTimeKey, TimeNow()));
    }

    public bool IsLastMissionComplete()
    {
        int type = GetLastMissionType();
        return type != 0 && GetTimeOffset(DateTime.Now, GetLastMissionTime()) >= GameData.GetInstance().MissionData[type].time;
    }

    /// <summary>
    /// Pays only once the running mission's time has run; a second click finds no mission and pays nothing.
    /// </summary>
    public void CompleteMission(int type)
    {
        if (!IsLastMissionComplete())
        {
            return;
        }
        PlayerPrefs.SetInt(MissionTypeKey, 0);
        AddCoin(GameData.GetInstance().MissionData[type].reward);
        MSGCenter.GetInstance().RunListener("Msg_CompleteMission", type);
    }
}
