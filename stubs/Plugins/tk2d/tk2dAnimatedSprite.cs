// Stand-in for the tk2d asset's animated sprite: clips played over game time, with the end-of-clip delegate.
using UnityEngine;

/// <summary>Stand-in clip: whoever builds the sprite gives its name, frame rate, frame count and loop.</summary>
public class tk2dSpriteAnimationClip
{
	public string name;
	public float fps;
	/// <summary>
	/// A count of frames only; in tk2d, frames is an array of frames and wrapMode sets looping.
	/// </summary>
	public int frames;
	public bool loop;

	public tk2dSpriteAnimationClip(string name, float fps, int frames, bool loop)
	{
		this.name = name;
		this.fps = fps;
		this.frames = frames;
		this.loop = loop;
	}
}

public class tk2dAnimatedSprite : MonoBehaviour
{
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);

	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
	public int clipId;
	public Vector3 scale = Vector3.one;
	public AnimationCompleteDelegate animationCompleteDelegate;

	bool playing;
	bool paused;
	float clipTime;

	public tk2dSpriteAnimationClip CurrentClip { get { return clipId < clips.Length ? clips[clipId] : null; } }

	public bool Playing { get { return playing; } }

	public bool Paused
	{
		get { return paused; }
		set { paused = value; }
	}

	public void Play() { Play(clipId); }

	public void Play(string name)
	{
		int id = System.Array.FindIndex(clips, c => c.name == name);
		if (id < 0) {
			Debug.LogError("tk2dAnimatedSprite has no clip " + name);
			return;
		}
		Play(id);
	}

	void Play(int id)
	{
		clipId = id;
		clipTime = 0;
		playing = true;
	}

	public void Stop() { playing = false; }
	public void Pause() { paused = true; }
	public void Resume() { paused = false; }

	/// <summary>
	/// Only time advances; tk2d also shows each frame's sprite.
	/// </summary>
	void Update()
	{
		tk2dSpriteAnimationClip clip = CurrentClip;
		if (!playing || paused || clip == null) {
			return;
		}
		clipTime += Time.deltaTime;
		if (!clip.loop && clipTime * clip.fps >= clip.frames) {
			playing = false;
			if (animationCompleteDelegate != null) {
				animationCompleteDelegate(this, clipId);
			}
		}
	}
}
