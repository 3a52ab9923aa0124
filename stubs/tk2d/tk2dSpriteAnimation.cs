// Stand-in for 2D Toolkit's tk2dSpriteAnimation: a clip library. Its clips are blank; `loops` names the ones that loop.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimation : MonoBehaviour
{
	public string[] loops = new string[0];
	private Dictionary<string, tk2dSpriteAnimationClip> _clips = new Dictionary<string, tk2dSpriteAnimationClip>();

	internal tk2dSpriteAnimationClip GetClipByName(string name)
	{
		tk2dSpriteAnimationClip clip;
		if (!_clips.TryGetValue(name, out clip)) {
			clip = new tk2dSpriteAnimationClip { name = name, loops = System.Array.IndexOf(loops, name) >= 0 };
			_clips[name] = clip;
		}
		return clip;
	}
}
