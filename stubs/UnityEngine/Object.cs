// Stand-in for the Unity engine: objects, components and their life cycle (no rendering, no sound).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		static int s_NextId = 1;
		internal readonly int m_InstanceId = s_NextId++;
		internal bool m_Destroyed;
		internal bool m_DestroyPending;
		string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public int GetInstanceID() { return m_InstanceId; }
		public override int GetHashCode() { return m_InstanceId; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null, null); }
		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, null, null, parent); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, position, rotation, null); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			World.ScheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Here any object in a hierarchy marks its root as kept. Unity instead ignores a
			// non-root object and logs a warning that the call works only for root GameObjects or
			// components on them.
			if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return World.FindObjects(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return World.FindObjects(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type) { return World.FindObjects(type).ToArray(); }
	}


	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public partial class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_DontDestroy;
		internal bool m_IsAsset;
		Transform m_Transform;

		/// <summary>
		/// Any string is accepted as a tag here, and looking up an unknown tag simply matches
		/// nothing. Unity throws, or reports an error, for a tag that is not defined in its tag
		/// manager.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_IsAsset = World.s_MakingAssets;
			bool rect = components.Contains(typeof(RectTransform));
			m_Transform = rect ? new RectTransform() : new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			World.Register(this);
			foreach (Type t in components)
				if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return !m_Destroyed && m_ActiveSelf && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
		}
		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (value == m_ActiveSelf) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			if (activeInHierarchy != was) World.OnActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			Cloner.InitSerialized(c);
			m_Components.Add(c);
			World.OnComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return m_Components.FirstOrDefault(c => !c.m_Destroyed && type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() { return m_Components.Where(c => !c.m_Destroyed && c is T).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			CollectChildren(this, includeInactive, list);
			return list.ToArray();
		}
		static void CollectChildren<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.m_Children.ToArray()) CollectChildren(child.gameObject, includeInactive, list);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null && !c.Equals(null)) return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in m_Components.ToArray())
					if (c is MonoBehaviour mb && !mb.m_Destroyed)
						received |= Messages.Send(mb, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			// Only the object's own name is compared here, so a name containing a slash finds
			// nothing. Unity's Find also accepts a slash-separated hierarchy path.
			return World.Objects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) { return World.Objects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
	}

	public partial class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public bool CompareTag(string t) { return m_GameObject.CompareTag(t); }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }

		// Engine components that do work each frame (navigation) override this.
		internal virtual void EngineUpdate() { }
	}

	public partial class Behaviour : Component
	{
		internal bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (value == m_Enabled) return;
				m_Enabled = value;
				if (gameObject.activeInHierarchy && this is MonoBehaviour mb && mb.m_Awoken)
					Messages.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started;
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value == null ? 0 : 1) ?? Messages.Find(GetType(), methodName, 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return StartCoroutine(routine, methodName);
		}
		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			var co = new Coroutine(this, routine, methodName);
			if (!gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!"); co.m_Done = true; return co; }
			m_Coroutines.Add(co);
			co.Resume();
			return co;
		}
		public void StopCoroutine(string methodName) { foreach (var c in m_Coroutines.Where(c => c.m_MethodName == methodName).ToArray()) c.Stop(); }
		public void StopCoroutine(IEnumerator routine) { foreach (var c in m_Coroutines.Where(c => c.m_Stack.Count > 0 && c.m_Stack.First() == routine || c.m_Root == routine).ToArray()) c.Stop(); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopAllCoroutines() { foreach (var c in m_Coroutines.ToArray()) c.Stop(); }

	}

	public partial class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Cloner.InitSerialized(so);
			Messages.Call(so, "Awake");
			Messages.Call(so, "OnEnable");
			return so;
		}
	}

	// Finds and calls script messages by name, as Unity does: the most derived declaration wins,
	// private ones and those of base classes included.
	internal static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo Find(Type type, string name, int maxParams)
		{
			var key = (type, name, maxParams);
			if (s_Cache.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= maxParams && !m.IsGenericMethodDefinition)
					.OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
				if (found != null) break;
			}
			s_Cache[key] = found;
			return found;
		}

		// Calls a message with no argument; an IEnumerator result runs as a coroutine.
		internal static void Call(object target, string name) { Invoke(target, Find(target.GetType(), name, 0), null); }

		internal static bool Send(MonoBehaviour target, string name, object value)
		{
			MethodInfo m = Find(target.GetType(), name, 1);
			if (m == null) return false;
			Invoke(target, m, value);
			return true;
		}

		internal static void Invoke(object target, MethodInfo m, object value)
		{
			if (m == null) return;
			try
			{
				object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
				if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
		}
	}
}
