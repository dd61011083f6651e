/*
 * Handles the game's PlayFab account: device-based login, catalog and inventory loading, daily
 * check-in and referral rewards via CloudScript, server time, download URLs for the XML data
 * files, and importing creatures from a second title. Nearly every call is asynchronous, so
 * results arrive through callbacks that fill the shared fields (playFabId, catalogs, inventory,
 * URLs) or are passed to the caller's Action. Login must succeed before the other client calls,
 * and the reward handlers rely on rewardCatalog and referralCatalog having been filled by Login.
 * ImportCreo switches the global TitleId to the export title and restores it before it reports
 * back.
 */
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames;
using System.Linq;
using System;
using I2.Loc;

using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using Facebook.Unity;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab.Json;
public class PlayFabManager
{
    /// <summary>
    /// Null until Login succeeds, and IsLoggedIn relies on that.
    /// </summary>
    public string playFabId;
    /// <summary>
    /// The four data URL fields stay null until their request in RetrieveData answers; on failure
    /// they hold the marker "error" instead, so DataLoaded can still count them as answered.
    /// </summary>
    public string itemDataURL;
    public string moveDataURL;
    public string creoDataURL;
    public string skillDataURL;
    private static PlayFabManager instance;
    /// <summary>
    /// Kept by RedeemReferralCode so the callback can pass it on to SearchForReferralBadge.
    /// </summary>
    private string referralCode;
    /// <summary>
    /// Filled by Login with the "DAY" items from the progressive-rewards catalog; AwardItems looks
    /// up check-in rewards here.
    /// </summary>
    public List<PlayFab.ClientModels.CatalogItem> rewardCatalog = new List<PlayFab.ClientModels.CatalogItem>();
    public List<PlayFab.ClientModels.CatalogItem> referralCatalog = new List<PlayFab.ClientModels.CatalogItem>();
    /// <summary>
    /// Set to true by SearchForReferralBadge and never set back to false in this class.
    /// </summary>
    private bool wasReferralBageFound = false;
    public string referralbadgeName = "referralBadge";
    const string CLOUD_CHECK_IN = "CheckIn";
    const string CLOUD_DAILY_REWARD_COUNT = "CurrentStreak";
    const string CATALOG_PROGRESSIVE_REWARDS = "ProgressiveRewards";
    const string CATALOG_REFERRRAL_REWARDS = "ReferralCode";
    #region Allow Import

    const string EXPORT_CREO_1 = "ExportedCreoPool_1";
	const string EXPORT_CREO_2 = "ExportedCreoPool_2";
	const string EXPORT_CREO_3 = "ExportedCreoPool_3";
    #endregion
    /// <summary>
    /// Replaced by each inventory fetch and extended with redeemed referral items.
    /// </summary>
    List<PlayFab.ClientModels.ItemInstance> inventory = new List<PlayFab.ClientModels.ItemInstance>();
    /// <summary>
    /// Lazy singleton: the first call creates the instance and later calls return that same object.
    /// </summary>
    public static PlayFabManager GetInstance()
    {
        if (instance == null)
        {
            instance = new PlayFabManager();
        }
        return instance;
    }

    public void Init()
    {
        // Sets the global title that every later PlayFabClientAPI call uses; ImportCreo
        // temporarily replaces it.
        PlayFab.PlayFabSettings.TitleId = "YOUR_PLAYFAB_TITLE_ID";
    }

