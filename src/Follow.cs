/*
 * Copies the target's x each frame, keeping its own y and forcing z to 0.
 */
using UnityEngine;

public class Follow : MonoBehaviour {
	public Transform target;

	void Update () {
		this.transform.position = new Vector3 (target.position.x, this.transform.position.y, 0);
	}
}
