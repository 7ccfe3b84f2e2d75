using System;
using UnityEngine;


/*
*	Immortal GameObject responsible of giving the configuration of upcoming team(s)
*/
public class TeamConfig : ImmortalGameObject
{
	[Serializable]
	public class Team
	{
		public string name;
		public Sprite logo;
		public Sprite[] heads;
		public Sprite body;
		public Sprite leftHand;
		public Sprite rightHand;
		public Sprite leftFoot;
		public Sprite rightFoot;

		public bool availableInDemo;	// Tells whether this team is available in demo mode (light)	
	}

	public Team[] teams;

	private int lastTeamIdx_ = -1;


	/*
	*	Initialization
	*/
	protected override void Awake()
	{
		base.Awake();

		bool demoMode = GameObject.FindWithTag("General Game Script").GetComponent<GeneralGameScript>().demoMode;

		// In demo mode, we use a smaller set of teams.
		if (demoMode)
			teams = new System.Collections.Generic.List<Team>(teams).FindAll(team => true == team.availableInDemo).ToArray();

		// Guarantees at least one team, so getRandomTeam always has an index to return.
		if (0 == teams.Length)
			throw new Exception("Not enough teams");
	}



	/*
	*	Operators
	*/
	public Team getRandomTeam()
	{
		// Not enough teams, no real choice to make.
		if (1 == teams.Length)
			return teams[0];

		// Selecting a random team, making sure it's not the last one.
		int teamIdx = UnityEngine.Random.Range(0, teams.Length);
		// A repeat of the last index shifts one step and wraps around. With 3 teams and last=2, a
		// roll of 2 becomes 3, then wraps to 0. This bends the odds toward the next index but
		// never repeats.
		if (teamIdx == lastTeamIdx_) ++teamIdx;
		if (teams.Length <= teamIdx) teamIdx -= teams.Length;

		lastTeamIdx_ = teamIdx;
		
		return teams[teamIdx];
	}
}
