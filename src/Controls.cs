using UnityEngine;

public class Controls : MonoBehaviour
{
	/*
	*	He, he. There are multiple button layouts that can be chosen at init
	*/
	public enum Layout
	{
		onePlayerOneButtonRight,
		onePlayerTwoButtonsRight,
		twoPlayersOneButton,
		twoPlayersTwoButtons
	}



	/*
	*	Button bindings
	*/
	public Layout layout;				// Code indicating the layout, values in Controls.Layout above
	public GameObject onePlayerOneButtonRightGroup;		// 1 player, 1 screen-half button, bottom right, forward in the same direction
	public GameObject onePlayerTwoButtonsRightGroup;	// 1 player, 1 screen-half button left, 1 screen-half button right
	public GameObject twoPlayersOneButtonGroup;	// 2 players, 1 screen-half button left, 1 screen-half right, forward away from each other
	public GameObject twoPlayersTwoButtonsGroup;	// 2 players, 2 screen-half buttons left, 2 screen-half buttons right, forward and backward, towards against each other
	private GameObject activeButtonGroup_;



	/*
	*	Initialization
	*/
	private void Start()
	{
		// Start reapplies the layout chosen in the Inspector, so exactly one button group is
		// active before any query reaches activeButtonGroup_.
		setLayout(layout);
	}



	/*
	*	Parameters
	*/
	public void setLayout(Layout l)
	{
		layout = l;

		// All four groups are switched off first so that only the selected one stays active,
		// whatever was shown before.
		onePlayerOneButtonRightGroup.SetActive(false);
		onePlayerTwoButtonsRightGroup.SetActive(false);
		twoPlayersOneButtonGroup.SetActive(false);
		twoPlayersTwoButtonsGroup.SetActive(false);
		// A layout value outside the four cases leaves every group inactive and activeButtonGroup_
		// unchanged.
		switch (layout) {
			case Layout.onePlayerOneButtonRight:
				onePlayerOneButtonRightGroup.SetActive(true);
				activeButtonGroup_ = onePlayerOneButtonRightGroup;
				break;
			case Layout.onePlayerTwoButtonsRight:
				onePlayerTwoButtonsRightGroup.SetActive(true);
				activeButtonGroup_ = onePlayerTwoButtonsRightGroup;
				break;
			case Layout.twoPlayersOneButton:
				twoPlayersOneButtonGroup.SetActive(true);
				activeButtonGroup_ = twoPlayersOneButtonGroup;
				break;
			case Layout.twoPlayersTwoButtons:
				twoPlayersTwoButtonsGroup.SetActive(true);
				activeButtonGroup_ = twoPlayersTwoButtonsGroup;
				break;
		}
	}



	/// <summary>
	/// The queries below forward to the ControlButtonGroup on the active group and fail if
	/// setLayout has not run yet; player and button mean whatever that group defines.
	/// </summary>
	public float getButtonForce(int player, int button)
	{
		return activeButtonGroup_.GetComponent<ControlButtonGroup>().getButtonForce(player, button);
	}

	public bool isButtonJustPressed(int player, int button)
	{
		return activeButtonGroup_.GetComponent<ControlButtonGroup>().isButtonJustPressed(player, button);
	}

	public bool isButtonPressed(int player, int button)
	{
		return activeButtonGroup_.GetComponent<ControlButtonGroup>().isButtonPressed(player, button);
	}

	public bool isButtonJustReleased(int player, int button)
	{
		return activeButtonGroup_.GetComponent<ControlButtonGroup>().isButtonJustReleased(player, button);
	}

	public float getButtonPressedTime(int player, int button)
	{
		return activeButtonGroup_.GetComponent<ControlButtonGroup>().getButtonPressedTime(player, button);
	}



	/// <summary>
	/// forcePress and forceRelease let code other than touch input, such as the AI, drive a button
	/// through the same path as a human press.
	/// </summary>
	public void forcePress(int player, int button)
	{
		activeButtonGroup_.GetComponent<ControlButtonGroup>().forcePress(player, button);
	}

	public void forceRelease(int player, int button)
	{
		activeButtonGroup_.GetComponent<ControlButtonGroup>().forceRelease(player, button);
	}
}
