/*
 * Keeps one click-sound player alive across scenes and mirrors the Sound preference into its mute
 * state, where 1 means muted.
 */
using UnityEngine;

public class KlikSounds : MonoBehaviour {
	private AudioSource sound;
	public static KlikSounds instance { get; private set; }
	private bool mute;
	void Awake () {
		sound = GetComponent<AudioSource> ();
		// A copy arriving with a later scene destroys itself, so instance keeps the first one.
		if(!instance){
			instance = this;
			DontDestroyOnLoad (this.gameObject);
		}else{
			Destroy(this.gameObject);
		}
	}

	void Start(){
		mute = false;
		if (PlayerPrefs.GetInt ("Sound", 0) == 1) {
			sound.mute = true;
			mute = true;
		} 
	}

	/// <summary>
	/// Polled each frame so a preference change made elsewhere applies at once; mute remembers the
	/// last applied state so the source is only touched on a change.
	/// </summary>
	void Update(){
		if (PlayerPrefs.GetInt ("Sound", 0) == 1 && !mute) {
			mute = true;
			sound.mute = true;
		} else if(PlayerPrefs.GetInt ("Sound", 0) == 0 && mute){
			mute = false;
			sound.mute = false;
		}
	}

	public void Klik(){
		sound.Play ();
	}
}
