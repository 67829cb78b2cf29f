/*
 * Checks the inventory scripts through Knight(), which resets the engine loop and builds a knight
 * whose InvDatabase holds Sword, Shield and Axe and whose Hand and Arm children are attachment
 * points for the weapon and shield slots. Each test then runs frames with EngineLoop.RunFrame or
 * clicks through Host.Program.Run, and reads back InvEquipment, the slot widgets or the cloned
 * models.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>L1: the NGUI inventory example (EquipItems, EquipRandomItem, the item slots, InvAttachmentPoint).</summary>
    public class InventoryTests
    {
        /// <summary>A knight with an item database (0 Sword, 1 Shield, 2 Axe) and a point for each slot.</summary>
        private static GameObject Knight()
        {
            EngineLoop.Reset();
            // heldItem is static, so an item still held from another test's click would otherwise
            // reach this one.
            UIItemSlot.heldItem = null;
            GameObject knight = new GameObject("Knight");
            InvDatabase db = knight.AddComponent<InvDatabase>();
            db.items = new List<InvBaseItem>
            {
                Item("Sword", InvBaseItem.Slot.Weapon, 3, 5),
                Item("Shield", InvBaseItem.Slot.Shield, 1, 1),
                Item("Axe", InvBaseItem.Slot.Weapon, 1, 1),
            };
            Host.Builder.Child<InvAttachmentPoint>("Hand", knight).slot = InvBaseItem.Slot.Weapon;
            Host.Builder.Child<InvAttachmentPoint>("Arm", knight).slot = InvBaseItem.Slot.Shield;
            return knight;
        }

        private static InvBaseItem Item(string name, InvBaseItem.Slot slot, int minLevel, int maxLevel)
        {
            return new InvBaseItem
            {
                name = name, slot = slot, minItemLevel = minLevel, maxItemLevel = maxLevel,
                iconName = "icon_" + name, attachment = Host.Builder.Prefab(name + "Model"),
            };
        }

        private static InvGameItem Owned(int id)
        {
            return new InvGameItem(id, InvDatabase.FindByID(id)) { quality = InvGameItem.Quality.Fine };
        }

        [Fact]
        public void EquipItemsEquipsItsIdsWithQualityAndLevelAtStartThenRemovesItself()
        {
            GameObject knight = Knight();
            // Id 9 matches none of the three items, yet Sword and Shield are still expected, so an
            // unknown id is passed over.
            knight.AddComponent<EquipItems>().itemIDs = new[] { 0, 1, 9 };
            EngineLoop.RunFrame();

            InvEquipment eq = knight.GetComponent<InvEquipment>();
            Assert.Equal("Sword", eq.GetItem(InvBaseItem.Slot.Weapon).baseItem.name);
            // Sword was made with item levels 3 to 5, so any level in that range passes.
            Assert.InRange(eq.GetItem(InvBaseItem.Slot.Weapon).itemLevel, 3, 5);
            Assert.Equal("Shield", eq.GetItem(InvBaseItem.Slot.Shield).baseItem.name);
            Assert.Null(knight.GetComponent<EquipItems>());
        }

        [Fact]
        public void EquipRandomItemEquipsAnItemOfTheFirstDatabaseOnClick()
        {
            GameObject knight = Knight();
            InvEquipment eq = knight.AddComponent<InvEquipment>();
            Host.Builder.Child<EquipRandomItem>("Random", null).equipment = eq;
            Host.Program.Run("click Random", TextWriter.Null);

            // The random pick may be a weapon or a shield, so whichever slot is filled is read.
            InvGameItem item = eq.GetItem(InvBaseItem.Slot.Weapon) ?? eq.GetItem(InvBaseItem.Slot.Shield);
            // This checks for the same instance, not an equal copy: the base item must be the
            // first database's entry at the item's own id.
            Assert.Same(InvDatabase.list[0].items[item.baseItemID], item.baseItem);
        }

        [Fact]
        public void SlotsShowTheirItemAndSwapItWithTheHeldItemOnClick()
        {
            GameObject knight = Knight();
            InvEquipment eq = knight.AddComponent<InvEquipment>();
            UIEquipmentSlot hand = Host.Builder.Child<UIEquipmentSlot>("HandSlot", null);
            hand.slot = InvBaseItem.Slot.Weapon;
            Host.Builder.Fill(hand);
            UIStorageSlot cell = Host.Builder.Fill(Host.Builder.Child<UIStorageSlot>("BagCell", null));
            eq.Equip(Owned(0));
            EngineLoop.RunFrame();
            // Owned gives Fine quality, so the label reads quality and name.
            Assert.Equal("sprite icon_Sword, label \"Fine Sword\"", Host.ScreenPrinter.Describe(hand.icon.gameObject) + ", " + Host.ScreenPrinter.Describe(hand.label.gameObject));

            // Clicking the filled hand slot moves the sword into the held item and empties both
            // the slot and its icon. Clicking the empty bag cell then drops it into storage index
            // 0 and clears the held item.
            Host.Program.Run("click HandSlot", TextWriter.Null);
            Assert.Null(eq.GetItem(InvBaseItem.Slot.Weapon));
            Assert.False(hand.icon.enabled);
            Host.Program.Run("click BagCell", TextWriter.Null);
            Assert.Equal("Fine Sword", cell.storage.GetItem(0).name);
            Assert.Equal("icon_Sword", cell.icon.spriteName);
            Assert.Null(UIItemSlot.heldItem);
        }

        [Fact]
        public void AttachmentPointShowsTheWornItemsPrefabAndReplacesIt()
        {
            GameObject knight = Knight();
            InvEquipment eq = knight.AddComponent<InvEquipment>();
            Transform hand = knight.transform.Find("Hand");
            eq.Equip(Owned(0));
            EngineLoop.RunFrame();
            Assert.Equal("SwordModel(Clone)", hand.GetChild(0).name);
            Assert.Equal(Vector3.zero, hand.GetChild(0).localPosition);

            // Equip returns the item it displaced. A single child after the next frame shows the
            // sword model was removed, not left beside the axe.
            Assert.Equal("Sword", eq.Equip(Owned(2)).baseItem.name);
            EngineLoop.RunFrame();
            Assert.Equal(1, hand.childCount);
            Assert.Equal("AxeModel(Clone)", hand.GetChild(0).name);
        }
    }
}
