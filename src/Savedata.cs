using UnityEngine;


/*
*	Immortal GameObject responsible of managing save data.
*/
public class Savedata : ImmortalGameObject
{
	/*
	*	Components
	*/
	public class Stats
	{
		/// <summary>
		/// A 0 read from PlayerPrefs means the key is missing, so the first launch starts
		/// gameLaunchedCount at 1.
		/// </summary>
		public Stats()
		{
			if (0 == gameLaunchedCount)
				gameLaunchedCount = 1;

			if (0 == matchPlayedCount)
				matchPlayedCount = 0;

			if (0 == matchAgainstAIWonCount)
				matchAgainstAIWonCount = 0;
		}



		/*
		*	Parameters
		*/
		public int gameLaunchedCount
		{
			// Each stat reads and writes PlayerPrefs directly, so there is no cached copy to get
			// out of sync.
			get { return PlayerPrefs.GetInt("Game launched count"); }
			set { PlayerPrefs.SetInt("Game launched count", value); }		// auto saves the data
		}

		public int matchPlayedCount
		{
			get { return PlayerPrefs.GetInt("Match played count"); }
			set { PlayerPrefs.SetInt("Match played count", value); }		// auto saves the data
		}

		public int matchAgainstAIWonCount
		{
			get { return PlayerPrefs.GetInt("Match against AI won count"); }
			set { PlayerPrefs.SetInt("Match against AI won count", value); }		// auto saves the data
		}
	}



	/*
	*	Data members
	*/
	public Stats stats;



	/*
	*	Parameters
	*/
	public bool musicEnabled
	{
		// Stored inverted as "disabled", so a missing key reads as 0 and leaves music and sound on
		// by default.
		get { return 0 == PlayerPrefs.GetInt("Music disabled"); }
		set { PlayerPrefs.SetInt("Music disabled", value ? 0 : 1); }		// auto saves the data
	}

	public bool soundEffectsEnabled
	{
		get { return 0 == PlayerPrefs.GetInt("Sound effects disabled"); }
		set { PlayerPrefs.SetInt("Sound effects disabled", value ? 0 : 1); }		// auto saves the data
	}

	public int preferedButtonCount
	{
		get { return PlayerPrefs.GetInt("Prefered button count"); }
		set { PlayerPrefs.SetInt("Prefered button count", value); }		// auto saves the data
	}

	public bool alreadySeenTutorial
	{
		// A missing key reads 0, so the tutorial counts as not yet seen.
		get { return 0 < PlayerPrefs.GetInt("Already seen tutorial"); }
		set { PlayerPrefs.SetInt("Already seen tutorial", value ? 1 : 0); }		// auto saves the data
	}

	public bool hasRated
	{
		get { return 0 < PlayerPrefs.GetInt("Has rated"); }
		set { PlayerPrefs.SetInt("Has rated", value ? 1 : 0); }		// auto saves the data
	}
	


	/*
	*	Initialization
	*/
	private void Start()
	{
		stats = new Stats();

		// A missing key gives 0, which is replaced by the one-button default before
		// GameSessionConfiguration reads it.
		if (0 == preferedButtonCount)
			preferedButtonCount = 1;
	}
}
