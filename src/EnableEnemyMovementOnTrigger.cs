using UnityEngine;

public class EnableEnemyMovementOnTrigger : BaseFlagWatcher {

	public BaseEnemy[] enemiesToActivate;
	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();
		
		
		if (spent)
		{
			foreach (BaseEnemy be in enemiesToActivate)
			{
				be.ignoreMovementAI = false;
			}
			enemiesToActivate = null;
			gameObject.SetActive(false);
		}
	}

}
