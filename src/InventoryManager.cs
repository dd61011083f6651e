using System.Collections.Generic;

/// <summary>
/// The player's items, one stack per item id.
/// </summary>
public class InventoryManager {
	private static InventoryManager instance;

	public List<GeneralItem> inventory { get; set; } = new List<GeneralItem>();

	public static InventoryManager GetInstance() {
		if (instance == null) {
			instance = new InventoryManager();
		}
		return instance;
	}

	/// <summary>
	/// True while the inventory holds an ancient cube.
	/// </summary>
	public bool ancientCube {
		get { return inventory.Exists(item => item.id == EItem_ID.ANCIENT_CUBE); }
	}

	public void addItemToInventory(EItem_ID pItem, int pAmount) {
		GeneralItem stack = inventory.Find(item => item.id == pItem);
		if (stack == null) {
			stack = new GeneralItem(pItem);
			inventory.Add(stack);
		}
		stack.quantity += pAmount;
	}

	/// <summary>
	/// Takes one off the item's stack; an empty stack leaves the inventory.
	/// </summary>
	public void removeItemFromInventory(GeneralItem pItem) {
		GeneralItem stack = inventory.Find(item => item.id == pItem.id);
		if (stack == null) {
			return;
		}
		stack.quantity--;
		if (stack.quantity <= 0) {
			inventory.Remove(stack);
		}
	}
}
