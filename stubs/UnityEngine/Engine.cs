// Stand-in for Unity's UnityEngine (Unity 4 API): the scene, the messages, Instantiate's copy and the frame.
// Host is the host side, used by example/ only: assets, levels, input and the call that runs a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<string> levels = new List<string>();
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static bool buildingAssets, loading;
		internal static string levelToLoad;

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		class Routine { public MonoBehaviour owner; public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public float wakeAt; }
		static readonly List<Routine> routines = new List<Routine>();

		static MethodInfo Method(Type type, string name)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name), out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length > 0)) found = m;
			methods[(type, name)] = found;
			return found;
		}

		static void Invoke(MonoBehaviour mb, MethodInfo m, object arg)
		{
			try
			{
				object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (result is IEnumerator routine) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException;
				Console.WriteLine(inner.GetType().Name + ": " + inner.Message + " (" + mb.GetType().Name + "." + m.Name + ")");
				if (Environment.GetEnvironmentVariable("UNITY_STANDIN_TRACE") != null) Console.WriteLine(inner.StackTrace);
			}
		}

		internal static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m != null) Invoke(mb, m, null);
		}

		internal static void Send(GameObject go, string name, object arg, bool hasArg)
		{
			if (!go.InScene || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				MethodInfo m = Method(mb.GetType(), name);
				if (m != null) Invoke(mb, m, arg);
			}
		}

		static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || !go.activeInHierarchy) continue;
				if (c is MonoBehaviour mb)
				{
					if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
					if (mb.enabled && !mb.destroyed && go.activeInHierarchy) Call(mb, "OnEnable");
				}
				else c.OnEngineEnable();
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken && mb.enabled && !mb.destroyed)
				{
					Call(mb, "OnDisable");
					routines.RemoveAll(r => r.owner == mb);
				}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (loading) return;
			if (nowActive) Activate(go);
			else Deactivate(go);
		}

		internal static void ComponentAdded(Component c)
		{
			if (loading) return;
			if (c is MonoBehaviour mb) { mb.awoken = true; Call(mb, "Awake"); if (mb.enabled) Call(mb, "OnEnable"); }
			else c.OnEngineEnable();
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine { owner = owner };
			r.stack.Push(routine);
			routines.Add(r);
			Step(r);
			return new Coroutine();
		}

		// Runs a coroutine to its next yield; false when it has ended.
		static bool Step(Routine r)
		{
			while (r.stack.Count > 0)
			{
				bool more;
				try { more = r.stack.Peek().MoveNext(); }
				catch (Exception e) { Console.WriteLine(e.GetType().Name + ": " + e.Message); routines.Remove(r); return false; }
				if (!more) { r.stack.Pop(); continue; }
				object current = r.stack.Peek().Current;
				if (current is IEnumerator nested) { r.stack.Push(nested); continue; }
				r.wakeAt = current is WaitForSeconds wait ? Time.time + wait.seconds : Time.time;
				return true;
			}
			routines.Remove(r);
			return false;
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in scene.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (c is MonoBehaviour mb && mb.awoken && mb.enabled && !mb.destroyed) live.Add(mb);
			}
			return live;
		}

		static void Broadcast(string name, Func<MonoBehaviour, bool> filter)
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && filter(mb)) Call(mb, name);
		}

		static void Remove(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			scene.Remove(go);
			foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
		}

		/// <summary>
		/// Sends OnDisable to behaviours that were enabled and active but never sends OnDestroy,
		/// unlike Unity, which calls OnDestroy on each awoken behaviour it destroys.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				if (go.InScene && go.activeInHierarchy) Deactivate(go);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb && mb.awoken && mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
			routines.RemoveAll(r => r.owner.destroyed);
		}

		static void LoadLevel(string name)
		{
			foreach (GameObject go in scene.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			Application.loadedLevelName = name;
			loading = true;
			try { builders[name](); }
			finally { loading = false; }
			foreach (GameObject go in scene.ToArray())
				if (!go.destroyed && go.transform.parent == null && go.activeSelf) Activate(go);
			foreach (GameObject go in scene.ToArray())
				if (!go.destroyed) Send(go, "OnLevelWasLoaded", levels.IndexOf(name), true);
		}

		internal static void LoadPending()
		{
			while (levelToLoad != null)
			{
				string name = levelToLoad;
				levelToLoad = null;
				LoadLevel(name);
			}
		}

		static void DeliverStarts()
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (!mb.started && !mb.destroyed) { mb.started = true; Call(mb, "Start"); }
		}

		internal static GameObject mouseTarget;
		internal static Vector3? click;

		internal static void Frame()
		{
			// Each frame adds exactly 1/60 s, unlike Unity, where deltaTime is the measured time
			// of the last frame.
			Time.deltaTime = 1f / 60f;
			Time.time += Time.deltaTime;
			Time.frameCount++;

			DeliverStarts();
			Broadcast("Update", mb => mb.started);

			foreach (Routine r in routines.ToArray())
			{
				if (!routines.Contains(r)) continue;
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				// A routine stepped earlier in this frame, such as one started during Update that
				// yields null, has wakeAt equal to Time.time and is stepped again here in the same
				// frame. In Unity, a null yield resumes only on the next frame.
				if (Time.time >= r.wakeAt && r.wakeAt >= 0f) Step(r);
			}

			foreach (GameObject go in scene.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is ParticleSystem ps) ps.Advance(Time.deltaTime);

			// Start comes before a behaviour's first physics message, as in Unity.
			DeliverStarts();
			// Physics is stepped once per frame with the frame's delta, after Update and
			// coroutines. Unity instead steps it at its fixed timestep, possibly several times or
			// not at all per frame, and before Update.
			Physics.Step(Time.deltaTime);

			// A click lasts exactly one frame: the object hit gets OnMouseDown now and OnMouseUp
			// on the next frame, whatever the input does. Both come after Update and physics,
			// whereas Unity sends mouse messages when the button changes, before Update.
			if (mouseTarget != null) { GameObject up = mouseTarget; mouseTarget = null; Send(up, "OnMouseUp", null, false); }
			if (click.HasValue && Camera.main != null)
			{
				RaycastHit hit;
				if (Physics.Raycast(Camera.main.ScreenPointToRay(click.Value), out hit))
				{
					mouseTarget = hit.collider.gameObject;
					Send(mouseTarget, "OnMouseDown", null, false);
				}
				click = null;
			}

			Broadcast("LateUpdate", mb => mb.started);
			Broadcast("OnGUI", mb => mb.started);

			while (pendingDestroy.Count > 0)
			{
				Object[] doomed = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in doomed) DestroyNow(o);
			}
			LoadPending();

			Input.lastKeys = new HashSet<string>(Input.keys);
		}
	}

	internal static class Cloner
	{
		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType && t.Namespace == "UnityEngine") return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract;
		}

		static object Copy(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (value is Object o) { object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return value;
			if (value is Array array)
			{
				Array result = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) result.SetValue(Copy(array.GetValue(i), map), i);
				return result;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList result = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) result.Add(Copy(item, map));
				return result;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false)) return value;
			object copy = Activator.CreateInstance(t, true);
			CopyFields(value, copy, t, map, false);
			return copy;
		}

		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, bool engine)
		{
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
				if (!engine && (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType))) continue;
				f.SetValue(dst, Copy(f.GetValue(src), map));
			}
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			if (!src.activeSelf) go.SetActive(false);
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPos = src.transform.localPos;
			go.transform.localScl = src.transform.localScl;
			go.transform.localEuler = src.transform.localEuler;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
				pairs.Add((c, copy));
			}
			foreach (Transform child in src.transform.children)
			{
				if (child.destroyed) continue;
				GameObject childCopy = CopyTree(child.gameObject, map, pairs);
				childCopy.transform.parentT = go.transform;
				go.transform.children.Add(childCopy.transform);
			}
			return go;
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject srcRoot = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<(Component, Component)> pairs = new List<(Component, Component)>();
			bool wasBuilding = Engine.buildingAssets;
			Engine.buildingAssets = false;
			GameObject root;
			try { root = CopyTree(srcRoot, map, pairs); }
			finally { Engine.buildingAssets = wasBuilding; }
			foreach ((Component src, Component dst) in pairs)
			{
				for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
					if (t != typeof(MonoBehaviour))
						CopyFields(src, dst, t, map, t.Assembly == typeof(Object).Assembly);
				dst.AfterClone();
			}
			root.name = srcRoot.name + "(Clone)";
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			if (root.activeSelf) Engine.ActivationChanged(root, true);
			return (Object)map[original];
		}
	}

	// Host side, used by example/ only.
	public static class Host
	{
		sealed class AssetScope : IDisposable
		{
			readonly bool was;
			public AssetScope() { was = Engine.buildingAssets; Engine.buildingAssets = true; }
			public void Dispose() { Engine.buildingAssets = was; }
		}

		// GameObjects made inside this scope are assets: outside the scene, no messages, not found by Find.
		public static IDisposable Assets() { return new AssetScope(); }

		public static void RegisterResource(string name, Object asset) { Resources.assets[name] = asset; }

		public static void RegisterLevel(string name, Action build) { Engine.levels.Add(name); Engine.builders[name] = build; }

		public static void LoadFirstLevel() { Engine.levelToLoad = Engine.levels[0]; Engine.LoadPending(); }

		public static string SaveFolder { set { Application.persistentDataPath = value; } }

		public static int Seed { set { Random.seed = value; } }

		public static void SetKeys(IEnumerable<string> held) { Input.keys = new HashSet<string>(held); }

		public static Touch MakeTouch(int fingerId, Vector2 position, TouchPhase phase)
		{
			return new Touch { fingerId = fingerId, position = position, phase = phase };
		}

		public static void SetTouches(Touch[] touches) { Input.touches = touches; }

		public static void Click(Vector3 screenPoint) { Engine.click = screenPoint; }

		public static void Frame() { Engine.Frame(); }

		public static IEnumerable<GameObject> SceneObjects { get { return Engine.scene.ToArray(); } }
	}
}
