/*
 * Drives the main menu. On start it resets shared state, picks the next level, fades in and shows
 * the stored highscore. Play fades out, sets the play flag and loads the chosen level, holding
 * activation for one second while a loading object shows. Escape opens an exit dialog with a video
 * ad, and the dialog can be closed or used to quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {
	[Header("Main Menu Obj Ui")]
	[SerializeField] private Text highscoretxt;
	[SerializeField] private Animator fade;
	[SerializeField] private GameObject[] ui;
	[SerializeField] private GameObject objFade;
	[SerializeField] private GameObject exitObj;
	[SerializeField] private AudioSource backsound;
	[SerializeField] private AudioSource sepeda;
	/// <summary>
	/// Blocks Escape from reopening the exit dialog until Exit(false) clears it.
	/// </summary>
	private bool isExit;
	private int sceneIndex;
	private int RandomIndex;
	void Start () {
		StartMenu ();
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape) && !isExit) {
			isExit = true;
			Exit (true);
		}
	}

	private IEnumerator playDone(){
		objFade.SetActive (true);
		yield return new WaitForEndOfFrame ();
		ui [0].SetActive (false);
		fade.SetBool ("in", true);
		fade.SetBool ("out", false);
		yield return new WaitForSeconds (1);
		// Single mode replaces the menu scene; activation is held so ui[1] stays visible for one
		// second before the switch.
		AsyncOperation loading = SceneManager.LoadSceneAsync (sceneIndex, LoadSceneMode.Single);
		loading.allowSceneActivation = false;
		ui [1].SetActive (true);
		GlobalValues.inc.setPlay (true);
		backsound.Stop ();
		sepeda.Stop ();
		yield return new WaitForSeconds (1);
		loading.allowSceneActivation = true;
	}

	/// <summary>
	/// Runs synchronously up to its first wait, so sceneIndex is already chosen when the menu
	/// opens, before Play is pressed.
	/// </summary>
	private IEnumerator ienumStart(){
		RandomScenes ();
		fade.SetBool ("in", false);
		fade.SetBool ("out", true);
		yield return new WaitForSeconds (1);
		objFade.SetActive (false);
	}

	/// <summary>
	/// RandomIndex is 1 to 9 because integer Random.Range excludes 10. Here 1, 3, 5 and 8 choose
	/// build index 2 and the rest choose 3, so scene 3 comes up five times in nine.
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
			sceneIndex = 3;
			break;
		case 8 :
			sceneIndex = 2;
			break;
		case 9 :
			sceneIndex = 3;
			break;
		case 10 :
			sceneIndex = 2;
			break;
		default :
			sceneIndex = 3;
			break;
		}
	}

	private void StartMenu(){
		Promotion.inc.RandomPromot ();
		StartCoroutine (ienumStart ());
		GlobalValues.inc.Reset ();
		isExit = false;
		ui [0].SetActive (true);
		ui[1].SetActive (false);
		fade.SetBool ("out", true);
		fade.SetBool ("in", false);
		// Highscore is stored as a string, with 0 shown when none is saved.
		highscoretxt.text = " Highscore : " + PlayerPrefs.GetString ("Highscore", "0"); 
	}

	public void Play(){
		KlikSounds.instance.Klik ();
		StartCoroutine (playDone ());
	}

	public void Exit(bool exit){
		KlikSounds.instance.Klik ();
		if (exit) {
			isExit = true;
			exitObj.SetActive (true);
			AdManager.ads.ShowVideoAds ();
		} else {
			isExit = false;
			exitObj.SetActive (false);
		}
	}

	public void Quit(){
		Application.Quit ();
	}

	public void DownloadPromotGames(string url){
		Application.OpenURL (url);
	}
}
