using System.Collections.Generic;

/// <summary>
/// The player's currencies by code: EX experience, SC skill points, PG gems.
/// </summary>
public class CurrencyManager {
	private static CurrencyManager instance;

	private Dictionary<string, float> currencies = new Dictionary<string, float>();

	public static CurrencyManager GetInstance() {
		if (instance == null) {
			instance = new CurrencyManager();
		}
		return instance;
	}

	/// <summary>
	/// Experience and skill points come from the save data; gems are kept by the server.
	/// </summary>
	public static void LoadCurrency() {
		GameData data = SaveManager.GetInstance().GetData();
		GetInstance().currencies["EX"] = data.currencyEXP;
		GetInstance().currencies["SC"] = data.currencySkillPts;
	}

	public float GetCurrency(string pCode) {
		float amount;
		return currencies.TryGetValue(pCode, out amount) ? amount : 0f;
	}

	public void AddCurrency(string pCode, float pAmount) {
		currencies[pCode] = GetCurrency(pCode) + pAmount;
	}
}
