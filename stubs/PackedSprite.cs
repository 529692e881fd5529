// Stand-in for the sprite-animation library (PackedSprite, AutoSpriteBase): it draws nothing; it keeps
// the current animation, times it, and at its end plays the next one or turns its object off.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpriteAnimation
{
	public string name;
	public float duration;          // 0: runs until another animation plays
	public string nextAnimation;
	public bool deactivateAtEnd;
}

public class AutoSpriteBase : MonoBehaviour
{
	public List<SpriteAnimation> animations = new List<SpriteAnimation>();
	public bool hidden;
	SpriteAnimation current;
	float timer;
	bool animating, paused;

	public bool Animating { get { return animating; } }
	public bool IsAnimating() { return animating; }
	public SpriteAnimation GetCurAnim() { return current; }

	public void PlayAnim(string name)
	{
		current = animations.Find(a => a.name == name) ?? new SpriteAnimation { name = name };
		timer = 0;
		animating = true;
	}
	public void PlayAnim(int index) { PlayAnim(index < animations.Count ? animations[index].name : index.ToString()); }
	public void PauseAnim() { paused = true; }
	public void UnpauseAnim() { paused = false; }
	public void Hide(bool hide) { hidden = hide; }
	public void Start() { if(current == null && animations.Count > 0) PlayAnim(0); }

	void Update()
	{
		if(!animating || paused || current.duration <= 0) return;
		timer += Time.deltaTime;
		if(timer < current.duration) return;
		animating = false;
		if(current.deactivateAtEnd) gameObject.SetActive(false);
		if(!string.IsNullOrEmpty(current.nextAnimation)) PlayAnim(current.nextAnimation);
	}
}

public class PackedSprite : AutoSpriteBase { }
