/*
 * Covers match rules and player physics: scoring, ball respawn, score loss when a team is
 * destroyed, winning, per-profile stadium settings, jumping, turning back upright, and the
 * single-player AI. Each test boots through Run.match or Run.boot. It then moves the ball with
 * Run.ball and fakes ground contact with Run.contact, which sends the collision enter or exit
 * messages to a player's head and body. Players are taken from Run.team, which orders each team
 * from the middle outward.
 */
using UnityEngine;
using Xunit;

public class MatchTests
{
	[Fact]
	public void goalsOutsDeathsRespawnsAndTheWinnerFollowTheBall()
	{
		Game game = Run.match(2, 2);
		Score left = game.leftScore, right = game.rightScore;
		GameObject ball = game.ball;

		Run.ball(8, 0);		// behind the right goal line, below the crossbar
		Assert.Equal(1, left.getScore());
		// A goal slows time to 0.2.
		Assert.Equal(0.2f, Time.timeScale);
		Run.seconds(2.9f);
		// For 2.9 s the ball stays where it was put; by 3.1 s it is back in play.
		Assert.Equal(8, ball.transform.position.x);
		Run.seconds(0.2f);
		// The ball crossed the right goal line, and it returns at x 0.9 on that side.
		Assert.Equal(new Vector3(0.9f, 3, 0), ball.transform.position);
		Assert.Equal(1, Time.timeScale);

		Run.ball(-8, 5);	// behind the left goal line, above the crossbar
		Assert.Equal(0, right.getScore());
		Run.seconds(3.1f);
		// Crossing the left line returns the ball at x -0.9, even though no goal was scored.
		Assert.Equal(-0.9f, ball.transform.position.x);

		foreach (Player player in Run.team(true))
			Object.Destroy(player);
		// Destroying the whole left team cuts its score from 1 to 0 within a frame.
		Application.step(Run.frame);
		Assert.Equal(0, left.getScore());
		Run.seconds(3.1f);
		foreach (Player player in Run.team(false))
			Object.Destroy(player);
		Application.step(Run.frame);
		// The right score is already 0 and does not go below it.
		Assert.Equal(0, right.getScore());	// never below 0

		Run.seconds(3.1f);
		game.maxScore = 1;
		Run.ball(-8, 0);
		Assert.Equal(1, right.getScore());
		// A winning goal slows time to 0.1, instead of the 0.2 used for a normal goal.
		Assert.Equal(0.1f, Time.timeScale);
		Run.seconds(1.9f);
		Assert.Equal(1, game.rightWinsAlpha.GetComponent<SpriteRenderer>().color.a);
		Assert.Equal(0, game.leftWinsAlpha.GetComponent<SpriteRenderer>().color.a);
		// The win text is fully shown after 1.9 s, but the end screen only appears after 2.1 s.
		Assert.False(game.endGame.activeSelf);
		Run.seconds(0.2f);
		Assert.True(game.endGame.activeSelf);
	}

	[Fact]
	public void eachProfileSetsItsStadiumGravityBallMovementAndHelmet()
	{
		Run.boot();
		ProfileSetup setup = Run.find<ProfileSetup>("ProfileSetup");
		ProfileSetup.Profile[] profiles = setup.profiles;
		string[] stadiums = { "Earth", "Street", "Beach", "Squash", "Ice", "Moon" };	// the example's profiles, in order
		for (int i = 0; i < profiles.Length; ++i)
		{
			// Replacing the list with one profile forces that profile to be chosen when level 2
			// loads.
			setup.profiles = new[] { profiles[i] };
			Application.LoadLevel(2);
			Run.seconds(2 * Run.frame);
			Game game = Run.find<Game>("Game");
			foreach (string stadium in stadiums)
				Assert.Equal(stadium == stadiums[i], (bool)GameObject.Find("Stadium " + stadium));

			bool moon = ProfileSetup.Profile.Planet.Moon == profiles[i].planet;
			// Gravity is -5.5 on the Moon and -9.81 everywhere else.
			Assert.Equal(moon ? -5.5f : -9.81f, Physics2D.gravity.y);
			Assert.Equal(profiles[i].ball.ToString(), game.ball.GetComponent<SpriteRenderer>().sprite.name);
			// The ball's mass is taken from masses, indexed by the profile's ball value.
			Assert.Equal(game.ball.GetComponent<Ball>().masses[(int)profiles[i].ball], game.ball.rigidbody2D.mass);
			Assert.Equal(profiles[i].name, Run.find<SpriteRenderer>("Profile Icon").sprite.name);
			foreach (Player player in Object.FindObjectsOfType<Player>())
			{
				Assert.Equal(moon, player.spaceSuitHelmetAccessory.activeSelf);
				// actionForce is 450000 for acrobatic movement and 380000 otherwise.
				Assert.Equal(ProfileSetup.Profile.Movement.acrobatic == profiles[i].movement ? 450000 : 380000, player.actionForce);
			}
		}
	}

