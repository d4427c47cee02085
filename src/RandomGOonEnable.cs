using UnityEngine;

public class RandomGOonEnable : MonoBehaviour {

	public GameObject[] objectsToEnable;

	void OnEnable()
	{
		//prevent multiple objects on, disable all then enable one
		for (int i = 0; i < objectsToEnable.Length; ++i) 
		{
			objectsToEnable [i].SetActive (false);
		}

		objectsToEnable [(int)Random.Range(0f, objectsToEnable.Length - 0.001f)].SetActive (true);
	}

}
