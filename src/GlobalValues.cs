/*
 * Keeps one round's state in the shared instance inc: the gameover, finish and play flags, the
 * score, and the highscore text that PlayerPrefs holds under "Highscore" (default "0"). Reset
 * clears the flags, sets the score to zero and reads that text again.
 */
using UnityEngine;

public class GlobalValues {
	public static GlobalValues inc = new GlobalValues ();
	private bool gameover;
	private bool finish;
	private bool play;
	private int score;
	private string tempScore;

	public void Reset () {
		gameover = false;
		finish = false;
		play = false;
		score = 0;
		setTempScore ();
	}

	public bool IsGameover () { return gameover; }
	public bool IsFinish () { return finish; }
	public bool IsPlay () { return play; }
	public void setGameover (bool gameover) { this.gameover = gameover; }
	public void setFinish (bool finish) { this.finish = finish; }
	public void setPlay (bool play) { this.play = play; }
	public void AddScore (int score) { this.score += score; }
	public int getScore () { return score; }

	// the highscore when the round began
	public string getTempScore () { return tempScore; }

	public void setTempScore () {
		tempScore = PlayerPrefs.GetString ("Highscore", "0");
	}
}
