/*
 * Shows a hamster's upgrade or purchase offer and carries out the upgrade. The saved level picks
 * one of three views. An owned hamster with a next level defined shows level and time life moving
 * to the next row's values, with the cost in coins. An owned hamster at its last level shows only
 * current values and hides the purchase button. A hamster not yet owned shows base values and a
 * gem, coin or coupon price from the price table. A purchase shows a loading popup and asks the
 * character manager to upgrade; on success the view reloads, the callback gets 0 and the popup
 * closes.
 */
using System.Collections;
using UnityEngine;
using GoogleFu;

namespace GamePopup{
public class UpgradeHamsterPopup : PurchasePopup {
    public UISprite sp_grade;
    public UILabel lb_level;
    public UILabel lb_time;
    public UILabel lb_name;

    private HamsterStatsRow hamsterData;

    public override PopupType GetPopupType()
    {
        return PopupType.UpgradeHamster;
    }

    public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
    {
        base.SetPopupData(pId, pPopupData, pController, pCallback);
        // A direct cast, so the entry under this key must be a HamsterStatsRow.
        HamsterStatsRow hamsterStaticData = (HamsterStatsRow)pPopupData[POPUP_KEY.HAMSTER_DATA];
        int hamsterLevel = GameSave.GetInstance().GetHamsterLevel(hamsterStaticData._HAMSTERID);
        UpdateHamsterData(hamsterStaticData, hamsterLevel);
    }

    private void UpdateHamsterData(HamsterStatsRow data, int level)
    {
        hamsterData = data;
        lb_name.text = Localization.Get(hamsterData._NAME);
        lb_desc.text = Localization.Get(hamsterData._UPGRADEDESC);
        // Example: grade 3 becomes UI_Icon_Badge03, since the format pads the number to two
        // digits.
        sp_grade.spriteName = "UI_Icon_Badge" + hamsterData._GRADE.ToString("00");

        if (level > 0)
        {
            // An upgrade is offered only if a row exists for level + 1; e.g. at saved level 4 the
            // row for level 5 is looked up.
            if (CharacterManager.IsHamsterDefined(hamsterData._HAMSTERID, level + 1))
            {
                string nextHamsterLevelID = CharacterManager.GetHamsterLevelID(hamsterData._HAMSTERID, level + 1);
                GoogleFu.HamsterStatsRow nextData = GamePrepareManager.Instance.CharacterManager.hamsterStats.GetRow(nextHamsterLevelID);
                lb_level.text = string.Empty + hamsterData._LEVEL + "->" + nextData._LEVEL;

                lb_time.text = string.Empty + hamsterData._TIMELIFE + "->" + nextData._TIMELIFE;

                // The cost comes from the current level's row, not the next one, and always uses
                // the coin sprite.
                lb_price.text = hamsterData._COST.ToString("N0");
                sp_currency.spriteName = "UI_Coins";
            } else {
                lb_level.text = string.Empty + hamsterData._LEVEL;
                lb_time.text = string.Empty + hamsterData._TIMELIFE;

                btn_purchase.gameObject.SetActive(false);
            }
        }
        else
        {
            lb_level.text = string.Empty + hamsterData._LEVEL;
            lb_time.text = string.Empty + hamsterData._TIMELIFE;

            // Hamsters not yet owned are priced from the price table by hamster ID, and gem prices
            // read the separate gem field.
            PriceStatsRow priceData = GamePrepareManager.Instance.CharacterManager.priceStats.GetRow(hamsterData._HAMSTERID);
            
            if (priceData._COSTTYPE != (int)GameCurrency.GEM)
            {
                lb_price.text = priceData._COSTVAL.ToString("N0");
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
                lb_price.text = priceData._GEM.ToString("N0");
                sp_currency.spriteName = "UI_Gem";
            }
        }

        sp_pic.spriteName = hamsterData._SKIN;
    }

    protected override void HandleOnClickPurchase()
    {
        AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.PURCHASE);
        int loadingId = GamePrepareManager.Instance.PopupController.PopLoading();

        // The loading popup closes once the upgrade reports back; on failure this popup stays
        // open.
        GamePrepareManager.Instance.CharacterManager.UpgradeHamster(hamsterData._HAMSTERID, delegate(bool success) {
            controller.CloseByID(loadingId);
            if (success)
            {
                int hamsterLevel = GameSave.GetInstance().GetHamsterLevel(hamsterData._HAMSTERID);
                string hamsterLevelID = CharacterManager.GetHamsterLevelID(hamsterData._HAMSTERID, hamsterLevel);
                HamsterStatsRow statsData = GamePrepareManager.Instance.CharacterManager.hamsterStats.GetRow(hamsterLevelID);
                // The view is rebuilt from the row for the newly saved level before the callback
                // and close.
                UpdateHamsterData(statsData, hamsterLevel);

                if (callback != null)
                {
                    callback(id, PopupState.EventTrigged, 0);
                }
                controller.CloseByID(id);
            }
        });
    }
}
}
