// The rows of the configuration database (GameData); each field is a column of its table.

/// <summary>
/// A level; id is global, 30 * (Chapter - 1) + Level. A struct, so the level read before any is chosen is all zeros.
/// </summary>
public struct LevelConfig
{
    public int id;
    public int Chapter;
    public int Level;
    public int ArrowNum;
    public int HitChance;
    public int HandSpeed;
    public int BreathSpeed;
    public int MoveSpeed;
    public int JianBaDistance;
    public float JianBaX;
    public int JianbaMode;
    public int MetalScore;
    public int TaskOneScore;
    public int TaskTwoType;
    public int TaskTwoNum;
    public int TaskThreeType;
    public int TaskThreeNum;
    public string Tip;
    public float WindMin;
    public float WindMax;
}

/// <summary>
/// A duel tier.
/// </summary>
public class PvpLevelConfig
{
    public int id;
    public string name;
    public int Fee;
    public int Level;
    public int HandSpeed;
    public int BreathSpeed;
    public int MoveSpeed;
    public int JianBaDistance;
    public int JianbaMode;
    public float WindMin;
    public float WindMax;
}

public class ArrowConfig
{
    public int id;
    public int Price;
    public int Defend;
}

public class BowConfig
{
    public string Name;
    public int Price;
    public int Power;
}

public class ComConfig
{
    public string Name;
    public int Price;
}

public class QuiverConfig
{
    public int Price;
}

public class HeroConfig
{
    public string name;
    public int price;
}

public class SignConfig
{
    public int coin;
}

public class ChapterConfig
{
    public string Name;
    public int UnlockStarNum;
}

/// <summary>
/// A timed mission; time is in seconds.
/// </summary>
public class MissionConfig
{
    public string name;
    public string desc;
    public int reward;
    public int time;
}

/// <summary>
/// The text of a task type, put before the task's number.
/// </summary>
public class TaskConfig
{
    public string desc;
}
