/*
 * Shakes the object it sits on. TriggerShake sets a timer, and until the timer runs out Update
 * jitters the position on x and y by up to STRENGTH each frame, then restores the position.
 */
using UnityEngine;

/// <summary>
/// Shakes the battle background.
/// </summary>
public class DamageBackgroundManager : MonoBehaviour {
	private const float STRENGTH = 5f;

	private float shakeTime;
	private Vector3 restPosition;

	public bool IsShaking() {
		return shakeTime > 0;
	}

	public void TriggerShake(float pTime) {
		// The rest point is taken only while the object is still; otherwise a jittered spot would
		// become the rest point.
		if (shakeTime <= 0) {
			restPosition = transform.position;
		}
		shakeTime = pTime;
	}

	void Update() {
		if (shakeTime <= 0) {
			return;
		}
		shakeTime -= Time.deltaTime;
		transform.position = shakeTime > 0
			? restPosition + new Vector3(Random.Range(-STRENGTH, STRENGTH), Random.Range(-STRENGTH, STRENGTH), 0)
			: restPosition;
	}
}
