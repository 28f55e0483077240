// Stand-in for Unity's UnityEngine (Unity 4 API): cameras, renderers, texts, audio, GUI, particles and the
// Android bridge, holding state only; nothing is drawn or played.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float depth;
		public Rect rect = new Rect(0, 0, 1, 1);
		float fixedAspect = -1f;

		public float aspect
		{
			get { return fixedAspect > 0f ? fixedAspect : Screen.width * rect.width / (Screen.height * rect.height); }
			set { fixedAspect = value; }
		}

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.scene)
				{
					if (go.destroyed || go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}

		// Orthographic: from the screen point at the camera's position, along +z.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float vx = (position.x / Screen.width - rect.x) / rect.width;
			float vy = (position.y / Screen.height - rect.y) / rect.height;
			Vector3 p = transform.position;
			return new Ray(new Vector3(p.x + (vx * 2f - 1f) * orthographicSize * aspect, p.y + (vy * 2f - 1f) * orthographicSize, p.z), Vector3.forward);
		}
	}

	public class Material
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat = new Material();

		public Material material { get { return mat; } set { mat = value; } }
		/// <summary>
		/// Unlike Unity, where material gives a renderer its own copy and sharedMaterial the asset
		/// shared by every renderer using it, both return the same object here, which AfterClone
		/// copies for each clone.
		/// </summary>
		public Material sharedMaterial { get { return mat; } set { mat = value; } }

		internal override void AfterClone() { mat = new Material { color = mat.color, mainTexture = mat.mainTexture }; }
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class TextAsset : Object
	{
		public string text { get; set; }
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
	}

	public class AudioListener : Behaviour { }

	public class GUILayer : Behaviour { }

	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;

		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		public Color startColor = Color.white;
		public float emissionRate = 10f;
		public float time;
		bool playing, paused;

		public bool isPlaying { get { return playing && !paused; } }

		public void Play() { playing = true; paused = false; }
		public void Stop() { playing = false; paused = false; }
		public void Pause() { paused = true; }
		public void Clear() { }
		/// <summary>
		/// Unity's IsAlive stays true after Stop while emitted particles remain. Here both
		/// overloads follow the playing flag alone, and withChildren is ignored.
		/// </summary>
		public bool IsAlive() { return playing; }
		public bool IsAlive(bool withChildren) { return playing; }

		internal override void OnEngineEnable() { if (playOnAwake) { time = 0f; Play(); } }

		internal void Advance(float dt)
		{
			if (!isPlaying) return;
			time += dt;
			if (time >= duration)
			{
				if (loop) time -= duration;
				else { time = duration; playing = false; }
			}
		}
	}

	// The Android bridge: plain; an AndroidJavaObject result is a new empty one, other results their default.
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject() { }

		static T Result<T>()
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject();
			return default(T);
		}

		public T Call<T>(string methodName, params object[] args) { return Result<T>(); }
		public T Get<T>(string fieldName) { return Result<T>(); }
		public T GetStatic<T>(string fieldName) { return Result<T>(); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
