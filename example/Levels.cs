// The example host's levels, built in code in place of the engine's scenes (which are not part of
// this project). Sprites and sounds are blank placeholders with names.
using UnityEngine;
using Profile = ProfileSetup.Profile;

public static class Levels
{
	// The screen's world width at 1280x720 with the camera's orthographic size of 5, in sprite pixels.
	private const int screenPixels_ = 1778;

	/// <summary>
	/// The lambda captures the command-line demo flag for level 0, while the match builder takes no
	/// argument; levels 1 and 2 both build a fresh match.
	/// </summary>
	public static void install(bool demoMode)
	{
		Application.levels[0] = () => boot_(demoMode);
		Application.levels[1] = match_;
		// The end screen's button leads to level 2; the menus are not part of this project, so it
		// is a new match.
		Application.levels[2] = match_;
	}

	/// <summary>
	/// Makes a blank sprite of width by height pixels with its pivot at the centre. Its name is
	/// what the status line prints for it, so callers name it after what it stands for.
	/// </summary>
	public static Sprite sprite(string name, int width = 100, int height = 100)
	{
		Sprite blank = Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
		blank.name = name;
		return blank;
	}



	/*
	*	Level 0: the immortal objects
	*/
	private static void boot_(bool demoMode)
	{
		GeneralGameScript general = new GameObject("GeneralGameScript") { tag = "General Game Script" }.AddComponent<GeneralGameScript>();
		general.demoMode = demoMode;
		general.backgroundMusic = new AudioClip { name = "music" };

		// One Savedata instance is handed to the session configuration and both audio controllers,
		// so they all read the same settings, such as musicEnabled and soundEffectsEnabled.
		Savedata savedata = new GameObject("Savedata").AddComponent<Savedata>();
		new GameObject("GameSessionConfiguration") { tag = "Game Session Configuration" }.AddComponent<GameSessionConfiguration>().savedata = savedata;

		new GameObject("ProfileSetup") { tag = "Profile Setup" }.AddComponent<ProfileSetup>().profiles = new[] {
			profile_("earth", Profile.Ball.football, Profile.Planet.Earth, Profile.Movement.normal, true),
			profile_("street", Profile.Ball.football, Profile.Planet.Earth, Profile.Movement.acrobatic, true),
			profile_("beach", Profile.Ball.beachball, Profile.Planet.Earth, Profile.Movement.normal, false),
			profile_("squash", Profile.Ball.tennis, Profile.Planet.Earth, Profile.Movement.normal, false),
			profile_("ice", Profile.Ball.steel, Profile.Planet.Ice, Profile.Movement.normal, false),
			profile_("moon", Profile.Ball.football, Profile.Planet.Moon, Profile.Movement.acrobatic, false),
		};

		new GameObject("TeamConfig") { tag = "Team Config" }.AddComponent<TeamConfig>().teams = new[] {
			team_("red", true), team_("blue", true), team_("green", false),
		};

		new GameObject("SoundController").AddComponent<SoundController>().savedata = savedata;
		new GameObject("MusicController").AddComponent<MusicController>().savedata = savedata;
	}

	private static Profile profile_(string name, Profile.Ball ball, Profile.Planet planet, Profile.Movement movement, bool availableInDemo)
	{
		// The icon is named after the profile, so once ProfileIconEffect.setIcon shows it, the
		// status line reads e.g. icon=moon.
		return new Profile { name = name, icon = sprite(name), ball = ball, planet = planet, movement = movement, availableInDemo = availableInDemo };
	}

	private static TeamConfig.Team team_(string name, bool availableInDemo)
	{
		// The logo is named after the team, e.g. 'red', which TeamName.setTeam shows and the
		// status line prints as teams=red-blue. Each hand and foot call makes its own sprite even
		// where the two names match.
		return new TeamConfig.Team {
			name = name, logo = sprite(name), heads = new[] { sprite(name + " head 1"), sprite(name + " head 2") },
			body = sprite(name + " body"), leftHand = sprite(name + " hand"), rightHand = sprite(name + " hand"),
			leftFoot = sprite(name + " foot"), rightFoot = sprite(name + " foot"), availableInDemo = availableInDemo
		};
	}



	/*
	*	Levels 1 and 2: the match
	*/
	private static void match_()
	{
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);

		Game game = new GameObject("Game").AddComponent<Game>();
		game.profileIcon = sprited_("Profile Icon", null).AddComponent<ProfileIconEffect>();
		game.leftTeamName = sprited_("Left Team Name", null).AddComponent<TeamName>();
		game.rightTeamName = sprited_("Right Team Name", null).AddComponent<TeamName>();
		game.leftScore = score_("Left Score");
		game.rightScore = score_("Right Score");

