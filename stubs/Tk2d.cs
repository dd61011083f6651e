// Stand-in for the 2D Toolkit sprite animator (a renderer, plain): Play starts a named clip that the
// frame loop advances. At a clip's end AnimationEventTriggered fires while it is set and the clip
// plays again; otherwise the clip stops and AnimationCompleted fires.
using System;
using UnityEngine;

public class tk2dSpriteAnimationClip {
	public string name;
}


public class tk2dSpriteAnimator : MonoBehaviour {
	/// <summary>Length of every clip, in seconds.</summary>
	public static float ClipLength = 1f;

	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

	private float clipTime;
	public tk2dSpriteAnimationClip CurrentClip { get; private set; }
	public bool Playing { get; private set; }

	public void Play(string pClip) {
		CurrentClip = new tk2dSpriteAnimationClip { name = pClip };
		clipTime = 0f;
		Playing = true;
	}

	public void Stop() {
		Playing = false;
	}

	public void StopAndResetFrame() {
		Playing = false;
		clipTime = 0f;
	}

	void Update() {
		if (!Playing) {
			return;
		}
		clipTime += Time.deltaTime;
		if (clipTime < ClipLength) {
			return;
		}
		tk2dSpriteAnimationClip clip = CurrentClip;
		clipTime = 0f;
		if (AnimationEventTriggered != null) {
			AnimationEventTriggered(this, clip, 0);
			if (CurrentClip != clip || (Playing && AnimationEventTriggered != null)) {
				return;
			}
		}
		Playing = false;
		if (AnimationCompleted != null) {
			AnimationCompleted(this, clip);
		}
	}
}
