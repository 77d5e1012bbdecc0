/*
 * Checks the game rules in-process through GameConfig, Arrow and LoadingManager: how a shot
 * changes totals, counters and arrows, when tasks complete, and how a result is scored and paid.
 * It also covers the duel, the computer's shots, which ring a hit lands in and the order in which
 * views load. Every test starts from Fresh, which sets up a new profile and drops the GameConfig
 * singleton, so no test sees another's state. Level installs a config built in code, and Ring
 * reaches Arrow's private hit position and ring calculation by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, in-process: scoring, tasks, results, the duel, the rings, the load order.
/// </summary>
public class RulesTests
{
	const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

	static GameConfig Fresh()
	{
		ProfileSetup.Start();
		// Dropping the singleton gives each test a GameConfig with no earlier shots, mode or
		// config.
		typeof(GameConfig).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		return GameConfig.GetInstance();
	}

	static GameConfig Level(int taskOne, int metal, int twoType, int twoNum, int threeType, int threeNum)
	{
		GameConfig g = Fresh();
		// Five arrows and a hand-made config keep the results independent of the shipped level
		// data.
		g.config = new LevelConfig { id = 1, Chapter = 1, Level = 1, ArrowNum = 5, HitChance = 10, MetalScore = metal,
			TaskOneScore = taskOne, TaskTwoType = twoType, TaskTwoNum = twoNum, TaskThreeType = threeType, TaskThreeNum = threeNum };
		g.data = UserData.GetInstance().GetLevelInfo(1, 1);
		g.InitCurData();
		return g;
	}

	/// <summary>
	/// An empty string means no shots; splitting it would give one empty item, which int.Parse
	/// rejects.
	/// </summary>
	static int[] Ints(string s) => s.Length == 0 ? new int[0] : s.Split(',').Select(int.Parse).ToArray();

	[Theory]
	[InlineData(false, "0,5,9,10,11", 34, 1, 3, 2, 1, 4)]   // 11 adds 10 and returns two arrows, 9 and 10 one each
	[InlineData(true, "11,9", 19, 0, 2, 1, 1, 1)]           // with the bow sight a bull's-eye returns none
	public void AShotAddsToTheTotalCountersAndArrows(bool sight, string shots, int total, int misses, int nine, int ten, int eye, int back)
	{
		// Task and medal goals are set out of reach, so the shots only move the counters.
		GameConfig g = Level(999, 999, 2, 99, 3, 99);
		if (sight) UserData.GetInstance().AddMiaozhun();
		int arrows = g.ArrowNum;
		foreach (int s in Ints(shots)) g.OneShootResult(s);
		// MoreThan9 counts the 9, 10 and 11 shots. In the first case, 0 and 5 return no arrows, so
		// 2 + 1 + 1 come back.
		Assert.Equal((total, misses, nine, ten, eye, arrows + back), (g.TotalBull, g.MissNum, g.MoreThan9, g.MoreThan10, g.BullEye, g.ArrowNum));
	}

	[Theory]
	[InlineData(2, 17, "8,9,10", "1:1 1:2 2:3")]   // 9 or more; task one at total 17; same-shot order one, two, three
	[InlineData(3, 30, "9,10,11", "1:2 2:3")]      // 10 or more; 9+10+10 stays short of 30
	[InlineData(5, 999, "10,11,11", "1:2 2:3")]    // bull's-eyes only
	[InlineData(4, 999, "0,0,0", "")]              // misses are settled only in CalResult
	public void TasksCompleteOnTheShotThatReachesThemAndAnnounceOnce(int type, int taskOne, string shots, string log)
	{
		// Tasks two and three share a type and need one and two such shots, so both can complete
		// in one run.
		GameConfig g = Level(taskOne, 999, type, 1, type, 2);
		List<string> seen = new List<string>();
		int shot = 0;
		// Each announcement is logged with the index of the shot that caused it, counted from 0.
		MSGCenter.GetInstance().Register("Msg_TaskComplte", d => seen.Add(shot + ":" + d));
		foreach (int s in Ints(shots)) { g.OneShootResult(s); shot++; }
		Assert.Equal(log, string.Join(" ", seen));
	}

	[Theory]
	[InlineData(50, 85, 3, 2, true, 115, true, 2, 80)]    // 3 left arrows are 30; 2 misses pass "fewer than 3", fail "fewer than 2"
	[InlineData(50, 70, 2, 3, false, 90, false, 0, 40)]   // below the medal score; no task done; 50 * 0.8 is 40, not 41
	[InlineData(21, 100, 0, 0, true, 100, true, 3, 42)]
	[InlineData(21, 10, 0, 2, false, 10, false, 1, 26)]   // 21 * 1.2 = 25.2 rounds up
	public void ResultScoresLeftArrowsJudgesMissesAndPaysByStars(int taskOne, int total, int left, int misses, bool one,
		int score, bool medal, int stars, int coins)
	{
		// Medal score 100; tasks two and three are both type 4, with limits 3 and 2. Score is the
		// total plus 10 per arrow left: 85 + 3 × 10 = 115. The paid coins fit TaskOneScore × 0.8,
		// 1.2, 1.6 or 2 for 0 to 3 stars, rounded up: 50 × 1.6 = 80, 21 × 2 = 42. A medal adds no
		// star.
		GameConfig g = Level(taskOne, 100, 4, 3, 4, 2);
		g.CurData.OneComplete = one;
		g.TotalBull = total;
		g.ArrowNum = left;
		g.MissNum = misses;
		int before = UserData.GetInstance().GetCoin();
		g.CalResult();
		Assert.Equal((score, medal, stars, coins), (g.CurData.Score, g.CurData.Metal, g.CurData.Star, g.Coin));
		// The same amount is added to the profile's coins.
		Assert.Equal(before + coins, UserData.GetInstance().GetCoin());
	}

	[Theory]
	[InlineData(2, "11,11,11,11,11", "10,10,10,10,10", true, 100)]   // a bull's-eye counts 12 in a duel
	[InlineData(2, "10,10,10,10,10", "11,10,10,10,9", true, 0)]      // 50 against 12+39: lost
	[InlineData(3, "11,0,0,0,0", "10,1,1,0,0", false, 200)]          // a tie goes to the player
	public void DuelAlternatesFiveShotsEachAndPaysTwiceTheFeeToTheWinner(int tier, string mine, string theirs, bool reach, int coins)
	{
		GameConfig g = Fresh();
		// Duel mode with a tier's config; InitCurDataPVP sets up the duel, including whether bow 1
		// reaches the tier's range.
		g.GameMode = 2;
		g.pvpConfig = GameData.GetInstance().pvpData[tier];
		g.InitCurDataPVP();
		Assert.Equal(reach, g.BowRangeEnough);   // bow 1 reaches 30, not 38
		int[] a = Ints(mine), b = Ints(theirs);
		for (int i = 0; i < 5; i++)
		{
			Assert.True(g.CanShoot());
			// turn 1 is the player and turn 2 the computer; each result goes to that side's
			// handler.
			g.turn = 1; g.Shoot(); g.OneShootResultPlayer0(a[i]);
			Assert.True(g.CanShoot());
			g.turn = 2; g.Shoot(); g.OneShootResultPlayer1(b[i]);
		}
		// After five shots each, no more shooting is allowed and both hit counters end at zero.
		Assert.False(g.CanShoot());
		Assert.Equal((0, 0), (g.HitNum, g.HitNumPlayer1));
		int before = UserData.GetInstance().GetCoin();
		g.CalResultPVP();
		// A loss adds nothing here. In the third case, 12 against 10 + 1 + 1 is a tie.
		Assert.Equal(before + coins, UserData.GetInstance().GetCoin());
	}

	[Fact]
	public void ComputerShotsAreSixToTwelveThenCloseTheGapToTheTierTarget()
	{
		GameConfig g = Fresh();
		// A fixed seed makes the 300 draws per tier repeat from run to run.
		UnityEngine.Random.InitState(7);
		foreach (PvpLevelConfig tier in GameData.GetInstance().pvpData.Values)
			for (int n = 0; n < 300; n++)
			{
				g.pvpConfig = tier;
				g.RandomBulls();
				int[] b = g.bulls;
				// The first three shots are 6 to 10, or 12 for a bull's-eye in a duel.
				Assert.All(b.Take(3), s => Assert.Contains(s, new[] { 6, 7, 8, 9, 10, 12 }));
				int first = b[0] + b[1] + b[2], gap = b[3] + b[4];
				// The last two shots split the gap, at most 24, as evenly as possible, smaller
				// first.
				Assert.True(gap <= 24 && b[4] - b[3] <= 1 && b[3] <= b[4]);
				int lo = tier.Level * 5 - 5, hi = tier.Level * 5 + 3;   // the target, upper bound excluded
				// The gap is added or taken away to bring the total into the target; for a tier of
				// Level 10 that is 45 to 53. The joined shots serve as the failure message.
				Assert.True(first + gap >= lo && first + gap <= hi || first - gap >= lo && first - gap <= hi, string.Join(",", b));
			}
	}

	static Arrow Board(out Transform centre)
	{
		Fresh();
		centre = new GameObject("center").transform;
		// A centre away from the origin shows that distances are measured from the centre.
		centre.position = new Vector3(0.3f, 1.2f, 5f);
		GameConfig.GetInstance().JianBaCenter = centre;
		return new GameObject("arrow").AddComponent<Arrow>();
	}

	static int Ring(Arrow arrow, Vector3 hit)
	{
		// Sets the private hit position and calls the private CalResult, which returns the ring.
		typeof(Arrow).GetField("hitPos", Private).SetValue(arrow, hit);
		return (int)typeof(Arrow).GetMethod("CalResult", Private).Invoke(arrow, null);
	}

	[Theory]
	[InlineData(11, 0.043f)]
	[InlineData(10, 0.0700f)]
	[InlineData(9, 0.1176f)]
	[InlineData(8, 0.1715f)]
	[InlineData(7, 0.235f)]
	[InlineData(6, 0.2951f)]
	[InlineData(5, 0.3614f)]
	[InlineData(4, 0.4171f)]
	[InlineData(3, 0.4797f)]
	[InlineData(2, 0.5403f)]
	[InlineData(1, 0.6005f)]
	public void RingIsTheDistanceFromTheCentreAndTheComputerLandsInTheRingItDrew(int ring, float edge)
	{
		Arrow arrow = Board(out Transform centre);
		// A unit direction (0.6² + 0.8² = 1), so the multiplier is the distance from the centre.
		Vector3 dir = new Vector3(0.6f, -0.8f, 0f);
		Vector3 c = centre.position;
		Assert.Equal(ring, Ring(arrow, c + dir * (edge - 0.0005f) + new Vector3(0, 0, -3f)));   // z plays no part
		// Half a thousandth past the edge drops one ring, so each edge value is that ring's outer
		// limit.
		Assert.Equal(ring - 1, Ring(arrow, c + dir * (edge + 0.0005f)));
		for (int n = 0; n < 20; n++)
		{
			float a = UnityEngine.Random.Range(0f, 6.28f);
			// A point at GetDisByHuan(ring), in any direction, falls in that ring, which is where
			// a computer shot drawing that ring is placed.
			Assert.Equal(ring, Ring(arrow, c + new Vector3(Mathf.Cos(a), Mathf.Sin(a), 0) * arrow.GetDisByHuan(ring)));
		}
		// The distance for ring 0 lands outside ring 1: a miss.
		Assert.Equal(0, Ring(arrow, c + dir * arrow.GetDisByHuan(0)));
	}

	[Fact]
	public void TheBowSightMakesThePlayersShotsBullsEyesButNotTheComputers()
	{
		Arrow arrow = Board(out Transform centre);
		UserData.GetInstance().AddMiaozhun();
		GameConfig g = GameConfig.GetInstance();
		Vector3 wide = centre.position + new Vector3(0.5f, 0, 0);
		// With the sight, a hit 0.5 from the centre, ring 2 by the edges above, counts as a
		// bull's-eye on level 4.
		g.config = new LevelConfig { id = 4 };
		Assert.Equal(11, Ring(arrow, wide));
		g.config = new LevelConfig { id = 5 };   // a special level: the sight plays no part
		Assert.Equal(2, Ring(arrow, wide));
		// In a duel the sight counts only on the player's turn.
		g.GameMode = 2;
		g.turn = 1;
		Assert.Equal(11, Ring(arrow, wide));
		g.turn = 2;
		Assert.Equal(2, Ring(arrow, wide));
	}

	[Fact]
	public void ViewsLoadTheirListsInOrderOneAtATimeThenAnnounceDoneAfterTheirDelay()
	{
		Fresh();
		LoadingManager lm = LoadingManager.GetInstance();
		int done = 0;
		MSGCenter.GetInstance().Register("Msg_LoadDone", d => done++);
		GameConfig g = GameConfig.GetInstance();
		g.SelectCJ = "prefab/cj/scene_pvp";   // a scene no earlier view has loaded
		// Each step pairs a view with the delay after which its done message is due.
		var steps = new (string view, float delay)[] { ("start", 0.1f), ("map", 0.1f), ("start", 1.1f), ("shop", 1.6f), ("game", 1.9f), ("pvp", 1.9f) };
		StandIn.Engine.Frame(1f / 60f);   // Start: the lists, and the first load of "start"
		for (int step = 0; step < steps.Length; step++)
		{
			var (view, delay) = steps[step];
			// The first step was started by the frame above.
			if (step > 0) lm.StartLoad(view);
			List<string> items = new List<string>(lm.loadData[view]);
			// The game view also loads the chosen scene, the arrow prefab and JianBa.
			if (view == "game") items.AddRange(new[] { g.SelectCJ, "prefab/arrow/arrow_1", g.JianBa });
			List<string> fresh = items.Where(s => lm.GetObject(s) == null).Distinct().ToList();   // cached ones are skipped
			int loaded = 0, frames = 0;
			while (lm.curView != view)
			{
				Assert.Equal(0, done);
				StandIn.Engine.Frame(1f / 60f);
				// Counts the leading items already cached. Each frame may add at most one, and
				// every later item must still be absent, so loading follows list order one item at
				// a time.
				int now = fresh.TakeWhile(s => lm.GetObject(s) != null).Count();
				Assert.True(now - loaded <= 1 && fresh.Skip(now).All(s => lm.GetObject(s) == null), view + " " + now);
				loaded = now;
				// Fails a view that never finishes loading.
				Assert.True(++frames < 200);
			}
			Assert.Equal(fresh.Count, loaded);
			// The done message must not come 0.04 s before the delay, and must come exactly once
			// by 0.04 s after it.
			StandIn.Engine.Run(delay - 0.04f);
			Assert.Equal(0, done);
			StandIn.Engine.Run(0.08f);
			Assert.Equal(1, done);
			done = 0;
		}
		// The last step leaves game as the previous view.
		Assert.Equal(("game", "pvp"), (lm.lastView, lm.curView));
	}
}
