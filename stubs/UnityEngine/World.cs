// Stand-in for the Unity engine: the scene, the frame loop, coroutines, destruction and level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Root;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal readonly string m_MethodName;
		internal bool m_Done;
		object m_Wait;
		float m_WaitUntil;
		int m_Frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_Owner = owner;
			m_Root = routine;
			m_MethodName = methodName;
			if (routine != null) m_Stack.Push(routine);
			else m_Done = true;
		}

		internal bool Ready(bool endOfFrame)
		{
			if (m_Done) return false;
			if (endOfFrame) return m_Wait is WaitForEndOfFrame;
			if (m_Wait is WaitForEndOfFrame) return false;
			if (m_Wait is WaitForSeconds) return Time.time >= m_WaitUntil;
			if (m_Wait is Coroutine c) return c.m_Done;
			// A null yield waits for a later frame than the one it was made in.
			return Time.frameCount > m_Frame;
		}

		internal void Stop()
		{
			m_Done = true;
			m_Owner.m_Coroutines.Remove(this);
		}

		// Runs the routine up to its next yield.
		internal void Resume()
		{
			m_Wait = null;
			while (!m_Done && m_Stack.Count > 0)
			{
				IEnumerator top = m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Stop(); return; }
				if (m_Done) return;
				if (!more) { m_Stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { m_Stack.Push(nested); continue; }
				if (y is Coroutine c && c.m_Done) continue;
				m_Wait = y;
				m_Frame = Time.frameCount;
				if (y is WaitForSeconds w) m_WaitUntil = Time.time + w.m_Seconds;
				return;
			}
			if (!m_Done) Stop();
		}
	}

	// The loaded scene and the engine's frame.
	internal static class World
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<(Object obj, float at)> s_Destroys = new List<(Object, float)>();
		internal static bool s_Building, s_MakingAssets;
		static readonly List<GameObject> s_Built = new List<GameObject>();
		internal static string s_PendingLevel;
		internal static float s_FixedAccumulator;

		internal static IEnumerable<GameObject> Objects() { return s_Objects.Where(g => !g.m_Destroyed && !g.m_IsAsset).ToArray(); }

		internal static void Register(GameObject go)
		{
			s_Objects.Add(go);
			if (s_Building) s_Built.Add(go);
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject go in Objects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.m_Components.ToArray())
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject go in Objects())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components.ToArray())
						if (c is MonoBehaviour mb && !mb.m_Destroyed) yield return mb;
		}

		static bool Live(GameObject go) { return !go.m_IsAsset && !s_Building && go.activeInHierarchy; }

		internal static void OnComponentAdded(Component c)
		{
			if (c is MonoBehaviour mb && Live(c.gameObject)) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb.m_Destroyed || !mb.gameObject.activeInHierarchy) return;
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Messages.Call(mb, "Awake");
			}
			if (mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) Messages.Call(mb, "OnEnable");
		}

		static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.m_Children.ToArray())
				foreach (GameObject g in Subtree(child.gameObject)) yield return g;
		}

		internal static void OnActiveChanged(GameObject root, bool nowActive)
		{
			if (root.m_IsAsset || s_Building) return;
			foreach (GameObject go in Subtree(root).ToArray())
			{
				if (go != root && !go.m_ActiveSelf) continue;
				foreach (Component c in go.m_Components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
					if (nowActive) Wake(mb);
					else
					{
						if (mb.m_Enabled && mb.m_Awoken) Messages.Call(mb, "OnDisable");
						mb.StopAllCoroutines();
					}
				}
			}
		}

		// Runs Awake and OnEnable of everything a scene build created, once the whole scene exists.
		internal static void Build(Action build)
		{
			bool outer = !s_Building;
			s_Building = true;
			try { build(); }
			finally
			{
				if (outer)
				{
					s_Building = false;
					var built = s_Built.ToArray();
					s_Built.Clear();
					foreach (GameObject go in built)
						if (!go.m_IsAsset && go.activeInHierarchy)
							foreach (Component c in go.m_Components.ToArray())
								if (c is MonoBehaviour mb) Wake(mb);
				}
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (obj.m_DestroyPending && delay > 0) return;
			obj.m_DestroyPending = true;
			s_Destroys.Add((obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c, go.activeInHierarchy);
				go.m_Destroyed = true;
				if (go.transform.parent != null) go.transform.parent.m_Children.Remove(go.transform);
				s_Objects.Remove(go);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform here destroys its whole GameObject, unlike Unity, which
				// refuses and logs an error telling to destroy the GameObject instead.
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.m_Components.Remove(c);
			}
			else obj.m_Destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c is MonoBehaviour mb && mb.m_Awoken)
			{
				if (active && mb.m_Enabled) Messages.Call(mb, "OnDisable");
				mb.StopAllCoroutines();
				Messages.Call(mb, "OnDestroy");
			}
			c.m_Destroyed = true;
		}

		internal static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray()) if (!go.m_Destroyed) DestroyNow(go);
			s_Objects.Clear();
			s_Destroys.Clear();
			s_Built.Clear();
			s_Building = false;
			s_MakingAssets = false;
			s_PendingLevel = null;
			s_FixedAccumulator = 0;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (MonoBehaviour mb in Behaviours().ToArray())
				foreach (Coroutine co in mb.m_Coroutines.ToArray())
					if (!mb.m_Destroyed && co.Ready(endOfFrame)) co.Resume();
		}

		static void StartPending()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				var todo = Behaviours().Where(mb => mb.m_Awoken && !mb.m_Started && mb.m_Enabled).ToArray();
				if (todo.Length == 0) return;
				foreach (MonoBehaviour mb in todo)
				{
					if (mb.m_Destroyed || mb.m_Started || !mb.m_Enabled || !mb.gameObject.activeInHierarchy) continue;
					mb.m_Started = true;
					Messages.Call(mb, "Start");
				}
			}
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in Behaviours().ToArray())
				if (!mb.m_Destroyed && mb.m_Enabled && mb.m_Started && mb.gameObject.activeInHierarchy)
					Messages.Call(mb, message);
		}

		internal static void Step(float delta)
		{
			Time.BeginFrame(delta);
			StartPending();
			s_FixedAccumulator += delta * Time.timeScale;
			while (s_FixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
			{
				s_FixedAccumulator -= Time.fixedDeltaTime;
				Time.s_InFixed = true;
				try { CallAll("FixedUpdate"); } finally { Time.s_InFixed = false; }
			}
			EngineStandIn.BeforeUpdateHandlers?.Invoke();
			CallAll("Update");
			foreach (GameObject go in Objects())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components.ToArray())
						if (!c.m_Destroyed && (!(c is Behaviour b) || b.m_Enabled)) c.EngineUpdate();
			RunCoroutines(false);
			CallAll("LateUpdate");
			RunCoroutines(true);
			foreach (var d in s_Destroys.Where(d => d.at <= Time.time).ToArray())
			{
				s_Destroys.Remove(d);
				DestroyNow(d.obj);
			}
			Input.EndFrame();
			if (s_PendingLevel != null) LoadLevelNow();
		}

		static void LoadLevelNow()
		{
			string level = s_PendingLevel;
			s_PendingLevel = null;
			foreach (GameObject go in Objects().Where(g => g.transform.parent == null && !g.m_DontDestroy).ToArray()) DestroyNow(go);
			var survivors = Objects().ToArray();
			Application.s_LoadedLevelName = level;
			Build(() => { if (EngineStandIn.SceneBuilder != null) EngineStandIn.SceneBuilder(level); });
			int index = Application.loadedLevel;
			foreach (GameObject go in survivors)
				if (!go.m_Destroyed)
					foreach (Component c in go.m_Components.ToArray())
						if (c is MonoBehaviour mb && mb.m_Enabled && go.activeInHierarchy)
							Messages.Invoke(mb, Messages.Find(mb.GetType(), "OnLevelWasLoaded", 1), index);
		}
	}

	// Clones a hierarchy for Instantiate: every component with its serialized field values, references
	// inside the hierarchy pointing at the clones.
	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) return CloneAsset(original);
			var map = new Dictionary<Object, Object>();
			bool building = World.s_Building;
			World.s_Building = true;
			GameObject copy;
			try
			{
				copy = CopyObjects(source, map);
				copy.name = source.name + "(Clone)";
				copy.m_IsAsset = World.s_MakingAssets;
				foreach (var pair in map.ToArray())
					if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
				if (parent != null) copy.transform.SetParent(parent, false);
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			}
			finally { World.s_Building = building; }
			if (!building) World.Build(() => { });
			return map[original];
		}

		static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map)
		{
			bool rect = source.transform is RectTransform;
			var go = new GameObject(source.name, rect ? new[] { typeof(RectTransform) } : new Type[0]);
			go.tag = source.tag;
			go.layer = source.layer;
			go.m_ActiveSelf = source.m_ActiveSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			if (rect) ((RectTransform)go.transform).m_Rect = ((RectTransform)source.transform).m_Rect;
			foreach (Component c in source.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.m_GameObject = go;
				go.m_Components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in source.transform.m_Children)
			{
				CopyObjects(child.gameObject, map).transform.SetParent(go.transform, false);
			}
			return go;
		}

		static Object CloneAsset(Object original)
		{
			var copy = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, copy, new Dictionary<Object, Object>());
			copy.name = original.name + "(Clone)";
			return copy;
		}

		// Engine classes keep all their fields; game scripts only what Unity serializes.
		static bool Serialized(System.Reflection.FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		// A new script has what Unity's serializer gives it: empty strings, arrays and lists instead of null.
		internal static void InitSerialized(object obj, int depth = 0)
		{
			for (Type t = obj.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f) || f.GetValue(obj) != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(obj, "");
					else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(ft));
					else if (depth < 7 && ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)
					{
						object v = Activator.CreateInstance(ft);
						InitSerialized(v, depth + 1);
						f.SetValue(obj, v);
					}
				}
		}

		internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f) || f.Name == "m_Awoken" || f.Name == "m_Started") continue;
					f.SetValue(target, Remap(f.GetValue(source), map));
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			if (value is Object o) return map.TryGetValue(o, out Object m) ? m : value;
			if (value is Array a)
			{
				var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
				return na;
			}
			Type type = value.GetType();
			// Listeners added at run time are not serialized: a clone gets an empty event.
			if (value is Events.UnityEvent)
				return Activator.CreateInstance(type);
			if (value is IList list && type.IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(type);
				foreach (object item in list) nl.Add(Remap(item, map));
				return nl;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsValueType && type.Assembly != typeof(object).Assembly)
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map);
				return copy;
			}
			// Any other object, such as a dictionary or a class without the Serializable
			// attribute, is shared by reference with the clone here, while Unity does not
			// serialize such a field, so its clone keeps the field's own initial value.
			return value;
		}
	}
}
