using UnityEngine;


/*
*	UIButton leaving the end-game screen, loading another level with a fade
*/
public class EndGameGoBackButton : UIButton
{
	protected override void onActiveExit()
	{
		// timeScale must be set back to 1 because the end of a match leaves it at 0.1, which would
		// slow the next scene and the fade.
		Time.timeScale = 1;
		AutoFade.LoadLevel(2, 0.2f, 0.2f, Color.black);
	}
}
