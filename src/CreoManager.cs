using UnityEngine;

/// <summary>
/// Shows one creo on its scene object: its frames on the sprite renderer and the animator script.
/// </summary>
public class CreoManager : MonoBehaviour {
	private Creo creo;
	private bool initialised;

	/// <summary>
	/// Sets the object up for the creo; pPosition is its party slot, or -1 outside the party (the
	/// object shows the creo the same way in both).
	/// </summary>
	public void InitCreo(Creo pCreo, int pPosition = -1) {
		initialised = true;
		UpdateCreo(pCreo, pCreo.front);
	}

	public void UpdateCreo(Creo pCreo, bool pFront) {
		creo = pCreo;
		creo.front = pFront;
		Sprite[] frames = creo.GetFrames();
		AnimatorScript animator = GetComponent<AnimatorScript>();
		if (animator != null) {
			animator.animations.Clear();
			animator.animations.AddRange(frames);
		}
		SpriteRenderer renderer = GetComponent<SpriteRenderer>();
		if (renderer != null) {
			renderer.sprite = frames.Length > 0 ? frames[0] : null;
		}
	}

	public bool HasInit() {
		return initialised;
	}

	public Creo GetCreo() {
		return creo;
	}

	/// <summary>
	/// A fainted creo comes back on screen.
	/// </summary>
	public void ReviveCreo() {
		gameObject.SetActive(true);
		Animator animator = GetComponent<Animator>();
		if (animator != null) {
			animator.Play("CreoSummon");
		}
	}
}
