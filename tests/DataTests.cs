/*
 * Starts GameData and DataUpdater against the shipped StreamingAssets and a local UpdateServer,
 * each test in a fresh temporary persistent folder. Start sets the paths and server host, then
 * calls Restart, which resets the engine and clears GameData's static instance so the next
 * GetInstance loads anew. The tests cover the first copy of the compressed database, a truncated
 * archive, the LZMA stream itself, a download when the server reports a newer version, and
 * SqliteDatabase errors.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

public class DataTests
{
	static readonly string Assets = Path.Combine(RepoRoot(), "StreamingAssets");

	static string RepoRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Archery.slnx"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}

	// A fresh start: empty persistent folder, no scene objects, a new GameData.
	static string Start(string assets, StandIn.UpdateServer server)
	{
		string persistent = Path.Combine(Path.GetTempPath(), "datatests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(persistent);
		StandIn.Engine.PersistentDataPath = persistent;
		StandIn.Engine.StreamingAssetsPath = assets;
		UpdateConfig.ServerHost = server.Host;
		// Restart comes last, so objects built after the reset see the new paths and host.
		Restart();
		return persistent;
	}

	static void Restart()
	{
		StandIn.Engine.Reset();
		typeof(GameData).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	[Fact]
	public void FirstStartCopiesAndReadsTheShippedDatabaseAndASecondStartCopiesNothing()
	{
		// The server reports version 100 and serves an empty database, so the data read here has
		// to come from the shipped copy.
		using var server = new StandIn.UpdateServer(100, new byte[0]);
		string persistent = Start(Assets, server);
		GameData.GetInstance().GetData();
		GameData d = GameData.GetInstance();
		Assert.Equal(100, BaseAllSceneSingleton<DataUpdater>.GetInstance().GetLocalVersion());
		Assert.Equal((6, 4, 5, 5, 2, 7, 4, 4), (d.arrowData.Count, d.bowData.Count, d.comData.Count, d.quiverData.Count,
			d.HeroData.Count, d.SignData.Count, d.chapterData.Count, d.pvpData.Count));
		LevelConfig first = d.GetLevelInfo(1, 1);
		Assert.Equal((1, 1, 1, "", 20), (first.id, first.Chapter, first.Level, first.Tip, first.TaskOneScore));
		Assert.True(first.JianBaDistance <= d.bowData[1].Power);
		LevelConfig last = d.GetLevelInfo(4, 120);
		Assert.Equal((4, 30, 50, 5f), (last.Chapter, last.Level, last.JianBaDistance, last.WindMax));
		Assert.Equal(3f, d.GetLevelInfo(1, 30).WindMax);
		Assert.Equal((2, 0, 1), (d.arrowData[2].id, d.arrowData[1].Defend, d.arrowData[2].Defend));
		Assert.Equal(("Forest", 20), (d.chapterData[2].Name, d.chapterData[2].UnlockStarNum));
		Assert.Equal(("Hunt", 50, 120), (d.MissionData[2].name, d.MissionData[2].reward, d.MissionData[2].time));
		Assert.Equal(("Master", 200, 45), (d.pvpData[4].name, d.pvpData[4].Fee, d.pvpData[4].JianBaDistance));
		Assert.Equal("Misses fewer than ", d.GetTaskDesc(4));

		// With the copied archive deleted, a second start must not copy it again and still reads
		// bow power 30. Whether a copy happens therefore does not depend on that file being
		// present.
		File.Delete(Path.Combine(persistent, "Archery_config.db"));
		Restart();
		GameData.GetInstance().GetData();
		Assert.False(File.Exists(Path.Combine(persistent, "Archery_config.db")));
		Assert.Equal(30, GameData.GetInstance().bowData[1].Power);
	}

	[Fact]
	public void ACorruptDatabaseFailsWithADataError()
	{
		string assets = Path.Combine(Path.GetTempPath(), "datatests-assets-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(assets);
		File.Copy(Path.Combine(Assets, "manifest.json"), Path.Combine(assets, "manifest.json"));
		byte[] db = File.ReadAllBytes(Path.Combine(Assets, "Archery_config.db"));
		// Only the first half of the compressed database is kept, so decoding runs out of input.
		File.WriteAllBytes(Path.Combine(assets, "Archery_config.db"), db.AsSpan(0, db.Length / 2).ToArray());
		using var server = new StandIn.UpdateServer(100, new byte[0]);
		Start(assets, server);
		Exception e = Assert.ThrowsAny<ApplicationException>(() => BaseAllSceneSingleton<DataUpdater>.GetInstance().BeginUpdateData());
		// ThrowsAny also accepts subclasses of ApplicationException, so the exact type is checked
		// by its name.
		Assert.Equal("DataErrorException", e.GetType().Name);
	}

	[Fact]
	public void DecoderReadsToTheEndMarkerOrStopsAtAKnownSize()
	{
		byte[] db = File.ReadAllBytes(Path.Combine(Assets, "Archery_config.db"));
		// An LZMA-alone header is 5 property bytes followed by an 8-byte size at offset 5. A size
		// of -1 means unknown, and the stream then ends with an end marker.
		Assert.Equal(-1L, BitConverter.ToInt64(db, 5));
		byte[] Decode(long outSize, out long left)
		{
			// The compressed data starts at 13, after the 5 property bytes and the 8 size bytes.
			var input = new MemoryStream(db, 13, db.Length - 13);
			var output = new MemoryStream();
			var decoder = new SevenZip.Compression.LZMA.Decoder();
			decoder.SetDecoderProperties(db.AsSpan(0, 5).ToArray());
			decoder.Code(input, output, input.Length, outSize, null);
			left = input.Length - input.Position;
			return output.ToArray();
		}
		// Decoding with size -1 reads up to the end marker, which should consume all of the input.
		byte[] all = Decode(-1, out long leftAfterMarker);
		Assert.Equal("SQLite format 3\0", System.Text.Encoding.ASCII.GetString(all, 0, 16));
		Assert.Equal(0, leftAfterMarker);
		Assert.Equal(all, Decode(all.Length, out long leftBeforeMarker));
		Assert.True(leftBeforeMarker > 0);   // stopped at the size, before the end marker
	}

	[Fact]
	public void ANewerServerVersionWritesItsManifestAndDownloadsTheDatabase()
	{
		using var server = new StandIn.UpdateServer(101, File.ReadAllBytes(Path.Combine(Assets, "Archery_config.db")));
		string persistent = Start(Assets, server);
		GameData.GetInstance().GetData();
		string sqlite = Path.Combine(persistent, "Archery_config.sqlite");
		long size = new FileInfo(sqlite).Length;
		File.Delete(sqlite);
		// Polls up to 500 frames with a 10 ms sleep each, about five seconds plus frame time,
		// until the download writes the sqlite file again.
		for (int i = 0; i < 500 && !File.Exists(sqlite); i++)
		{
			StandIn.Engine.Frame(1f / 60f);
			Thread.Sleep(10);
		}
		Assert.Equal(101, BaseAllSceneSingleton<DataUpdater>.GetInstance().GetLocalVersion());
		// The local version is now 101, and the downloaded file has the size the first start
		// produced from the same archive.
		Assert.Equal(size, new FileInfo(sqlite).Length);
	}

	[Fact]
	public void SqliteFailuresAreSqliteExceptions()
	{
		var missing = new SqliteDatabase(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sqlite"));
		Assert.Throws<SqliteException>(() => missing.Open());
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sqlite");
		// An empty file opens as an empty SQLite database, so the failure comes only at the query.
		File.WriteAllBytes(path, new byte[0]);
		var empty = new SqliteDatabase(path);
		empty.Open();
		Assert.Contains("no such table", Assert.Throws<SqliteException>(() => empty.ExecuteQuery("SELECT * FROM level")).Message);
		empty.Close();
	}
}
