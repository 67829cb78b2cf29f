// The start (host): more of the Menu scene's popup prefabs (see MenuPopups), as the scene's PopupController held
// them: the Collection popup, with a slot per collection and a person slot per person of it, and the Credits popup
// that Options opens; and the shop's package list, which the scene held copied from the IAPPackageStats table.
using System.Collections.Generic;
using GamePopup;
using GoogleFu;
using UnityEngine;

namespace Host
{
    public static class MenuExtraPopups
    {
        /// <summary>The slots the Collection popup's prefab lays out: collections, and people in one.</summary>
        public const int CollectionSlots = 3;
        public const int PeopleSlots = 3;

        /// <summary>Adds these popups to the controller's prefabs.</summary>
        public static void AddTo(PopupController popups)
        {
            List<BasicPopup> list = new List<BasicPopup>(popups.popupPrefabs);
            list.Add(Collection());
            list.Add(Credits());
            popups.popupPrefabs = list.ToArray();
        }

        /// <summary>The rows of the scene's IAPPackageStats table (under GameManager), in its order.</summary>
        public static IAPPackageStatsRow[] ShopPackages()
        {
            IAPPackageStats table = GameObject.Find("IAPPackageStats").GetComponent<IAPPackageStats>();
            table.Import();
            return table.Rows.ToArray();
        }

        private static BasicPopup Collection()
        {
            CollectionPopup popup = MenuPopups.Popup<CollectionPopup>("CollectionPopup", "COLLECTION_TITLE");
            GameObject go = popup.gameObject;
            popup.unknownSpName = "UI_People_Unknown";
            popup.slots = new CollectionPopup.CollectionSlot[CollectionSlots];
            for (int i = 0; i < popup.slots.Length; i++)
            {
                CollectionPopup.CollectionSlot slot = new CollectionPopup.CollectionSlot();
                slot.root = MenuScene.Sprite("Collection" + (i + 1), go, "UI_Collection_BG").gameObject;
                slot.sp_people = new UISprite[PeopleSlots];
                slot.lb_people = new UILabel[PeopleSlots];
                for (int p = 0; p < PeopleSlots; p++)
                {
                    slot.sp_people[p] = MenuScene.Sprite("ppl" + (p + 1), slot.root, popup.unknownSpName);
                    slot.lb_people[p] = MenuScene.Label("lb_name", slot.sp_people[p].gameObject, "");
                }
                slot.lb_reward = MenuScene.Label("lb_reward", slot.root, "");
                slot.sp_currency = MenuScene.Sprite("sp_currency", slot.root, "UI_Coins");
                slot.btn_claim = MenuScene.Button<UIButton>("CollectionClaim" + (i + 1), slot.root, "UI_Btn_Claim");
                MenuScene.Text("label", slot.btn_claim.gameObject, "CLAIM");
                slot.sp_got = MenuScene.Sprite("sp_got", slot.root, "UI_Check");
                slot.sp_got.enabled = false;
                popup.slots[i] = slot;
            }
            MenuPopups.Close(popup, "CollectionClose");
            return popup;
        }

        private static BasicPopup Credits()
        {
            CreditsPopup popup = MenuPopups.Popup<CreditsPopup>("CreditsPopup", "OPTION_CREDITS");
            popup.lb_credits = MenuScene.Label("lb_credits", popup.gameObject, "");
            MenuPopups.Close(popup, "CreditsClose");
            return popup;
        }
    }
}
