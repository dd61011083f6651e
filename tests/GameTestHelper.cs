/*
 * Starts a game for each test. Start points the save folder at a new temporary directory and then
 * calls Restart. Restart sets or clears the online seed, resets the online server, builds the
 * scene and steps one frame. Calling Restart on its own keeps the folder, so saved data carries
 * into the next run. The other members read the lead creo and the current boss, knock the boss
 * out, read a text label, and write the seed file that Start and Restart take.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game as the host does: a fresh save folder, the scene built, the first frame run.
/// </summary>
public static class GameTestHelper {
	public static void Start(string pSeed = null) {
		// A new GUID folder on each call keeps one test's saves out of another's.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "creo-tests", Guid.NewGuid().ToString("N"));
		Restart(pSeed);
	}

	/// <summary>Starts again on the same save folder (a second run of the game).</summary>
	public static void Restart(string pSeed = null) {
		// A null seed deletes the variable, so a seed set by an earlier start does not linger into
		// this run.
		Environment.SetEnvironmentVariable("GAME_PLAYFAB_SEED", pSeed);
		PlayFab.PlayFabClientAPI.ResetServer();
		SceneBuilder.Build();
		EngineLoop.Step(Program.FRAME);
	}

	public static Creo Lead {
		get { return PartyManager.GetInstance().partyCreo[0]; }
	}

	public static Creo Boss {
		get { return BossManager.GetInstance().GetCurrentBoss(); }
	}

	/// <summary>Defeats the current boss with one overwhelming move.</summary>
	public static void Defeat() {
		DamageManager.GetInstance().ApplyMoveDamage(1e12f, EMove_ID.BITE);
	}

	public static string Text(string pObject) {
		return EngineLoop.Find(pObject).GetComponent<UnityEngine.UI.Text>().text;
	}

	public static string WriteSeed() {
		string path = Path.Combine(Path.GetTempPath(), "creo-tests", Guid.NewGuid().ToString("N") + ".json");
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		string creos = Newtonsoft.Json.JsonConvert.SerializeObject(new[] {
			CreoSerializer.serialize(new ExportCreo(ECreo_ID.PEBBLEMITE, "ABCDEFGHIJKL", 7, 3, EAltColor.NONE, "Rocky")),
			CreoSerializer.serialize(new ExportCreo(ECreo_ID.GALEWING, "MNOPQRSTUVWX", 9, 2, EAltColor.ALT, ""))
		});
		// The creo list is encoded twice: creos is already a JSON array of serialized creo
		// strings, and it is serialized again into one string value under ExportedCreoPool_1.
		File.WriteAllText(path, @"{ ""titles"": {
  ""YOUR_PLAYFAB_TITLE_ID"": {
    ""catalogs"": {
      ""ProgressiveRewards"": [
        { ""ItemId"": ""DAY1"", ""DisplayName"": ""Day 1"", ""Bundle"": { ""BundledVirtualCurrencies"": { ""PG"": 10 } } },
        { ""ItemId"": ""DAY2"", ""DisplayName"": ""Day 2"", ""Bundle"": { ""BundledItems"": [ ""LINK"", ""LINK"" ] } } ],
      ""ReferralCode"": [ { ""ItemId"": ""REFERRAL_GEMS"", ""DisplayName"": ""Referral"", ""Bundle"": { ""BundledVirtualCurrencies"": { ""PG"": 50 } } } ] },
    ""referralCodes"": [ ""FRIEND1"" ] },
  ""YOUR_EXPORT_TITLE_ID"": { ""publisherData"": { ""ExportedCreoPool_1"": " + Newtonsoft.Json.JsonConvert.SerializeObject(creos) + @" } } } }");
		return path;
	}
}
