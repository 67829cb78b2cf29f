/*
 * Shop popup that builds one table cell per IAP package row under a scrolling grid, and shows left
 * and right arrows depending on the scroll position. SetPopupData rebuilds the cells. EndPop
 * refreshes the arrows and sets the starting scroll offset. A special-deal message is shown when
 * any package row is highlighted.
 */
using UnityEngine;
using System.Collections;

namespace GamePopup
{
	public class ShopPopup : BasicPopup
	{
		public UIPanel[] subPanels;
		public UIGrid uiGrid;
		public PackageTableCell cellPefabs;
		public UIScrollView scrollView;
		public UISprite sp_leftArrow;
		public UISprite sp_rightArrow;
		public GameObject go_sdmsg;
		
		[SerializeField] GoogleFu.IAPPackageStatsRow[] packageDataList;
		
		private PackageTableCell[] cellList;

		public UIEventListener btn_publisherInfo;

		public ShopPopup()
		{
		}
		
		public override PopupType GetPopupType()
		{
			return PopupType.Shop;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			
			scrollView.onDragFinished = OnDragFinished;
			if(btn_publisherInfo != null)
				btn_publisherInfo.onPress += HandleOnPressPublisherInfo;
		}
		
		protected override void OnDisable()
		{
			base.OnDisable();
			if(btn_publisherInfo != null)
				btn_publisherInfo.onPress -= HandleOnPressPublisherInfo;
		}
		
		private void HandleOnPressPublisherInfo(GameObject go, bool state)
		{
		}
		
		private void OnDragFinished()
		{
			// The right arrow stays visible while the scrolled distance is less than the content
			// width minus a fixed margin. The left arrow shows once the view has moved more than
			// 20 units left.
			if (-scrollView.transform.localPosition.x < (scrollView.bounds.size.x - 20 - 862))
				sp_rightArrow.enabled = true;
			else
				sp_rightArrow.enabled = false;

			
			if (scrollView.transform.localPosition.x < -20)
				sp_leftArrow.enabled = true;
			else
				sp_leftArrow.enabled = false;
		}
		
		public override void SetPopupDepth(int depth)
		{
			base.SetPopupDepth(depth);

			for(int i = 0 ; i < subPanels.Length ; i ++)
			{
				subPanels[i].depth = depth + i + 1;
			}
		}
		
		public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
		{
			base.SetPopupData(pId, pPopupData, pController, pCallback);

			UpdateCellData();
		}

		public override void EndPop()
		{
			base.EndPop();
			
			OnDragFinished();
			scrollView.SetDragAmount(-900, 0, false);
		}

		/// <summary>
		/// Cells from an earlier call are destroyed first, so reopening does not stack duplicate
		/// cells.
		/// </summary>
		private void UpdateCellData()
		{
			// Clean Up
			if(cellList != null)
				foreach (PackageTableCell cell in cellList)
					Destroy(cell.gameObject);
			
			//顯示官方訊息
			bool hasSpecialDeal = false;
			foreach (var item in packageDataList)
			{
				if (item._HIGHLIGHT)
				{
					hasSpecialDeal = true;
				}
			}
			go_sdmsg.SetActive(hasSpecialDeal);
			
			Transform gridTransform = uiGrid.transform;

			cellList = new PackageTableCell[packageDataList.Length];

			for (int i = 0; i < packageDataList.Length; i ++)
			{
				PackageTableCell cell = Instantiate(cellPefabs) as PackageTableCell;
				
				cell.cachedTransform.parent = gridTransform;
				// Scale is reset after parenting so each cell keeps unit scale under the grid.
				cell.cachedTransform.localScale = Vector3.one;
				
				cell.SetupCell(i, packageDataList[i]);
				
				cell.OnClickSelect = HandleSelectPackage;
				cellList[i] = cell;
			}

			// repositionNow makes the grid lay out the new cells.
			uiGrid.repositionNow = true;
		}

		/// <summary>
		/// Selecting a package only plays the purchase sound here.
		/// </summary>
		private void HandleSelectPackage(int idx)
		{
            AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.PURCHASE);
		}
	}
}
