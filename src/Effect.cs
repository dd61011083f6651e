/*
 * One timed battle effect slot, where an id of NONE means the slot is empty. Upgrade fills an
 * empty slot, replaces the id with the combined upgrade from EEffects_Helper, or refreshes a
 * matching one. Update then counts whole seconds of frame time down from DURATION and calls Reset
 * at 0, which also hides the animator.
 */
using System;
using UnityEngine;

public class Effect {
	private const string DESCRIPTION = "Battle_Descriptions/";
	private const int DURATION = 10;
	[Newtonsoft.Json.JsonIgnore]
	private Sprite thumbnail;
	[Newtonsoft.Json.JsonIgnore]
	private float timer;
	private tk2dSpriteAnimator animator;
	private Creo effectedCreo;

	public Effect() {
	}

	public Effect(EEffects pID) {
		this.id = pID;
	}

	public EEffects id {
		get;
		private set;
	}
	public int duration {
		get;
		private set;
	}

	public void Update() {
		if(this.id.Equals(EEffects.NONE)) {
			return;
		}
		// The timer collects frame time and takes one from duration per full second, so a fresh
		// effect lasts about 10 seconds.
		timer += Time.deltaTime;
		if(timer >= 1f) {
			timer = 0f;
			this.duration--;
		}

		if(this.duration == 0) {
			this.Reset ();
		}
	}

	public bool Upgrade(EEffects pEffect, Creo pEffectedCreo, tk2dSpriteAnimator pAnimator) {
		if(this.id.Equals(EEffects.NONE)) {
			this.id = pEffect;
			this.ResetDuration ();
			this.animator = pAnimator;
			this.effectedCreo = pEffectedCreo;
			this.animator.gameObject.SetActive (true);
			this.animator.Play (this.id.ToString ());
			// Only filling an empty slot returns true; an upgrade or refresh returns false, so the
			// caller's loop goes on to later slots.
			return true;
		}

		if(!EEffects_Helper.Upgrade(this.id, pEffect).Equals(EEffects.NONE)) {
			this.id = EEffects_Helper.Upgrade (this.id, pEffect);
			this.ResetDuration();
			this.animator = pAnimator;
			this.effectedCreo = pEffectedCreo;
			this.animator.gameObject.SetActive(true);
			this.animator.Play (this.id.ToString());
		}else if(this.id.Equals(pEffect)) {
			this.ResetDuration();
		}
		return false;
	}

	internal void Reset() {
		this.id = EEffects.NONE;
		this.duration = 0;
		this.timer = 0f;
		if(this.animator != null) {
			this.animator.StopAndResetFrame();
			this.animator.gameObject.SetActive (false);
		}
	}

	public string GetDescription() {
		string parsedId = WordUtil.IDNameCaps(this.id.ToString(), true, true);
		return I2.Loc.LocalizationManager.GetTermTranslation (DESCRIPTION + parsedId);
	}

	private void ResetDuration() {
		this.timer = 0f;
		this.duration = DURATION;
	}
}
