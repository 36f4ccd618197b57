/*
 * Sends a level's results to Social: AddScoreFunction reports the saved TotalScore to one
 * leaderboard, and each of twenty other public methods marks one achievement complete through
 * Unlock. None of them waits on or checks whether the report succeeded.
 */
using UnityEngine;

public class pelrarix : MonoBehaviour {

	// The Play Console's ids are not known here: each is a plain id named after what it counts.
	private string leaderboardId = "TotalScore";

	public void AddScoreFunction(){
		// The saved float is cast to long, dropping its fraction: 12345.6 is reported as 12345.
		Social.ReportScore ((long)PlayerPrefs.GetFloat ("TotalScore"), leaderboardId, (bool success) => {});
	}

	public void Points10Function(){ Unlock ("Points10"); }
	public void Points20Function(){ Unlock ("Points20"); }
	public void Points30Function(){ Unlock ("Points30"); }
	public void Points40Function(){ Unlock ("Points40"); }
	public void Points50Function(){ Unlock ("Points50"); }
	public void Points60Function(){ Unlock ("Points60"); }
	public void Points70Function(){ Unlock ("Points70"); }
	public void Points80Function(){ Unlock ("Points80"); }
	public void Points90Function(){ Unlock ("Points90"); }
	public void Points100Function(){ Unlock ("Points100"); }
	public void NoDeathFunction(){ Unlock ("NoDeath"); }
	public void Stage10Function(){ Unlock ("Stage10"); }
	public void Stage20Function(){ Unlock ("Stage20"); }
	public void Stage30Function(){ Unlock ("Stage30"); }
	public void Stage40Function(){ Unlock ("Stage40"); }
	public void Stage50Function(){ Unlock ("Stage50"); }
	public void GameCompleteFunction(){ Unlock ("GameComplete"); }
	public void TimeChallengeFunction(){ Unlock ("TimeChallenge"); }
	public void LifeChallengeFunction(){ Unlock ("LifeChallenge"); }
	public void BulletsChallengeFunction(){ Unlock ("BulletsChallenge"); }

	void Unlock(string achievement){
		// Progress 100 marks the achievement fully done; the empty callback discards the success
		// flag.
		Social.ReportProgress (achievement, 100.0f, (bool success) => {});
	}

}
