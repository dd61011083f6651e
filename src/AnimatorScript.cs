using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The frames a creo object animates through.
/// </summary>
public class AnimatorScript : MonoBehaviour {
	public List<Sprite> animations = new List<Sprite>();
}
