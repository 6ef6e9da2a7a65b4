// Stand-in for the Unity engine: physics queries, navigation, cameras, lights, renderers and audio.
// No physics simulation, no rendering and no sound: each part keeps the state its callers read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// Every collider is an axis-aligned box at its transform: size x lossy scale.
	public partial class Collider : Component
	{
		internal bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Vector3 size = Vector3.one;
		public Vector3 center;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
	}
	public partial class BoxCollider : Collider { }

	public partial struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}


	public static partial class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public const int AllLayers = ~0;

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			Vector3 dir = direction.normalized;
			var hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask))
			{
				Bounds b = c.bounds;
				// The hit normal is set to the reversed ray direction, not to the normal of the
				// face that was hit, as Unity gives it.
				float tMin = 0, tMax = maxDistance;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Mathf.Abs(dir[i]) < 1e-8f) { miss = origin[i] < b.min[i] || origin[i] > b.max[i]; continue; }
					float t1 = (b.min[i] - origin[i]) / dir[i], t2 = (b.max[i] - origin[i]) / dir[i];
					tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
					tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
					miss = tMin > tMax;
				}
				// tMin stays 0 only for a collider that holds the origin, and such a collider is not hit.
				if (!miss && tMin > 0) hits.Add(new RaycastHit { collider = c, distance = tMin, point = origin + dir * tMin, normal = -dir });
			}
			// Hits come back sorted nearest first here, while Unity's RaycastAll returns them in
			// no set order.
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(origin, direction, maxDistance, layerMask).Length > 0;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			return Colliders(layerMask).Where(c =>
			{
				Bounds b = c.bounds;
				var p = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
				return Vector3.Distance(p, position) <= radius;
			}).ToArray();
		}
	}

	public partial class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;
		/// <summary>
		/// The transform moves at once here, while Unity's MovePosition moves the body during the
		/// next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void AddExplosionForce(float force, Vector3 position, float radius)
		{
			Vector3 d = transform.position - position;
			if (radius > 0 && d.magnitude > radius) return;
			// The force is added straight to velocity, with no account of mass or the time step,
			// unlike Unity, which applies it as a force over the physics step.
			if (!isKinematic) velocity += d.normalized * force * (radius > 0 ? 1 - d.magnitude / radius : 1);
		}
	}

	public partial class Joint : Component { public Rigidbody connectedBody; }
	public partial class CharacterJoint : Joint { }

	public partial class Collision
	{
		public Collider collider { get; set; }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

	// With no navigation mesh every path is the straight line from start to target.
	public partial class NavMeshPath
	{
		internal Vector3[] m_Corners = new Vector3[0];
		public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
		public Vector3[] corners { get { return m_Corners; } }
	}

	public partial class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		bool m_HasPath;
		Vector3 m_Destination;
		NavMeshPath m_Path = new NavMeshPath();

		public Vector3 destination { get { return m_Destination; } set { SetDestination(value); } }
		public bool hasPath { get { return m_HasPath; } }
		/// <summary>
		/// This always returns true, whatever the target, while Unity's agent can fail when the
		/// target is off the navigation mesh.
		/// </summary>
		public bool SetDestination(Vector3 target)
		{
			m_Destination = target;
			m_HasPath = CalculatePath(target, m_Path);
			return m_HasPath;
		}
		public bool CalculatePath(Vector3 target, NavMeshPath path)
		{
			path.m_Corners = new[] { transform.position, target };
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}

		internal override void EngineUpdate()
		{
			if (!m_HasPath) return;
			Vector3 from = transform.position;
			// The agent moves at full speed from the first frame and turns at once, with none of
			// the acceleration or angular speed that Unity's agent applies.
			Vector3 to = Vector3.MoveTowards(from, m_Destination, speed * Time.deltaTime);
			transform.position = to;
			if ((to - from).sqrMagnitude > 0) transform.rotation = Quaternion.LookRotation(new Vector3(to.x - from.x, 0, to.z - from.z));
			if (Vector3.Distance(to, m_Destination) <= 1e-4f) m_HasPath = false;
		}
	}

	public partial class Camera : Behaviour
	{
		public int cullingMask = -1;
		public float fieldOfView = 60;
		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		// A plain perspective projection through the camera's transform.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)pixelWidth / pixelHeight;
			var local = new Vector3((position.x / pixelWidth * 2 - 1) * t * aspect, (position.y / pixelHeight * 2 - 1) * t, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}


	public partial class Light : Behaviour
	{
		public float intensity = 1;
		public Color color = Color.white;
	}

	public partial class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			// Any name gives a shader here, made on its first request, while Unity returns null
			// for a shader it cannot find.
			if (!s_Shaders.TryGetValue(name, out Shader s)) s_Shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public partial class Material : Object
	{
		readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; name = ""; }
		public Material(Material source) { shader = source.shader; name = source.name; CopyPropertiesFromMaterial(source); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string property, Color value) { m_Properties[property] = value; }
		public Color GetColor(string property) { return m_Properties.TryGetValue(property, out object v) && v is Color c ? c : Color.white; }
		public void SetFloat(string property, float value) { m_Properties[property] = value; }
		public float GetFloat(string property) { return m_Properties.TryGetValue(property, out object v) && v is float f ? f : 0; }
		public void CopyPropertiesFromMaterial(Material source) { foreach (var kv in source.m_Properties) m_Properties[kv.Key] = kv.Value; }
	}

	public partial class Renderer : Component
	{
		internal bool m_Enabled = true;
		Material m_SharedMaterial;
		bool m_OwnsMaterial;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material sharedMaterial { get { return m_SharedMaterial; } set { m_SharedMaterial = value; m_OwnsMaterial = false; } }
		// Reading the material gives this renderer its own copy, as in Unity.
		public Material material
		{
			get
			{
				if (!m_OwnsMaterial && m_SharedMaterial != null)
				{
					m_SharedMaterial = new Material(m_SharedMaterial) { name = m_SharedMaterial.name + " (Instance)" };
					m_OwnsMaterial = true;
				}
				return m_SharedMaterial;
			}
			set { sharedMaterial = value; }
		}
	}
	public partial class MeshRenderer : Renderer { }

	public partial class LineRenderer : Renderer
	{
		// A new line has two positions, as in Unity.
		Vector3[] m_Positions = { Vector3.zero, Vector3.forward };
		public int positionCount { get { return m_Positions.Length; } set { System.Array.Resize(ref m_Positions, value); } }
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
		public Vector3 GetPosition(int index) { return m_Positions[index]; }
	}

	public partial class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	// No sound: a played clip counts as playing until its length has passed (forever when looping).
	public partial class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		float m_PlayingUntil = -1;
		public bool isPlaying { get { return m_PlayingUntil >= 0 && (loop || Time.time < m_PlayingUntil); } }
		public void Play() { m_PlayingUntil = Time.time + (clip == null ? 0 : clip.length); }
		public void Stop() { m_PlayingUntil = -1; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) LastOneShot = clip; }
		// The last clip played with PlayOneShot, for the host to read.
		public AudioClip LastOneShot { get; private set; }
	}

	public partial class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public partial class Sprite : Object { }

	public partial class Canvas : Behaviour
	{
		public float scaleFactor = 1;
	}
}
