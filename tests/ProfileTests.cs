using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// A fresh engine with the shipped config loaded; Restart keeps the PlayerPrefs file.
/// </summary>
static class ProfileSetup
{
	public static void Start()
	{
		// A new GUID-named temp folder per call keeps tests from sharing saves.
		StandIn.Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "profiletests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(StandIn.Engine.PersistentDataPath);
		// Climbs from the build output to the folder holding Archery.slnx, whose StreamingAssets
		// has the shipped data; if no ancestor has it, GetDirectoryName reaches null and
		// Path.Combine throws.
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Archery.slnx"))) dir = Path.GetDirectoryName(dir);
		StandIn.Engine.StreamingAssetsPath = Path.Combine(dir, "StreamingAssets");
		UpdateConfig.ServerHost = "127.0.0.1:9";   // this machine, where nothing answers: the data stays as shipped
		// Restart does the profile and config loading, so Start needs no separate load.
		Restart();
	}

	public static void Restart()
	{
		StandIn.Engine.Reset();
		// Clearing the private singleton field forces the next GetInstance to rebuild UserData
		// from PlayerPrefs; without it the old in-memory profile would carry over.
		typeof(UserData).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		// Reloads the shipped config after the engine reset.
		GameData.GetInstance().GetData();
	}

	public static string Time(double daysAgo, double secondsAgo)
	{
		// Invariant culture keeps the separators fixed whatever the machine's settings. For
		// example, Time(1, 0) is this moment yesterday, which makes a stored sign-in look a day
		// old.
		return DateTime.Now.AddDays(-daysAgo).AddSeconds(-secondsAgo).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A panel with blank parts, started; the shop view's resources are loaded first for the bow models.
	/// </summary>
	public static T Panel<T>() where T : Component
	{
		LoadingManager lm = LoadingManager.GetInstance();
		// One frame lets the LoadingManager start before the shop view is requested; two seconds
		// then let that view's resources load.
		StandIn.Engine.Frame(1f / 60f);
		lm.StartLoad("shop");
		StandIn.Engine.Run(2f);
		// Registers a generated prefab carrying only T under "test/" plus the type name so
		// Resources.Load finds it; the frame after instantiating runs its start.
		StandIn.Prefabs.Register("test/" + typeof(T).Name, StandIn.Prefabs.Create(typeof(T).Name, typeof(T)));
		T panel = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("test/" + typeof(T).Name))).GetComponent<T>();
		StandIn.Engine.Frame(1f / 60f);
		return panel;
	}

	/// <summary>
	/// A won round of level 1 with the given total and task flags.
	/// </summary>
	public static void Round(int bull, bool one, bool two, bool three)
	{
		GameConfig g = GameConfig.GetInstance();
		// Uses level 1's shipped config and its saved record. The flags are set on CurData after
		// InitCurData, so they are what CalResult reads.
		g.config = GameData.GetInstance().GetLevelInfo(1, 1);
		g.data = UserData.GetInstance().GetLevelInfo(1, 1);
		g.InitCurData();
		g.CurData.OneComplete = one;
		g.CurData.TwoComplete = two;
		g.CurData.ThreeComplete = three;
		g.TotalBull = bull;
		g.MissNum = 99;
		g.CalResult();
	}
}

public class ProfileTests
{
	[Fact]
	public void NewPlayerBuysAndEquipsInTheShopAndKeepsItAfterRestart()
	{
		ProfileSetup.Start();
		UserData u = UserData.GetInstance();
		Assert.True(UserData.inited);
		// A new profile has 500 coins, bow, hero and arrow 1 equipped, effect 0 and Jiandai level
		// 0.
		Assert.Equal(new[] { 500, 1, 1, 1, 0, 0 }, new[] { u.GetCoin(), u.GetEquipBow(), u.GetEquipHero(), u.GetEquipArrow(), u.GetEquipEffect(), u.GetJiandaiLevel() });
		Assert.True(u.HaveOwnBow(1) && u.HavaOwnHero(1) && !u.HaveOwnBow(2) && !u.HaveMiaozhun());
		Assert.True(u.IsChapterUnlock(1) && u.IsLevelUnlock(1, 1) && !u.IsLevelUnlock(1, 2) && !u.IsChapterUnlock(2));
		// A level with no record comes back with id -1.
		Assert.Equal(-1, u.GetLevelInfo(1, 2).id);

		int coinMsgs = 0;
		// Counts coin-update messages: one per purchase.
		MSGCenter.GetInstance().Register("Msg_CoinUpdate", d => coinMsgs++);
		ComPanel com = ProfileSetup.Panel<ComPanel>();
		com.OnClickRight(); com.OnEquipClick();   // bow sight, 100
		com.OnClickRight(); com.OnEquipClick();   // first trail, 300
		// 500 - 100 - 300 leaves 100.
		Assert.Equal(100, u.GetCoin());
		Assert.Equal(2, coinMsgs);
		Assert.True(u.HaveMiaozhun() && u.HaveOwnEffect(3) && u.HaveEquipEffect(3));

		// 700 more makes 800, exactly bow 2's price. Stepping back and equipping the owned bow 1
		// costs nothing.
		u.AddCoin(700);
		BowPanel bow = ProfileSetup.Panel<BowPanel>();
		bow.OnClickRight(); bow.OnEquipClick();   // bow 2, 800
		bow.OnClickLeft(); bow.OnEquipClick();    // bow 1 again, free
		Assert.Equal(0, u.GetCoin());
		Assert.True(u.HaveOwnBow(2) && u.HaveEquipBow(1));

		// After Restart, every value is read back from PlayerPrefs.
		ProfileSetup.Restart();
		u = UserData.GetInstance();
		Assert.Equal(0, u.GetCoin());
		Assert.True(u.HaveOwnBow(2) && u.HaveEquipBow(1) && u.HaveMiaozhun() && u.HaveEquipEffect(3) && !u.HaveOwnEffect(4));
	}

