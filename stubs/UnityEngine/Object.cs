// Stand-in for Unity's UnityEngine (Unity 4 API): objects, game objects, components and behaviours.
// Only the members that src/ and example/ call; written from those callers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}

		public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.pendingDestroy.Add(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		internal bool keepOnLoad;
		bool active = true;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.buildingAssets;
			components.Add(new Transform { gameObject = this });
			if (!isAsset) Engine.scene.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool InScene { get { return !destroyed && !transform.root.gameObject.isAsset; } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (InScene && was != activeInHierarchy) Engine.ActivationChanged(this, activeInHierarchy);
		}

		/// <summary>
		/// Plain string comparison: a tag that is not defined just gives false here, unlike Unity,
		/// which throws.
		/// </summary>
		public bool CompareTag(string other) { return tag == other; }

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (InScene && activeInHierarchy) Engine.ComponentAdded(c);
			return c;
		}

		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false); }

		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.scene)
				if (go.name == name && !go.destroyed && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }

		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Collider collider { get { return owner.collider; } }
		public Renderer renderer { get { return owner.renderer; } }

		// Settings copied by Instantiate for engine components (fields declared below Component).
		internal virtual void AfterClone() { }
		internal virtual void OnEngineEnable() { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb && owner.InScene && owner.activeInHierarchy && mb.awoken)
					Engine.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) { Console.WriteLine(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class Coroutine { }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum Space { World, Self }

	public class Transform : Component
	{
		internal Vector3 localPos;
		internal Vector3 localScl = Vector3.one;
		internal Vector3 localEuler;
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 position
		{
			// Adds the parent's world position only, ignoring the parent's rotation and scale,
			// unlike Unity; the setter undoes the same sum, so with a parent at (1, 2, 0) setting
			// position (3, 3, 0) stores local (2, 1, 0).
			get { return parentT == null ? localPos : parentT.position + localPos; }
			set { localPos = parentT == null ? value : value - parentT.position; }
		}

		public Vector3 lossyScale
		{
			get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); }
		}

		public Vector3 eulerAngles
		{
			// Angles are added to the parent's, not composed as rotations the way Unity does, and
			// are never wrapped into 0 to 360.
			get { return parentT == null ? localEuler : parentT.eulerAngles + localEuler; }
			set { localEuler = parentT == null ? value : value - parentT.eulerAngles; }
		}

		public Quaternion rotation
		{
			get { Vector3 e = eulerAngles; return new Quaternion(e); }
			set { eulerAngles = value.eulerAngles; }
		}

		public Transform root { get { return parentT == null ? this : parentT.root; } }

		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 world = position;
				Vector3 worldEuler = eulerAngles;
				bool wasActive = owner.activeInHierarchy;
				bool wasInScene = owner.InScene;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (value != null) value.children.Add(this);
				position = world;
				eulerAngles = worldEuler;
				if (wasInScene && owner.InScene && wasActive != owner.activeInHierarchy)
					Engine.ActivationChanged(owner, owner.activeInHierarchy);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Transform FindChild(string name)
		{
			// Looks only at direct children by exact name, with no slash paths such as Unity's
			// Find accepts.
			foreach (Transform child in children)
				if (child.name == name && !child.destroyed) return child;
			return null;
		}

		Vector3 TurnByZ(Vector3 v)
		{
			// Only the world z angle turns the vector; x and y angles and scale are ignored,
			// unlike Unity's TransformDirection and Translate.
			float a = eulerAngles.z * Mathf.PI / 180f;
			return new Vector3(v.x * (float)Math.Cos(a) - v.y * (float)Math.Sin(a), v.x * (float)Math.Sin(a) + v.y * (float)Math.Cos(a), v.z);
		}

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? TurnByZ(translation) : translation;
		}

		public void Rotate(Vector3 eulers) { localEuler += eulers; }

		public Vector3 TransformDirection(Vector3 direction) { return TurnByZ(direction); }
	}
}
