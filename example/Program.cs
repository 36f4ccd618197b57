// Plays the engine's part for the end of one level.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the objects the level end finds by name and drives it through the engine stub; the tests
/// reuse these helpers.
/// </summary>
public static class Level {

	// The scene as its inspector fills it; the white and red targets turn checkScore on.
	public static GameOverScript Build (int scene, int white, int red, int deaths, int target, float totalScore, params int[] targets) {
		// Loading comes first because it empties the object list, pending invokes and played
		// clips, so every object must be made after it; PlayerPrefs survive it, so Target and
		// TotalScore are set on each build.
		Application.LoadLevel (scene);
		PlayerPrefs.SetInt ("Target", target);
		PlayerPrefs.SetFloat ("TotalScore", totalScore);
		foreach (string name in new[] { "GameOverObject", "ScoreObject", "PauseObject", "LifeObject" }) {
			new GameObject (name).AddComponent<Animator> ();
		}
		new GameObject ("GoogleLeaderboard").AddComponent<pelrarix> ();
		new GameObject ("ControlButtonsObject");
		GameObject ninja = new GameObject ("NinjaPlayer") { tag = "Player" };
		ninja.AddComponent<Collider2D> ();
		Stage2NinjaMovementScript scores = ninja.AddComponent<Stage2NinjaMovementScript> ();
		scores.totalWhiteScore = white;
		scores.totalRedScore = red;
		new GameObject ("MainEventLog").AddComponent<Stage2MainEventLog> ().deadCount = deaths;
		new GameObject ("Shuriken") { tag = "Enemy" }.AddComponent<Collider2D> ();

		GameOverScript end = new GameObject ("LevelEnd").AddComponent<GameOverScript> ();
		end.wonText = new GameObject ("WonText").AddComponent<Text> ();
		end.wonFont = new Font { name = "NinjaFont" };
		end.nextButton = new GameObject ("NextButton").AddComponent<Button> ();
		end.whiteText = new GameObject ("WhiteText").AddComponent<Text> ();
		end.redText = new GameObject ("RedText").AddComponent<Text> ();
		end.shoutClip = new AudioClip { name = "Shout" };
		end.lossClip = new AudioClip { name = "Loss" };
		// Exactly two extra numbers turn the score check on, read as white target then red target;
		// any other count leaves it off and the targets unset.
		end.checkScore = targets.Length == 2;
		if (end.checkScore) {
			end.whiteTarget = targets[0];
			end.redTarget = targets[1];
		}
		// Start is sent by hand once every field is set, since adding a component runs no Start
		// here; the tests expect it to give wonText the font.
		end.gameObject.SendMessage ("Start");
		return end;
	}

	public static void Enter (GameOverScript end, string name) {
		// The named object's collider goes as the trigger argument; a missing or inactive name
		// makes Find return null and this line throw.
		end.gameObject.SendMessage ("OnTriggerEnter2D", GameObject.Find (name).GetComponent<Collider2D> ());
	}

	static string Colour (Color c) {
		// Colours compare channel by channel, so anything but exact yellow or white prints unset.
		return c.Equals (Color.yellow) ? "yellow" : c.Equals (Color.white) ? "white" : "unset";
	}

	static int Main (string[] args) {
		if (args.Length != 6 && args.Length != 8) {
			Console.WriteLine ("usage: <scene> <white> <red> <deaths> <Target> <TotalScore> [<whiteTarget> <redTarget>]");
			return 1;
		}
		// Skips the float at index 5 and parses the rest as ints: 5 50 30 0 4 9950 40 20 gives n =
		// 5 50 30 0 4 40 20, and Skip(5) leaves targets 40 and 20.
		int[] n = args.Where ((a, i) => i != 5).Select (int.Parse).ToArray ();
		GameOverScript end = Build (n[0], n[1], n[2], n[3], n[4], float.Parse (args[5], CultureInfo.InvariantCulture), n.Skip (5).ToArray ());
		// Found up front, since Find misses any object that goes inactive later.
		Animator[] animators = new[] { "GameOverObject", "ScoreObject", "PauseObject", "LifeObject" }.Select (a => GameObject.Find (a).GetComponent<Animator> ()).ToArray ();
		// 0.1 s is five FixedUpdate steps, so the score colours are set before printing.
		Time.Run (0.1f);
		Console.WriteLine ("white text: " + Colour (end.whiteText.color) + ", red text: " + Colour (end.redText.color));
		// The enemy enters first and the player twice; the tests expect only the player's first
		// entry to count.
		Enter (end, "Shuriken");
		Enter (end, "NinjaPlayer");
		Enter (end, "NinjaPlayer");
		Time.Run (2);
		Console.WriteLine ("won text: " + end.wonText.text + " (font " + end.wonText.font.name + "), Next enabled: " + end.nextButton.interactable);
		Console.WriteLine ("clips played: " + string.Join (", ", AudioSource.played.Select (c => c.name)));
		foreach (Animator a in animators) {
			Console.WriteLine (a.gameObject.name + " plays: " + (a.state ?? "nothing"));
		}
		Console.WriteLine ("saved Target: " + PlayerPrefs.GetInt ("Target") + ", TotalScore: " + PlayerPrefs.GetFloat ("TotalScore"));
		Console.WriteLine ("leaderboard: " + string.Join (", ", Social.scores.Select (s => s.Key + " " + s.Value)));
		Console.WriteLine ("achievements unlocked: " + string.Join (", ", Social.achievements.Keys));
		return 0;
	}
}
