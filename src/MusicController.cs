using UnityEngine;


/*
*	Immortal game object looping the background music
*/
public class MusicController : ImmortalGameObject
{
	public Savedata savedata;

	private AudioSource source_;



	/*
	*	Initialization
	*/
	protected override void Awake()
	{
		base.Awake();

		source_ = gameObject.AddComponent<AudioSource>();
		source_.loop = true;
	}



	/*
	*	Operators
	*/
	public void setBackgroundMusic(AudioClip clip)
	{
		// The clip that is already playing goes on instead of starting over.
		if (clip == source_.clip && source_.isPlaying)
			return;

		source_.clip = clip;
		if (savedata.musicEnabled)
			source_.Play();
	}
}
