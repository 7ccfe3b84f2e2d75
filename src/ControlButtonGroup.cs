using UnityEngine;


/*
*	One of the four button groups of Controls: the state of each (player, button)
*/
public class ControlButtonGroup : MonoBehaviour
{
	// Indexed [player, button], both 1 or 2; index 0 is unused.
	private bool[,]		isPressed_	= new bool[3, 3];
	private float[,]	pressStartTime_	= new float[3, 3];
	private int[,]		changeFrame_	= new int[3, 3];



	/*
	*	Presses and releases, from the on-screen buttons, their keys and the AI
	*/
	public void forcePress(int player, int button)
	{
		// A press of a button that is already pressed goes on with the press that is running.
		if (isPressed_[player, button])
			return;

		isPressed_[player, button]	= true;
		pressStartTime_[player, button]	= Time.time;
		changeFrame_[player, button]	= Time.frameCount;
	}

	public void forceRelease(int player, int button)
	{
		if (!isPressed_[player, button])
			return;

		isPressed_[player, button]	= false;
		changeFrame_[player, button]	= Time.frameCount;
	}



	/*
	*	Queries
	*/
	public bool isButtonPressed(int player, int button)
	{
		return isPressed_[player, button];
	}

	public bool isButtonJustPressed(int player, int button)
	{
		return isPressed_[player, button] && Time.frameCount == changeFrame_[player, button];
	}

	public bool isButtonJustReleased(int player, int button)
	{
		return !isPressed_[player, button] && Time.frameCount == changeFrame_[player, button];
	}

	// Seconds of game time since the press began, 0 when not pressed.
	public float getButtonPressedTime(int player, int button)
	{
		return isPressed_[player, button] ? Time.time - pressStartTime_[player, button] : 0;
	}

	public float getButtonForce(int player, int button)
	{
		return isPressed_[player, button] ? 1 : 0;
	}
}
