/*
 * Tests that drive the summon and equipment screens the way a player would, then check the party,
 * storage, UI objects and item effects. A summon is started with setupSummon and advanced with
 * Program.Wait, can be ended early with OnPointerUp, and is closed with Reset. Equipping goes
 * through CreoItemSetup: an inventory button selects an item, and SwitchItemSelcted moves it into
 * a slot of the lead creo.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SummonAndItemTests {
	/// <summary>
	/// Each access searches the engine loop again, so no instance is held between tests.
	/// </summary>
	private static CreoSummon Summon {
		get { return (CreoSummon)EngineLoop.Find(typeof(CreoSummon)); }
	}

	[Fact]
	public void SummonedCreoJoinsTheFirstFreePartySlot() {
		GameTestHelper.Start();
		Summon.setupSummon(false, false);
		Assert.True(EngineLoop.Find("SummonPanel").activeSelf);
		Assert.False(EngineLoop.Find("MoveManager").activeSelf);
		// Twenty seconds lets the summon play to its end without a tap.
		Program.Wait(20f);
		// The lead fills slot 0, so slot 1 is the first free one.
		Creo summoned = PartyManager.GetInstance().partyCreo[1];
		Assert.NotNull(summoned);
		Assert.Equal(string.Format(I2.Loc.ScriptLocalization.Get("General/SummonComplete"), summoned.name), GameTestHelper.Text("DescriptiveText"));
		Assert.True(EngineLoop.Find("SummonButton").activeSelf);
		Assert.Same(summoned, PartyManager.GetInstance().creoPartyObjects[1].GetComponent<CreoManager>().GetCreo());
		Assert.Equal("x" + summoned.rank, GameTestHelper.Text("RankText"));

		Summon.Reset();
		Assert.False(EngineLoop.Find("SummonPanel").activeSelf);
		Assert.True(EngineLoop.Find("MoveManager").activeSelf);
	}

	[Fact]
	public void TapEndsTheSummonEarlyAndAFullPartySendsItToStorage() {
		GameTestHelper.Start();
		// Slots 1 to 4 are filled beside the lead, leaving no free slot, so the summoned creo is
		// expected in storage.
		for (int i = 1; i < 5; i++) {
			PartyManager.GetInstance().partyCreo[i] = new Creo(ECreo_ID.PEBBLEMITE, 1, EAltColor.NONE, true);
		}
		Summon.setupSummon(true, false);
		Program.Wait(1.5f);
		// After the tap, 1.1 more seconds is enough for the summon to finish.
		Summon.OnPointerUp(null);
		Program.Wait(1.1f);
		Assert.True(EngineLoop.Find("SummonButton").activeSelf);
		ExportCreo stored = StorageGlobalManager.GetInstance().getStorageCreo().Single();
		// This run passed true as the first argument, and the stored creo is expected to have the
		// ALT color.
		Assert.Equal(EAltColor.ALT, stored.color);
		Assert.NotNull(EngineLoop.Find("StorageThumbnail0").GetComponent<Image>().sprite);

		// A tap just before the last loop's event ends the summon once: the badges move up once.
		Summon.Reset();
		Summon.setupSummon(false, false);
		Program.Wait(15.5f);
		Summon.OnPointerUp(null);
		Program.Wait(3f);
		Assert.Equal(60f, EngineLoop.Find("RankHolder").transform.position.y);
		// The second summon also finds the party full, so storage holds two creos.
		Assert.Equal(2, StorageGlobalManager.GetInstance().getStorageCreo().Count);
	}

	[Fact]
	public void EquippingMovesAnItemBetweenInventoryAndSlot() {
		GameTestHelper.Start();
		InventoryManager inventory = InventoryManager.GetInstance();
		inventory.addItemToInventory(EItem_ID.BAT, 1);
		inventory.addItemToInventory(EItem_ID.PAPER_HAT, 1);
		inventory.addItemToInventory(EItem_ID.LINK, 2);
		CreoItemSetup setup = (CreoItemSetup)EngineLoop.Find(typeof(CreoItemSetup));
		Creo lead = GameTestHelper.Lead;
		setup.SetupItemsPanel(lead);
		Transform panel = EngineLoop.Find("InventoryItemPanel").transform;
		// Three item kinds were added, but the panel is expected to list two entries.
		Assert.Equal(2, panel.childCount);

		panel.GetChild(0).GetComponent<Button>().onClick.Invoke();
		Assert.Equal("BAT", GameTestHelper.Text("ItemName"));
		Assert.True(EngineLoop.Find("SelectedItem0").GetComponent<Button>().interactable);
		// Equips the selected item into slot 0 and takes it out of the inventory.
		setup.SwitchItemSelcted(0);
		Assert.Equal(EItem_ID.BAT, lead.items[0]);
		Assert.DoesNotContain(inventory.inventory, item => item.id == EItem_ID.BAT);
		// +10 crit chance reads as a multiplier of 1 + 10/100 = 1.1.
		Assert.Equal(1.1f, lead.GetItemEffect(EItem_Effects.CRIT_CHANCE), 4);
		Assert.Equal("+10 CRIT_CHANCE", GameTestHelper.Text("Effect1A"));
		Assert.Equal(1, panel.childCount);

		// Putting the hat in the same slot sends the bat back.
		panel.GetChild(0).GetComponent<Button>().onClick.Invoke();
		setup.SwitchItemSelcted(0);
		Assert.Equal(EItem_ID.PAPER_HAT, lead.items[0]);
		Assert.Contains(inventory.inventory, item => item.id == EItem_ID.BAT && item.quantity == 1);
		// Once the bat is unequipped, the crit chance multiplier returns to 1.
		Assert.Equal(1f, lead.GetItemEffect(EItem_Effects.CRIT_CHANCE));
		Assert.Equal(1.25f, lead.GetItemEffect(EItem_Effects.EXP_CUBE), 4);
		Assert.Equal(2, inventory.inventory.Single(item => item.id == EItem_ID.LINK).quantity);
	}
}
