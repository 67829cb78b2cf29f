using UnityEngine;
using System.Collections;

namespace GamePopup
{
	/// <summary>
	/// The loading popup (PopupType.Basic): it only covers the screen while a request is pending and
	/// has no button; whoever opened it closes it by id.
	/// </summary>
	public class LoadingPopup : BasicPopup
	{
		public override PopupType GetPopupType()
		{
			return PopupType.Basic;
		}
	}
}
