/*
 * Sits on the collecting object: when it touches a Coin-tagged collider before game over or
 * finish, it plays a sound, hides the coin and adds 5 points.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
	private AudioSource coinSound;
	void Start () {
		coinSound = GetComponent<AudioSource> ();
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (!GlobalValues.inc.IsGameover() && !GlobalValues.inc.IsFinish() && other.tag == "Coin") {
			coinSound.Play ();
			other.gameObject.SetActive (false);
			GlobalValues.inc.AddScore (5);
		}
	}
}
