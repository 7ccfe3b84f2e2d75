using UnityEngine;


/*
*	Immortal game object responsible of managing the configuration for the upcoming game session.
*	This includes: how many players, button mapping etc.
*/
public class GameSessionConfiguration : ImmortalGameObject
{
	public Savedata savedata;

	private int playerCount_;		// 1 or 2
	private int buttonCount_;		// How many buttons a player gets, 1 or 2


	/// <summary>
	/// Clamped to 1..2, so 0 or a negative value becomes 1 and 3 or more becomes 2; Game relies on
	/// this to pick one of its four layouts.
	/// </summary>
	public int playerCount
	{
		get { return playerCount_; }
		set {
			if (0 >= value)
				playerCount_ = 1;
			else if (2 < value)
				playerCount_ = 2;
			else
				playerCount_ = value;
		}
	}

	/// <summary>
	/// Clamped like playerCount, so the stored preference can never select a layout outside the
	/// four defined.
	/// </summary>
	public int buttonCount
	{
		get { return buttonCount_; }
		set {
			if (0 >= value)
				buttonCount_ = 1;
			else if (2 < value)
				buttonCount_ = 2;
			else
				buttonCount_ = value;
		}
	}



	/*
	*	When the immortal object starts.
	*/
	private void Start()
	{
		// Every session starts as single player; the button count comes from the saved preference.
		playerCount = 1;
		buttonCount = savedata.preferedButtonCount;
	}
}
