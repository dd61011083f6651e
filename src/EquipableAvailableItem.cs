using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button of the item panel for one equipable item.
/// </summary>
public class EquipableAvailableItem : MonoBehaviour {
	public Image thumbnail;

	/// <summary>
	/// Shows the item; pressed, it selects the item on the item screen it sits in.
	/// </summary>
	public void setItemButton(GeneralItem pItem) {
		thumbnail.sprite = pItem.GetThumbnail();
		Button button = GetComponent<Button>();
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(() => GetComponentInParent<CreoItemSetup>().EquipableItemSelected(pItem, gameObject));
	}
}
