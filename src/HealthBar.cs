using UnityEngine;

public class HealthBar : MonoBehaviour
{
    public BaseEnemy targetEnemy;
    RectTransform healthBar;
    public GameObject topLevelGO;
	// Use this for initialization
	void Start ()
    {
        healthBar = GetComponent<RectTransform>();		
	}
	
	// Update is called once per frame
	void Update ()
    {
        healthBar.localScale = new Vector3(targetEnemy.health/targetEnemy.startHealth, 1f, 1f);

        if (targetEnemy.health <= 0)
        {
            Destroy(topLevelGO);
        }

	}
}
