/*
 * Keeps the label's initial text as a prefix and appends the current score every frame, e.g.
 * Score: becomes Score: 15.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour {
	private Text txtScore;
	private string scores;
	void Start () {
		txtScore = GetComponent<Text> ();
		scores = txtScore.text;
		setScore ();
	}

	void Update () {
		setScore ();
	}

	public void setScore(){
		txtScore.text = scores + GlobalValues.inc.getScore().ToString();
	}
}