	[Fact]
	public void WonLevelKeepsBestRecordAndTaskFlagsAndUnlocksTheNextLevelAndChapter()
	{
		ProfileSetup.Start();
		UserData u = UserData.GetInstance();
		// A total of 90 with tasks one and two done gives two stars and opens level 2, but not yet
		// chapter 2.
		ProfileSetup.Round(90, true, true, false);
		LevelData first = u.GetLevelInfo(1, 1);
		Assert.Equal(2, first.Star);
		Assert.True(first.OneComplete && first.TwoComplete && !first.ThreeComplete);
		Assert.True((DateTime.Now - UserData.GetTime(first.lastTime)).TotalSeconds < 5);
		Assert.True(u.IsLevelUnlock(1, 2) && !u.IsChapterUnlock(2));

		for (int id = 2; id <= 7; id++)   // 18 more stars: 20 opens chapter 2
		{
			// Each level is unlocked before its record is written.
			u.UnlockLevel(1, id);
			u.ChangeLevelInfo(1, id, 100, 3, true);
		}
		// A weaker round with only task three done: the stored best score and stars are kept, and
		// task three is added to the flags already stored.
		ProfileSetup.Round(10, false, false, true);

		ProfileSetup.Restart();
		u = UserData.GetInstance();
		LevelData best = u.GetLevelInfo(1, 1);
		Assert.Equal(new[] { first.Score, 2 }, new[] { best.Score, best.Star });
		Assert.True(best.OneComplete && best.TwoComplete && best.ThreeComplete);
		// Seven medals and seven unlocked levels, and in chapter 2 level 31 is open.
		Assert.Equal(new[] { 20, 7, 7 }, new[] { u.GetChapterStar(1), u.GetChapterMetal(1), u.GetUnlockLevelNum(1) });
		Assert.True(u.IsChapterUnlock(2) && u.IsLevelUnlock(2, 31));
	}

	[Fact]
	public void SignInPaysOnceADayAndMovesOnEachDayAroundSevenDays()
	{
		ProfileSetup.Start();
		UserData u = UserData.GetInstance();
		for (int n = 0; n < 8; n++)
		{
			// Day runs 1 to 7; the eighth pass wraps back to 1.
			int day = n % 7 + 1;
			Assert.False(u.IsSignToday());
			Assert.Equal(day, u.GetSignDayIndex());
			int coins = u.GetCoin();
			u.Sign();
			// The second Sign on the same day pays nothing.
			u.Sign();
			Assert.Equal(coins + GameData.GetInstance().SignData[day].coin, u.GetCoin());
			Assert.True(u.IsSignToday() && u.IsSign(day) && !u.IsSign(day + 1));
			// Moving signTime back a day and reloading the sign data makes the next pass a new
			// day.
			PlayerPrefs.SetString("signTime", ProfileSetup.Time(1, 0));
			u.InitSignData();
		}
	}

	[Fact]
	public void MissionCompletesOnlyAfterItsTimeAndPaysOnce()
	{
		ProfileSetup.Start();
		UserData u = UserData.GetInstance();
		string log = "";
		// Logs each mission message with its type, so duplicates would show.
		MSGCenter.GetInstance().Register("Msg_GetMission", d => log += "get" + d);
		MSGCenter.GetInstance().Register("Msg_CompleteMission", d => log += " done" + d);
		MissionConfig m = GameData.GetInstance().MissionData[2];
		int coins = u.GetCoin();
		u.GetMission(2);
		Assert.Equal(2, u.GetLastMissionType());
		Assert.False(u.IsLastMissionComplete());
		// Completing before the mission's time has passed pays nothing.
		u.CompleteMission(2);
		Assert.Equal(coins, u.GetCoin());

		// Backdating the start by the mission's time, read as seconds, makes it complete.
		PlayerPrefs.SetString("missionTime", ProfileSetup.Time(0, m.time));
		Assert.True(u.IsLastMissionComplete());
		u.CompleteMission(2);
		// A second completion pays and announces nothing; afterwards the last mission type is
		// reset to 0.
		u.CompleteMission(2);
		Assert.Equal(coins + m.reward, u.GetCoin());
		Assert.Equal(0, u.GetLastMissionType());
		Assert.Equal("get2 done2", log);
	}
}
