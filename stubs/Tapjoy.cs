// Stand-in for the Tapjoy offerwall (ad service, plain): placements request content, become ready,
// show and are dismissed through their events; the currency balance is always 0, so spends are
// refused; spends and tracked purchases are recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TapjoyUnity {
	public class TJActionRequest { }

	public class TJPlacement {
		public static event Action<TJPlacement> OnRequestSuccess;
		public static event Action<TJPlacement, string> OnRequestFailure;
		public static event Action<TJPlacement, TJActionRequest, string, int> OnRewardRequest;
		public static event Action<TJPlacement> OnContentReady;
		public static event Action<TJPlacement> OnContentShow;
		public static event Action<TJPlacement> OnContentDismiss;

		public string name { get; private set; }

		public static TJPlacement CreatePlacement(string pName) {
			return new TJPlacement { name = pName };
		}

		public void RequestContent() {
			if (OnRequestSuccess != null) OnRequestSuccess(this);
			if (OnContentReady != null) OnContentReady(this);
		}

		public void ShowContent() {
			Debug.Log("Tapjoy: " + name + " shown");
			if (OnContentShow != null) OnContentShow(this);
			Debug.Log("Tapjoy: " + name + " dismissed");
			if (OnContentDismiss != null) OnContentDismiss(this);
		}
	}

	public static class Tapjoy {
		public static event Action<string, int> OnGetCurrencyBalanceResponse;
		public static event Action<string> OnGetCurrencyBalanceResponseFailure;
		public static event Action<string, int> OnSpendCurrencyResponse;
		public static event Action<string> OnSpendCurrencyResponseFailure;
		public static readonly List<string> records = new List<string>();

		public static void GetCurrencyBalance() {
			if (OnGetCurrencyBalanceResponse != null) OnGetCurrencyBalanceResponse("Gemma", 0);
		}

		/// <summary>The balance is 0, so a spend is refused.</summary>
		public static void SpendCurrency(int pAmount) {
			records.Add("spend " + pAmount);
			if (OnSpendCurrencyResponseFailure != null) OnSpendCurrencyResponseFailure("Balance too low");
		}

		public static void TrackPurchase(string pProductId, string pCurrency, double pPrice, string pCampaign) {
			records.Add("purchase " + pProductId + " " + pPrice + " " + pCurrency);
		}
	}
}
