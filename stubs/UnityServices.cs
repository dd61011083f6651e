// Stand-ins for Unity's online services (plain): Unity Analytics records and prints each event;
// Unity Ads is always ready and every ad finishes, answering on the next frame as a real ad would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics {
	public enum AnalyticsResult { Ok }

	public static class Analytics {
		/// <summary>Every event sent, in order, with its data.</summary>
		public static readonly List<KeyValuePair<string, IDictionary<string, object>>> events = new List<KeyValuePair<string, IDictionary<string, object>>>();

		public static AnalyticsResult CustomEvent(string pName, IDictionary<string, object> pData) {
			events.Add(new KeyValuePair<string, IDictionary<string, object>>(pName, pData));
			Debug.Log("Analytics: " + pName + " " + string.Join(", ", pData.Select(kv => kv.Key + "=" + kv.Value)));
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult Transaction(string pProductId, decimal pPrice, string pCurrency, string pReceipt, string pSignature) {
			return CustomEvent("Transaction", new Dictionary<string, object> { { "productId", pProductId }, { "price", pPrice }, { "currency", pCurrency } });
		}
	}
}

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement {
		public static bool IsReady(string pPlacement) { return true; }

		public static void Show(string pPlacement, ShowOptions pOptions) {
			Debug.Log("Ads: showing " + pPlacement);
			EngineLoop.NextFrame(() => pOptions.resultCallback(ShowResult.Finished));
		}
	}
}
