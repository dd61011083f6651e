// Stand-in for PlayFab, the game's server (plain, in memory for the run): titles and their players,
// user and publisher data, catalogs, inventory and the PG currency, content URLs, account links and
// the cloud-script functions the game calls (CheckIn, CurrentStreak, RedeemReferral, GetTime).
// Titles, catalogs, publisher data and referral codes come from the JSON file that the setting
// GAME_PLAYFAB_SEED names (no titles when none); content URLs start with GAME_CONTENT_URL.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using PlayFab.ClientModels;

namespace PlayFab {
	public enum PlayFabErrorCode { Unknown, InvalidTitleId, AccountNotFound, NotAuthenticated, CloudScriptNotFound }

	public class PlayFabError {
		public int HttpCode { get; set; }
		public PlayFabErrorCode Error { get; set; }
		public string ErrorMessage { get; set; }
		public Dictionary<string, List<string>> ErrorDetails { get; set; }
	}

	public static class PlayFabSettings {
		public static string TitleId { get; set; }
	}

	public static class PlayFabClientAPI {
		private class Player {
			public string id;
			public string displayName;
			public string facebookToken;
			public string linkedDeviceId;
			public Dictionary<string, UserDataRecord> data = new Dictionary<string, UserDataRecord>();
			public Dictionary<string, UserDataRecord> publisherData = new Dictionary<string, UserDataRecord>();
			public List<ItemInstance> inventory = new List<ItemInstance>();
			public Dictionary<string, int> currency = new Dictionary<string, int> { { "PG", 0 } };
			public List<DateTime> checkIns = new List<DateTime>();
			public bool referralRedeemed;
		}

		private class Title {
			public Dictionary<string, List<CatalogItem>> catalogs = new Dictionary<string, List<CatalogItem>>();
			public List<string> referralCodes = new List<string>();
			public Dictionary<string, string> publisherData = new Dictionary<string, string>();
			public Dictionary<string, Player> players = new Dictionary<string, Player>();
		}

		private static Dictionary<string, Title> titles;
		private static Player session;
		private static Title sessionTitle;

		/// <summary>Reads the seed file again and forgets every player (a new server).</summary>
		public static void ResetServer() {
			titles = new Dictionary<string, Title>();
			session = null;
			sessionTitle = null;
			string seed = Environment.GetEnvironmentVariable("GAME_PLAYFAB_SEED");
			if (string.IsNullOrEmpty(seed) || !File.Exists(seed)) return;
			JsonSerializerOptions options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
			JsonObject root = JsonNode.Parse(File.ReadAllText(seed)).AsObject();
			foreach (KeyValuePair<string, JsonNode> t in root["titles"].AsObject()) {
				Title title = new Title();
				JsonObject o = t.Value.AsObject();
				if (o["catalogs"] != null) {
					foreach (KeyValuePair<string, JsonNode> c in o["catalogs"].AsObject()) {
						title.catalogs[c.Key] = c.Value.Deserialize<List<CatalogItem>>(options);
					}
				}
				if (o["referralCodes"] != null) title.referralCodes = o["referralCodes"].Deserialize<List<string>>();
				if (o["publisherData"] != null) title.publisherData = o["publisherData"].Deserialize<Dictionary<string, string>>();
				titles[t.Key] = title;
			}
		}

		private static Title CurrentTitle(string pTitleId) {
			if (titles == null) ResetServer();
			Title title;
			titles.TryGetValue(pTitleId ?? PlayFabSettings.TitleId ?? string.Empty, out title);
			return title;
		}

		private static PlayFabError Fail(PlayFabErrorCode pCode, string pMessage) {
			return new PlayFabError { HttpCode = 400, Error = pCode, ErrorMessage = pMessage };
		}

		/// <summary>
		/// Callbacks run before the request method returns, while the PlayFab SDK calls them later,
		/// once the server has answered.
		/// </summary>
		private static void Answer<T>(T pResult, PlayFabError pError, Action<T> pOnSuccess, Action<PlayFabError> pOnError) {
			if (pError == null) {
				pOnSuccess(pResult);
			} else if (pOnError != null) {
				pOnError(pError);
			}
		}

