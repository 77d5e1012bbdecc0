/*
 * Plays the game through HostRun with scripts of waits, messages sent to named objects, touches
 * and key presses. Each show step adds a dump of the scene tree, and the tests read those dumps
 * back by index. Text pulls a named Text's string out of a dump, and Save prepares a save folder
 * whose playerprefs.json some tests read afterwards. ToLevel, Tap, Straight and FarRight are the
 * shared script pieces.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Tests;
using Xunit;

// Jobs 7-12 of the start issue (gift box, a level, in-round purchases, bow range, tutorials, special level),
// played through the host as a player types them.
public class JobsLevelTests
{
    /// <summary>
    /// Matches the name as a whole word, then a space, a bracket starting with Text, and a quoted
    /// string. A line such as coin [Text] "520" gives 520, and no match gives an empty string.
    /// </summary>
    static string Text(string show, string name) => Regex.Match(show, "\\b" + Regex.Escape(name) + " \\[Text[^\\]]*\\] \"([^\"]*)\"").Groups[1].Value;

    static string Save(int last) => HostRun.Save(500, last, true, false);

    // From the start screen to a level's stage info (no gift ad); page > 1 turns the chapter pages first.
    static string ToLevel(int stage, int page = 1) => "wait 5; send startPanel(Clone) OnClickStart; wait 3; "
        + string.Concat(Enumerable.Repeat("send right OnClickNext; wait 2; ", page - 1))
        + $"send map{page} OnMapClick; wait 2; send stage{stage} OnClickLevel; wait 8; ";
    // The tap that enters and, held at once, a straight shot of 0.6 s (the sway has no time to drift).
    const string Tap = "touch down 540 1000; ";
    const string Straight = "touch down 540 1000; wait 0.6; touch up 540 1000; wait 8; ";
    /// <summary>
    /// Drags from x 540 to 1040 and holds 3 s before release, aiming well right of the straight
    /// shot.
    /// </summary>
    const string FarRight = "touch down 540 1000; touch move 1040 1000; wait 3; touch up 1040 1000; wait 8; ";

    [Fact]
    public void GiftBoxPaysTwentyToFortyNineCoinsThenTheLevelStarts()
    {
        var s = HostRun.Shows(HostRun.Play("wait 5; send startPanel(Clone) OnClickStart; wait 3; send map1 OnMapClick; wait 2; send stage1 OnClickLevel; wait 1; show; "
            + "send giftPanel(Clone) OnClickGet; wait 2; show; send giftPanel(Clone) OnClickStart; wait 8; show"));
        // s[0] is taken on the gift panel before collecting, s[1] after OnClickGet, and s[2] after
        // the level starts.
        int gift = int.Parse(Text(s[0], "CoinNum"));
        Assert.InRange(gift, 20, 49);
        Assert.DoesNotContain("\n  Coin\n", s[0]);
        Assert.Contains("\n  Coin\n", s[1]);
        Assert.Equal(500 + gift, int.Parse(Text(s[1], "coin")));
        Assert.Contains("stageInfoPanel(Clone)", s[2]);
        Assert.Equal("STAGE 1", Text(s[2], "level"));
    }

    [Fact]
    public void ALevelShowsItsTasksAndTheAimDecidesTheRingAndTheCounts()
    {
        // These are six dumps a second apart, s[1] to s[6]; the banner needs to appear in only one
        // of them.
        string everySecond = string.Concat(Enumerable.Repeat("wait 1; show; ", 6));
        var s = HostRun.Shows(HostRun.Play(ToLevel(1) + "show; send stageInfoPanel(Clone) OnClickOK; wait 2; " + Tap
            + "touch down 540 1000; wait 0.6; touch up 540 1000; " + everySecond + "wait 4; show; "
            + FarRight + "show; touch down 540 1000; wait 12; show", ads: false));
        Assert.Equal("Score at least 20", Text(s[0], "task1"));
        Assert.Equal("Hits of 10 or more: 1", Text(s[0], "task2"));
        // straight: a 10; the task banner shows, the arrow comes back, a chance is used
        Assert.Contains(s.Skip(1).Take(6), x => Text(x, "showTxt") == "Hits of 10 or more: 1");
        // s[7] follows the straight shot, s[8] the far-right one and s[9] the held touch. Arrows
        // fall 6, 5, 4 and chances 9, 8, 7, one per shot. BullTxt, the score over task 1's 20,
        // stays at 10/20 after the miss.
        Assert.Equal(("10", "6", "9", "10/20", "Add 1 arrow"), (Text(s[7], "resultTxt"), Text(s[7], "ArrowTxt"), Text(s[7], "ChanceTxt"), Text(s[7], "BullTxt"), Text(s[7], "arrowRecyleTxt")));
        Assert.Equal(("Miss", "5", "8", "10/20"), (Text(s[8], "resultTxt"), Text(s[8], "ArrowTxt"), Text(s[8], "ChanceTxt"), Text(s[8], "BullTxt")));
        // held without release: fired by itself
        Assert.Equal(("4", "7"), (Text(s[9], "ArrowTxt"), Text(s[9], "ChanceTxt")));
    }

    [Fact]
    public void AWindArrowAndTheBowSightBoughtInARoundTakeTheWindAndPutTheShotInTheCentre()
    {
        string save = Save(9);
        // Dumps: s[0] at the wind purchase prompt, s[1] after both purchases, and s[2] after the
        // far-right shot.
        var s = HostRun.Shows(HostRun.Play(save, ToLevel(9) + "send stageInfoPanel(Clone) OnClickOK; wait 2; touch down 540 1000; touch up 540 1000; wait 2; "
            + "send gamePanel(Clone) OnOutWindClick; send wind5 OnWind5BtnClick; wait 1; show; send buySurePanel(Clone) OnClickOk; wait 1; "
            + "send miaozhun OnClickMiaozhun; wait 1; send buySurePanel(Clone) OnClickOk; send buySurePanel(Clone) OnClickOk; wait 1; show; " + FarRight + "show", ads: false));
        Assert.Contains("<color=#ffa300ff>50</color>", s[0]);
        Assert.Equal("-5", Text(s[1], "windTxt"));
        Assert.Contains("ScoreBuff", s[1]);
        // aimed far off, the sight puts it in the bull's-eye (counted 10), and it is used up; OK tapped twice pays once
        Assert.Equal("10/24", Text(s[2], "BullTxt"));
        // userdata is a JSON string inside the strings object of playerprefs.json, so it is parsed
        // a second time.
        var user = JsonNode.Parse((string)JsonNode.Parse(File.ReadAllText(Path.Combine(save, "playerprefs.json")))["strings"]["userdata"]);
        Assert.Equal((350, false), ((int)user["Coin"], (bool)user["Miaozhun"]));
    }

    [Fact]
    public void BeyondTheBowsPowerTheWarningLetsThePlayerShootShortOrGoToTheShop()
    {
        string save = Save(39);
        // This is level 9 on the second chapter page, past what this save's bow reaches, so
        // entering brings up the range warning in the first dump.
        string level = ToLevel(9, 2) + "send stageInfoPanel(Clone) OnClickOK; wait 2; touch down 540 1000; touch up 540 1000; wait 2; show; ";
        var s = HostRun.Shows(HostRun.Play(save, level + "send bowRangePanel(Clone) OnClickClose; wait 1; " + Straight + "show", ads: false));
        Assert.Contains("bowRangePanel(Clone) [BowRangePanel]", s[0]);
        Assert.Contains("\n  warn", s[0]);
        Assert.DoesNotContain("bowRangePanel", s[1]);
        // Shooting after closing the warning misses and leaves the score at 0 of 39.
        Assert.Equal(("Miss", "0/39"), (Text(s[1], "resultTxt"), Text(s[1], "BullTxt")));
        // The same save is played again to take the other button; its second dump, after
        // OnClickOk, shows the shop.
        var shop = HostRun.Shows(HostRun.Play(save, level + "send bowRangePanel(Clone) OnClickOk; wait 4; show", ads: false));
        Assert.Contains("shopPanel(Clone) [shopPanel]", shop[1]);
    }

    [Fact]
    public void TheTutorialsOfLevelsThreeAndSixGiveAWindArrowAndABowSightOnce()
    {
        string save = Save(6);
        string enter = "send stageInfoPanel(Clone) OnClickOK; wait 2; touch down 540 1000; touch up 540 1000; wait 2; show; key back; wait 1; ";
        var three = HostRun.Shows(HostRun.Play(save, ToLevel(3) + enter + "send gamePanel(Clone) OnOutWindClick; wait 1; show", ads: false));
        Assert.Contains("guide(Clone) [GuidePanel]", three[0]);
        // Searching only after the guide node keeps a wind element elsewhere from counting.
        // Without a guide, IndexOf gives -1 and Substring throws, which the assert before this one
        // guards against.
        Assert.Contains("\n  wind", three[0].Substring(three[0].IndexOf("guide(Clone)")));
        Assert.Equal("-5", Text(three[0], "windTxt"));
        Assert.DoesNotContain("guide(Clone)", three[1]);
        var six = HostRun.Shows(HostRun.Play(save, ToLevel(6) + enter + "send miaozhun OnClickMiaozhun; wait 1; show; " + FarRight + "show", ads: false));
        Assert.Contains("bowsight", six[0].Substring(six[0].IndexOf("guide(Clone)")));
        Assert.DoesNotContain("guide(Clone)", six[1]);
        Assert.Contains("ScoreBuff", six[1]);
        Assert.Equal("10/22", Text(six[2], "BullTxt"));
        // Level 3 played again with the same save shows no guide, so the tutorial is remembered in
        // the save.
        var again = HostRun.Shows(HostRun.Play(save, ToLevel(3) + enter, ads: false));
        Assert.DoesNotContain("guide(Clone)", again[0]);
    }

    [Fact]
    public void ASpecialLevelScoresGiftBoxesUnderTheColourSwitchAndPaysTheBonus()
    {
        string shots = string.Concat(Enumerable.Repeat(Straight + "show; ", 6));
        string save = Save(5);
        string output = HostRun.Play(save, "wait 5; send startPanel(Clone) OnClickStart; wait 3; send map1 OnMapClick; wait 2; send stage5 OnClickLevel; wait 8; "
            + "show; " + Tap + shots + "send ratePanel(Clone) OnClickClose; wait 3; show", ads: false);
        var s = HostRun.Shows(output);
        Assert.DoesNotContain("stageInfoPanel", s[0]);
        Assert.Contains("ColorSwitch [ColorSwitch]", s[1]);
        // the first shot, straight, takes the centre box: 2 or 5 points, ten times on a level not played today
        Assert.Matches("^\\+(20|50)$", Text(s[1], "resultTxt"));
        int total = int.Parse(Text(s[6], "BullTxt"));
        // The sixth shot's BullTxt is the round total, and the bonus is that total plus 5; for
        // example, a total of 120 gives Bonus:+125.
        Assert.Equal("Bonus:+" + (5 + total), Text(s[7], "coinSp"));
        // the total is saved as the level's record
        var user = JsonNode.Parse((string)JsonNode.Parse(File.ReadAllText(Path.Combine(save, "playerprefs.json")))["strings"]["userdata"]);
        // The record sits under Chapters, keyed by chapter number and then by level number.
        Assert.Equal(total, (int)user["Chapters"]["1"]["Levels"]["5"]["Score"]);
    }
}
