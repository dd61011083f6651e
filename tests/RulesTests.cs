/*
 * Checks the game's lookups and formulas: number formatting, the creo string codec, the item,
 * location, NPC and rarity tables, stage-zero loot and resource naming. All but the last test call
 * static helpers with no scene. The last calls GameTestHelper.Start and then walks every item id
 * and every move, skill, boon, condition and store entry, checking that each has data and a
 * non-empty description.
 */
using System.Linq;
using Xunit;

/// <summary>
/// The lookups and formulas that run without the engine.
/// </summary>
public class RulesTests {
	[Fact]
	public void FormatNumberShowsSmallAmountsRoundedAndLargeOnesWithASuffix() {
		// Below a thousand the value is rounded to two decimals, so 999.456 gives 999.46. Larger
		// values are scaled to a suffix, and the examples keep three significant digits: 45600 is
		// 45.6 K, 456000 is 456 K and 4560000 is 4.56 M.
		Assert.Equal("999.46", FormatNumberUtil.Format(999.456f));
		Assert.Equal("45.6 K", FormatNumberUtil.Format(45600f));
		Assert.Equal("456 K", FormatNumberUtil.Format(456000f));
		Assert.Equal("4.56 M", FormatNumberUtil.Format(4560000f));
	}

	[Fact]
	public void SerializedCreoReadsBackAndNullStaysNull() {
		// The code is a run of prefix_value pairs, each ended by a semicolon: k key, i id, n name,
		// l level, r rank, c color. Here i_2 reads as the id enum's third value.
		ExportCreo creo = CreoSerializer.toCreo("k_ABCDEFGHIJKL;i_2;n_Rocky;l_7;r_3;c_ALT;ly_0;p_0;");
		Assert.Equal(ECreo_ID_Helper.GetValues()[2], creo.id);
		Assert.Equal("ABCDEFGHIJKL", creo.key);
		Assert.Equal("Rocky", creo.getName());
		Assert.Equal(7, creo.level);
		Assert.Equal(3, creo.rank);
		Assert.Equal(EAltColor.ALT, creo.color);
		Assert.Null(CreoSerializer.toCreo(null));
	}

	[Fact]
	public void ItemTypesFollowTheirGroups() {
		// An item's type comes from its id, and GeneralItem reports the same type as the helper.
		Assert.Equal(EItem_Type.EQUIPABLE, new GeneralItem(EItem_ID.THE_HEART_OF_THE_MOUNTAIN).GetItemType());
		Assert.Equal(EItem_Type.KEY, EItem_ID_Helper.GetItemType(EItem_ID.ANCIENT_CUBE));
		Assert.Equal(EItem_Type.GENERAL, EItem_ID_Helper.GetItemType(EItem_ID.FIRE_GEMMA));
		Assert.Equal(1, EItem_ID_Helper.GetTypeCount(EItem_Type.KEY));
		Assert.Equal(12, EItem_ID_Helper.GetTypeCount(EItem_Type.LINK));
	}

	[Fact]
	public void LocationsMapToTheirTerrainMusicAndIcon() {
		Assert.Equal(20, ELocation_Helper.GetNormalStageCount());
		Assert.Equal(7, ELocation_Helper.GetChallengeStageCount());
		Assert.Equal(6, ELocation_Helper.GetDungeonStageCount());
		Assert.Equal(ELocation_Type.SH_TILE, ELocation_Helper.GetLocationType(ELocation.SHADOWHIVE_1));
		Assert.Equal(ELocation_Type.TILE, ELocation_Helper.GetLocationType((ELocation)ELocation_Helper.GetFirstDungeonStageIndex()));
		Assert.Equal("mantale", ELocation_Type_Helper.GetMusicTag(ELocation_Type.VOLCANO));
		Assert.Equal("Forrest", ELocation_Type_Helper.GetStageIcon(ELocation_Type.FOREST));
	}

	[Fact]
	public void NpcStatBoostGoesByTier() {
		Assert.Equal(1f, ENPC_Type_Helper.StatBoost(ENPC_Type.NONE));
		Assert.Equal(1.5f, ENPC_Type_Helper.StatBoost(ENPC_Type.FARMER));
		Assert.Equal(2f, ENPC_Type_Helper.StatBoost(ENPC_Type.DEAN));
		Assert.Equal(5f, ENPC_Type_Helper.StatBoost(ENPC_Type.REINA));
		Assert.Equal(7f, ENPC_Type_Helper.StatBoost(ENPC_Type.SHADOWHIVE_DRONE));
		Assert.Equal(10f, ENPC_Type_Helper.StatBoost(ENPC_Type.TIAS));
	}

