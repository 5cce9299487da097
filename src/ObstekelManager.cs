/*
 * Activates one randomly chosen obstacle from the array; the index is drawn in Awake and applied
 * in Start.
 */
using UnityEngine;

public class ObstekelManager : MonoBehaviour {
	public GameObject[] obstekel;
	private int obstekelIndexs;
	void Awake () {
		obstekelIndexs = Random.Range (0,obstekel.Length);
	}

	void Start () {
		obstekel [obstekelIndexs].SetActive (true);
	}

}
