using UnityEngine;


/*
*	Immortal game object playing the sound effects, one audio source a slot
*/
public class SoundController : ImmortalGameObject
{
	public enum Slot
	{
		ui
	}

	public Savedata savedata;

	private AudioSource[] sources_;



	/*
	*	Initialization
	*/
	protected override void Awake()
	{
		base.Awake();

		sources_ = new AudioSource[System.Enum.GetValues(typeof(Slot)).Length];
		for (int i = 0; i < sources_.Length; ++i)
		{
			GameObject source = new GameObject("Sound slot " + (Slot)i);
			source.transform.parent = transform;
			sources_[i] = source.AddComponent<AudioSource>();
		}
	}



	/*
	*	Operators
	*/
	public void playSound(Slot slot, AudioClip clip, Vector3 position, float volume)
	{
		if (!savedata.soundEffectsEnabled)
			return;

		// The new clip takes the place of what played in that slot.
		AudioSource source = sources_[(int)slot];
		source.transform.position = position;
		source.clip = clip;
		source.volume = volume;
		source.Play();
	}
}