		game.outTextAlpha = sprited_("Out Text", sprite("out")).AddComponent<AlphaSprite>();
		GameObject goalText = sprited_("Goal Text", sprite("goal"));
		game.goalTextAlpha = goalText.AddComponent<AlphaSprite>();
		game.goalTextScale = goalText.AddComponent<ScaleSprite>();
		game.deathTextAlpha = sprited_("Death Text", sprite("death")).AddComponent<AlphaSprite>();
		game.leftWinsAlpha = sprited_("Left Wins Text", sprite("left wins")).AddComponent<AlphaSprite>();
		game.rightWinsAlpha = sprited_("Right Wins Text", sprite("right wins")).AddComponent<AlphaSprite>();
		// Only the win texts start transparent here. Status counts a text as shown while its alpha
		// is above 0, and AlphaSprite fades from whatever colour the renderer holds.
		foreach (SpriteRenderer text in new[] { game.leftWinsAlpha.GetComponent<SpriteRenderer>(), game.rightWinsAlpha.GetComponent<SpriteRenderer>() })
			text.color = new Color(1, 1, 1, 0);

		// Ball.setType sets the mass on this Rigidbody2D and indexes these sprites by
		// Profile.Ball, so they must stay in the order football, tennis, beachball, steel.
		game.ball = sprited_("Ball", sprite("football"));
		game.ball.AddComponent<Rigidbody2D>();
		game.ball.AddComponent<BoxCollider2D>();
		game.ball.AddComponent<Ball>().sprites = new[] { sprite("football"), sprite("tennis"), sprite("beachball"), sprite("steel") };
		game.ballSpawnPosition = new Vector2(0, 3);

		game.playerTemplate = player_();
		game.controls = controls_();

		game.stadiumEarth = new GameObject("Stadium Earth");
		game.stadiumStreet = new GameObject("Stadium Street");
		game.stadiumBeach = new GameObject("Stadium Beach");
		game.stadiumSquash = new GameObject("Stadium Squash");
		game.stadiumIce = new GameObject("Stadium Ice");
		game.stadiumMoon = new GameObject("Stadium Moon");

		// At Sprite.Create's default of 100 pixels a unit this is 17.78 by 10 world units, the
		// whole view of a size-5 orthographic camera: 2 × 5 = 10 high and 10 × 1280/720 = 17.78
		// wide.
		game.endGame = sprited_("End Game", sprite("end screen", screenPixels_, 1000));
		// As a child of the end screen, the back button is shown and hidden with it; sortingOrder
		// 10 draws it above the end screen's default order of 0.
		GameObject back = sprited_("Go Back Button", sprite("go back", 400, 150), game.endGame);
		back.GetComponent<SpriteRenderer>().sortingOrder = 10;
		EndGameGoBackButton backButton = back.AddComponent<EndGameGoBackButton>();
		backButton.position = new Vector2(0.5f, 0.3f);
		backButton.activationKey = KeyCode.Return;
		backButton.clickSound = new AudioClip { name = "click" };

