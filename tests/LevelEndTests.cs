/*
 * Drives the level end through the Level helpers and the engine stub, then checks what a player
 * sees and what is saved: text colours, win or loss text, animator states, played clips,
 * PlayerPrefs, leaderboard scores and achievements. Each test starts from Level.Build, which
 * reloads the scene, while the constructor clears Social, which loading leaves alone. All this
 * state is static, so tests run one at a time.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stand-in's state is static.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class LevelEndTests {

	public LevelEndTests () {
		Social.scores.Clear ();
		Social.achievements.Clear ();
	}

	static Animator Anim (string name) { return GameObject.Find (name).GetComponent<Animator> (); }

	// The player reaches the level end; checks what every end does and returns the clip played.
	static string Finish (GameOverScript end) {
		// Looked up before the entry, because ControlButtonsObject is expected to end inactive and
		// Find would then return null.
		GameObject pause = GameObject.Find ("PauseObject"), controls = GameObject.Find ("ControlButtonsObject");
		Animator[] animators = new[] { "LifeObject", "ScoreObject", "PauseObject", "GameOverObject" }.Select (Anim).ToArray ();
		Level.Enter (end, "NinjaPlayer");
		// Two seconds is 100 steps, well past the delayed game-over animation.
		Time.Run (2);
		Assert.True (pause.activeSelf && !controls.activeSelf);
		Assert.Equal (new[] { "LifeAnimation", "ScoreGameOverAnimation", "PauseGameOverAnimation", "GameOverAnimation" }, animators.Select (a => a.state));
		Assert.True (end.gameCompleted);
		// Single throws unless exactly one clip was played, so a second sound fails every caller.
		return AudioSource.played.Single ().name;
	}

	[Fact]
	public void StartFindsTheSceneByNameAndGivesTheFont () {
		GameOverScript end = Level.Build (5, 0, 0, 0, 4, 0);
		Assert.Same (end.wonFont, end.wonText.font);
		// With MainEventLog inactive Find returns null and Start throws; the stub's reflection
		// call wraps that in TargetInvocationException, hence the inner check.
		GameObject.Find ("MainEventLog").SetActive (false);
		Exception e = Assert.Throws<TargetInvocationException> (() => end.gameObject.SendMessage ("Start"));
		Assert.IsType<NullReferenceException> (e.InnerException);
	}

	[Fact]
	public void ScoreTextsAreYellowFromTheirTargetsOn () {
		GameOverScript end = Level.Build (5, 40, 19, 0, 4, 0, 40, 20);
		// One 0.02 s step sends FixedUpdate once: white 40 reaches its target 40 and turns yellow,
		// red 19 misses 20 and stays white.
		Time.Run (0.02f);
		Assert.Equal (new[] { Color.yellow, Color.white }, new[] { end.whiteText.color, end.redText.color });
		Stage2NinjaMovementScript ninja = GameObject.Find ("NinjaPlayer").GetComponent<Stage2NinjaMovementScript> ();
		ninja.totalWhiteScore = 39;
		ninja.totalRedScore = 20;
		// At 39 and 20 the colours swap, so they must be worked out on each step, not once at
		// Start.
		Time.Run (0.02f);
		Assert.Equal (new[] { Color.white, Color.yellow }, new[] { end.whiteText.color, end.redText.color });
	}

	[Fact]
	public void LevelCompletedOnItsTargets () {
		GameOverScript end = Level.Build (5, 50, 30, 0, 4, 9950, 40, 20);
		Assert.Equal ("Shout", Finish (end));
		Assert.Equal ("Level Completed", end.wonText.text);
		// 9950 rises by 65 to 10015, which passes 10000 and so unlocks Points10 alone.
		Assert.Equal (10015, PlayerPrefs.GetFloat ("TotalScore"));
		Assert.Equal (10015, Social.scores["TotalScore"]);
		// Target 4 equals scene 5 minus 1, so it moves up to 5.
		Assert.Equal (5, PlayerPrefs.GetInt ("Target"));
		Assert.Equal (new[] { "Points10" }, Social.achievements.Keys);
	}

	[Fact]
	public void LevelFailedOnAMissedTarget () {
		GameOverScript end = Level.Build (5, 50, 19, 0, 4, 9950, 40, 20);
		// Red 19 misses its target 20, so the loss clip plays and TotalScore, Target and Social
		// stay as they were.
		Assert.Equal ("Loss", Finish (end));
		Assert.Equal ("Level Failed", end.wonText.text);
		Assert.False (end.nextButton.interactable);
		Assert.Equal (9950, PlayerPrefs.GetFloat ("TotalScore"));
		Assert.Equal (4, PlayerPrefs.GetInt ("Target"));
		Assert.Empty (Social.scores);
		Assert.Empty (Social.achievements);
	}

	[Fact]
	public void LevelCompletedWithoutAScoreCheck () {
		// Scene 51 with no targets skips the score check; one death keeps NoDeath out, and Target
		// 50 equals 51 minus 1, so it becomes 51.
		GameOverScript end = Level.Build (51, 50, 30, 1, 50, 9950);
		Assert.Equal ("Shout", Finish (end));
		Assert.Equal ("Level Completed", end.wonText.text);
		Assert.False (end.nextButton.interactable);
		Assert.Equal (10015, Social.scores["TotalScore"]);
		Assert.Equal (51, PlayerPrefs.GetInt ("Target"));
		Assert.Equal (new[] { "Points10", "Stage50", "GameComplete" }, Social.achievements.Keys);
	}

	[Theory]
	[InlineData (4, false, "TimeChallenge")]
	[InlineData (8, false, "LifeChallenge")]
	[InlineData (11, false, "Stage10")]
	[InlineData (21, false, "Stage20")]
	[InlineData (28, false, "BulletsChallenge")]
	[InlineData (31, true, "Stage30")]
	[InlineData (41, true, "Stage40")]
	[InlineData (31, false)]
	public void ScenesUnlockTheirAchievements (int scene, bool checkScore, params string[] unlocked) {
		// One death in every case keeps NoDeath out, and the score check uses targets 0 and 0;
		// scene 31 unlocks Stage30 only with the check on, and the last case passes no names, so
		// nothing may unlock.
		Level.Enter (Level.Build (scene, 0, 0, 1, 0, 0, checkScore ? new[] { 0, 0 } : new int[0]), "NinjaPlayer");
		Assert.Equal (unlocked, Social.achievements.Keys);
	}

	[Theory]
	[InlineData (3)]
	[InlineData (5)]
	public void TargetStaysUnlessSceneMinusOneEqualsIt (int target) {
		// In scene 5 only Target 4 moves, so 3 and 5 stay.
		Level.Enter (Level.Build (5, 50, 30, 0, target, 0, 40, 20), "NinjaPlayer");
		Assert.Equal (target, PlayerPrefs.GetInt ("Target"));
	}

	[Fact]
	public void OnlyThePlayersFirstEntryCounts () {
		GameOverScript end = Level.Build (5, 50, 30, 0, 4, 0, 40, 20);
		// An enemy entry ends nothing: PauseObject stays active, or Find would give null.
		Level.Enter (end, "Shuriken");
		Assert.False (end.gameCompleted);
		Assert.NotNull (GameObject.Find ("PauseObject"));
		Level.Enter (end, "NinjaPlayer");
		Level.Enter (end, "NinjaPlayer");
		// The second entry adds nothing: 0 plus 65 once, and one clip.
		Assert.Equal (65, PlayerPrefs.GetFloat ("TotalScore"));
		Assert.Single (AudioSource.played);
	}

	[Fact]
	public void ALevelWithoutLifeObjectEnds () {
		GameOverScript end = Level.Build (5, 50, 30, 0, 4, 0, 40, 20);
		// The stub's Animator ignores Play on an inactive object; the test checks the rest of the
		// end still runs.
		GameObject.Find ("LifeObject").SetActive (false);
		Level.Enter (end, "NinjaPlayer");
		Assert.Equal ("ScoreGameOverAnimation", Anim ("ScoreObject").state);
	}

	[Theory]
	[InlineData (9999f, 0)]
	[InlineData (100000f, 10)]
	public void EachTenThousandPointsUnlocksItsAchievement (float total, int count) {
		// 9999 stays under the first 10000 mark, while 100000 unlocks all ten, Points10 through
		// Points100, in that order.
		Level.Enter (Level.Build (5, 0, 0, 1, 4, total, 0, 0), "NinjaPlayer");
		Assert.Equal (Enumerable.Range (1, count).Select (i => "Points" + i * 10), Social.achievements.Keys);
	}

	[Theory]
	[InlineData (7, 0, true)]
	[InlineData (6, 0, false)]
	[InlineData (7, 1, false)]
	public void NoDeathNeedsASceneAboveSixAndNoDeaths (int scene, int deaths, bool unlocked) {
		// NoDeath is called straight, with no player entry: the scene must be above 6 and deaths
		// 0.
		Level.Build (scene, 0, 0, deaths, 0, 0).NoDeath ();
		Assert.Equal (unlocked, Social.achievements.ContainsKey ("NoDeath"));
	}

	[Fact]
	public void GameOverPanelShowsOnlyAfterOneAndAHalfSeconds () {
		Level.Enter (Level.Build (5, 0, 0, 0, 4, 0), "NinjaPlayer");
		// 1.46 s is 73 steps and nothing plays yet; two more steps reach 1.50 s, when the panel
		// animation is expected.
		Time.Run (1.46f);
		Assert.Null (Anim ("GameOverObject").state);
		Time.Run (0.04f);
		Assert.Equal ("GameOverAnimation", Anim ("GameOverObject").state);
	}

	[Fact]
	public void PelrarixReportsTheSavedTotalAndUnlocksEachAchievement () {
		Level.Build (5, 0, 0, 0, 4, 12345.6f);
		pelrarix bridge = GameObject.Find ("GoogleLeaderboard").GetComponent<pelrarix> ();
		// Public methods ending in Function are AddScoreFunction plus the twenty unlocks, each
		// called once.
		foreach (MethodInfo m in typeof (pelrarix).GetMethods ().Where (m => m.Name.EndsWith ("Function"))) m.Invoke (bridge, null);
		// The cast to long cuts 12345.6 to 12345.
		Assert.Equal (12345, Social.scores["TotalScore"]);
		Assert.Equal (20, Social.achievements.Count (a => a.Value == 100));
	}
}
