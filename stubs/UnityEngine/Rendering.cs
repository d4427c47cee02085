// Stand-in for Unity's rendering types (Renderer, MeshRenderer, LineRenderer, MeshFilter, Mesh, Material, Shader, Sprite, ParticleSystem, StaticBatchingUtility): state only, nothing drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Shader property names and ids; Find hands back one shader object per name.</summary>
	public class Shader : Object
	{
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		static readonly Dictionary<int, string> names = new Dictionary<int, string>();
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		public static int PropertyToID(string name)
		{
			name = name ?? "";
			lock (ids)
			{
				if (ids.TryGetValue(name, out int id)) return id;
				id = ids.Count + 1;
				ids[name] = id;
				names[id] = name;
				return id;
			}
		}

		/// <summary>The property name an id stands for (null if unknown).</summary>
		public static string IDToName(int id)
		{
			lock (ids) return names.TryGetValue(id, out var n) ? n : null;
		}

		/// <summary>
		/// Always returns a shader, making one for an unknown name, unlike Unity, which returns
		/// null when no shader of that name is found.
		/// </summary>
		public static Shader Find(string name)
		{
			name = name ?? "";
			lock (shaders)
			{
				if (!shaders.TryGetValue(name, out var s) || s == null) shaders[name] = s = new Shader { name = name };
				return s;
			}
		}
	}

	/// <summary>A material: keeps the colors, floats and texture offsets/scales set on it, by property id.</summary>
	public class Material : Object
	{
		public Shader shader;
		public int renderQueue = -1;
		readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		readonly Dictionary<int, Vector2> offsets = new Dictionary<int, Vector2>();
		readonly Dictionary<int, Vector2> scales = new Dictionary<int, Vector2>();
		readonly HashSet<string> keywords = new HashSet<string>();

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		/// <summary>A copy of another material, with all of its properties.</summary>
		public Material(Material source)
		{
			if (source is null) return;
			name = source.name;
			CopyPropertiesFromMaterial(source);
		}

		public void CopyPropertiesFromMaterial(Material source)
		{
			shader = source.shader;
			renderQueue = source.renderQueue;
			foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
			foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
			foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
			foreach (var kv in source.scales) scales[kv.Key] = kv.Value;
			foreach (var k in source.keywords) keywords.Add(k);
		}

		static int Id(string name) => Shader.PropertyToID(name);

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }

		public bool HasProperty(string name) => HasProperty(Id(name));
		/// <summary>
		/// True only for properties set or copied on this material, unlike Unity, which checks the
		/// properties the shader declares.
		/// </summary>
		public bool HasProperty(int id) => colors.ContainsKey(id) || floats.ContainsKey(id) || offsets.ContainsKey(id) || scales.ContainsKey(id);

		/// <summary>Colors not set read as white.</summary>
		public void SetColor(string name, Color value) => colors[Id(name)] = value;
		public void SetColor(int id, Color value) => colors[id] = value;
		public Color GetColor(string name) => GetColor(Id(name));
		public Color GetColor(int id) => colors.TryGetValue(id, out var c) ? c : Color.white;

		public void SetFloat(string name, float value) => floats[Id(name)] = value;
		public void SetFloat(int id, float value) => floats[id] = value;
		public float GetFloat(string name) => GetFloat(Id(name));
		public float GetFloat(int id) => floats.TryGetValue(id, out var f) ? f : 0f;

		public void SetInt(string name, int value) => SetFloat(name, value);
		public void SetInt(int id, int value) => SetFloat(id, value);
		public int GetInt(string name) => (int)GetFloat(name);
		public int GetInt(int id) => (int)GetFloat(id);

		public void SetTextureOffset(string name, Vector2 value) => offsets[Id(name)] = value;
		public void SetTextureOffset(int id, Vector2 value) => offsets[id] = value;
		public Vector2 GetTextureOffset(string name) => GetTextureOffset(Id(name));
		public Vector2 GetTextureOffset(int id) => offsets.TryGetValue(id, out var v) ? v : new Vector2(0f, 0f);

		public void SetTextureScale(string name, Vector2 value) => scales[Id(name)] = value;
		public void SetTextureScale(int id, Vector2 value) => scales[id] = value;
		public Vector2 GetTextureScale(string name) => GetTextureScale(Id(name));
		public Vector2 GetTextureScale(int id) => scales.TryGetValue(id, out var v) ? v : new Vector2(1f, 1f);

		public void EnableKeyword(string keyword) => keywords.Add(keyword);
		public void DisableKeyword(string keyword) => keywords.Remove(keyword);
		public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
	}

	/// <summary>An image asset; only its name is kept.</summary>
	public class Sprite : Object
	{
		public Sprite() { }
		public Sprite(string name) { this.name = name; }
	}

	/// <summary>Mesh data: vertices, uvs and triangles. Arrays are copied in and out, as in Unity.</summary>
	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Vector3[] m_Normals = new Vector3[0];
		Vector2[] m_Uv = new Vector2[0];
		Vector2[] m_Uv2 = new Vector2[0];
		int[] m_Triangles = new int[0];

		public Mesh() { }
		/// <summary>A copy of another mesh's data (what MeshFilter.mesh makes on first use).</summary>
		public Mesh(Mesh source)
		{
			if (source is null) return;
			name = source.name;
			m_Vertices = (Vector3[])source.m_Vertices.Clone();
			m_Normals = (Vector3[])source.m_Normals.Clone();
			m_Uv = (Vector2[])source.m_Uv.Clone();
			m_Uv2 = (Vector2[])source.m_Uv2.Clone();
			m_Triangles = (int[])source.m_Triangles.Clone();
		}

		public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
		public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
		public Vector2[] uv { get => (Vector2[])m_Uv.Clone(); set => m_Uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
		public Vector2[] uv2 { get => (Vector2[])m_Uv2.Clone(); set => m_Uv2 = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
		public int[] triangles { get => (int[])m_Triangles.Clone(); set => m_Triangles = value == null ? new int[0] : (int[])value.Clone(); }
		public int vertexCount => m_Vertices.Length;

		public Bounds bounds
		{
			get
			{
				if (m_Vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
				Vector3 min = m_Vertices[0], max = m_Vertices[0];
				foreach (var v in m_Vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		public void Clear()
		{
			m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_Uv = new Vector2[0]; m_Uv2 = new Vector2[0]; m_Triangles = new int[0];
		}
		public void RecalculateBounds() { }
		/// <summary>
		/// Leaves the normals as they are, unlike Unity, which computes them from the triangles and
		/// vertices.
		/// </summary>
		public void RecalculateNormals() { }
	}

	/// <summary>Holds a mesh. Reading <see cref="mesh"/> gives this filter its own copy of the shared mesh, as Unity does.</summary>
	public class MeshFilter : Component
	{
		Mesh m_Mesh;
		[NonSerialized] Mesh ownMesh;

		public Mesh sharedMesh { get => m_Mesh; set { m_Mesh = value; ownMesh = null; } }
		public Mesh mesh
		{
			get
			{
				if (ownMesh == null)
				{
					ownMesh = m_Mesh != null ? new Mesh(m_Mesh) : new Mesh();
					ownMesh.name = (m_Mesh != null ? m_Mesh.name : "") + " Instance";
					m_Mesh = ownMesh;
				}
				return ownMesh;
			}
			set { m_Mesh = value; ownMesh = value; }
		}
	}

	/// <summary>
	/// Something drawn. Keeps enabled and its material; reading <see cref="material"/> gives this renderer its own
	/// copy of the shared material on first use (later reads return the same copy), as Unity does.
	/// </summary>
	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material m_Material;
		[NonSerialized] Material ownMaterial;
		public int sortingOrder;
		public string sortingLayerName = "Default";

		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		/// <summary>
		/// True when enabled and active, unlike Unity, where it means some camera actually sees the
		/// renderer.
		/// </summary>
		public bool isVisible => m_Enabled && gameObject != null && gameObject.activeInHierarchy;

		public Material sharedMaterial { get => m_Material; set { m_Material = value; ownMaterial = null; } }
		public Material material
		{
			get
			{
				if (ownMaterial == null)
				{
					ownMaterial = m_Material != null ? new Material(m_Material) : new Material((Shader)null);
					ownMaterial.name = (m_Material != null ? m_Material.name : "Default-Material") + " (Instance)";
					m_Material = ownMaterial;
				}
				return ownMaterial;
			}
			set { m_Material = value; ownMaterial = value; }
		}
		/// <summary>
		/// Only one material slot is kept: reads give at most one, and setting an array keeps only
		/// its first entry, unlike Unity, which keeps one material per submesh.
		/// </summary>
		public Material[] sharedMaterials { get => m_Material != null ? new[] { m_Material } : new Material[0]; set => sharedMaterial = value != null && value.Length > 0 ? value[0] : null; }
		public Material[] materials { get => new[] { material }; set => material = value != null && value.Length > 0 ? value[0] : null; }
	}

	public class MeshRenderer : Renderer { }

	/// <summary>A line through positions; positions grow as SetPosition needs them.</summary>
	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[] { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f) };
		public Color startColor = Color.white;
		public Color endColor = Color.white;
		public float startWidth = 1f;
		public float endWidth = 1f;
		public bool useWorldSpace = true;
		public bool loop;

		public int positionCount
		{
			get => m_Positions.Length;
			set
			{
				value = Math.Max(0, value);
				if (value == m_Positions.Length) return;
				var n = new Vector3[value];
				Array.Copy(m_Positions, n, Math.Min(value, m_Positions.Length));
				m_Positions = n;
			}
		}
		public int numPositions { get => positionCount; set => positionCount = value; }
		public void SetVertexCount(int count) => positionCount = count;

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0) return;
			if (index >= m_Positions.Length) positionCount = index + 1;
			m_Positions[index] = position;
		}
		public Vector3 GetPosition(int index) => index >= 0 && index < m_Positions.Length ? m_Positions[index] : Vector3.zero;
		public void SetPositions(Vector3[] positions)
		{
			if (positions == null) return;
			if (positions.Length > m_Positions.Length) positionCount = positions.Length;
			Array.Copy(positions, m_Positions, positions.Length);
		}
		public int GetPositions(Vector3[] positions)
		{
			if (positions == null) return 0;
			int n = Math.Min(positions.Length, m_Positions.Length);
			Array.Copy(m_Positions, positions, n);
			return n;
		}

		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	/// <summary>
	/// A particle system: Play/Stop/Pause/Clear/Emit keep their state, emitted particles are counted and live
	/// for startLifetime seconds of game time. Nothing is simulated; the physics part of the stand-in hooks
	/// <see cref="OnEmit"/> to raise particle collisions.
	/// </summary>
	public partial class ParticleSystem : Component
	{
		/// <summary>Raised on every Emit(count) and every Play() (with burstCount); set by the physics stand-in.</summary>
		public static Action<ParticleSystem, int> OnEmit;

		public bool loop = true;
		public float duration = 5f;
		public float startDelay;
		public float startLifetime = 5f;
		public float startSpeed = 5f;
		public float startSize = 1f;
		public float startRotation;
		public Color startColor = Color.white;
		public float gravityModifier;
		public float playbackSpeed = 1f;
		public int maxParticles = 1000;
		public float emissionRate = 10f;
		/// <summary>How many particles one Play() sends out, as far as OnEmit is told.</summary>
		public int burstCount = 1;

		[NonSerialized] bool playing;
		[NonSerialized] bool paused;
		[NonSerialized] float playStart;
		[NonSerialized] List<(float time, int count)> batches = new List<(float, int)>();
		/// <summary>Total particles emitted with Emit since creation (for reading back).</summary>
		[NonSerialized] public int emittedTotal;
		/// <summary>How many times Play() was called on this system.</summary>
		[NonSerialized] public int playCount;

		public bool isPlaying => playing && !paused && (loop || Time.time - playStart < startDelay + duration);
		public bool isPaused => paused;
		public bool isStopped => !isPlaying && !paused;
		public bool isEmitting => isPlaying;
		public float time => playing ? Mathf.Max(0f, Time.time - playStart - startDelay) : 0f;

		/// <summary>Particles alive now (each lives startLifetime seconds after its Emit).</summary>
		public int particleCount
		{
			get
			{
				float now = Time.time;
				batches.RemoveAll(b => now - b.time >= startLifetime);
				int n = 0;
				foreach (var b in batches) n += b.count;
				return Math.Min(n, maxParticles);
			}
		}

		public void Play() => Play(true);
		public void Play(bool withChildren)
		{
			foreach (var ps in Targets(withChildren)) ps.PlayOne();
		}
		void PlayOne()
		{
			if (paused) { playStart += Time.time - pausedAt; paused = false; }
			else if (!isPlaying) playStart = Time.time;
			playing = true;
			playCount++;
			OnEmit?.Invoke(this, burstCount);
		}
		[NonSerialized] float pausedAt;

		public void Stop() => Stop(true);
		public void Stop(bool withChildren)
		{
			foreach (var ps in Targets(withChildren)) { ps.playing = false; ps.paused = false; }
		}
		public void Pause() => Pause(true);
		public void Pause(bool withChildren)
		{
			foreach (var ps in Targets(withChildren))
				if (ps.isPlaying) { ps.paused = true; ps.pausedAt = Time.time; }
		}
		public void Clear() => Clear(true);
		public void Clear(bool withChildren)
		{
			foreach (var ps in Targets(withChildren)) ps.batches.Clear();
		}
		public bool IsAlive() => IsAlive(true);
		public bool IsAlive(bool withChildren)
		{
			foreach (var ps in Targets(withChildren)) if (ps.isPlaying || ps.particleCount > 0) return true;
			return false;
		}

		public void Emit(int count)
		{
			if (count <= 0) return;
			batches.Add((Time.time, count));
			emittedTotal += count;
			OnEmit?.Invoke(this, count);
		}

		IEnumerable<ParticleSystem> Targets(bool withChildren)
		{
			yield return this;
			if (!withChildren || gameObject == null) yield break;
			foreach (var ps in gameObject.GetComponentsInChildren<ParticleSystem>())
				if (!ReferenceEquals(ps, this)) yield return ps;
		}
	}

	/// <summary>Static batching does nothing here.</summary>
	public static class StaticBatchingUtility
	{
		public static void Combine(GameObject staticBatchRoot) { }
		public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
	}
}
