/*
 * Tracks one timed harmful condition on a creature. Upgrade fills an empty slot, combines the
 * condition with a new one, or refreshes it. Update adds Time.deltaTime and, at each full second,
 * applies the condition's damage through DamageManager and uses up one tick. When the ticks run
 * out, Reset clears the id back to NONE and hides the animator. Unlike a boon, a condition deals
 * damage only and skips it when no creature is set.
 */
using UnityEngine;
using I2.Loc;
using Smooth;

public class Condition {
    public EConditions id {
        get; private set;
    }

    public int duration {
        get; private set;
    }

    const string DESCRIPTION = "Battle_Descriptions/";
    /// <summary>
    /// Number of one-second ticks a condition lasts after it is applied, combined or refreshed.
    /// </summary>
    const int DURATION = 10;

    [Newtonsoft.Json.JsonIgnore]
    private Sprite thumbnail;
    [Newtonsoft.Json.JsonIgnore]
    private float timer = 0f;

    private tk2dSpriteAnimator animator;
    private Creo afflictedCreo;

    public Condition() {

    }

    public Condition(EConditions pID) {
        id = pID;
    }

    public void Update() {
        if(id.Equals(EConditions.NONE)) {
            return;
        }

        timer += Time.deltaTime;
        
        // The timer is set back to zero rather than reduced by one second, so any overshoot is
        // lost: 1.2 s of frames gives one tick and starts the next second at 0.
        if(timer >= 1f) {
            timer = 0f;
            // With no creature set, the damage is skipped, but the tick still uses up one second
            // of duration.
            if(afflictedCreo != null) {
                DamageManager.GetInstance().ApplyConditionDamage(id, afflictedCreo);
            }
            duration--;
        }

        // This is checked on every call, so a condition built with the id-only constructor, which
        // has duration 0, resets on its first Update before any tick.
        if (duration == 0) {
            Reset();
        }
    }

    /// <summary>
    /// Returns true only when the slot was empty and now holds pCondition. If the helper combines
    /// the current id and pCondition into a result other than NONE, the condition switches to that
    /// result with a fresh duration, creature and animator. If they don't combine, a repeat of the
    /// same condition only refreshes the duration, and a different one is ignored. All these other
    /// paths return false.
    /// </summary>
    public bool Upgrade(EConditions pCondition, Creo pAfflictedCreo, tk2dSpriteAnimator pAnimator) {
        if (id.Equals(EConditions.NONE)) {
            id = pCondition;
            ResetDuration();

            animator = pAnimator;
            afflictedCreo = pAfflictedCreo;

            pAnimator.gameObject.SetActive(true);
            pAnimator.Play(id.ToString());

            return true;
        }
        if (EConditions_Helper.Upgrade(id, pCondition) != EConditions.NONE) {
            id = EConditions_Helper.Upgrade(id,pCondition);
            ResetDuration();

            animator = pAnimator;
            afflictedCreo = pAfflictedCreo;

            pAnimator.gameObject.SetActive(true);

            pAnimator.Play(id.ToString());
        } else if (id.Equals(pCondition)){
            ResetDuration();
        }

        return false;
    }

    internal void Reset() {
        id = EConditions.NONE;
        duration = 0;
        timer = 0f;
        if(animator != null) {
            animator.StopAndResetFrame();
            animator.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The icon is cached on the first call, so a later pLeft value or id change doesn't alter the
    /// returned sprite.
    /// </summary>
    public Sprite GetIcon(bool pLeft) {
        if (thumbnail == null) {
            thumbnail = EConditions_Helper.getSprite(id.ToString(), pLeft);
        }
        return thumbnail;
    }

    public string GetDescription() {
        var enumName = WordUtil.IDNameCaps(id.ToString(), true, true);
        return LocalizationManager.GetTermTranslation(DESCRIPTION + enumName);
    }

    private void ResetDuration() {
        timer = 0f;
        duration = DURATION;
    }
}
