using UnityEngine;

/// <summary>
/// The stage status box; MonsterCount holds the sub-stage counter text.
/// </summary>
public class NotificationText : MonoBehaviour {
	public GameObject MonsterCount;
}
