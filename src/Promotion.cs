/*
 * Holds a static instance and shows a random promo image with its matching link. url needs an
 * entry for every sprite index, and link stays unset until RandomPromot runs.
 */
using UnityEngine.UI;
using UnityEngine;

public class Promotion : MonoBehaviour {
	public Image img;
	public Sprite[] sprite;
	public string[] url;
	public static Promotion inc { get; private set;}
	private string link;

	void Awake () {
		inc = this;	
	}
	public void RandomPromot(){
		int x = Random.Range (0, sprite.Length);
		img.sprite = sprite [x];
		link = url [x];
	}

	public void DownloadThisGames(){
		Application.OpenURL (link);
	}
}
