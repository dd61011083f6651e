using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The daily-reward screen: one image per day of the reward catalog, the days checked in marked.
/// </summary>
public class DailyRewardManager : MonoBehaviour {
	private static DailyRewardManager instance = null;

	public Image[] dayImages;
	public GameObject[] claimedMarks;

	public void Awake() {
		instance = this;
	}

	public static void UpdateRewardImages() {
		var catalog = PlayFabManager.GetInstance().rewardCatalog;
		for (int i = 0; i < instance.dayImages.Length; i++) {
			instance.dayImages[i].sprite = (catalog != null && i < catalog.Count) ? AssetManager.GetInstance().GetIcon(catalog[i].ItemId) : null;
		}
	}

	public static void UpdateDailyRewards() {
		PlayFabManager.GetInstance().DailyRewardCount((int pDays) => {
			for (int i = 0; i < instance.claimedMarks.Length; i++) {
				instance.claimedMarks[i].SetActive(i < pDays);
			}
		});
	}
}
