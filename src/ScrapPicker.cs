/*
 * Shows one randomly chosen entry of scrapParts each time the object is enabled and hides the
 * others.
 */
using UnityEngine;

public class ScrapPicker : MonoBehaviour {

	public GameObject[] scrapParts;
	private int picked;



	void OnEnable()
	{
		// Integer Random.Range excludes its maximum, so picked runs from 0 to Length-1.
		picked = System.Convert.ToInt32 (Mathf.Floor (Random.Range(0,scrapParts.Length)));

		for (int i = 0; i < scrapParts.Length; ++i) 
		{
			if (i != picked) 
			{
				if (scrapParts [i].activeInHierarchy) 
				{
					scrapParts [i].SetActive (false);
				}
			} 
			else 
			{
				if (!scrapParts [i].activeInHierarchy) 
				{
					scrapParts [i].SetActive (true);
				}
			}
		}
	}
}
