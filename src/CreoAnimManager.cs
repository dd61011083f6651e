using UnityEngine;

/// <summary>
/// The animators of a creo object: its summon effect, three slots each for boons, conditions and
/// effects, and the pool of battle effects played on it.
/// </summary>
public class CreoAnimManager : MonoBehaviour {
	public tk2dSpriteAnimator summonAnim;
	public tk2dSpriteAnimator[] boonAnim;
	public tk2dSpriteAnimator[] condAnim;
	public tk2dSpriteAnimator[] effectAnim;
	public BattleAnimPool battleAnimPool;

	public void SetIdle() {
		summonAnim.Stop();
		Animator animator = GetComponent<Animator>();
		if (animator != null) {
			animator.Play("CreoIdle");
		}
	}
}
