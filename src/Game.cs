using UnityEngine;



public class Game : MonoBehaviour
{

	/*
	*	State management
	*/
	private GameSessionConfiguration		gameSessionConfig_;		// How many players will this game session have?
	/// <summary>
	/// False only until the first spawn_, which picks the default profile and hides the texts
	/// instantly instead of fading them.
	/// </summary>
	private bool					alreadySpawned = false;		// Tells whether everything is supposed to get 'reset'
	public enum State
	{
		loading,			// When loading the game, showing the splashscreen and all
		game,				// In-game, playing, scoring etc.
		goalScored,			// Right after the ball has entered the goal
		teamDied,			// If a team is dead
		ballOut,			// If the ball goes out of the pitch (a.k.a OUT! You're human!)
		gameEnded			// When the game ends. No more game after this.

	}
	private State				state_;
	/// <summary>
	/// timeSinceNewState_ follows scaled time, which slow motion shrinks; the waits in Update use
	/// the real-time counter so they last in seconds.
	/// </summary>
	private float				timeSinceNewState_;		// Time in seconds since the beginning of current state
	private float				realTimeSinceNewState_;		// Real time, unscaled

	private ProfileSetup			setup;
	private ProfileSetup.Profile		profile;

	// GUI elements
	public ProfileIconEffect		profileIcon;

	public TeamName				leftTeamName;
	public TeamName				rightTeamName;

	public Score				leftScore;
	public Score				rightScore;

	public AlphaSprite			outTextAlpha;
	public AlphaSprite			goalTextAlpha;
	public ScaleSprite			goalTextScale;
	public AlphaSprite			deathTextAlpha;

	public AlphaSprite			leftWinsAlpha;
	public AlphaSprite			rightWinsAlpha;

	// Objects and prefabs in the game
	public GameObject			ball;
	public Vector2				ballSpawnPosition;

	public GameObject			playerTemplate;

	public Controls				controls;

	public GameObject			stadiumEarth;
	public GameObject			stadiumStreet;
	public GameObject			stadiumBeach;
	public GameObject			stadiumSquash;
	public GameObject			stadiumIce;
	public GameObject			stadiumMoon;

	public GameObject			endGame;

	// Sound
	public AudioClip			goalSound;
	public AudioClip			outSound;
	public AudioClip			winSound;
	public AudioClip			deathSound;
	private SoundController			soundController_;

	
	// Game session parameters
	public float				maxScore		= 5;	// The limit the users are playing, in score

	/// <summary>
	/// The ball is judged against the goal line by x and against the crossbar by y; past the line,
	/// a ball below the y limit is a goal and one above it is an out.
	/// </summary>
	public float				leftSideXLimit		= -7;	// The 'x' for the left goal that player gets OUT behind
	public float				leftSideYGoalLimit	= 2;	// The 'y' above which the player does NOT win a point

	public float				rightSideXLimit		= 7;	// The 'x' for the right goal that player gets OUT behind
	public float				rightSideYGoalLimit	= 2;	// The 'y' above which the player does NOT win a point


	private int				playerCount		= 2;	// 1 or 2
	private int				buttonCountPerPlayer	= 2;	// 1 or 2

	public int				playerCountPerTeam	= 2;	// 1 or 2


	// Players
	private GameObject[]			leftPlayers_;		// Left team collection of players belonging to this team
	private GameObject[]			rightPlayers_;		// Right team collection of players belonging to this team
	

	// Internals
	private Side				ballSide_		= Side.none;
	private enum Side
	{
		left, right, none
	}



	/*
	*	loudnesses
	*/
	public float				goalSoundVolume		= 0.15f;
	public float				outSoundVolume		= 0.2f;
	public float				winSoundVolume		= 0.15f;
	public float				deathSoundVolume	= 0.2f;


