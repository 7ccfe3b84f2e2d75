/*
 * Checks the match's controls, on-screen layout, end screen, HUD texts and sounds through the
 * engine stubs. Each test starts from Run.match, which clears saved preferences and boots straight
 * into a match with the chosen player and button counts. It then feeds keys and touches through
 * Input, advances time with Run.seconds or single Application.step calls, and reads back Controls,
 * Transform, SpriteRenderer and AudioSource state. Engine state is static, so each test depends on
 * Run rebooting it rather than on anything an earlier test left.
 */
using UnityEngine;
using Xunit;

public class InterfaceTests
{
	[Fact]
	public void keysTouchesAndForcedPressesDriveTheActiveGroupsButtons()
	{
		Controls controls = Run.match(2, 2).controls;
		Input.setKey(KeyCode.W, true);		// player 1, button 1
		Run.seconds(2 * Run.frame);
		Assert.True(controls.isButtonPressed(1, 1) && controls.isButtonJustPressed(1, 1));
		Assert.False(controls.isButtonPressed(1, 2) || controls.isButtonPressed(2, 1));
		// Run.seconds rounds 0.5 / (1/60) to 30 steps of one frame each.
		Run.seconds(0.5f);
		Assert.False(controls.isButtonJustPressed(1, 1));
		Assert.Equal(0.5f, controls.getButtonPressedTime(1, 1), 0.001f);
		Assert.Equal(1, controls.getButtonForce(1, 1));
		Input.setKey(KeyCode.W, false);
		Run.seconds(2 * Run.frame);
		Assert.True(controls.isButtonJustReleased(1, 1));
		Assert.Equal(0, controls.getButtonPressedTime(1, 1) + controls.getButtonForce(1, 1));
		// One more frame clears the just-released flag, so it is true for a single frame only.
		Application.step(Run.frame);
		Assert.False(controls.isButtonJustReleased(1, 1));

		// With a 1280 by 720 screen, x 1120 is 0.875 of the width and y 360 is half the height.
		Input.setTouch(new Vector2(1120, 360));	// the right-most quarter: player 2, button 2
		Application.step(Run.frame);
		Assert.True(controls.isButtonPressed(2, 2));
		Input.setTouch(null);
		Application.step(Run.frame);
		Assert.True(controls.isButtonJustReleased(2, 2));

		// Forced presses and releases are read back with no frame step in between, so they take
		// effect immediately.
		controls.forcePress(2, 1);
		Assert.True(controls.isButtonPressed(2, 1));
		controls.forceRelease(2, 1);
		Assert.False(controls.isButtonPressed(2, 1));

		controls.setLayout(Controls.Layout.twoPlayersOneButton);
		// After setLayout, exactly one of the four layout groups is active.
		Assert.Single(System.Array.FindAll(new[] { controls.onePlayerOneButtonRightGroup, controls.onePlayerTwoButtonsRightGroup, controls.twoPlayersOneButtonGroup, controls.twoPlayersTwoButtonsGroup }, g => g.activeSelf));
		// x 320 is 0.25 of the 1280-pixel width.
		Input.setTouch(new Vector2(320, 360));	// the left half: both of player 1's buttons
		Application.step(Run.frame);
		Assert.True(controls.isButtonPressed(1, 1) && controls.isButtonPressed(1, 2));
		// Releasing the forced button 1 leaves button 2, which is still held by the touch.
		controls.forceRelease(1, 1);
		Assert.True(controls.isButtonPressed(1, 2));
	}

	[Fact]
	public void uiElementsArePlacedByFractionsAlignedShrunkAndDepthSorted()
	{
		Run.match(2, 2);
		Camera view = Camera.main;
		Transform button = GameObject.Find("Button 2.2").transform;	// at (0.875, 0.5) of the screen
		// The stub camera gives z as the point's z minus the camera's z, so the button sits 20
		// units in front of the camera.
		Assert.Equal(new Vector3(1120, 360, 20), view.WorldToScreenPoint(button.position));

		GameObject banner = new GameObject("Banner");
		// The object stays inactive while its sprite and UIElement fields are set, then is
		// activated so the element starts fully configured.
		banner.SetActive(false);
		banner.AddComponent<SpriteRenderer>().sprite = Levels.sprite("banner", 2000, 100);	// 1440 px wide
		banner.GetComponent<SpriteRenderer>().sortingOrder = 100;
		UIElement element = banner.AddComponent<UIElement>();
		element.position = new Vector2(0, 1);
		element.horizontalAlign = UIElement.HorizontalAlign.Left;
		element.verticalAlign = UIElement.VerticalAlign.Top;
		element.maxHorizontalSize = 0.5f;
		banner.SetActive(true);
		Application.step(Run.frame);
		Application.step(Run.frame);

		// maxHorizontalSize 0.5 caps the width at 640 of 1280 pixels, so the 1440-pixel sprite is
		// scaled by 640/1440, about 0.444.
		Assert.Equal(640f / 1440, banner.transform.localScale.x, 0.001f);
		// The scale keeps the 2000:100 aspect ratio, so the 640-pixel width gives a height of 640
		// × 100 / 2000 = 32.
		Assert.Equal(new Vector2(640, 32), element.getPixelSize());
		// Moving from the centre by half the size, (-320, +16), reaches the top-left corner, which
		// for position (0, 1) with left and top alignment must be (0, 720).
		Vector3 topLeft = view.WorldToScreenPoint(banner.transform.position) + new Vector3(-320, 16, 0);
		Assert.Equal(0, topLeft.x, 0.01f);
		Assert.Equal(720, topLeft.y, 0.01f);
		Assert.Equal(9, banner.transform.position.z);
	}