    public void Login(Action<bool> pOnComplete)
    {
        // The device identifier serves as the custom ID, and CreateAccount makes the first login
        // on a device create the player.
        var request = new LoginWithCustomIDRequest
        {
            TitleId = "YOUR_PLAYFAB_TITLE_ID",
            CreateAccount = true,
            CustomId = SystemInfo.deviceUniqueIdentifier
        };
        // On success, the inventory fetch and both catalog fetches are only started;
        // pOnComplete(true) runs right away, so the catalogs may still be empty when the caller
        // continues.
        PlayFabClientAPI.LoginWithCustomID(request, (result) =>
            {
                playFabId = result.PlayFabId;

                GetInventory();
                GetCatalogItemInfo(CATALOG_PROGRESSIVE_REWARDS, (catalog) =>
               {
                   // Sorted by display name, then every item whose ID lacks "DAY" is dropped. For
                   // example, IDs "DAY2", "DAY1" and "BONUS" sort by name, and only the two DAY
                   // items remain.
                   List<PlayFab.ClientModels.CatalogItem> rewards = catalog.OrderBy(q => q.DisplayName).ToList();
                   rewards.RemoveAll(x => !x.ItemId.Contains("DAY"));
                   rewardCatalog = rewards;
               });

                // Same filtering as above, keeping only IDs that contain "REFERRAL".
                GetCatalogItemInfo(CATALOG_REFERRRAL_REWARDS, (catalog) =>
                {
                    List<PlayFab.ClientModels.CatalogItem> rewards = catalog.OrderBy(q => q.DisplayName).ToList();
                    rewards.RemoveAll(x => !x.ItemId.Contains("REFERRAL"));
                    referralCatalog = rewards;
                });

                pOnComplete(true);
            },
            (error) =>
            {
                Debug.Log(error.ErrorMessage);
                pOnComplete(false);
            });
    }

    /// <summary>
    /// True only after a successful Login has stored an ID.
    /// </summary>
    public bool IsLoggedIn()
    {
        return playFabId != null;
    }

    internal void LinkFacebook(string pToken)
    {
        PlayFab.ClientModels.LinkFacebookAccountRequest aRequest = new PlayFab.ClientModels.LinkFacebookAccountRequest();
        aRequest.AccessToken = pToken;
        // Both callbacks only log; the caller gets no result.
        PlayFabClientAPI.LinkFacebookAccount(aRequest, (PlayFab.ClientModels.LinkFacebookAccountResult result) =>
        {
            if (result != null)
                Debug.Log("Linked FB to playfab successfully. Data:  " + result.CustomData + " Request: " + result.Request);
        }, (PlayFabError error) =>
        {
            if (error != null)
                Debug.LogError("Problem linking FB to playfab " + error.ErrorMessage);
        });
    }
    
    internal void LinkGoogle(string pToken)
    {
        // Links through the iOS device-ID request, passing the Google Play display name as the
        // device ID; ImportCreo logs in with the same value, so the two must match.
        PlayFab.ClientModels.LinkIOSDeviceIDRequest aRequest = new LinkIOSDeviceIDRequest();
        aRequest.DeviceId = PlayGamesPlatform.Instance.GetUserDisplayName();
        PlayFabClientAPI.LinkIOSDeviceID(aRequest, (PlayFab.ClientModels.LinkIOSDeviceIDResult result) =>
        {
        }, (PlayFabError error) =>
        {
            if (error != null)
                Debug.LogError("Problem linking Google to playfab " + error.ErrorMessage);
        });

        // Sent at the same time as the link request, without waiting for it, and sets the title
        // display name to the same Google Play name.
        PlayFab.ClientModels.UpdateUserTitleDisplayNameRequest uRequest = new UpdateUserTitleDisplayNameRequest();
        uRequest.DisplayName = PlayGamesPlatform.Instance.GetUserDisplayName();
        PlayFabClientAPI.UpdateUserTitleDisplayName(uRequest, (PlayFab.ClientModels.UpdateUserTitleDisplayNameResult result) =>
        {
        }, (PlayFabError error) =>
        {
            if (error != null)
                Debug.LogError("Problem updating the playfab display name " + error.ErrorMessage);
        });
    }