		game.goalSound = new AudioClip { name = "goal" };
		game.outSound = new AudioClip { name = "out" };
		game.winSound = new AudioClip { name = "win" };
		game.deathSound = new AudioClip { name = "death" };
	}

	/// <summary>
	/// The parent goes through Unity's object truth test, so a null or destroyed parent leaves the
	/// new object at the root; a null sprite leaves the renderer empty.
	/// </summary>
	private static GameObject sprited_(string name, Sprite sprite, GameObject parent = null)
	{
		GameObject sprited = new GameObject(name);
		sprited.AddComponent<SpriteRenderer>().sprite = sprite;
		sprited.transform.parent = parent ? parent.transform : null;
		return sprited;
	}

	private static Score score_(string name)
	{
		// The digit sprites are named '0' to '9', so with Score showing digits[score] the status
		// line's score field reads the score itself.
		Score score = sprited_(name, null).AddComponent<Score>();
		score.digits = new Sprite[10];
		for (int i = 0; i < score.digits.Length; ++i)
			score.digits[i] = sprite(i.ToString());
		return score;
	}



	/*
	*	The player template, which Game clones for each player
	*/
	private static GameObject player_()
	{
		// Program's status finds the children Body, Main Leg and Secondary Leg by name and reads
		// the body's Rigidbody2D, so those names and that component must stay.
		GameObject root = new GameObject("Player");
		Player player = root.AddComponent<Player>();
		root.AddComponent<PlayerAI>();

		player.head = part_("Head", root, 0, 0.9f);
		player.body = part_("Body", root, 0, 0);
		player.body.AddComponent<Rigidbody2D>().mass = 50;
		player.leftHand = part_("Left Hand", root, -0.4f, 0.1f);
		player.rightHand = part_("Right Hand", root, 0.4f, 0.1f);
		player.leftFoot = part_("Left Foot", root, -0.2f, -1.1f);
		player.rightFoot = part_("Right Foot", root, 0.2f, -1.1f);
		player.spaceSuitHelmetAccessory = part_("Helmet", root, 0, 0.9f);

		GameObject mainLeg = part_("Main Leg", root, 0.1f, -0.6f);
		player.mainLegHinge = mainLeg.AddComponent<LegHinge>();
		GameObject secondaryLeg = part_("Secondary Leg", root, -0.1f, -0.6f);
		player.secondaryLegHinge = secondaryLeg.AddComponent<LegHinge>();

		player.headCollider = collidable_(player.head);
		player.bodyCollider = collidable_(player.body);
		player.mainLegCollider = collidable_(mainLeg);
		player.secondaryLegCollider = collidable_(secondaryLeg);
		player.legBallCollider = collidable_(part_("Leg Ball", root, 0, -0.9f));

		root.SetActive(false);
		return root;
	}

	private static GameObject part_(string name, GameObject root, float x, float y)
	{
		// Each part is a 40 by 60 pixel sprite placed in the root's local space, so moving the
		// root moves the whole player.
		GameObject part = sprited_(name, sprite(name, 40, 60), root);
		part.transform.localPosition = new Vector3(x, y, 0);
		return part;
	}

	private static Collidable collidable_(GameObject part)
	{
		// The collider must come first, because Collidable.Awake caches GetComponent<Collider2D>()
		// as soon as Collidable is added.
		part.AddComponent<BoxCollider2D>();
		return part.AddComponent<Collidable>();
	}



	/*
	*	The four button groups, with their screen-half and screen-quarter buttons
	*/
	private static Controls controls_()
	{
		Controls controls = new GameObject("Controls").AddComponent<Controls>();
		// Player 1 is the left side and player 2 the right, as status reads them; 'both' lets one
		// on-screen button press a player's buttons 1 and 2 together.
		int[] both = { 1, 2 };

		// With one player, only player 2 has on-screen buttons: either one right-half button
		// pressing both, or a left half for button 1 and a right half for button 2.
		controls.onePlayerOneButtonRightGroup = group_(controls, "One Player One Button Right");
		button_(controls.onePlayerOneButtonRightGroup, 2, both, 0.75f, 2, KeyCode.UpArrow);

		controls.onePlayerTwoButtonsRightGroup = group_(controls, "One Player Two Buttons Right");
		button_(controls.onePlayerTwoButtonsRightGroup, 2, new[] { 1 }, 0.25f, 2, KeyCode.UpArrow);
		button_(controls.onePlayerTwoButtonsRightGroup, 2, new[] { 2 }, 0.75f, 2, KeyCode.DownArrow);

		controls.twoPlayersOneButtonGroup = group_(controls, "Two Players One Button");
		button_(controls.twoPlayersOneButtonGroup, 1, both, 0.25f, 2, KeyCode.W);
		button_(controls.twoPlayersOneButtonGroup, 2, both, 0.75f, 2, KeyCode.UpArrow);

		// Mirrored: button 1 is the outer player's on the left and the inner player's on the right.
		controls.twoPlayersTwoButtonsGroup = group_(controls, "Two Players Two Buttons");
		// Quarter buttons are screenPixels_ / 4 = 444 pixels wide, with x at 1/8, 3/8, 5/8 and
		// 7/8, so the four lie side by side across the screen.
		button_(controls.twoPlayersTwoButtonsGroup, 1, new[] { 1 }, 0.125f, 4, KeyCode.W);
		button_(controls.twoPlayersTwoButtonsGroup, 1, new[] { 2 }, 0.375f, 4, KeyCode.S);
		button_(controls.twoPlayersTwoButtonsGroup, 2, new[] { 1 }, 0.625f, 4, KeyCode.UpArrow);
		button_(controls.twoPlayersTwoButtonsGroup, 2, new[] { 2 }, 0.875f, 4, KeyCode.DownArrow);

		return controls;
	}

	private static GameObject group_(Controls controls, string name)
	{
		GameObject group = new GameObject(name);
		// ControlButton reaches its group through transform.parent, so every button must be a
		// direct child of a group object that holds the ControlButtonGroup.
		group.transform.parent = controls.transform;
		group.AddComponent<ControlButtonGroup>();
		return group;
	}

	private static void button_(GameObject group, int player, int[] buttons, float x, int screenParts, KeyCode key)
	{
		// For example, player 2 with buttons {1, 2} is named 'Button 2.1+2'. The width uses
		// integer division, 1778 / 2 = 889 for a half, and 1000 pixels is the full screen height.
		GameObject o = sprited_("Button " + player + "." + string.Join("+", buttons), sprite("button", screenPixels_ / screenParts, 1000), group);
		ControlButton button = o.AddComponent<ControlButton>();
		button.player = player;
		button.buttons = buttons;
		button.position = new Vector2(x, 0.5f);
		button.activationKey = key;
	}
}
