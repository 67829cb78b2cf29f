/*
 * Shows one upgrade: the icon is capped in width, and the level appears both as a number and as a
 * background sprite chosen per five-level tier, with its fill showing progress within that tier.
 * Select and Unselect swap the icon background, and Lock hides the content and shows the
 * coming-soon sprite.
 */
using UnityEngine;

public class UpsButton : MonoBehaviour {

    public UIEventTrigger eventTrigger;

    public UISprite icon;
    public UISprite iconBG;
    public UISprite levelBG;
    public UILabel level;
    public GameObject contentGroup;
    public UISprite sp_comingSoon;

    public string[] levelSpNames;

    [SerializeField]
    private string selectUpgsSpName;

    [SerializeField]
    private string unselectUpgsSpName;
    


    #region Public methods

    public void SetButton (string iconName, int lvNum) {
        icon.spriteName = iconName;
        icon.MakePixelPerfect();
        // Icons wider than 80 are scaled down with the aspect ratio kept: 160×100 becomes 80×50,
        // using integer division.
        if (icon.width > 80) {
            icon.height = 80 * icon.height / icon.width;
            icon.width = 80;
        }

        level.text = lvNum.ToString();

        // Level 7 gives tier 1 with fill (1 + 1) / 5 = 0.4, and level 5 gives tier 0 with fill 1.
        // Tiers beyond levelSpNames keep the previous sprite.
        int idx = (lvNum - 1) / 5 ;
        if(idx < levelSpNames.Length) {
            levelBG.spriteName = levelSpNames[idx];
        }

        levelBG.fillAmount = ((lvNum - 1) % 5 + 1F) / 5F;

    }

    public void Unselect () {
        iconBG.spriteName = unselectUpgsSpName;
    }
    
    public void Select () {
        iconBG.spriteName = selectUpgsSpName;
    }

    public void Lock (bool lockBtn) {
        contentGroup.SetActive(!lockBtn);
        sp_comingSoon.enabled = lockBtn;
        // The button's own collider is disabled while it is locked.
        collider.enabled = !lockBtn;
    }
    #endregion
}