	[Fact]
	public void playerJumpsOnlyWhileTouchingForAtMostTheMaxJumpTimeWeakerWhenLeaning()
	{
		Game game = Run.match(2, 2);
		Player player = Run.team(false)[0];	// (2, 1), UpArrow
		Rigidbody2D body = player.body.rigidbody2D;
		Transform mainLeg = player.mainLegHinge.transform;
		// The sign of localScale.x shows which way a body faces.
		Assert.True(player.body.transform.localScale.x > 0 && Run.team(true)[0].body.transform.localScale.x < 0);	// facing each other

		Input.setKey(KeyCode.UpArrow, true);
		Run.seconds(0.1f);
		// Holding the button without contact adds no velocity.
		Assert.Equal(Vector2.zero, body.velocity);	// in the air
		Assert.True(mainLeg.localEulerAngles.z > 0 && player.secondaryLegHinge.transform.localEulerAngles.z > 180);
		Assert.True(player.mainLegCollider.isCollisionEnabled() && !player.legBallCollider.isCollisionEnabled());
		Input.setKey(KeyCode.UpArrow, false);
		Run.seconds(2 * Run.frame);
		Assert.True(mainLeg.localEulerAngles.z > 0 && player.mainLegCollider.isCollisionEnabled());	// swinging back
		Run.seconds(0.5f);
		Assert.Equal(0, mainLeg.localEulerAngles.z);
		Assert.True(!player.mainLegCollider.isCollisionEnabled() && player.legBallCollider.isCollisionEnabled());

		// Pressed in the air, then leaning and touching: thrust until 0.2 s after the press.
		float[] speeds = new float[3];
		for (int i = 0; i < speeds.Length; ++i)
		{
			if (2 == i)
				player.setAcrobatics(true);
			body.velocity = Vector2.zero;
			Input.setKey(KeyCode.UpArrow, true);
			Run.seconds(2 * Run.frame);
			body.MoveRotation(1 == i ? 80 : 0);
			Run.contact(player, true);
			Run.seconds(0.5f);
			speeds[i] = (float)System.Math.Sqrt(body.velocity.x * body.velocity.x + body.velocity.y * body.velocity.y);
			Input.setKey(KeyCode.UpArrow, false);
			Run.contact(player, false);
			Run.seconds(0.1f);
		}
		// 380000 × (1/60)² / 50 is about 2.11 per frame.
		float frameSpeed = 380000 * Run.frame * Run.frame / 50;
		// 0.2 s is 12 frames, so 10.5 to 12.5 of these gains shows the thrust stopped long before
		// the 30 frames of the 0.5 s run.
		Assert.InRange(speeds[0], 10.5f * frameSpeed, 12.5f * frameSpeed);	// 0.2 s of frames, not 0.5 s
		// Leaning 80 degrees scales the speed by (10/20 + 0.2) / 1.2 ≈ 0.583.
		Assert.Equal(speeds[0] * (10f / 20 + 0.2f) / 1.2f, speeds[1], 0.01f);
		// Acrobatics scale the speed by 450/380 ≈ 1.18, the same ratio as the two action forces.
		Assert.Equal(speeds[0] * 450 / 380, speeds[2], 0.01f);
	}

	[Fact]
	public void aTouchingRelaxedPlayerTurnsBack()
	{
		Run.match(2, 2);
		Player player = Run.team(true)[0];
		player.body.rigidbody2D.MoveRotation(30);
		Run.seconds(0.1f);
		// Without contact, the rotation set by MoveRotation stays at 30.
		Assert.Equal(30, player.body.rigidbody2D.rotation);
		Run.contact(player, true);
		Run.seconds(0.1f);
		// After 0.1 s of contact, the rotation has come back to between -21 and 20.
		Assert.InRange(player.body.rigidbody2D.rotation, -21, 20);
	}

	[Fact]
	public void aiPressesWithTheBallNearAndItsPlayerTouchingOnlyInSinglePlayer()
	{
		Game game = Run.match(1, 1);
		Player near = Run.team(true)[0], far = Run.team(true)[1];	// at x = -2 and -5.5: buttons (1, 2) and (1, 1)
		foreach (Player player in Run.team(true))
			Run.contact(player, true);
		Run.ball(-2, 0);
		Application.step(Run.frame);
		// The ball at x -2 is near the first player only, so only button (1, 2) is pressed.
		Assert.True(game.controls.isButtonPressed(1, 2));
		Assert.False(game.controls.isButtonPressed(1, 1));	// out of reach

		Run.ball(5, 0);
		// With the ball at x 5, the press stops.
		Assert.False(game.controls.isButtonPressed(1, 2));

		Run.ball(-2, 0);
		Application.step(Run.frame);
		Run.contact(near, false);
		Run.seconds(0.1f);
		// After contact ends, the button is still held during the jump, and it is released 0.2 s
		// later while the player is in the air.
		Assert.True(game.controls.isButtonPressed(1, 2));	// jumping
		Run.seconds(0.2f);
		Assert.False(game.controls.isButtonPressed(1, 2));	// in the air

		game = Run.match(2, 1);
		foreach (Player player in Object.FindObjectsOfType<Player>())
			Run.contact(player, true);
		Run.ball(-2, 0);
		Application.step(Run.frame);
		// With two players, the AI presses neither of player 1's buttons.
		Assert.False(game.controls.isButtonPressed(1, 1) || game.controls.isButtonPressed(1, 2));
	}
}
