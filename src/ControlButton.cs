using UnityEngine;


/*
*	On-screen button of a ControlButtonGroup, its parent: presses and releases a player's button(s)
*/
public class ControlButton : UIButton
{
	public int	player		= 1;
	// Two buttons in the one-button layouts, where the player's single button moves both of its players.
	public int[]	buttons		= { 1 };


	protected override void onActiveEnter()
	{
		foreach (int button in buttons)
			transform.parent.GetComponent<ControlButtonGroup>().forcePress(player, button);
	}

	protected override void onActiveExit()
	{
		foreach (int button in buttons)
			transform.parent.GetComponent<ControlButtonGroup>().forceRelease(player, button);
	}
}
