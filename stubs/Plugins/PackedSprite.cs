// Stand-in for the vendor's sprite-animation plug-in (PackedSprite): plays named animations by time only;
// nothing is drawn. The host gives each sprite its animations.
using System.Collections.Generic;
using UnityEngine;

public class PackedSprite : MonoBehaviour
{
	[System.Serializable]
	public class SpriteAnim
	{
		public string name;
		public float length = 0.5f;
		public bool loop;
		public string next = string.Empty;
		public bool deactivateAtEnd;
	}

	public List<SpriteAnim> animations = new List<SpriteAnim>();
	public int defaultAnim;
	public const float DefaultLength = 0.5f;

	SpriteAnim current;
	float elapsed;
	bool animating, paused, hidden;

	public bool Animating { get { return animating; } }

	public bool IsAnimating() { return animating; }

	public SpriteAnim GetCurAnim() { return current; }

	public void Start()
	{
		if (current == null && animations.Count > 0) PlayAnim(defaultAnim);
	}

	public void PlayAnim(string name)
	{
		SpriteAnim found = animations.Find(a => a.name == name);
		Play(found ?? new SpriteAnim { name = name, length = DefaultLength });
	}

	public void PlayAnim(int index)
	{
		Play(index < animations.Count ? animations[index] : new SpriteAnim { name = index.ToString(), length = DefaultLength });
	}

	void Play(SpriteAnim anim)
	{
		current = anim;
		elapsed = 0f;
		animating = true;
	}

	public void PauseAnim() { paused = true; }

	public void UnpauseAnim() { paused = false; }

	public void Hide(bool hide) { hidden = hide; }

	// The host's side: a hidden sprite is not drawn.
	public bool IsHidden() { return hidden; }

	void Update()
	{
		if (!animating || paused || current.loop) return;
		elapsed += Time.deltaTime;
		if (elapsed < current.length) return;
		if (current.next != string.Empty) PlayAnim(current.next);
		else animating = false;
		if (!animating && current.deactivateAtEnd) gameObject.SetActive(false);
	}
}
