/*
 * Drives the game through Program's text commands. A command calls a manager method, "name = ..."
 * stores the result, $name passes a stored value back in, and press clicks a scene object by name,
 * with #n choosing among objects that share that name. Answer is used wherever an ERROR reply is
 * expected.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The host hands kept values, scene objects and button presses to the game, as a player's session does.
/// </summary>
public class HostTests {
	[Fact]
	public void HostKeepsValuesPassesObjectsAndPressesButtons() {
		GameTestHelper.Start();
		Program.Run("InventoryManager addItemToInventory BAT 1");
		Program.Run("InventoryManager addItemToInventory PAPER_HAT 1");
		Program.Run("InventoryManager addItemToInventory LINK 2");
		Program.Run("lead = PartyCreo0 GetCreo");
		Program.Run("CreoItemSetup SetupItemsPanel $lead");
		// Both presses answer ERROR at this point, before any item has been picked.
		Assert.StartsWith("ERROR", Program.Answer("press InventoryItem(Clone)#3"));
		Assert.StartsWith("ERROR", Program.Answer("press SelectedItem0"));
		Program.Run("press InventoryItem(Clone)#2");
		Program.Run("press SelectedItem0");
		Assert.Equal("[\"PAPER_HAT\",\"NONE\"]", Program.Run("$lead items"));
		// With the hat equipped the EXP_CUBE effect reads 1.25, and after the swap to the bat it
		// falls back to 1.
		Assert.Equal("1.25", Program.Run("PartyManager GetPartyItemEffects EXP_CUBE"));
		Program.Run("press InventoryItem(Clone)");
		Program.Run("press SelectedItem0");
		Assert.Equal("[\"BAT\",\"NONE\"]", Program.Run("$lead items"));
		Assert.Equal("1", Program.Run("PartyManager GetPartyItemEffects EXP_CUBE"));
		// The hat went back to the inventory and its panel.
		Assert.Contains(InventoryManager.GetInstance().inventory, item => item.id == EItem_ID.PAPER_HAT);
		Assert.Equal(1, EngineLoop.Find("InventoryItemPanel").transform.childCount);

		Program.Run("code = CreoSerializer serialize $lead");
		Program.Run("back = CreoSerializer toCreo $code");
		// These five fields must match after the creo goes through its serialized string and back.
		foreach (string field in new[] { "id", "key", "level", "rank", "color" }) {
			Assert.Equal(Program.Run("$lead " + field), Program.Run("$back " + field));
		}

		Program.Run("clip = SoundManager creoFaint");
		Program.Run("ES2 Save $clip summon.clip");
		Program.Run("loaded = ES2 Load<AudioClip> summon.clip");
		foreach (string field in new[] { "name", "channels", "frequency", "samples" }) {
			Assert.Equal(Program.Run("$clip " + field), Program.Run("$loaded " + field));
		}
		// An unknown $name and a press on ItemName both answer ERROR rather than a value.
		Assert.StartsWith("ERROR", Program.Answer("$missing level"));
		Assert.StartsWith("ERROR", Program.Answer("press ItemName"));
	}
}