	/*
	*	Initialization
	*/
	private void Start()
	{
		endGame.SetActive(false);

		// Getting config
		gameSessionConfig_	= GameObject.FindWithTag("Game Session Configuration").GetComponent<GameSessionConfiguration>();
		// These values are already clamped to 1..2, so exactly one of the four layout checks below
		// matches.
		playerCount		= gameSessionConfig_.playerCount;
		buttonCountPerPlayer	= gameSessionConfig_.buttonCount;

		if (1 == playerCount && 1 == buttonCountPerPlayer)	controls.setLayout(Controls.Layout.onePlayerOneButtonRight);
		if (1 == playerCount && 2 == buttonCountPerPlayer)	controls.setLayout(Controls.Layout.onePlayerTwoButtonsRight);
		if (2 == playerCount && 1 == buttonCountPerPlayer)	controls.setLayout(Controls.Layout.twoPlayersOneButton);
		if (2 == playerCount && 2 == buttonCountPerPlayer)	controls.setLayout(Controls.Layout.twoPlayersTwoButtons);


		// Getting object references
		setup = GameObject.FindWithTag("Profile Setup").GetComponent<ProfileSetup>();

		soundController_ = GameObject.Find("SoundController").GetComponent<SoundController>();


		// Let's start
		spawn_();
	}



	/*
	*	Logic, check state and transitions
	*/
	private void Update()
	{
		// Updating timers
		timeSinceNewState_	+= Time.deltaTime;
		realTimeSinceNewState_	+= Time.unscaledDeltaTime;

		// Checking whether the ball went behind one of the goal lines
		if (state_ == State.game)
		{
			// Only checked during State.game, so each crossing scores once; the state
			// change stops repeats until spawn_ resets the ball.
			if (leftSideXLimit > ball.transform.position.x)		// The ball is behind the left player
			{
				if (leftSideYGoalLimit > ball.transform.position.y)		// The ball is below the top limit
				{
					rightScore.incrementScore();

					// Reaching maxScore ends the match straight away instead of showing the goal
					// state.
					if (maxScore <= rightScore.getScore())
					{
						setState(State.gameEnded);
						soundController_.playSound(SoundController.Slot.ui, winSound, Vector3.zero, winSoundVolume);
					}
					else
					{
						setState(State.goalScored);
						// ballSide_ records where the ball left so spawn_ can place it offset
						// toward the side that just conceded.
						ballSide_ = Side.left;
						soundController_.playSound(SoundController.Slot.ui, goalSound, Vector3.zero, goalSoundVolume);
					}
				}
				else
				{
					setState(State.ballOut);
					ballSide_ = Side.left;
					soundController_.playSound(SoundController.Slot.ui, outSound, Vector3.zero, outSoundVolume);
				}
			}
			else if (rightSideXLimit < ball.transform.position.x)	// The ball is behind the right player
			{
				if (rightSideYGoalLimit > ball.transform.position.y)		// The ball is below the top limit
				{
					leftScore.incrementScore();

					if (maxScore <= leftScore.getScore())
					{
						setState(State.gameEnded);
						soundController_.playSound(SoundController.Slot.ui, winSound, Vector3.zero, winSoundVolume);
					}
					else
					{
						setState(State.goalScored);
						ballSide_ = Side.right;
						soundController_.playSound(SoundController.Slot.ui, goalSound, Vector3.zero, goalSoundVolume);
					}
				}
				else
				{
					setState(State.ballOut);
					ballSide_ = Side.right;
					soundController_.playSound(SoundController.Slot.ui, outSound, Vector3.zero, outSoundVolume);
				}
			}
		}


		// Checking for team deads
		if (state_ == State.game)
		{
			// Left team
			bool allLeftDead = true;
			// A player counts as dead once its Player component is gone while its GameObject still
			// exists.
			for (int i = 0; i < leftPlayers_.Length; ++i)
				if (leftPlayers_[i].GetComponent<Player>())
					allLeftDead = false;

			if (allLeftDead)
			{
				// A dead team loses a point, which can bring the score down to whatever floor
				// decrementScore allows.
				leftScore.decrementScore();

				setState(State.teamDied);
				soundController_.playSound(SoundController.Slot.ui, deathSound, Vector3.zero, deathSoundVolume);
			}

			// Right team
			bool allRightDead = true;
			for (int i = 0; i < rightPlayers_.Length; ++i)
				if (rightPlayers_[i].GetComponent<Player>())
					allRightDead = false;

			// If both teams die in the same frame, both lose a point; only the left death plays a
			// sound.
			if (allRightDead)
			{
				rightScore.decrementScore();

				setState(State.teamDied);
			}

		}


		// Waiting for few seconds when changing state, then going back to game
		if (state_ == State.goalScored || state_ == State.ballOut || state_ == State.teamDied)
		{
			// Real time is used because timeScale is 0.2 here; with scaled time the 3-second pause
			// would take about 15 seconds.
			if (3 < realTimeSinceNewState_)		spawn_();
		}


		// Waiting for a few seconds when game ended, then showing endGame screen
		if (state_ == State.gameEnded)
		{
			if (2 < realTimeSinceNewState_)		endGame.SetActive(true);
		}
	}


