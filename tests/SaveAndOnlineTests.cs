/*
 * Tests local and cloud saves, save failure, creo and audio round trips, and the online services:
 * importing creos, daily check-in, referral codes and content URLs. Saves are read back in two
 * ways: directly through Loaded, and through Restart, which keeps the save folder. The online
 * tests start with a seed file from GameTestHelper.WriteSeed, after which the client is logged in
 * and sees the seeded catalogs, referral codes and published creos. A Start with no seed runs
 * offline.
 */
using System;
using System.IO;
using System.Linq;
using PlayFab;
using UnityEngine;
using Xunit;

public class SaveAndOnlineTests {
	private static GameData Loaded(Action<SaveManager, Action<bool, GameData, bool>> pLoad, out bool pFailed) {
		GameData loaded = null;
		// failed starts true and loaded starts null, so a load whose callback never fires reads as
		// failed. The values are taken as soon as pLoad returns, so only a callback that runs
		// during the call is seen.
		bool failed = true;
		pLoad(new SaveManager(), (isNew, data, fail) => { loaded = data; failed = fail; });
		pFailed = failed;
		return loaded;
	}

	[Fact]
	public void FullSaveReadsBackLocallyAndThroughARestart() {
		GameTestHelper.Start();
		GameTestHelper.Defeat();
		StorageGlobalManager.GetInstance().AddToCreo(new ExportCreo(ECreo_ID.GALEWING, "STOREDKEY123", 4, 2, EAltColor.NONE, ""));
		float exp = CurrencyManager.GetInstance().GetCurrency("EX");
		string key = GameTestHelper.Lead.key;
		SaveManager.GetInstance().FullSave();

		bool failed;
		GameData data = Loaded((s, done) => s.LocalLoad(done), out failed);
		Assert.False(failed);
		Assert.Equal(2, data.currentSubStage);
		Assert.Equal(key, data.partyCreo[0].key);
		Assert.Equal("STOREDKEY123", data.storageCreo.Single().key);

		// The main save is deleted and the backup copied in its place, so the restart below reads
		// from the backup alone.
		File.Delete(Path.Combine(Application.persistentDataPath, SaveManager.PATH));
		Assert.True(ES2.Exists(SaveManager.BACKUP_PATH));
		File.Copy(Path.Combine(Application.persistentDataPath, SaveManager.BACKUP_PATH), Path.Combine(Application.persistentDataPath, SaveManager.PATH));
		GameTestHelper.Restart();
		Assert.Equal(2, StageManager.GetInstance().currentSubStage);
		Assert.Equal(key, GameTestHelper.Lead.key);
		Assert.Equal(exp, CurrencyManager.GetInstance().GetCurrency("EX"));
		// The restart is the second start on this save folder, and the login count reads 2.
		Assert.Equal(2, RateAppManager.GetInstance().loginCount);
	}

	[Fact]
	public void CloudSaveReadsBackFromItsTenChunksAndDeleteClearsIt() {
		GameTestHelper.Start(GameTestHelper.WriteSeed());
		Assert.True(PlayFabClientAPI.IsClientLoggedIn());
		GameTestHelper.Defeat();
		SaveManager.GetInstance().FullSave();
		bool failed;
		GameData data = Loaded((s, done) => s.CloudLoad(done), out failed);
		Assert.False(failed);
		Assert.Equal(2, data.currentSubStage);
		Assert.Equal(GameTestHelper.Lead.key, data.partyCreo[0].key);

		// After DeleteData no save exists, and a cloud load still returns data, but with no party.
		SaveManager.GetInstance().DeleteData();
		Assert.False(SaveManager.GetInstance().SaveExists());
		data = Loaded((s, done) => s.CloudLoad(done), out failed);
		Assert.Null(data.partyCreo);
	}

	[Fact]
	public void CorruptSaveFileReportsFailed() {
		GameTestHelper.Start();
		// Text that is not JSON is written where the save is read, so LocalLoad reports failure
		// through its callback.
		ES2.Save("{ not json", SaveManager.PATH);
		bool failed;
		Loaded((s, done) => s.LocalLoad(done), out failed);
		Assert.True(failed);
	}

