/*
 * Tracks the Player-tagged object's x each frame, keeping its own y and setting z to 0.
 */
using UnityEngine;

public class Bayangan : MonoBehaviour {
	private Transform player;

	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player").GetComponent<Transform> ();
	}
	
	
	void Update () {
		this.transform.position = new Vector3 (player.position.x, this.transform.position.y, 0);
	}
}