		private static void Login(string pTitleId, string pKey, bool pCreate, Action<LoginResult> pOnSuccess, Action<PlayFabError> pOnError) {
			Title title = CurrentTitle(pTitleId);
			if (title == null) {
				Answer(null, Fail(PlayFabErrorCode.InvalidTitleId, "Unknown title " + pTitleId), pOnSuccess, pOnError);
				return;
			}
			Player player;
			if (!title.players.TryGetValue(pKey, out player)) {
				if (!pCreate) {
					Answer(null, Fail(PlayFabErrorCode.AccountNotFound, "No account for " + pKey), pOnSuccess, pOnError);
					return;
				}
				player = new Player { id = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant() };
				foreach (KeyValuePair<string, string> kv in title.publisherData) {
					player.publisherData[kv.Key] = new UserDataRecord { Value = kv.Value };
				}
				title.players[pKey] = player;
			}
			session = player;
			sessionTitle = title;
			pOnSuccess(new LoginResult { PlayFabId = player.id });
		}

		private static PlayFabError NotLoggedIn() {
			return session == null ? Fail(PlayFabErrorCode.NotAuthenticated, "Not logged in") : null;
		}

		private static Player Find(string pPlayFabId) {
			return pPlayFabId == null ? session : sessionTitle.players.Values.FirstOrDefault(p => p.id == pPlayFabId);
		}

		public static bool IsClientLoggedIn() {
			return session != null;
		}

		public static void LoginWithCustomID(LoginWithCustomIDRequest pRequest, Action<LoginResult> pOnSuccess, Action<PlayFabError> pOnError) {
			Login(pRequest.TitleId, pRequest.CustomId, pRequest.CreateAccount == true, pOnSuccess, pOnError);
		}

		/// <summary>Finds the player of that device id, or creates one.</summary>
		public static void LoginWithIOSDeviceID(LoginWithIOSDeviceIDRequest pRequest, Action<LoginResult> pOnSuccess, Action<PlayFabError> pOnError) {
			// A device id with no account always gets a new one here, since this request type has
			// no CreateAccount flag; PlayFab creates an account only when that flag is true.
			Login(pRequest.TitleId, pRequest.DeviceId, true, pOnSuccess, pOnError);
		}

		public static void LinkFacebookAccount(LinkFacebookAccountRequest pRequest, Action<LinkFacebookAccountResult> pOnSuccess, Action<PlayFabError> pOnError) {
			PlayFabError error = NotLoggedIn();
			// The token is stored without any check, while PlayFab verifies it with Facebook and
			// refuses one that is invalid or already linked to another player.
			if (error == null) session.facebookToken = pRequest.AccessToken;
			Answer(new LinkFacebookAccountResult { Request = pRequest }, error, pOnSuccess, pOnError);
		}

		public static void LinkIOSDeviceID(LinkIOSDeviceIDRequest pRequest, Action<LinkIOSDeviceIDResult> pOnSuccess, Action<PlayFabError> pOnError) {
			PlayFabError error = NotLoggedIn();
			if (error == null) session.linkedDeviceId = pRequest.DeviceId;
			Answer(new LinkIOSDeviceIDResult(), error, pOnSuccess, pOnError);
		}

		public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest pRequest, Action<UpdateUserTitleDisplayNameResult> pOnSuccess, Action<PlayFabError> pOnError) {
			PlayFabError error = NotLoggedIn();
			if (error == null) session.displayName = pRequest.DisplayName;
			Answer(new UpdateUserTitleDisplayNameResult(), error, pOnSuccess, pOnError);
		}

		public static void GetUserData(GetUserDataRequest pRequest, Action<GetUserDataResult> pOnSuccess, Action<PlayFabError> pOnError) {
			PlayFabError error = NotLoggedIn();
			Player player = error == null ? Find(pRequest.PlayFabId) : null;
			if (error == null && player == null) error = Fail(PlayFabErrorCode.AccountNotFound, "No such player");
			// Keys in the request is ignored and every record is returned, while PlayFab returns
			// only the named keys when Keys is given.
			Answer(player == null ? null : new GetUserDataResult { Data = new Dictionary<string, UserDataRecord>(player.data) }, error, pOnSuccess, pOnError);
		}

		public static void GetUserPublisherData(GetUserDataRequest pRequest, Action<GetUserDataResult> pOnSuccess, Action<PlayFabError> pOnError) {
			PlayFabError error = NotLoggedIn();
			Player player = error == null ? Find(pRequest.PlayFabId) : null;
			if (error == null && player == null) error = Fail(PlayFabErrorCode.AccountNotFound, "No such player");
			// Keys is ignored here too.
			Answer(player == null ? null : new GetUserDataResult { Data = new Dictionary<string, UserDataRecord>(player.publisherData) }, error, pOnSuccess, pOnError);
		}

