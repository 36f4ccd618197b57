/*
 * Ends a level when the player enters this object's 2D trigger. It decides pass or fail against
 * the white and red score targets, or always passes when no targets are checked. On a pass it adds
 * to the saved total score, may advance the saved "Target" level, and calls reward methods on the
 * pelrarix component. It then hides the controls, plays the score, pause and life animations, and
 * starts the game-over animation 1.5 seconds later. FixedUpdate separately recolours the score
 * texts while targets are being checked.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverScript : MonoBehaviour {

	/// <summary>
	/// Holds the saved total while it is updated; it is read from PlayerPrefs again on each pass,
	/// so nothing carries over between levels.
	/// </summary>
	private float totalGameScore;
	/// <summary>
	/// When true, the level passes only if both targets are met, and FixedUpdate recolours the
	/// score texts. When false, reaching the trigger always counts as a pass.
	/// </summary>
	public bool checkScore;
	public Button nextButton;
	public Text wonText;
	public Font wonFont;
	public int whiteTarget;
	public int redTarget;
	public Text whiteText;
	public Text redText;
	private Animator gameOverAnimator;
	private Animator scoreGameOverAnimator;
	private Animator pauseAnimator;
	private Animator lifeAnimator;
	public AudioClip shoutClip;
	public AudioClip lossClip;
	/// <summary>
	/// Supplies totalWhiteScore and totalRedScore, which are read both for the target checks and
	/// for the saved total.
	/// </summary>
	private Stage2NinjaMovementScript ninjaPlayer;
	private Stage2MainEventLog mainLog;
	/// <summary>
	/// Set on the first player contact whether the level is passed or failed.
	/// </summary>
	public bool gameCompleted;
	private pelrarix pelraRixScript;
	private GameObject pauseObject;

	//To avoid multiple descions
	private bool firstTime=true;

	// Use this for initialization
	void Start () {
		// GameObject.Find returns only active objects, so each named object must be active when
		// Start runs or the later calls on it will fail.
		gameOverAnimator = GameObject.Find ("GameOverObject").GetComponent<Animator> ();
		scoreGameOverAnimator = GameObject.Find ("ScoreObject").GetComponent<Animator> ();
		pauseAnimator = GameObject.Find ("PauseObject").GetComponent<Animator> ();
		pelraRixScript = GameObject.Find("GoogleLeaderboard").GetComponent<pelrarix>();
		ninjaPlayer = GameObject.Find("NinjaPlayer").GetComponent<Stage2NinjaMovementScript>();
		mainLog = GameObject.Find("MainEventLog").GetComponent<Stage2MainEventLog>();
		// Kept as a reference because Find cannot locate PauseObject once it is deactivated, and it
		// must be active on level end for its game-over animation to play.
		pauseObject = GameObject.Find ("PauseObject");

		wonText.font = wonFont;
		
	}

	void FixedUpdate(){
		if(checkScore){
			// Text turns yellow as soon as the score reaches its target (>=) and goes back to
			// white if it drops below, because it is checked on every physics step.
			if(ninjaPlayer.totalWhiteScore>=whiteTarget){
				whiteText.color = Color.yellow;
			}else{
				whiteText.color = Color.white;
			}
			if(ninjaPlayer.totalRedScore>=redTarget){
				redText.color = Color.yellow;
			}else{
				redText.color = Color.white;
			}

		}
	}

	void OnTriggerEnter2D(Collider2D other){
		// firstTime is cleared inside each outcome branch, so a second contact with the player
		// does nothing.
		if (other.gameObject.tag == "Player" && firstTime==true) {
			
			pauseObject.SetActive (true);
			
			gameCompleted = true;
			
			if(checkScore){
				
				// Both targets are required. With white 10 of 10 but red 4 of 5, the level fails.
				if(ninjaPlayer.totalWhiteScore>=whiteTarget && ninjaPlayer.totalRedScore>=redTarget){
					
					// With loaded scene 5, levelRoad is 4. "Target" then moves to 5 only if it was
					// exactly 4, so replaying an earlier level never changes it.
					int levelRoad = (Application.loadedLevel -1);
					
					int levelTarget = PlayerPrefs.GetInt( "Target");
					
					wonText.text = "Level Completed";
					
					totalGameScore = PlayerPrefs.GetFloat("TotalScore");
					
					// Adds half the red score plus the white score. For a stored total of 1000,
					// red 40 and white 30, the new total is 1000 + 20 + 30 = 1050.
					totalGameScore = totalGameScore + ninjaPlayer.totalRedScore/2+ninjaPlayer.totalWhiteScore;
					
					PlayerPrefs.SetFloat("TotalScore", totalGameScore);
					
					// Called after the new total has been saved with SetFloat.
					pelraRixScript.AddScoreFunction();
					
					if(levelRoad==levelTarget){
						
						levelTarget+=1;
						
						PlayerPrefs.SetInt("Target", levelTarget);
					}
					
					AudioSource.PlayClipAtPoint(shoutClip,transform.position);
					
					// Uses Find, so ControlButtonsObject must still be active at this point.
					GameObject.Find ("ControlButtonsObject").SetActive (false);
					
					firstTime = false;

					// LifeObject may be absent from the scene; its animation plays only when Find
					// returns it.
					if(GameObject.Find ("LifeObject")){
						lifeAnimator = GameObject.Find ("LifeObject").GetComponent<Animator> ();
						lifeAnimator.Play ("LifeAnimation");
					}
					
					scoreGameOverAnimator.Play ("ScoreGameOverAnimation");
					pauseAnimator.Play ("PauseGameOverAnimation");
					
					// Invoke calls GameOverFunction by its string name, so renaming that method
					// silently stops the delayed animation.
					Invoke("GameOverFunction",1.5f);
					
					// Thresholds are checked independently. A total of 25000 calls
					// Points10Function and Points20Function, and calls them again on every later
					// pass.
					if(PlayerPrefs.GetFloat("TotalScore")>=10000){
						pelraRixScript.Points10Function();
					}
					if(PlayerPrefs.GetFloat("TotalScore")>=20000){
						pelraRixScript.Points20Function();
					}
					if(PlayerPrefs.GetFloat("TotalScore")>=30000){
						pelraRixScript.Points30Function();
					}
					if(PlayerPrefs.GetFloat("TotalScore")>=40000){
						pelraRixScript.Points40Function();
					}
					if(PlayerPrefs.GetFloat("TotalScore")>=50000){
						pelraRixScript.Points50Function();
					}
					if(PlayerPrefs.GetFloat("TotalScore")>=60000){
						pelraRixScript.Points60Function();
					}
					if(PlayerPrefs.GetFloat("TotalScore")>=70000){
						pelraRixScript.Points70Function();
					}
					if(PlayerPrefs.GetFloat("TotalScore")>=80000){
						pelraRixScript.Points80Function();
					}
					if(PlayerPrefs.GetFloat("TotalScore")>=90000){
						pelraRixScript.Points90Function();
					}
					if(PlayerPrefs.GetFloat("TotalScore")>=100000){
						pelraRixScript.Points100Function();
					}
		
					NoDeath();
					
					// These rewards depend on the loaded scene's build index, not on the level
					// counter.
					if(Application.loadedLevel == 31){
						pelraRixScript.Stage30Function();
					}
					if(Application.loadedLevel == 41){
						pelraRixScript.Stage40Function();
					}
					
				}else{
					
					// On a fail the next button is disabled, and neither the total score nor
					// "Target" changes.
					nextButton.interactable = false;
					
					wonText.text = "Level Failed";
					
					AudioSource.PlayClipAtPoint(lossClip,transform.position);
					
					GameObject.Find ("ControlButtonsObject").SetActive (false);
					
					firstTime = false;

					if(GameObject.Find ("LifeObject")){
						lifeAnimator = GameObject.Find ("LifeObject").GetComponent<Animator> ();
						lifeAnimator.Play ("LifeAnimation");
					}
					
					scoreGameOverAnimator.Play ("ScoreGameOverAnimation");
					pauseAnimator.Play ("PauseGameOverAnimation");
					
					Invoke("GameOverFunction",1.5f);

				}
				
			}else{
				
				// Scene 51 still counts as completed below, but it offers no next button.
				if(Application.loadedLevel == 51){
					nextButton.interactable = false;
				}
				
				int levelRoad = (Application.loadedLevel -1);
				
				int levelTarget = PlayerPrefs.GetInt( "Target");
				
				wonText.text = "Level Completed";
				
				totalGameScore = PlayerPrefs.GetFloat("TotalScore");
				
				totalGameScore = totalGameScore + ninjaPlayer.totalRedScore/2+ninjaPlayer.totalWhiteScore;
				
				PlayerPrefs.SetFloat("TotalScore", totalGameScore);

				// Looks the component up again, so GoogleLeaderboard must be active at this point.
				pelraRixScript = GameObject.Find("GoogleLeaderboard").GetComponent<pelrarix>();

				pelraRixScript.AddScoreFunction();
				
				if(levelRoad==levelTarget){
					
					levelTarget+=1;
					
					PlayerPrefs.SetInt("Target", levelTarget);
				}
				
				AudioSource.PlayClipAtPoint(shoutClip,transform.position);
				
				GameObject.Find ("ControlButtonsObject").SetActive (false);
				
				firstTime = false;

				if(GameObject.Find ("LifeObject")){
					lifeAnimator = GameObject.Find ("LifeObject").GetComponent<Animator> ();
					lifeAnimator.Play ("LifeAnimation");
				}
				
				scoreGameOverAnimator.Play ("ScoreGameOverAnimation");
				pauseAnimator.Play ("PauseGameOverAnimation");
				
				Invoke("GameOverFunction",1.5f);
				
				if(PlayerPrefs.GetFloat("TotalScore")>=10000){
					pelraRixScript.Points10Function();
				}
				if(PlayerPrefs.GetFloat("TotalScore")>=20000){
					pelraRixScript.Points20Function();
				}
				if(PlayerPrefs.GetFloat("TotalScore")>=30000){
					pelraRixScript.Points30Function();
				}
				if(PlayerPrefs.GetFloat("TotalScore")>=40000){
					pelraRixScript.Points40Function();
				}
				if(PlayerPrefs.GetFloat("TotalScore")>=50000){
					pelraRixScript.Points50Function();
				}
				if(PlayerPrefs.GetFloat("TotalScore")>=60000){
					pelraRixScript.Points60Function();
				}
				if(PlayerPrefs.GetFloat("TotalScore")>=70000){
					pelraRixScript.Points70Function();
				}
				if(PlayerPrefs.GetFloat("TotalScore")>=80000){
					pelraRixScript.Points80Function();
				}
				if(PlayerPrefs.GetFloat("TotalScore")>=90000){
					pelraRixScript.Points90Function();
				}
				if(PlayerPrefs.GetFloat("TotalScore")>=100000){
					pelraRixScript.Points100Function();
				}
				
				NoDeath();
				
				// Each check compares the build index with one scene, so at most one of these
				// calls runs.
				if(Application.loadedLevel == 4){
					pelraRixScript.TimeChallengeFunction();
				}
				
				if(Application.loadedLevel == 8){
					pelraRixScript.LifeChallengeFunction();
				}
				
				if(Application.loadedLevel == 11){
					pelraRixScript.Stage10Function();
				}
				if(Application.loadedLevel == 21){
					pelraRixScript.Stage20Function();
				}
				if(Application.loadedLevel == 51){
					pelraRixScript.Stage50Function();
					pelraRixScript.GameCompleteFunction();
				}
				if(Application.loadedLevel == 28){
					pelraRixScript.BulletsChallengeFunction();
				}
				
			}
			
		}
	}

	public void NoDeath(){
		
		// Only scenes with an index above 6, and only when mainLog recorded zero deaths.
		if(Application.loadedLevel >6){
			
			if(mainLog.deadCount == 0){
				
				pelraRixScript.NoDeathFunction();
				
			}
			
		}
		
	}

	/// <summary>
	/// Reached only through the delayed Invoke in OnTriggerEnter2D.
	/// </summary>
	public void GameOverFunction(){
		gameOverAnimator.Play ("GameOverAnimation");
	}
	
	
}
