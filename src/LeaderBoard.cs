/*
 * Drives the main menu's side board, which shows one of three panels at a time: the score list,
 * the login prompt or an info panel for a selected upgrade or consumable. Panel switches go
 * through the gate's close-and-reopen transition, and the visible panel is swapped only inside
 * that transition's callback. Every button press becomes a single OnClickButton event carrying a
 * ButtonID as an int, so the owner decides what each button does. The board also follows
 * consumable quantity changes from GameSave so that an open consumable info panel keeps its count
 * current.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeaderBoard : UIBoard
{
    /// <summary>
    /// Values travel through OnClickButton cast to int, so listeners must compare against these
    /// numbers. RELOAD is raised by OnLocalize rather than by any button.
    /// </summary>
    public enum ButtonID
    {
        DAILYBONUS = 0,
        COLLECTION = 1,
        SETTING = 2,
        NEWS = 3,
        LOGIN = 4,
        BUY = 5,
        RELOAD = 6,
        G_PLUS = 7,
        G_PLAY = 8,
        ADD_FRIEND = 9,
    };

    /// <summary>
    /// Raised on release, not on press, and with a null check each time, so a board with no
    /// listener ignores clicks.
    /// </summary>
    public event GameDelegate.IntDelegate OnClickButton;

	public UIGate gate;

    //user interface instance
    [SerializeField]
    private UIPanel 			infoPanel;            //item info panel

    [SerializeField]
    private UIScorePanel    scorePanel;             //scores panel

    [SerializeField]
    private UIPanel         loginPanel;             //login panel

    [SerializeField]
    private UILabel 			lb_name;            //label for items name in small panel

    [SerializeField]
    private UISprite 			sp_icon;            //item icon in small panel

    [SerializeField]
    private UILabel 			lb_desc;            //item description in small panel

    [SerializeField]
    private UISprite 			sp_btnIcon;         //item button icon in small panel

    [SerializeField]
    private UILabel	 			lb_price;           //label for item price in small panel

    [SerializeField]
    private UILabel      	lb_score;           //label for showing score in small panel

    [SerializeField]
    private GameObject      go_qty;             //quantity object

    [SerializeField]
    private UILabel         lb_qty;             //quantity label

    [SerializeField]
    private UIEventListener 	btn_buy;            //the buy button in small panel

    [SerializeField]
    private UIEventListener 	btn_login;          //the login button in small panel

    [SerializeField]
    private UIEventListener 	btn_dailyBonus;     //daily login bonus button

    [SerializeField]
    private UIEventListener 	btn_collection;     //collection button

    [SerializeField]
    private UIEventListener	 	btn_setting;        //setting button

    [SerializeField]
    private UIEventListener 	btn_news;           //news button

    [SerializeField]
    private UIEventListener 	btn_g_plus;

    [SerializeField]
    private UIEventListener 	btn_g_play;

	[SerializeField]
	private GameObject facebookCoinRewardSprite;

    /// <summary>
    /// Set to true by SetupScores and never set back to false in this class.
    /// </summary>
    public bool scoresReady 										= false;

    /// <summary>
    /// The consumable last passed to ShowConsumablesContent. The quantity-change handler uses it to
    /// tell whether an incoming change belongs to the item on screen.
    /// </summary>
    private Consumables currentShowConsumable           = null;
    private List<object>                    scoreList   = new List<object>();
     
    //set small panel score
    public string LocalScore
	{
		get { return lb_score.text; }
		set { lb_score.text = value; }
	}

	/// <summary>
	/// These subscriptions mirror those removed in OnDisable, so a disabled board gets no button
	/// callbacks, and the GameSave instance stops calling into it while it is disabled.
	/// </summary>
	private void OnEnable()
	{
		btn_buy.onPress += HandleOnClickBuyBtn;
		btn_dailyBonus.onPress += HandleOnClickDailyBonus;
		btn_collection.onPress += HandleOnClickCollection;
		btn_setting.onPress += HandleOnClickSetting;
		btn_news.onPress += HandleOnClickNews;
        btn_login.onPress += HandleOnClickLoginBtn;
        btn_g_plus.onPress += HandleOnClickGPlusBtn;
        btn_g_play.onPress += HandleOnClickGPlayBtn;
        scorePanel.onClickAddFriend += this.HandleonClickAddFriend;

        GameSave.GetInstance().OnConsumableQtyChange += HandleOnConsumableQtyChange;
	}
	
	private void OnDisable()
	{
		btn_buy.onPress -= HandleOnClickBuyBtn;
		btn_dailyBonus.onPress -= HandleOnClickDailyBonus;
		btn_collection.onPress -= HandleOnClickCollection;
		btn_setting.onPress -= HandleOnClickSetting;
		btn_news.onPress -= HandleOnClickNews;
        btn_login.onPress -= HandleOnClickLoginBtn;
        btn_g_plus.onPress -= HandleOnClickGPlusBtn;
        btn_g_play.onPress -= HandleOnClickGPlayBtn;
        scorePanel.onClickAddFriend -= this.HandleonClickAddFriend;

        GameSave.GetInstance().OnConsumableQtyChange -= HandleOnConsumableQtyChange;
	}
	
	/// <summary>
	/// The listener reports state true when the button goes down, which only plays a sound, and
	/// false when it is released, which raises the event. The other button handlers below follow
	/// the same pattern but play the NEXT sound.
	/// </summary>
	private void HandleOnClickBuyBtn(GameObject go,bool state)
	{
        if (state)
        {
            AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.PURCHASE);
        }
		else
		{
			if(OnClickButton != null)
				OnClickButton((int)ButtonID.BUY);
		}
	}

    private void HandleOnClickLoginBtn(GameObject go, bool state)
    {
        if (state)
        {
            AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
        }
        else
        {
            if (OnClickButton != null)
                OnClickButton((int)ButtonID.LOGIN);
        }
    }
	
	private void HandleOnClickDailyBonus(GameObject go,bool state)
	{
        if(state)
        {
            AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
        }
		else
		{
			if(OnClickButton != null)
				OnClickButton((int)ButtonID.DAILYBONUS);
		}
	}
	
	private void HandleOnClickCollection(GameObject go,bool state)
	{
        if (state)
        {
            AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
        }
		else
		{
			if(OnClickButton != null)
				OnClickButton((int)ButtonID.COLLECTION);
		}
	}
	private void HandleOnClickSetting(GameObject go,bool state)
	{
        if (state)
        {
            AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
        }
		else
		{
			if(OnClickButton != null)
				OnClickButton((int)ButtonID.SETTING);
		}
	}
	
	private void HandleOnClickNews(GameObject go,bool state)
	{
        if (state)
        {
            AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
        }
		else
		{
			if(OnClickButton != null)
				OnClickButton((int)ButtonID.NEWS);
		}
	}
    private void HandleOnClickGPlusBtn(GameObject go, bool state)
    {
        if (state)
        {
            AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
        }
        else
        {
            if (OnClickButton != null)
                OnClickButton((int)ButtonID.G_PLUS);
        }
    }

    private void HandleOnClickGPlayBtn(GameObject go, bool state)
    {
        if (state)
        {
            AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
        }
        else
        {
            if (OnClickButton != null)
                OnClickButton((int)ButtonID.G_PLAY);
        }
    }

    /// <summary>
    /// Comes from the score panel's own event rather than a press listener, so no sound is played
    /// here.
    /// </summary>
    private void HandleonClickAddFriend()
    {
        if (OnClickButton != null)
        {
            OnClickButton((int)ButtonID.ADD_FRIEND);
        }
    }
    /// <summary>
    /// Flags scores as ready before handing the data to the score panel.
    /// </summary>
    public void SetupScores(List<object> scoreData)
    { 
        scoresReady = true;
        scorePanel.SetupScore(scoreData);
    }
	
    //display score panel
    public void ShowScorePanel()
    {
        // The three panels are switched only when the gate callback gets false. After the switch
        // exactly one of infoPanel, scorePanel and loginPanel is active.
        gate.CloseAndReopen(0.2f, 0.2f, (boolValue) =>
        {
            if (!boolValue)
            {
                infoPanel.cachedGameObject.SetActive(false);
                scorePanel.cachedGameObject.SetActive(true);
                loginPanel.cachedGameObject.SetActive(false);
            }
        });
    }

    //display login panel
    public void ShowLoginPanel()
    {
        gate.CloseAndReopen(0.2f, 0.2f, (boolValue) =>
            {
                if (!boolValue)
                {
                    infoPanel.cachedGameObject.SetActive(false);
                    scorePanel.cachedGameObject.SetActive(false);
                    loginPanel.cachedGameObject.SetActive(true);
                }
            });
    }

    //display info panel
	public void ShowInfoPanel(GameDelegate.VoidDelegate callback)
	{
		// The caller's callback runs before the info panel is activated, so its labels are filled
		// while the panel is still hidden during the transition.
		gate.CloseAndReopen(0.2f, 0.2f, (boolValue) =>
		{
		    if (!boolValue)
            {
				if(callback != null)
					callback();
                infoPanel.cachedGameObject.SetActive(true);
                scorePanel.cachedGameObject.SetActive(false);
                loginPanel.cachedGameObject.SetActive(false);
            }
		});
	}
	
	/// <summary>
	/// Unlike ShowUpgradesContent, this writes the raw name and description without localization or
	/// level formatting. It uses the literal "MAX" as the price when the upgrade cannot be bought.
	/// </summary>
	public void PresetInfo(Upgrades content, bool canbuy = true)
	{
		lb_name.text = content.name;
		sp_icon.spriteName = content.icon;
        sp_icon.MakePixelPerfect();
        lb_desc.text = content.desc;
        btn_buy.gameObject.SetActive(canbuy);
		if (canbuy)
			lb_price.text = content.upgradeCost.ToString();
		else
			lb_price.text = "MAX";
	}
    public void ShowUpgradesContent(Upgrades content, bool canbuy = true)
    {
        // If another panel is showing, the content is filled inside the gate transition. If the
        // info panel is already up, the labels are overwritten at once with no transition.
        if (scorePanel.cachedGameObject.activeSelf || loginPanel.cachedGameObject.activeSelf)
        {
			ShowInfoPanel(()=>{
            if(canbuy)
                lb_name.text = string.Format(Localization.Get(content.name), content.level);
			else
				lb_name.text = string.Format(Localization.Get(content.name), Localization.Get("MAX"));
			
            sp_icon.spriteName = content.icon;
            sp_icon.MakePixelPerfect();
            lb_desc.text = Localization.Get(content.desc);
            btn_buy.gameObject.SetActive(canbuy);
            go_qty.SetActive(false);
			if (canbuy)
				lb_price.text = content.upgradeCost.ToString();
			else
				lb_price.text = Localization.Get("LEVEL_MAXED");
			});
        }
        else
        {
            // This branch runs when the info panel is already showing, or when no panel is active.
            if(canbuy)
                lb_name.text = string.Format(Localization.Get(content.name), content.level);
            else
                lb_name.text = string.Format(Localization.Get(content.name), Localization.Get("MAX"));
				
            sp_icon.spriteName = content.icon;
            sp_icon.MakePixelPerfect();
            lb_desc.text = Localization.Get(content.desc);
            btn_buy.gameObject.SetActive(canbuy);
            go_qty.SetActive(false);
			if (canbuy)
				lb_price.text = content.upgradeCost.ToString("N0");
			else
				lb_price.text = Localization.Get("LEVEL_MAXED");
        }
    }
	
	/// <summary>
	/// Raises RELOAD so the owner can refill any text that depends on the current language.
	/// </summary>
	private void OnLocalize()
	{
        if (OnClickButton != null)
            OnClickButton((int)ButtonID.RELOAD);
	}

    /// <summary>
    /// Updates the label only when the info panel is active and showing a consumable whose type
    /// matches the changed type. Changes to other types, or changes while another panel is open,
    /// are ignored.
    /// </summary>
    private void HandleOnConsumableQtyChange(int typeVal, int qtyVal)
    {
        if (infoPanel.cachedGameObject.activeSelf && currentShowConsumable != null && (int)currentShowConsumable.type == typeVal)
        {
            lb_qty.text = string.Format(Localization.Get("CURRENT_PU"), qtyVal);
        }
    }
    /// <summary>
    /// Records the consumable before either branch runs, so later quantity changes match it even
    /// while the deferred fill is still waiting for the gate.
    /// </summary>
    public void ShowConsumablesContent(Consumables content, bool canbuy = true)
    {
        currentShowConsumable = content;
        
        if (scorePanel.cachedGameObject.activeSelf || loginPanel.cachedGameObject.activeSelf)
        {
			ShowInfoPanel(()=>{
            lb_name.text = Localization.Get(content.name);
            sp_icon.spriteName = content.icon;
            sp_icon.MakePixelPerfect();
            lb_desc.text = Localization.Get(content.desc);

            // The count is read once when the panel is filled. Later changes reach the label
            // through HandleOnConsumableQtyChange.
            int currentconsumableNum = GameSave.GetInstance().GetConsumableQty(content.type, true);
            lb_qty.text = string.Format(Localization.Get("CURRENT_PU"), currentconsumableNum);
            // Consumables show their quantity instead of a buy button, so the buy button is hidden
            // and the quantity object is shown.
            btn_buy.gameObject.SetActive(false);
            go_qty.SetActive(true);
            });
        }
        else
        {
            lb_name.text = Localization.Get(content.name);
            sp_icon.spriteName = content.icon;
            sp_icon.MakePixelPerfect();
            lb_desc.text = Localization.Get(content.desc);

            int currentconsumableNum = GameSave.GetInstance().GetConsumableQty(content.type, true);
            lb_qty.text = string.Format(Localization.Get("CURRENT_PU"), currentconsumableNum);
            btn_buy.gameObject.SetActive(false);
            go_qty.SetActive(true);
        }
    }

    /// <summary>
    /// Toggles only the hint sprite's active state. Nothing in this class calls these two methods.
    /// </summary>
    public void ShowFacebookCoinRewardHintSprite()
    {
        facebookCoinRewardSprite.SetActive(true);
    }

    public void HideFacebookCoinRewardHintSprite()
    {
        facebookCoinRewardSprite.SetActive(false);
    }
}
