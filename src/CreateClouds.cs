/*
 * Spawns the cloud prefab at this position every rate seconds after a first delay of time seconds,
 * but only while no game-state flag is set.
 */
using UnityEngine;

public class CreateClouds : MonoBehaviour {
	[SerializeField] private GameObject awan;
	[SerializeField] private float rate;
	[SerializeField] private float time;

	void Start () {
		// InvokeRepeating finds the method by its string name, so renaming buatAwan silently stops
		// spawning.
		InvokeRepeating ("buatAwan", time, rate);
	}

	private void buatAwan(){
		if (!GlobalValues.inc.IsGameover() && !GlobalValues.inc.IsFinish() && !GlobalValues.inc.IsPlay()) {
			Instantiate (awan, transform.position, Quaternion.identity);
		}
	}

}
