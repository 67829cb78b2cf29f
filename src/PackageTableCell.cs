/*
 * Fills one shop cell from a package row: the quantity, the dollar price, the icon and the
 * special-deal badge.
 */
using UnityEngine;

public class PackageTableCell : UIPopupTableCell
{
	public UILabel lb_name;
	public UILabel lb_qty;
	public UILabel lb_desc;
	public UILabel lb_price;
	public UISprite sp_pic;
	public GameObject specialDeal;
		
	public void SetupCell(int idx, GoogleFu.IAPPackageStatsRow data)
	{
		base.SetupCell(idx);

		if (data._COINQTY > 0)
			lb_qty.text = data._COINQTY.ToString("N0") + " ";
		// When a row has both coins and gems, the gem count overwrites the coin text.
		if (data._GEMQTY > 0)
			lb_qty.text = data._GEMQTY.ToString("N0");
		
		// The "N" format gives two decimals, so a price of 4.99 shows as "USD $4.99".
		lb_price.text = "USD $" + data._PRICE.ToString("N");
		
		sp_pic.spriteName = data._ICON;
		sp_pic.MakePixelPerfect();

		SetSpecialDeal(data._HIGHLIGHT);
		
	}

	public void SetSpecialDeal(bool spDeal)
	{
		specialDeal.SetActive(spDeal);
	}
}
