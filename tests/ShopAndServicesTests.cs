/*
 * Tests purchases, rewarded ads, the offerwall, the gem store, store costs, analytics and data
 * downloads. Paid packs go through UnityPurchasing.PayForTest, which answers Complete or Pending,
 * while BuyProductID alone grants nothing. Results are read from the gem balance, the recorded
 * analytics events and the offerwall service's call records. The download test runs its own HTTP
 * server on loopback and points the game at it through GAME_DATA_SERVER. It clears that variable
 * and stops the server in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using Xunit;

public class ShopAndServicesTests {
	/// <summary>
	/// The gem balance, kept under the PG currency code.
	/// </summary>
	private static float Gems {
		get { return CurrencyManager.GetInstance().GetCurrency("PG"); }
	}

	[Fact]
	public void UnpaidPurchaseGrantsNothing() {
		GameTestHelper.Start();
		// Starting a purchase grants nothing without payment, and an unknown product id grants
		// nothing either.
		IAPManager.GetInstance().BuyProductID(IAPManager.kPG1);
		IAPManager.GetInstance().BuyProductID("unknown.product");
		Assert.Equal(0, Gems);
	}

	[Fact]
	public void PaidPacksGrantTheirGemsAndUnknownProductsStayPending() {
		GameTestHelper.Start();
		string[] packs = { IAPManager.kPG1, IAPManager.kPG5, IAPManager.kPG10, IAPManager.kPG20, IAPManager.kPG50, IAPManager.kPG100 };
		// Each pack is checked by the gain in gems across its own payment, so earlier packs do not
		// skew later ones: kPG1 adds 100 and kPG100 adds 15000.
		int[] amounts = { 100, 550, 1300, 2800, 7200, 15000 };
		for (int i = 0; i < packs.Length; i++) {
			float before = Gems;
			Assert.Equal(PurchaseProcessingResult.Complete, UnityPurchasing.PayForTest(packs[i]));
			Assert.Equal(amounts[i], Gems - before);
		}
		Assert.Equal(PurchaseProcessingResult.Pending, UnityPurchasing.PayForTest("unknown.product"));
		// The last record is still the kPG100 purchase, so the Pending unknown product added no
		// record after it.
		Assert.StartsWith("purchase " + IAPManager.kPG100, TapjoyUnity.Tapjoy.records.Last());
	}

	[Fact]
	public void RewardedAdRevivesTheFaintedParty() {
		GameTestHelper.Start();
		GameTestHelper.Lead.Faint();
		// faintReward marks the ad as a revive. The revive lands on the next frame, which also
		// clears the flag and hides the ad panel.
		RewardManager.GetInstance().faintReward = true;
		IAPManager.GetInstance().ShowRewardedAd();
		Assert.Equal(AnalyticsManager.AD_WATCH, Analytics.events.Last().Key);
		Assert.True(RewardManager.GetInstance().AdPanel.activeSelf);
		EngineLoop.Step(Program.FRAME);
		Assert.False(GameTestHelper.Lead.HasFainted());
		Assert.False(RewardManager.GetInstance().faintReward);
		Assert.False(RewardManager.GetInstance().AdPanel.activeSelf);
	}

	[Fact]
	public void OfferwallShowsAndGrantsNothingAtBalanceZero() {
		GameTestHelper.Start();
		IAPManager.GetInstance().ShowOfferwall();
		Assert.Equal(0, Gems);
		// With a balance of zero, no spend call is recorded.
		Assert.DoesNotContain(TapjoyUnity.Tapjoy.records, r => r.StartsWith("spend"));
	}

	[Fact]
	public void ShopCostsItemsAndStoreAnalytics() {
		GameTestHelper.Start();
		ShopItem summon = new ShopItem(EStore_Items.CREO_SUMMON);
		// The discounts multiply: 100 becomes 90 at BARGAINER level 2, and holding ANCIENT_CUBE
		// applies a further 0.7, with the result cut to an int.
		Assert.Equal(100, summon.GetCost());
		GameManager.GetInstance().playerData.playerSkills[(int)EPlayer_Skills.BARGAINER].level = 2;
		Assert.Equal(90, summon.GetCost());
		InventoryManager.GetInstance().addItemToInventory(EItem_ID.ANCIENT_CUBE, 1);
		Assert.Equal((int)(100 * 0.9f * 0.7f), summon.GetCost());
		Assert.Equal(ShopItem.SUMMON, summon.GetItem());
		Assert.Equal("LINK", new ShopItem(EStore_Items.LINK).GetItem());
		// A gem pack gives no in-game item, so GetItem returns null.
		Assert.Null(new ShopItem(EStore_Items.PRIME_GEMMA).GetItem());

		AnalyticsManager.GetInstance().TrackStorePurchase(EStore_Items.FEW_PRIME_GEMMA);
		// paid is true for a gem pack and false for an item bought with gems.
		Assert.Equal(true, Analytics.events.Last().Value["paid"]);
		AnalyticsManager.GetInstance().TrackStorePurchase(EStore_Items.LINK);
		Assert.Equal(false, Analytics.events.Last().Value["paid"]);
		AnalyticsManager.GetInstance().TrackStoreEntrance();
		Assert.Equal(AnalyticsManager.STORE_ENTRANCE, Analytics.events.Last().Key);
		// The store entrance event carries the gem balance, which is 0 here.
		Assert.Equal(0f, Analytics.events.Last().Value["gemma"]);
	}

	[Fact]
	public void GemShopSellsSummonsAndItemsForGems() {
		GameTestHelper.Start();
		IAPManager.GetInstance().OpenStore();
		Assert.Equal(AnalyticsManager.STORE_ENTRANCE, Analytics.events.Last().Key);
		CurrencyManager.GetInstance().AddCurrency("PG", 500);
		// The balance goes from 500 to 350 after a summon and a link, so together they cost 150;
		// the summon also opens its panel.
		Assert.True(IAPManager.GetInstance().BuyStoreItem(EStore_Items.CREO_SUMMON));
		Assert.True(EngineLoop.Find("SummonPanel").activeSelf);
		Assert.True(IAPManager.GetInstance().BuyStoreItem(EStore_Items.LINK));
		Assert.Equal(350, Gems);
		Assert.Equal(1, InventoryManager.GetInstance().inventory.Single(item => item.id == EItem_ID.LINK).quantity);
		Assert.Equal("LINK", Analytics.events.Last().Value["item"]);
		// A purchase that fails returns false and takes no gems.
		Assert.False(IAPManager.GetInstance().BuyStoreItem(EStore_Items.DOMINUS_LINK));
		Assert.Equal(350, Gems);
		// A gem pack is bought with money, which the store doesn't take.
		IAPManager.GetInstance().BuyStoreItem(EStore_Items.PRIME_GEMMA);
		Assert.Equal(350, Gems);
	}

	[Fact]
	public void DataDownloadsFromTheLocalServer() {
		string folder = Path.Combine(Path.GetTempPath(), "creo-tests", Guid.NewGuid().ToString("N"));
		// Binding to port 0 and then stopping finds a free loopback port for the HTTP listener.
		TcpListener free = new TcpListener(System.Net.IPAddress.Loopback, 0);
		free.Start();
		int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		// The data server answers a path that ends with the file's name, whatever folder the code names.
		HttpListener server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		Task serving = Task.Run(() => {
			while (server.IsListening) {
				HttpListenerContext request;
				try { request = server.GetContext(); } catch (HttpListenerException) { return; }
				byte[] body = Encoding.UTF8.GetBytes("<creodata/>");
				// Only paths that end in the creo file name get 200; every other path gets 404
				// with the same body.
				request.Response.StatusCode = request.Request.Url.AbsolutePath.EndsWith("/" + XmlManager.CREO) ? 200 : 404;
				request.Response.OutputStream.Write(body, 0, body.Length);
				request.Response.Close();
			}
		});
		try {
			Environment.SetEnvironmentVariable("GAME_DATA_SERVER", "http://127.0.0.1:" + port);
			XmlManager xml = new XmlManager();
			// The coroutine is started, and a single step with no elapsed time is enough for its
			// result to show.
			EngineLoop.StartCoroutine(xml.PingServer(XmlManager.CREO));
			EngineLoop.Step(0f);
			Assert.True(xml.isLoaded);
			Assert.Equal("<creodata/>", xml.xmlData);

			// A failed download after it leaves nothing loaded, and the last file is written.
			EngineLoop.StartCoroutine(xml.PingServer("Missing.xml"));
			EngineLoop.Step(0f);
			Assert.False(xml.isLoaded);

			// WriteXmlToFile writes under Resources/XML in the current directory, so the test
			// switches into a temporary folder and then back.
			string cwd = Directory.GetCurrentDirectory();
			Directory.CreateDirectory(Path.Combine(folder, "Resources", "XML"));
			Directory.SetCurrentDirectory(folder);
			xml.WriteXmlToFile();
			Directory.SetCurrentDirectory(cwd);
			Assert.Equal("<creodata/>", File.ReadAllText(Path.Combine(folder, "Resources", "XML", XmlManager.CREO)));
			Assert.False(File.Exists(Path.Combine(folder, "Resources", "XML", "Missing.xml")));
		} finally {
			// Runs even when an assert fails, so no later test sees the server variable or the
			// open listener.
			Environment.SetEnvironmentVariable("GAME_DATA_SERVER", null);
			server.Stop();
		}
	}

	[Fact]
	public void AnalyticDataReadsTheDevice() {
		AnalyticData.Update();
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, AnalyticData.playerId);
		Assert.Equal(Application.version, AnalyticData.appVersion);
	}

	[Fact]
	public void ExampleScriptDefaultsAndPrestigeSingleton() {
		MyExampleScript script = new GameObject("Example").AddComponent<MyExampleScript>();
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, script.intArray);
		Assert.Equal("myString", script.myString);
		// GetInstance is a property, and two reads return the same object.
		Assert.Same(PrestigeManager.GetInstance, PrestigeManager.GetInstance);
	}
}
