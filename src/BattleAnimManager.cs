using System;
using UnityEngine;

/// <summary>
/// Plays a move's effects on pooled objects at the target; the finish callback runs once, when the
/// move's last effect has completed.
/// </summary>
public class BattleAnimManager : MonoBehaviour {
	private Action onFinish;
	private int playing;

	public void SetOnFinishCallback(Action pOnFinish) {
		onFinish = pOnFinish;
	}

	/// <summary>
	/// A move sets its callback and plays at once; a callback left on a manager that plays nothing
	/// belongs to a move that plays elsewhere, and is dropped.
	/// </summary>
	void Update() {
		if (playing == 0) {
			onFinish = null;
		}
	}

	public void NormalAnim(CreoAnimManager pTarget, string pClip, int pCount, bool pBuffed, float pScale = 1f, bool pFlipX = false, bool pFlipY = false) {
		Play(pTarget, pBuffed ? pClip + "Elite" : pClip, pCount);
	}

	public void Beam(CreoAnimManager pAttacker, GameObject pTarget, bool pReverse, bool pBuffed, EElements pElement) {
		Play(pAttacker, pElement + "Beam", 1);
	}

	public void Shot(CreoAnimManager pAttacker, GameObject pTarget, bool pMultiElement, bool pBuffed, EElements pElement, float pCount, float pDelay, float pScale) {
		Play(pAttacker, pElement + "Shot", (int)pCount);
	}

	public void Shot(CreoAnimManager pAttacker, GameObject pTarget, bool pMultiElement, bool pBuffed, EElements pElement, float pCount, float pDelay, Color pTint, float pScale, bool pSelf) {
		Play(pAttacker, pElement + "Shot", (int)pCount);
	}

	public void Blast(CreoAnimManager pTarget, EElements pElement, bool pBuffed, float pCount, float pDelay, float pScale) {
		Play(pTarget, pElement + "Blast", (int)pCount);
	}

	public void Explosion(CreoAnimManager pTarget, EElements pElement, bool pBuffed, float pCount, float pDelay, float pScale, bool pSelf = false) {
		Play(pTarget, pElement + "Explosion", (int)pCount);
	}

	public void Meteor(CreoAnimManager pTarget, EElements pElement, bool pBuffed, float pCount, float pDelay, float pScale, bool pSelf = false, int pRows = 1) {
		Play(pTarget, pElement + "Meteor", (int)pCount);
	}

	/// <summary>
	/// Plays the clip pCount times, each on its own pooled object at the target.
	/// </summary>
	private void Play(CreoAnimManager pTarget, string pClip, int pCount) {
		for (int i = 0; i < Math.Max(1, pCount); i++) {
			GameObject effect = pTarget.battleAnimPool.GetObject();
			effect.transform.position = pTarget.transform.position;
			tk2dSpriteAnimator sprite = effect.GetComponent<tk2dSpriteAnimator>();
			playing++;
			effect.SetActive(true);
			sprite.Play(pClip);
			sprite.AnimationCompleted = (tk2dSpriteAnimator pSprite, tk2dSpriteAnimationClip pDone) => {
				pSprite.AnimationCompleted = null;
				effect.SetActive(false);
				playing--;
				if (playing == 0 && onFinish != null) {
					Action finish = onFinish;
					onFinish = null;
					finish();
				}
			};
		}
	}
}
