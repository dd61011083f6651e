/*
 * Builds the equip screen for one creature: its portrait, its equipped item slots with their
 * effect texts, and a button for each equipable item in the inventory. SetupItemsPanel must run
 * first because it stores the creature in ThisCreo, which every other method reads.
 * EquipableItemSelected records a pending item and its button, then enables the slot buttons.
 * SwitchItemSelcted puts that pending item into the chosen slot and returns any item that was
 * there to the inventory. It then removes the pending item from the inventory, refreshes the slot
 * display and recomputes item bonuses across the party.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using System.Collections.Generic;

public class CreoItemSetup : MonoBehaviour {
    //Creo and item images
    public Image        CreoImage;
    /// <summary>
    /// One image per equipped slot, indexed like ThisCreo.items, so the creature needs at least as
    /// many item entries as there are images here.
    /// </summary>
    public Image[]      SelectedItems;

    //Item Descriptions
    public Text[] Effects1;
    /// <summary>
    /// Effects1 holds the two effect lines for slot 0, and Effects2 the two lines used for any slot
    /// index above 0.
    /// </summary>
    public Text[] Effects2;
    public Text         ItemName;
    public Text         ItemDescription;

    //Equipable item holder
    public GameObject   InventoryItem;
    public Transform    InventoryItemPanel;

    //Properties
    private GeneralItem selectedItem;
    /// <summary>
    /// Button of the pending item, destroyed once that item is equipped.
    /// </summary>
    private GameObject selectedItemGameObject;
    private Creo ThisCreo;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //Setups the item panel with required data
    public void SetupItemsPanel(Creo creo)
    {
        ThisCreo = creo;
        // The first animation frame serves as the portrait.
        CreoImage.sprite = creo.GetFrames()[0];
        UpdateCreoItemImages();

        //Gets the current inventory
        List<GeneralItem> inventory = InventoryManager.GetInstance().inventory;
        //Cleans up the inventory panel
        foreach(Transform child in InventoryItemPanel)
        {
            // Unity defers Destroy until the end of the frame, so removing children while
            // iterating the panel does not disturb the loop.
            Destroy(child.gameObject);
        }

        //Adds the available items to the Item Panel
        foreach (GeneralItem item in inventory)
        {
            // Only EQUIPABLE items get a button; other inventory entries are skipped.
            if (EItem_ID_Helper.GetItemType(item.id) == EItem_Type.EQUIPABLE)
            {
                addItemToEquipableItems(item);
            }
        }
    }

    public void EquipableItemSelected(GeneralItem item, GameObject itemObject)
    {
        ItemName.text = item.id.ToString();
        ItemName.transform.gameObject.SetActive(true);
        // The Localize term and the displayed text are both set, so the text shows the current
        // translation right away.
        ItemDescription.GetComponent<Localize>().Term = "Item_Descriptions/"+item.id.ToString();
        ItemDescription.text = LocalizationManager.GetTermTranslation("Item_Descriptions/" + item.id.ToString());
        selectedItem = item;
        selectedItemGameObject = itemObject;
        // Every slot is made clickable and outlined, so the player chooses which slot receives the
        // pending item.
        for (int i=0;i<SelectedItems.Length; i++)
        {
            SelectedItems[i].GetComponent<Button>().interactable = true;
            SelectedItems[i].GetComponentInParent<Outline>().enabled = true;
        }
    }

    public void SwitchItemSelcted(int itemHolder )
    {
        //Return item to inventory
        if (ThisCreo.items[itemHolder] != EItem_ID.NONE)
        {
            InventoryManager.GetInstance().addItemToInventory(ThisCreo.items[itemHolder],1);
            addItemToEquipableItems(new GeneralItem(ThisCreo.items[itemHolder]));
        }
        



        //Setup the item panel...
        ThisCreo.items[itemHolder] = EItem_ID_Helper.ValueOf(selectedItem.id.ToString());

        // The slots are locked again until another item is selected.
        for (int i = 0; i < SelectedItems.Length; i++)
        {
            SelectedItems[i].GetComponent<Button>().interactable = false;
            SelectedItems[i].GetComponentInParent<Outline>().enabled = false;
        }

        //Remove the item from the inventory item...
        InventoryManager.GetInstance().removeItemFromInventory(selectedItem);
        // The equipped item's button leaves the panel along with its inventory entry.
        Destroy(selectedItemGameObject);
        UpdateCreoItemImages();
        ItemName.text = string.Empty;
        ItemDescription.text = string.Empty;
        // Bonuses are recomputed for the whole party, then the storage level list is refreshed.
        updateCreoItems();
        StorageGlobalManager.GetInstance().updateCreoLevelList();
    }
    
    private void UpdateCreoItemImages()
    {
        for (int i = 0; i < SelectedItems.Length; i++)
        {
            SelectedItems[i].sprite = EItem_ID_Helper.GetSprite(ThisCreo.items[i]);
            // This lookup also runs for empty slots, with the key EItem_ID.NONE.
            ItemData item = GameManager.GetInstance().itemData[ThisCreo.items[i]];

            if (i == 0)
            {
                Effects1[0].gameObject.SetActive(true);
                Effects1[1].gameObject.SetActive(true);

                // An effect line is hidden when its effect string equals the name of
                // EItem_Effects.NONE.
                if (item.effect[0].Equals(EItem_Effects.NONE.ToString()))
                {
                    Effects1[0].gameObject.SetActive(false);
                }
                if (item.effect[1].Equals(EItem_Effects.NONE.ToString()))
                {
                    Effects1[1].gameObject.SetActive(false);
                }

                // Zero or positive amounts are shown in green and negative ones in red.
                Effects1[0].color = (item.amount[0] >= 0) ? new Color32(0, 255, 55, 255) : new Color32(255, 0, 0, 255);
                Effects1[1].color = (item.amount[1] >= 0) ? new Color32(0, 255, 55, 255) : new Color32(255, 0, 0, 255);

                // Only positive amounts get a "+": an amount of 5 gives "+5 " then the effect,
                // while -3 gives "-3 " from the number's own sign.
                Effects1[0].text = (item.amount[0] > 0) ? "+" + item.amount[0] + " " + item.effect[0] : string.Empty + item.amount[0] + " " + item.effect[0];
                Effects1[1].text = (item.amount[1] > 0) ? "+" + item.amount[1] + " " + item.effect[1] : string.Empty + item.amount[1] + " " + item.effect[1];
            }
            else
            {
                Effects2[0].gameObject.SetActive(true);
                Effects2[1].gameObject.SetActive(true);

                if (item.effect[0].Equals(EItem_Effects.NONE.ToString()))
                {
                    Effects2[0].gameObject.SetActive(false);
                }
                if (item.effect[1].Equals(EItem_Effects.NONE.ToString()))
                {
                    Effects2[1].gameObject.SetActive(false);
                }

                Effects2[0].color = (item.amount[0] >= 0) ? new Color32(0, 255, 55, 255) : new Color32(255, 0, 0, 255);
                Effects2[1].color = (item.amount[1] >= 0) ? new Color32(0, 255, 55, 255) : new Color32(255, 0, 0, 255);

                Effects2[0].text = (item.amount[0] > 0) ? "+" + item.amount[0] + " " + item.effect[0] : string.Empty + item.amount[0] + " " + item.effect[0];
                Effects2[1].text = (item.amount[1] > 0) ? "+" + item.amount[1] + " " + item.effect[1] : string.Empty + item.amount[1] + " " + item.effect[1];
            }
        }
    }

    private void addItemToEquipableItems(GeneralItem item)
    {
        GameObject g = Instantiate(InventoryItem);
        g.GetComponent<EquipableAvailableItem>().setItemButton(item);
        // Passing false keeps the prefab's local layout inside the panel instead of preserving its
        // world position.
        g.transform.SetParent(InventoryItemPanel,false);
    }

    private void updateCreoItems()
    {
        //Updates player's item bonus.... get number of item bonus...
        Creo[] creos = PartyManager.GetInstance().partyCreo;
        foreach (Creo creo in creos)
        {
            // Empty party slots are skipped.
            if (creo != null)
            {
                creo.UpdateItemBonus();
            }
        }
    }
}
