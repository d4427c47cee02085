/*
 * Turns on one of the rings, atmosphere or cracks objects at random on start. The integer
 * Random.Range excludes 3, so each has a one-in-three chance.
 */
using UnityEngine;

public class Planet : MonoBehaviour {

	public GameObject rings;
	public GameObject atmo;
	public GameObject cracks;

	void Start () {
		switch(Random.Range(0, 3)) {
			case 0:
				rings.SetActive(true);
				break;
			case 1:
				atmo.SetActive(true);
				break;
			case 2:
				cracks.SetActive(true);
				break;
			default:
				break;
		}
	}
}
