/*
 * Ends the game on the first collision with a Tile-tagged object. When the score beats the stored
 * temp score, it saves the score as Highscore and updates the temp score.
 */
using UnityEngine;

public class PlayerDead : MonoBehaviour {
	private bool isTriger;

	private void OnCollisionEnter2D(Collision2D ground)
	{
		if (ground.gameObject.tag == "Tile" && !isTriger) {
			isTriger = true;
			GlobalValues.inc.setGameover (true);
			if (GlobalValues.inc.getScore () > int.Parse (GlobalValues.inc.getTempScore ())) {
				PlayerPrefs.SetString ("Highscore", GlobalValues.inc.getScore().ToString ());
				GlobalValues.inc.setTempScore ();
			}
		}
	}
}
