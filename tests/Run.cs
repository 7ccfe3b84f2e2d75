// What the tests share: the example's levels on the engine stand-in's frame loop. The engine's
// state is static, so the tests run one at a time.
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Run
{
	public const float frame = 1 / 60f;

	/// <summary>Loads level 0 and runs its first frame, which asks for the match.</summary>
	public static void boot(bool demoMode = false)
	{
		Application.reset();
		Levels.install(demoMode);
		Application.LoadLevel(0);
		Application.step(frame);
	}

	/// <summary>A first launch into a match with the session set as the menu would, after its first frame.</summary>
	public static Game match(int players, int buttons)
	{
		PlayerPrefs.DeleteAll();
		boot();
		find<GameSessionConfiguration>("GameSessionConfiguration").playerCount = players;
		find<GameSessionConfiguration>("GameSessionConfiguration").buttonCount = buttons;
		Application.step(frame);
		return find<Game>("Game");
	}

	public static void seconds(float seconds)
	{
		for (int i = 0; i < System.Math.Round(seconds / frame); ++i)
			Application.step(frame);
	}

	public static T find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>Puts the ball there and runs a frame.</summary>
	public static void ball(float x, float y)
	{
		GameObject.Find("Ball").transform.position = new Vector3(x, y, 0);
		Application.step(frame);
	}

	/// <summary>The players of one team, in the order Game spawns them: from the middle out.</summary>
	public static Player[] team(bool left)
	{
		return System.Array.FindAll(Object.FindObjectsOfType<Player>(), p => left == 0 > p.transform.position.x);
	}

	/// <summary>The player's head and body start or stop touching something.</summary>
	public static void contact(Player player, bool touching)
	{
		foreach (GameObject part in new[] { player.head, player.body })
			part.SendMessage(touching ? "OnCollisionEnter2D" : "OnCollisionExit2D");
	}
}
