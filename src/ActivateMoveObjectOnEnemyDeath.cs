using UnityEngine;

public class ActivateMoveObjectOnEnemyDeath : MonoBehaviour {

	public GameObject objectToMove;
	BaseEnemy enemy;

	// Use this for initialization
	void Start () {
		enemy = GetComponentInChildren<BaseEnemy>();
	}
	
	// Update is called once per frame
	void Update () {
	
		if (enemy.IsDead())
		{
			Vector3 v = gameObject.transform.position;
			v.y = objectToMove.transform.position.y;
			objectToMove.transform.position = v;
			objectToMove.SetActive(true);
			enabled = false;
		}
	
	}
}
