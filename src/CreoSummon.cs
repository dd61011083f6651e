/*
 * Runs the summon screen: setupSummon hides the other UI, creates a new Creo and plays a start
 * clip chosen by its first element. Each event of that clip runs a handler that counts loops and
 * checks a cancel flag, which a pointer release sets once the first event has fired. Either path
 * launches the rank and rarity badges and ends in EndSummon, which puts the Creo into a free party
 * slot or into storage. Reset restores the hidden UI and the badge positions. Awake stores the
 * component in a static field, so GetInstance returns null before any Awake and the most recently
 * awakened component after.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using tk2dRuntime.TileMap;

/// <summary>
/// Creo summon.
/// /!\ Not threadsafe
/// </summary>
public class CreoSummon : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {
	/// <summary>
	/// With loop starting at 0 and checked before it is incremented, the finish clip starts on the
	/// 16th event unless the summon was cancelled earlier.
	/// </summary>
	private const int MAX_ANIM_LOOP = 15;

	public GameObject[] hideUI;

	public GameObject SummonPanel;
	public GameObject creo;
	public GameObject Animation;
	public GameObject Button;
	public GameObject rankHolder;
	public GameObject rarityBadge;

	public Text HeaderText;
	public Text DescriptiveText;
	public Text rankText;
	public Text rarityText;

	/// <summary>
	/// Badge rest positions recorded in setupSummon so Reset can undo the LaunchInfo movement.
	/// </summary>
	private Vector3 initPosRank;
	private Vector3 initPosRarity;

	/// <summary>
	/// canCancel turns true only at the first animation event, so earlier taps are ignored.
	/// </summary>
	private bool cancelled;
	private bool canCancel;

	private static CreoSummon instance;

	public static CreoSummon GetInstance() {
		return instance;
	}

	void Awake () {
		instance = this;
	}

	void Start () {
	}

	public void setupSummon(bool isAlt, bool pRare) {
		// Show the start UI
		foreach (GameObject gameObject in hideUI) {
			gameObject.SetActive(false);
		}
		SummonPanel.SetActive(true);
		creo.SetActive(false);
		Button.SetActive(false);
		Animation.SetActive(true);

		// Setup the summon, generate an alt or not
		cancelled = false;
		canCancel = false;
		DescriptiveText.text = I2.Loc.ScriptLocalization.Get("General/CreoSummon");
		// Get the creo from the summon
		Creo summonedCreo = SummonCreo(isAlt, pRare);
		
		// If the creo doesn't have anim, then init, otherwise Update
		CreoManager cManager = creo.GetComponent<CreoManager>();
		// Loaded animations show this CreoManager was already initialised by an earlier summon, so
		// it is updated instead.
		if (creo.GetComponent<AnimatorScript>().animations.Count > 0)
			cManager.UpdateCreo(summonedCreo, true);
		else
			cManager.InitCreo(summonedCreo);
		// Update badge
		rankText.text = "x" + summonedCreo.rank;
		rarityText.text = WordUtil.IDName(summonedCreo.GetData().rarity.ToString(), true, true);
		rarityBadge.GetComponent<Image>().sprite = ERarityHelper.GetIcon(summonedCreo.GetData().rarity);
		rarityBadge.SetActive(false);
		rankHolder.SetActive(false);
		// Must be read before LaunchInfo moves the badges, or Reset would restore the moved
		// positions.
		initPosRarity = rarityBadge.transform.position;
		initPosRank = rankHolder.transform.position;

		CreoAnimManager cAnimManager = creo.GetComponent<CreoAnimManager>();
		cAnimManager.summonAnim.Stop();
		// Only the first element picks the clips; an empty elements array would throw here.
		EElements element = summonedCreo.GetData().elements[0];
		cAnimManager.summonAnim.Play(GetAnimName(element));
		// Captured by the handler below and shared across all its calls for this summon.
		int loop = 0;
		
		cAnimManager.summonAnim.AnimationEventTriggered = (sprite, clip, pTrigger) =>
		{
			canCancel = true;
			// On canAdvance cancel (if needed)
			if (cancelled){
				// Cancelling skips the finish clip: EndSummon stops the sprite right away, and
				// both handlers are cleared so later events do nothing.
				LaunchInfo();
				EndSummon(summonedCreo, sprite);
				sprite.AnimationCompleted = null;
				sprite.AnimationEventTriggered = null;
			}
			// On max loop, close the animation
			else if (loop >= MAX_ANIM_LOOP) {
				// Blocks taps while the finish clip plays, since this handler is removed below.
				canCancel = false;
				LaunchInfo();
				sprite.Play(GetAnimName(element, true));
				// EndSummon waits until the finish clip completes.
				sprite.AnimationCompleted = (fSprite, fClip) => {
					EndSummon(summonedCreo, fSprite);
					fSprite.AnimationCompleted = null;
				};
				sprite.AnimationEventTriggered = null;
			}
			loop++;
		};
	}

	private void LaunchInfo() {
		rarityBadge.SetActive(true);
		rankHolder.SetActive(true);
		// Rank moves 85 left and 60 up, rarity 85 right and 60 up, over 0.5 s with no delay.
		int offsetH = 85;
		int offsetV = 60;
		// Launch the badge and the rank, then stop it
		rankHolder.MoveBy(new Vector3(-offsetH, offsetV, 0), 0.5f, 0f, iTween.EaseType.easeInOutExpo);
		rarityBadge.MoveBy(new Vector3(offsetH, offsetV, 0), 0.5f, 0f, iTween.EaseType.easeInOutExpo);
	}

	private void EndSummon(Creo pSummoned, tk2dSpriteAnimator pSprite) {
		// Stop the animations properly
		pSprite.Stop();
		// Switch the viewpoint
		creo.SetActive(true);
		// Find a place to add the creo, otherwise into the storage
		int freePos = PartyManager.GetInstance().GetFreePosition();
		// -1 is taken to mean no free party slot, so the Creo is exported into storage.
		if (freePos != -1) {
			PartyManager.GetInstance().partyCreo[freePos] = pSummoned;
			StorageGlobalManager.GetInstance().UpdateCreoThumbnails();
			CreoManager manager = PartyManager.GetInstance().creoPartyObjects[freePos].GetComponent<CreoManager>();
			if (!manager.HasInit())
				manager.InitCreo(pSummoned, freePos);
			else
				manager.UpdateCreo(pSummoned, true);
		} else {
			StorageGlobalManager.GetInstance().AddToCreo(pSummoned.ToExport());
			StorageGlobalManager.GetInstance().UpdateStorageThumbnails();
		}
		// Returns in idle
		creo.GetComponent<CreoAnimManager>().SetIdle();
		Animation.SetActive(false);
		Button.SetActive(true);
		// The name comes from this panel's CreoManager, which setupSummon loaded with the summoned
		// Creo.
		DescriptiveText.text = string.Format(I2.Loc.ScriptLocalization.Get("General/SummonComplete"), creo.GetComponent<CreoManager>().GetCreo().name);
	}

	public void Reset() {
		// Unpauses gameplay and undoes the UI changes made by setupSummon.
		GameManager.GetInstance().PauseGameplay(false);
		foreach (GameObject gameObject in hideUI) {
			gameObject.SetActive(true);
		}
		SummonPanel.SetActive(false);
		rarityBadge.transform.position = initPosRarity;
		rankHolder.transform.position = initPosRank;
	}

    private Creo SummonCreo(bool isAlt, bool pRare) {
        Creo summoned = null;
        // Species and rank both depend on pRare; the level is always 1.
        ECreo_ID ecreo = GameEqUtil.CreoSummon(pRare);
		int rank = GameEqUtil.CreoSummonRank(pRare);
        // Select between get an alt or not
        if (isAlt) {
            // The two branches differ only in the alt colour.
            summoned = new Creo(ecreo, 1, rank, EAltColor.ALT, true, ENPC_Type.NONE);
        } else {
            summoned = new Creo(ecreo, 1, rank, EAltColor.NONE, true, ENPC_Type.NONE);
        }
        return summoned;
    }

	public void OnPointerDown(PointerEventData eventData) {
	}
	
	public void OnPointerUp(PointerEventData eventData) {
		// If cancellable and not already cancelled, then cancel the summon
		if (!canCancel || cancelled)
			return;
		// One-way until the next setupSummon; it is acted on at the next animation event.
		cancelled = true;
	}

	private string GetAnimName(EElements pElement, bool pFinish = false) {
		switch (pElement) {
			case EElements.DARK:
			return pFinish ? "DarkEvolutionFinish" : "DarkEvolutionStart";
		case EElements.AIR:
			return pFinish ? "AirEvolutionFinish" : "AirEvolutionStart";
		case EElements.EARTH:
			return pFinish ? "EarthEvolutionFinish" : "EarthEvolutionStart";
		case EElements.ELECTRIC:
			return pFinish ? "ElectricEvolutionFinish" : "ElectricEvolutionStart";
		case EElements.FIRE:
			return pFinish ? "FireEvolutionFinish" : "FireEvolutionStart";
		case EElements.LIGHT:
			return pFinish ? "LightEvolutionFinish" : "LightEvolutionStart";
		case EElements.NATURE:
			return pFinish ? "NatureEvolutionFinish" : "NatureEvolutionStart";
		case EElements.WATER:
			return pFinish ? "WaterEvolutionFinish" : "WaterEvolutionStart";
			// NORMAL and any element without its own case use the Normal clips.
			case EElements.NORMAL:
			default:
			return pFinish ? "NormalEvolutionFinish" : "NormalEvolutionStart";
		}
	}
}