		public static void UpdateUserData(UpdateUserDataRequest pRequest, Action<UpdateUserDataResult> pOnSuccess, Action<PlayFabError> pOnError) {
			PlayFabError error = NotLoggedIn();
			if (error == null) {
				foreach (KeyValuePair<string, string> kv in pRequest.Data) {
					session.data[kv.Key] = new UserDataRecord { Value = kv.Value };
				}
			}
			Answer(new UpdateUserDataResult(), error, pOnSuccess, pOnError);
		}

		public static void GetCatalogItems(GetCatalogItemsRequest pRequest, Action<GetCatalogItemsResult> pOnSuccess, Action<PlayFabError> pOnError) {
			PlayFabError error = NotLoggedIn();
			List<CatalogItem> catalog = null;
			// A null CatalogVersion makes the dictionary lookup throw, while PlayFab answers with
			// the title's primary catalog.
			if (error == null && !sessionTitle.catalogs.TryGetValue(pRequest.CatalogVersion, out catalog)) {
				error = Fail(PlayFabErrorCode.Unknown, "No catalog " + pRequest.CatalogVersion);
			}
			Answer(new GetCatalogItemsResult { Catalog = catalog }, error, pOnSuccess, pOnError);
		}

		public static void GetUserInventory(GetUserInventoryRequest pRequest, Action<GetUserInventoryResult> pOnSuccess, Action<PlayFabError> pOnError) {
			PlayFabError error = NotLoggedIn();
			Answer(error != null ? null : new GetUserInventoryResult {
				Inventory = new List<ItemInstance>(session.inventory),
				VirtualCurrency = new Dictionary<string, int>(session.currency)
			}, error, pOnSuccess, pOnError);
		}

		public static void GetContentDownloadUrl(GetContentDownloadUrlRequest pRequest, Action<GetContentDownloadUrlResult> pOnSuccess, Action<PlayFabError> pOnError) {
			// Without the setting, every URL points at a fixed local address, while PlayFab gives
			// a download address on its content network.
			string baseUrl = Environment.GetEnvironmentVariable("GAME_CONTENT_URL") ?? "http://127.0.0.1:8000/";
			Answer(new GetContentDownloadUrlResult { URL = baseUrl.TrimEnd('/') + "/" + pRequest.Key }, NotLoggedIn(), pOnSuccess, pOnError);
		}

		public static void ExecuteCloudScript(ExecuteCloudScriptRequest pRequest, Action<ExecuteCloudScriptResult> pOnSuccess, Action<PlayFabError> pOnError) {
			PlayFabError error = NotLoggedIn();
			ExecuteCloudScriptResult result = new ExecuteCloudScriptResult { Logs = new List<LogStatement>() };
			if (error == null) {
				// Only these four functions exist, and they run in-process against the session
				// player, while PlayFab runs whatever CloudScript the title has uploaded.
				switch (pRequest.FunctionName) {
					case "CheckIn":
						CheckIn(result);
						break;
					case "CurrentStreak":
						result.FunctionResult = new JsonObject { ["result"] = Streak() }.ToJsonString();
						break;
					case "RedeemReferral":
						RedeemReferral(JsonSerializer.Serialize(pRequest.FunctionParameter, new JsonSerializerOptions { IncludeFields = true }), result);
						break;
					case "GetTime":
						result.FunctionResult = new JsonObject { ["result"] = DateTime.UtcNow.ToString("o") }.ToJsonString();
						break;
					default:
						error = Fail(PlayFabErrorCode.CloudScriptNotFound, "No cloud script function " + pRequest.FunctionName);
						break;
				}
			}
			Answer(result, error, pOnSuccess, pOnError);
		}

		private static int Streak() {
			int streak = 0;
			for (DateTime day = DateTime.UtcNow.Date; session.checkIns.Contains(day); day = day.AddDays(-1)) {
				streak++;
			}
			return streak;
		}

		private static void Grant(CatalogItem pItem, List<ItemInstance> pGranted) {
			ItemInstance instance = new ItemInstance { ItemId = pItem.ItemId };
			session.inventory.Add(instance);
			pGranted.Add(instance);
			if (pItem.Bundle != null && pItem.Bundle.BundledVirtualCurrencies != null) {
				foreach (KeyValuePair<string, uint> kv in pItem.Bundle.BundledVirtualCurrencies) {
					session.currency[kv.Key] = (session.currency.ContainsKey(kv.Key) ? session.currency[kv.Key] : 0) + (int)kv.Value;
				}
			}
		}

		private static string ResultList(List<ItemInstance> pItems) {
			return new JsonObject { ["result"] = JsonSerializer.Serialize(pItems) }.ToJsonString();
		}

