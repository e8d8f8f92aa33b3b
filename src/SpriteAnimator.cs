using UnityEngine;
using System;

/// <summary>
/// Plays named animations frame by frame on the SpriteRenderer beside it. Facing is the sign of
/// the object's x scale, so a flip reaches its children.
/// </summary>
public class SpriteAnimator : MonoBehaviour
{
	[Serializable]
	public class Animation
	{
		public string name;
		public Sprite[] frames;
		public float frameRate = 30f;
	}

	public string playOnAwake;
	public Animation[] animations;

	public Animation CurrentAnimation { get; private set; }
	public int CurrentFrame { get; private set; }
	public bool Playing { get; private set; }

	private bool loop;
	private float frameTime;
	private SpriteRenderer spriteRenderer;

	// Awake is called when the script instance is being loaded.
	private void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		Play(playOnAwake, true);
	}

	private void Update()
	{
		if (!Playing)
		{
			return;
		}

		// A looping animation wraps; a one-shot one stops on its last frame.
		frameTime += Time.deltaTime * CurrentAnimation.frameRate;
		while (frameTime >= 1f && Playing)
		{
			frameTime -= 1f;
			if (CurrentFrame + 1 < CurrentAnimation.frames.Length)
			{
				CurrentFrame++;
			}
			else if (loop)
			{
				CurrentFrame = 0;
			}
			else
			{
				Playing = false;
			}
		}
		spriteRenderer.sprite = CurrentAnimation.frames[CurrentFrame];
	}

	public void Play(string name, bool loop = false, int frame = 0)
	{
		CurrentAnimation = Array.Find(animations, animation => animation.name == name);
		CurrentFrame = frame;
		this.loop = loop;
		frameTime = 0f;
		Playing = true;
		spriteRenderer.sprite = CurrentAnimation.frames[frame];
	}

	public void FlipTo(float direction)
	{
		if (direction != 0f)
		{
			Vector3 scale = transform.localScale;
			scale.x = Mathf.Sign(direction) * Mathf.Abs(scale.x);
			transform.localScale = scale;
		}
	}

	public int GetFacing()
	{
		return transform.localScale.x < 0f ? -1 : 1;
	}
}
