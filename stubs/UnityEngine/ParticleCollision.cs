// Stand-in for the Unity engine's particle collision module: an emitter whose collision module sends messages hits
// the colliders its burst reaches, in the cone in front of it (shape angle and radius, reach startSpeed × startLifetime).
using System;
using System.Linq;

namespace UnityEngine
{
	public partial class ParticleSystem
	{
		[Serializable] public class CollisionModule { public bool enabled; public bool sendCollisionMessages = true; public LayerMask collidesWith = -1; }
		[Serializable] public class ShapeModule { public float angle = 25f; public float radius = 1f; }
		public CollisionModule collision = new CollisionModule();
		public ShapeModule shape = new ShapeModule();

		static ParticleSystem() { OnEmit = Physics.ParticleCollisions; }
	}

	public static partial class Physics
	{
		/// <summary>Each solid collider of the collision layers that the burst reaches gets one OnParticleCollision: the
		/// emitter's object is told the hit object, and the hit object is told the emitter's object.</summary>
		internal static void ParticleCollisions(ParticleSystem ps, int count)
		{
			var c = ps.collision;
			if (c == null || !c.enabled || !c.sendCollisionMessages || count <= 0 || ps.gameObject == null || !ps.gameObject.activeInHierarchy) return;
			var t = ps.transform; var origin = t.position; var forward = t.forward;
			float reach = ps.startSpeed * ps.startLifetime, tan = Mathf.Tan(Mathf.Clamp(ps.shape.angle, 0f, 89f) * Mathf.Deg2Rad);
			foreach (var col in Colliders(c.collidesWith, QueryTriggerInteraction.Ignore).ToList())
			{
				if (col.transform.IsChildOf(t)) continue;
				var v = col.WorldCenter - origin;
				float along = Vector3.Dot(v, forward), r = col.IsSphere ? col.WorldRadius : col.bounds.extents.magnitude;
				if (along < -r || along > reach + r || (v - forward * along).magnitude > ps.shape.radius + Mathf.Max(along, 0f) * tan + r) continue;
				Engine.SendToObject(ps.gameObject, "OnParticleCollision", col.gameObject);
				Engine.SendToObject(col.gameObject, "OnParticleCollision", ps.gameObject);
			}
		}
	}
}