	[Fact]
	public void endScreenButtonClicksOnTouchAndLeavesForLevelTwoAtNormalTime()
	{
		Game game = Run.match(2, 2);
		// With maxScore 1, the left team's goal at x 8 ends the match, and after 2.1 s time runs
		// at 0.1.
		game.maxScore = 1;
		Run.ball(8, 0);
		Run.seconds(2.1f);
		Assert.Equal(0.1f, Time.timeScale);

		AudioSource.played.Clear();
		// y 216 is 0.3 of the 720-pixel height.
		Input.setTouch(new Vector2(640, 216));	// the button, at (0.5, 0.3) of the screen
		Application.step(Run.frame);
		// The clip list was cleared just before the touch, so the first entry is the click the
		// touch caused.
		Assert.Equal("click", AudioSource.played[0].name);
		Input.setTouch(null);
		Application.step(Run.frame);
		// Normal time comes back on release of the touch, not on the press.
		Assert.Equal(1, Time.timeScale);
		Run.seconds(0.1f);
		// Level 1 comes after 0.1 s, and level 2, holding a new Game, comes 0.2 s later.
		Assert.Equal(1, Application.loadedLevel);
		Run.seconds(0.2f);
		Assert.Equal(2, Application.loadedLevel);
		Assert.NotSame(game, Run.find<Game>("Game"));
		// The new match starts from a score of 0.
		Assert.Equal(0, Run.find<Game>("Game").leftScore.getScore());
		// AutoFade is present right after level 2 loads and gone 0.2 s later.
		Assert.True(GameObject.Find("AutoFade"));
		Run.seconds(0.2f);
		Assert.False(GameObject.Find("AutoFade"));
	}

	[Fact]
	public void hudTextsFadeAndGrowInRealTimeAndScoresShowTheirDigit()
	{
		Game game = Run.match(2, 2);
		SpriteRenderer goalText = game.goalTextAlpha.GetComponent<SpriteRenderer>();
		// The goal text starts fully transparent.
		Assert.Equal(0, goalText.color.a);
		Assert.Equal("earth", Run.find<SpriteRenderer>("Profile Icon").sprite.name);
		Assert.Equal(Run.team(true)[0].body.GetComponent<SpriteRenderer>().sprite.name, Run.find<SpriteRenderer>("Left Team Name").sprite.name + " body");

		Run.ball(8, 0);
		Assert.Equal(0.2f, Time.timeScale);
		// Round((0.1 - 1/60) × 60) is 5 frames, and halfway through the fade both alpha and scale
		// read 0.5 even though time runs at 0.2.
		Run.seconds(0.1f - Run.frame);
		Assert.Equal(0.5f, goalText.color.a, 0.01f);
		Assert.Equal(0.5f, game.goalTextScale.transform.localScale.x, 0.01f);
		Run.seconds(0.1f);
		Assert.Equal(1, goalText.color.a);
		Assert.Equal(1, game.goalTextScale.transform.localScale.x);

		// The score sprite is named after its digit; two decrements from 1 stop at 0.
		Assert.Equal("1", game.leftScore.GetComponent<SpriteRenderer>().sprite.name);
		game.leftScore.decrementScore();
		game.leftScore.decrementScore();
		Assert.Equal(0, game.leftScore.getScore());
		Assert.Equal("0", game.leftScore.GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void soundsPlayInTheirSlotAndMusicLoopsOnlyWhileTheirSettingsAreOn()
	{
		Run.match(2, 2);
		Run.ball(8, 0);
		AudioSource ui = Run.find<AudioSource>("Sound slot ui");
		Assert.True(ui.isPlaying);
		Assert.Equal("goal", ui.clip.name);
		// The goal sound plays in the ui slot at volume 0.15.
		Assert.Equal(0.15f, ui.volume);
		AudioSource music = Run.find<AudioSource>("MusicController");
		int played = AudioSource.played.Count;
		Run.find<MusicController>("MusicController").setBackgroundMusic(music.clip);
		// Setting the clip that is already playing adds nothing to AudioSource.played.
		Assert.Equal(played, AudioSource.played.Count);	// not restarted

		Savedata savedata = Run.find<Savedata>("Savedata");
		savedata.soundEffectsEnabled = false;
		savedata.musicEnabled = false;
		// 3.1 s lets the slowed goal pause pass before the next goal.
		Run.seconds(3.1f);
		Run.ball(-8, 0);
		// With sound effects off, the second goal leaves the slot's clip and the played count
		// unchanged.
		Assert.Equal("goal", ui.clip.name);
		Assert.Equal(played, AudioSource.played.Count);

		// Run.boot keeps PlayerPrefs, so the disabled music setting carries into the new boot and
		// music does not start.
		Run.boot();
		Assert.False(Run.find<AudioSource>("MusicController").isPlaying);
	}
}
