/*
 * Tracks one timed boon on a creature. Upgrade fills an empty slot, combines the boon with a new
 * one, or refreshes it. Update adds Time.deltaTime and, at each full second, applies the boon's
 * damage and heal through DamageManager and uses up one tick. When the ticks run out, Reset clears
 * the id back to NONE and hides the animator. NONE marks an empty slot, which Update skips.
 */
using UnityEngine;
using I2.Loc;
using Smooth;

public class Boon {

    public EBoons id {
        get; private set;
    }

    public int duration {
        get; private set;
    }

    const string DESCRIPTION = "Battle_Descriptions/";
    /// <summary>
    /// Number of one-second ticks a boon lasts after it is applied, combined or refreshed.
    /// </summary>
    const int DURATION = 10;

    [Newtonsoft.Json.JsonIgnore]
    private Sprite thumbnail;
    [Newtonsoft.Json.JsonIgnore]
    private float timer = 0f;

    private tk2dSpriteAnimator animator;
    private Creo enhancedCreo;

    public Boon() {

    }

    public Boon(EBoons pID) {
        id = pID;
    }

    public void Update() {
        if(id.Equals(EBoons.NONE)) {
            return;
        }

        timer += Time.deltaTime;
        
        // The timer is set back to zero instead of having one second subtracted, so time past the
        // second is dropped: a 1.05 s total gives one tick, and the next second starts at 0.
        if(timer >= 1f) {
            timer = 0f;
            DamageManager.GetInstance().ApplyBoonDamage(id, enhancedCreo);
            DamageManager.GetInstance().ApplyBoonHeal(id, enhancedCreo);
            duration--;
        }

        // This is checked on every call, not only on a tick, so a boon built with the id-only
        // constructor, which has duration 0, resets on its first Update.
        if (duration == 0) {
            Reset();
        }
    }

    /// <summary>
    /// Returns true only when the slot was empty and now holds pBoon. Otherwise, if the helper
    /// combines the current id and pBoon into a result other than NONE, the boon becomes that
    /// result with a fresh duration, creature and animator. If they don't combine but pBoon equals
    /// the current id, only the duration is refreshed. A different boon that doesn't combine is
    /// ignored. All these other paths return false.
    /// </summary>
    public bool Upgrade(EBoons pBoon, Creo pEnhancedCreo, tk2dSpriteAnimator pAnimator) {

        if(id.Equals(EBoons.NONE)) {
            id = pBoon;
            ResetDuration();

            animator = pAnimator;
            enhancedCreo = pEnhancedCreo;

            pAnimator.gameObject.SetActive(true);
            pAnimator.Play(id.ToString());

            return true;
        }
        if (EBoons_Helper.Upgrade(id, pBoon) != EBoons.NONE) {
            id = EBoons_Helper.Upgrade(id,pBoon);
            ResetDuration();

            animator = pAnimator;
            enhancedCreo = pEnhancedCreo;

            pAnimator.gameObject.SetActive(true);
            pAnimator.Play(id.ToString());
        } else if (id.Equals(pBoon)) {
            ResetDuration();
        }

        return false;
    }

    internal void Reset() {
        id = EBoons.NONE;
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
            thumbnail = EBoons_Helper.getSprite(id.ToString(), pLeft);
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
