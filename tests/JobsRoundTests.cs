using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Tests;
using Xunit;

// The end of a round and the duel, played through the host: win, lose, revive, rate, pause, PvP.
public class JobsRoundTests
{
	// A quick straight shot; the target's centre lies straight ahead, the hand's sway takes it a few rings off.
	const string Shot = "touch down 540 960; wait 0.05; touch move 540 961; wait 0.55; touch up 540 961; wait 10; ";
	// Dragged hard right for 1.5 s: the bow turns to its 5 degree limit, far off the target.
	const string Wild = "touch down 540 960; wait 0.05; touch move 1040 960; wait 1.5; touch up 1040 960; wait 10; ";
	const string Tap = "wait 6; touch down 540 960; wait 0.05; touch up 540 960; ";

	static string Times(string s, int n) => string.Concat(Enumerable.Repeat(s, n));
	// A duel's ten shots, 9 s apart from the matchmaking on: one in each of the player's 20 s turns, none during a shot in
	// flight. The finger is held 1.5 s, so a touch during the 1 s turn banner lets go after it, when the game opens the turn.
	static readonly string Duel = "wait 5; " + Times(Shot.Replace("wait 0.55", "wait 1.45").Replace("wait 10", "wait 7.5"), 24) + "show; ";

	// From the start screen into a level of chapter 1, past the gift box and the stage info.
	static string Enter(int level) => "wait 5; send dailyPanel(Clone) OnClickSign; send startPanel(Clone) OnClickStart; wait 3; send map1 OnMapClick; wait 3; send stage" + level
		+ " OnClickLevel; wait 1; send giftPanel(Clone) OnClickStart; wait 5; send stageInfoPanel(Clone) OnClickOK; " + Tap;

	static string Save(int coin, int last, bool rated) => HostRun.Save(coin, last, false, rated);

	static int Num(string output, string pattern) => int.Parse(Regex.Match(output, pattern).Groups[1].Value);
	static string After(string output, string command) => output.Substring(output.LastIndexOf("> " + command));

	[Fact]
	public void WinningPaysStarsAndUnlocksTheNextLevelAndChapterThenMenuRetryAndNextWork()
	{
		// 19 stars in chapter 1; a win of level 9 brings at least 20, which opens chapter 2 (Forest).
		string o = HostRun.Play(Save(500, 9, true), Enter(9) + Times(Shot, 12) + "show; send winPanel1(Clone) OnClickMenu; wait 3; show; "
			+ "send bigMapPanel(Clone) OnClickBack; wait 1; send right OnClickNext; wait 2; show; send left OnClickPrevious; wait 2; "
			+ "send map1 OnMapClick; wait 3; send stage9 OnClickLevel; wait 1; send giftPanel(Clone) OnClickStart; wait 5; send stageInfoPanel(Clone) OnClickOK; " + Tap
			+ Times(Shot, 12) + "send winPanel1(Clone) OnClickRetry; send winPanel1(Clone) OnClickRetry; wait 2; show; send stageInfoPanel(Clone) OnClickOK; " + Tap + Times(Shot, 12)
			+ "send winPanel1(Clone) OnClickNext; wait 3; send giftPanel(Clone) OnClickStart; wait 5");
		int bonus = Num(o, "Bonus:\\+(\\d+)"), score = Num(o, "\"Score:(\\d+)\"");
		Assert.Contains("[sdk] UmengFinishLevel(Level_009)", o);
		string map = After(o, "send winPanel1(Clone) OnClickMenu");
		Assert.Contains("coin [Text, CoinUpdater] \"" + (520 + bonus) + "\"", map);
		Assert.Matches("stage9 \\[StageButton, Button\\]\\n        star1\\n", map);
		Assert.Equal(score >= 64, Regex.IsMatch(map, "\\n        metal\\n        LevelTxt \\[Text\\] \"9\""));
		Assert.Contains("stage10 [StageButton, Button]\n", map);
		string forest = After(o, "send right OnClickNext");
		Assert.Contains("MapNameText [Text] \"Forest\"", forest);
		Assert.Contains("LevelText [Text] \"1/30\"", forest);
		Assert.Single(Regex.Matches(After(o, "send winPanel1(Clone) OnClickRetry"), "level \\[Text\\] \"STAGE 9\""));   // retry tapped twice retries once
		Assert.Contains("[sdk] UmengStartLevel(Level_010)", After(o, "send winPanel1(Clone) OnClickNext"));
	}

