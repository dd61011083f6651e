/*
 * Keeps one in-memory GameData save, gathers it from the game's manager singletons and pushes it
 * back to them. It stores the save as JSON locally through ES2 and in PlayFab user data. A save
 * captures live state, serializes it once, then writes the local file, a backup that only advances
 * with play time, and ten cloud chunks. A load fills saveData from the local file or from the
 * rejoined cloud chunks and reports through a callback whose arguments are: new save, data,
 * failed. InitFields then hands the loaded data out to the managers.
 */
using Boomlagoon.JSON;
using I2.Loc;
using Newtonsoft.Json;
using PlayFab;
using PlayFab.ClientModels;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SaveManager {

    private static SaveManager instance;

    private GameData saveData;

    /// <summary>
    /// Mirror of the backup file's contents. It is loaded when the manager is built, and BackUpSave
    /// compares play time against it.
    /// </summary>
    private GameData backUpData;

    public static readonly string PATH = "TapCreoData.dat";
    public static readonly string BACKUP_PATH = "TapCreoBackUpData.dat";

    public static SaveManager GetInstance() {
        if (instance == null) {
            instance = new SaveManager();
        }
        return instance;
    }

    /// <summary>
    /// The backup file is read here, at construction. saveData starts as a fresh GameData until a
    /// load or SetData replaces it. If the backup JSON deserializes to null, backUpData stays null
    /// and BackUpSave leaves the existing file as it is.
    /// </summary>
    public SaveManager() {
        saveData = new GameData();

        if(ES2.Exists(BACKUP_PATH)) {
            backUpData = JsonConvert.DeserializeObject<GameData>(ES2.Load<string>(BACKUP_PATH));
        }else {
            backUpData = new GameData();
        }
    }

    /// <summary>
    /// Reports through pOnLoadComplete in one of three ways: (true, fresh data, false) when no file
    /// exists; (false, loaded data, false) on success; or (false, current saveData, true) if
    /// reading or parsing throws.
    /// </summary>
    public void LocalLoad(Action<bool, GameData, bool> pOnLoadComplete) {
        try {
            if(!SaveExists()) {
                pOnLoadComplete(true, saveData, false);
                return;
            }

            var loadDataJSON = ES2.Load<string>(PATH);

            saveData = JsonConvert.DeserializeObject<GameData>(loadDataJSON);

            // JSON text such as null deserializes to null, which is replaced with defaults so the
            // callback gets a usable object.
            if(saveData == null) {
                saveData = new GameData();
            }
            
            pOnLoadComplete(false, saveData, false);
        }catch(Exception e) {
            pOnLoadComplete(false, saveData, true);
            Debug.Log("Local load data corrupted! : " + e);
        }
    }

    /// <summary>
    /// In offline mode this returns without ever calling pOnLoadComplete, so a caller waiting on
    /// the callback gets no answer.
    /// </summary>
    public void CloudLoad(Action<bool, GameData, bool> pOnLoadComplete) {
        if (GameConstants.OFFLINE_MODE) {
            return;
        }

        var request = new GetUserDataRequest {
            PlayFabId = PlayFabManager.GetInstance().playFabId,
            Keys = null
        };

        CurrencyManager.LoadCurrency();

        PlayFabClientAPI.GetUserData(request, result => {
            bool isNew = false;
            // An account with no stored keys counts as a new player, and saveData is passed on
            // unchanged.
            if (result.Data == null || result.Data.Count == 0) {
                isNew = true;
                pOnLoadComplete(true, saveData, false);
            } else {
                try {
                    // Ten slots match the ten keys CloudSave writes. Non-numeric keys are skipped,
                    // but a numeric key outside 0 to 9 throws and is reported as a failed load.
                    string[] chunks = new string[10];

                    int chunkIndex;
                    foreach (KeyValuePair<string, UserDataRecord> kvp in result.Data) {
                        if(Int32.TryParse(kvp.Key, out chunkIndex)) {
                            chunks[chunkIndex] = kvp.Value.Value;
                        }                        
                    }

                    string jsondata = string.Empty;

                    // Chunks are joined by index, not in the order the dictionary yields them. A
                    // missing slot is null and adds nothing.
                    for (int i = 0; i < chunks.Length; i++) {
                        jsondata += chunks[i];
                    }

                    
                    saveData = JsonConvert.DeserializeObject<GameData>(jsondata);

                    if (saveData == null) {
                        saveData = new GameData();
                    }

                    pOnLoadComplete(isNew,saveData, false);
                } catch (Exception e) {
                    Debug.LogError(String.Format("Cloud failed to Load. Error: {0}", e));

                    pOnLoadComplete(false,saveData, true);
                }
            }
        }, delegate (PlayFabError error) {
            // A PlayFab request error is reported as a failure, with the current saveData.
            pOnLoadComplete(false,saveData,true);
        });
    }

    public void UpdateSaveData() {
        // Fields not assigned here, such as creoCaught and creoEncountered, keep whatever
        // AddCreoData put in saveData.
        saveData.playTime = GameManager.GetInstance().playTime;
        saveData.deviceID = GameManager.GetInstance().GetDeviceID();
        saveData.partyCreo = PartyManager.GetInstance().partyCreo;
        saveData.currencyEXP = CurrencyManager.GetInstance().GetCurrency("EX");
        saveData.currencySkillPts = CurrencyManager.GetInstance().GetCurrency("SC");
        saveData.currentStage = StageManager.GetInstance().currentStage;
        // A stage switch saves while the sub stage is the temporary 0; the game goes on at 1.
        saveData.currentSubStage = Math.Max(1, StageManager.GetInstance().currentSubStage);
        saveData.items = InventoryManager.GetInstance().inventory;
        saveData.playerData = GameManager.GetInstance().playerData;
        saveData.storageCreo = StorageGlobalManager.GetInstance().getStorageCreo();
        saveData.bossList = BossManager.GetInstance().GetBossCreoList();
        saveData.bossIndex = BossManager.GetInstance().GetBossIndex();
        saveData.timeLeft = RewardManager.GetInstance().timeLeftGame;
        saveData.loginCount = RateAppManager.GetInstance().loginCount;
        saveData.ratePanelIsHidden = RateAppManager.GetInstance().RatePanelIsHidden;
        saveData.dungeonTimer = DungeonManager.GetInstance().dungeonResetTimer;
    }

    /// <summary>
    /// The JSON is serialized once, so the local file, backup and cloud all receive the same text.
    /// If GetJsonData returns null, both writes return without saving.
    /// </summary>
    public void FullSave() {
        UpdateSaveData();
        string jsonData = GetJsonData();

        LocalSave(jsonData);
        CloudSave(jsonData);
    }

    /// <summary>
    /// timeLeft is set here and again inside UpdateSaveData, both times from the same RewardManager
    /// field.
    /// </summary>
    public void timeSave() {
        saveData.timeLeft = RewardManager.GetInstance().timeLeftGame;
        FullSave();
    }

   
    /// <summary>
    /// Order matters. Live state is captured first, then saveData.Prestige is applied on top of it,
    /// so the serialized JSON holds the post-prestige data.
    /// </summary>
    internal void PrestigeSave() {
        UpdateSaveData();
        PrestigeResetData();
        string jsonData = GetJsonData();

        LocalSave(jsonData);
        CloudSave(jsonData);
    }

    /// <summary>
    /// Only the main local file is deleted; the backup file and backUpData remain. The cloud is
    /// cleared by saving an empty string, which CloudSave splits into ten empty chunks.
    /// </summary>
    internal void DeleteData() {
        ES2.Delete(PATH);
        if (PlayFabClientAPI.IsClientLoggedIn()) {
            CloudSave(string.Empty);
        }
    }

    internal bool SaveExists() {
        return ES2.Exists(PATH);
    }

    public GameData GetData() {
        return saveData;
    }

    public void SetData(GameData pData) {
        saveData = pData;
    }

    /// <summary>
    /// Resets the save, and with pInitFields pushes the reset values out to the managers straight
    /// away.
    /// </summary>
    public void ResetData(bool pInitFields) {
        saveData.ResetData();

        if (pInitFields) {
            InitFields();
        }
    }

    /// <summary>
    /// Reverse of UpdateSaveData, but not field for field. Currency is reloaded through
    /// CurrencyManager.LoadCurrency instead of being assigned, and deviceID, timeLeft and
    /// dungeonTimer are not handed back here.
    /// </summary>
    public void InitFields() {
        GameManager.GetInstance().playTime = saveData.playTime;
        PartyManager.GetInstance().partyCreo = saveData.partyCreo;
        CurrencyManager.LoadCurrency();
        StageManager.GetInstance().currentStage = saveData.currentStage;
        StageManager.GetInstance().currentSubStage = saveData.currentSubStage;
        InventoryManager.GetInstance().inventory = saveData.items;
        GameManager.GetInstance().playerData = saveData.playerData;
        StorageGlobalManager.GetInstance().storageCreo = saveData.storageCreo;
        BossManager.GetInstance().SetBossCreoList(saveData.bossList);
        BossManager.GetInstance().bossIndex = saveData.bossIndex;
        RateAppManager.GetInstance().loginCount = saveData.loginCount;
        RateAppManager.GetInstance().RatePanelIsHidden = saveData.ratePanelIsHidden;
    }

    /// <summary>
    /// A creature is recorded as encountered on every call, and as caught only when pCaught is set.
    /// The Contains checks keep each list free of duplicates.
    /// </summary>
    public void AddCreoData(ECreo_ID pID, bool pCaught) {
        if (pCaught && !saveData.creoCaught.Contains(pID)) {
            saveData.creoCaught.Add(pID);
        }


        if (!saveData.creoEncountered.Contains(pID)) {
            saveData.creoEncountered.Add(pID);
        }
    }

    #region PRIVATE

    void PrestigeResetData() {
        saveData.Prestige();
    }

    /// <summary>
    /// If serialization throws, the error is logged and null is returned: progress is kept, and
    /// nothing is written over the saves.
    /// </summary>
    string GetJsonData() {
        try {
            return JsonConvert.SerializeObject(saveData);
        } catch (System.Exception e) {
            Debug.LogError("Save data failed to serialize: " + e);
            return null;
        }
    }

    /// <summary>
    /// The first backup is written without any check. After that, for example, a stored backup with
    /// play time 500 is replaced by a save with 620, while a save with 480 leaves it alone.
    /// </summary>
    private void BackUpSave(string pJsonData) {
        if(!ES2.Exists(BACKUP_PATH)) {
            ES2.Save(pJsonData, BACKUP_PATH);
        }else {

            // Only overwrite back up data if data is further along in progression than the existing back up
            if(backUpData != null && backUpData.playTime < saveData.playTime) {

                // Kept in step with the file so the next comparison uses the new backup's play
                // time.
                backUpData = JsonConvert.DeserializeObject<GameData>(pJsonData);

                ES2.Save(pJsonData, BACKUP_PATH);
            }
        }
    }

    void LocalSave(string pJsonData) {
        if (pJsonData == null) {
            return;
        }
        // The main file is always written before the backup check, so it holds the latest save
        // even when the backup is kept.
        ES2.Save(pJsonData, PATH);

        // Attempt to save data to back up file
        BackUpSave(pJsonData);
    }

    /// <summary>
    /// Splits the JSON into keys 0 to 9, each step characters long, with the last key also taking
    /// the remainder. For example, 1234 characters gives a step of 123: keys 0 to 8 hold 123 each
    /// and key 9 holds 123 + 4 = 127, which adds back up to 1234.
    /// </summary>
    void CloudSave(string pJsonData) {
        if (GameConstants.OFFLINE_MODE || pJsonData == null) {
            return;
        }

        Dictionary<string, string> dataSplit = new Dictionary<string, string>();

        int size = 10;
        int step = pJsonData.Length / size;

        for (int i = 0; i < size; i++) {
            if (i < size - 1) {
                dataSplit.Add(i.ToString(), pJsonData.Substring(i * step, step));
            } else if (i == size - 1) {
                dataSplit.Add(i.ToString(), pJsonData.Substring(i * step, step + (pJsonData.Length % size)));
            }
        }

        var request = new UpdateUserDataRequest {
            Data = dataSplit
        };

        // Both the success and error results are ignored, so a failed cloud write is silent and
        // only the local save holds the data.
        PlayFabClientAPI.UpdateUserData(request, result => {
            return;
        }, delegate (PlayFabError error) {
            return;
        });
    }

    private void UpdateLoadData() {
        StorageGlobalManager.GetInstance().getStorageCreo();
    }



    #endregion
}