    /// <summary>
    /// Makes sure Google Play services are connected, because ImportCreo reads the Google Play
    /// display name.
    /// </summary>
    public void ImportCreoProcedure(Action<int[]> pOnComplete)
    {
        //Log into the Creo Export Title.
        if (SocialManager.GetInstance().IsConnectedToGooglePlayService)
        {
            //Already Logged in, no need to worry.
            ImportCreo(pOnComplete);
        } else
        {
            // ImportCreo runs whether or not the connection succeeded.
            SocialManager.GetInstance().ConnectToGooglePlayServices((bool success) =>
            {
                ImportCreo(pOnComplete);
            });
        }
    }
    private void ImportCreo(Action<int[]> pOnComplete)
    {
        // Logs in to the export title using the Google Play display name that LinkGoogle linked
        // there as a device ID.
        var request = new LoginWithIOSDeviceIDRequest
        {
            TitleId = "YOUR_EXPORT_TITLE_ID",
            DeviceId = PlayGamesPlatform.Instance.GetUserDisplayName(),
        };
        PlayFabClientAPI.LoginWithIOSDeviceID(request, (result) =>
        {
            
            var dataRequest = new GetUserDataRequest
            {
                PlayFabId = result.PlayFabId
            };
            // From here until the restore steps below, client calls go to the export title. Every
            // exit path resets TitleId and logs in again to the main title before calling
            // pOnComplete.
            PlayFab.PlayFabSettings.TitleId = "YOUR_EXPORT_TITLE_ID";

            // Publisher data holds up to three keys, each a JSON array of serialized creos; a
            // missing key leaves its portion null and it is skipped.
            PlayFabClientAPI.GetUserPublisherData(dataRequest, (GetUserDataResult dataResult) =>
            {
                string[] creoPortion1 = null;
                string[] creoPortion2 = null;
                string[] creoPortion3 = null;
                List<ExportCreo> creoList = new List<ExportCreo>();

                foreach (var eachKey in dataResult.Data)
                {
                    if (eachKey.Key.Equals(EXPORT_CREO_1))
                    {
                        creoPortion1 = Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(eachKey.Value.Value);
                    }
                    else if (eachKey.Key.Equals(EXPORT_CREO_2))
                    {
                        creoPortion2 = Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(eachKey.Value.Value);
                    }
                    else if (eachKey.Key.Equals(EXPORT_CREO_3))
                    {
                        creoPortion3 = Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(eachKey.Value.Value);
                    }
                }

                if (creoPortion1 != null)
                {
                    for (int i = 0; i < creoPortion1.Length; i++)
                    {
                        // Null entries in a portion are skipped, not deserialized.
                        if (creoPortion1[i] != null)
                        {
                            
                            creoList.Add(CreoSerializer.toCreo(creoPortion1[i]));
                        }
                    }
                }

                if (creoPortion2 != null)
                {
                    for (int i = 0; i < creoPortion2.Length; i++)
                    {
                        if (creoPortion2[i] != null)
                        {
                            creoList.Add(CreoSerializer.toCreo(creoPortion2[i]));
                        }
                    }
                }

                if (creoPortion3 != null)
                {
                    for (int i = 0; i < creoPortion3.Length; i++)
                    {
                        if (creoPortion3[i] != null)
                        {
                            creoList.Add(CreoSerializer.toCreo(creoPortion3[i]));
                        }
                    }
                }


                // importCounts[0] counts creos that were stored and importCounts[1] counts those
                // that were not. For example, 5 creos with 3 accepted by AddToStorage go from
                // {0,5} to {3,2}.
                int[] importCounts = new int[2] { 0, creoList.Count };
                for (int i = 0; i < creoList.Count; i++)
                {
                    // Imported creos are reset to level 1 and flagged before storage sees them.
                    creoList[i].level = 1;
                    creoList[i].isImportCreo = true;

                    if (StorageGlobalManager.GetInstance().AddToStorage(creoList[i]))
                    {
                        importCounts[0]++;
                        importCounts[1]--;
                    }
                }

                PlayFab.PlayFabSettings.TitleId = "YOUR_PLAYFAB_TITLE_ID";
                var reRequest = new LoginWithCustomIDRequest
                {
                    TitleId = "YOUR_PLAYFAB_TITLE_ID",
                    CustomId = SystemInfo.deviceUniqueIdentifier
                };

                // pOnComplete gets the counts whether the main-title login succeeds or fails.
                PlayFabClientAPI.LoginWithCustomID(reRequest, (returnResult) =>
                {
                    pOnComplete(importCounts);
                }, (returnError) => pOnComplete(importCounts));
            }, (PlayFabError error) =>
            {
                
                // Reading the publisher data failed: restore the main title and report null
                // instead of counts.
                PlayFab.PlayFabSettings.TitleId = "YOUR_PLAYFAB_TITLE_ID";
                var reRequest = new LoginWithCustomIDRequest
                {
                    TitleId = "YOUR_PLAYFAB_TITLE_ID",
                    CustomId = SystemInfo.deviceUniqueIdentifier
                };

                PlayFabClientAPI.LoginWithCustomID(reRequest, (returnResult) =>
                {
                    pOnComplete(null);
                }, (returnError) => pOnComplete(null));
            });
        }, (PlayFabError error) =>
        {
            // Login to the export title failed: the same restore, also reporting null.
            PlayFab.PlayFabSettings.TitleId = "YOUR_PLAYFAB_TITLE_ID";
            var reRequest = new LoginWithCustomIDRequest
            {
                TitleId = "YOUR_PLAYFAB_TITLE_ID",
                CustomId = SystemInfo.deviceUniqueIdentifier
            };

            PlayFabClientAPI.LoginWithCustomID(reRequest, (returnResult) =>
            {
                pOnComplete(null);
            }, (returnError) => pOnComplete(null));
           
        });
    }

