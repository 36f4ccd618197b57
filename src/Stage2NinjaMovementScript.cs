/*
 * Holds the player's white and red scores, compared against the level targets.
 */
using UnityEngine;

public class Stage2NinjaMovementScript : MonoBehaviour {

	public int totalWhiteScore;
	public int totalRedScore;

}
