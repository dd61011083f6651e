/*
 * Maps each EMove_ID to the battle visuals that play when the move is used and to the game-state
 * changes it causes. It also supplies enum helpers and the colour tints those visuals use.
 * RunAnimation picks a CreoAnimManager and the BattleAnimManager found on that creo's
 * battleAnimPool GameObject, and hands pOnFinish to that manager. It then issues one or more
 * NormalAnim, Shot, Beam, Blast, Explosion or Meteor calls chosen by the move's case. Moves drawn
 * over the target use the first target's pool, while beam, projectile and self-targeted moves
 * switch to the attacker's pool and register pOnFinish again there. DoMove is separate from the
 * visuals: it reads the move's MoveData and routes healing and damaging moves through GameEqUtil
 * and DamageManager in a fixed order.
 */
using System;
using UnityEngine;

/// <summary>
/// An extension class for the EMove_ID enum. Do Not Include This Script In Any GameObject!
/// </summary>
public abstract class EMove_ID_Helper
{
    private const float TRAVEL_TIME = .5f;

    /// <summary>
    /// Opaque tints: Color32 channels are bytes from 0 to 255 in red, green, blue, alpha order, and
    /// each entry here has alpha 255. They are static readonly rather than const because Color32 is
    /// a struct. The self-targeted Shot calls in RunAnimation pass one of them to tell the healing
    /// and vigor moves apart, e.g. REGAIN uses GREEN and RECOVER uses LIGHT_BLUE.
    /// </summary>
    public static readonly Color32 GREEN = new Color32( 119, 171, 89, 255 );
    public static readonly Color32 LIGHT_BLUE = new Color32( 131, 216, 237, 255 );
    public static readonly Color32 PURPLE = new Color32( 171, 72, 197, 255 );
    public static readonly Color32 RED = new Color32( 255, 0, 0, 255 );
    public static readonly Color32 DARK_RED = new Color32( 189, 0, 0, 255 );
    public static readonly Color32 LIGHT_GREEN = new Color32( 201, 223, 138, 255 );
    public static readonly Color32 DARK_BLUE = new Color32( 55, 173, 219, 255 );
    public static readonly Color32 ORANGE = new Color32( 255, 129, 0, 255 );
    public static readonly Color32 YELLOW = new Color32( 255, 242, 3, 255 );
    public static readonly Color32 PINK = new Color32( 255, 192, 203, 255 );

	/// <summary>
	/// Returns every EMove_ID member as an untyped System.Array ordered by underlying value; cast
	/// each element to EMove_ID when iterating it.
	/// </summary>
	public static Array GetValues()
	{
		return Enum.GetValues(typeof(EMove_ID));
	}

	/// <summary>
	/// Converts a member name back to EMove_ID through Enum.Parse, which is case-sensitive in this
	/// overload. For example, "BITE" gives EMove_ID.BITE, while "bite" or an unknown name throws
	/// ArgumentException and null throws ArgumentNullException. A numeric string such as "3" parses
	/// to the value 3 even when no member holds it.
	/// </summary>
	public static EMove_ID ValueOf(string pValue)
	{
		return (EMove_ID) Enum.Parse(typeof(EMove_ID), pValue);
	}

    /// <summary>
    /// Looks the icon up by the move's member name, so EMove_ID.BITE asks the AssetManager for
    /// "BITE"; renaming an enum member needs the matching icon key renamed too. Calling ToString on
    /// a null nullable does not throw, so the lookup still runs when no move is given.
    /// </summary>
    internal static Sprite GetIcon( EMove_ID? pMove )
    {
		return AssetManager.GetInstance().GetIcon( pMove.ToString() );
    }

