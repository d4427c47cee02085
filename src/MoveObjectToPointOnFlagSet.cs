using UnityEngine;

public class MoveObjectToPointOnFlagSet : BaseFlagWatcher {

	// Use this for initialization

	public Transform moveThis;
	public Transform toThisPoint;
	public float delay = 3.0f;
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();


		if (spent)
				{
			delay -= Time.deltaTime;
			if (delay <= 0)
			{
				moveThis.position = toThisPoint.position;
				gameObject.SetActive(false);
			}
				}
	}
}
