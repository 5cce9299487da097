/*
 * Gives a cloud a random sprite, then drives its Rigidbody2D at a constant horizontal speed only
 * while the game is not over, not finished and not in play. Otherwise it holds the cloud still,
 * and it destroys the cloud when it leaves a Destroy-tagged trigger.
 */
using UnityEngine;

public class Clouds : MonoBehaviour {
	private Rigidbody2D bodyClouds;
	[SerializeField] private float Xspeed;
	private Vector2 velocity;

	public Sprite[] sprite;
	SpriteRenderer render;

	void Start () {
		render = GetComponent<SpriteRenderer> ();
		// Needs at least one sprite; integer Random.Range excludes its upper bound, so x falls in
		// 0 to Length-1.
		if (sprite.Length > 1) {
			int x = Random.Range (0, sprite.Length);
			render.sprite = sprite [x];
		} else {
			render.sprite = sprite [0];
		}

		bodyClouds = GetComponent<Rigidbody2D> ();
		velocity = new Vector2 (Xspeed, 0);
	}

	void FixedUpdate () {
		if (!GlobalValues.inc.IsGameover() && !GlobalValues.inc.IsFinish() && !GlobalValues.inc.IsPlay()) {
			bodyClouds.velocity = velocity;
		} else {
			bodyClouds.velocity = new Vector2 (0, 0);
		}

	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.tag == "Destroy") {
			Destroy (this.gameObject);
		}
	}

}
