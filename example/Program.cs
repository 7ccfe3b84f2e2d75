// The example host: it does the engine's part for the game's scripts and no more. It builds the
// levels (Levels.cs), loads level 0, runs frames at 60 a second and reads commands from standard
// input in place of the devices and the physics, printing a status line after each.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	private const float frameSeconds_ = 1 / 60f;

	public static void Main(string[] args)
	{
		List<string> options = new List<string>(args);
		Application.reset();
		Levels.install(options.Contains("--demo"));
		Application.LoadLevel(0);
		Application.step(frameSeconds_);

		// Standing in for the menu that would choose them, once level 0 has started.
		GameSessionConfiguration session = GameObject.FindWithTag("Game Session Configuration").GetComponent<GameSessionConfiguration>();
		int index = options.IndexOf("--players");
		if (0 <= index)
			session.playerCount = int.Parse(options[index + 1]);
		index = options.IndexOf("--buttons");
		if (0 <= index)
			session.buttonCount = int.Parse(options[index + 1]);
		Application.step(frameSeconds_);

		System.Console.WriteLine(status());
		string line;
		while (null != (line = System.Console.ReadLine()) && "quit" != line.Trim())
		{
			string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
			if (0 < words.Length)
				System.Console.WriteLine(command_(words) ?? status());
		}
	}

	/// <summary>Carries out one command; returns an error, or null when it was done.</summary>
	private static string command_(string[] w)
	{
		string what = w[0] + " " + (1 < w.Length ? w[1] : "");
		float x = 0, y = 0;
		bool twoNumbers = 3 == w.Length && number_(w[1], out x) && number_(w[2], out y);

		if ("wait" == w[0] && 2 == w.Length && number_(w[1], out x) && 0 <= x)
		{
			for (int i = 0; i < (int)System.Math.Round(x / frameSeconds_); ++i)
				Application.step(frameSeconds_);
		}
		else if ("key" == w[0] && 3 == w.Length && System.Enum.TryParse(w[1], out KeyCode key) && ("down" == w[2] || "up" == w[2]))
			Input.setKey(key, "down" == w[2]);
		else if ("touch up" == what && 2 == w.Length)
			Input.setTouch(null);
		else if ("touch" == w[0] && twoNumbers)
			Input.setTouch(new Vector2(x, y));
		else if ("ball" == w[0] && twoNumbers)
			GameObject.Find("Ball").transform.position = new Vector3(x, y, 0);
		else if ("contact on" == what || "contact off" == what)
		{
			// Every player's body parts touch something, or stop; a disabled collider gets no contact.
			foreach (Collidable part in Object.FindObjectsOfType<Collidable>())
				if (part.isCollisionEnabled() || "contact off" == what)
					part.gameObject.SendMessage("contact on" == what ? "OnCollisionEnter2D" : "OnCollisionExit2D");
		}
		else if ("kill left" == what || "kill right" == what)
		{
			foreach (Player player in Object.FindObjectsOfType<Player>())
				if (0 > player.transform.position.x == ("kill left" == what))
					Object.Destroy(player);
		}
		else
			return "error: cannot do '" + string.Join(" ", w) + "'";
		return null;
	}

	private static bool number_(string s, out float value)
	{
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	/// <summary>One line of key=value fields telling the state of the game.</summary>
	public static string status()
	{
		string text = "none";
		string[][] texts = { new[] { "goal", "Goal Text" }, new[] { "out", "Out Text" }, new[] { "death", "Death Text" }, new[] { "left-wins", "Left Wins Text" }, new[] { "right-wins", "Right Wins Text" } };
		foreach (string[] t in texts)
			if ("none" == text && GameObject.Find(t[1]) && 0 < GameObject.Find(t[1]).GetComponent<SpriteRenderer>().color.a)
				text = t[0];

		string stadium = "none";
		foreach (string s in new[] { "Earth", "Street", "Beach", "Squash", "Ice", "Moon" })
			if (GameObject.Find("Stadium " + s))
				stadium = s;

		GameObject ball = GameObject.Find("Ball");
		Controls controls = ball ? GameObject.Find("Controls").GetComponent<Controls>() : null;
		string line = string.Format(CultureInfo.InvariantCulture,
			"t={0:0.00} level={1} score={2}-{3} text={4} timeScale={5} end={6} stadium={7} gravity={8} icon={9} teams={10}-{11} ball={12}@{13:0.00},{14:0.00} layout={15} sound={16}",
			Time.frameCount * frameSeconds_, Application.loadedLevel, sprite_("Left Score"), sprite_("Right Score"), text, Time.timeScale,
			GameObject.Find("End Game") ? "shown" : "hidden", stadium, Physics2D.gravity.y, sprite_("Profile Icon"),
			sprite_("Left Team Name"), sprite_("Right Team Name"), sprite_("Ball"), ball ? ball.transform.position.x : 0, ball ? ball.transform.position.y : 0,
			controls ? controls.layout.ToString() : "-", 0 < AudioSource.played.Count ? string.Join(",", AudioSource.played.ConvertAll(clip => clip.name)) : "-");
		AudioSource.played.Clear();

		// Players in the order Game spawns them: the left team, then the right, each from the middle
		// out; the left team's buttons run backward, the right team's forward.
		PlayerAI[] players = Object.FindObjectsOfType<PlayerAI>();
		int leftCount = System.Array.FindAll(players, p => 0 > p.transform.position.x).Length;
		for (int i = 0; i < players.Length; ++i)
		{
			bool left = i < leftCount;
			Transform player = players[i].transform;
			bool held = controls.isButtonPressed(left ? 1 : 2, left ? leftCount - i : i - leftCount + 1);
			line += string.Format(CultureInfo.InvariantCulture, " {0}{1}=held:{2},vy:{3:0.00},legs:{4:0}/{5:0}",
				left ? "L" : "R", left ? i + 1 : i - leftCount + 1, held ? 1 : 0, player.Find("Body").gameObject.rigidbody2D.velocity.y,
				angle_(player.Find("Main Leg")), angle_(player.Find("Secondary Leg")));
		}
		return line;
	}

	private static string sprite_(string objectName)
	{
		GameObject o = GameObject.Find(objectName);
		return o && o.GetComponent<SpriteRenderer>().sprite ? o.GetComponent<SpriteRenderer>().sprite.name : "-";
	}

	private static float angle_(Transform leg)
	{
		float angle = leg.localEulerAngles.z;
		return 180 < angle ? angle - 360 : angle;
	}
}
