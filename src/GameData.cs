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
