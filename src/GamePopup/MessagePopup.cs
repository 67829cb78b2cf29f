/*
 * Fills a title label and a message label from the popup data table when the popup is opened.
 */
using UnityEngine;
using System.Collections;

namespace GamePopup
{
	public class MessagePopup : BasicPopup
	{
		public UILabel lb_title;
		public UILabel lb_msg;
		
		#region implemented abstract members of BasicPopup
		
		public override PopupType GetPopupType ()
		{
			return PopupType.Message;
		}
		
		#endregion
		
		public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
		{
			base.SetPopupData(pId, pPopupData, pController, pCallback);

			// Each label is written only when it is assigned and its key is present; otherwise it
			// keeps its existing text.
			if ((lb_title != null) && (pPopupData.ContainsKey(POPUP_KEY.TITLE)))
				lb_title.text = (string)pPopupData[POPUP_KEY.TITLE];
			
			if ((lb_msg != null) && (pPopupData.ContainsKey(POPUP_KEY.MSG)))
				lb_msg.text = (string)pPopupData[POPUP_KEY.MSG];
		}
	}
}