    internal void DailyRewardCheckIn()
    {
        // The result goes to OnCheckInCallback and API failures go to OnApiCallError.
        PlayFabClientAPI.ExecuteCloudScript(
        new ExecuteCloudScriptRequest()
        {
            FunctionName = CLOUD_CHECK_IN
        },
        OnCheckInCallback,
        OnApiCallError);
    }

    internal void DailyRewardCount(Action<int> pCloudComplete)
    {
        PlayFab.ClientModels.ExecuteCloudScriptRequest request = new PlayFab.ClientModels.ExecuteCloudScriptRequest();
        request.FunctionName = CLOUD_DAILY_REWARD_COUNT;
        // The script's return value is expected as {"result": n}, and n is parsed as an int for
        // the callback. pCloudComplete is not called on an API error.
        PlayFabClientAPI.ExecuteCloudScript(request, (result) =>
        {
            JObject json = JObject.Parse(result.FunctionResult.ToString());
            string data = json["result"].ToString();
            pCloudComplete(int.Parse(data));
        }, OnApiCallError);
    }
    internal void GetCatalogItemInfo(string pVersion, Action<List<CatalogItem>> pOnComplete)
    {
        PlayFab.ClientModels.GetCatalogItemsRequest request = new PlayFab.ClientModels.GetCatalogItemsRequest();
        request.CatalogVersion = pVersion;
        // The error handler is empty, so on failure pOnComplete is never called and the caller's
        // list stays as it was.
        PlayFabClientAPI.GetCatalogItems(request, (result) =>
        {
            pOnComplete(result.Catalog);
        },
        (PlayFabError error) =>
        {
        });
    }
    public void RedeemReferralCode(string pInput)
    {
        // This waiting message is dismissed by OnRedeemReferralCodeCallback, or by OnApiCallError
        // if the call fails.
        MessageManager.GetInstance().ShowWarning(ScriptLocalization.Get("General/PleaseWait") + "...");
        var request = new PlayFab.ClientModels.ExecuteCloudScriptRequest();
        request.FunctionName = "RedeemReferral";
        request.FunctionParameter = new CloudScriptParameter<string>(pInput);
        referralCode = pInput;
        PlayFabClientAPI.ExecuteCloudScript(request, OnRedeemReferralCodeCallback, OnApiCallError);
    }

    /// <summary>
    /// Falls back to the device's UtcNow whenever the server time can't be read: a script error, a
    /// null result, an API failure, or an exception while sending the request. pOnFinish therefore
    /// receives a time in each of these cases.
    /// </summary>
    public void GetNistTime(Action<DateTime> pOnFinish)
    {
        try
        {
            var request = new PlayFab.ClientModels.ExecuteCloudScriptRequest();
            request.FunctionName = "GetTime";
            PlayFabClientAPI.ExecuteCloudScript(request, (result) =>
            {
                if (result.Error != null)
                {
                    pOnFinish(System.DateTime.UtcNow);
                    return;
                }
                if (result.FunctionResult != null)
                {
                    JObject json = JObject.Parse(result.FunctionResult.ToString());
                    string data = json["result"].ToString();
                    // The "result" field of the script's return is parsed as a date string.
                    DateTime timeAsDateTime = System.DateTime.Parse(data);
                    pOnFinish(timeAsDateTime);
                }
                else
                {
                    pOnFinish(System.DateTime.UtcNow);
                }
            }, (result) =>
            {
                OnApiCallError(result);
                pOnFinish(System.DateTime.UtcNow);
            }
            );
        } catch (Exception)
        {
            pOnFinish(System.DateTime.UtcNow);
        }
    }

