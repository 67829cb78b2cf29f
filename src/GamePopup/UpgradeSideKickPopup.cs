/*
 * Shows a sidekick's upgrade or purchase offer and hands the purchase itself to a delegate from
 * the popup data. The saved level picks the view. An owned sidekick with a next level defined
 * shows level and skill cooldown moving to the next row's values, and the current row's cost. An
 * owned sidekick at its last level shows current values and hides the purchase button. A sidekick
 * not yet owned shows base values and a price from the price table. A price of zero in any branch
 * shows as FREE. A purchase click plays a sound and passes the sidekick ID to the delegate; this
 * class neither closes itself nor refreshes afterwards.
 */
using UnityEngine;
using System.Collections;
using GamePopup;
using GoogleFu;

namespace GamePopup{
public class UpgradeSideKickPopup : PurchasePopup {
    public UISprite sp_grade;
    public UILabel lb_level;
    public UILabel lb_skill;
    public UILabel lb_name;

    private SideKickStatsRow sidekickData;
    private GameDelegate.StringDelegate onUpgradeSideKick;

    public override PopupType GetPopupType()
    {
        return PopupType.UpgradeSideKick;
    }

    public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
    {
        base.SetPopupData(pId, pPopupData, pController, pCallback);
        // Read with as, so when the delegate is missing a purchase click only plays the sound.
        onUpgradeSideKick = pPopupData[POPUP_KEY.DELEGATE_1] as GameDelegate.StringDelegate;
        SideKickStatsRow sideKickStaticData = (SideKickStatsRow)pPopupData[POPUP_KEY.SIDEKICK_DATA];
        int sidekickLevel = GameSave.GetInstance().GetSidekickLevel(sideKickStaticData._SIDEKICKID);
        UpdateSidekickData(sideKickStaticData, sidekickLevel);
    }

    private void UpdateSidekickData(SideKickStatsRow data, int level)
    {
        sidekickData = data;
        lb_name.text = Localization.Get(sidekickData._NAME);
        lb_desc.text = Localization.Get(sidekickData._UPGRADEDESC);
        // Example: grade 3 becomes UI_Icon_Badge03.
        sp_grade.spriteName = "UI_Icon_Badge" + sidekickData._GRADE.ToString("00");

        if (level > 0)
        {
            // An upgrade is offered only if a row exists for level + 1.
            if (CharacterManager.IsSideKickDefined(sidekickData._SIDEKICKID, level + 1))
            {
                string nextSidekickLevelID = CharacterManager.GetSideKickLevelID(sidekickData._SIDEKICKID, level + 1);
                GoogleFu.SideKickStatsRow nextSkData = GamePrepareManager.Instance.CharacterManager.sidekickStats.GetRow(nextSidekickLevelID);
                lb_level.text = string.Empty + sidekickData._LEVEL + "->" + nextSkData._LEVEL;
                lb_skill.text = string.Empty + sidekickData._SKILLCD + "->" + nextSkData._SKILLCD;

                if (sidekickData._COST == 0)
                {
                    lb_price.text = "FREE";
                }
                else
                {
                    lb_price.text = sidekickData._COST.ToString("N0");
                }
            } else {
                lb_level.text = string.Empty + sidekickData._LEVEL;
                lb_skill.text = string.Empty + sidekickData._SKILLCD;

                btn_purchase.gameObject.SetActive(false);
            }
        }
        else
        {
            // Reads data rather than sidekickData; after the assignment above both refer to the
            // same row.
            lb_level.text = string.Empty + data._LEVEL;
            lb_skill.text = string.Empty + data._SKILLCD;

            GoogleFu.PriceStatsRow priceData = GamePrepareManager.Instance.CharacterManager.priceStats.GetRow(data._SIDEKICKID);

            // Prices not in gems use _COSTVAL, with the coin sprite for coins and the coupon
            // sprite for any other type; gem prices use _GEM.
            if (priceData._COSTTYPE != (int)GameCurrency.GEM)
            {
                if (priceData._COSTVAL == 0)
                {
                    lb_price.text = "FREE";
                }
                else
                {
                    lb_price.text = priceData._COSTVAL.ToString("N0");
                }
                if (priceData._COSTTYPE == (int)GameCurrency.COIN)
                {
                    sp_currency.spriteName = "UI_Coins";
                }
                else
                {
                    sp_currency.spriteName = "UI_Coupon";
                }
            }
            else
            {
                // Example: a gem price of 0 shows FREE next to the gem sprite.
                if (priceData._GEM == 0)
                {
                    lb_price.text = "FREE";
                }
                else
                {
                    lb_price.text = priceData._GEM.ToString("N0");
                }
                sp_currency.spriteName = "UI_Gem";
            }
        }

        sp_pic.spriteName = sidekickData._SKIN;
    }

    protected override void HandleOnClickPurchase()
    {
        AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.PURCHASE);
        if (onUpgradeSideKick != null)
        {
            onUpgradeSideKick(sidekickData._SIDEKICKID);
        }
    }
}
}
