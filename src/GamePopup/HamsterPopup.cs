using UnityEngine;
using System.Collections;
using GoogleFu;

namespace GamePopup{
/// <summary>
/// The hamster list (PopupType.Hamster), opened by MenuUIController with nothing but its type; it
/// reads the hamsters from CharacterManager, as SideKickPopup shows the sidekicks. An owned hamster
/// is selected with a tap (GameSave.SelectedHamsterIDX, the menu's preview); the owner saves the
/// selection when the popup closes. A hamster not owned, or the level-up button, opens
/// UpgradeHamsterPopup, which buys or levels it (CharacterManager.UpgradeHamster) and reports
/// EventTrigged on success: the cell then shows the new level and the hamster is selected. A hamster
/// not owned whose unlock (CharacterManager.GetCharState) is still LOCKED, a "RANK" unlock above
/// PlayerRank, shows its lock and opens nothing.
/// </summary>
public class HamsterPopup : BasicPopup {
    public UIPanel[] subPanels;
    public UIGrid uiGrid;
    public HamsterTableCell cellPefabs;
    public UIScrollView scrollView;
    public UISprite sp_leftArrow;
    public UISprite sp_rightArrow;

    private HamsterStatsRow[] hamsterDataList;
    private HamsterTableCell[] cellList;
    private int selectedHamsterIndex = -1;

    public override PopupType GetPopupType()
    {
        return PopupType.Hamster;
    }

    public override void SetPopupDepth(int depth)
    {
        base.SetPopupDepth(depth);
        for (int i = 0; i < subPanels.Length; i++)
        {
            subPanels[i].depth = depth + i + 1;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        scrollView.onDragFinished = OnDragFinished;
    }

    private void OnDragFinished()
    {
        sp_rightArrow.enabled = -scrollView.transform.localPosition.x < scrollView.bounds.size.x - 862f - 20f;
        sp_leftArrow.enabled = scrollView.transform.localPosition.x < -20f;
    }

    public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
    {
        base.SetPopupData(pId, pPopupData, pController, pCallback);

        hamsterDataList = GamePrepareManager.Instance.CharacterManager.GetHamsterStatsRowList();
        cellList = new HamsterTableCell[hamsterDataList.Length];

        for (int i = 0; i < hamsterDataList.Length; i++)
        {
            HamsterTableCell tSlot = Instantiate(cellPefabs) as HamsterTableCell;
            tSlot.cachedTransform.parent = uiGrid.transform;
            tSlot.cachedTransform.localScale = Vector3.one;

            tSlot.SetupCell(i, hamsterDataList[i]);
            tSlot.OnClickLevelUp = ShowUpgradePopup;
            tSlot.OnClickSelect = HandleSelectHamster;
            cellList[i] = tSlot;
            UpdateOwnership(i);
        }

        uiGrid.repositionNow = true;
        SelectHamster(GameSave.GetInstance().SelectedHamsterIDX);
    }

    public override void EndPop()
    {
        base.EndPop();
        OnDragFinished();
        scrollView.SetDragAmount(-900f, 0f, false);
    }

    /// <summary>
    /// An owned hamster can be selected; one not owned shows its price (a gem price with the lock),
    /// and the lock while its unlock is not reached.
    /// </summary>
    private void UpdateOwnership(int idx)
    {
        string hamsterId = hamsterDataList[idx]._HAMSTERID;
        HamsterTableCell cell = cellList[idx];
        if (GameSave.GetInstance().GetHamsterLevel(hamsterId) > 0)
        {
            cell.Selectable = true;
            return;
        }
        cell.Selectable = false;
        PriceStatsRow priceData = GamePrepareManager.Instance.CharacterManager.priceStats.GetRow(hamsterId);
        if (priceData._COSTTYPE == (int)GameCurrency.GEM)
        {
            cell.Lock(priceData._GEM);
        }
        else
        {
            cell.UnLock((GameCurrency)priceData._COSTTYPE, priceData._COSTVAL);
        }
        if (IsLocked(idx))
        {
            cell.go_lock.SetActive(true);
        }
    }

    private bool IsLocked(int idx)
    {
        string hamsterId = hamsterDataList[idx]._HAMSTERID;
        return GameSave.GetInstance().GetHamsterLevel(hamsterId) == 0
            && GamePrepareManager.Instance.CharacterManager.GetCharState(hamsterId) == CharacterManager.CharState.LOCKED;
    }

    public void SelectHamster(int idx)
    {
        if (cellList[idx].Select(true))
        {
            if (selectedHamsterIndex > -1 && selectedHamsterIndex != idx)
            {
                cellList[selectedHamsterIndex].Select(false);
            }
            selectedHamsterIndex = idx;
        }
    }

    private void HandleSelectHamster(int idx)
    {
        if (idx == selectedHamsterIndex)
        {
            return;
        }
        if (GameSave.GetInstance().GetHamsterLevel(hamsterDataList[idx]._HAMSTERID) < 1)
        {
            ShowUpgradePopup(idx);
            return;
        }
        ChooseHamster(idx);
    }

    private void ChooseHamster(int idx)
    {
        SelectHamster(idx);
        GameSave.GetInstance().SelectedHamsterIDX = idx;
        GamePrepareManager.Instance.MenuUIController.ChangeHamster(hamsterDataList[idx]._SKIN);
    }

    private void ShowUpgradePopup(int idx)
    {
        if (IsLocked(idx))
        {
            return;
        }
        Hashtable info = new Hashtable();
        info.Add(POPUP_KEY.TYPE, PopupType.UpgradeHamster);
        info.Add(POPUP_KEY.HAMSTER_DATA, hamsterDataList[idx]);
        info.Add(POPUP_KEY.SHOW_BANNER, true);
        controller.PopImmediate(info, (int targetId, PopupState state, int returnVal) => {
            if (state == PopupState.EventTrigged)
            {
                // Bought or levelled: the row of the new level, and the hamster is the one to run.
                hamsterDataList[idx] = GamePrepareManager.Instance.CharacterManager.GetHamsterStatsRow(hamsterDataList[idx]._HAMSTERID);
                cellList[idx].SetupCell(idx, hamsterDataList[idx]);
                UpdateOwnership(idx);
                ChooseHamster(idx);
            }
        });
    }
}
}
