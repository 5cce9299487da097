/*
 * Handles reaching the finish. The first PlayerCollider contact releases gas and brake, plays a
 * sound, shows the score, marks the game finished and saves a higher score as the Highscore
 * preference.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinishContoller : MonoBehaviour {
	private AudioSource sound;
	[SerializeField] private Text finishscore;
	private int tempScore;
	/// <summary>
	/// Latches so that repeated trigger contacts run the finish only once.
	/// </summary>
	private bool isTriger;
	void Start () {
		isTriger = false;
		sound = this.GetComponent<AudioSource> ();
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "PlayerCollider" && !isTriger) {
			isTriger = true;
			ResetInput ();
			sound.Play ();
			finishscore.text = "Score : " + GlobalValues.inc.getScore ().ToString ();
			GlobalValues.inc.setFinish (true);
			// Only a strictly higher score replaces Highscore; int.Parse throws if the stored temp
			// score is not numeric text.
			if (GlobalValues.inc.getScore () > int.Parse (GlobalValues.inc.getTempScore ())) {				
				PlayerPrefs.SetString ("Highscore", GlobalValues.inc.getScore ().ToString ());
			}
		}
	}

	private void ResetInput(){
		GameManager.inc.setGas (false);
		GameManager.inc.setBreak (false);
	}
}
