/*
 * Detail panel for an upgrade or a consumable. The Show methods fill in name, icon, description
 * and price. Buy presses are raised through the OnClickBuy event only while the panel is enabled.
 */
using UnityEngine;

public class ContentBoard : UIBoard {

	[SerializeField]
	private UILabel lb_name;
	[SerializeField]
	private UISprite sp_icon;
	[SerializeField]
	private UILabel lb_desc;
	[SerializeField]
	private UIButton btn_buy;
	[SerializeField]
	private UISprite sp_btnIcon;
	[SerializeField]
	private UILabel lb_price;
	public UIButton btn_close;


	void OnEnable()
	{
		EventDelegate.Add(btn_buy.onClick, HandleOnClickBuyBtn);
	}

	void OnDisable()
	{
		EventDelegate.Remove(btn_buy.onClick, HandleOnClickBuyBtn);
	}

	private void HandleOnClickBuyBtn()
	{
		if(OnClickBuy != null)
		{
			OnClickBuy();
		}
	}

	public event GameDelegate.VoidDelegate OnClickBuy;

	public void ShowUpgradesContent(Upgrades content)
	{
		lb_name.text = content.name;
		sp_icon.spriteName = content.icon;
		lb_desc.text = content.desc;
		// Upgrades show upgradeCost and consumables show cost, both as plain integers without
		// group separators.
		lb_price.text = content.upgradeCost.ToString();
	}

	public void ShowConsumablesContent(Consumables content)
	{
		lb_name.text = content.name;
		sp_icon.spriteName = content.icon;
		lb_desc.text = content.desc;
		lb_price.text = content.cost.ToString();
	}

}
