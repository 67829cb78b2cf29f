// The start (host): the Menu scene's popup prefabs, as the scene's PopupController held them in popupPrefabs: one
// per popup class, each a panel with its widgets and a close button named after the popup (e.g. OptionClose),
// so that a user can tell the buttons of stacked popups apart.
using System;
using System.Collections.Generic;
using GamePopup;
using GoogleFu;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds every popup prefab that PopupController.popupPrefabs holds, and shares the Popup and
    /// Close helpers with other builders. Each prefab's objects are created in order, and the
    /// fields that the popup class reads are filled as each widget appears.
    /// </summary>
    public static class MenuPopups
    {
        /// <summary>
        /// The array holds exactly one prefab per popup class. PurchasePopup is the only entry
        /// built straight from the generic Purchase helper rather than through a named method.
        /// </summary>
        public static BasicPopup[] Build()
        {
            return new BasicPopup[]
            {
                Loading(), Message(), Confirm(), Advance(), Option(), Languages(), Result(), Rank(), DailyBonus(),
                Tutorial(), Mission(), Shop(), SideKick(), Purchase<PurchasePopup>("PurchasePopup"), UpgradeSideKick(),
                UpgradeHamster(), Hamster()
            };
        }

        /// <summary>A prefab with its panel (for the depth) and its popup script; with a title key, a title.</summary>
        internal static T Popup<T>(string name, string titleKey) where T : BasicPopup
        {
            // The UIPanel goes on the prefab's root, beside the popup script, rather than on a
            // child object.
            GameObject go = Builder.Prefab(name);
            Builder.Add<UIPanel>(go);
            T popup = Builder.Add<T>(go);
            // cachedTransform is filled here for every popup, so no popup class has to look up its
            // own transform.
            popup.cachedTransform = go.transform;
            // With a null key no title object is made at all, which is why the message, confirm
            // and list popups have no "title" child.
            if (titleKey != null) MenuScene.Text("title", go, titleKey);
            return popup;
        }

        internal static UISprite Close(BasicPopup popup, string name)
        {
            // The close button uses UIEventListener, so MenuScene.Button adds no second listener.
            // The sprite returned is the one Button put on the same object, since the sprite name
            // here is never null.
            popup.btn_close = MenuScene.Button<UIEventListener>(name, popup.gameObject, "UI_Btn_Close");
            return popup.btn_close.GetComponent<UISprite>();
        }

        /// <summary>The loading popup only covers the screen: a dim that catches touches.</summary>
        private static BasicPopup Loading()
        {
            LoadingPopup popup = Popup<LoadingPopup>("LoadingPopup", null);
            // The BoxCollider sits on the dim child, not on the popup's root, so touches are
            // caught wherever the dim sprite covers.
            Builder.Add<BoxCollider>(MenuScene.Sprite("dim", popup.gameObject, "UI_Dim").gameObject);
            MenuScene.Text("lb_loading", popup.gameObject, "LOADING");
            return popup;
        }

        private static BasicPopup Message()
        {
            MessagePopup popup = Popup<MessagePopup>("MessagePopup", null);
            // The message text starts empty; only the label is made here, so the text on screen
            // comes from whatever the popup later writes into lb_msg.
            popup.lb_msg = MenuScene.Label("lb_msg", popup.gameObject, "");
            Close(popup, "MessageClose");
            return popup;
        }

        /// <summary>
        /// Shared by ConfirmPopup and AdvancePopup. The button and close names are derived from the
        /// popup name, so "AdvancePopup" gives "AdvanceButton1" and "AdvanceClose", and
        /// "ConfirmPopup" gives "ConfirmButton1" and "ConfirmClose".
        /// </summary>
        private static T ConfirmLike<T>(string name) where T : ConfirmPopup
        {
            T popup = Popup<T>(name, null);
            popup.lb_msg = MenuScene.Label("lb_msg", popup.gameObject, "");
            popup.btn_1 = MenuScene.Button<UIButton>(name.Replace("Popup", "Button1"), popup.gameObject, "UI_Btn_Yes");
            // The button's caption is a child label called "label" that starts empty.
            popup.lb_btn1 = MenuScene.Label("label", popup.btn_1.gameObject, "");
            Close(popup, name.Replace("Popup", "Close"));
            return popup;
        }

        private static BasicPopup Confirm()
        {
            return ConfirmLike<ConfirmPopup>("ConfirmPopup");
        }

        private static BasicPopup Advance()
        {
            AdvancePopup popup = ConfirmLike<AdvancePopup>("AdvancePopup");
            // The second button's name is written out so it follows the "AdvanceButton1" that
            // ConfirmLike derived from the same popup name.
            popup.btn_2 = MenuScene.Button<UIButton>("AdvanceButton2", popup.gameObject, "UI_Btn_No");
            popup.lb_btn2 = MenuScene.Label("label", popup.btn_2.gameObject, "");
            // The icon sprite starts with no sprite name.
            popup.sp_icon = MenuScene.Sprite("sp_icon", popup.gameObject, null);
            return popup;
        }

        /// <summary>
        /// One button per OptionPopup.OptionBtnIndex, in its order: the toggles show the on/off sprite, the
        /// sign-in buttons of services the game has none of are hidden.
        /// </summary>
        private static BasicPopup Option()
        {
            OptionPopup popup = Popup<OptionPopup>("OptionPopup", "OPTION_TITLE");
            // All option buttons go under one child UIPanel, and that panel is the popup's only
            // sub-panel.
            UIPanel panel = Builder.Child<UIPanel>("OptionButtons", popup.gameObject);
            popup.subPanels = new[] { panel };
            Dictionary<OptionPopup.OptionBtnIndex, string> keys = new Dictionary<OptionPopup.OptionBtnIndex, string>
            {
                { OptionPopup.OptionBtnIndex.Music, "OPTION_MUSIC" }, { OptionPopup.OptionBtnIndex.SFX, "OPTION_SFX" },
                { OptionPopup.OptionBtnIndex.ControlSwitch, "OPTION_CONTROL" }, { OptionPopup.OptionBtnIndex.Crdits, "OPTION_CREDITS" },
                { OptionPopup.OptionBtnIndex.Opening, "OPTION_OPENING" }, { OptionPopup.OptionBtnIndex.Languages, "OPTION_LANGUAGES" },
                { OptionPopup.OptionBtnIndex.Notification, "OPTION_NOTIFICATION" }
            };
            popup.spNameOn = "UI_Btn_On";
            popup.spNameOff = "UI_Btn_Off";
            // Enum.GetValues returns the values sorted by their underlying number. Each button is
            // stored at (int)index, so the enum's values must run from 0 to its count minus one
            // with no gaps, or the store would fall outside btn_Options.
            OptionPopup.OptionBtnIndex[] indexes = (OptionPopup.OptionBtnIndex[])Enum.GetValues(typeof(OptionPopup.OptionBtnIndex));
            popup.btn_Options = new UIButton[indexes.Length];
            List<UILabel> labels = new List<UILabel>();
            foreach (OptionPopup.OptionBtnIndex index in indexes)
            {
                // Crdits is the one value whose object name differs from its enum name. Its button
                // is "Credits", with the sprite "UI_Btn_Credits".
                string name = index == OptionPopup.OptionBtnIndex.Crdits ? "Credits" : index.ToString();
                // These four are on/off toggles. They start with the spNameOn sprite, while the
                // other buttons use "UI_Btn_" followed by their name.
                bool toggle = index == OptionPopup.OptionBtnIndex.Music || index == OptionPopup.OptionBtnIndex.SFX
                    || index == OptionPopup.OptionBtnIndex.ControlSwitch || index == OptionPopup.OptionBtnIndex.Notification;
                UIButton button = MenuScene.Button<UIButton>(name, panel.gameObject, toggle ? popup.spNameOn : "UI_Btn_" + name);
                popup.btn_Options[(int)index] = button;
                // Only values with a key in the dictionary get a localized label. Any other enum
                // value keeps its slot in btn_Options, but its button is deactivated.
                if (keys.ContainsKey(index)) labels.Add(MenuScene.Text("label", button.gameObject, keys[index]));
                else button.gameObject.SetActive(false);
            }
            // JPLabelToScale receives just the labels that were made, in enum order, so hidden
            // buttons contribute nothing to it.
            popup.JPLabelToScale = labels.ToArray();
            // The popup's two label sizes, 24 and 18, are set by field name.
            Builder.Set(popup, "labelSize_original", 24);
            Builder.Set(popup, "labelSize_smaller", 18);
            Close(popup, "OptionClose");
            return popup;
        }

        /// <summary>One button per language of the Localization table, named after it, labelled in its own language.</summary>
        private static BasicPopup Languages()
        {
            LanguagesPopup popup = Popup<LanguagesPopup>("LanguagesPopup", "OPTION_LANGUAGES");
            popup.spNameOn = "UI_Lang_On";
            popup.spNameOff = "UI_Lang_Off";
            // There is one button for each entry in Localization.knownLanguages. Button i, label i
            // and languageNum all follow that array, so with three known languages the popup holds
            // three buttons and languageNum is 3.
            string[] languages = Localization.knownLanguages;
            popup.btn_Languages = new UIButton[languages.Length];
            popup.btn_LanguageFlags = new UILabel[languages.Length];
            for (int i = 0; i < languages.Length; i++)
            {
                // Every language button starts with the off sprite and is named by its language
                // string.
                popup.btn_Languages[i] = MenuScene.Button<UIButton>(languages[i], popup.gameObject, popup.spNameOff);
                // The label takes its text from the LANGUAGE key at column i.
                popup.btn_LanguageFlags[i] = MenuScene.Label("label", popup.btn_Languages[i].gameObject, Localization.Get("LANGUAGE", i));
            }
            // languageNum is set from the same array length that sized both arrays, so the count
            // cannot disagree with them.
            Builder.Set(popup, "languageNum", languages.Length);
            Close(popup, "LanguagesClose");
            return popup;
        }

        private static BasicPopup Result()
        {
            ResultPopup popup = Popup<ResultPopup>("ResultPopup", "RESULT_TITLE");
            GameObject go = popup.gameObject;
            MenuScene.Text("scoreTitle", go, "RESULT_SCORE");
            // The score and experience counters pass no icon, so Number points iconTrans at the
            // counter's own object. The coin counter gets a coin icon child instead.
            popup.lb_score = MenuScene.Number("lb_score", go, null);
            popup.lb_levelBonus = MenuScene.Label("lb_levelBonus", go, "");
            MenuScene.Text("coinTitle", go, "RESULT_COIN");
            popup.lb_coin = MenuScene.Number("lb_coin", go, "UI_Coins");
            MenuScene.Text("expTitle", go, "RESULT_EXP");
            popup.lb_exp = MenuScene.Number("lb_exp", go, null);
            popup.sp_expIcon = MenuScene.Sprite("sp_expIcon", go, "UI_Exp");
            // There are five people icons, named ppl1 to ppl5. Each is created disabled, so none
            // shows until the popup enables it.
            popup.pplIcons = new UISprite[5];
            for (int i = 0; i < popup.pplIcons.Length; i++)
            {
                popup.pplIcons[i] = MenuScene.Sprite("ppl" + (i + 1), go, null);
                popup.pplIcons[i].enabled = false;
            }
            popup.disableSpName = "UI_Btn_Disable";
            popup.enableSpName = "UI_Btn_Enable";
            // The share button starts with the enable sprite. sp_share is the sprite on that same
            // object, so the popup can swap it between enableSpName and disableSpName.
            popup.btn_share = MenuScene.Button<UIEventListener>("ResultShare", go, popup.enableSpName);
            popup.sp_share = popup.btn_share.GetComponent<UISprite>();
            // Close returns the close button's sprite, and ResultPopup keeps it as sp_close.
            popup.sp_close = Close(popup, "ResultClose");
            return popup;
        }

        private static BasicPopup Rank()
        {
            RankPopup popup = Popup<RankPopup>("RankPopup", "RANK_UP_TITLE");
            GameObject go = popup.gameObject;
            MenuScene.Text("bonusTitle", go, "RANK_BONUS");
            popup.lb_levelBonus = MenuScene.Label("lb_levelBonus", go, "");
            MenuScene.Text("rewardTitle", go, "RANK_REWARD");
            popup.lb_coin = MenuScene.Label("lb_coin", go, "");
            // The coin and gem icons are plain sprites with no field, placed next to the labels
            // that are kept.
            MenuScene.Sprite("coinIcon", go, "UI_Coins");
            popup.lb_gem = MenuScene.Label("lb_gem", go, "");
            MenuScene.Sprite("gemIcon", go, "UI_Gem");
            popup.btn_share = MenuScene.Button<UIButton>("RankShare", go, "UI_Btn_Share");
            Close(popup, "RankClose");
            return popup;
        }

        /// <summary>A day slot per day of the week, plus one for the last day's extra bonus.</summary>
        private static BasicPopup DailyBonus()
        {
            DailyBonusPopup popup = Popup<DailyBonusPopup>("DailyBonusPopup", "DAILY_BONUS_TITLE");
            popup.daySpName = "UI_DailyBonus_Day";
            popup.todaySpName = "UI_DailyBonus_Today";
            // There is one slot per day of the bonus week plus one extra. With a week length of 7
            // that makes eight slots, Day1 to Day8. All five arrays share this length, so index i
            // refers to the same slot in each.
            int slots = DailyBonusManager.BonusWeekLength + 1;
            popup.sp_days = new UISprite[slots];
            popup.lb_days = new UILabel[slots];
            popup.sp_icons = new UISprite[slots];
            popup.lb_qtys = new UILabel[slots];
            popup.sp_gots = new UISprite[slots];
            for (int i = 0; i < slots; i++)
            {
                popup.sp_days[i] = MenuScene.Sprite("Day" + (i + 1), popup.gameObject, popup.daySpName);
                GameObject day = popup.sp_days[i].gameObject;
                popup.lb_days[i] = MenuScene.Label("lb_day", day, "");
                popup.sp_icons[i] = MenuScene.Sprite("sp_icon", day, null);
                popup.lb_qtys[i] = MenuScene.Label("lb_qty", day, "");
                popup.sp_gots[i] = MenuScene.Sprite("sp_got", day, "UI_Check");
                // The check mark is created disabled, so no day shows as claimed until the popup
                // enables it.
                popup.sp_gots[i].enabled = false;
            }
            popup.btn_claim = MenuScene.Button<UIButton>("DailyBonusClaim", popup.gameObject, "UI_Btn_Claim");
            // The claim button carries a localized "DAILY_BONUS_CLAIM" caption.
            MenuScene.Text("label", popup.btn_claim.gameObject, "DAILY_BONUS_CLAIM");
            Close(popup, "DailyBonusClose");
            return popup;
        }

        private static BasicPopup Tutorial()
        {
            TutorialPopup popup = Popup<TutorialPopup>("TutorialPopup", null);
            // There are three sections, using the sprites "UI_Tutorial_01" to "UI_Tutorial_03".
            // All start inactive, so the popup must activate the one it shows.
            popup.tutorialSectionContainers = new GameObject[3];
            for (int i = 0; i < popup.tutorialSectionContainers.Length; i++)
            {
                popup.tutorialSectionContainers[i] = MenuScene.Sprite("section" + (i + 1), popup.gameObject, "UI_Tutorial_0" + (i + 1)).gameObject;
                popup.tutorialSectionContainers[i].SetActive(false);
            }
            // These buttons are UIEventTrigger, so MenuScene.Button adds no UIEventListener to
            // them.
            popup.nextBtn = MenuScene.Button<UIEventTrigger>("TutorialPopupNext", popup.gameObject, "UI_Btn_Next");
            popup.backBtn = MenuScene.Button<UIEventTrigger>("TutorialPopupBack", popup.gameObject, "UI_Btn_Back");
            popup.skipBtn = MenuScene.Button<UIEventTrigger>("TutorialPopupSkip", popup.gameObject, "UI_Btn_Skip");
            Close(popup, "TutorialPopupClose");
            return popup;
        }

        private static BasicPopup Mission()
        {
            MissionPopup popup = Popup<MissionPopup>("MissionPopup", "MISSION_TITLE");
            GameObject go = popup.gameObject;
            // Every MissionPopup widget is set through Builder.Set by field name. Each string must
            // match a field that MissionPopup declares.
            Builder.Set(popup, "lb_missionDesc", MenuScene.Label("lb_missionDesc", go, ""));
            UIButton renew = MenuScene.Button<UIButton>("MissionRenew", go, "UI_Btn_Renew");
            Builder.Set(popup, "btn_renew", renew);
            // The renew caption and the price label are children of the renew button, so they are
            // placed with it.
            Builder.Set(popup, "lb_reload", MenuScene.Text("lb_reload", renew.gameObject, "MISSION_RENEW"));
            Builder.Set(popup, "lb_price", MenuScene.Label("lb_price", renew.gameObject, ""));
            UIButton claim = MenuScene.Button<UIButton>("MissionClaim", go, "UI_Btn_Claim");
            MenuScene.Text("label", claim.gameObject, "CLAIM");
            Builder.Set(popup, "btn_complete", claim);
            Builder.Set(popup, "lb_rewardVal", MenuScene.Label("lb_rewardVal", go, ""));
            Builder.Set(popup, "sp_currency", MenuScene.Sprite("sp_currency", go, "UI_Coins"));
            UISprite fade = MenuScene.Sprite("sp_fade", go, "UI_Fade");
            // The fade sprite starts fully transparent and the "new" label starts disabled.
            // Neither shows until the popup changes it.
            fade.alpha = 0f;
            Builder.Set(popup, "sp_fade", fade);
            UILabel newLabel = MenuScene.Label("lb_new", go, "");
            newLabel.enabled = false;
            Builder.Set(popup, "lb_new", newLabel);
            Close(popup, "MissionClose");
            return popup;
        }

        /// <summary>A scrolling grid of cells built from the cell prefab, with arrows at both ends.</summary>
        private static UIScrollView Scroll(GameObject go, out UIGrid grid, out UISprite left, out UISprite right)
        {
            // The grid is a child of the scroll view. Both arrows are children of the popup
            // object, outside the scroll view, so they stay put while the grid scrolls.
            UIScrollView scroll = Builder.Child<UIScrollView>("ScrollView", go);
            grid = Builder.Child<UIGrid>("Grid", scroll.gameObject);
            left = MenuScene.Sprite("sp_leftArrow", go, "UI_Arrow_Left");
            right = MenuScene.Sprite("sp_rightArrow", go, "UI_Arrow_Right");
            return scroll;
        }

        private static BasicPopup Shop()
        {
            ShopPopup popup = Popup<ShopPopup>("ShopPopup", null);
            // The list popups get an empty sub-panel array rather than null.
            popup.subPanels = new UIPanel[0];
            popup.scrollView = Scroll(popup.gameObject, out popup.uiGrid, out popup.sp_leftArrow, out popup.sp_rightArrow);
            popup.go_sdmsg = MenuScene.Sprite("go_sdmsg", popup.gameObject, "UI_SpecialDeal").gameObject;
            // The shop's package list comes from MenuExtraPopups.ShopPackages and is set by field
            // name.
            Builder.Set(popup, "packageDataList", MenuExtraPopups.ShopPackages());

            // The cell prefab is separate from the popup. It carries its own button, its
            // background sprite and a special-deal marker.
            GameObject cellGo = Builder.Prefab("PackageCell");
            PackageTableCell cell = Builder.Add<PackageTableCell>(cellGo);
            cell.cachedTransform = cellGo.transform;
            cell.btn_select = Builder.Add<UIButton>(cellGo);
            Builder.Add<UISprite>(cellGo).spriteName = "UI_Cell_BG";
            cell.specialDeal = MenuScene.Sprite("specialDeal", cellGo, "UI_SpecialDeal").gameObject;
            // The list keeps the result of Builder.Fill for the finished cell, as SideKick and
            // Hamster do through CharacterCell.
            popup.cellPefabs = Builder.Fill(cell);

            Close(popup, "ShopClose");
            return popup;
        }

        private static BasicPopup SideKick()
        {
            SideKickPopup popup = Popup<SideKickPopup>("SideKickPopup", null);
            popup.subPanels = new UIPanel[0];
            popup.scrollView = Scroll(popup.gameObject, out popup.uiGrid, out popup.sp_leftArrow, out popup.sp_rightArrow);
            // The sidekick and hamster popups share Scroll and CharacterCell and differ only in
            // the popup class, the cell class and the object names.
            popup.cellPefabs = CharacterCell<SideKickTableCell>("SideKickCell");
            Close(popup, "SideKickClose");
            return popup;
        }

        /// <summary>The hamster list, laid out as the sidekick list.</summary>
        private static BasicPopup Hamster()
        {
            HamsterPopup popup = Popup<HamsterPopup>("HamsterPopup", null);
            popup.subPanels = new UIPanel[0];
            popup.scrollView = Scroll(popup.gameObject, out popup.uiGrid, out popup.sp_leftArrow, out popup.sp_rightArrow);
            popup.cellPefabs = CharacterCell<HamsterTableCell>("HamsterCell");
            Close(popup, "HamsterClose");
            return popup;
        }

        /// <summary>A character's list cell: a tap on the cell selects, its level-up button buys or levels; the price
        /// and the lock show only while not owned; stars for the level; name, time, description, picture and grade
        /// badge as the cell fills them.</summary>
        private static T CharacterCell<T>(string name) where T : CharacterTableCell
        {
            // Built as a separate prefab rather than under the popup. Builder.Fill's result is
            // what the popups store as their cell prefab.
            GameObject cellGo = Builder.Prefab(name);
            T cell = Builder.Add<T>(cellGo);
            cell.cachedTransform = cellGo.transform;
            // The select button and the background sprite sit on the cell's root, so a tap
            // anywhere on the cell selects it.
            cell.btn_select = Builder.Add<UIButton>(cellGo);
            Builder.Add<UISprite>(cellGo).spriteName = "UI_Cell_BG";
            cell.lb_name = MenuScene.Label("lb_name", cellGo, "");
            cell.spn_level = Builder.Child<UISpriteNumber>("spn_level", cellGo);
            // The level display has ten stars, star1 to star10, all children of the UISpriteNumber
            // object.
            cell.spn_level.spriteList = new UISprite[10];
            for (int i = 0; i < cell.spn_level.spriteList.Length; i++) cell.spn_level.spriteList[i] = MenuScene.Sprite("star" + (i + 1), cell.spn_level.gameObject, "UI_Star");
            cell.btn_levelUp = MenuScene.Button<UIButton>("btn_levelUp", cellGo, "UI_Btn_LevelUp");
            cell.go_price = Builder.Create("go_price", cellGo.transform);
            cell.lb_price = MenuScene.Label("lb_price", cell.go_price, "");
            cell.sp_currency = MenuScene.Sprite("sp_currency", cell.go_price, "UI_Coins");
            // The price group starts inactive, and its price label and currency icon go with it.
            // The lock starts inactive and the selection sprite disabled, so a new cell shows none
            // of them until it is filled.
            cell.go_price.SetActive(false);
            cell.go_lock = MenuScene.Sprite("go_lock", cellGo, "UI_Lock").gameObject;
            cell.go_lock.SetActive(false);
            cell.sp_selected = MenuScene.Sprite("sp_selected", cellGo, "UI_Cell_Selected");
            cell.sp_selected.enabled = false;
            return Builder.Fill(cell);
        }

        private static T Purchase<T>(string name) where T : PurchasePopup
        {
            T popup = Popup<T>(name, null);
            GameObject go = popup.gameObject;
            // The picture sprite starts with no sprite name.
            popup.sp_pic = MenuScene.Sprite("sp_pic", go, null);
            popup.lb_desc = MenuScene.Label("lb_desc", go, "");
            // The names are derived from the popup name. "UpgradeHamsterPopup" gives
            // "UpgradeHamsterBuy" and "UpgradeHamsterClose", while the plain purchase popup gives
            // "PurchaseBuy" and "PurchaseClose".
            popup.btn_purchase = MenuScene.Button<UIButton>(name.Replace("Popup", "Buy"), go, "UI_Btn_Buy");
            // The price label and currency icon are children of the buy button.
            popup.lb_price = MenuScene.Label("lb_price", popup.btn_purchase.gameObject, "");
            popup.sp_currency = MenuScene.Sprite("sp_currency", popup.btn_purchase.gameObject, "UI_Coins");
            Close(popup, name.Replace("Popup", "Close"));
            return popup;
        }

        private static BasicPopup UpgradeSideKick()
        {
            // The upgrade popups add their own labels and grade sprite after the shared purchase
            // widgets are in place. The sidekick one adds a skill label, and the hamster one adds
            // a time label.
            UpgradeSideKickPopup popup = Purchase<UpgradeSideKickPopup>("UpgradeSideKickPopup");
            popup.lb_name = MenuScene.Label("lb_name", popup.gameObject, "");
            popup.sp_grade = MenuScene.Sprite("sp_grade", popup.gameObject, null);
            popup.lb_level = MenuScene.Label("lb_level", popup.gameObject, "");
            popup.lb_skill = MenuScene.Label("lb_skill", popup.gameObject, "");
            return popup;
        }

        private static BasicPopup UpgradeHamster()
        {
            UpgradeHamsterPopup popup = Purchase<UpgradeHamsterPopup>("UpgradeHamsterPopup");
            popup.lb_name = MenuScene.Label("lb_name", popup.gameObject, "");
            popup.sp_grade = MenuScene.Sprite("sp_grade", popup.gameObject, null);
            popup.lb_level = MenuScene.Label("lb_level", popup.gameObject, "");
            popup.lb_time = MenuScene.Label("lb_time", popup.gameObject, "");
            return popup;
        }
    }
}