	/*
	*	State-handling stuff
	*/
	public void setState(State st)
	{
		// Both timers reset here so the waits in Update count from this state change.
		state_			= st;
		timeSinceNewState_	= 0;
		realTimeSinceNewState_	= 0;

		switch (state_)
		{
			case State.game:	// Nothing special in a regular game
				break;

			case State.goalScored:
				goalTextAlpha.setTargetColor(new Color(1, 1, 1, 1), 0.2f);
				goalTextScale.setDirectScale(new Vector3(0.001f, 0.001f, 0.001f));
				goalTextScale.setTargetScale(new Vector3(1f, 1f, 1f), 0.2f);
				Time.timeScale = 0.2f;
				break;

			case State.ballOut:
				outTextAlpha.setTargetColor(new Color(1, 1, 1, 1), 0.2f);
				break;

			case State.teamDied:
				deathTextAlpha.setTargetColor(new Color(1, 1, 1, 1), 0.2f);
				Time.timeScale = 0.2f;
				break;

			case State.gameEnded:
				// The winner is the side that reached maxScore; left is checked first.
				if (maxScore <= leftScore.getScore())
					leftWinsAlpha.setTargetColor(new Color(1, 1, 1), 0.5f);
				else if (maxScore <= rightScore.getScore())
					rightWinsAlpha.setTargetColor(new Color(1, 1, 1), 0.5f);

				Time.timeScale = 0.1f;
				break;
		}
	}



	/*
	*	Spawning new team(s), new game session!
	*/
	private void spawn_()
	{
		// After the first spawn the texts fade out over 0.1 s; on the first spawn they vanish at
		// once.
		if (alreadySpawned) {
			outTextAlpha.setTargetColor(new Color(1, 1, 1, 0), 0.1f);
			goalTextAlpha.setTargetColor(new Color(1, 1, 1, 0), 0.1f);
			goalTextScale.setTargetScale(new Vector3(2, 2, 2), 0.1f);
			deathTextAlpha.setTargetColor(new Color(1, 1, 1, 0), 0.1f);
		} else {
			outTextAlpha.setTargetColor(new Color(1, 1, 1, 0), 0.001f);
			goalTextAlpha.setTargetColor(new Color(1, 1, 1, 0), 0.001f);
			goalTextScale.setDirectScale(new Vector3(0.001f, 0.001f, 0.001f));
			deathTextAlpha.setTargetColor(new Color(1, 1, 1, 0), 0.001f);
		}

		// Ball position
		float dx = 0.9f;	// Ball switching side position correction
		if (Side.none != ballSide_)
		{
			if (Side.left == ballSide_)
				ball.transform.position = new Vector3(ballSpawnPosition.x - dx, ballSpawnPosition.y, 0);
			else // right == ballSide_
				ball.transform.position = new Vector3(ballSpawnPosition.x + dx, ballSpawnPosition.y, 0);
		}
		else
			ball.transform.position = new Vector3(ballSpawnPosition.x, ballSpawnPosition.y, 0);

		ball.transform.rotation	= Quaternion.identity;
		// Clearing both velocities keeps motion from before the goal out of the restart.
		ball.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		ball.GetComponent<Rigidbody2D>().angularVelocity = 0;


		// Let's set up the level
		resetProfile_();

		// The state is set directly rather than through setState, so the timers are not reset
		// here; the restored timeScale ends the slow motion.
		state_ = State.game;
		Time.timeScale = 1;

		alreadySpawned = true;
	}



