using System;
using UnityEngine;


/*
*	Immortal GameObject responsible of giving the configuration of upcoming level
*/
public class ProfileSetup : ImmortalGameObject
{
	[Serializable]
	public class Profile
	{
		/*
		*	Components
		*/
		public enum Ball	{ football, tennis, beachball, steel };
		public enum Planet	{ Earth, Ice, Moon };
		public enum Movement	{ normal, acrobatic };



		public string name;		// To find the profile in Profile.profiles

		public Sprite icon;		// The icon of the profile

		public Ball ball;		// The type of ball in this profile
		public Planet planet;		// The planet type in this profile
		public Movement movement;	// The movement type in this profile

		public bool availableInDemo;	// Tells whether this profile is available in demo mode (light)
	}

	public Profile[] profiles;

	private int lastSelectedProfile_ = -1;


	/*
	*	Initialization
	*/
	protected override void Awake()
	{
		base.Awake();

		// Needs the GeneralGameScript tagged "General Game Script" to already exist when this
		// Awake runs.
		bool demoMode = GameObject.FindWithTag("General Game Script").GetComponent<GeneralGameScript>().demoMode;

		// In demo mode, we use a smaller set of profiles.
		if (demoMode)
			profiles = new System.Collections.Generic.List<Profile>(profiles).FindAll(profile => true == profile.availableInDemo).ToArray();

		// An empty list, for example after demo filtering, stops here so profiles[0] and
		// Random.Range below always have an element.
		if (0 == profiles.Length)
			throw new Exception("Not enough profiles");
	}



	/*
	*	Operators
	*/
	public Profile getDefaultProfile()
	{
		// Records index 0 so the first random pick afterwards differs from the default profile.
		lastSelectedProfile_ = 0;

		return profiles[0];
	}

	public Profile getRandomProfile()
	{
		// Not enough profiles, no real choice to make.
		if (1 == profiles.Length)
			return profiles[0];

		// Selecting a random profile, making sure it's not the last one.
		int rand = UnityEngine.Random.Range(0, profiles.Length);
		// The loop rerolls until the pick differs from the last one; with two profiles it
		// alternates strictly.
		if (0 < profiles.Length)
			while (lastSelectedProfile_ == rand)
				rand = UnityEngine.Random.Range(0, profiles.Length);

		lastSelectedProfile_ = rand;
		
		return profiles[rand];
	}
}
