using UnityEngine;

public class EnableObjectIfFlagSet : BaseFlagWatcher {

	// Use this for initialization
	public GameObject enableObject;

	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
		
		base.Update();


		if (spent)
		{
			enableObject.SetActive(true);
			gameObject.SetActive(false);
		}
	}
}
