/*
 * Steers an object toward its target transform on the horizontal plane, and only while
 * CombatController allows enemies to fire. Each frame CalculateDirection turns the offset to the
 * target into a forward thrust, scaled by how well the object faces the target and how close it
 * is. RotateTowards then yaws toward the target. The thrust is applied as a Rigidbody force, or as
 * a translation when there is no Rigidbody. A jet effect emits at intervals while thrusting.
 */
using UnityEngine;

public class DroneMovement : MonoBehaviour
{
	public bool canSearch = true;

	public bool canMove = true;

	public float speed = 3f;

	public float turningSpeed = 5f;

	public float slowdownDistance = 0.6f;

	public float pickNextWaypointDist = 2f;

	public Transform target;

	public float forwardLook = 1f;

	public float endReachedDistance = 0.2f;

	protected float minMoveScale = 0.05f;

	protected Transform tr;

	protected Rigidbody rigid;

	[Header("Look and feel")]
	public Transform movementEffectLocation;

	public string movementEffectTag;

	protected EffectsItem movementEffect;

	public float movementEffectEmitWait;

	protected float movementEffectEmitWaitTimer;

	private Vector3 dir;

	private Vector3 targetPosition;

	private float targetDist;

	private float slowdown;

	private Vector3 forward;

	private float dot;

	private float sp;

	private Vector3 targetDirection;

	private bool fireJets;

	protected virtual void Awake()
	{
		tr = base.transform;
		rigid = GetComponent<Rigidbody>();
	}

	private void Start()
	{
		if (movementEffectTag != null)
		{
			movementEffect = EffectsController.effectscontroller.GetParticleByID(movementEffectTag);
		}
	}

	private void Update()
	{
		bool canFire = CombatController.combatcontroller.CanEnemyFire();
		Vector3 moveDirection = Vector3.zero;
		if (canFire)
		{
			moveDirection = CalculateDirection();
			RotateTowards(targetDirection);
		}
		if (rigid != null && canFire)
		{
			// The force is scaled by timeScale and by deltaTime times 60, so at 60 fps and normal
			// time scale the factor is about 1.
			rigid.AddForce(moveDirection * Time.timeScale * Time.deltaTime * 60f);
		}
		else
		{
			// When firing is not allowed, moveDirection stays zero, so this translation moves
			// nothing.
			tr.Translate(moveDirection * Time.deltaTime, Space.World);
		}
		if (movementEffect == null || !fireJets || !canFire)
		{
			return;
		}
		if (movementEffectEmitWaitTimer > movementEffectEmitWait)
		{
			movementEffect.Emit(movementEffectLocation.position, movementEffectLocation.forward, 1);
			movementEffectEmitWaitTimer = 0f;
		}
		else
		{
			movementEffectEmitWaitTimer += Time.deltaTime;
		}
	}

	protected virtual void RotateTowards(Vector3 dir)
	{
		if (!(target.position == Vector3.zero))
		{
			Quaternion rotation = tr.rotation;
			Quaternion targetRotation = Quaternion.LookRotation(dir);
			rotation = Quaternion.Slerp(rotation, targetRotation, turningSpeed * Time.deltaTime);
			Vector3 eulerAngles = rotation.eulerAngles;
			// Zeroing pitch and roll keeps the turn about the vertical axis only.
			eulerAngles.z = 0f;
			eulerAngles.x = 0f;
			rotation = Quaternion.Euler(eulerAngles);
			if (rigid != null)
			{
				rigid.rotation = rotation;
			}
			else
			{
				tr.rotation = rotation;
			}
		}
	}

	private Vector3 CalculateDirection()
	{
		dir = target.position - tr.position;
		targetPosition = target.position;
		fireJets = true;
		dir = targetPosition - tr.position;
		dir.y = 0f;
		targetDist = dir.magnitude;
		slowdown = Mathf.Clamp01(targetDist / slowdownDistance);
		// Jets stop within a tenth of slowdownDistance of the target, even though movement
		// continues until endReachedDistance.
		if (slowdown <= 0.1)
		{
			fireJets = false;
		}
		targetDirection = dir;
		if (targetDist <= endReachedDistance)
		{
			fireJets = false;
			return Vector3.zero;
		}
		forward = tr.forward;
		dot = Vector3.Dot(dir.normalized, forward);
		// For example, with speed 3, slowdownDistance 0.6 and a target 0.3 away straight ahead
		// (dot 1), slowdown is 0.5 and sp is 1.5. Facing away, the dot is floored at minMoveScale
		// 0.05, so sp is 0.075.
		sp = speed * Mathf.Max(dot, minMoveScale) * slowdown;
		return forward * sp;
	}
}
