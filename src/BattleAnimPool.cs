using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pooled battle-effect objects, each with a tk2dSpriteAnimator, made from the effect prefab.
/// </summary>
public class BattleAnimPool : MonoBehaviour {
	public GameObject effectPrefab;

	private List<GameObject> pool = new List<GameObject>();

	/// <summary>
	/// An inactive pooled object; the caller activates it.
	/// </summary>
	public GameObject GetObject() {
		GameObject free = pool.Find(o => !o.activeSelf);
		if (free == null) {
			free = Instantiate(effectPrefab);
			free.SetActive(false);
			free.transform.SetParent(transform, false);
			pool.Add(free);
		}
		return free;
	}
}
