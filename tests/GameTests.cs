/*
 * Plays the game as a user would, through Program's typed lines and timed frame runs, and checks
 * the Status text, PlayerPrefs, ad state and component fields. Begin saves a highscore and an
 * unmuted Sound pref, restarts with Program.Start and returns the first status; Level then plays
 * on into a level. PlayerPrefs and the game's singletons are static, so each test sets what it
 * reads before starting. Timings count frames of 0.02 seconds, so Run(1) is about 50 frames.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// one class: the game's state is static, so the tests run one at a time
public class GameTests {
	static string Begin (string highscore = "0") {
		PlayerPrefs.SetString ("Highscore", highscore);
		PlayerPrefs.SetString ("Sound", "0");
		Program.Start ();
		return Program.Status ();
	}

	static string Level (string highscore = "0") {
		Begin (highscore);
		return Program.Line ("play");
	}

	static GameObject Bike { get { return GameObject.FindGameObjectWithTag ("Player"); } }

	static string Printed (Action act) {
		var old = Console.Out;
		var text = new StringWriter ();
		Console.SetOut (text);
		act ();
		Console.SetOut (old);
		return text.ToString ();
	}

	[Fact]
	public void MenuOpensWithTheSavedHighscoreAndAPromotion () {
		Assert.Contains ("scene Main Menu | on: menu | texts:  Highscore : 7 |", Begin ("7"));
		Assert.Contains (Promotion.inc.img.sprite, Promotion.inc.sprite);
		Assert.True (Program.Find<Animator> ().GetBool ("out"));
	}

	[Fact]
	public void PlayStopsTheMenuAndLoadsALevel () {
		Begin ();
		var roda = Program.Find<PutarRoda> ().transform;
		Program.Act ("play");
		// At 1.5 seconds, the loading panel shows while the music, clouds and wheels have stopped;
		// one second more and a level is active.
		Program.Run (1.5f);
		Assert.Contains ("on: fade loading |", Program.Status ());
		Assert.True (GlobalValues.inc.IsPlay ());
		Assert.All (Engine.objects.Where (g => g.name == "music"), g => Assert.False (g.GetComponent<AudioSource> ().isPlaying));
		Assert.Equal (0, Program.Find<Clouds> ().GetComponent<Rigidbody2D> ().velocity.x);
		var angle = roda.eulerAngles.z;
		Program.Run (0.1f);
		Assert.Equal (angle, roda.eulerAngles.z);
		Program.Run (1);
		Assert.Matches ("^scene Level [23] ", Program.Status ());
		Assert.False (GlobalValues.inc.IsPlay ());
	}

	[Fact]
	public void EscapeOpensTheLeaveDialogOnce () {
		Begin ();
		Assert.Contains ("on: menu exit |", Program.Line ("escape"));
		Assert.Equal ("video", AdManager.ads.last);
		AdManager.ads.last = null;
		Program.Line ("escape");
		Assert.Null (AdManager.ads.last);
		Assert.Contains ("on: menu |", Program.Line ("stay"));
		bool quit = false;
		Application.quitting += () => quit = true;
		Program.Act ("quit");
		Assert.True (quit);
	}

	[Fact]
	public void PromotionsOpenTheirLinks () {
		Begin ();
		var promo = Promotion.inc;
		// The url at the index of the shown sprite is the one the promotion must open.
		var picked = promo.url [Array.IndexOf (promo.sprite, promo.img.sprite)];
		Assert.Equal ("open " + picked, Printed (() => Program.Act ("promo")).Trim ());
		Assert.Equal ("open market://game", Printed (() => Program.Find<MainMenu> ().DownloadPromotGames ("market://game")).Trim ());
	}

	[Fact]
	public void CloudsComeDriftAndLeaveWhileWheelsSpin () {
		Begin ();
		var first = Program.Find<Clouds> ();
		Assert.Contains (first.GetComponent<SpriteRenderer> ().sprite, first.sprite);
		Program.Run (3);
		// Five seconds after the start, counting Begin's two, two clouds exist; the prefab is not
		// in Engine.objects and is not counted.
		Assert.Equal (2, Engine.objects.Count (g => g.GetComponent<Clouds> () != null));
		var x = first.transform.position.x;
		var roda = Program.Find<PutarRoda> ().transform;
		var angle = roda.eulerAngles.z;
		Program.Run (1);
		Assert.Equal (x + 2, first.transform.position.x, 1);
		Assert.NotEqual (angle, roda.eulerAngles.z);
		Program.Run (6);
		// Six more seconds carry it past x 10, where Run's trigger exit ends it, so its bool
		// conversion gives false.
		Assert.False ((bool)first);
	}

	[Fact]
	public void OneClickSoundPlaysAndMutes () {
		Begin ();
		Program.Line ("play");
		Program.Line ("menu");
		// Returning to the menu builds a klik object again, yet only one KlikSounds object may be
		// left.
		Assert.Single (Engine.objects, g => g.GetComponent<KlikSounds> () != null);
		var sound = KlikSounds.instance.GetComponent<AudioSource> ();
		Program.Act ("stay");
		Assert.True (sound.isPlaying);
		PlayerPrefs.SetString ("Sound", "1");
		// Mute follows the Sound pref within 0.1 seconds, about 5 frames: "1" mutes and "0"
		// unmutes.
		Program.Run (0.1f);
		Assert.True (sound.mute);
		PlayerPrefs.SetString ("Sound", "0");
		Program.Run (0.1f);
		Assert.False (sound.mute);
	}

	[Fact]
	public void LevelStartsAFreshRound () {
		Assert.Matches (@"^scene Level [23] \| on: hud \| texts: Score : 0 \| banner on,", Level ());
		Assert.True (Program.Find<Animator> ().GetBool ("out"));
		Assert.Single (Engine.objects, g => g.name.StartsWith ("obstacle ") && g.activeSelf);
	}

	[Fact]
	public void GasBrakeAndReleaseDriveTheRearWheel () {
		Level ();
		// The second AudioSource is the engine sound: pitch 3 under gas, 0.5 under brake.
		var engine = Bike.GetComponents<AudioSource> () [1];
		Assert.Contains ("| motor -1500 |", Program.Line ("gas"));
		Assert.Equal (3, engine.pitch, 3);
		// Each driven wheel joint adds about 13.1 units a second, so the 4 seconds that Line runs
		// carry the bike well past 20.
		Assert.True (Bike.transform.position.x > 20);
		Assert.Equal (Bike.transform.position.x, Program.Find<Follow> ().transform.position.x);
		Assert.Equal (Bike.transform.position.x, Program.Find<Bayangan> ().transform.position.x);
		// Released first, so that "brake" alone shows a used motor at speed 0, and the next
		// release frees it.
		Program.Act ("release");
		Assert.Contains ("| motor 0 |", Program.Line ("brake"));
		Assert.Equal (0.5f, engine.pitch);
		Assert.Contains ("| motor 0 (free) |", Program.Line ("release"));
	}

	[Fact]
	public void CoinAddsFive () {
		Level ();
		var coin = GameObject.FindGameObjectWithTag ("Coin");
		Assert.Contains ("texts: Score : 5 |", Program.Line ("coin"));
		Assert.False (coin.activeSelf);
		// The first coin is inactive now, so this reaches the second one and the score goes to 10.
		Program.Act ("coin");
		Assert.True (Bike.GetComponent<AudioSource> ().isPlaying);
		Assert.Equal (10, GlobalValues.inc.getScore ());
	}

	[Fact]
	public void CrashEndsTheRoundAfterTheGameoverSound () {
		Level ();
		Program.Act ("coin");
		Program.Act ("crash");
		Assert.Equal ("5", PlayerPrefs.GetString ("Highscore", "0"));
		// Half a second in, the gameover sound still plays and no ad has shown. By 1.2 seconds
		// every panel is off and an interstitial has shown.
		Program.Run (0.5f);
		Assert.True (Program.Find<GameManager> ().GetComponent<AudioSource> ().isPlaying);
		Assert.Null (AdManager.ads.last);
		Program.Run (0.7f);
		Assert.Contains ("on:  | texts:  | banner off, last ad interstitial", Program.Status ());
		Assert.Contains ("on: gameover | texts:  | banner off, last ad interstitial | motor 0 (free)", Program.Line ("gas"));
	}

	[Fact]
	public void FinishShowsTheScoreAndSavesTheHighscore () {
		Level ();
		Program.Act ("gas");
		Program.Act ("coin");
		Program.Act ("finish");
		Assert.False (GameManager.inc.gas);
		Assert.True (Program.Find<FinishContoller> ().GetComponent<AudioSource> ().isPlaying);
		Assert.Equal ("5", PlayerPrefs.GetString ("Highscore", "0"));
		Program.Run (3);
		Assert.Contains ("on: finish | texts: Score : 5 | banner off, last ad interstitial", Program.Status ());
	}

	// a better highscore is kept, a coin after the end and a second end are ignored
	[Theory]
	[InlineData ("crash")]
	[InlineData ("finish")]
	public void TheRoundEndsOnce (string end) {
		Level ("9");
		Program.Act ("coin");
		Program.Act (end);
		Program.Act ("coin");
		Assert.Equal (5, GlobalValues.inc.getScore ());
		GlobalValues.inc.AddScore (10);
		// The score is 15 now, above the saved 9, yet the second end saves nothing; the 5 at the
		// first end was below 9.
		Program.Act (end);
		Assert.Equal ("9", PlayerPrefs.GetString ("Highscore", "0"));
	}

	[Fact]
	public void ReloadRestartAndMenuLeaveTheRound () {
		Level ();
		Program.Act ("coin");
		Program.Act ("crash");
		var scene = SceneManager.GetActiveScene ().buildIndex;
		Assert.Contains ("on: hud | texts: Score : 0 |", Program.Line ("reload"));
		Assert.Equal (scene, SceneManager.GetActiveScene ().buildIndex);
		Assert.Matches (@"^scene Level [23] \| on: hud \| texts: Score : 0 ", Program.Line ("restart"));
		Program.Act ("menu");
		// The menu shows loading after 1.5 seconds and loads within 2 more, reading the highscore
		// of 5 that the crash saved.
		Program.Run (1.5f);
		Assert.Contains (" loading", Program.Status ());
		Program.Run (2);
		Assert.Contains ("scene Main Menu | on: menu | texts:  Highscore : 5 |", Program.Status ());
	}
}
