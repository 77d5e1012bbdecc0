using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CoreTests
{
	/// <summary>
	/// xUnit builds a new CoreTests for each fact, so the log starts empty every time.
	/// </summary>
	List<string> log = new List<string>();
	void A(object d) { log.Add("A" + d); }
	void B(object d) { log.Add("B" + d); MSGCenter.GetInstance().Register("m", C); }
	void C(object d) { log.Add("C" + d); }

	[Fact]
	public void MsgCenterDeliversInOrderRemovesByMethodAndTakesRegistrationsDuringDelivery()
	{
		StandIn.Engine.Reset();
		MSGCenter c = MSGCenter.GetInstance();
		c.Register("m", A);
		c.Register("m", B);
		c.RunListener("m", 1);   // C, registered by B meanwhile, waits for the next message
		c.Remove("m", A);        // a new delegate of the same method
		c.RunListener("m", 2);
		c.RunListener("unknown", 3);
		// The second message reaches B and the C registered during the first. B registers C again
		// meanwhile, yet C runs once, and the unknown message adds nothing and does not throw.
		Assert.Equal(new[] { "A1", "B1", "B2", "C2" }, log);
	}

	static SoundManager NewSoundManager()
	{
		// Clearing the private static instance makes GetInstance build a new SoundManager, so
		// switches seen after a reset can only come from what was saved.
		typeof(SoundManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		return SoundManager.GetInstance();
	}

	[Fact]
	public void SoundSwitchesSurviveARestartAndMusicStaysSilentWhileOff()
	{
		StandIn.Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "coretests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(StandIn.Engine.PersistentDataPath);
		StandIn.Engine.Reset();
		SoundManager s = NewSoundManager();
		Assert.True(s.isBGMOpen() && s.isEffectOpen());
		s.CloseBGM();
		s.CloseEffect();

		StandIn.Engine.Reset();
		s = NewSoundManager();
		Assert.False(s.isBGMOpen());
		Assert.False(s.isEffectOpen());
		// A PLAY_BGM message while music is switched off must not start the audio source.
		MSGCenter.GetInstance().RunListener("PLAY_BGM", new MicData("BGmenu", true));
		Assert.False(BGMPlayer.GetAudioSource().isPlaying);

		s.OpenBGM();
		s.PlayBGM(true);
		Assert.True(BGMPlayer.GetAudioSource().isPlaying);
		s.CloseBGM();
		Assert.False(BGMPlayer.GetAudioSource().isPlaying);
	}

	[Fact]
	public void PageViewStaysWithinItsPages()
	{
		StandIn.Engine.Reset();
		StandIn.Prefabs.Register("test/pageView", StandIn.Prefabs.Create("pageView", typeof(PageView)));
		PageView pv = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("test/pageView"))).GetComponent<PageView>();
		List<int> seen = new List<int>();
		pv.OnPageChanged = seen.Add;
		pv.ScrollToPre();
		pv.ScrollToPage(3);
		pv.ScrollToNext();
		pv.ScrollToPre();
		pv.ScrollToPage(9);
		// Pre at page 0 stays 0, Next at page 3 stays 3, and page 9 is clamped to 3. Each call
		// reports a page even when it does not change.
		Assert.Equal(new[] { 0, 3, 3, 2, 3 }, seen);
		Assert.True(pv.pages[3].activeSelf && !pv.pages[2].activeSelf);
	}
}
