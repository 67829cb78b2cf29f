// Stand-in for NGUI's inventory example (NGUI library, Examples/InventorySystem): UIItemSlot (a slot on screen
// that shows an item and swaps it with the item held on the pointer when clicked) and UIItemStorage (a numbered
// list of stored items, such as a backpack).
using System.Collections.Generic;
using UnityEngine;

public abstract class UIItemSlot : MonoBehaviour
{
    /// <summary>Shows the icon of the item's kind; hidden while the slot is empty.</summary>
    public UISprite icon;
    /// <summary>Shows the item's name; empty while the slot is empty.</summary>
    public UILabel label;

    /// <summary>The item on the pointer: a click on a slot puts it there and picks up what the slot held.</summary>
    public static InvGameItem heldItem;

    /// <summary>The item this slot shows.</summary>
    protected abstract InvGameItem observedItem { get; }

    /// <summary>Puts the item (or nothing) in the slot; returns what the slot held, or the item if it was refused.</summary>
    protected abstract InvGameItem Replace(InvGameItem item);

    private void OnClick()
    {
        heldItem = Replace(heldItem);
        UpdateView();
    }

    private void Update()
    {
        UpdateView();
    }

    private void UpdateView()
    {
        InvGameItem item = observedItem;
        InvBaseItem kind = item != null ? item.baseItem : null;
        if (icon != null)
        {
            icon.enabled = kind != null;
            icon.spriteName = kind != null ? kind.iconName : null;
        }
        if (label != null) label.text = kind != null ? item.name : "";
    }
}

public class UIItemStorage : MonoBehaviour
{
    /// <summary>How many cells the storage has.</summary>
    public int maxItemCount = 8;

    [SerializeField]
    private List<InvGameItem> mItems = new List<InvGameItem>();

    /// <summary>The cells, maxItemCount of them; an empty cell holds null.</summary>
    public List<InvGameItem> items
    {
        get
        {
            while (mItems.Count < maxItemCount) mItems.Add(null);
            return mItems;
        }
    }

    public InvGameItem GetItem(int slot)
    {
        return slot >= 0 && slot < items.Count ? items[slot] : null;
    }

    /// <summary>Stores the item (or nothing) in the cell and returns what was there; outside the cells the item is handed back.</summary>
    public InvGameItem Replace(int slot, InvGameItem item)
    {
        if (slot < 0 || slot >= items.Count) return item;
        InvGameItem previous = items[slot];
        items[slot] = item;
        return previous;
    }
}