	[Fact]
	public void CreoSerializesAndReadsBack() {
		GameTestHelper.Start();
		Creo creo = new Creo(ECreo_ID.LUMIDRAKE, 12, 4, EAltColor.ALT, true);
		ExportCreo back = CreoSerializer.toCreo(CreoSerializer.serialize(creo));
		// The serialized key keeps only the first 12 characters of the creo's key.
		Assert.Equal(creo.key.Substring(0, 12), back.key);
		Assert.Equal(creo.id, back.id);
		Assert.Equal(creo.name, back.getName());
		Assert.Equal(12, back.level);
		Assert.Equal(4, back.rank);
		Assert.Equal(EAltColor.ALT, back.color);
	}

	[Fact]
	public void AudioClipSavesAndLoadsBack() {
		GameTestHelper.Start();
		// Four frames of two channels make eight interleaved samples, and they must come back
		// exactly.
		AudioClip clip = AudioClip.Create("chirp", 4, 2, 22050, false);
		clip.SetData(new float[] { 0.1f, -0.2f, 0.3f, -0.4f, 0.5f, -0.6f, 0.7f, -0.8f }, 0);
		ES2.Save(clip, "clip.dat");
		AudioClip back = ES2.Load<AudioClip>("clip.dat");
		Assert.Equal("chirp", back.name);
		Assert.Equal(4, back.samples);
		Assert.Equal(2, back.channels);
		Assert.Equal(22050, back.frequency);
		float[] samples = new float[8];
		back.GetData(samples, 0);
		Assert.Equal(new float[] { 0.1f, -0.2f, 0.3f, -0.4f, 0.5f, -0.6f, 0.7f, -0.8f }, samples);
	}

	[Fact]
	public void ImportPutsPublishedCreosInStorageOnce() {
		GameTestHelper.Start(GameTestHelper.WriteSeed());
		int[] result = null;
		// The first import reports {2, 0} and a repeat reports {0, 2}, while storage still holds
		// only the two creos.
		PlayFabManager.GetInstance().ImportCreoProcedure(r => result = r);
		Assert.Equal(new[] { 2, 0 }, result);
		Assert.Equal(new[] { "ABCDEFGHIJKL", "MNOPQRSTUVWX" }, StorageGlobalManager.GetInstance().getStorageCreo().Select(c => c.key));
		// Imported creos arrive at level 1 even though the seed publishes them at levels 7 and 9.
		Assert.All(StorageGlobalManager.GetInstance().getStorageCreo(), c => Assert.Equal(1, c.level));
		PlayFabManager.GetInstance().ImportCreoProcedure(r => result = r);
		Assert.Equal(new[] { 0, 2 }, result);
		Assert.Equal(2, StorageGlobalManager.GetInstance().getStorageCreo().Count);
	}

	[Fact]
	public void CheckInOncePerDayAndReferralCodes() {
		GameTestHelper.Start(GameTestHelper.WriteSeed());
		// The first check-in pays DAY1's 10 gems, a second one the same day pays nothing, and the
		// streak stays at 1.
		PlayFabManager.GetInstance().DailyRewardCheckIn();
		Assert.Equal(10, CurrencyManager.GetInstance().GetCurrency("PG"));
		PlayFabManager.GetInstance().DailyRewardCheckIn();
		Assert.Equal(10, CurrencyManager.GetInstance().GetCurrency("PG"));
		int streak = 0;
		PlayFabManager.GetInstance().DailyRewardCount(days => streak = days);
		Assert.Equal(1, streak);

		// An unknown code shows the generic error. FRIEND1 pays the 50-gem referral bundle, taking
		// the balance from 10 to 60, and redeeming it again adds nothing.
		PlayFabManager.GetInstance().RedeemReferralCode("WRONG");
		Assert.StartsWith(I2.Loc.ScriptLocalization.Get("General/GenericError"), GameTestHelper.Text("MessageText"));
		PlayFabManager.GetInstance().RedeemReferralCode("FRIEND1");
		Assert.Equal(string.Format(I2.Loc.ScriptLocalization.Get("General/GemReward"), 50), GameTestHelper.Text("MessageText"));
		Assert.Equal(60, CurrencyManager.GetInstance().GetCurrency("PG"));
		Assert.False(EngineLoop.Find("WarningPanel").activeSelf);
		PlayFabManager.GetInstance().RedeemReferralCode("FRIEND1");
		Assert.Equal(60, CurrencyManager.GetInstance().GetCurrency("PG"));

		// Offline the request fails, and the wait notice goes.
		GameTestHelper.Start();
		PlayFabManager.GetInstance().RedeemReferralCode("FRIEND1");
		Assert.False(EngineLoop.Find("WarningPanel").activeSelf);
	}

