// Stand-in for 2D Toolkit's tk2dSpriteAnimator: plays a clip of its library frame by frame, raises the clip's
// frame event, then AnimationCompleted when the clip ends (a looping clip starts over instead); with
// playAutomatically it plays its default clip on Start.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;
	public tk2dSpriteAnimation Library { get; set; }
	public float ClipFps { get; set; } = tk2dSpriteAnimationClip.FPS;
	public bool playAutomatically;

	private tk2dSpriteAnimationClip _clip;
	private float _frame;
	private bool _playing;

	private void Start()
	{
		if (playAutomatically) Play(GetClipByName(""));
	}

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		return Library != null ? Library.GetClipByName(name) : new tk2dSpriteAnimationClip { name = name };
	}

	public void Play() { Play(_clip ?? GetClipByName("")); }

	public void Play(string name) { Play(GetClipByName(name)); }

	public void Play(tk2dSpriteAnimationClip clip)
	{
		// Playing the clip that already plays goes on with it.
		if (_playing && _clip != null && clip.name == _clip.name) return;
		PlayFrom(clip, 0);
	}

	public void PlayFromFrame(string name, int frame) { PlayFrom(GetClipByName(name), frame); }

	public void SetFrame(int currFrame) { _frame = currFrame; }

	public void Stop() { _playing = false; }

	private void PlayFrom(tk2dSpriteAnimationClip clip, int frame)
	{
		_clip = clip;
		_frame = frame;
		_playing = true;
		ClipFps = tk2dSpriteAnimationClip.FPS;
	}

	private void Update()
	{
		if (!_playing) return;
		float last = _frame;
		_frame += Time.deltaTime * ClipFps;
		tk2dSpriteAnimationClip clip = _clip;
		if (last <= tk2dSpriteAnimationClip.EVENT_FRAME && _frame > tk2dSpriteAnimationClip.EVENT_FRAME && AnimationEventTriggered != null) {
			AnimationEventTriggered(this, clip, tk2dSpriteAnimationClip.EVENT_FRAME);
		}
		if (_frame < tk2dSpriteAnimationClip.FRAMES || clip != _clip) return;
		if (clip.loops) {
			_frame -= tk2dSpriteAnimationClip.FRAMES;
		} else {
			_playing = false;
			if (AnimationCompleted != null) AnimationCompleted(this, clip);
		}
	}
}
