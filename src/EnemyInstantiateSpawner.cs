/*
 * Spawns copies of a prefab endlessly at random intervals, each placed within
 * randomDistanceFromStart of this object and optionally given a destination.
 */
using UnityEngine;

public class EnemyInstantiateSpawner : MonoBehaviour {
	public GameObject enemy;
	public bool setAITarget = false;
	public Transform locationAimingFor;
	public float minDelay;
	public float maxDelay;
	public float initialDelay = 5f;

	public float randomDistanceFromStart = 2f;
	// Use this for initialization
	void Start () {
		// Only the first spawn adds initialDelay; min 1, max 3 and initial 5 give 6 to 8 seconds.
		Invoke ("Spawn", Random.Range (minDelay, maxDelay) + initialDelay);
	}

	void Spawn() {
		GameObject spawnedEnemy = Instantiate (enemy);
        spawnedEnemy.SetActive(true);
		spawnedEnemy.transform.position = transform.position + Random.insideUnitSphere * randomDistanceFromStart;
		spawnedEnemy.transform.rotation = transform.rotation;
		if (setAITarget) {
			spawnedEnemy.GetComponent<EnemyMoveToLocationAfterSpawn>().locationAimingFor = locationAimingFor.position;
		}
		Invoke ("Spawn", Random.Range (minDelay, maxDelay));
	}
}
