/*
 * Holds the level's death count, set before the level end starts.
 */
using UnityEngine;

public class Stage2MainEventLog : MonoBehaviour {

	public int deadCount;

}
