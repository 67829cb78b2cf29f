/*
 * Purchase popup that shows item labels and sends clicks on the purchase button to
 * HandleOnClickPurchase. The click is attached in OnEnable and removed in OnDisable, so it only
 * fires while the popup is active.
 */
using UnityEngine;
using System.Collections;

namespace GamePopup
{
	public class PurchasePopup : BasicPopup
	{
		public UISprite sp_pic;
		public UILabel lb_desc;
		public UILabel lb_price;
		public UISprite sp_currency;
		public UIButton btn_purchase;

		public PurchasePopup()
		{
		}
		
		public override PopupType GetPopupType()
		{
			return PopupType.Purchase;
		}
		
		protected override void OnEnable()
		{
			base.OnEnable();

			EventDelegate.Add(btn_purchase.onClick, HandleOnClickPurchase);
		}
		
		protected override void OnDisable()
		{
			base.OnDisable();

			EventDelegate.Remove(btn_purchase.onClick, HandleOnClickPurchase);
		}

		public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
		{
			base.SetPopupData(pId, pPopupData, pController, pCallback);
		}
		
		/// <summary>
		/// Protected virtual, so a derived popup can override it to handle the click.
		/// </summary>
		protected virtual void HandleOnClickPurchase()
		{
		}
	}
}
