// Stand-in for NGUI's inventory example (NGUI library, Examples/InventorySystem): InvBaseItem (an item kind in a
// database), InvGameItem (an item owned, with quality and level), InvDatabase (the item kinds, found by ID) and
// InvEquipment (the items worn per slot, shown on the InvAttachmentPoint of each slot).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>An item kind: its name, the slot it is worn in, its level range, icon and the prefab shown when worn.</summary>
[Serializable]
public class InvBaseItem
{
    public enum Slot
    {
        None,
        Weapon,
        Shield,
        Head,
        Body,
        Feet,
    }

    public string name;
    public Slot slot = Slot.None;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
    public string iconName;
    /// <summary>The prefab that an InvAttachmentPoint of this item's slot shows while the item is worn.</summary>
    public GameObject attachment;
}

/// <summary>An item that someone owns: an item kind (by ID) with a quality and a level.</summary>
[Serializable]
public class InvGameItem
{
    /// <summary>Twelve grades, worst first.</summary>
    public enum Quality
    {
        Broken,
        Poor,
        Worn,
        Plain,
        Sturdy,
        Fine,
        Polished,
        Superior,
        Masterwork,
        Enchanted,
        Epic,
        Legendary,
    }

    [SerializeField]
    private int mBaseItemID;

    public Quality quality = Quality.Plain;
    public int itemLevel = 1;

    [NonSerialized]
    private InvBaseItem mBaseItem;

    public InvGameItem(int id, InvBaseItem bi)
    {
        mBaseItemID = id;
        mBaseItem = bi;
    }

    public int baseItemID
    {
        get { return mBaseItemID; }
    }

    /// <summary>The item kind; a copied item looks its kind up again by ID.</summary>
    public InvBaseItem baseItem
    {
        get
        {
            if (mBaseItem == null) mBaseItem = InvDatabase.FindByID(mBaseItemID);
            return mBaseItem;
        }
    }

    /// <summary>The quality, then the kind's name, e.g. "Fine Sword".</summary>
    public string name
    {
        get { return baseItem == null ? null : quality + " " + baseItem.name; }
    }
}

/// <summary>
/// A list of item kinds. The enabled databases are listed in the order they were enabled; an item's ID is its
/// place in their item lists taken one after another (the first database's items are 0, 1, 2...).
/// </summary>
public class InvDatabase : MonoBehaviour
{
    private static readonly List<InvDatabase> mList = new List<InvDatabase>();

    public List<InvBaseItem> items = new List<InvBaseItem>();

    public static List<InvDatabase> list
    {
        get { return mList; }
    }

    private void OnEnable()
    {
        mList.Add(this);
    }

    private void OnDisable()
    {
        mList.Remove(this);
    }

    /// <summary>The item kind of that ID, or null when no enabled database holds it.</summary>
    public static InvBaseItem FindByID(int id)
    {
        if (id < 0) return null;
        foreach (InvDatabase db in mList)
        {
            if (id < db.items.Count) return db.items[id];
            id -= db.items.Count;
        }
        return null;
    }
}

/// <summary>
/// The items a character wears, one per slot. A worn item's prefab is shown on every InvAttachmentPoint of its
/// slot under this object.
/// </summary>
public class InvEquipment : MonoBehaviour
{
    [SerializeField]
    private InvGameItem[] mItems = new InvGameItem[Enum.GetValues(typeof(InvBaseItem.Slot)).Length];

    /// <summary>Wears the item in its kind's slot; returns the item it replaced (or the item itself if it has no kind).</summary>
    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null || item.baseItem == null) return item;
        return Replace(item.baseItem.slot, item);
    }

    /// <summary>
    /// Puts the item (or nothing) in the slot and returns what was there. An item made for another slot, or with
    /// no kind, is not taken: it is handed back.
    /// </summary>
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        if (slot == InvBaseItem.Slot.None) return item;
        if (item != null && (item.baseItem == null || item.baseItem.slot != slot)) return item;
        InvGameItem previous = mItems[(int)slot];
        mItems[(int)slot] = item;
        foreach (InvAttachmentPoint point in GetComponentsInChildren<InvAttachmentPoint>(true))
        {
            if (point.slot == slot) point.Attach(item != null ? item.baseItem.attachment : null);
        }
        return previous;
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        return slot == InvBaseItem.Slot.None ? null : mItems[(int)slot];
    }
}
