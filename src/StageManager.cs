/*
 * Tracks the player's progress through numbered stages, each split into sub stages, and decides
 * what happens each time an enemy is finished. EnemyCompleted is the central path: depending on
 * whether idle, dungeon or normal mode is active, it moves BossManager to the next enemy, shows
 * rewards and advances the sub stage. On the sub stage before the last it flags the boss and
 * starts a boss timer, and beating that boss calls StageCompleted, which advances the stage, swaps
 * the background when the new stage is a multiple of five, refreshes the boss, adds a stage marker
 * and saves. Awake restores the stage from the save before Start builds markers and sets the party
 * lock, and one static instance is shared through GetInstance. The mode flags and isBoss are
 * shared state that the mode setters and the boss timer's failure callback rewrite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

/// <summary>
/// Handles logic for area switching, tutorial trigger points and boss enemy control.
/// Boss stage notification and the boss timer are handled within this methodology.
/// 
/// Controls the logic and pulls the background and boss associated with the current stage.
/// </summary>
 
public class StageManager : MonoBehaviour {

    /// <summary>
    /// Number of consecutive stages that share one location: GetStageLocation divides the stage by
    /// it, and StageCompleted changes the background when the new stage is a multiple of it. For
    /// example, stages 5 to 9 all give 5 / 5 = 1.
    /// </summary>
    private const int STAGE_SWITCH_COUNT = 5;

    /// <summary>
    /// Keys passed to SocialManager for the achievement and leaderboard reports made below.
    /// </summary>
    private const string ACHIEVEMENT_NEW_AREA_ID = "ACHIEVEMENT_NEW_AREA_ID";
    private const string LEADERBOARD_LONGEST_STEPS_ID = "LEADERBOARD_LONGEST_STEPS_ID";
    private const string ACHIEVEMENT_CENTURY_STEPPER_ID = "ACHIEVEMENT_CENTURY_STEPPER_ID";

    //UI that lets player know what stage they are on
    public Sprite[] stageImages;
    /// <summary>
    /// Indexed directly: index 6 is set for the boss sub stage and index 2 after the boss falls, so
    /// the array must hold at least seven sprites.
    /// </summary>
    public Sprite[] monsterImages;
    public Image subStageIndicator;                             //visual display of stage position in the level
    public GameObject stageIndicator;                           //gameobject that represents it's position in the level (backpacks)
    /// <summary>
    /// Hidden whenever idle or dungeon mode is switched on, and shown again by GoToMainStage.
    /// </summary>
    public GameObject stageMonsterCounter;                      
    public GameObject returnToActiveButton;                     //return to main stage button
    /// <summary>
    /// Parent for each instantiated marker; SetParent with false keeps the copy's local layout
    /// rather than its world position.
    /// </summary>
    public Transform stageIndicatorSpawn;

    public Image healthBar;

    /// <summary>
    /// Hidden only on sub stage 1 once a marker exists; otherwise it is shown and PartyLockText
    /// holds the number of sub stages left.
    /// </summary>
    public GameObject PartyLockPanel;
    public Text PartyLockText;
    /// <summary>
    /// Turned on here only by the tutorial step at stage 2, sub stage 1.
    /// </summary>
    public GameObject ButtonMinimize;
    public GameObject stageStatus;

    public Text NewStageText;
    public Text StageLocationText;

    //visual notifications showing locations changing or when a boss is approaching
    public GameObject NewStageNotification;
    /// <summary>
    /// Played by state name ("StageNotification" and "BossNotification"), so the controllers must
    /// contain states with exactly those names.
    /// </summary>
    public Animator newStageNotificationAnim;
    public GameObject BossNotification;
    public Animator bossTextAnim;

    /// <summary>
    /// Their SpriteRenderers are cached in Awake by getSpriteRenderer, and UpdateBackground writes
    /// location sprites into them.
    /// </summary>
    public GameObject BackgroundPlatform1;
    public GameObject BackgroundPlatform2;
    public GameObject BackgroundSky;
    public GameObject BackgroundFloor;

    public GameObject EliteSky;

    [HideInInspector]
    public ELocation currentNormalLocation;
    [HideInInspector]
    public int currentStage = 1;
    [HideInInspector]
    public int currentSubStage = 1;
    private int imgDistance;
    private bool isBoss;
    /// <summary>
    /// Seconds left before the location notification hides; Update lowers it every frame, so it
    /// runs negative while nothing is showing.
    /// </summary>
    private float displayNotificationTime;
    private bool isNotificationShowing;
    private SpriteRenderer BGplatform1;
    private SpriteRenderer BGplatform2;
    private SpriteRenderer BGsky;
    private SpriteRenderer BGfloor;
    private SpriteRenderer Esky;

    /// <summary>
    /// Up to four live markers, newest at index 0; a marker pushed into index 3 is given the
    /// DESTROY state.
    /// </summary>
    private GameObject[] currentStageInidcators = new GameObject[4];
    /// <summary>
    /// Number of non-null slots in currentStageInidcators, recounted after each marker is added, so
    /// it stays between 0 and 4.
    /// </summary>
    private int stageCount;
    /// <summary>
    /// Idle and dungeon flags are set independently; EnemyCompleted tests idle first, so idle wins
    /// if both are set.
    /// </summary>
    private bool idleStageActive;
    private bool dungeonStageActive;
    private bool normalModeActive;

    /// <summary>
    /// Random location type picked once in initalizeStageData; returned by GetIdleStageLocation
    /// only in offline mode.
    /// </summary>
    private ELocation_Type idleStageLocation;
    private ELocation_Type previousLocation;
    private static StageManager instance = null;

    public static StageManager GetInstance() {
        return instance;
    }

    /// <summary>
    /// Keeps the first instance as the shared one and then restores stage data; this runs before
    /// Start, which depends on the restored sub stage.
    /// </summary>
    public void Awake() {
        if (instance == null) {
            instance = this;
        }
        else if (instance != this) {
            Destroy(gameObject);
        }
        initalizeStageData();
    }

    void Start () {
        // Keeps the manager, with its markers and counters, across scene loads.
        DontDestroyOnLoad(gameObject);

        // A save at or past the boss sub stage resumes in idle mode with the boss reset; passing
        // OFFLINE_MODE hides the return button when offline. Both branches do the same work, so
        // with 10 sub stages a saved 10 or 11 gives the same result.
        if(currentSubStage == GetSubStageCount()) {
            BossManager.GetInstance().GetCurrentBoss().Reset();
            subStageIndicator.sprite = monsterImages[6];                                                                                            //flag boss
            stageStatus.GetComponent<NotificationText>().MonsterCount.GetComponent<Text>().text = "BOSS";

            isBoss = true;
            SetIdleStageActive(true, GameConstants.OFFLINE_MODE);
        }
        else if (currentSubStage > GetSubStageCount()) {
            BossManager.GetInstance().GetCurrentBoss().Reset();
            subStageIndicator.sprite = monsterImages[6];
            stageStatus.GetComponent<NotificationText>().MonsterCount.GetComponent<Text>().text = "BOSS";

            isBoss = true;
            SetIdleStageActive(true, GameConstants.OFFLINE_MODE);
        }

        // The stage markers are made first: the party tab unlocks only on the first sub stage,
        // and stageCount > 0 requires at least one stage indicator to exist already. Otherwise the
        // text shows the sub stages left, for example 8 - 3 + 1 = 6.
        LoadStageIndicators();
        if (currentSubStage == 1 && stageCount > 0) {
            if (GameConstants.TUTORIALS_ON)
            {
                tutorials();
            }
            displayPartyLockPanel(false);
        }
        else
        {
            displayPartyLockPanel(true);
            PartyLockText.text = string.Format(ScriptLocalization.Get("General/PartyTabUnlockStatus"), GetSubStageCount() - currentSubStage + 1);
        }
    }

    /// <summary>
    /// Traveler skill shortens every stage: a skill value of 2 gives 8 sub stages, with the boss on
    /// sub stage 8.
    /// </summary>
    public int GetSubStageCount() {
        return 10 - GameEqUtil.SkillTraveler();
    }

    private void Update()
    {
        // The only per-frame work is the notification countdown.
        stageNotificationTimer();
    }

    /***
     * Activate story mode which allows you to progress through levels
     */
    public void SetIdleStageActive(bool pActive) {
        // Treats the call as online, so the return button follows pActive.
        SetIdleStageActive(pActive, false);
    }

    /***
     * Active idle stage (No story progression)
     */
    public void SetIdleStageActive(bool pActive, bool pOffline) {
        // Leaving idle while a boss is pending re-arms the boss timer, so the fight resumes timed;
        // entering idle hides the monster counter and tells BossManager to use its idle list.
        idleStageActive = pActive;
        stageMonsterCounter.SetActive(!pActive);
        returnToActiveButton.SetActive(pActive && !pOffline);

        BossManager.GetInstance().SetBossListIdle(pActive);

        if (!pActive && isBoss) {
            EnableBossTimer();
        }

        normalModeActive = !pActive;
    }

    /// <summary>
    /// The new-area achievement is reported on every call while connected, whatever pActive is; the
    /// creo list becomes BossManager's dungeon boss list.
    /// </summary>
    internal void SetDungeonStageActive(bool pActive, Creo[] pCreoList)
    {
        if (SocialManager.GetInstance().CheckGoogleConnection())
        {
            SocialManager.GetInstance().UnlockAchievement(ACHIEVEMENT_NEW_AREA_ID);
        }
        dungeonStageActive = pActive;
        stageMonsterCounter.SetActive(!pActive);
        BossManager.GetInstance().SetBossListDungeon(pCreoList);
    }

    internal void GoToMainStage()
    {
        // Clears both special modes so EnemyCompleted takes the normal path again, then restores
        // the background from currentNormalLocation.
        idleStageActive = false;
        dungeonStageActive = false;
        stageMonsterCounter.SetActive(true);

        BossManager.GetInstance().ReturnToInfiniteBoss();

        normalModeActive = true;

        UpdateBackground(GetStageLocationType(currentNormalLocation));
    }

    internal bool IsDungeonActive()
    {
        return dungeonStageActive;
    }

    public bool IsIdleStageActive()
    {
        return idleStageActive;
    }

    /// <summary>
    /// Offline play uses the random location chosen at start-up; online play derives it from
    /// currentStage.
    /// </summary>
    internal ELocation_Type GetIdleStageLocation()
    {
        if (GameConstants.OFFLINE_MODE)
        {
            return idleStageLocation;
        }
        return GetStageLocationType(GetStageLocation());
    }

    /*
     * Tutorial Helpers
     */
    void tutorials()
    {
        // When called from EnemyCompleted this is the sub stage just entered, since
        // incrementSubstage has already run.
        int subStage = currentSubStage;

		if (currentStage == 0 && subStage == 2 && GameManager.GetInstance().playerData.prestige == 0 && !GameConstants.OFFLINE_MODE)
        {
            HardCodeLab.TutorialMaster.tutorial.Stop();
            TutorialManager.GetInstance().StartTutorial(6);
            TutorialManager.GetInstance().HighlightGameObject();
		}

		if (currentStage == 0 && subStage == 3 && GameManager.GetInstance().playerData.prestige == 0 && !GameConstants.OFFLINE_MODE)
        {
            HardCodeLab.TutorialMaster.tutorial.Stop();
            TutorialManager.GetInstance().StartTutorial(1);
		}

		if (currentStage == 0 && subStage == 4 && GameManager.GetInstance().playerData.prestige == 0 && !GameConstants.OFFLINE_MODE)
        {
            HardCodeLab.TutorialMaster.tutorial.Stop();
            TutorialManager.GetInstance().StartTutorial(2);
            TutorialManager.GetInstance().HighlightGameObject();
		}

		if (currentStage == 0 && subStage == 7 && GameManager.GetInstance().playerData.prestige == 0 && !GameConstants.OFFLINE_MODE)
        {
            HardCodeLab.TutorialMaster.tutorial.Stop();
            // The capture flag and one LINK item are set before the capture tutorial starts.
            GameConstants.TUTORIALS_CAPTURE = true;
            InventoryManager.GetInstance().addItemToInventory(EItem_ID.LINK, 1);
            TutorialManager.GetInstance().StartTutorial(4);
		}

		if (currentStage == 0 && subStage == 9 && GameManager.GetInstance().playerData.prestige == 0 && !GameConstants.OFFLINE_MODE)
        {
            HardCodeLab.TutorialMaster.tutorial.Stop();
            TutorialManager.GetInstance().StartTutorial(13);
            TutorialManager.GetInstance().HighlightGameObject();
		}

		if (currentStage == 2 && subStage == 1 && GameManager.GetInstance().playerData.prestige == 0 && !GameConstants.OFFLINE_MODE)
        {
            ButtonMinimize.SetActive(true);
            HardCodeLab.TutorialMaster.tutorial.Stop();
            TutorialManager.GetInstance().StartTutorial(10);
		}

		if (currentStage == 3 && subStage == 1 && GameManager.GetInstance().playerData.prestige == 0 && !GameConstants.OFFLINE_MODE)
        {
            HardCodeLab.TutorialMaster.tutorial.Stop();
            TutorialManager.GetInstance().StartTutorial(3);
            TutorialManager.GetInstance().HighlightGameObject();
		}
		if (currentStage == 3 && subStage == 5 && GameManager.GetInstance().playerData.prestige == 0 && !GameConstants.OFFLINE_MODE)
        {
            HardCodeLab.TutorialMaster.tutorial.Stop();
            // One SHEFFA_DROP item is added before tutorial 7 starts.
            InventoryManager.GetInstance().addItemToInventory(EItem_ID.SHEFFA_DROP, 1);
            TutorialManager.GetInstance().StartTutorial(7);
		}

		if (currentStage == 5 && subStage == 1 && GameManager.GetInstance().playerData.prestige == 0 && !GameConstants.OFFLINE_MODE)
        {
            HardCodeLab.TutorialMaster.tutorial.Stop();
            TutorialManager.GetInstance().StartTutorial(11);
            TutorialManager.GetInstance().HighlightGameObject();
		}

		if (currentStage == 7 && subStage == 8 && GameManager.GetInstance().playerData.prestige == 0 && !GameConstants.OFFLINE_MODE)
        {
            HardCodeLab.TutorialMaster.tutorial.Stop();
            TutorialManager.GetInstance().StartTutorial(15);
            TutorialManager.GetInstance().HighlightGameObject();
		}

		if (currentStage == 7 && subStage == 1 && GameManager.GetInstance().playerData.prestige == 0 && !GameConstants.OFFLINE_MODE)
        {
            HardCodeLab.TutorialMaster.tutorial.Stop();
            TutorialManager.GetInstance().StartTutorial(12);
            TutorialManager.GetInstance().HighlightGameObject();
		}
		if (currentStage == 9 && subStage == 1 && GameManager.GetInstance().playerData.prestige == 0 && !GameConstants.OFFLINE_MODE)
        {
            HardCodeLab.TutorialMaster.tutorial.Stop();
            TutorialManager.GetInstance().StartTutorial(8);
            TutorialManager.GetInstance().HighlightGameObject();
		}

		if (currentStage == 10 && subStage == 1 && GameManager.GetInstance().playerData.prestige == 0 && !GameConstants.OFFLINE_MODE)
        {
            HardCodeLab.TutorialMaster.tutorial.Stop();
            TutorialManager.GetInstance().StartTutorial(14);
            TutorialManager.GetInstance().HighlightGameObject();
		}

		if (currentStage == 12 && subStage == 1 && GameManager.GetInstance().playerData.prestige == 0 && !GameConstants.OFFLINE_MODE)
        {
            HardCodeLab.TutorialMaster.tutorial.Stop();
            TutorialManager.GetInstance().StartTutorial(9);
            TutorialManager.GetInstance().HighlightGameObject();
		}
    }

    /// <summary>
    /// Called once per finished enemy; captured suppresses the defeat reward. Idle mode only cycles
    /// enemies, dungeon mode pays a dungeon drop and returns early, and normal mode chooses between
    /// entering the boss, beating the boss or a plain next enemy, then advances the sub stage.
    /// </summary>
    public void EnemyCompleted(bool captured)
    {
        TapManager.GetInstance().DisableHeld();

        // The sub stage never moves in idle mode, because the incrementSubstage call below is
        // skipped while idle.
        if (idleStageActive)
        {
            incrementBoss();

            if (!captured)
            {
                bossReward();
            }
        }
        else if (dungeonStageActive)
        {
            // Dungeon boss indices start at 0, while the reward table is looked up with index + 1,
            // so the first boss (index 0) draws from reward 1.
            int dungeonBossIndex = BossManager.GetInstance().GetDungeonBossIndex();

            AnalyticsManager.GetInstance().FunnelDungeon(dungeonBossIndex);

            RewardManager.GetInstance().DungeonRewardDrop(DungeonManager.GetInstance().GetDungeonReward(dungeonBossIndex + 1).Next());

            // The last dungeon boss index is CurrentStageCount() - 1. The conclusion returns to the
            // main stage as it was left: no boss of it moves on or pays, and the last dungeon
            // reward stays shown.
            if (dungeonBossIndex == DungeonManager.GetInstance().CurrentStageCount() - 1)
            {
                DungeonManager.GetInstance().DungeonConclusion();
                return;
            }

            incrementBoss();

            if (!captured)
            {
                bossReward();
            }
            return;
        }
        else if (currentSubStage == GetSubStageCount() - 1) {

            subStageIndicator.sprite = monsterImages[6];                                        //flag boss

            isBoss = true;
            bossStageNotification();
            incrementBoss();

            if (!captured) {
                bossReward();
            }

            // The timer starts after the boss has been loaded and its HP bar updated.
            EnableBossTimer();


        }
        else if (isBoss) {

            isBoss = false;
            subStageIndicator.sprite = monsterImages[2];

            BossManager.GetInstance().StopBossTimer();

            if (!captured) {
                RewardManager.GetInstance().ShowBossReward(BossManager.GetInstance().GetCurrentBoss());
            }

            StageCompleted();
            BossManager.GetInstance().UpdateHpBar(BossManager.GetInstance().GetCurrentBoss());
        }
        else {

            incrementBoss();

            if (!captured) {
                bossReward();
            }
        }

        // Dungeon mode has already returned, so only normal mode reaches this step.
        if (!idleStageActive)
        {
            incrementSubstage();
        }

        if (GameConstants.TUTORIALS_ON)
        {
            tutorials();
        }
    }

    /*
     * Once boss has spawned and is at full health, boss timer should kick off during each sub stage
     * When the timer expires by failure, the boss is reset and the user is put back into idle mode with a notification
     */
    private void EnableBossTimer() {
        // On failure, the boss is reset and idle mode is entered through the one-argument
        // overload, so the return button is shown. isBoss stays true, so returning from idle
        // re-arms the timer through SetIdleStageActive.
        BossManager.GetInstance().EnableBossTimer(GameEqUtil.BossTime(),
                /* failure, reset the status of the boss and put the player into idle mode */
                () => {

                    BossManager.GetInstance().GetCurrentBoss().Reset();
                    SetIdleStageActive(true);

                    MessageManager.GetInstance().ShowMessage(ScriptLocalization.Get("TutorialStrings/BossFailHelp"), null);

                    AnalyticsManager.GetInstance().TrackBossFail();
                }
            );
    }

    /// <summary>
    /// Advances BossManager and points the HP bar at the new enemy; every path calls this before
    /// bossReward.
    /// </summary>
    private void incrementBoss() {
        Creo newBossSubject = BossManager.GetInstance().NextBoss();
        BossManager.GetInstance().UpdateHpBar(newBossSubject);
    }

    /// <summary>
    /// Used for each non-captured enemy except the stage boss, which shows its reward without this
    /// sound.
    /// </summary>
    private void bossReward() {
        SoundManager.GetInstance().PlaySfx(SoundManager.GetInstance().creoFaint, 1.25f, 0.35f);

        RewardManager.GetInstance().ShowBossReward(BossManager.GetInstance().GetCurrentBoss());
    }

    public ELocation GetStageLocation()
    {
        return GetStageLocation(currentStage);
    }

    /// <summary>
    /// Goes on from the save as a new start would: on the main stage with no boss pending, and the
    /// stage markers and party lock of a start.
    /// </summary>
    internal void RestartStage()
    {
        // The boss flag and timer are cleared first, so GoToMainStage does not re-arm anything.
        // Calling Start again runs LoadStageIndicators, which pushes two or three fresh markers
        // into the four slots.
        isBoss = false;
        BossManager.GetInstance().StopBossTimer();
        GoToMainStage();
        Start();
    }

    internal void NewGameSetup()
    {
        // Sets the same values as the unreadable-save fallback in initalizeStageData; no UI is
        // updated here.
        currentSubStage = 1;
        currentStage = 0;
    }

    public ELocation GetStageLocation(int pStage) {
        // Locations cycle: stage 12 gives 12 / 5 = 2, and the modulo wraps back to the first
        // location once every normal location has been used.
        return (ELocation)(pStage / STAGE_SWITCH_COUNT % ELocation_Helper.GetNormalStageCount());
    }

    public ELocation_Type GetStageLocationType(ELocation pLocation) {
        return ELocation_Helper.GetLocationType(pLocation);
    }

    public bool IsBoss() {
        return isBoss;
    }

    public void UpdateBackground(ELocation_Type pLocation) {
        // Both platforms get the same sprite, and the music is switched to the same location.
        previousLocation = pLocation;
        BGplatform1.sprite = AssetManager.GetInstance().GetBGPlatform(pLocation);
        BGplatform2.sprite = AssetManager.GetInstance().GetBGPlatform(pLocation);
        BGfloor.sprite = AssetManager.GetInstance().GetBGFloor(pLocation);
        BGsky.sprite = AssetManager.GetInstance().GetBGSky(pLocation);

        SoundManager.GetInstance().GetBackgroundMusic(pLocation);
    }

    public void SetEliteBackground(EElements pElement) {
        // NONE only fades the normal sky back in and leaves EliteSky active; any other element
        // shows that element's sky and fades the normal sky out over 0.2.
        if (pElement.Equals(EElements.NONE))
        {
            iTweenExtensions.FadeTo(BackgroundSky, 1.0f, 0.1f);
            return;
        }else
        {
            EliteSky.SetActive(true);
            Esky.sprite = AssetManager.GetInstance().GetBGElite(pElement);
            iTweenExtensions.FadeTo(BackgroundSky, 0.0f, 0.2f); 
        }
    }

    /// <summary>
    /// A positive target jumps straight to that stage without the funnel event; the default -1 (or
    /// 0) advances by one. Sub stage 0 makes the next incrementSubstage land on 1. Prestige is
    /// allowed only above stage 50.
    /// </summary>
    public void StageCompleted(int pTargetStage = -1) {
        currentSubStage = 0;

        if (pTargetStage > 0)
        {
            currentStage = pTargetStage;
        }
        else
        {
            ++currentStage;
            AnalyticsManager.GetInstance().FunnelStage();
        }

        if (currentStage > 50) {
            SkillManager.GetInstance().AllowPrestige(true);
        }
        else {
            SkillManager.GetInstance().AllowPrestige(false);
        }

        // Moving from 9 to 10 gives 10 % 5 = 0, so the notification and new background appear;
        // moving to 11 does not.
        bool updateStage = (currentStage % STAGE_SWITCH_COUNT == 0);

        switchStage(currentStage, updateStage);

        if (SocialManager.GetInstance().CheckGoogleConnection())
        {
            SocialManager.GetInstance().ReportScore(currentStage, LEADERBOARD_LONGEST_STEPS_ID);
        }

        // The score is reported after every stage, and the achievement is re-sent on every stage
        // from 100 on.
        if (SocialManager.GetInstance().CheckGoogleConnection() && currentStage >= 100)
        {
            SocialManager.GetInstance().UnlockAchievement(ACHIEVEMENT_CENTURY_STEPPER_ID);
        }
    }
    public void switchStage(int pTargetStage, bool pUpdateStage = false)
    {
        // The boss is refreshed for the location of the target stage even when the background is
        // not changed.
        ELocation_Type newLocation = GetStageLocationType(GetStageLocation(pTargetStage));

        if (pUpdateStage) {
            ShowNotification(newLocation);
            UpdateBackground(newLocation);
        }

        BossManager.GetInstance().RefreshBoss(newLocation, pTargetStage);
        // The marker added is for the stage after the target, since the target stage's own marker
        // already exists.
        createStageIndicator(SetStageOrbImage(pTargetStage + 1), pTargetStage + 1);

        SaveManager.GetInstance().FullSave();
    }

    private void UpdateStage() {
        // Uses the stage before the current one: stage 5 gives 4 / 5 = 0, the first location,
        // while GetStageLocation(5) gives 1. Stage 0 gives -1 / 5 = 0 because C# integer division
        // truncates toward zero.
        currentNormalLocation = GetStageLocation(currentStage - 1);
        ELocation_Type location = GetStageLocationType(currentNormalLocation);

        //for forcing maps outside the norm
        if (DebugConstants.TEST_STAGE != null) {
            location = ELocation_Type_Helper.ValueOf(DebugConstants.TEST_STAGE);
        }

        UpdateBackground(location);
    }

    private void stageNotificationTimer() {
        displayNotificationTime -= Time.deltaTime;

        // Hides the notification 1.5 seconds after ShowNotification set the timer.
        if (isNotificationShowing && displayNotificationTime < 0) {
            NewStageNotification.SetActive(false);
            isNotificationShowing = false;
        }
    }

    public void initalizeStageData() {
        // The renderers must be cached first, because UpdateStage writes sprites into them.
        getSpriteRenderer();

        // A save that can't be read falls back to a new game at stage 0, sub stage 1; the
        // background then stays as set in the scene. A failure after the save was read is logged
        // and keeps the saved stage, so a later save doesn't overwrite the progress.
        GameData data = null;
        try {
            data = SaveManager.GetInstance().GetData();
            currentStage = data.currentStage;

            currentSubStage = data.currentSubStage;
            UpdateStage();
        }
        catch (Exception e) {
            Debug.LogError("Stage not restored from the save: " + e);
            if (data == null) {
                currentStage = 0;
                currentSubStage = 1;
            }
        }

        stageStatus.GetComponent<NotificationText>().MonsterCount.GetComponent<Text>().text = currentSubStage + "/" + GetSubStageCount();

        // Draws a random index over all location types using GameManager's shared random source.
        idleStageLocation = ELocation_Type_Helper.GetValues()[GameManager.random.Next(ELocation_Type_Helper.GetValues().Length)];
    }

    private void getSpriteRenderer() {

        BGplatform1 = BackgroundPlatform1.GetComponent<SpriteRenderer>();
        BGplatform2 = BackgroundPlatform2.GetComponent<SpriteRenderer>();
        BGsky = BackgroundSky.GetComponent<SpriteRenderer>();
        BGfloor = BackgroundFloor.GetComponent<SpriteRenderer>();

        Esky = EliteSky.GetComponent<SpriteRenderer>();
    }

    private void displayPartyLockPanel(bool isShowing) {        
        PartyLockPanel.SetActive(isShowing);

        //UI hook to show user that they are locked in a adventure sequence and cannot switch their party until their AT arrives

    }

    private void ShowNotification(ELocation_Type newLocation) {

        // The location type's name is turned into display text by WordUtil.
        string localizedName = WordUtil.IDName(newLocation.ToString(), false, true);
        StageLocationText.text =  localizedName;

        NewStageNotification.SetActive(true);
        isNotificationShowing = true;
        newStageNotificationAnim.Play("StageNotification");
        displayNotificationTime = 1.5f;
    }

    private void bossStageNotification() {

        // Only the animator is triggered; the BossNotification object is not toggled here.
        bossTextAnim.Play("BossNotification");
    }

    /*
     * Update the sub stage
     * This will update the stage # display
     * It will also show the boss label once the boss of that stage has been reached
     */
    private void incrementSubstage() {
        // The fortune skill's boon, if any, goes to the first party creo on every sub stage step.
        EBoons fortune = GameEqUtil.SkillFortune();

        if (!fortune.Equals(EBoons.NONE)) {
            PartyManager.GetInstance().partyCreo[0].AddBoon(fortune, PartyManager.GetInstance().creoPartyObjects[0].GetComponent<CreoAnimManager>().boonAnim);
        }

        currentSubStage++;
        
        // Sub stage 1 is reached only after StageCompleted has reset it to 0. At the last sub
        // stage of 10 the text shows 10 - 10 + 1 = 1.
        if (currentSubStage == 1 && stageCount > 0)
        {
            if (GameConstants.TUTORIALS_ON)
            {
                tutorials();
            }
            displayPartyLockPanel(false); 
        }
        else
        {
            displayPartyLockPanel(true);
            PartyLockText.text = string.Format(ScriptLocalization.Get("General/PartyTabUnlockStatus"), GetSubStageCount() - currentSubStage + 1);
        }
     
        // isBoss is set before this runs on the boss sub stage, so the counter shows "BOSS"
        // instead of "10/10".
        if (!isBoss) {
            stageStatus.GetComponent<NotificationText>().MonsterCount.GetComponent<Text>().text = currentSubStage + "/" + GetSubStageCount();
        }
        else {
            stageStatus.GetComponent<NotificationText>().MonsterCount.GetComponent<Text>().text = "BOSS";
        }
    }

    private void createStageIndicator(Sprite stageImage, int indicatorStage) {
        
            // Number and sprite are written onto the stageIndicator template itself before it is
            // copied, so the copy carries them and the template keeps the last values.
            stageIndicator.GetComponent<StageIndicatorObject>().StageNumber.text = indicatorStage.ToString() ;

        stageIndicator.GetComponent<StageIndicatorObject>().StageThumbnail.sprite = stageImage;
        GameObject tempStage = Instantiate(stageIndicator);

        adjustStageIndicatorPosition(tempStage);
      
        tempStage.transform.SetParent(stageIndicatorSpawn, false);
    }

    /// <summary>
    /// Markers are created oldest first so the newest ends at index 0: stage 4 builds 3, 4 and 5,
    /// with 5 at index 0. Stage 0 builds only 0 and 1.
    /// </summary>
    private void LoadStageIndicators() {
        if (currentStage == 0) {    
            createStageIndicator(SetStageOrbImage(currentStage), currentStage);
            createStageIndicator(SetStageOrbImage(currentStage + 1) , currentStage + 1);
        }
        else
        {
            createStageIndicator(SetStageOrbImage(currentStage - 1), currentStage - 1);
            createStageIndicator(SetStageOrbImage(currentStage), currentStage);
            createStageIndicator(SetStageOrbImage(currentStage + 1), currentStage + 1);
        }
    }

    /// <summary>
    /// The count is the number of markers before the new one was added. Slot 0 (newest) gets FIRST,
    /// slot 1 CENTER, slot 2 LAST and slot 3 DESTROY. The loops stop above index 0, so the newest
    /// marker is moved only when it is the sole marker.
    /// </summary>
    private void setStageIndicatorStatus(int count) {
        switch (count) {
            case 0:
                currentStageInidcators[0].GetComponent<StageIndicatorObject>().stageState = StageState.CENTER;
                currentStageInidcators[0].GetComponent<StageIndicatorObject>().StageIndicatorMovement();
                break;
            case 1:
                currentStageInidcators[0].GetComponent<StageIndicatorObject>().stageState = StageState.FIRST;
                currentStageInidcators[1].GetComponent<StageIndicatorObject>().stageState = StageState.CENTER;

                for (int i = 1; i > 0; i--) {
                    currentStageInidcators[i].GetComponent<StageIndicatorObject>().StageIndicatorMovement();
                }
                break;
            case 2:
                currentStageInidcators[0].GetComponent<StageIndicatorObject>().stageState = StageState.FIRST;
                currentStageInidcators[1].GetComponent<StageIndicatorObject>().stageState = StageState.CENTER;
                currentStageInidcators[2].GetComponent<StageIndicatorObject>().stageState = StageState.LAST;

                for (int i = 2; i > 0; i--) {
                    currentStageInidcators[i].GetComponent<StageIndicatorObject>().StageIndicatorMovement();
                }
                break;
            default:
                currentStageInidcators[0].GetComponent<StageIndicatorObject>().stageState = StageState.FIRST;
                currentStageInidcators[1].GetComponent<StageIndicatorObject>().stageState = StageState.CENTER;
                currentStageInidcators[2].GetComponent<StageIndicatorObject>().stageState = StageState.LAST;
                currentStageInidcators[3].GetComponent<StageIndicatorObject>().stageState = StageState.DESTROY;

                for (int i = 3; i > 0; i--) {
                    currentStageInidcators[i].GetComponent<StageIndicatorObject>().StageIndicatorMovement();
                }
                break;
        }
    }

    /// <summary>
    /// Shifts every marker one slot toward the end and puts the new one at index 0; the reference
    /// in slot 3 is overwritten, and that marker was given DESTROY on the previous call.
    /// </summary>
    private void adjustStageIndicatorPosition(GameObject newStageIndicator) {
        switch (stageCount) {
            case 0:
                currentStageInidcators[0] = newStageIndicator;
                setStageIndicatorStatus(stageCount);
                break;
            case 1:
                currentStageInidcators[1] = currentStageInidcators[0];
                currentStageInidcators[0] = newStageIndicator;
                setStageIndicatorStatus(stageCount);
                break;
            case 2:
                currentStageInidcators[2] = currentStageInidcators[1];
                currentStageInidcators[1] = currentStageInidcators[0];
                currentStageInidcators[0] = newStageIndicator;
                setStageIndicatorStatus(stageCount);
                break;
            default:
                currentStageInidcators[3] = currentStageInidcators[2];
                currentStageInidcators[2] = currentStageInidcators[1];
                currentStageInidcators[1] = currentStageInidcators[0];
                currentStageInidcators[0] = newStageIndicator;
                setStageIndicatorStatus(stageCount);
                break;
        }

        // Recounted from the array rather than incremented, so once all four slots are filled it
        // stays at 4.
        stageCount = 0;
        for (int i = 0; i < currentStageInidcators.Length; i++) {
            if (currentStageInidcators[i] != null) {
                stageCount++;
            }
        }
    }

    private Sprite SetStageOrbImage(int pStage)
    {
        // The sprite is chosen by matching the location type's stage icon text inside sprite
        // names.
        ELocation location = GetStageLocation(pStage);
        ELocation_Type locationType = GetStageLocationType(location);

        List<Sprite> matchingSprites = new List<Sprite>();
        for (int i = 0; i < stageImages.Length; i++)
        {
            if (stageImages[i].name.Contains(ELocation_Type_Helper.GetStageIcon(locationType)))
            {
                matchingSprites.Add(stageImages[i]);
            }
        }

        if (matchingSprites.Count > 0)
        {
            // UnityEngine.Random picks among the matches, so the same stage can show a different
            // image each time.
            return matchingSprites[UnityEngine.Random.Range(0, matchingSprites.Count)];
        }
        
        return stageImages[UnityEngine.Random.Range(0, stageImages.Length)];        //default to a random image if no matches are available
    }

}
