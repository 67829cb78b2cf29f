/*
 * Builds a scrollable list of sidekick cells from the rows in the popup data. Each cell is made
 * selectable or locked with its price, depending on the saved level, and the saved selection is
 * then highlighted. Cell clicks never change the selection themselves: select and level-up clicks
 * are passed by index to the two delegates from the popup data. The highlighted cell changes only
 * through the public SelectSideKick, and a cell's content only through UpdateCell. Arrow sprites
 * are turned on or off from the scroll position after each drag and when the opening ends.
 */
using UnityEngine;
using System.Collections;
using GamePopup;
using GoogleFu;

namespace GamePopup{
public class SideKickPopup : BasicPopup {
    /// <summary>
    /// Nested panels that SetPopupDepth stacks directly above this popup's own depth, in array
    /// order.
    /// </summary>
    public UIPanel[] subPanels;
    public UIGrid uiGrid;
    public SideKickTableCell cellPefabs;
    public UIScrollView scrollView;
    public UISprite sp_leftArrow;
    public UISprite sp_rightArrow;

    private SideKickTableCell[] cellList;
    /// <summary>
    /// -1 means no cell is selected yet, so SelectSideKick has nothing to deselect.
    /// </summary>
    private int selectedSideKickIndex = -1;
    public UIEventListener btn_publisherInfo;

    private GameDelegate.IntDelegate onSelectSideKick;
    private GameDelegate.IntDelegate onLevelUpSideKick;

    public override PopupType GetPopupType()
    {
        return PopupType.SideKick;
    }
	
	public override void SetPopupDepth(int depth)
    {
        base.SetPopupDepth(depth);
        for (int i = 0; i < subPanels.Length; i++)
        {
            // Example: depth 10 with two sub panels gives them 11 and 12.
            subPanels[i].depth = depth + i + 1;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        scrollView.onDragFinished = OnDragFinished;
        if (btn_publisherInfo != null)
        {
            btn_publisherInfo.onPress += HandleOnPressPublisherInfo;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (btn_publisherInfo != null)
        {
            btn_publisherInfo.onPress -= HandleOnPressPublisherInfo;
        }
    }

    private void HandleOnPressPublisherInfo(GameObject go, bool state)
    {
    }

    private void OnDragFinished()
    {
        // Right arrow shows while the content width, less 862 and a 20-unit margin, is still
        // larger than the distance scrolled; e.g. content 2000 wide at x -1000 gives 1000 < 1118,
        // so it shows.
        if (-scrollView.transform.localPosition.x < scrollView.bounds.size.x - 862f - 20f)
        {
            sp_rightArrow.enabled = true;
        }
        else
        {
            sp_rightArrow.enabled = false;
        }

        // Left arrow shows once the list has moved more than 20 units left of its start.
        if (scrollView.transform.localPosition.x < -20f)
        {
            sp_leftArrow.enabled = true;
        }
        else
        {
            sp_leftArrow.enabled = false;
        }
    }

    public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
    {
        base.SetPopupData(pId, pPopupData, pController, pCallback);
        
        Transform gridTransform = uiGrid.transform;

        // Both delegates are read with as, so a missing entry leaves them null and the click
        // handlers then do nothing.
        onSelectSideKick = pPopupData[POPUP_KEY.DELEGATE_1] as GameDelegate.IntDelegate;
        onLevelUpSideKick = pPopupData[POPUP_KEY.DELEGATE_2] as GameDelegate.IntDelegate;

        SideKickStatsRow[] tSideKickdataSet = pPopupData[POPUP_KEY.SIDEKICK_DATA] as SideKickStatsRow[];
        cellList = new SideKickTableCell[tSideKickdataSet.Length];

        for (int i = 0; i < tSideKickdataSet.Length; i++)
        {
            // One cell per data row, and the cell index equals the row index; that index is what
            // the click delegates report and what SelectSideKick and UpdateCell take.
            SideKickTableCell tSlot = Instantiate(cellPefabs) as SideKickTableCell;
            tSlot.cachedTransform.parent = gridTransform;
            tSlot.cachedTransform.localScale = Vector3.one;

            tSlot.SetupCell(i, tSideKickdataSet[i]);
            tSlot.OnClickLevelUp = HandleLevelUpSideKick;
            tSlot.OnClickSelect = HandleSelectSideKick;
            cellList[i] = tSlot;

            int sidekickLevel = GameSave.GetInstance().GetSidekickLevel(tSideKickdataSet[i]._SIDEKICKID);
            PriceStatsRow priceData = GamePrepareManager.Instance.CharacterManager.priceStats.GetRow(tSideKickdataSet[i]._SIDEKICKID);

            // Level 0 means not owned: the cell refuses selection and shows a price, through Lock
            // for gem prices or through UnLock with the currency type for any other.
            if (sidekickLevel == 0)
            {
                tSlot.Selectable = false;

                if (priceData._COSTTYPE == (int)GameCurrency.GEM)
                {
                    tSlot.Lock(priceData._GEM);
                }
                else
                {
                    tSlot.UnLock((GameCurrency)priceData._COSTTYPE, priceData._COSTVAL);
                }
            }
            else
            {
                tSlot.Selectable = true;
            }
        }

        // Asks the grid to lay out the newly added children.
        uiGrid.repositionNow = true;
        // The saved selected index is used directly as a cell index.
        SelectSideKick(GameSave.GetInstance().SelectedSidekickIDX);
    }

    public override void EndPop()
    {
        base.EndPop();
        OnDragFinished();
        scrollView.SetDragAmount(-900f, 0f, false);
    }

    public void UpdateCoupon(int coupon)
    {
    }

    public void SelectSideKick(int idx)
    {
        // Select returns false when the cell refuses selection, in which case the previous
        // selection is kept. Selecting the selected cell again (after its level-up) keeps it lit.
        if (cellList[idx].Select(true))
        {
            // The first selection, made while the index is still -1, has no earlier cell to turn
            // off.
            if (selectedSideKickIndex > -1 && selectedSideKickIndex != idx)
            {
                cellList[selectedSideKickIndex].Select(false);
            }

            selectedSideKickIndex = idx;
        }
    }

    private void HandleLevelUpSideKick(int idx)
    {
        if (onLevelUpSideKick != null)
        {
            onLevelUpSideKick(idx);
        }
    }

    /// <summary>
    /// Refreshes one cell's content and selectability without changing which cell is highlighted.
    /// </summary>
    public void UpdateCell(int idx, GoogleFu.SideKickStatsRow data, bool selectable)
    {
        cellList[idx].SetupCell(idx, data);
        cellList[idx].Selectable = selectable;
    }

    private void HandleSelectSideKick(int idx)
    {
        // A click on the already selected cell is dropped and never reaches the delegate.
        if (idx == selectedSideKickIndex)
        {
            return;
        }

        if (onSelectSideKick != null)
        {
            onSelectSideKick(idx);
        }
    }
}
}
