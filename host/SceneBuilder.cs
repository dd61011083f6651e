/*
 * Makes a fresh scene on each Build. It resets the engine loop and the manager list, and nulls
 * each static field named instance in the game's types. It then creates each manager on its own
 * GameObject and wires its public fields to new child objects, short placeholder clips and sprites
 * loaded from Resources. Manager objects are made inactive and collected in a list, while other
 * objects are active unless passed false. Build ends by switching the managers on in the order
 * they were made.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

/// <summary>
/// Builds the game's scene in code, as Unity would load it: the objects with the components and
/// wired fields that the game reads, blank placeholder art, then Awake in script order (the
/// GameManager first). Start runs on the first frame.
/// </summary>
public static class SceneBuilder {
	/// <summary>
	/// Every manager object made by Manager, in creation order. The last loop of Build switches
	/// them on in this order, so moving a Manager call changes when that manager wakes relative to
	/// the others.
	/// </summary>
	private static readonly List<GameObject> managers = new List<GameObject>();

	public static void Build() {
		EngineLoop.Reset();
		// Emptied so a second Build switches on only its own managers, not those of the earlier
		// scene.
		managers.Clear();
		// A new scene: every singleton of the game is made again.
		foreach (Type type in typeof(GameManager).Assembly.GetTypes()) {
			// Looks for a static field named exactly instance, public or not. AssetManager's
			// private one is found too, so its sprite cache starts empty in the new scene.
			FieldInfo field = type.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			// Open generic types are skipped, since a static field of a type with unbound type
			// parameters can't be set through reflection.
			if (field != null && !type.IsGenericTypeDefinition) {
				field.SetValue(null, null);
			}
		}

		// The background is not a manager: it is active at once and never in the list. The stage
		// layers and the elite sky are made as its children further down.
		GameObject background = Obj("Background");
		background.AddComponent<SpriteRenderer>();
		background.AddComponent<DamageBackgroundManager>();

		GameManager game = Manager<GameManager>("GameManager");
		game.background = background;

		SoundManager sound = Manager<SoundManager>("SoundManager");
		// 4410 samples of one channel at 44100 Hz make a clip of 0.1 s.
		sound.creoFaint = AudioClip.Create("creoFaint", 4410, 1, 44100, false);
		sound.elementRepeatable = new AudioClip[] { AudioClip.Create("elementRepeatable", 4410, 1, 44100, false) };

		MessageManager message = Manager<MessageManager>("MessageManager");
		// The message and warning panels start hidden. Their texts are active themselves but show
		// only once their panel is switched on.
		message.messagePanel = Obj("MessagePanel", message.transform, false);
		message.messageText = Txt("MessageText", message.messagePanel.transform);
		message.warningPanel = Obj("WarningPanel", message.transform, false);
		message.warningText = Txt("WarningText", message.warningPanel.transform);

		PartyManager party = Manager<PartyManager>("PartyManager");
		party.creoPartyObjects = new GameObject[5];
		for (int i = 0; i < party.creoPartyObjects.Length; i++) {
			party.creoPartyObjects[i] = CreoObject("PartyCreo" + i, party.transform);
		}

		BossManager boss = Manager<BossManager>("BossManager");
		// A full creo object, so UpdateHpBar can read and update its CreoManager.
		boss.creoBoss = CreoObject("Boss", boss.transform);
		boss.hpBar = Img("BossHpBar", boss.transform);
		boss.hpText = Txt("BossHpText", boss.transform);
		boss.timerText = Txt("BossTimerText", boss.transform);

		MoveManager moves = Manager<MoveManager>("MoveManager");
		moves.moveSlots = new Image[5];
		for (int i = 0; i < moves.moveSlots.Length; i++) {
			moves.moveSlots[i] = Img("MoveSlot" + i, moves.transform);
			// A copy per pass, because the lambda captures a variable. Capturing i itself would
			// leave every button calling UseMove(5), the value i holds after the loop.
			int slot = i;
			moves.moveSlots[i].gameObject.AddComponent<Button>().onClick.AddListener(() => moves.UseMove(slot));
		}

		RewardManager reward = Manager<RewardManager>("RewardManager");
		reward.AdPanel = Obj("AdPanel", reward.transform, false);
		reward.rewardText = Txt("RewardText", reward.transform);

		StorageGlobalManager storage = Manager<StorageGlobalManager>("StorageGlobalManager");
		// Imgs names them by index from 0: PartyThumbnail0 to PartyThumbnail4, and
		// StorageThumbnail0 to StorageThumbnail9.
		storage.partyThumbnails = Imgs("PartyThumbnail", 5, storage.transform);
		storage.storageThumbnails = Imgs("StorageThumbnail", 10, storage.transform);
		storage.creoLevels = new Text[5];
		for (int i = 0; i < storage.creoLevels.Length; i++) {
			storage.creoLevels[i] = Txt("CreoLevel" + i, storage.transform);
		}

		DailyRewardManager daily = Manager<DailyRewardManager>("DailyRewardManager");
		daily.dayImages = Imgs("DayImage", 7, daily.transform);
		daily.claimedMarks = new GameObject[7];
		for (int i = 0; i < daily.claimedMarks.Length; i++) {
			daily.claimedMarks[i] = Obj("ClaimedMark" + i, daily.transform, false);
		}

		StageManager stage = Manager<StageManager>("StageManager");
		List<Sprite> stageImages = new List<Sprite>();
		// One sprite per location, in the order GetValues gives them, so an index into stageImages
		// follows that order. Resources.Load gives null where no sprite lies at the path, and the
		// null keeps its slot.
		foreach (ELocation_Type location in ELocation_Type_Helper.GetValues()) {
			stageImages.Add(Resources.Load<Sprite>("Stages/" + ELocation_Type_Helper.GetStageIcon(location)));
		}
		stage.stageImages = stageImages.ToArray();
		stage.monsterImages = new Sprite[7];
		for (int i = 0; i < stage.monsterImages.Length; i++) {
			stage.monsterImages[i] = Resources.Load<Sprite>("Stages/Monster" + i);
		}
		stage.subStageIndicator = Img("SubStageIndicator", stage.transform);
		stage.stageIndicator = Obj("StageIndicator", stage.transform);
		StageIndicatorObject indicator = stage.stageIndicator.AddComponent<StageIndicatorObject>();
		indicator.StageNumber = Txt("StageNumber", stage.stageIndicator.transform);
		indicator.StageThumbnail = Img("StageThumbnail", stage.stageIndicator.transform);
		stage.stageMonsterCounter = Obj("StageMonsterCounter", stage.transform);
		stage.returnToActiveButton = Obj("ReturnToActiveButton", stage.transform, false);
		stage.stageIndicatorSpawn = Obj("StageIndicatorSpawn", stage.transform).transform;
		stage.healthBar = Img("HealthBar", stage.transform);
		stage.PartyLockPanel = Obj("PartyLockPanel", stage.transform);
		stage.PartyLockText = Txt("PartyLockText", stage.PartyLockPanel.transform);
		stage.ButtonMinimize = Obj("ButtonMinimize", stage.transform, false);
		stage.stageStatus = Obj("StageStatus", stage.transform);
		// The stage status carries a NotificationText whose MonsterCount is the GameObject of its
		// MonsterCount text child.
		stage.stageStatus.AddComponent<NotificationText>().MonsterCount = Txt("MonsterCount", stage.stageStatus.transform).gameObject;
		stage.NewStageText = Txt("NewStageText", stage.transform);
		stage.StageLocationText = Txt("StageLocationText", stage.transform);
		stage.NewStageNotification = Obj("NewStageNotification", stage.transform, false);
		stage.newStageNotificationAnim = stage.NewStageNotification.AddComponent<Animator>();
		stage.BossNotification = Obj("BossNotification", stage.transform);
		stage.bossTextAnim = stage.BossNotification.AddComponent<Animator>();
		stage.BackgroundPlatform1 = Layer("BackgroundPlatform1", background.transform);
		stage.BackgroundPlatform2 = Layer("BackgroundPlatform2", background.transform);
		stage.BackgroundSky = Layer("BackgroundSky", background.transform);
		stage.BackgroundFloor = Layer("BackgroundFloor", background.transform);
		stage.EliteSky = Layer("EliteSky", background.transform);
		stage.EliteSky.SetActive(false);

		CreoSummon summon = Manager<CreoSummon>("CreoSummon");
		summon.hideUI = new GameObject[] { moves.gameObject, stage.stageStatus };
		summon.SummonPanel = Obj("SummonPanel", summon.transform, false);
		summon.Animation = Obj("SummonAnimation", summon.SummonPanel.transform);
		// The summon effect plays while the creo itself is still hidden.
		summon.creo = CreoObject("SummonCreo", summon.SummonPanel.transform, summon.Animation.transform);
		summon.Button = Obj("SummonButton", summon.SummonPanel.transform);
		summon.rankHolder = Obj("RankHolder", summon.SummonPanel.transform);
		summon.rarityBadge = Img("RarityBadge", summon.SummonPanel.transform).gameObject;
		summon.HeaderText = Txt("HeaderText", summon.SummonPanel.transform);
		summon.DescriptiveText = Txt("DescriptiveText", summon.SummonPanel.transform);
		summon.rankText = Txt("RankText", summon.rankHolder.transform);
		summon.rarityText = Txt("RarityText", summon.rarityBadge.transform);

		CreoItemSetup items = Manager<CreoItemSetup>("CreoItemSetup");
		items.CreoImage = Img("CreoImage", items.transform);
		items.SelectedItems = new Image[2];
		for (int i = 0; i < items.SelectedItems.Length; i++) {
			GameObject holder = Obj("ItemHolder" + i, items.transform);
			// Each holder has a disabled Outline, and its item image gets a Button that starts
			// non-interactable, so press refuses it until something enables it.
			holder.AddComponent<Outline>().enabled = false;
			items.SelectedItems[i] = Img("SelectedItem" + i, holder.transform);
			Button slot = items.SelectedItems[i].gameObject.AddComponent<Button>();
			slot.interactable = false;
			// Copied per pass for the same reason as slot above: holder 0 calls
			// SwitchItemSelcted(0) and holder 1 calls SwitchItemSelcted(1).
			int holderIndex = i;
			slot.onClick.AddListener(() => items.SwitchItemSelcted(holderIndex));
		}
		items.Effects1 = new Text[] { Txt("Effect1A", items.transform), Txt("Effect1B", items.transform) };
		items.Effects2 = new Text[] { Txt("Effect2A", items.transform), Txt("Effect2B", items.transform) };
		items.ItemName = Txt("ItemName", items.transform);
		items.ItemDescription = Txt("ItemDescription", items.transform);
		items.ItemDescription.gameObject.AddComponent<Localize>();
		items.InventoryItemPanel = Obj("InventoryItemPanel", items.transform).transform;
		// A prefab: kept outside the scene, copied into the panel.
		items.InventoryItem = EngineLoop.Prefab(Obj("InventoryItem"));
		items.InventoryItem.AddComponent<Button>();
		items.InventoryItem.AddComponent<EquipableAvailableItem>().thumbnail = items.InventoryItem.AddComponent<Image>();

		// RestorePurchase has no fields to wire, but Manager still puts it in the list, so it is
		// switched on last.
		Manager<RestorePurchase>("RestorePurchase");

		// Awake in script order, as the scene loads.
		foreach (GameObject manager in managers) {
			// Managers are the only objects made inactive at the root, so switching each one on
			// also brings its active children into the active hierarchy.
			manager.SetActive(true);
		}
	}

	/// <summary>
	/// The object is switched off before the component is added, so nothing of T wakes while Build
	/// is still wiring its fields.
	/// </summary>
	private static T Manager<T>(string pName) where T : MonoBehaviour, new() {
		GameObject o = new GameObject(pName);
		o.SetActive(false);
		managers.Add(o);
		return o.AddComponent<T>();
	}

	private static GameObject Obj(string pName, Transform pParent = null, bool pActive = true) {
		GameObject o = new GameObject(pName);
		o.SetActive(pActive);
		// A null parent leaves the object at the root. False keeps its local position, rotation
		// and scale rather than preserving its world placement.
		o.transform.SetParent(pParent, false);
		return o;
	}

	private static Text Txt(string pName, Transform pParent) {
		return Obj(pName, pParent).AddComponent<Text>();
	}

	private static Image Img(string pName, Transform pParent) {
		return Obj(pName, pParent).AddComponent<Image>();
	}

	private static Image[] Imgs(string pName, int pCount, Transform pParent) {
		Image[] images = new Image[pCount];
		for (int i = 0; i < pCount; i++) {
			images[i] = Img(pName + i, pParent);
		}
		return images;
	}

	private static GameObject Layer(string pName, Transform pParent) {
		GameObject o = Obj(pName, pParent);
		o.AddComponent<SpriteRenderer>();
		return o;
	}

	private static tk2dSpriteAnimator Animator(string pName, Transform pParent, bool pActive) {
		return Obj(pName, pParent, pActive).AddComponent<tk2dSpriteAnimator>();
	}

	private static tk2dSpriteAnimator[] Animators(string pName, Transform pParent) {
		// Three inactive animators named pName0 to pName2, for example BoonAnim0 to BoonAnim2.
		tk2dSpriteAnimator[] animators = new tk2dSpriteAnimator[3];
		for (int i = 0; i < animators.Length; i++) {
			animators[i] = Animator(pName + i, pParent, false);
		}
		return animators;
	}

	/// <summary>
	/// A creo's object: its view, animators, the boon, condition and effect slots, and its pool of
	/// battle effects.
	/// </summary>
	private static GameObject CreoObject(string pName, Transform pParent, Transform pSummonParent = null) {
		GameObject o = Obj(pName, pParent);
		o.AddComponent<SpriteRenderer>();
		o.AddComponent<UnityEngine.Animator>();
		o.AddComponent<AnimatorScript>();
		o.AddComponent<CreoManager>();
		CreoAnimManager anim = o.AddComponent<CreoAnimManager>();
		// The summon animator hangs under pSummonParent when one is given, else under the creo
		// itself. Unlike the boon, condition and effect animators, it starts active.
		anim.summonAnim = Animator("SummonAnim", pSummonParent ?? o.transform, true);
		anim.boonAnim = Animators("BoonAnim", o.transform);
		anim.condAnim = Animators("CondAnim", o.transform);
		anim.effectAnim = Animators("EffectAnim", o.transform);
		// The pool object carries both BattleAnimManager and BattleAnimPool.
		// BattleAnimPool.GetObject instantiates the inactive BattleEffect child made below, and
		// BattleAnimManager.Play reads that child's tk2dSpriteAnimator.
		GameObject pool = Obj("BattleAnimPool", o.transform);
		pool.AddComponent<BattleAnimManager>();
		anim.battleAnimPool = pool.AddComponent<BattleAnimPool>();
		anim.battleAnimPool.effectPrefab = Obj("BattleEffect", pool.transform, false);
		anim.battleAnimPool.effectPrefab.AddComponent<tk2dSpriteAnimator>();
		return o;
	}
}
