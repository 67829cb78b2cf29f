using UnityEngine;

/// <summary>
/// A character's cell in the hamster and sidekick lists: name, level, skill time, description,
/// grade badge, its price while not owned, a level-up button and the selection highlight.
/// </summary>
public class CharacterTableCell : UIPopupTableCell {
    public UILabel lb_name;
    public UISpriteNumber spn_level;
    public UILabel lb_time;
    public UILabel lb_desc;
    public UISprite sp_pic;
    public UISprite sp_grade;

    public UIButton btn_levelUp;
    public GameObject go_price;
    public GameObject go_lock;
    public UILabel lb_price;
    public UISprite sp_currency;
    public UISprite sp_selected;

    public GameDelegate.IntDelegate OnClickLevelUp;

    private bool selectable;

    /// <summary>
    /// Only an owned character can be selected; an owned one shows neither price nor lock.
    /// </summary>
    public bool Selectable
    {
        get { return selectable; }
        set
        {
            selectable = value;
            if (value)
            {
                go_price.SetActive(false);
                go_lock.SetActive(false);
            }
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        EventDelegate.Add(btn_levelUp.onClick, HandleOnClickLevelUp);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        EventDelegate.Remove(btn_levelUp.onClick, HandleOnClickLevelUp);
    }

    private void HandleOnClickLevelUp()
    {
        AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
        if (OnClickLevelUp != null)
        {
            OnClickLevelUp(index);
        }
    }

    /// <summary>
    /// Shows or hides the highlight; a character that can't be selected refuses and returns false.
    /// </summary>
    public bool Select(bool select)
    {
        if (select && !Selectable)
        {
            return false;
        }
        sp_selected.enabled = select;
        return true;
    }

    /// <summary>
    /// Not owned and priced in gems, which can't be paid: the lock shows with the gem price.
    /// </summary>
    public void Lock(int gemPrice)
    {
        go_lock.SetActive(true);
        ShowPrice("UI_Gem", gemPrice);
    }

    /// <summary>
    /// Not owned but buyable: the price shows in coins or coupons.
    /// </summary>
    public void UnLock(GameCurrency currency, int price)
    {
        go_lock.SetActive(false);
        ShowPrice(currency == GameCurrency.COIN ? "UI_Coins" : "UI_Coupon", price);
    }

    private void ShowPrice(string currencySprite, int price)
    {
        go_price.SetActive(true);
        sp_currency.spriteName = currencySprite;
        lb_price.text = price == 0 ? "FREE" : price.ToString("N0");
    }

    public string GetGradeSpriteName(int grade)
    {
        return "UI_Icon_Badge" + grade.ToString("00");
    }
}