    /// <summary>
    /// Handles the CheckIn script: a non-empty item list means a reward was granted today, and
    /// anything else only writes the script logs.
    /// </summary>
    private void OnCheckInCallback(ExecuteCloudScriptResult result)
    {
        // A script error returns without showing any message.
        if (result.Error != null)
        {
            //disconnected from the internet.
            return;
        }

        List<PlayFab.ClientModels.ItemInstance> loggedItems = null;
        if (result.FunctionResult != null)
        {
            JObject json = JObject.Parse(result.FunctionResult.ToString());
            string data = json["result"].ToString();
            loggedItems = PlayFab.Json.SimpleJson.DeserializeObject<List<PlayFab.ClientModels.ItemInstance>>(data);
        }


        // The reward images and the streak are refreshed before the reward is given; the reward
        // comes from the first returned item's match in rewardCatalog.
        if (loggedItems != null && loggedItems.Count > 0)
        {
            DailyRewardManager.UpdateRewardImages();
            DailyRewardManager.UpdateDailyRewards();
            AwardItems(rewardCatalog, loggedItems);
        }
        else if (result.Logs.Count > 0)
        {
            foreach (var log in result.Logs)
            {
                Debug.Log(log.Message);
            }
        }
    }
    /// <summary>
    /// Requests download URLs for the four XML data files at once. pAction runs from whichever
    /// callback makes DataLoaded true. When all four fields start null, that is the last of the
    /// four to answer, whether it succeeded or failed.
    /// </summary>
    public void RetrieveData(System.Action pAction)
    {
        // A single request object is reused, with its Key changed before each of the four calls.
        PlayFab.ClientModels.GetContentDownloadUrlRequest request = new PlayFab.ClientModels.GetContentDownloadUrlRequest();
        request.Key = "Data/ItemData.xml";
        PlayFab.PlayFabClientAPI.GetContentDownloadUrl(request, (result) =>
        {
            itemDataURL = result.URL;
            if (DataLoaded())
            {
                pAction();
            }
        }, (error) =>
        {
            itemDataURL = "error";
            if (DataLoaded())
                pAction();
        });

        request.Key = "Data/MoveData.xml";
        PlayFab.PlayFabClientAPI.GetContentDownloadUrl(request, (result) =>
        {
            moveDataURL = result.URL;
            if (DataLoaded())
            {
                pAction();
            }
        }, (error) =>
        {
            moveDataURL = "error";
            if (DataLoaded())
                pAction();
        });

        request.Key = "Data/SkillData.xml";
        PlayFab.PlayFabClientAPI.GetContentDownloadUrl(request, (result) =>
        {
            skillDataURL = result.URL;
            if (DataLoaded())
            {
                pAction();
            }
        }, (error) =>
        {
            skillDataURL = "error";
            if (DataLoaded())
                pAction();
        });

        request.Key = "Data/CreoData.xml";
        PlayFab.PlayFabClientAPI.GetContentDownloadUrl(request, (result) =>
        {
            creoDataURL = result.URL;

            if (DataLoaded())
            {
                pAction();
            }
        }, (error) =>
        {
            creoDataURL = "error";
            if (DataLoaded())
                pAction();
        });
    }

    /// <summary>
    /// True once all four URL fields are non-null, which includes the "error" marker.
    /// </summary>
    private bool DataLoaded()
    {
        return itemDataURL != null && moveDataURL != null && creoDataURL != null && skillDataURL != null;
    }

