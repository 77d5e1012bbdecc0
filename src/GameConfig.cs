/*
 * Holds the state of one archery round as a lazily created singleton, for level mode (GameMode 1)
 * and two-player mode (GameMode 2). Before a round, the caller sets data and config (or
 * pvpConfig), then calls InitCurData or InitCurDataPVP to reset counters and copy speeds and the
 * equipped arrow. Each shot goes CanShoot, then Shoot to spend a chance, then a OneShootResult
 * variant to record the score. Most state changes are announced as MSGCenter messages. At the end,
 * CalResult, CalResultSp or CalResultPVP pays coins and writes progress to UserData.
 */
using UnityEngine;
using LitJson;
using System;

public class GameConfig
{
    private static GameConfig _instance;
    /// <summary>
    /// Levels per chapter: IsSpLevel and the next-level unlock in CalResult both compare against
    /// it.
    /// </summary>
    public static int LevelNum = 30;
    public int MapIndex;
    public int LevelId;
    /// <summary>
    /// Saved record of the chosen level. InitCurData copies it, and CalResult reads its old score,
    /// star and Metal as the best to beat.
    /// </summary>
    public LevelData data;
    public static float PreLen = 36f;
    public static float ArrowStartLen = 2f;

    /// <summary>
    /// LevelData is a struct, so this is a copy of data: resets and results written here leave data
    /// untouched until CalResult merges them.
    /// </summary>
    public LevelData CurData;
    public LevelConfig config;
    public PvpLevelConfig pvpConfig;
    public DataDefine PlayerData;
    public int GameMode = 1;        // 1-关卡模式 2-对战模式
    public string SelectCJ { get; set; }
    public int HitNumPlayer1 = 0;
    public int CurBullPlayer1 = 0;  // Player1当前箭靶
    public int TotalBullPlayer1 = 0;    // Player1总数
    public float Wind { get; set; }
    public int WindDir { get; set; }
    public string JianBa { get; set; }    
    public Transform JianBaCenter { get; set; }
    public int WinCoin = 0;   
    public int ArrowNum = 0;
    public int HitNum = 0;
    public int CurBull = 0;
    public int TotalBull = 0;
    public int Coin = 0;
    public int MissNum = 0;
    public int MoreThan9 = 0;
    public int MoreThan10 = 0;
    public int BullEye = 0;
    public bool StartInitGame { get; set; }
    public bool BowRangeEnough = true;
    public int breathLimite = 20;
    public int handSpeed = 10;
    public int JianbaSpeed = 25;
    /// <summary>
    /// Five target scores for two-player mode, filled by RandomBulls.
    /// </summary>
    public int[] bulls = new int[5];
    public int red = 0;
    public int yellow = 0;
    public int blue = 0;
    public int ColorTime = 1;
    public int turn = 1;       // 1-本机作为第一回合，2-对手作为第一回合
    public int sex = 1;       // 1-男，2-女
    public string PlayerId = "Player";
    /// <summary>
    /// This initializer runs inside the first GetInstance call, so GameData.arrowData must already
    /// be loaded with key 1 present by then.
    /// </summary>
    public ArrowConfig DefWind = GameData.GetInstance().arrowData[1];      // 本局游戏所使用的箭
    public static GameConfig GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameConfig();
            _instance.SelectCJ = "prefab/cj/scene-1";
            _instance.JianBa = "prefab/jianba/jianba_guding_1";              
            _instance.StartInitGame = false;
        }
        return _instance;
    }
    /// <summary>
    /// 获取本地玩家的箭
    /// </summary>
    /// <returns></returns>
    public string GetShowArrow()
    {
        return "prefab/arrow/jian_" + GetInstance().DefWind.id;
    }
    /// <summary>
    /// 获取对手的箭
    /// </summary>
    /// <returns></returns>
    public string GetShowArrowPlayer1()
    {
        return "prefab/arrow/jian_" + GetInstance().PlayerData.EquipArrow.ToString();
    }
   
    /// <summary>
    /// 获取当前玩家本人使用的弓
    /// </summary>
    /// <returns></returns>
    public string GetBow()
    {
         return "prefab/bow/bow_" + UserData.GetInstance().GetEquipBow().ToString();
    }
    /// <summary>
    /// 对战时的随机箭靶分值
    /// </summary>
    public void RandomBulls()
    {
        // Random.Range with ints excludes its upper bound, so a level of 4 gives a base of 20 and
        // a target drawn from 15 to 23.
        int max = pvpConfig.Level * 5;

        max = UnityEngine.Random.Range(max - 5, max + 4);

        // 随机前三箭
        for (int i = 0; i < 3; i++)
        {
            // Draws 6 to 11, and 11 becomes 12, so each of the first three scores is in {6, 7, 8,
            // 9, 10, 12}.
            int score = UnityEngine.Random.Range(6, 12);    // 随机6~11分
            if (score >= 11)
            {
                score = 12;
            }
            bulls[i] = score;
        }

        // Example: a target of 48 with first shots 10, 12 and 9 (sum 31) leaves 17, split below as
        // 8 and 9, so the five scores add up to 48.
        int res = Mathf.Abs(max - bulls[0] - bulls[1] - bulls[2]);
        // Two scores of at most 12 can't cover more than 24, so the whole draw, target included,
        // is repeated by recursion.
        if (res > 24)
        {
            RandomBulls();
        }
        else if (res == 24)
        {
            bulls[3] = 12;
            bulls[4] = 12;
        }
        else
        {
            bulls[3] = res / 2;
            bulls[4] = res - res / 2;
        }
    }

    //PVP
    public void InitCurDataPVP()
    {
        HitNum = 5;
        CurBull = 0;
        TotalBull = 0;

        HitNumPlayer1 = 5;
        CurBullPlayer1 = 0;
        TotalBullPlayer1 = 0;

        // Picks 1 or 2 at random for who opens the match.
        turn = UnityEngine.Random.Range(1, 3);
        Coin = 0;
        handSpeed = pvpConfig.HandSpeed;
        breathLimite = pvpConfig.BreathSpeed;
        JianbaSpeed = pvpConfig.MoveSpeed;
        // Overwrites the arrow chosen at construction with the player's equipped one.
        DefWind = GameData.GetInstance().arrowData[UserData.GetInstance().GetEquipArrow()];     //对战直接读取当前玩家所使用的武器
        UserData.GetInstance().LockArrow(UserData.GetInstance().GetEquipArrow());
        // BowRangeEnough is false only when the target distance is strictly greater than the
        // equipped bow's Power; equal counts as enough.
        if (pvpConfig.JianBaDistance > GameData.GetInstance().bowData[UserData.GetInstance().GetEquipBow()].Power)
        {
            GetInstance().BowRangeEnough = false;
        }
        else
        {
            GetInstance().BowRangeEnough = true;
        }
    }
    // 关卡模式
    public void InitCurData()
    {
        // Plain struct assignment, so the resets below apply only to this round's copy.
        CurData = data;
        CurData.Metal = false;
        CurData.OneComplete = false;
        CurData.TwoComplete = false;
        CurData.ThreeComplete = false;
        CurData.Score = 0;
        CurData.Star = 0;
        // Example: a level with 10 arrows and a quiver level of 2 starts with 12 arrows.
        ArrowNum = config.ArrowNum + UserData.GetInstance().GetJiandaiLevel();
        HitNum = config.HitChance;
        Coin = 0;
        CurBull = 0;
        TotalBull = 0;
        MissNum = 0;
        MoreThan9 = 0;
        MoreThan10 = 0;
        BullEye = 0;

        red = 0;
        yellow = 0;
        blue = 0;

        handSpeed = config.HandSpeed;
        breathLimite = config.BreathSpeed;
        JianbaSpeed = config.MoveSpeed;
        DefWind = GameData.GetInstance().arrowData[UserData.GetInstance().GetEquipArrow()];
        UserData.GetInstance().LockArrow(UserData.GetInstance().GetEquipArrow());
        if (config.JianBaDistance > GameData.GetInstance().bowData[UserData.GetInstance().GetEquipBow()].Power)
        {
            GetInstance().BowRangeEnough = false;
        }
        else
        {
            GetInstance().BowRangeEnough = true;
        }
    }

    public bool CanShootPVP()
    {
        // With quickUnlock set, the round is marked as fully won and false is returned, so
        // shooting stops at once.
        if (GameData.quickUnlock)
        {
            CurData.OneComplete = true;
            CurData.TwoComplete = true;
            CurData.ThreeComplete = true;
            CurData.Star = 3;
            CurData.Score = 300;
            return false;
        }

        // The match keeps going while either player still has a chance left.
        if (HitNum > 0 || HitNumPlayer1 > 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 是否可射击
    /// </summary>
    /// <returns></returns>
    public bool CanShoot()
    {
        if (GetInstance().GameMode == 2)
        {
            return CanShootPVP();
        }
        if (GameData.quickUnlock)
        {
            CurData.OneComplete = true;
            CurData.TwoComplete = true;
            CurData.ThreeComplete = true;
            CurData.Star = 3;
            CurData.Score = 300;
            return false;
        }
        // Level mode needs both an arrow and a chance, so running out of either ends the round.
        if (ArrowNum > 0 && HitNum > 0)
        {
            return true;
        }
        return false;
    }

    public bool CanBuyArrow()
    {
        // True only when arrows are gone but chances remain, task one is done and the player holds
        // at least 1000 coins.
        if (ArrowNum <= 0 && HitNum > 0 && CurData.OneComplete && UserData.GetInstance().GetCoin() >= 1000)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 射击
    /// </summary>
    public void Shoot()
    {
        // Level mode spends an arrow and a chance together. In two-player mode, only the chance of
        // the player named by turn is spent.
        if (GameMode == 1)
        {
            AddArrow(-1);
            AddHit(-1);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_DecreaseArrowNum", 1);
        }
        // 两个玩家对战，轮流对射
        else if (turn == 1)
        {
            ShootPlayer0();
        }
        else
        {
            ShootPlayer1();
        }
    }

    public void ShootPlayer1()
    {
        AddHitPlayer1(-1);
    }

    public void ShootPlayer0()
    {
        AddHitPlayer0(-1);
    }

    /// <summary>
    /// 箭数变化
    /// </summary>
    /// <param name="num"></param>
    public void AddArrow(int num)
    {
        // num may be negative; the message tells listeners to refresh the arrow count.
        ArrowNum += num;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_ArrowNum", null);
    }
    /// <summary>
    /// 射击机会变化
    /// </summary>
    /// <param name="num"></param>
    public void AddHit(int num)
    {
        HitNum += num;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_HitNum", null);
    }

    public void AddHitPlayer0(int num)
    {
        HitNum += num;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_HitNum", null);
    }

    public void AddHitPlayer1(int num)
    {
        HitNumPlayer1 += num;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_HitNum", null);
    }

    /// <summary>
    /// Called after every level-mode shot. The flag check makes the completion message fire only
    /// once per round.
    /// </summary>
    public void TaskOneJudge()
    {
        if (!CurData.OneComplete && TotalBull >= config.TaskOneScore)
        {
            CurData.OneComplete = true;
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_TaskComplte", 1);
        }
    }

    public void TaskTwoJudge()
    {
        if (!CurData.TwoComplete)
        {
            // Task types 2, 3 and 5 compare MoreThan9, MoreThan10 and BullEye with TaskTwoNum;
            // type 4 is judged in CalResult after the last shot.
            if (config.TaskTwoType == 2)
            {
                if (MoreThan9 >= config.TaskTwoNum)
                {
                    CurData.TwoComplete = true;
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_TaskComplte", 2);
                }
            }
            if (config.TaskTwoType == 3)
            {
                if (MoreThan10 >= config.TaskTwoNum)
                {
                    CurData.TwoComplete = true;
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_TaskComplte", 2);
                }
            }
            if (config.TaskTwoType == 5)
            {
                if (BullEye >= config.TaskTwoNum)
                {
                    CurData.TwoComplete = true;
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_TaskComplte", 2);
                }
            }
        }


    }

    public void TaskThreeJudge()
    {
        // Same rules as TaskTwoJudge, using TaskThreeType, TaskThreeNum and completion message 3.
        if (!CurData.ThreeComplete)
        {
            if (config.TaskThreeType == 2)
            {
                if (MoreThan9 >= config.TaskThreeNum)
                {
                    CurData.ThreeComplete = true;
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_TaskComplte", 3);
                }
            }
            if (config.TaskThreeType == 3)
            {
                if (MoreThan10 >= config.TaskThreeNum)
                {
                    CurData.ThreeComplete = true;
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_TaskComplte", 3);
                }
            }
            if (config.TaskThreeType == 5)
            {
                if (BullEye >= config.TaskThreeNum)
                {
                    CurData.ThreeComplete = true;
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_TaskComplte", 3);
                }
            }
        }
    }

    /// <summary>
    /// 处理射击结果
    /// </summary>
    /// <param name="bull"></param>
    public void OneShootResult(int bull)
    {
        CurBull = bull;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_JianbaBlink", bull);

        // Scores of 11 and above add only 10 to the level total.
        if (bull < 11)
        {
            TotalBull += bull;
        }
        else
        {
            TotalBull += 10;
        }

        if (bull == 0)
        {
            MissNum++;
        }

        if (bull >= 9)
        {
            MoreThan9++;
        }

        if (bull >= 10)
        {
            MoreThan10++;
        }

        // Example: a score of 11 adds 10 to TotalBull and 1 each to MoreThan9, MoreThan10 and
        // BullEye. It returns 2 arrows unless HaveMiaozhun is true, while 9 or 10 always returns
        // 1.
        if (bull >= 11)
        {
            BullEye++;

            if (!UserData.GetInstance().HaveMiaozhun())
            {
                AddArrow(2);
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_ArrowBack", 2);
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_IncreaseArrowNum", 2);

            }

            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_JianbaPerfect", null);
        }
        if (bull >= 9 && bull < 11)
        {
            AddArrow(1);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_IncreaseArrowNum", 1);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_ArrowBack", 1);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_JianbaGreate", null);
        }
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_BullNum", null);
        // The task checks run last so they see the counters updated above.
        TaskOneJudge();
        TaskTwoJudge();
        TaskThreeJudge();
    }

    public void OneShootResultPlayer0(int bull)
    {
        CurBull = bull;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_JianbaBlink", bull);

        // In two-player mode, 11 and above add 12, the same value RandomBulls uses for its top
        // score. No arrows are returned and no tasks are checked.
        if (bull < 11)
        {
            TotalBull += bull;
        }
        else
        {
            TotalBull += 12;
        }

        if (bull >= 11)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_HitResult", 12);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_JianbaPerfect", null);
        }
        if (bull >= 9 && bull < 11)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_JianbaGreate", null);
        }
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_BullNum", null);
    }

    public void OneShootResultPlayer1(int bull)
    {
        // Same as OneShootResultPlayer0, but writes the second player's current and total score.
        CurBullPlayer1 = bull;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_JianbaBlink", bull);

        if (bull < 11)
        {
            TotalBullPlayer1 += bull;
        }
        else
        {
            TotalBullPlayer1 += 12;
        }

        if (bull >= 11)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_HitResult", 12);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_JianbaPerfect", null);
        }
        if (bull >= 9 && bull < 11)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_JianbaGreate", null);
        }
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_BullNum", null);
    }

    public void OneShootResultSp(int bull)
    {
        CurBull = bull;
        // Adds the raw score with no cap at 10, and no counters, arrows or tasks change.
        TotalBull += bull;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_BullNum", null);
    }

    public void CalResultPVP()
    {
        // A draw counts as a win. The payout is twice pvpConfig.Fee; on a loss, Coin stays at the
        // 0 set by InitCurDataPVP.
        if (TotalBull >= TotalBullPlayer1)
        {
            Coin = pvpConfig.Fee * 2;
            UserData.GetInstance().AddCoin(Coin);
        }
    }

    // 关卡模式
    public void CalResult()
    {
        // Task type 4 passes when the round ended with fewer misses than the task number, e.g. 2
        // misses against a limit of 3.
        if (config.TaskTwoType == 4)
        {
            if (MissNum < config.TaskTwoNum)
            {
                CurData.TwoComplete = true;
            }
        }
        if (config.TaskThreeType == 4)
        {
            if (MissNum < config.TaskThreeNum)
            {
                CurData.ThreeComplete = true;
            }
        }

        // Each unused arrow is worth 10, e.g. a total of 85 with 3 arrows left scores 115.
        CurData.Score = TotalBull + ArrowNum * 10;

        if (CurData.Score >= config.MetalScore)
        {
            CurData.Metal = true;
        }

        // Counted from 0 here, as quick unlock may already have set 3, so this counts 0 to 3.
        CurData.Star = 0;
        if (CurData.OneComplete)
        {
            CurData.Star++;
        }
        if (CurData.TwoComplete)
        {
            CurData.Star++;
        }
        if (CurData.ThreeComplete)
        {
            CurData.Star++;
        }

        // Integer product first, then float division and rounding up. Example: TaskOneScore 50
        // with 2 stars gives 50 * 8 / 5 = 80 coins.
        Coin = Mathf.CeilToInt(config.TaskOneScore * (4 + 2 * CurData.Star) / 5f);
        UserData.GetInstance().AddCoin(Coin);

        // The saved record keeps the best score and star of any round, and Metal once earned stays
        // true.
        int score = data.Score;
        if (CurData.Score > score)
        {
            score = CurData.Score;
        }

        bool metal = data.Metal;
        if (CurData.Metal)
        {
            metal = true;
        }

        int star = data.Star;
        if (CurData.Star > star)
        {
            star = CurData.Star;
        }

        if (GameData.quickUnlock)
        {
            UserData.GetInstance().ChangeLevelInfo(config.Chapter, config.id, 300, 3, true);
        }
        else
        {
            UserData.GetInstance().ChangeLevelInfo(config.Chapter, config.id, score, star, metal);
        }

        // The next chapter opens only if it exists, is still locked, and this chapter's star total
        // reaches its UnlockStarNum.
        if (!UserData.GetInstance().IsChapterUnlock(config.Chapter + 1) && GameData.GetInstance().chapterData.ContainsKey(config.Chapter + 1))
        {
            if (UserData.GetInstance().GetChapterStar(config.Chapter) >= GameData.GetInstance().chapterData[config.Chapter + 1].UnlockStarNum)
            {
                UserData.GetInstance().UnlockChapter(config.Chapter + 1);
            }
        }

        // The next level is unlocked by the global id + 1, but the limit is checked on
        // config.Level against LevelNum.
        if (config.Level + 1 <= LevelNum)
        {
            if (!UserData.GetInstance().IsLevelUnlock(config.Chapter, config.id + 1))
            {
                UserData.GetInstance().UnlockLevel(config.Chapter, config.id + 1);
            }
        }
    }

    public void CalResultSp()
    {             
        // Special levels mark every task done and always save 0 stars and a false Metal, so only
        // the score can improve.
        CurData.TwoComplete = true;
        CurData.ThreeComplete = true;
        CurData.OneComplete = true;
        CurData.Metal = false;
        CurData.Star = 0;
        CurData.Score = TotalBull;

        // Example: level id 10 with a total of 73 pays 83 coins.
        Coin = Mathf.CeilToInt(config.id + TotalBull);
        UserData.GetInstance().AddCoin(Coin);

        int score = data.Score;
        if (CurData.Score > score)
        {
            score = CurData.Score;
        }

        if (GameData.quickUnlock)
        {
            UserData.GetInstance().ChangeLevelInfo(config.Chapter, config.id, 300, 0, false);
        }
        else
        {
            UserData.GetInstance().ChangeLevelInfo(config.Chapter, config.id, score, 0, false);
        }
        if (!UserData.GetInstance().IsChapterUnlock(config.Chapter + 1) && GameData.GetInstance().chapterData.ContainsKey(config.Chapter + 1))
        {
            if (UserData.GetInstance().GetChapterStar(config.Chapter) >= GameData.GetInstance().chapterData[config.Chapter + 1].UnlockStarNum)
            {
                UserData.GetInstance().UnlockChapter(config.Chapter + 1);
            }
        }
        if (config.Level + 1 <= LevelNum)
        {
            if (!UserData.GetInstance().IsLevelUnlock(config.Chapter, config.id + 1))
            {
                UserData.GetInstance().UnlockLevel(config.Chapter, config.id + 1);
            }
        }
    }

    public bool IsSpLevel()
    {
        if (GameMode == 2)
        {
            return false;
        }
        // True for ids 5, 10, 15, 20 and 25 in each block of 30, but not for multiples of 30 such
        // as 30 or 60.
        return config.id % 5 == 0 && config.id % LevelNum != 0;
    }
}
