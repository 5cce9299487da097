/*
 * Runs a level's scene flow. It resets the shared game state in Awake, fades in, and each frame
 * watches GlobalValues for game over or finish. When either is set, it trims the HUD and plays the
 * game-over sound once. After that sound ends it shows an interstitial ad and, 1.2 seconds later,
 * the result panel. Buttons restart into a random level, reload the current one or return to the
 * main menu, each behind a fade. It also holds the gas and brake flags that the engine reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
	
	/// <summary>
	/// Indexed by role: 0 is shown during play, 1 is the game-over panel, 2 the finish panel, 3 the
	/// cover shown during fades and transitions, and 4 the object shown while the main menu loads.
	/// </summary>
	[SerializeField] private GameObject[] UI;
	[SerializeField] private Animator fade;
	[SerializeField] private AudioSource backsound;

	public static GameManager inc;
	/// <summary>
	/// Latches setUI so the panels are trimmed only once per scene.
	/// </summary>
	private bool show;
	private AudioSource gameoverSound;
	private bool isAdsShow;
	/// <summary>
	/// isAdsDone is never cleared, so the ad sequence runs once per scene instance.
	/// </summary>
	private bool isAdsDone;
	private int sceneIndex;
	private int RandomIndex;
	private bool isPlayGameoverSounds;
	/// <summary>
	/// Publishes the static instance and resets shared state in Awake, ahead of the scene's Start
	/// calls.
	/// </summary>
	void Awake () {
		inc = this;
		GlobalValues.inc.Reset ();
	}

	void Start () {
		gameoverSound = GetComponent<AudioSource> ();
		// mulai runs up to its first yield right here; Reset then re-enables the play UI and hides
		// the panels.
		StartCoroutine (mulai ());
		Reset();
	}
		

	void Update () {
		PlayGameoverSound ();
		setUI ();
		showAds ();
	}
		

	/// <summary>
	/// Restart loads a randomly chosen level, while Reload below reloads the active scene's build
	/// index.
	/// </summary>
	public void Restart(){
		AdManager.ads.ShowBanner (false);
		KlikSounds.instance.Klik ();
		UI [3].SetActive (true);
		StartCoroutine (RestartGame ());
	}


	public void Reload(){
		AdManager.ads.ShowBanner (false);
		KlikSounds.instance.Klik ();
		UI [3].SetActive (true);
		StartCoroutine (ReloadGame ());
	}

	/// <summary>
	/// On game over it hides the play UI and the finish panel; on finish it hides the play UI and
	/// the game-over panel. The matching panel appears later from ienumSetUI.
	/// </summary>
	private void setUI(){
		if (!show && GlobalValues.inc.IsGameover() && !GlobalValues.inc.IsFinish()) {
			show = true;
			UI [0].SetActive (false);
			UI [2].SetActive (false);
		} else if (!show && GlobalValues.inc.IsFinish () && !GlobalValues.inc.IsGameover()) {
			show = true;
			UI [0].SetActive (false);
			UI [1].SetActive (false);
		}
	}

	/// <summary>
	/// Game over is checked first, so if both flags are set the game-over panel wins.
	/// </summary>
	private IEnumerator ienumSetUI(){
		yield return new WaitForSeconds (1.2f);
		if (GlobalValues.inc.IsGameover ()) {
			UI [1].SetActive (true);
		} else if (GlobalValues.inc.IsFinish ()) {
			UI [2].SetActive (true);
		}
	}

	public void BackToMainMenu(){
		AdManager.ads.ShowBanner (false);
		KlikSounds.instance.Klik ();
		UI [3].SetActive (true);
		StartCoroutine (SwitchToMainMenu());
	}

	private void Reset(){
		isPlayGameoverSounds = false;;
		KlikSounds.instance.Klik ();
		UI [0].SetActive (true);
		UI [1].SetActive (false);
		UI [2].SetActive (false);
		UI [4].SetActive (false);
		show = false;
		isAdsShow = false;
		Promotion.inc.RandomPromot ();
	}

	/// <summary>
	/// Fades in, removes the cover after 1.1 seconds, then shows the banner a frame later.
	/// </summary>
	private IEnumerator mulai(){
		yield return new WaitForEndOfFrame ();	
		fade.SetBool ("in",false);
		fade.SetBool ("out",true);
		yield return new WaitForSeconds (1.1f);
		UI[3].SetActive (false);
		yield return new WaitForEndOfFrame ();
		AdManager.ads.ShowBanner (true);
	}

	private IEnumerator RestartGame(){
		RandomScenes ();
		yield return new WaitForEndOfFrame ();	
		fade.SetBool ("in", true);
		fade.SetBool ("out", false);
		yield return new WaitForSeconds (1);
		backsound.Stop ();
		// With activation held back, Unity's reported progress stops at 0.9. The loop below
		// therefore waits roughly nine frames at 0.1 per frame, or fewer if progress is still low
		// when checked.
		AsyncOperation loading = SceneManager.LoadSceneAsync (sceneIndex);
		loading.allowSceneActivation = false;
		yield return new WaitForEndOfFrame ();
		float x = 0;
		while (x < loading.progress) {
			yield return null;
			x += 0.1f;
		}
		yield return new WaitForEndOfFrame ();
		loading.allowSceneActivation = true;
	}

	private IEnumerator ReloadGame(){
		fade.SetBool ("in", true);
		fade.SetBool ("out", false);
		yield return new WaitForSeconds (1);
		backsound.Stop ();
		AsyncOperation loading = SceneManager.LoadSceneAsync (SceneManager.GetActiveScene().buildIndex);
		loading.allowSceneActivation = false;
		yield return new WaitForEndOfFrame ();
		float x = 0;
		while (x < loading.progress) {
			yield return null;
			x += 0.1f;
		}
		yield return new WaitForEndOfFrame ();
		loading.allowSceneActivation = true;
	}

	private IEnumerator SwitchToMainMenu(){
		yield return new WaitForEndOfFrame ();	
		fade.SetBool ("in",true);
		fade.SetBool ("out",false);
		yield return new WaitForSeconds (1);
		// Loaded by name, so the build settings must contain a scene called Main Menu.
		AsyncOperation loading = SceneManager.LoadSceneAsync ("Main Menu");
		loading.allowSceneActivation = false;
		UI[4].SetActive (true);
		backsound.Stop ();
		yield return new WaitForSeconds (1);
		loading.allowSceneActivation = true;
	}

	/// <summary>
	/// Arms once the game has ended and gameoverSound is not playing; on finish that sound is never
	/// started, so it arms at once. Then it hides the banner, shows the interstitial and schedules
	/// the result panel.
	/// </summary>
	private void showAds(){
		if (GlobalValues.inc.IsGameover () || GlobalValues.inc.IsFinish ()) {
			if (!gameoverSound.isPlaying) {
				isAdsShow = true;
			}
		}

		if (isAdsShow && !isAdsDone) {
			isAdsDone = true;
			isAdsShow = false;
			AdManager.ads.ShowBanner (false);
			AdManager.ads.ShowInterstitial ();
			StartCoroutine (ienumSetUI());
		}
	}

	/// <summary>
	/// Integer Random.Range excludes 10, so RandomIndex is 1 to 9. Odd values pick build index 2
	/// and even values pick 3, so scene 2 comes up five times in nine.
	/// </summary>
	private void RandomScenes(){
		RandomIndex = Random.Range (1, 10);
		switch (RandomIndex) {
		case 1 :
			sceneIndex = 2;
			break;
		case 2 :
			sceneIndex = 3;
			break;
		case 3 :
			sceneIndex = 2;
			break;
		case 4 :
			sceneIndex = 3;
			break;
		case 5 :
			sceneIndex = 2;
			break;
		case 6 :
			sceneIndex = 3;
			break;
		case 7 :
			sceneIndex = 2;
			break;
		case 8 :
			sceneIndex = 3;
			break;
		case 9 :
			sceneIndex = 2;
			break;
		case 10 :
			sceneIndex = 3;
			break;
		default :
			sceneIndex = 2;
			break;
		}
	}

	public void DownloadPromotGames(string url){
		Application.OpenURL (url);
	}

	/// <summary>
	/// Plays once per scene; Reset clears the latch.
	/// </summary>
	public void PlayGameoverSound(){
		if (GlobalValues.inc.IsGameover () && !isPlayGameoverSounds) {
			isPlayGameoverSounds = true;
			gameoverSound.Play ();
		}
	}

	/// <summary>
	/// Read every frame by Mesin.EngineController; only setGas and setBreak write it.
	/// </summary>
	public bool gas{
		get;
		private set;
	}
		
	public bool breake{
		get;
		private set;
	}

	public void setGas(bool gas){
		this.gas = gas;
	}

	public void setBreak(bool breake){
		this.breake = breake;
	}
}
