/*
 * Keeps startup settings across scenes: Awake fixes the frame rate, keeps the screen awake and
 * picks the store page by demoMode; Start hands the background music to MusicController, then
 * loads scene 1.
 */
using UnityEngine;

public class GeneralGameScript : ImmortalGameObject
{
	public bool demoMode;

	public AudioClip backgroundMusic;

	public string googlePlayUrl = "https://play.google.com/store/apps/details?id=com.qualetor.tipsoccer";


	protected override void Awake()
	{
		base.Awake();

		Application.targetFrameRate = 70;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Overrides any serialized googlePlayUrl value, so demoMode alone decides the store page.
		if (demoMode)
			googlePlayUrl = "https://play.google.com/store/apps/details?id=com.qualetor.tipsoccerLight";
		else
			googlePlayUrl = "https://play.google.com/store/apps/details?id=com.qualetor.tipsoccer";
	}
	
	// Use this for initialization
	void Start()
	{
		GameObject.Find("MusicController").GetComponent<MusicController>().setBackgroundMusic(backgroundMusic);

		Application.LoadLevel(1);
	}
}
