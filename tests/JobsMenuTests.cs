/*
 * Drives the game through HostRun with scripts of sends, back-key presses, touches, waits and show
 * commands, then checks the snapshot each show produces and the output text, including sdk calls
 * and error lines. Tests that reuse a save run the host more than once on it. Between runs,
 * EditSave moves stored times into the past or sets coins and level records, so the next run sees
 * a new day, a finished mission or given progress. Coin figures start from the 500 a new profile
 * has, plus the 20 the first sign-in pays.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Tests;
using Xunit;

// Jobs 1-6, 19 and 20 of the start issue, played through the host as a player types them.
public class JobsMenuTests
{

    // Edits the saved PlayerPrefs between two runs on the same save (the profile under "userdata").
    static void EditSave(string save, Action<JsonObject, JsonObject> edit)
    {
        string path = Path.Combine(save, "playerprefs.json");
        var prefs = JsonNode.Parse(File.ReadAllText(path)).AsObject();
        // userdata is stored as a JSON string inside the strings object, so it is parsed on its
        // own and the edit gets two independent trees: keys such as signTime live in the first,
        // the profile in the second.
        var user = JsonNode.Parse((string)prefs["strings"]["userdata"]).AsObject();
        edit(prefs["strings"].AsObject(), user);
        // Writing user back is required: changes to the profile exist only in its separately
        // parsed copy and would otherwise be dropped.
        prefs["strings"]["userdata"] = user.ToJsonString();
        File.WriteAllText(path, prefs.ToJsonString());
    }

    /// <summary>
    /// Presses start on the start panel and gives the next view four seconds; scripts using it
    /// first close the daily panel with the back key.
    /// </summary>
    const string Enter = "send startPanel(Clone) OnClickStart; wait 4; ";
    // A shop page's buy button: its name is shared with the coin label, so it is reached by its path.
    static string Buy(string page) => "send SceneGame/UIRoot/shopPanel(Clone)/" + page + "/coin OnEquipClick; ";

    [Fact]
    public void LaunchShowsLoadingThenStartAndTheDailyPanelOnlyOnTheFirstStartOfADay()
    {
        string save = HostRun.NewSave();
        // The first show, at 0.1 s, catches the loading screen before the start view exists; the
        // second, five seconds later, finds the start and daily panels. The run ends by signing
        // in.
        var first = HostRun.Shows(HostRun.Play(save, "wait 0.1; show; wait 5; show; send dailyPanel(Clone) OnClickSign; wait 2"));
        Assert.Contains("loadingPanel [LoadingPanel]", first[0]);
        Assert.DoesNotContain("startPanel", first[0]);
        Assert.Contains("startPanel(Clone) [ViewStart]", first[1]);
        Assert.Contains("dailyPanel(Clone) [DailyPanel]", first[1]);
        Assert.DoesNotContain("loadingPanel", first[1]);
        // A second run on the same save, after that sign-in: the daily panel stays closed.
        var again = HostRun.Shows(HostRun.Play(save, "wait 5; show"));
        Assert.Contains("startPanel(Clone)", again[0]);
        Assert.DoesNotContain("dailyPanel", again[0]);
    }

    [Fact]
    public void DailySignInPaysTheDayOnceAndTheStripShowsSignedTodayAndLocked()
    {
        string save = HostRun.NewSave();
        var day1 = HostRun.Shows(HostRun.Play(save, "wait 5; send dailyPanel(Clone) OnClickSign; wait 2; show; "
            + "send daily OnClickDaily; wait 1; send dailyPanel(Clone) OnClickSign; wait 2; show"));
        // Signing a second time the same day, after reopening the panel from the daily button,
        // leaves coins at 520 (500 + 20).
        Assert.Contains("coin [Text, CoinUpdater] \"520\"", day1[0]);
        Assert.Contains("coin [Text, CoinUpdater] \"520\"", day1[1]);
        // Moving signTime to a past day makes the next run a new day: day 1 shows as signed, day 2
        // is offered, day 3 is locked, and signing adds 30, taking 520 to 550.
        EditSave(save, (prefs, user) => prefs["signTime"] = "2020-01-01 10:00:00");
        var day2 = HostRun.Shows(HostRun.Play(save, "wait 5; show; send dailyPanel(Clone) OnClickSign; wait 2; show"));
        Assert.Matches(@"btns \(0\) \[DailyButton\]\s+signed\s+coinText \[Text\] ""20""\s+btns \(1\) \[DailyButton\]\s+today\s+coinText \[Text\] ""30""\s+btns \(2\) \[DailyButton\]\s+locked", day2[0]);
        Assert.Contains("coin [Text, CoinUpdater] \"550\"", day2[1]);
    }

    [Fact]
    public void AMissionIsTakenRunsItsTimePaysItsRewardAndANewOneIsOffered()
    {
        string save = HostRun.NewSave();
        var take = HostRun.Shows(HostRun.Play(save, "wait 5; send dailyPanel(Clone) OnClickSign; wait 1; send mission OnClickMission; wait 1; "
            + "send missionPanel(Clone) OnClickMid; wait 2; show"));
        // Taking the mission from the panel's middle button disables the mission button and starts
        // a countdown under ten minutes, as the pattern requires.
        Assert.Matches(@"mission \[Button, MissionButton\] disabled\s+Doing\s+time \[Text\] ""00:0\d:\d\d""", take[0]);
        // Setting missionTime far back makes the mission's time elapsed on the next run.
        EditSave(save, (prefs, user) => prefs["missionTime"] = "2020-01-01 10:00:00");
        var done = HostRun.Shows(HostRun.Play(save, "wait 5; show; send mission OnClickMission; wait 1; show; send missionPanel(Clone) OnClickMid; wait 2; show"));
        Assert.Contains("time [Text] \"COMPLETE\"", done[0]);
        Assert.Contains("ButtonTxt [Text] \"COLLECT\"", done[1]);
        // The reward is read from the panel text rather than fixed, so the coin check holds for
        // whichever mission was offered.
        int reward = int.Parse(Regex.Match(done[1], @"MissionReward \[Text\] ""\+(\d+)""").Groups[1].Value);
        Assert.Contains("coin [Text, CoinUpdater] \"" + (520 + reward) + "\"", done[2]);
        Assert.Contains("ButtonTxt [Text] \"START\"", done[2]);
        // After collecting, the panel shows START again and the mission button offers a new
        // mission.
        Assert.Matches(@"mission \[Button, MissionButton\]\s+CangetMission", done[2]);
    }

    [Fact]
    public void SoundAndMusicSwitchesAreKeptAcrossARestart()
    {
        string save = HostRun.NewSave();
        // The first run turns sound off. The second checks the stored states, then flips both, and
        // the third sees the flipped states.
        HostRun.Play(save, "wait 5; send Sound OnSoundClick false; wait 1");
        var after = HostRun.Shows(HostRun.Play(save, "wait 5; show; send Music OnMusicClick false; send Sound OnSoundClick true; wait 1"))[0];
        Assert.Contains("Sound [Toggle, StoredCall] off", after);
        Assert.Contains("Music [Toggle, StoredCall] on", after);
        after = HostRun.Shows(HostRun.Play(save, "wait 5; show"))[0];
        Assert.Contains("Sound [Toggle, StoredCall] on", after);
        Assert.Contains("Music [Toggle, StoredCall] off", after);
    }

    [Fact]
    public void TheShopSellsAndEquipsEachKindTakesThePricesAndBackReturnsToTheStageList()
    {
        string save = HostRun.NewSave();
        HostRun.Play(save, "wait 5");
        // The first run only creates the save; the profile's coins are then set to 3000 before the
        // shopping run.
        EditSave(save, (prefs, user) => user["Coin"] = 3000);
        // key back closes the daily panel, which signs for 20. Each tab is chosen, a step right
        // picks its second item, and Buy buys and equips it. In ComPanel the first item and the
        // one to its right are bought; two steps right from the first then reach the third, and
        // two more reach the fifth.
        string o = HostRun.Play(save, "wait 5; key back; wait 1; " + Enter + "send map1 OnMapClick; wait 1; send bigMapPanel(Clone) OnClickShop; wait 4; "
            + "send BowPanel OnClickRight; " + Buy("BowPanel") + "wait 1; show; "
            + "send tab_arrow OnValueChange true; wait 1; send ArrowPanel OnClickRight; " + Buy("ArrowPanel") + "wait 1; show; "
            + "send tab_com OnValueChange true; wait 1; " + Buy("ComPanel") + "send ComPanel OnClickRight; " + Buy("ComPanel")
            + "send ComPanel OnClickLeft; wait 1; show; send ComPanel OnClickRight; send ComPanel OnClickRight; " + Buy("ComPanel") + "wait 1; show; "
            + "send ComPanel OnClickRight; send ComPanel OnClickRight; " + Buy("ComPanel") + "send shopPanel(Clone) OnClickBack; wait 4; show");
        var s = HostRun.Shows(o);
        // 3000 + 20 signed - 800 bow - 800 hero - 200 quiver - 100 sight - 300 trail
        Assert.Matches(@"bowName \[Text\] ""Hunter Bow""[\s\S]*Equip \[Text\] ""Equiped""[\s\S]*coin \[Text, CoinUpdater\] ""2,220""", s[0]);
        Assert.Matches(@"arrowName \[Text\] ""Huntress""[\s\S]*Equip \[Text\] ""Equiped""[\s\S]*coin \[Text, CoinUpdater\] ""1,420""", s[1]);
        // This description is the first ComPanel item's, shown after the step back left.
        Assert.Contains("desc [Text] \"The Initial arrow +2\"", s[2]);
        Assert.Matches(@"comName \[Text\] ""Fire Trail""[\s\S]*Equip \[Text\] ""Equiped""[\s\S]*coin \[Text, CoinUpdater\] ""820""", s[3]);
        // Star Trail, 1000 coins with 820: its buy button is disabled and refuses the click
        Assert.Contains("error: SceneGame/UIRoot/shopPanel(Clone)/ComPanel/coin is not interactable", o);
        // Back from the shop lands on the stage list, still showing the reduced balance.
        Assert.Contains("stageSelect(Clone) [StageSelect]", s[4]);
        Assert.Contains("coin [Text, CoinUpdater] \"820\"", s[4]);
    }

    [Fact]
    public void ChapterAndStageSelectShowTotalsStarsAndMedalsAndLockedOnesDoNotOpen()
    {
        string save = HostRun.NewSave();
        HostRun.Play(save, "wait 5");
        EditSave(save, (prefs, user) =>
        {
            // Gives level 1 three stars and a medal, and adds a level 2 record cloned from it with
            // one star and no medal.
            var levels = user["Chapters"]["1"]["Levels"].AsObject();
            levels["1"]["Star"] = 3;
            levels["1"]["Metal"] = true;
            var two = levels["1"].DeepClone();
            two["id"] = 2; two["Level"] = 2; two["Star"] = 1; two["Metal"] = false;
            levels["2"] = two;
        });
        // Map 2 is visited first: it is locked, so the click opens no stage list. Map 1 then opens
        // its list, and locked stage 3 is clicked.
        string output = HostRun.Play(save, "wait 5; key back; wait 1; " + Enter + "show; send right OnClickNext; wait 1; send map2 OnMapClick; wait 1; show; "
            + "send left OnClickPrevious; wait 1; send map1 OnMapClick; wait 1; show; send stage3 OnClickLevel; wait 3");
        var s = HostRun.Shows(output);
        // Chapter 1 totals: 3 + 1 stars, one medal and two levels with records.
        Assert.Matches(@"StarTxt \[Text\] ""4/75""\s+PrizeText \[Text\] ""1/25""\s+LevelText \[Text\] ""2/30""", s[0]);
        Assert.Matches(@"LevelText \[Text\] ""0/30""\s+UnlockText \[Text\] ""20 stars to unlock""\s+MapNameText \[Text\] ""Forest""\s+Lock", s[1]);
        Assert.DoesNotContain("stageSelect", s[1]);
        Assert.Matches(@"stage1 \[StageButton, Button\]\s+star1\s+star2\s+star3\s+metal", s[2]);
        Assert.Matches(@"stage2 \[StageButton, Button\]\s+star1\s+LevelTxt", s[2]);
        Assert.Contains("stage3 [StageButton, Button] disabled", s[2]);
        Assert.Contains("error: stage3 is not interactable", output);
        // Because the locked stage never opens, no gift-ad availability check is made.
        Assert.DoesNotContain("isGiftAdAvailable", output);
    }

    [Fact]
    public void TheBackKeyClosesTheTopPanelAndAsksToQuitWhenNoneIsOpen()
    {
        // Runs on a fresh save. Each back press closes the topmost panel in turn: daily, mission,
        // stage list, then map list. The last press has nothing to close.
        string output = HostRun.Play("wait 5; key back; wait 1; send mission OnClickMission; wait 1; key back; wait 1; "
            + Enter + "send map1 OnMapClick; wait 1; key back; wait 1; show; key back; wait 4; show; key back; wait 1");
        var s = HostRun.Shows(output);
        Assert.Contains("mapSelect(Clone) [MapSelect]", s[0]);
        Assert.DoesNotContain("stageSelect", s[0]);
        Assert.Contains("startPanel(Clone)", s[1]);
        Assert.Contains("coin [Text, CoinUpdater] \"520\"", s[1]);   // the daily panel's back signs
        Assert.DoesNotContain("dailyPanel", s[1]);
        Assert.DoesNotContain("missionPanel", s[1]);
        // The quit alert is requested exactly once, by the final press, and it is the last output
        // line.
        Assert.Single(Regex.Matches(output, "openQuitAlert"));
        Assert.EndsWith("[sdk] openQuitAlert", output.Trim());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AdsAndAnalyticsAreCalledAtTheirPlacesWithTheNativeVariantsOnlyWhenANativeAdIsAvailable(bool ads)
    {
        // The ads flag decides whether a native ad is available. The script passes the loading
        // screen, opens stage 1, closes the gift panel, confirms the stage info, touches at 540,
        // 960 and pauses.
        string output = HostRun.Play("wait 0.1; show; wait 5; key back; wait 1; " + Enter + "send map1 OnMapClick; wait 1; send stage1 OnClickLevel; wait 2; "
            + "send giftPanel(Clone) OnClickClose; wait 5; send stageInfoPanel(Clone) OnClickOK; wait 2; touch down 540 960; touch up 540 960; wait 4; "
            + "send pause OnPauseClick; wait 2; show", ads);
        var s = HostRun.Shows(output);
        Assert.Contains("[sdk] showBanner", output);
        Assert.Contains("[sdk] UmengStartLevel(Level_001)", output);
        Assert.Contains("[sdk] ShowFullScreenAdPause", output);
        Assert.Contains(ads ? "NativeUI" : "NormalUI", s[0]);
        Assert.Contains(ads ? "pausePanel1(Clone) [PausePanel]" : "pausePanel(Clone) [PausePanel]", s[1]);
        Assert.Equal(ads, output.Contains("[sdk] playNativeAd(933, 576, 73, 351)"));   // the loading screen's
        Assert.Equal(ads, output.Contains("[sdk] playNativeAd(999, 677, 41, 760)"));   // the pause panel's
        // Without a native ad the gift panel never appears, so the close command fails with this
        // error.
        Assert.Equal(!ads, output.Contains("error: no active object giftPanel(Clone)"));
    }
}