		/// <summary>Once a day: grants the next day's ProgressiveRewards item of the streak.</summary>
		private static void CheckIn(ExecuteCloudScriptResult pResult) {
			DateTime today = DateTime.UtcNow.Date;
			List<ItemInstance> granted = new List<ItemInstance>();
			List<CatalogItem> days;
			if (session.checkIns.Contains(today)) {
				pResult.Logs.Add(new LogStatement { Message = "Already checked in today" });
			} else if (sessionTitle.catalogs.TryGetValue("ProgressiveRewards", out days) && days.Count > 0) {
				int streak = session.checkIns.Contains(today.AddDays(-1)) ? Streak() : 0;
				List<CatalogItem> ordered = days.Where(d => d.ItemId.Contains("DAY")).OrderBy(d => d.DisplayName).ToList();
				session.checkIns.Add(today);
				if (streak == 0) session.checkIns.RemoveAll(d => d != today);
				Grant(ordered[streak % ordered.Count], granted);
			}
			pResult.FunctionResult = ResultList(granted);
		}

		/// <summary>A known code grants the REFERRAL item once per player; any other answers no items.</summary>
		private static void RedeemReferral(string pParameter, ExecuteCloudScriptResult pResult) {
			JsonNode node = JsonNode.Parse(pParameter);
			string code = node is JsonObject ? node.AsObject().Select(kv => kv.Value == null ? null : kv.Value.ToString()).FirstOrDefault() : node.ToString();
			List<CatalogItem> referrals;
			if (session.referralRedeemed || !sessionTitle.referralCodes.Contains(code) || !sessionTitle.catalogs.TryGetValue("ReferralCode", out referrals)) {
				pResult.Logs.Add(new LogStatement { Message = "Referral code refused: " + code });
				return;
			}
			List<ItemInstance> granted = new List<ItemInstance>();
			Grant(referrals.First(r => r.ItemId.Contains("REFERRAL")), granted);
			session.referralRedeemed = true;
			pResult.FunctionResult = ResultList(granted);
		}
	}
}

namespace PlayFab.Json {
	public static class SimpleJson {
		public static T DeserializeObject<T>(string pJson) {
			return JsonSerializer.Deserialize<T>(pJson, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
		}
	}
}

namespace PlayFab.ClientModels {
	public class LoginWithCustomIDRequest { public string TitleId { get; set; } public bool? CreateAccount { get; set; } public string CustomId { get; set; } }
	public class LoginWithIOSDeviceIDRequest { public string TitleId { get; set; } public string DeviceId { get; set; } }
	public class LoginResult { public string PlayFabId { get; set; } }
	public class LinkFacebookAccountRequest { public string AccessToken { get; set; } }
	public class LinkFacebookAccountResult { public object CustomData { get; set; } public object Request { get; set; } }
	public class LinkIOSDeviceIDRequest { public string DeviceId { get; set; } }
	public class LinkIOSDeviceIDResult { }
	public class UpdateUserTitleDisplayNameRequest { public string DisplayName { get; set; } }
	public class UpdateUserTitleDisplayNameResult { }
	public class GetUserDataRequest { public string PlayFabId { get; set; } public List<string> Keys { get; set; } }
	public class GetUserDataResult { public Dictionary<string, UserDataRecord> Data { get; set; } }
	public class UserDataRecord { public string Value { get; set; } }
	public class UpdateUserDataRequest { public Dictionary<string, string> Data { get; set; } }
	public class UpdateUserDataResult { }
	public class ExecuteCloudScriptRequest { public string FunctionName { get; set; } public object FunctionParameter { get; set; } }
	public class ScriptExecutionError { }
	public class LogStatement { public string Message { get; set; } }
	public class ExecuteCloudScriptResult {
		public object FunctionResult { get; set; }
		public ScriptExecutionError Error { get; set; }
		public List<LogStatement> Logs { get; set; }
	}
	public class GetCatalogItemsRequest { public string CatalogVersion { get; set; } }
	public class GetCatalogItemsResult { public List<CatalogItem> Catalog { get; set; } }
	public class CatalogItem { public string ItemId { get; set; } public string DisplayName { get; set; } public CatalogItemBundleInfo Bundle { get; set; } }
	public class CatalogItemBundleInfo { public List<string> BundledItems { get; set; } public Dictionary<string, uint> BundledVirtualCurrencies { get; set; } }
	public class GetContentDownloadUrlRequest { public string Key { get; set; } }
	public class GetContentDownloadUrlResult { public string URL { get; set; } }
	public class GetUserInventoryRequest { }
	public class GetUserInventoryResult { public List<ItemInstance> Inventory { get; set; } public Dictionary<string, int> VirtualCurrency { get; set; } }
	public class ItemInstance { public string ItemId { get; set; } }
}
