/*
 * While the play flag is off, spins this object in place about the z axis by speed degrees per
 * rendered frame, so the spin rate follows the frame rate.
 */
using UnityEngine;

public class PutarRoda : MonoBehaviour {
	[SerializeField] private float speed;
	private Transform target;
	private Vector3 zAxis = new Vector3 (0, 0, 1);

	void Start () {
		target = this.gameObject.GetComponent<Transform> ();
	}

	void Update () {
		if (!GlobalValues.inc.IsPlay ()) {
			transform.RotateAround (target.position, zAxis, speed);
		}

	}
}
