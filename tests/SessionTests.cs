/*
 * Checks what a boot sets up and what survives it. This covers the frame cap, sleep timeout, store
 * link, music, persistence of saved settings through PlayerPrefs, clamping of session counts, the
 * match's choice of control layout, and random profile and team picks. Run.boot does not clear
 * PlayerPrefs, so a test that needs first-launch values calls PlayerPrefs.DeleteAll itself.
 */
using System;
using UnityEngine;
using Xunit;

public class SessionTests
{
	[Fact]
	public void bootCapsFramesKeepsScreenAwakePicksStoreLinkHandsOnMusicAndLoadsTheMatch()
	{
		// Cleared once, before the loop, so the demo-mode boot reads what the first boot saved.
		PlayerPrefs.DeleteAll();
		foreach (bool demoMode in new[] { false, true })
		{
			Run.boot(demoMode);
			GameObject general = GameObject.Find("GeneralGameScript");
			Assert.Equal(70, Application.targetFrameRate);
			Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
			// Only in demo mode does the store link end with "Light".
			Assert.Equal(demoMode, general.GetComponent<GeneralGameScript>().googlePlayUrl.EndsWith("Light"));
			AudioSource music = Run.find<AudioSource>("MusicController");
			Assert.True(music.isPlaying && music.loop);
			Assert.Equal("music", music.clip.name);

			// The first frame has already moved to level 1, and the match appears within 0.1 s.
			Assert.Equal(1, Application.loadedLevel);
			Run.seconds(0.1f);
			Assert.True(GameObject.Find("Game"));
			// It is the same object, not a copy, so the script survives the level load.
			Assert.Same(general, GameObject.Find("GeneralGameScript"));
			foreach (string immortal in new[] { "Savedata", "GameSessionConfiguration", "ProfileSetup", "TeamConfig", "SoundController" })
				Assert.True(GameObject.Find(immortal));
		}
	}

	[Fact]
	public void savedataStartsWithFirstLaunchDefaultsAndKeepsValues()
	{
		PlayerPrefs.DeleteAll();
		Run.boot();
		Savedata savedata = Run.find<Savedata>("Savedata");
		// A first launch counts one launch and defaults to one button, both sounds on, and no
		// tutorial or rating seen.
		Assert.Equal(1, savedata.preferedButtonCount);
		Assert.Equal(1, savedata.stats.gameLaunchedCount);
		Assert.True(savedata.musicEnabled && savedata.soundEffectsEnabled);
		Assert.False(savedata.alreadySeenTutorial || savedata.hasRated);

		savedata.preferedButtonCount = 2;
		savedata.soundEffectsEnabled = false;
		savedata.alreadySeenTutorial = true;
		savedata.stats.matchPlayedCount = 3;
		// Booting again without clearing PlayerPrefs reloads the values changed above.
		Run.boot();
		savedata = Run.find<Savedata>("Savedata");
		Assert.Equal(2, savedata.preferedButtonCount);
		Assert.False(savedata.soundEffectsEnabled);
		Assert.True(savedata.musicEnabled && savedata.alreadySeenTutorial);
		Assert.Equal(3, savedata.stats.matchPlayedCount);
		// The session's button count follows the saved preference of 2.
		Assert.Equal(2, Run.find<GameSessionConfiguration>("GameSessionConfiguration").buttonCount);
	}

	[Fact]
	public void sessionIsSinglePlayerClampsItsCountsAndGamePicksTheLayout()
	{
		PlayerPrefs.DeleteAll();
		Run.boot();
		GameSessionConfiguration session = Run.find<GameSessionConfiguration>("GameSessionConfiguration");
		Assert.Equal(1, session.playerCount);
		// Player and button counts are clamped to 1..2: 0 becomes 1, 3 becomes 2, 5 becomes 2, and
		// -1 becomes 1.
		session.playerCount = 0;
		session.buttonCount = 3;
		Assert.Equal(1, session.playerCount);
		Assert.Equal(2, session.buttonCount);
		session.playerCount = 5;
		session.buttonCount = -1;
		Assert.Equal(2, session.playerCount);
		Assert.Equal(1, session.buttonCount);

		// Each of the four player and button combinations selects its own layout.
		Assert.Equal(Controls.Layout.onePlayerOneButtonRight, Run.match(1, 1).controls.layout);
		Assert.Equal(Controls.Layout.onePlayerTwoButtonsRight, Run.match(1, 2).controls.layout);
		Assert.Equal(Controls.Layout.twoPlayersOneButton, Run.match(2, 1).controls.layout);
		Assert.Equal(Controls.Layout.twoPlayersTwoButtons, Run.match(2, 2).controls.layout);
	}

	[Fact]
	public void profilesStartWithTheDefaultNeverRepeatKeepTheDemoOnesAndFailWhenNoneIsLeft()
	{
		Run.boot();
		ProfileSetup setup = Run.find<ProfileSetup>("ProfileSetup");
		string last = setup.getDefaultProfile().name;
		Assert.Equal("earth", last);
		// Over 100 draws, no profile is ever returned twice in a row.
		for (int i = 0; i < 100; ++i)
		{
			string next = setup.getRandomProfile().name;
			Assert.NotEqual(last, next);
			last = next;
		}

		Run.boot(true);
		// Demo mode keeps only the earth and street profiles.
		Assert.Equal(new[] { "earth", "street" }, Array.ConvertAll(Run.find<ProfileSetup>("ProfileSetup").profiles, p => p.name));

		GameObject empty = new GameObject();
		// The object is inactive while its list is set, so the check runs on activation; a single
		// profile makes activation throw.
		empty.SetActive(false);
		empty.AddComponent<ProfileSetup>().profiles = new[] { new ProfileSetup.Profile() };
		Assert.Equal("Not enough profiles", Assert.Throws<Exception>(() => empty.SetActive(true)).Message);
	}

	[Fact]
	public void teamsNeverRepeatKeepTheDemoOnesAndFailWhenNoneIsLeft()
	{
		Run.boot();
		TeamConfig config = Run.find<TeamConfig>("TeamConfig");
		// The first draw is compared with null, so any team passes.
		string last = null;
		for (int i = 0; i < 100; ++i)
		{
			string next = config.getRandomTeam().name;
			Assert.NotEqual(last, next);
			last = next;
		}

		Run.boot(true);
		// Demo mode keeps only the red and blue teams.
		Assert.Equal(new[] { "red", "blue" }, Array.ConvertAll(Run.find<TeamConfig>("TeamConfig").teams, t => t.name));

		GameObject empty = new GameObject();
		empty.SetActive(false);
		empty.AddComponent<TeamConfig>().teams = new[] { new TeamConfig.Team() };
		// As with profiles, a single team makes activation throw "Not enough teams".
		Assert.Equal("Not enough teams", Assert.Throws<Exception>(() => empty.SetActive(true)).Message);
	}
}