	[Fact]
	public void ContentUrlsAnswerOnceAllFourHaveAnswered() {
		GameTestHelper.Start(GameTestHelper.WriteSeed());
		int answered = 0;
		PlayFabManager.GetInstance().RetrieveData(() => answered++);
		Assert.Equal(1, answered);
		Assert.EndsWith("/Data/ItemData.xml", PlayFabManager.GetInstance().itemDataURL);
		// Offline every request fails, and the caller still hears of it.
		GameTestHelper.Start();
		// answered counts calls across both runs, so 2 means the offline run called back once too.
		PlayFabManager.GetInstance().RetrieveData(() => answered++);
		Assert.Equal(2, answered);
		Assert.Equal("error", PlayFabManager.GetInstance().creoDataURL);
	}

	[Fact]
	public void PauseSavesTheGameWithTheTimeThePlayerLeft() {
		GameTestHelper.Start();
		// Start records the time the player left as the present moment, within five seconds.
		Assert.InRange(RewardManager.GetInstance().timeLeftGame, DateTime.UtcNow.AddSeconds(-5), DateTime.UtcNow);
		CurrencyManager.GetInstance().AddCurrency("EX", 1234);
		StorageGlobalManager.GetInstance().AddToCreo(new ExportCreo(ECreo_ID.GALEWING, "STOREDKEY123", 4, 2, EAltColor.NONE, ""));
		// Pausing writes the save, so the restart reads back the added EX and the stored creo, and
		// almost no away time.
		EngineLoop.ApplicationPause(true);
		GameTestHelper.Restart();
		Assert.Equal(1234, CurrencyManager.GetInstance().GetCurrency("EX"));
		Assert.Equal("STOREDKEY123", StorageGlobalManager.GetInstance().getStorageCreo().Single().key);
		float seconds = -1;
		GameEqUtil.calculateAwayRewards((r, s) => seconds = s);
		Assert.InRange(seconds, 0f, 5f);
	}

	[Fact]
	public void AwayRewardCountsEachStartedMinute() {
		string seed = GameTestHelper.WriteSeed();
		GameTestHelper.Start(seed);
		GameData data = SaveManager.GetInstance().GetData();
		// The save is rewritten with timeLeft moved 90 seconds back, and the game restarts from
		// it.
		data.timeLeft = DateTime.UtcNow.AddSeconds(-90);
		ES2.Save(Newtonsoft.Json.JsonConvert.SerializeObject(data), SaveManager.PATH);
		GameTestHelper.Restart(seed);
		float reward = -1, seconds = -1;
		GameEqUtil.calculateAwayRewards((r, s) => { reward = r; seconds = s; });
		// target is the experience for the current stage boss, and the reward is round(sqrt(2) *
		// (target + 100) * 0.5); a target of 100 would give round(141.42) = 141.
		float target = GameEqUtil.ExpCalc(BossManager.GetInstance().GetCurrentStageBoss().level, 1, 1, 1);
		// The 88 to 92 second window allows for time passing during the restart.
		Assert.InRange(seconds, 88f, 92f);
		// 90 seconds away are two started minutes.
		Assert.Equal((float)Math.Round(Math.Sqrt(2) * (target + 100) * 0.5f), reward);
	}
}
