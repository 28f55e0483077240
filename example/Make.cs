// The start (example/): small helpers that build scene objects and prefabs in code, as the Unity editor
// would hold them. Blank art: renderers carry only a colour, texts and sprites only their state.
using UnityEngine;

public static class Make
{
	/// <summary>
	/// Layer 2 is the built-in ignore-raycast layer; 8 and 9 are the player and physics-stop
	/// layers.
	/// </summary>
	public const int IgnoreRaycastLayer = 2, PlayerLayer = 8, PhysicsStopLayer = 9;

	/// <summary>
	/// The position is set after parenting, so every caller passes world coordinates, not offsets
	/// from the parent. z defaults to 0.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent, float x, float y, float z = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Returns the same object, so deactivation can wrap a creation call inline.
	/// </summary>
	public static GameObject Inactive(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// The box is 4 deep in z.
	/// </summary>
	public static BoxCollider Box(GameObject go, float width, float height, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, 4f);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// A kinematic body gets no gravity; a dynamic one gets gravity.
	/// </summary>
	public static Rigidbody Body(GameObject go, bool kinematic)
	{
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.isKinematic = kinematic;
		body.useGravity = !kinematic;
		return body;
	}

	/// <summary>
	/// The renderer's material is set to white with the given alpha. Callers pass 0 for overlays
	/// and flashes that start unseen.
	/// </summary>
	public static Renderer Art(GameObject go, float alpha = 1f)
	{
		Renderer art = go.AddComponent<Renderer>();
		art.sharedMaterial.color = new Color(1, 1, 1, alpha);
		return art;
	}

	/// <summary>
	/// The text takes its parent's z, or 0 when the parent is null, so it stays in the parent's
	/// depth plane.
	/// </summary>
	public static TextMesh Text(string name, GameObject parent, float x, float y, string text = "")
	{
		TextMesh mesh = Obj(name, parent, x, y, parent == null ? 0f : parent.transform.position.z).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	/// <summary>
	/// The text goes on the object itself, not on a child.
	/// </summary>
	public static TextMesh Label(GameObject go, string text)
	{
		TextMesh mesh = go.AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	// A sprite's animations: name, length in seconds, looping, and the one that follows ("" for none).
	public static PackedSprite Sprite(GameObject go, params (string name, float length, bool loop, string next)[] anims)
	{
		// Animations are appended in argument order, so the first one passed is index 0, as the
		// electric blast setup relies on.
		PackedSprite sprite = go.AddComponent<PackedSprite>();
		foreach (var a in anims)
			sprite.animations.Add(new PackedSprite.SpriteAnim { name = a.name, length = a.length, loop = a.loop, next = a.next });
		return sprite;
	}

	public static PackedSprite SpriteChild(string name, GameObject parent, params (string, float, bool, string)[] anims)
	{
		// The child is placed exactly on its parent's position, including z.
		return Sprite(Obj(name, parent, parent.transform.position.x, parent.transform.position.y, parent.transform.position.z), anims);
	}

	public static ParticleSystem Particles(string name, GameObject parent, float duration, bool loop, bool playOnAwake)
	{
		Vector3 at = parent.transform.position;
		// The particle object is a child placed on its parent's position.
		ParticleSystem ps = Obj(name, parent, at.x, at.y, at.z).AddComponent<ParticleSystem>();
		ps.duration = duration;
		ps.loop = loop;
		ps.playOnAwake = playOnAwake;
		return ps;
	}

	// Floors and walls: tag Brick on layer Physics_Stop.
	public static GameObject Brick(GameObject room, float x, float y, float width, float height)
	{
		GameObject brick = Obj("Brick", room, x, y);
		brick.tag = "Brick";
		brick.layer = PhysicsStopLayer;
		Box(brick, width, height);
		return brick;
	}

	/// <summary>
	/// Triggers go on the ignore-raycast layer; solid boxes keep the default layer. z comes from
	/// the parent, or 0 for a null parent.
	/// </summary>
	public static T Add<T>(string name, GameObject parent, float x, float y, float width, float height, bool trigger = true) where T : Component, new()
	{
		GameObject go = Obj(name, parent, x, y, parent == null ? 0f : parent.transform.position.z);
		Box(go, width, height, trigger);
		if (trigger) go.layer = IgnoreRaycastLayer;
		return go.AddComponent<T>();
	}
}
