// Small working replacement for the community fade script (not that script): the level is loaded
// once the fade-out time has passed in real time, and the fader goes away after the fade-in time.
// Nothing is drawn, so the colour is only kept.
using UnityEngine;

public class AutoFade : MonoBehaviour
{
	private int level_;
	private float fadeOutTime_;
	private float fadeInTime_;
	private Color color_;
	private float time_;
	private bool loaded_;

	public static void LoadLevel(int level, float fadeOutTime, float fadeInTime, Color color)
	{
		GameObject fader = new GameObject("AutoFade");
		DontDestroyOnLoad(fader);
		AutoFade fade = fader.AddComponent<AutoFade>();
		fade.level_ = level;
		fade.fadeOutTime_ = fadeOutTime;
		fade.fadeInTime_ = fadeInTime;
		fade.color_ = color;
	}

	private void Update()
	{
		// Real time, since the level may be left while time is slowed.
		time_ += Time.unscaledDeltaTime;

		if (!loaded_ && fadeOutTime_ <= time_)
		{
			loaded_ = true;
			Application.LoadLevel(level_);
		}

		if (fadeOutTime_ + fadeInTime_ <= time_)
			Destroy(gameObject);
	}
}