	/*
	*	Making profile for current level
	*/
	private void resetProfile_()
	{
		// Letting profile setting manager choose the profile
		if (!alreadySpawned)
			profile = setup.getDefaultProfile();
		else
			profile = setup.getRandomProfile();


		// Setting profile icon
		profileIcon.setIcon(profile.icon);

		// Restricting the player count per team from 1 to 2
		if (2 < playerCountPerTeam)
			playerCountPerTeam = 2;


		// Defining some constants
		int playerZGroupUp = 22;
		float playerMinimumX = 2;
		// With 2 players per team, span = 3.5, so the left players sit at x = -2 and -5.5.
		float playerXSpan = 7f/playerCountPerTeam;	// half-ground width in Unity, devided by 1 or 2


		// Giving a random team to each side
		TeamConfig.Team leftTeam	= GameObject.FindWithTag("Team Config").GetComponent<TeamConfig>().getRandomTeam();
		// TeamConfig avoids only immediate repeats, so with 3 or more teams the right side can
		// draw the same team as the left.
		TeamConfig.Team rightTeam	= GameObject.FindWithTag("Team Config").GetComponent<TeamConfig>().getRandomTeam();
		
		leftTeamName.setTeam(leftTeam);



		// Deleting any previous player, if any
		for (int i = 0; leftPlayers_ != null && i < leftPlayers_.Length; ++i)
			Destroy(leftPlayers_[i].gameObject);

		leftPlayers_ = new GameObject[playerCountPerTeam];



		// Initiating new players
		for (int i = 0; i < playerCountPerTeam; ++i)
		{
			GameObject player = Instantiate(	playerTemplate,
								new Vector3(-playerMinimumX - playerXSpan * i, -1, 0),
								Quaternion.identity	) as GameObject;

			Player playerComp = player.GetComponent<Player>();

			playerComp.setTeam(leftTeam);
			playerComp.setActionKeys(KeyCode.W, Player.TouchArea.left);
			playerComp.setSide(Player.Side.faceRight);
			// The left team's button index runs backward (playerCountPerTeam - i) while the right
			// team's runs forward (i + 1), matching the mirrored button layout.
			playerComp.setControls(controls, 1, playerCountPerTeam - i);
			playerComp.angleSpeedFactor = ProfileSetup.Profile.Planet.Ice == profile.planet ? 2.8f : 3.5f;
			
			playerComp.hideAccessories();
			if (ProfileSetup.Profile.Planet.Moon == profile.planet)	playerComp.showSpaceSuitHelmetAccessory();
			
			// Player is also an AI if only one player in the game session
			if (1 == playerCount) {
				PlayerAI playerAI = player.GetComponent<PlayerAI>();
				playerAI.setPlayer(playerComp);
				playerAI.setBall(ball);
				playerAI.setControls(controls, 1, playerCountPerTeam - i);
				playerAI.enabled = true;
			} else 	player.GetComponent<PlayerAI>().enabled = false;


			// Pretty stuff, affecting the end-result a little
			Quaternion rotation; rotation = new Quaternion(); rotation.eulerAngles = new Vector3(0, 0, 10);
			player.transform.rotation = rotation;

			// Each player gets its own layer, starting at 22 and counting up across both teams.
			setPlayerLayer_(player, playerZGroupUp++);


			// Activate and add player to team
			player.SetActive(true);
			leftPlayers_[i] = player;
		}



		// Repeating all those steps for right team. A bit painful.
		rightTeamName.setTeam(rightTeam);



		// Deleting any previous player, if any
		for (int i = 0; rightPlayers_ != null && i < rightPlayers_.Length; ++i)
			Destroy(rightPlayers_[i].gameObject);

		rightPlayers_ = new GameObject[playerCountPerTeam];


		// Initiating new players
		for (int i = 0; i < playerCountPerTeam; ++i)
		{
			GameObject player = Instantiate(playerTemplate, new Vector3(playerMinimumX + playerXSpan * i, -1, 0), Quaternion.identity) as GameObject;

			Player playerComp = player.GetComponent<Player>();

			playerComp.setTeam(rightTeam);
			playerComp.setActionKeys(KeyCode.UpArrow, Player.TouchArea.right);
			playerComp.setSide(Player.Side.faceLeft);
			playerComp.setControls(controls, 2, i + 1);
			playerComp.angleSpeedFactor = ProfileSetup.Profile.Planet.Ice == profile.planet ? 2.8f : 3.5f;

			playerComp.hideAccessories();
			if (ProfileSetup.Profile.Planet.Moon == profile.planet)	playerComp.showSpaceSuitHelmetAccessory();

			// The right team is always human-controlled, so its AI stays disabled
			player.GetComponent<PlayerAI>().enabled = false;


			// Pretty stuff, affecting the end-result a little
			Quaternion rotation; rotation = new Quaternion(); rotation.eulerAngles = new Vector3(0, 0, -10);
			player.transform.rotation = rotation;

			setPlayerLayer_(player, playerZGroupUp++);


			// Activate and add player to team
			player.SetActive(true);
			rightPlayers_[i] = player;
		}
		

		// Deactivating the template
		playerTemplate.SetActive(false);



		// Setting up gravity.
		switch (profile.planet)
		{
			case ProfileSetup.Profile.Planet.Earth:
			case ProfileSetup.Profile.Planet.Ice:
				// Only y is replaced, keeping any existing horizontal gravity; Earth and Ice share
				// the same pull.
				Physics2D.gravity = new Vector2(Physics2D.gravity.x, -9.81f);		// Earth-like gravity
				break;

			case ProfileSetup.Profile.Planet.Moon:
				Physics2D.gravity = new Vector2(Physics2D.gravity.x, -5.5f);		// Moon-like gravity
				break;
		}



		// Giving a type of ball as it's defined by the profile
		ball.GetComponent<Ball>().setType(profile.ball);



		// Hiding all stadiums except the one defined by the profile
		stadiumEarth.SetActive(false);
		stadiumStreet.SetActive(false);
		stadiumBeach.SetActive(false);
		stadiumSquash.SetActive(false);
		stadiumIce.SetActive(false);
		stadiumMoon.SetActive(false);

		// Showing the selected stadium.
		if (ProfileSetup.Profile.Planet.Moon == profile.planet)
			stadiumMoon.SetActive(true);
		else if (ProfileSetup.Profile.Planet.Ice == profile.planet)
			stadiumIce.SetActive(true);
		else if (ProfileSetup.Profile.Ball.beachball == profile.ball)
			stadiumBeach.SetActive(true);
		else if (ProfileSetup.Profile.Ball.tennis == profile.ball)
			stadiumSquash.SetActive(true);
		else if (ProfileSetup.Profile.Movement.acrobatic == profile.movement)
			stadiumStreet.SetActive(true);
		else
			stadiumEarth.SetActive(true);



		// Giving team movement type, as defined by the profile
		switch (profile.movement)
		{
			case ProfileSetup.Profile.Movement.normal:
				for (int e = 0; e < leftPlayers_.Length; ++e)
					leftPlayers_[e].GetComponent<Player>().setAcrobatics(false);

				for (int e = 0; e < rightPlayers_.Length; ++e)
					rightPlayers_[e].GetComponent<Player>().setAcrobatics(false);
				break;

			case ProfileSetup.Profile.Movement.acrobatic:
				for (int e = 0; e < leftPlayers_.Length; ++e)
					leftPlayers_[e].GetComponent<Player>().setAcrobatics(true);

				for (int e = 0; e < rightPlayers_.Length; ++e)
					rightPlayers_[e].GetComponent<Player>().setAcrobatics(true);
				break;
		}
	}


	/*
	*	EZ recursive parent-child layer depth layer-setter
	*/
	private void setPlayerLayer_(GameObject elem, int layer)
	{
		elem.layer = layer;

		// Making a recursive call for every child object of current 'elem' root element!
		foreach (Transform child in elem.transform)
			setPlayerLayer_(child.gameObject, layer);
	}
}