    /// <summary>
    /// Plays the visual for pId, where pAttacker is the user and pTarget holds its targets, and
    /// arranges for pOnFinish to run when the effect carrying the callback ends. Every named case
    /// reads only pTarget[0]; only the default branch walks the whole array. After whichever case
    /// ran, ELITE moves also shake the background.
    /// </summary>
    internal static void RunAnimation( EMove_ID pId, Action pOnFinish, GameObject pAttacker, params GameObject[] pTarget )
    {
		// True only when the attacker is the boss creo. RECIPROCATE, ACID, KINDLE, SALVO, TRIDENT,
		// SQUIRT, JETSTREAM, GUST, LEAF_DART, KINETIC_SHOCK, SHOCK and VOLTAGE_SHOCK pass it to
		// Shot; the other Shot and Beam calls pass false in that position. BossManager's creoBoss
		// must be set, because Equals is called on it.
		bool isMultiElement = ( BossManager.GetInstance().creoBoss.Equals( pAttacker ) );
		// ELITE moves get the buffed drawing and the closing screen shake. moveData is indexed by
		// pId, so the move must have an entry there. In most multi-call cases only one call
		// receives isBuffed and the rest pass false; VORTEX, CHAOS and RAMPAGE pass it to every
		// call.
		bool isBuffed = ( GameManager.GetInstance().moveData[ pId ].skillType.Equals( ESkill_Type.ELITE ) );
		// Defaults every case to the first target's animation objects. pTarget must therefore hold
		// at least one element, with a CreoAnimManager on pTarget[0], before any case runs,
		// including the default branch that otherwise skips null entries.
		CreoAnimManager tmpCreoAnimManager = pTarget[0].GetComponent<CreoAnimManager>();
		// The BattleAnimManager sits on the same GameObject as the creo's battleAnimPool, so each
		// creo has its own manager and its own finish callback.
		BattleAnimManager tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

		// Registers pOnFinish on the target-side manager so moves drawn over the target report
		// completion; when pOnFinish is null, the manager keeps whatever callback it already held.
		if(pOnFinish != null)
		{
			tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
		}

		// Every case leaves shakeTime at 1; it is read only by the ELITE screen shake after the
		// switch.
		float shakeTime = 1f;
        switch( pId )
        {
        // Melee moves play a named clip from the target's pool through NormalAnim; the integer
        // argument differs by move, e.g. 1 for BITE, 3 for BIND and 5 for DRILL.
        case EMove_ID.BITE:
			tmpBattleAnimManager.NormalAnim(tmpCreoAnimManager, "NormalBite", 1, isBuffed);
            break;
        case EMove_ID.SCRATCH:
			tmpBattleAnimManager.NormalAnim(tmpCreoAnimManager, "NormalScratch", 1, isBuffed);
            break;
        // POUNCE, JAB, SLAM, BODY_SLAM and HEADBUTT all issue the same NormalBlast call with 1, so
        // they look identical.
        case EMove_ID.POUNCE:
			tmpBattleAnimManager.NormalAnim(tmpCreoAnimManager, "NormalBlast", 1, isBuffed);
            break;
        case EMove_ID.JAB:
			tmpBattleAnimManager.NormalAnim(tmpCreoAnimManager, "NormalBlast", 1, isBuffed);
            break;
        case EMove_ID.SLICE:
			tmpBattleAnimManager.NormalAnim(tmpCreoAnimManager, "NormalSlash", 1, isBuffed);
            break;
        case EMove_ID.BIND:
			tmpBattleAnimManager.NormalAnim(tmpCreoAnimManager, "NormalBlast", 3, isBuffed);
            break;
        case EMove_ID.DRILL:
			tmpBattleAnimManager.NormalAnim(tmpCreoAnimManager, "NormalBlast", 5, isBuffed);
            break;
        // PUMMEL layers a punch over the blast on the same manager; the punch passes false, so
        // only the blast is drawn buffed.
        case EMove_ID.PUMMEL:
			tmpBattleAnimManager.NormalAnim(tmpCreoAnimManager, "NormalBlast", 5, isBuffed);
			tmpBattleAnimManager.NormalAnim(tmpCreoAnimManager, "NormalPunch", 5, false );
            break;
        // Beam and most Shot moves start from the attacker, so the case swaps to the attacker's
        // CreoAnimManager and to the BattleAnimManager on the attacker's pool, then registers
        // pOnFinish there. The target-side manager still holds the callback set before the switch,
        // because this case does not clear it.
        case EMove_ID.LANCE:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			// Every Beam call passes false in the multi-element position and names its element:
			// NONE for LANCE and EXA_LANCE, NORMAL for GIGA_BLAST, then one element for each
			// cannon move.
			tmpBattleAnimManager.Beam(tmpCreoAnimManager, pTarget[0], false, isBuffed, EElements.NONE);
			break;
        case EMove_ID.SLAM:
			tmpBattleAnimManager.NormalAnim(tmpCreoAnimManager, "NormalBlast", 1, isBuffed);
            break;
        case EMove_ID.BODY_SLAM:
			tmpBattleAnimManager.NormalAnim(tmpCreoAnimManager, "NormalBlast", 1, isBuffed);
            break;
        case EMove_ID.HEADBUTT:
			tmpBattleAnimManager.NormalAnim(tmpCreoAnimManager, "NormalBlast", 1, isBuffed);
            break;
        case EMove_ID.RAMPAGE:
			// RAMPAGE queues the same scratch five times on the target's manager, each with 3 and
			// the extra 0.5f argument that the single-call melee cases leave out.
			tmpBattleAnimManager.NormalAnim(tmpCreoAnimManager, "NormalScratch", 3, isBuffed, 0.5f);
			tmpBattleAnimManager.NormalAnim(tmpCreoAnimManager, "NormalScratch", 3, isBuffed, 0.5f);
			tmpBattleAnimManager.NormalAnim(tmpCreoAnimManager, "NormalScratch", 3, isBuffed, 0.5f);
			tmpBattleAnimManager.NormalAnim(tmpCreoAnimManager, "NormalScratch", 3, isBuffed, 0.5f);
			tmpBattleAnimManager.NormalAnim(tmpCreoAnimManager, "NormalScratch", 3, isBuffed, 0.5f);
            break;
        // EXA_LANCE repeats LANCE's steps and arguments exactly.
        case EMove_ID.EXA_LANCE:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Beam(tmpCreoAnimManager, pTarget[0], false, isBuffed, EElements.NONE);
			break;
        // FOCUSED_POWER first clears the target manager's callback, so the punch drawn on the
        // target reports nothing, and then registers pOnFinish only on the attacker's manager that
        // fires the shot. MIND_POWER, PACIFY, RECIPROCATE, HYDRO_CANNON and KINETIC_SHOCK use the
        // same clear-then-switch order; without the clear, pOnFinish would stay registered on both
        // managers.
        case EMove_ID.FOCUSED_POWER:
			tmpBattleAnimManager.SetOnFinishCallback( null );
			tmpBattleAnimManager.NormalAnim(tmpCreoAnimManager, "NormalPunch", 1, false);

			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			// The shot is aimed at pTarget[0] as FIRE; MIND_POWER repeats this case with WATER and
			// the same numbers.
			tmpBattleAnimManager.Shot(tmpCreoAnimManager, pTarget[0], false, isBuffed, EElements.FIRE, 10f, 0, 0.35f);
            break;
        case EMove_ID.MIND_POWER:
			tmpBattleAnimManager.SetOnFinishCallback( null );
			tmpBattleAnimManager.NormalAnim(tmpCreoAnimManager, "NormalPunch", 1, false);

			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, pTarget[0], false, isBuffed, EElements.WATER, 10f, 0, 0.35f);
            break;
        // GAMMA, ALPHA and BETA run the same attacker-side NORMAL shot and differ only in two
        // numeric arguments: 20 and 0.45 for GAMMA, 5 and 1.25 for ALPHA, and 10 and 0.75 for
        // BETA, with 0 between them each time.
        case EMove_ID.GAMMA:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, pTarget[0], false, isBuffed, EElements.NORMAL, 20, 0, 0.45f);
            break;
        case EMove_ID.ALPHA:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, pTarget[0], false, isBuffed, EElements.NORMAL, 5, 0, 1.25f);
            break;
        case EMove_ID.BETA:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, pTarget[0], false, isBuffed, EElements.NORMAL, 10, 0, 0.75f);
            break;
        case EMove_ID.GIGA_BLAST:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Beam(tmpCreoAnimManager, pTarget[0], false, isBuffed, EElements.NORMAL);
            break;
        // REGAIN and every case from here down to POWER_VIGOR aim the shot at the attacker's own
        // GameObject instead of a target. They add a tint and a trailing true, pass 25, 0 and
        // 0.4f, and differ from each other only in the colour constant.
        case EMove_ID.REGAIN:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			// tmpCreoAnimManager.gameObject is the attacker's object here, because the swap above
			// replaced the target's anim manager.
			tmpBattleAnimManager.Shot(tmpCreoAnimManager, tmpCreoAnimManager.gameObject, false, isBuffed, EElements.NORMAL, 25, 0, GREEN, 0.4f,true);
            break;
        case EMove_ID.RECOVER:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, tmpCreoAnimManager.gameObject, false, isBuffed, EElements.NORMAL, 25, 0, LIGHT_BLUE, 0.4f, true );
            break;
        case EMove_ID.RUMINATE:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, tmpCreoAnimManager.gameObject, false, isBuffed, EElements.NORMAL, 25, 0, PURPLE, 0.4f, true );
            break;
        case EMove_ID.STRONG_VIGOR:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, tmpCreoAnimManager.gameObject, false, isBuffed, EElements.NORMAL, 25, 0, YELLOW, 0.4f, true );
            break;
        case EMove_ID.DIRE_VIGOR:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, tmpCreoAnimManager.gameObject, false, isBuffed, EElements.NORMAL, 25, 0, ORANGE, 0.4f, true );
            break;
        case EMove_ID.BOLD_VIGOR:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, tmpCreoAnimManager.gameObject, false, isBuffed, EElements.NORMAL, 25, 0, DARK_BLUE, 0.4f, true );
            break;
        case EMove_ID.FRENZIED_VIGOR:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, tmpCreoAnimManager.gameObject, false, isBuffed, EElements.NORMAL, 25, 0, RED, 0.4f, true );
			break;
		case EMove_ID.FOCUSED_VIGOR:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, tmpCreoAnimManager.gameObject, false, isBuffed, EElements.NORMAL, 25, 0, LIGHT_GREEN, 0.4f, true );
			break;
		case EMove_ID.POWER_VIGOR:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, tmpCreoAnimManager.gameObject, false, isBuffed, EElements.NORMAL, 25, 0, DARK_RED, 0.4f, true );
			break;
        case EMove_ID.LACERATE:
			tmpBattleAnimManager.NormalAnim(tmpCreoAnimManager, "NormalSlash", 1, isBuffed);
            break;
        // Explosion, Blast and Meteor moves stay on the first target's manager, which already
        // holds pOnFinish from before the switch.
        case EMove_ID.ILLUMINATING_CHARGE:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.LIGHT, isBuffed, 1, 0, 1.5f, true);
            break;
        case EMove_ID.SMITE:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.LIGHT, isBuffed, 5, 0.15f, 1f );
            break;
        case EMove_ID.PHOTON_RUSH:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.LIGHT, isBuffed, 5, 0.15f, 1f );
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.LIGHT, false, 5, 0.15f, 1f);
            break;
        // NOVA_FORCE stacks a buffed LIGHT explosion and an unbuffed LIGHT blast on the same
        // manager, each with its own numbers.
        case EMove_ID.NOVA_FORCE:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.LIGHT, isBuffed, 12f, 0.05f, 0.5f);
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.LIGHT, false, 10, 0.07f, 1);
            break;
        case EMove_ID.RAY:
			// Meteor calls for LIGHT moves, TORNADO, TWISTER and LIGHTNING pass true as the last
			// flag. The DARK, FIRE, WATER, EARTH and NATURE meteors pass false, and BLIZZARD
			// leaves the flag out.
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.LIGHT, isBuffed, 5, 0.1f, 1f, true );
            break;
        case EMove_ID.REFRACTION:
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.LIGHT, isBuffed,1, 0, 1f, true );
            break;
        case EMove_ID.INTERVENTION:
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.LIGHT, isBuffed, 1, 0, 1, true);
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.LIGHT, false, 7, 0, 1);
            break;
        case EMove_ID.PHOTON_CANNON:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Beam(tmpCreoAnimManager, pTarget[0], false, isBuffed, EElements.LIGHT);
            break;
        case EMove_ID.RADIATE:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, pTarget[0], false, isBuffed, EElements.LIGHT, 30, 0, 0.3f);
            break;
        case EMove_ID.PHOTON_SHOT:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, pTarget[0], false, isBuffed, EElements.LIGHT, 1, 0, 1);
            break;
        case EMove_ID.FLARE:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.LIGHT, isBuffed, 3, 0.2f, 0.5f );
            break;
        case EMove_ID.SOLAR_FLARE:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.LIGHT, isBuffed, 30, 0.01f, 0.3f);
            break;
        // Only the CreoAnimManager is switched to the attacker's; the Meteor call still goes
        // through the first target's BattleAnimManager, which holds pOnFinish, and that manager is
        // handed the attacker's anim manager. SHADOW_HAVEN, PHOENIX_FIRE, HEALING_SPRING, RINSE
        // and BURROW follow the same pattern.
        case EMove_ID.CLEANSING_RAY:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.LIGHT, isBuffed, 3, 0.1f, 1f, true );
            break;
        case EMove_ID.GLARE:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.LIGHT, isBuffed, 1, 0.01f, 1.25f);
            break;
        case EMove_ID.PACIFY:
			tmpBattleAnimManager.SetOnFinishCallback( null );
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.LIGHT, false, 5, 0, 1);

			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, pTarget[0], false, isBuffed, EElements.LIGHT, 1, 0, 1);
            break;
        case EMove_ID.BACKSTAB:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.DARK, isBuffed, 3, 0.1f, 0.5f, false );
            break;
        case EMove_ID.MAIM:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.DARK, isBuffed, 10, 0.02f, 0.5f, false);
            break;
        case EMove_ID.SNEAK_ATTACK:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.DARK, isBuffed, 2, 0, 0.75f, false );
            break;
        case EMove_ID.SHADOW_STRIKE:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.DARK, isBuffed, 1, 0, 1.5f, false );
            break;
        case EMove_ID.SHADOW_MAUL:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.DARK, isBuffed, 50, 0.01f, 0.5f, false);
            break;
        case EMove_ID.VORTEX:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.DARK, isBuffed, 50, 0.01f, 0.5f, false);
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.DARK, isBuffed, 50, 0.01f, 0.5f );
            break;
        case EMove_ID.CHAOS:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.DARK, isBuffed, 25, 0, 1.5f, false);
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.DARK, isBuffed, 25, 0, 1.5f );
            break;
        case EMove_ID.PRISON:
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.DARK, isBuffed, 5, 0, 1);
            break;
        // RECIPROCATE and KINETIC_SHOCK are the clear-then-switch cases whose Shot passes
        // isMultiElement. RECIPROCATE also passes isBuffed to its first Blast, so an ELITE move
        // draws both of its layers buffed.
        case EMove_ID.RECIPROCATE:
			tmpBattleAnimManager.SetOnFinishCallback( null );
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.DARK, isBuffed, 5, 0, 1);

			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, pTarget[0], isMultiElement, isBuffed, EElements.DARK, 3, 0, 1);
            break;
        case EMove_ID.ACID:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, pTarget[0], isMultiElement, isBuffed, EElements.DARK, 1, 0.1f, 1);
            break;
        case EMove_ID.SHADOW_FALL:
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.DARK, isBuffed, 20, 0.01f, 0.3f, false );
            break;
        case EMove_ID.SHADOW_HAVEN:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.DARK, isBuffed, 5, 0, 1);
            break;
        case EMove_ID.ECLIPSE:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.DARK, isBuffed, 1, 0, 1, false );
            break;
        case EMove_ID.ILLUSION:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.DARK, isBuffed, 25, 0, 1);
            break;
        case EMove_ID.HALLUCINATE:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.DARK, false, 5, 0, 1, false);
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.DARK, isBuffed, 5, 0, 1);
            break;
        // The punch uses the longer NormalAnim overload with two trailing true flags and no buff,
        // while the FIRE explosion carries isBuffed; ICE_PUNCH repeats this pattern with WATER.
        case EMove_ID.FIRE_PUNCH:
			tmpBattleAnimManager.NormalAnim(tmpCreoAnimManager, "NormalPunch", 1, false, 1, true, true);
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.FIRE, isBuffed, 1, 0, 1);
            break;
        case EMove_ID.METEOR:
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.FIRE, isBuffed, 1, 0.1f, 1, false );
            break;
        // VOLCANIC_BLAST mixes two elements, a buffed FIRE blast and an unbuffed EARTH blast;
        // STEAM does the same with WATER and AIR explosions.
        case EMove_ID.VOLCANIC_BLAST:
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.FIRE, isBuffed, 5, 0, 1 );
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.EARTH, false, 5, 0, 1 );
            break;
        case EMove_ID.METEOR_SHOWER:
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.FIRE, isBuffed, 10, 0.05f, 1, false );
            break;
        case EMove_ID.MAGMA_FALL:
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.FIRE, false, 10, 0.05f, 0.5f, false );
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.FIRE, isBuffed, 5, 0, 1 );
            break;
        case EMove_ID.CONFLAGRATE:
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.FIRE, isBuffed, 25, 0.01f, 1.35f);
            break;
        case EMove_ID.KINDLE:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, pTarget[0], isMultiElement, isBuffed, EElements.FIRE, 1, 0.1f, 1);
            break;
        case EMove_ID.SALVO:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, pTarget[0], isMultiElement, isBuffed, EElements.FIRE, 25, 0.02f, 0.5f );
            break;
        case EMove_ID.FLAMETHROWER:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Beam(tmpCreoAnimManager, pTarget[0], false, isBuffed, EElements.FIRE);
            break;
        case EMove_ID.BLAZE:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.FIRE, isBuffed, 1, 0, 2, false);
            break;
        case EMove_ID.INFERNO:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.FIRE, false, 25, 0.01f, 1, false);
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.FIRE, isBuffed, 15, 0.01f, 0.75f, false );
            break;
        case EMove_ID.LAVA_FLOW:
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.FIRE, isBuffed, 25, 0.01f, 0.75f);
            break;
        case EMove_ID.PHOENIX_FIRE:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.FIRE, isBuffed, 3, 0, 1);
            break;
        case EMove_ID.SCORCH:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.FIRE, isBuffed, 1, 0, 0.5f, false);
            break;
        case EMove_ID.HYDROPLANE:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.WATER, false, 1, 0, 1, false);
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.WATER, isBuffed, 1, 0, 1);
            break;
        case EMove_ID.TRIDENT:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, pTarget[0], isMultiElement, isBuffed, EElements.WATER, 5, 0.1f, 1);
            break;
        case EMove_ID.ICE_PUNCH:
			tmpBattleAnimManager.NormalAnim(tmpCreoAnimManager, "NormalPunch", 1, false, 1, true, true);
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.WATER, isBuffed, 1, 0, 1);
            break;
        case EMove_ID.HAIL:
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.WATER, isBuffed, 15, 0.01f, 0.3f, false );
            break;
        case EMove_ID.AVALANCHE:
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.WATER, isBuffed, 20, 0.01f, 1.25f, false );
            break;
        case EMove_ID.ICE_PICK:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.WATER, isBuffed, 3, 0.1f, 0.6f, false);
            break;
        case EMove_ID.FROST_CANNON:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Beam(tmpCreoAnimManager, pTarget[0], false, isBuffed, EElements.WATER);
            break;
        // The WATER explosion on the target runs with its callback cleared, so only the
        // attacker-side beam carries pOnFinish.
        case EMove_ID.HYDRO_CANNON:
			tmpBattleAnimManager.SetOnFinishCallback( null );
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.WATER, false, 5, 0, 1, false);

			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Beam(tmpCreoAnimManager, pTarget[0], false, isBuffed, EElements.WATER);
            break;
        case EMove_ID.SQUIRT:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			
			tmpBattleAnimManager.Shot(tmpCreoAnimManager, pTarget[0], isMultiElement, isBuffed, EElements.WATER, 1, 0.1f, 1);
            break;
        case EMove_ID.WAVE:
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.WATER, isBuffed, 3, 0, 1.25f);
            break;
        case EMove_ID.TSUNAMI:
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.WATER, isBuffed, 10, 0, 1.75f);
            break;
        case EMove_ID.STEAM:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.WATER, isBuffed, 5, 0, 0.6f, false);
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.AIR, false, 5, 0, 0.6f, false);
            break;
        case EMove_ID.DISTILL:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.WATER, isBuffed, 5, 0.01f, 1, false );
            break;
        case EMove_ID.WHIRLPOOL:
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.WATER, isBuffed, 5, 0.1f, 1 );
            break;
        case EMove_ID.HURRICANE:
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.WATER, false, 5, 0.1f, 2  );
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.WATER, isBuffed, 5, 0.1f, 1, false);
            break;
        case EMove_ID.FROST:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.WATER, isBuffed, 1, 0, 1, false );
            break;
        case EMove_ID.BLIZZARD:
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.WATER, isBuffed, 30, 0.01f, 0.5f );
            break;
        case EMove_ID.HEALING_SPRING:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.WATER, isBuffed, 1, 0, 2);
            break;
        case EMove_ID.RINSE:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.WATER, isBuffed, 5, 0, 1);
            break;
        case EMove_ID.FREEZE:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.WATER, false, 1, 0, 1, false);
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.WATER, isBuffed, 1, 0, 1);
            break;
        case EMove_ID.CRUSH:
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.EARTH, isBuffed, 1, 0, 1.5f, false );
            break;
        case EMove_ID.RUMBLE:
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.EARTH, isBuffed, 5, 0, 1 );
            break;
        case EMove_ID.ROCK_SLIDE:
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.EARTH, isBuffed, 5, 0.07f, 1, false );
            break;
        case EMove_ID.LAND_SLIDE:
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.EARTH, isBuffed, 20, 0.02f, 0.7f, false );
            break;
        case EMove_ID.STALAGMITE:
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.EARTH, isBuffed, 1, 0, 2);
            break;
        case EMove_ID.SEISMIC_BLAST:
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.EARTH, isBuffed, 5, 0, 1 );
            break;
        case EMove_ID.EARTHQUAKE:
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.EARTH, isBuffed, 15, 0, 1);
            break;
        case EMove_ID.SAND_BLAST:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.EARTH, isBuffed, 1, 0, 2, false  );
            break;
        case EMove_ID.FISSURE:
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.EARTH, isBuffed, 5, 0.01f, 1.5f );
            break;
        case EMove_ID.ERUPTION:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.EARTH, false, 7, 0.1f, 0.75f, false);
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.EARTH, isBuffed, 7, 0.1f, 0.75f );
            break;
        case EMove_ID.QUICK_SAND:
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.EARTH, isBuffed, 5, 0, 0.5f);
            break;
        case EMove_ID.BURROW:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.EARTH, false, 1, 0, 1, false);
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.EARTH, isBuffed, 1, 0, 1);
            break;
        case EMove_ID.CRUMBLE:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.EARTH, isBuffed, 5, 0, 1, false);
            break;
        case EMove_ID.PECK:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.AIR, isBuffed, 1, 0, 0.8f, false);
            break;
        case EMove_ID.DIVE:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.AIR, isBuffed, 3, 0, 0.8f, false);
            break;
        case EMove_ID.SWOOP:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.AIR, isBuffed, 5, 0.07f, 0.5f, false);
            break;
        case EMove_ID.ATMO_BLAST:
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.AIR, isBuffed, 1, 0, 1.5f);
            break;
        case EMove_ID.SONIC_BOOM:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.AIR, isBuffed, 3, 0, 1, false);
            break;
        case EMove_ID.OXIDIZE:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.AIR, isBuffed, 5, 0, 0.5f, false);
            break;
        case EMove_ID.TORNADO:
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.AIR, isBuffed, 3, 0, 1, true);
            break;
        case EMove_ID.TWISTER:
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.AIR, isBuffed, 1, 0, 1, true);
            break;
        case EMove_ID.JETSTREAM:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, pTarget[0], isMultiElement, isBuffed, EElements.AIR, 20, 0.01f, 1);
            break;
        case EMove_ID.VACUUM:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.AIR, false, 10, 0.05f, 1, false);
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.AIR, isBuffed, 10, 0.05f, 1, false );
            break;
        case EMove_ID.ATMO_CANNON:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Beam(tmpCreoAnimManager, pTarget[0], false, isBuffed, EElements.AIR);
            break;
        case EMove_ID.GUST:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, pTarget[0], isMultiElement, isBuffed, EElements.AIR, 1, 0.01f, 1);
            break;
        // Unlike most area effects, HEALING_BREEZE moves pOnFinish to the attacker's manager and
        // runs its Explosion through the attacker's pool; SHED_SKIN and DEFIBRILLATE do the same.
        case EMove_ID.HEALING_BREEZE:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.AIR, isBuffed, 10, 0.01f, 0.5f, false);
            break;
        case EMove_ID.MIASMA:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.AIR, isBuffed, 20, 0, 0.2f, false );
            break;
        case EMove_ID.CONSTRICT:
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.NATURE, isBuffed, 5, 0, 1 );
            break;
        case EMove_ID.BUG_BITE:
			tmpBattleAnimManager.NormalAnim(tmpCreoAnimManager, "NormalBite", 1, false);
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.NATURE, isBuffed, 1, 0, 2, false  );
            break;
        case EMove_ID.VINE_LASH:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.NATURE, false, 1, 0, 2, false);
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.NATURE, isBuffed, 1, 0, 1);
            break;
        case EMove_ID.LEAF_DART:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, pTarget[0], isMultiElement, isBuffed, EElements.NATURE, 1, 0.1f, 1);
            break;
        case EMove_ID.NUT_CRACKER:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.NATURE, isBuffed, 2, 0, 1.5f, false );
            break;
        case EMove_ID.ROOT:
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.NATURE, isBuffed, 5, 0.05f, 1);
            break;
        case EMove_ID.STING:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.NATURE, isBuffed, 1, 0, 1, false);
            break;
        case EMove_ID.MASS_GROVE:
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.NATURE, false, 10, 0.05f, 1.25f);
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.NATURE, isBuffed, 10, 0.05f, 1.5f, false );
            break;
        case EMove_ID.LEAF_CANNON:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Beam(tmpCreoAnimManager, pTarget[0], false, isBuffed, EElements.NATURE);
            break;
        case EMove_ID.SAP:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.NATURE, isBuffed, 5, 0.05f, 0.75f );
            break;
        // Three NATURE layers run on the target's manager; only the final Meteor receives
        // isBuffed.
        case EMove_ID.PHENOMENON:
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.NATURE, false, 10, 0.03f, 1);
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.NATURE, false, 10, 0.03f, 1, false);
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.NATURE, isBuffed, 10, 0.03f, 0.5f, false );
            break;
        case EMove_ID.SHED_SKIN:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.NATURE, false, 1, 0, 1, false);
            break;
        // The five spore moves share every argument except the final integer, which is the only
        // thing that tells them apart: 0 for DUSTY, 1 for POISON, 2 for DROWSY, 3 for ACID and 4
        // for VOLTAGE.
        case EMove_ID.POISON_SPORES:
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.NATURE, isBuffed, 3, 0.05f, 1, false, 1 );
            break;
        case EMove_ID.DROWSY_SPORES:
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.NATURE, isBuffed, 3, 0.05f, 1, false, 2 );
            break;
        case EMove_ID.ACID_SPORES:
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.NATURE, isBuffed, 3, 0.05f, 1, false, 3 );
            break;
        case EMove_ID.DUSTY_SPORES:
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.NATURE, isBuffed, 3, 0.05f, 1, false, 0 );
            break;
        case EMove_ID.VOLTAGE_SPORES:
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.NATURE, isBuffed, 3, 0.05f, 1, false, 4 );
            break;
        case EMove_ID.DISCHARGE:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.ELECTRIC, isBuffed, 1, 0, 1, false );
            break;
        case EMove_ID.KINETIC_SHOCK:
			tmpBattleAnimManager.SetOnFinishCallback( null );
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.ELECTRIC, false, 5, 0, 1);

			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, pTarget[0], isMultiElement, isBuffed, EElements.ELECTRIC, 5, 0.05f, 1 );
            break;
        case EMove_ID.VOLT_STRIKE:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.ELECTRIC, isBuffed, 3, 0, 0.75f, false );
            break;
        case EMove_ID.MAGNETIC_RUSH:
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.ELECTRIC, isBuffed, 5, 0, 1.25f );
            break;
        case EMove_ID.MAGNETIC_FORCE:
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.ELECTRIC, isBuffed, 15, 0.03f, 1);
            break;
        case EMove_ID.LIGHTNING:
			tmpBattleAnimManager.Meteor(tmpCreoAnimManager, EElements.ELECTRIC, isBuffed, 5, 0, 1, true);
            break;
        case EMove_ID.SHOCK:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, pTarget[0], isMultiElement, isBuffed, EElements.ELECTRIC, 1, 0.01f, 1);
            break;
        case EMove_ID.VOLTAGE_SHOCK:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Shot(tmpCreoAnimManager, pTarget[0], isMultiElement, isBuffed, EElements.ELECTRIC, 5, 0.05f, 1);
            break;
        case EMove_ID.SURGE:
			tmpBattleAnimManager.Blast(tmpCreoAnimManager, EElements.ELECTRIC, isBuffed, 5, 0, 1 );
            break;
        case EMove_ID.ELECTRON_CANNON:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Beam(tmpCreoAnimManager, pTarget[0], false, isBuffed, EElements.ELECTRIC);
            break;
        case EMove_ID.DEFIBRILLATE:
			tmpCreoAnimManager = pAttacker.GetComponent<CreoAnimManager>();
			tmpBattleAnimManager = tmpCreoAnimManager.battleAnimPool.gameObject.GetComponent<BattleAnimManager>();

			if(pOnFinish != null)
			{
				tmpBattleAnimManager.SetOnFinishCallback( pOnFinish );
			}

			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.ELECTRIC, isBuffed, 1, 0, 1, false);
            break;
        case EMove_ID.ELECTROCUTE:
			tmpBattleAnimManager.Explosion(tmpCreoAnimManager, EElements.ELECTRIC, isBuffed, 1, 0, 1, false);
            break;
		// The three moves named here, and any EMove_ID with no case above, fall through to a
		// generic blast drawn on every target.
		case EMove_ID.CONFUSED_STRIKE:
		case EMove_ID.DESPERATE_STRIKE:
		case EMove_ID.REST:
		default:
			// Unlike the named cases, this branch walks all of pTarget and skips null entries,
			// drawing one blast per non-null target. pOnFinish is invoked once as each clip
			// completes, so with two targets it runs twice.
			for(int i = 0; i < pTarget.Length; i++)
			{
				if(pTarget[i] != null)
				{
					CreoAnimManager tmpCreoAnimManager2 = pTarget[i].GetComponent<CreoAnimManager>();
					// Takes an object straight from the target's pool instead of going through
					// BattleAnimManager, so the clip, sound and finish handling are all managed in
					// this loop.
					GameObject tmpObject = tmpCreoAnimManager2.battleAnimPool.GetObject();
					tk2dSpriteAnimator tmpSprite = tmpObject.GetComponent<tk2dSpriteAnimator>();
					
					// Places the effect at the target's x and a fixed y of 50; the target's own y
					// is ignored.
					tmpObject.transform.position = new Vector2(pTarget[i].transform.position.x, 50);
					tmpSprite.Play("NormalBlast");
					// Plays the first entry of the SoundManager's elementRepeatable list, which
					// must therefore hold at least one clip.
					SoundManager.GetInstance().RandomizeSfx(SoundManager.GetInstance().elementRepeatable[0]);
					// Activated only after position, clip and sound are set, so the object appears
					// already placed.
					tmpObject.SetActive(true);
					// Assigning with = replaces any handler the pooled animator kept from earlier
					// use. tmpObject is declared inside the loop, so each lambda captures its own
					// object, deactivates it when its clip ends, and then runs pOnFinish.
					tmpSprite.AnimationCompleted = (tk2dSpriteAnimator pSprite, tk2dSpriteAnimationClip pClip)=> {
						tmpObject.SetActive(false);
						
						if(pOnFinish != null)
						{
							pOnFinish.Invoke( );
						}
						return;
					};
				}
			}
            break;
        }

        if (isBuffed) // Move Special Effect Screen Shake
        {
            // Looks up the DamageBackgroundManager on the game background for each ELITE move, so
            // the background must carry that component.
            GameManager.GetInstance().GetBackground().GetComponent<DamageBackgroundManager>().TriggerShake( shakeTime );
        }
    }

    /// <summary>
    /// Applies the gameplay result of pID from pAttacker to pDefender, using the two anim managers
    /// to show conditions, boons, effects and healing on the matching creo. It does not call
    /// RunAnimation, so visuals and state changes are triggered separately.
    /// </summary>
    internal static void DoMove(EMove_ID pID, Creo pAttacker, Creo pDefender, CreoAnimManager pAtkAnimManager, CreoAnimManager pDefAnimManager)
    {
		// Uses the same moveData lookup as RunAnimation; the skill type read from it chooses
		// between the healing and damaging branches.
		MoveData tmpMoveData = GameManager.GetInstance().moveData[ pID ];

		// Healing affect the defender before the healing

		if(tmpMoveData.skillType.Equals( ESkill_Type.HEALING ))
		{
			// Healing moves deal no damage. Conditions and effects go to the defender, boons and
			// healing go to the attacker, and ApplyHealing runs last, after the other three.
			GameEqUtil.ApplyConditions( tmpMoveData, pDefender, pDefAnimManager );
			GameEqUtil.ApplyBoons( tmpMoveData, pAttacker, pAtkAnimManager );
			GameEqUtil.ApplyEffects( tmpMoveData, pDefender, pDefAnimManager );
			GameEqUtil.ApplyHealing( tmpMoveData, pAttacker, pAtkAnimManager );
		}
		else
		{
			// pDefender feeds the damage calculation, but ApplyMoveDamage receives only the amount
			// and the move id, not which creo is hit.
			float dmg = GameEqUtil.CreoMoveDmg(tmpMoveData, pAttacker, pDefender);
			DamageManager.GetInstance().ApplyMoveDamage( dmg, pID );
			// Conditions, boons and effects are applied after the damage, in the same order as the
			// healing branch.
			GameEqUtil.ApplyConditions( tmpMoveData, pDefender, pDefAnimManager );
			GameEqUtil.ApplyBoons( tmpMoveData, pAttacker, pAtkAnimManager );
			GameEqUtil.ApplyEffects( tmpMoveData, pDefender, pDefAnimManager );
			// MoveEffectBoost takes the first party creo, the current boss and BossManager's
			// creoBoss rather than pAttacker and pDefender, so it reads the same creos whichever
			// side attacked; partyCreo must hold at least one entry.
			GameEqUtil.MoveEffectBoost( PartyManager.GetInstance().partyCreo[0],
			                           BossManager.GetInstance().GetCurrentBoss(),
			                           BossManager.GetInstance().creoBoss );
		}
    }
}
