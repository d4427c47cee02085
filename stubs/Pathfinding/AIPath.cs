// Stand-in for A* Pathfinding Project's AIPath (3.x layout, global namespace) and the project's Pathfinding.AIPathAgent.
using UnityEngine;

/// <summary>Moves its object straight toward target at speed, turning to face it, until within endReachedDistance.</summary>
public class AIPath : MonoBehaviour
{
    public Transform target;
    public float speed = 3f;
    public bool canMove = true;
    public bool canSearch = true;
    public float endReachedDistance = 0.2f;
    public float turningSpeed = 5f;

    /// <summary>Movement applied in the last Update, in units per second.</summary>
    protected Vector3 velocity;

    void OnDisable()
    {
        velocity = Vector3.zero;
    }

    protected virtual void Update()
    {
        velocity = Vector3.zero;
        if (!canMove || !enabled || target == null)
        {
            return;
        }
        float dt = Time.deltaTime;
        Vector3 position = transform.position;
        Vector3 toTarget = target.position - position;
        float distance = toTarget.magnitude;
        if (distance <= endReachedDistance || dt <= 0f)
        {
            return;
        }

        // Turn around the Y axis only: the game plays on the XZ plane.
        Vector3 flat = new Vector3(toTarget.x, 0f, toTarget.z);
        if (flat.sqrMagnitude > 0f && turningSpeed > 0f)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(flat), turningSpeed * dt);
        }

        float step = Mathf.Min(speed * dt, distance - endReachedDistance);
        if (step > 0f)
        {
            Vector3 direction = toTarget / distance;
            transform.position = position + direction * step;
            velocity = direction * (step / dt);
        }
    }
}

namespace Pathfinding
{
    /// <summary>AIPath that also reports its velocity.</summary>
    public class AIPathAgent : AIPath
    {
        public Vector3 Velocity()
        {
            return velocity;
        }
    }
}