	[Fact]
	public void LosingOffersRetryAndMenuAndSavesNothing()
	{
		string o = HostRun.Play("wait 5; send dailyPanel(Clone) OnClickSign; send startPanel(Clone) OnClickStart; wait 3; send map1 OnMapClick; wait 3; send stage1 OnClickLevel; wait 5; "
			+ "send stageInfoPanel(Clone) OnClickOK; " + Tap + Times(Wild, 6) + "show; send losePanel(Clone) OnClickRetry; send losePanel(Clone) OnClickRetry; wait 2; show; "
			+ "send stageInfoPanel(Clone) OnClickOK; " + Tap + Times(Wild, 6) + "send losePanel(Clone) OnClickMenu; wait 3; show", ads: false);
		Assert.Contains("resultTxt [Text] \"Miss\"\n", o);
		Assert.Contains("losePanel(Clone) [LosePanel]", o);
		Assert.Single(Regex.Matches(After(o, "send losePanel(Clone) OnClickRetry"), "level \\[Text\\] \"STAGE 1\""));   // retry tapped twice retries once
		Assert.Equal(2, Regex.Matches(o, "UmengFailLevel\\(Level_001\\)").Count);
		string map = After(o, "send losePanel(Clone) OnClickMenu");
		Assert.Contains("coin [Text, CoinUpdater] \"520\"", map);
		Assert.Contains("stage2 [StageButton, Button] disabled", map);
	}

	[Fact]
	public void ReviveByVideoGivesOneArrowAndTheRoundGoesOn()
	{
		// Video and OK each tapped twice during the slide-out play one video and give one arrow
		string o = HostRun.Play(Enter(1) + Times(Wild, 6) + "show; send revivePanel(Clone) OnClickVideo; send revivePanel(Clone) OnClickVideo; wait 2; send earnPanel(Clone) OnClickOK; send earnPanel(Clone) OnClickOK; wait 2; show; "
			+ Wild + "show");
		Assert.Contains("revivePanel(Clone) [RevivePanel]", After(o, "send stageInfoPanel"));
		Assert.Single(Regex.Matches(o, "\\[sdk\\] playVideo"));
		string revived = After(o, "send earnPanel(Clone) OnClickOK");
		Assert.Matches("ArrowTxt \\[Text\\] \"1\"\\n  ChanceTxt \\[Text\\] \"4\"", revived);
		Assert.Matches("ArrowTxt \\[Text\\] \"0\"\\n  ChanceTxt \\[Text\\] \"3\"", After(revived, "show"));
	}

	[Fact]
	public void TheRatePromptPaysTwentyCoinsThenShowsTheWinPanel()
	{
		string o = HostRun.Play(Save(500, 9, false), Enter(9) + Times(Shot, 12) + "show; send ratePanel(Clone) OnClickRate; wait 2; show; "
			+ "send winPanel1(Clone) OnClickMenu; wait 3; show");
		Assert.Contains("ratePanel(Clone) [RatePanel]", After(o, "send stageInfoPanel"));
		string rated = After(o, "send ratePanel(Clone) OnClickRate");
		Assert.Contains("[sdk] commentApp", rated);
		Assert.Contains("winPanel1(Clone) [WinPanel]", rated);
		Assert.Contains("coin [Text, CoinUpdater] \"" + (520 + 20 + Num(rated, "Bonus:\\+(\\d+)")) + "\"", After(o, "send winPanel1(Clone) OnClickMenu"));
	}

	[Fact]
	public void AClosedRatePromptLeadsToTheWinPanelAndTheNextWinGoesStraightToIt()
	{
		string o = HostRun.Play(Save(500, 9, false), Enter(9) + Times(Shot, 12) + "send ratePanel(Clone) OnClickClose; wait 2; show; "
			+ "send winPanel1(Clone) OnClickRetry; wait 2; send stageInfoPanel(Clone) OnClickOK; " + Tap + Times(Shot, 12) + "show");
		string closed = After(o, "send ratePanel(Clone) OnClickClose");
		Assert.Contains("winPanel1(Clone) [WinPanel]", closed.Substring(0, closed.IndexOf("> send winPanel1")));
		string again = After(o, "send winPanel1(Clone) OnClickRetry");
		Assert.Contains("winPanel1(Clone) [WinPanel]", again);
		Assert.DoesNotContain("ratePanel", again);
	}

	[Fact]
	public void PauseResumesRetriesAndGoesToTheMenu()
	{
		string o = HostRun.Play(Enter(1) + "wait 1; send pause OnPauseClick; wait 1; show; send pausePanel1(Clone) OnClickResume; wait 1; show; "
			+ "send pause OnPauseClick; wait 1; send pausePanel1(Clone) OnClickRetry; send pausePanel1(Clone) OnClickRetry; wait 2; show; send stageInfoPanel(Clone) OnClickOK; " + Tap
			+ "wait 1; send pause OnPauseClick; wait 1; send pausePanel1(Clone) OnClickMenu; wait 3; show");
		Assert.Contains("pausePanel1(Clone) [PausePanel]\n  task1 [Text] \"Score at least 20\"", o);
		string resumed = After(o, "send pausePanel1(Clone) OnClickResume");
		Assert.DoesNotContain("pausePanel1", resumed.Substring(0, resumed.IndexOf("> send")));
		Assert.Single(Regex.Matches(After(o, "send pausePanel1(Clone) OnClickRetry"), "level \\[Text\\] \"STAGE 1\""));   // retry tapped twice retries once
		Assert.Contains("stageSelect(Clone) [StageSelect]", After(o, "send pausePanel1(Clone) OnClickMenu"));
		Assert.Equal(3, Regex.Matches(o, "\\[sdk\\] ShowFullScreenAdPause").Count);
	}

