using UnityEngine;

public class MoveLockOffSet : MonoBehaviour {
	public Vector3 offSet;
	public Transform follow;

	// Update is called once per frame
	void Update () {
		transform.position=follow.position+offSet;
	}
}
