/*
 * A single consumable slot. SetButton sets and fits the icon, stores the cost, then updates the
 * price label and the selected look. Lock swaps the content for a coming-soon sprite and turns
 * input off.
 */
using UnityEngine;

public class ConsButton:MonoBehaviour {

	public UIEventTrigger eventTrigger;
	
	public UISprite toggleSp;
	public UISprite icon;
	public UISprite iconBG;
	public UILabel lb_qty;
	[SerializeField]
	private string selectConsSpName;
	[SerializeField]
	private string unselectConsSpName;
	public GameObject contentGroup;
	public UISprite sp_comingSoon;
	
	public int cost;
	
	public void SetButton(string iconName,int costNum,bool useState,bool free)
	{
		icon.spriteName = iconName;
		icon.MakePixelPerfect();
		// Scales a wide icon down to 80 px wide and keeps its aspect. Example: 160x100 becomes
		// 80x50. Height is set before width so the old width is still used in the ratio.
		if(icon.width > 80)
		{
			icon.height = 80 * icon.height / icon.width;
			icon.width = 80;
		}

		cost=costNum;
		FreeCons(free);
		UseCons(useState);
	}
	
	public void FreeCons(bool isFree)
	{
		if(isFree)
		{
			lb_qty.text = "FREE";
		}
		else
		{
			// "N0" gives whole numbers with group separators, e.g. 1500 becomes "1,500" in English
			// cultures.
			lb_qty.text= cost.ToString("N0");
		}
		
		
	}

	public void UseCons(bool useState)
	{
		toggleSp.enabled = useState;
		iconBG.spriteName = useState ? selectConsSpName : unselectConsSpName;
	}

	public void Lock(bool lockBtn)
	{
		contentGroup.SetActive(!lockBtn);
		sp_comingSoon.enabled = lockBtn;

		// Turning the collider off keeps a locked button from receiving touches.
		collider.enabled = !lockBtn;
	}





}
