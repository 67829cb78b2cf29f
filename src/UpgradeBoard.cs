/*
 * Board of upgrade and consumable buttons. SetUpgradesButtons and SetConsumablesButtons fill
 * buttons from data lists and lock any extra buttons. A map from consumable type to button index
 * lets GameSave's quantity-change event reach the right button. OnEnable builds one EventDelegate
 * per button and keeps them, so OnDisable removes the same instances. A click runs SelectItem and
 * then raises OnClickUpgrades or OnClickConsumables with the button index.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeBoard : UIBoard {

    [SerializeField]
    private UpsButton[] btn_upgrades;
    [SerializeField]
    private ConsButton[] btn_consumables;

    [SerializeField]
    private UISprite selector;

    EventDelegate[] upgradesDelegateList;

    EventDelegate[] consumablesDelegateList;

    /// <summary>
    /// Filled in SetConsumablesButtons; a duplicate type in one list makes Dictionary.Add throw.
    /// </summary>
    Dictionary<ConsumablesType, int> consumablesTypeDict = new Dictionary<ConsumablesType, int>();

    /// <summary>
    /// -1 means nothing is selected.
    /// </summary>
    int lastSelectUpgs = -1;
    int lastSelectCons = -1;

    public event GameDelegate.IntDelegate OnClickUpgrades;
    public event GameDelegate.IntDelegate OnClickConsumables;


    #region Public methods

    public void SetUpgradesButtons (Upgrades[] upgradesList) {

        // With 4 buttons and 2 upgrades, buttons 0 and 1 are filled and buttons 2 and 3 are
        // locked.
        for (int i =0; i < btn_upgrades.Length; i++) {
            if(i < upgradesList.Length) {
                btn_upgrades[i].gameObject.SetActive(true);
                UpdateUpgradesButtons(upgradesList[i], i);

            } else {
                btn_upgrades[i].Lock(true);
            }
        }


    }

    public void UpdateUpgradesButtons (Upgrades upgrades, int btnIdx) {
        btn_upgrades[btnIdx].SetButton(upgrades.icon, upgrades.level);
    }
    
    public void SetConsumablesButtons (Consumables[] consumablesList) {
        // Cleared so that calling setup again does not add keys twice.
        consumablesTypeDict.Clear();

        for (int i =0; i < btn_consumables.Length; i++) {
            if(i < consumablesList.Length) {
                btn_consumables[i].gameObject.SetActive(true);
                UpdateConsumablesButton(consumablesList[i], i, GameSave.GetInstance().GetConsumablesState(consumablesList[i].type));
                consumablesTypeDict.Add(consumablesList[i].type, i);
            } else {
                btn_consumables[i].Lock(true);
            }
        }
    }
    
    public void UpdateConsumablesButton (Consumables consumables, int btnIdx) {

        UpdateConsumablesButton(consumables, btnIdx, GameSave.GetInstance().GetConsumablesState(consumables.type));

    }

    public void UpdateConsumablesButton (Consumables consumables, int btnIdx, bool state) {

        // The button shows an item as held when its quantity is above zero.
        bool hasConsItem = GameSave.GetInstance().GetConsumableQty(consumables.type, false) > 0;
        btn_consumables[btnIdx].SetButton(consumables.icon, consumables.cost, state, hasConsItem);
    }

    public void UpdateConsumablesButtonState (int btnIdx, bool state) {
        btn_consumables[btnIdx].UseCons(state);
    }

#endregion

#region Unity monobehavior
    void OnEnable () {

        upgradesDelegateList = new EventDelegate[btn_upgrades.Length];
        for (int i =0; i < btn_upgrades.Length; i++) {
            // A for-loop variable is shared across iterations, so each lambda captures its own
            // copy of the index.
            int idx = i;
            upgradesDelegateList[i] = new EventDelegate(() => {
                SelectItem(true, idx);
                selector.enabled = true;
                // An upgrade click moves the selector onto the button; a consumable click hides
                // the selector.
                selector.cachedTransform.position = btn_upgrades[idx].transform.position;
                if (OnClickUpgrades != null)
                    OnClickUpgrades(idx);
            });

            EventDelegate.Add(btn_upgrades[i].eventTrigger.onClick, upgradesDelegateList[i]);
        }

        consumablesDelegateList = new EventDelegate[btn_consumables.Length];
        for (int i =0; i < btn_consumables.Length; i++) {
            int idx = i;
            consumablesDelegateList[i] = new EventDelegate(() => {
                SelectItem(false, idx);
                selector.enabled = false;
                if (OnClickConsumables != null)
                    OnClickConsumables(idx);
            });
            EventDelegate.Add(btn_consumables[i].eventTrigger.onClick, consumablesDelegateList[i]);
        }
        GameSave.GetInstance().OnConsumableQtyChange += HandleOnConsumableQtyChange;

    }

    void OnDisable () {

        // Removes the delegate instances stored in OnEnable, so OnEnable must have run first.
        for (int i =0; i < btn_upgrades.Length; i++) {
            EventDelegate.Remove(btn_upgrades[i].eventTrigger.onClick, upgradesDelegateList[i]);
        }
        for (int i =0; i < btn_consumables.Length; i++) {
            EventDelegate.Remove(btn_consumables[i].eventTrigger.onClick, consumablesDelegateList[i]);

        }
        GameSave.GetInstance().OnConsumableQtyChange -= HandleOnConsumableQtyChange;
    }

    #region IntefaceDelegate
    void HandleOnConsumableQtyChange (int typeVal, int qtyVal) {
        // The type must have been registered by SetConsumablesButtons, or the lookup throws
        // KeyNotFoundException.
        btn_consumables[consumablesTypeDict[(ConsumablesType)typeVal]].FreeCons(qtyVal > 0);
    }

    #endregion

    #endregion
    /// <summary>
    /// Clears the previous selection first: the old upgrade button is visually unselected, while a
    /// consumable selection is tracked only by index.
    /// </summary>
    public void SelectItem (bool isUpgs, int idx) {

        if (lastSelectUpgs > -1) {
            btn_upgrades[lastSelectUpgs].Unselect();
            lastSelectUpgs = -1;
        }
        if (lastSelectCons > -1) {
            lastSelectCons = -1;
        }
        
        if (isUpgs) {
            lastSelectUpgs = idx;
            btn_upgrades[idx].Select();
        } else {
            lastSelectCons = idx;
        }
    }
}