    private void OnRedeemReferralCodeCallback(ExecuteCloudScriptResult result)
    {
        MessageManager.GetInstance().DismissWarning();
        if (result.Error != null)
        {
            return;
        }
        List<PlayFab.ClientModels.ItemInstance> loggedItems = null;
        if (result.FunctionResult != null)
        {
            JObject json = JObject.Parse(result.FunctionResult.ToString());
            string data = json["result"].ToString();
            loggedItems = PlayFab.Json.SimpleJson.DeserializeObject<List<PlayFab.ClientModels.ItemInstance>>(data);
            // Only items whose IDs contain "REFERRAL" count as a referral reward.
            loggedItems.RemoveAll(x => !x.ItemId.Contains("REFERRAL"));
        }

        if (loggedItems != null && loggedItems.Count > 0)
        {
            // AwardItems returns the gems granted, or -1 when nothing matched or the reward was
            // items. A negative value shows the generic error with "0" appended (00.ToString() is
            // "0"), and otherwise the localized gem message is filled with the amount.
            int gemAward = AwardItems(referralCatalog, loggedItems);
            inventory.AddRange(loggedItems);
            SearchForReferralBadge(referralCode);
            MessageManager.GetInstance().ShowMessage(gemAward < 0 ? ScriptLocalization.Get("General/GenericError") + 00.ToString() : string.Format(ScriptLocalization.Get("General/GemReward"), gemAward));
        }
        else
        {
            MessageManager.GetInstance().ShowMessage(ScriptLocalization.Get("General/GenericError") + 00.ToString());
        }
    }

    private void GetInventory()
    {
        PlayFab.ClientModels.GetUserInventoryRequest request = new PlayFab.ClientModels.GetUserInventoryRequest();
        PlayFabClientAPI.GetUserInventory(request, OnGetInventoryCallback, OnApiCallError);
    }

    /// <summary>
    /// Replaces the local inventory copy with the server's list. The "PG" balance is read into a
    /// local variable, and nothing else is done with it.
    /// </summary>
    private void OnGetInventoryCallback(GetUserInventoryResult result)
    {
        inventory = result.Inventory;
        int gems = 0;
        result.VirtualCurrency.TryGetValue("PG", out gems);
    }
    /// <summary>
    /// Scans the whole inventory, so a badge that was already owned also sets the flag.
    /// </summary>
    private void SearchForReferralBadge(string pReferralCode)
    {
        foreach (ItemInstance item in inventory)
        {
            if (item.ItemId == referralbadgeName)
                wasReferralBageFound = true;
        }
    }
    /// <summary>
    /// Shared failure handler: logs the HTTP code, the error, its message and each detail entry as
    /// one error, then clears any waiting message.
    /// </summary>
    private void OnApiCallError(PlayFabError err)
    {
        string message = string.Format("HTTP:{0}", err.HttpCode);
        message += "\n";

        message += string.Format("ERROR:{0} -- {1}", err.Error, err.ErrorMessage);
        message += "\n";
        string details = string.Empty;
        if (err.ErrorDetails != null)
        {
            foreach (var info in err.ErrorDetails)
                details += string.Format("{0} \n", info.ToString());
        }
        Debug.LogError(message + details);
        MessageManager.GetInstance().DismissWarning();
    }
    #region Award Items
    /// <summary>
    /// Only the first item in pItems is matched, with IDs trimmed, against pCatalog. A bundle of
    /// items adds the first bundled item ID with the bundle's length as the count and returns -1. A
    /// bundle of currencies adds its "PG" amount and returns it. No match also returns -1. pItems
    /// must not be empty.
    /// </summary>
    int AwardItems(List<CatalogItem> pCatalog, List<PlayFab.ClientModels.ItemInstance> pItems)
    {
        for (int i = 0; i < pCatalog.Count; i++)
        {
            if (pCatalog[i].ItemId.Trim().Equals(pItems[0].ItemId.Trim()))
            {
                CatalogItemBundleInfo bundle = pCatalog[i].Bundle;
                if (bundle.BundledItems != null && bundle.BundledItems.Count > 0)
                {
                    // The count is the number of entries in BundledItems, so a bundle listing the
                    // same ID three times adds three of it.
                    InventoryManager.GetInstance().addItemToInventory(EItem_ID_Helper.ValueOf(bundle.BundledItems[0]), bundle.BundledItems.Count);
                }
                else if (bundle.BundledVirtualCurrencies != null && bundle.BundledVirtualCurrencies.Count > 0)
                {
                    // Reads the "PG" entry directly by key, so the bundle is expected to contain
                    // it.
                    uint gemsToAdd = bundle.BundledVirtualCurrencies["PG"];
                    CurrencyManager.GetInstance().AddCurrency("PG", gemsToAdd);
                    return (int)gemsToAdd;
                }
                break;
            }
        }
        return -1;
    }
    #endregion
}
