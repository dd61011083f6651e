/*
 * Records sound requests instead of playing them: the chosen music path and the name of each
 * effect go into public properties that other code can read. Awake registers the instance that
 * GetInstance returns, so calls made before it get null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Background music per location theme and sound effects. Sound can't be heard here: what plays
/// is recorded.
/// </summary>
public class SoundManager : MonoBehaviour {
	private static SoundManager instance = null;

	public AudioClip creoFaint;
	public AudioClip[] elementRepeatable;

	public string music { get; private set; }
	public bool paused { get; private set; }
	public List<string> effectsPlayed { get; private set; } = new List<string>();

	public static SoundManager GetInstance() {
		return instance;
	}

	public void Awake() {
		instance = this;
	}

	public void GetBackgroundMusic(ELocation_Type pLocation) {
		music = "Music/" + ELocation_Type_Helper.GetMusicTag(pLocation);
	}

	public void PlaySfx(AudioClip pClip, float pPitch, float pVolume) {
		effectsPlayed.Add(pClip.name);
	}

	public void RandomizeSfx(params AudioClip[] pClips) {
		// Picks one clip uniformly; with no clips Next(0) gives 0 and the index throws.
		effectsPlayed.Add(pClips[GameManager.random.Next(pClips.Length)].name);
	}

	public void Pause() {
		paused = true;
	}

	public void Unpause() {
		paused = false;
	}
}
