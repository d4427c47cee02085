// Stand-in for the Unity engine's physics: sphere/box/capsule colliders (a mesh collider as its bounds), layers,
// rigidbodies integrated in the fixed step (no gravity: the game plays on the XZ plane), raycasts, overlaps, the layer collision matrix and
// trigger/collision messages. A moving body's solid sphere is pushed out of a kinematic body's solid sphere; no other
// colliders push each other apart.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	public struct LayerMask
	{
		public static readonly string[] names = new string[32];
		static LayerMask() { names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI"; }
		int mask;
		public int value { get => mask; set => mask = value; }
		public static implicit operator int(LayerMask m) => m.mask;
		public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
		public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
		public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";
		public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | (1 << l));
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();
		internal virtual bool IsSphere => false;
		internal virtual float WorldRadius => 0f;
		internal virtual Vector3 WorldCenter => bounds.center;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		protected Bounds BoxBounds(Vector3 center, Vector3 size)
		{
			var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
			return b;
		}
		public Vector3 ClosestPoint(Vector3 p)
		{
			if (IsSphere) { var d = p - WorldCenter; return d.magnitude <= WorldRadius ? p : WorldCenter + d.normalized * WorldRadius; }
			return bounds.ClosestPoint(p);
		}
		internal bool Live => enabled && !destroyed && gameObject != null && !gameObject.isAsset && gameObject.activeInHierarchy;
	}
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override bool IsSphere => true;
		internal override float WorldRadius { get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
		internal override Vector3 WorldCenter => transform.TransformPoint(center);
		public override Bounds bounds => new Bounds(WorldCenter, Vector3.one * WorldRadius * 2f);
	}
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds => BoxBounds(center, size);
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		/// <summary>
		/// Overlaps treat the capsule as the box around it, rounded ends included, unlike Unity,
		/// which tests the rounded capsule shape itself.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				var size = Vector3.one * radius * 2f;
				size[direction] = Mathf.Max(height, radius * 2f);
				return BoxBounds(center, size);
			}
		}
	}
	public class MeshCollider : Collider
	{
		public bool convex;
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds => BoxBounds(center, size);
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag, angularDrag = 0.05f, maxAngularVelocity = 7f;
		public bool isKinematic, useGravity = true, freezeRotation;
		internal Vector3 force, torque;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		public void AddForce(Vector3 f) => AddForce(f, ForceMode.Force);
		public void AddForce(Vector3 f, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: force += f / mass; break;
				case ForceMode.Acceleration: force += f; break;
				case ForceMode.Impulse: velocity += f / mass; break;
				case ForceMode.VelocityChange: velocity += f; break;
			}
		}
		public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * f, mode);
		public void AddTorque(Vector3 t) => AddTorque(t, ForceMode.Force);
		public void AddTorque(Vector3 t, ForceMode mode)
		{
			if (isKinematic) return;
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) torque += mode == ForceMode.Force ? t / mass : t;
			else angularVelocity += mode == ForceMode.Impulse ? t / mass : t;
		}
		/// <summary>
		/// Sets the transform at once, unlike Unity, where MovePosition on a kinematic body takes
		/// effect in the next physics step.
		/// </summary>
		public void MovePosition(Vector3 p) => transform.position = p;
		public void MoveRotation(Quaternion r) => transform.rotation = r;
		public void Sleep() { velocity = angularVelocity = Vector3.zero; }
		/// <summary>
		/// Does nothing in this stub; in Unity it wakes a sleeping body.
		/// </summary>
		public void WakeUp() { }
		internal void Integrate(float dt)
		{
			if (isKinematic) { force = torque = Vector3.zero; return; }
			velocity += force * dt;
			velocity *= Mathf.Clamp01(1f - drag * dt);
			angularVelocity += torque * dt;
			angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
			if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
			force = torque = Vector3.zero;
			transform.position += velocity * dt;
			if (!freezeRotation && angularVelocity.sqrMagnitude > 1e-12f)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity.normalized) * transform.rotation;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
	}
	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Collider otherCollider { get; set; }
	}
	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider?.gameObject;
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public static partial class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public const int AllLayers = -1;
		public static bool queriesHitTriggers = true;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly int[] ignoredLayers = new int[32];

		/// <summary>The layer collision matrix (a project setting): pairs of ignored layers get no trigger or collision messages.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) { ignoredLayers[layer1] |= 1 << layer2; ignoredLayers[layer2] |= 1 << layer1; }
			else { ignoredLayers[layer1] &= ~(1 << layer2); ignoredLayers[layer2] &= ~(1 << layer1); }
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) => (ignoredLayers[layer1] & (1 << layer2)) != 0;

		static IEnumerable<Collider> Colliders(int mask, QueryTriggerInteraction q) =>
			Engine.FindObjects(typeof(Collider)).Cast<Collider>().Where(c => c.Live && ((1 << c.gameObject.layer) & mask) != 0
				&& !(c.isTrigger && (q == QueryTriggerInteraction.Ignore || q == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers)));

		static bool RayHit(Collider c, Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			float dist;
			if (c.IsSphere)
			{
				var oc = ray.origin - c.WorldCenter; float r = c.WorldRadius;
				float b = Vector3.Dot(oc, ray.direction), cc = oc.sqrMagnitude - r * r;
				if (cc <= 0f) return false;
				float disc = b * b - cc;
				if (disc < 0f) return false;
				dist = -b - Mathf.Sqrt(disc);
			}
			else
			{
				var bd = c.bounds;
				if (bd.Contains(ray.origin) || !bd.IntersectRay(ray, out dist)) return false;
			}
			if (dist < 0f || dist > maxDistance) return false;
			var p = ray.GetPoint(dist);
			// For a box, capsule or mesh the normal points from the collider's center to the hit
			// point, unlike Unity, which gives the surface normal at the hit, such as a box face's
			// normal.
			hit = new RaycastHit { collider = c, point = p, distance = dist, normal = (p - c.WorldCenter).normalized };
			return true;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			var hits = new List<RaycastHit>();
			foreach (var c in Colliders(layerMask, q)) if (RayHit(c, ray, maxDistance, out var h)) hits.Add(h);
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			var all = RaycastAll(ray, maxDistance, layerMask, q);
			hitInfo = all.FirstOrDefault();
			return all.Length > 0;
		}
		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => RaycastAll(ray, maxDistance, layerMask, q).Length > 0;
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => Raycast(new Ray(origin, direction), maxDistance, layerMask, q);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, q);

		static bool SphereTouches(Collider c, Vector3 p, float r)
		{
			if (c.IsSphere) return (c.WorldCenter - p).sqrMagnitude <= (r + c.WorldRadius) * (r + c.WorldRadius);
			return c.bounds.SqrDistance(p) <= r * r;
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
			Colliders(layerMask, q).Where(c => SphereTouches(c, position, radius)).ToArray();

		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			var hits = new List<RaycastHit>();
			foreach (var c in Colliders(layerMask, q))
			{
				var center = c.WorldCenter;
				// The distance is where the collider's center projects onto the ray, clamped to
				// 0..maxDistance, not where the swept sphere first touches, as in Unity. A center
				// 3 units ahead and 1 unit to the side gives distance 3.
				float t = Mathf.Clamp(Vector3.Dot(center - ray.origin, ray.direction), 0f, maxDistance == Mathf.Infinity ? float.MaxValue : maxDistance);
				var p = ray.GetPoint(t);
				if (SphereTouches(c, p, radius)) hits.Add(new RaycastHit { collider = c, point = c.ClosestPoint(p), distance = t, normal = (p - center).normalized });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		static bool Overlap(Collider a, Collider b)
		{
			if (a.IsSphere && b.IsSphere) return SphereTouches(a, b.WorldCenter, b.WorldRadius);
			if (a.IsSphere) return SphereTouches(b, a.WorldCenter, a.WorldRadius);
			if (b.IsSphere) return SphereTouches(a, b.WorldCenter, b.WorldRadius);
			return a.bounds.Intersects(b.bounds);
		}

		/// <summary>One fixed step: integrate the rigidbodies, then send trigger and collision messages.</summary>
		internal static void Step(float dt)
		{
			foreach (var rb in Engine.FindObjects(typeof(Rigidbody)).Cast<Rigidbody>()) rb.Integrate(dt);
			var cols = Engine.FindObjects(typeof(Collider)).Cast<Collider>().Where(c => c.Live).ToList();
			var rbs = cols.Select(c => c.attachedRigidbody).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					var ra = rbs[i]; var rb = rbs[j];
					if (ra == null && rb == null || ra == rb || GetIgnoreLayerCollision(cols[i].gameObject.layer, cols[j].gameObject.layer)) continue;
					if (!Overlap(cols[i], cols[j])) continue;
					now.Add((cols[i], cols[j]));
					PushOut(cols[i], ra, cols[j], rb);
					PushOut(cols[j], rb, cols[i], ra);
				}
			foreach (var p in now) Notify(p, touching.Contains(p) ? "Stay" : "Enter");
			foreach (var p in touching) if (!now.Contains(p) && p.Item1.Live && p.Item2.Live) Notify(p, "Exit");
			touching = now;
		}
		/// <summary>As the engine's solver does, a moving body's solid sphere goes back to the surface of a kinematic body's solid sphere and loses its speed into it.</summary>
		static void PushOut(Collider c, Rigidbody body, Collider wall, Rigidbody wallBody)
		{
			if (body == null || body.isKinematic || wallBody == null || !wallBody.isKinematic || c.isTrigger || wall.isTrigger || !c.IsSphere || !wall.IsSphere) return;
			var d = c.WorldCenter - wall.WorldCenter; var n = d.normalized;
			body.transform.position += n * (c.WorldRadius + wall.WorldRadius - d.magnitude);
			var into = Vector3.Dot(body.velocity, n);
			if (into < 0f) body.velocity -= n * into;
		}
		static void Notify((Collider a, Collider b) p, string phase)
		{
			if (p.a.isTrigger || p.b.isTrigger)
			{
				SendBoth(p.a, "OnTrigger" + phase, p.b);
				SendBoth(p.b, "OnTrigger" + phase, p.a);
				return;
			}
			var ra = p.a.attachedRigidbody; var rb = p.b.attachedRigidbody;
			if ((ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) return;
			var va = ra != null ? ra.velocity : Vector3.zero; var vb = rb != null ? rb.velocity : Vector3.zero;
			var point = p.a.ClosestPoint(p.b.WorldCenter);
			SendBoth(p.a, "OnCollision" + phase, new Collision { collider = p.b, relativeVelocity = vb - va, contacts = new[] { new ContactPoint { point = point, otherCollider = p.b, normal = (p.a.WorldCenter - p.b.WorldCenter).normalized } } });
			SendBoth(p.b, "OnCollision" + phase, new Collision { collider = p.a, relativeVelocity = va - vb, contacts = new[] { new ContactPoint { point = point, otherCollider = p.a, normal = (p.b.WorldCenter - p.a.WorldCenter).normalized } } });
		}
		static void SendBoth(Collider self, string message, object arg)
		{
			Engine.SendToObject(self.gameObject, message, arg);
			var rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject) Engine.SendToObject(rb.gameObject, message, arg);
		}
	}
}