	[Fact]
	public void RarityEnablesOneMoreMoveEachStep() {
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, new[] { ERarity.COMMON, ERarity.UNCOMMON, ERarity.RARE, ERarity.ASCENDENT, ERarity.PRIME }.Select(ERarityHelper.GetEnabledMoves));
	}

	[Fact]
	public void LootAtStageZeroComesOnlyFromTheFixedWeights() {
		EItem_ID[] fixedItems = { EItem_ID.LINK, EItem_ID.PHOENIX_DROP, EItem_ID.ATACAR_DROP, EItem_ID.NIMAH_DROP, EItem_ID.SHEFFA_DROP,
			EItem_ID.MINOR_FOCUS_POTION, EItem_ID.TAP_MODULE, EItem_ID.TATTERED_TOME, EItem_ID.CANNON };
		// Any single draw outside the list fails the test, so five hundred draws make an unlisted
		// drop very unlikely to go unseen.
		for (int i = 0; i < 500; i++) {
			Assert.Contains(GameEqUtil.LootDropItem(0), fixedItems);
		}
	}

	[Fact]
	public void TextsAndIconsAreNamedAfterTheirIds() {
		// Keys and paths are built from the id's name. The skill text key uses a title-cased name
		// with a space, while icons use the upper-case enum name, with ABILITY_ in front for
		// skills.
		Assert.Equal("Skill_Descriptions/Skill_Master Evoker", new Skill(EPlayer_Skills.MASTER_EVOKER).GetI2Key());
		Assert.Equal("Icons/ABILITY_BULLSEYE", new Skill(EPlayer_Skills.BULLSEYE).GetIcon().name);
		Assert.Equal("Icons/BITE", new Move(EMove_ID.BITE).GetIcon().name);
		Assert.Equal("Icons/CREO_SUMMON_ALT", EStore_Items_Helper.GetSprite(EStore_Items.ALT_CREO_SUMMON).name);
		Assert.Equal("Icons/BADGE_PRIME", ERarityHelper.GetIcon(ERarity.PRIME).name);
		// An empty custom name falls back to the species name.
		Assert.Equal("Emberkit", new ExportCreo { id = ECreo_ID.EMBERKIT, customName = "" }.getName());
	}

	[Fact]
	public void EveryItemHasItsDataAndEveryDescriptionItsText() {
		// The data tables read below belong to GameManager, so the game is started first.
		GameTestHelper.Start();
		foreach (EItem_ID id in EItem_ID_Helper.GetValues()) {
			GeneralItem item = new GeneralItem(id);
			Assert.Equal(EItem_ID_Helper.GetItemType(id), item.GetData().itemType);
			Assert.NotEmpty(item.description);
			Assert.NotEmpty(EItem_ID_Helper.GetDescription(id));
		}
		// Link effects must parse as integers and equipable effects as effect names; a parse that
		// throws inside Assert.All fails the test.
		Assert.All(GameManager.GetInstance().itemData.Values.Where(d => d.itemType == EItem_Type.LINK), d => int.Parse(d.effect[0]));
		Assert.All(GameManager.GetInstance().itemData.Values.Where(d => d.itemType == EItem_Type.EQUIPABLE), d => EItem_Effects_Helper.ValueOf(d.effect[0]));
		Assert.All(System.Enum.GetValues<EStore_Items>(), id => Assert.NotEmpty(new ShopItem(id).description));
		Assert.All(GameManager.GetInstance().moveData.Keys, id => Assert.NotEmpty(new Move(id).GetDescription()));
		Assert.All(GameManager.GetInstance().skillData.Keys, id => Assert.NotEmpty(new Skill(id).GetDescription()));
		Assert.All(System.Enum.GetValues<EBoons>(), id => Assert.NotEmpty(new Boon(id).GetDescription()));
		Assert.All(System.Enum.GetValues<EConditions>(), id => Assert.NotEmpty(new Condition(id).GetDescription()));
		Assert.NotEmpty(new Effect(EEffects.NONE).GetDescription());
	}
}