	[Fact]
	public void ADuelTakesTheFeePaysTwiceItToTheWinnerAndRematchesFree()
	{
		string poor = HostRun.Play(Save(0, 1, true), "wait 5; send dailyPanel(Clone) OnClickSign; send startPanel(Clone) OnClickPvp; wait 3; send pvpReadyPanel(Clone) OnClickRight; send pvpReadyPanel(Clone) OnClickPlay; wait 1; show");
		Assert.Contains("coinNotEnoughPanel(Clone) [CoinNotEnoughPanel]", After(poor, "show"));
		string o = HostRun.Play("wait 5; send dailyPanel(Clone) OnClickSign; send startPanel(Clone) OnClickPvp; wait 3; send pvpReadyPanel(Clone) OnClickRight; show; send pvpReadyPanel(Clone) OnClickLeft; "
			+ "send pvpReadyPanel(Clone) OnClickPlay; wait 1; show; " + Duel + "send pvpOverPanel(Clone) OnClickWell; show; send pvpOverPanel(Clone) OnClickRematch; "
			+ Duel + "send pvpOverPanel(Clone) OnClickBack; wait 3; send pvpPanel(Clone) OnClickBack; wait 2; show");
		Assert.Contains("Title [Text] \"Silver\"\n      fee [Text] \"50\"\n      award [Text] \"100\"", o);
		Assert.Contains("pvpMatchPanel(Clone) [PvpMatchPanel]", After(o, "send pvpReadyPanel(Clone) OnClickPlay"));
		// Each side's five shots are filled in; the computer's rings are rolled once, so the rematch repeats them.
		var player = Regex.Matches(o, "PlayerScoreTxt \\(\\d\\) \\[Text\\] \"(\\d+)\"").Select(m => m.Groups[1].Value).ToArray();
		Assert.Equal(15, player.Length);
		Assert.Equal(player.Take(5), player.Skip(10));
		Assert.Equal(15, Regex.Matches(o, "YouScoreTxt \\(\\d\\) \\[Text\\] \"\\d+\"").Count);
		Assert.Contains("YouTxt [Text] \"Well done!\"", o);
		var won = Regex.Matches(o, "YouCoin \\[Text\\] \"(\\d+)\"").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
		Assert.Equal(3, won.Length);   // the first panel twice (before and after the chat line), then the rematch's
		Assert.All(won, c => Assert.Contains(c, new[] { 0, 40 }));
		Assert.Contains("coin [Text, CoinUpdater] \"" + (520 - 20 + won[0] + won[2]) + "\"", After(o, "send pvpPanel(Clone) OnClickBack"));
	}

	[Fact]
	public void AGoldDuelReplacesTheFallenAnimalTargetAfterEachShotAndPlaysToTheResult()
	{
		// Gold has animal targets, which fall after each shot; the Hunter Bow reaches them.
		string o = HostRun.Play(HostRun.Save(170, 1, true, false, bow: 2), "wait 5; send startPanel(Clone) OnClickPvp; wait 3; send pvpReadyPanel(Clone) OnClickLeft; "
			+ "send pvpReadyPanel(Clone) OnClickLeft; show; send pvpReadyPanel(Clone) OnClickPlay; " + Duel + "send pvpOverPanel(Clone) OnClickBack; wait 3; "
			+ "send pvpPanel(Clone) OnClickBack; wait 2; show");
		Assert.Contains("Title [Text] \"Gold\"\n      fee [Text] \"100\"", o);
		string board = After(o, "send pvpReadyPanel(Clone) OnClickPlay");
		Assert.Equal(10, Regex.Matches(board, "(You|Player)ScoreTxt \\(\\d\\) \\[Text\\] \"\\d+\"").Count);
		int you = Num(board, "YouCoin \\[Text\\] \"(\\d+)\""), pc = Num(board, "PlayerCoin \\[Text\\] \"(\\d+)\"");
		Assert.Equal(200, you + pc);
		Assert.Contains("coin [Text, CoinUpdater] \"" + (170 - 100 + you) + "\"", After(o, "send pvpPanel(Clone) OnClickBack"));
	}
}
