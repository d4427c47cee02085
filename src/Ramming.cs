using UnityEngine;

public class Ramming : MonoBehaviour {

    public int damage;

    public float minimumVelocity;
    public float maximumVelocity;

    /// <summary>
    /// Taking this notion from Orion 1, using an anim to control the hull damage given by successful rams
    /// </summary>
    public AnimationCurve damageCurve;
    private Rigidbody rb;

	// Use this for initialization
	void Start () {
        rb = GetComponent<Rigidbody>();
        damage = (int)(damage * LootboxController.instance.GetBonusValue(LootboxBonusType.RammingDamage));
	}

    public void ramIt(Collision other) {
        BaseEnemy be = other.gameObject.GetComponent<BaseEnemy>();
        if (be != null) {
            float curVelocity = rb.velocity.magnitude;
            if (curVelocity > minimumVelocity) {
                be.DoDamage(null,damageCurve.Evaluate((curVelocity - minimumVelocity) / (maximumVelocity - minimumVelocity)) * damage, DamageType.Normal);
            }
        }
    }
}
