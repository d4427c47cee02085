/*
 * Passes shield hit positions to the mobile forcefield, and exposes the first instance to start
 * through the static pshit.
 */
using UnityEngine;
using Forge3D;

public class PlayerShieldHit : MonoBehaviour
{
	private Transform shieldTransform;
	public GameObject shield;
	public Transform modelTransform;
	public float angle;

	public static PlayerShieldHit pshit;

	public LayerMask shieldLayer;
	Transform transformCache;
	private bool shieldOn;
	public Forcefield forcefield;
	public Forcefield_Mobile mobileForceField;
	private Vector3 poscache;
	private Vector3 angleCache;

	// Use this for initialization
	void Start()
	{
		// Only the first instance to run Start is kept, so later ones do not replace it.
		if (pshit == null)
		{
			pshit = this;
		}
		shieldTransform = shield.transform;
		transformCache = transform;
	}

	/// <summary>
	/// Sends the hit point to the mobile forcefield with a fixed strength of 1 when one is
	/// assigned; otherwise the hit is ignored.
	/// </summary>
	public void ShieldHit(Vector3 position)
	{
		if (mobileForceField != null)
		{
			mobileForceField.OnHit(position, 1f);
		}
	}
}
