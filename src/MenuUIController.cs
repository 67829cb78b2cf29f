/*
 * Runs the main menu scene. It fits the UI camera to the screen, wires save and board events, and
 * switches between a leaderboard page and an upgrade page, with the current page held in state.
 * InitController waits for the character unlock checks, then sets up the account, character,
 * leaderboard and upgrade boards and shows the leaderboard page. Board buttons arrive as int ids,
 * are cast to each board's enum, and lead to popups, page changes, purchases or the start of a
 * run. Upgrade and consumable picks share currentSelectIdx and the two select flags, and
 * consumable picks reserve coins in the save through TempUsedCoins before a run loads.
 */
using System;
using System.Collections;
using UnityEngine;

// UI/主頁需與遊戲設定存檔之間做關聯
public class MenuUIController : MonoBehaviour
{

    /// <summary>
    /// The two menu pages. Update, the button handlers and UpdateMenuBoards branch on this value to
    /// decide what Escape, NEXT, BACK, RELOAD and the login options do.
    /// </summary>
    public enum MenuState : int
    {
        Leaderboard,
        Upgrade,
    }
    #region Constants
    #endregion

    #region Public Properties

    // Size effect
    [SerializeField]
    private float minScreenScale = 1.5f;

    #region Camera
    // 01 Set UI camera
    [SerializeField]
    private Camera uiCamera;
    /// <summary>
    /// Background scaled by the same factor as the camera size in Awake, so it still covers the
    /// larger view on narrow screens.
    /// </summary>
    [SerializeField]
    private GameObject screenBG;
    #endregion

    #region Boards
    public TipsBoard tipsBoard;

    public AccountBorad board_ac;
    public MenuButtonBorad board_btn;
    public CharacterBoard board_char;
    public LeaderBoard board_leader;
    public UpgradeBoard board_upgrade;
    
    /// <summary>
    /// Order of the upgrade buttons. SetupUpgradeBoard fills upgradesList in this same order, so a
    /// button index is also an index into upgradesList.
    /// </summary>
    [SerializeField]
    private UpgradesType[] upgradesBtnSeq;
    /// <summary>
    /// Rebuilt by SetupUpgradeBoard and changed in place after each purchase; StartInGame passes it
    /// to PrepareNewInGame.
    /// </summary>
    [SerializeField]
    private Upgrades[] upgradesList;

    /// <summary>
    /// Order of the consumable buttons. consumablesList is built in this order, so the click
    /// handlers use one idx for both arrays, and UpdateConsumables finds an index with
    /// Array.IndexOf.
    /// </summary>
    [SerializeField]
    private ConsumablesType[] consumablesBtnSeq;
    [SerializeField]
    private Consumables[] consumablesList;

    /// <summary>
    /// When true, the next switch to the leaderboard page shows all four boards instead of only
    /// hiding the upgrade board. That switch clears it, and InitController sets it again.
    /// </summary>
    private bool playStartAnimation = true;
    /// <summary>
    /// Current page; only UpdateMenuBoards assigns it.
    /// </summary>
    [SerializeField]
    private MenuUIController.MenuState state;

    #endregion

    /// <summary>
    /// Index of the item shown in the leader board's info panel. It points into upgradesList while
    /// selectUpgrades is set and into consumablesList while selectConsumables is set.
    /// </summary>
    private int currentSelectIdx;
    private bool selectUpgrades;
    private bool selectConsumables;
    private bool startingInGame;

    /// <summary>
    /// 用於語言更改時通知文字組件
    /// </summary>
    public static GameDelegate.VoidDelegate OnLanguageChange;
    #endregion

    #region Unity Methods

    /// <summary>
    /// Subscribes to the save's score change and to the clicks of two boards. OnDisable removes the
    /// same three handlers, so a disable and enable cycle does not stack duplicates.
    /// </summary>
    void OnEnable()
    {
        // 事件註冊
        GameSave.GetInstance().OnAllTimeHighestScoreChange += HandleOnAllTimeHighestScoreChange;
        board_btn.OnClickButton += HandleOnClickButtonInButtonBorad;
        board_leader.OnClickButton += HandleOnClickButtonInLeaderBoard;
    }

    void OnDisable()
    {
        GameSave.GetInstance().OnAllTimeHighestScoreChange -= HandleOnAllTimeHighestScoreChange;
        board_btn.OnClickButton -= HandleOnClickButtonInButtonBorad;
        board_leader.OnClickButton -= HandleOnClickButtonInLeaderBoard;
    }

    void Awake()
    {
        // Orthographic values is the half height in screen, width is camera.aspect * height
        float aspect = ((float)Screen.width / (float)Screen.height);
        // The orthographic size grows by however much the aspect falls short of minScreenScale.
        // With the default 1.5 and a 4:3 screen (aspect 1.333), the size and the background scale
        // both become 1 + 0.167 = 1.167. A 16:9 screen (1.778) keeps the scene's values.
        if (aspect < minScreenScale)
        {
            uiCamera.orthographicSize = 1.0f + (minScreenScale - aspect);
            
            screenBG.transform.localScale = Vector3.one * (1.0f + (minScreenScale - aspect));
        }

        // The coin reward hint shows only while the fan page is not marked as liked.
        if (!GameSave.GetInstance().LikedFansPage)
            board_leader.ShowFacebookCoinRewardHintSprite();

        // Find any unawared LikedFansPageRewardGiven
        if(GameSave.GetInstance().LikedFansPage && !GameSave.GetInstance().LikedFansPageRewardGiven)
        {
            // This pays the reward when LikedFansPage was saved as true but the reward flag was
            // not, as happens if the menu is left before WFFPNL_WaitAddCoin ends its wait. The
            // flag is set before the coins are added.
            GameSave.GetInstance().LikedFansPageRewardGiven = true;
            GameSave.AddCurrency(GameCurrency.COIN, General.LikeFacebookFanPageCoinReward);
        }
    }

    /// <summary>
    /// Escape acts on the pages only when no popup is shown or queued. On the leaderboard page it
    /// asks to quit, and on the upgrade page it goes back to the leaderboard. While popups are open
    /// it closes the top one, unless the last popup is of the Basic type.
    /// </summary>
    void Update()
    {
        //Android Back KeyCode.Escape
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GamePrepareManager.Instance.PopupController.NumOfPopupInScene() == 0 && GamePrepareManager.Instance.PopupController.NumOfPopupInQueue() == 0)
            {
                if (this.state == MenuState.Leaderboard)
                {
                    // An Advance popup with two labelled buttons and no close button. The callback
                    // gets 1 for the first button (quit) and 2 for the second (stay, which closes
                    // the popup).
                    Hashtable ht = new Hashtable();
                    ht.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Advance);
                    ht.Add(GamePopup.POPUP_KEY.MSG, "EXIT_MSG");
                    ht.Add(GamePopup.POPUP_KEY.BTN_LABLE_1, "EXIT_YES");
                    ht.Add(GamePopup.POPUP_KEY.BTN_LABLE_2, "EXIT_NO");
                    ht.Add(GamePopup.POPUP_KEY.HIDE_CLOSE, true);
                    ht.Add(GamePopup.POPUP_KEY.ICON_LIST, "UI_QuitGame");
                    GamePrepareManager.Instance.PopupController.PopImmediate(ht, (popId, pState, pReturnVal) =>
                    {
                        if (pState == GamePopup.PopupState.EventTrigged)
                        {
                            if (pReturnVal == 1)
                            {
                                // Quit game
                                Application.Quit();
                            }
                            else if (pReturnVal == 2)
                            {
                                // Continue
                                GamePrepareManager.Instance.PopupController.CloseByID(popId);
                            }
                        }
                    });
                }
                else if (this.state == MenuState.Upgrade)
                {
                    // Analytics timing ends for the page being left and starts for the page
                    // entered, the same pairing the NEXT and BACK buttons use.
                    FlurryManager.EndGameSessionBreakdown("Upgrade Page");
                    FlurryManager.StartGameSessionBreakdown("Main Page");
                    UpdateMenuBoards(MenuState.Leaderboard);
                    board_btn.ChangeMode(false);
                }
            }
            else
            {
                if(GamePrepareManager.Instance.PopupController.GetLastPopupType() != GamePopup.PopupType.Basic)
                    GamePrepareManager.Instance.PopupController.CloseTopPopup();
            }
        }
    }
    #endregion

    #region Events Handlers

    /// <summary>
    /// buttonId comes from MenuButtonBorad as an int and is cast to its ButtonID enum. NEXT acts
    /// only on the leaderboard page and BACK only on the upgrade page, so a press on the other page
    /// does nothing.
    /// </summary>
    private void HandleOnClickButtonInButtonBorad(int buttonId)
    {
        switch ((MenuButtonBorad.ButtonID)buttonId)
        {
            case MenuButtonBorad.ButtonID.START:
                StartInGame();
                break;

            case MenuButtonBorad.ButtonID.NEXT:
                if (this.state == MenuState.Leaderboard)
                {
                    FlurryManager.EndGameSessionBreakdown("Main Page");
                    FlurryManager.StartGameSessionBreakdown("Upgrade Page");
                    UpdateMenuBoards(MenuState.Upgrade);
                }
                break;

            // The mission popup is added to the queue rather than shown at once, so it waits
            // behind any popup already open.
            case MenuButtonBorad.ButtonID.MISSION:
                {
                    Hashtable ht = new Hashtable();
                    ht.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Mission);
                    ht.Add(GamePopup.POPUP_KEY.SHOW_BANNER, true);
                    GamePrepareManager.Instance.PopupController.AddToQueue(ht, (targetId, state, returnVal) =>
                    {
                        if (state == GamePopup.PopupState.EventTrigged)
                        {

                        }
                    });
                }
                break;

            case MenuButtonBorad.ButtonID.FREEGEM:
                break;

            case MenuButtonBorad.ButtonID.BACK:
                if (this.state == MenuState.Upgrade)
                {
                    FlurryManager.EndGameSessionBreakdown("Upgrade Page");
                    FlurryManager.StartGameSessionBreakdown("Main Page");
                    UpdateMenuBoards(MenuState.Leaderboard);
                }
                break;
        }
    }
	
	/// <summary>
	/// Starts a run once the temporary consumable purchase succeeds. The startingInGame flag blocks
	/// repeat presses while that purchase is pending, and is cleared when it reports back.
	/// </summary>
	private void StartInGame()
    {
        if (startingInGame)
            return;

        startingInGame = true;
        // The flag is cleared whatever the purchase reports, so a failed one leaves START usable.
        GameSave.GetInstance().PurchaseTempConsumables((purchased) =>
        {
            startingInGame = false;
            if (purchased)
            {
                StopAllCoroutines();

                FlurryManager.StartGameSessionBreakdown("Loading InGame Page");
          
                // The lists passed in are the current ones, so upgrades bought in this menu
                // session reach the new run.
                GamePrepareManager.Instance.PrepareNewInGame(this.upgradesList, this.consumablesList);
                AdManager.Instance.ShouldShowBanner = false;
                AdManager.Instance.ShouldShowInterstitial = false;
                Application.LoadLevel("Loading");
            }
        });
    }

    /// <summary>
    /// Callback for the option popup that the SETTING button opens. returnVal is cast to
    /// OptionBtnIndex to choose the option. Music and SFX read the setting already stored in the
    /// save and apply it; they do not flip it here.
    /// </summary>
    private void HandleOnClickSettingOption(int id, GamePopup.PopupState pState, int returnVal)
    {
        if (pState == GamePopup.PopupState.EventTrigged)
        {
            UnityEngine.Debug.Log("HandleOnClickSettingOption EventTrigged:" + returnVal);

            GamePopup.OptionPopup.OptionBtnIndex index = (GamePopup.OptionPopup.OptionBtnIndex)returnVal;
            switch (index)
            {
                case GamePopup.OptionPopup.OptionBtnIndex.Music:
                    {
                        if (GameSave.GetInstance().GetGameSettingState(GameGlobal.SettingOption.Music))
                        {
                            AudioManager.PlayMusic();
                        }
                        else
                        {
                            AudioManager.StopMusic();
                        }
                        break;
                    }

                case GamePopup.OptionPopup.OptionBtnIndex.SFX:
                    {
                        AudioManager.PlaySFX = GameSave.GetInstance().GetGameSettingState(GameGlobal.SettingOption.SFX);
                        break;
                    }

                case GamePopup.OptionPopup.OptionBtnIndex.ControlSwitch:
                    {
                        break;
                    }

                case GamePopup.OptionPopup.OptionBtnIndex.FBLogout:
                    {
                        // The login and score panels are switched only while the leaderboard page
                        // is showing.
                        if (this.state == MenuState.Leaderboard)
                        {
                            board_leader.ShowLoginPanel();
                        }
                        break;
                    }

                case GamePopup.OptionPopup.OptionBtnIndex.FBLogin:
                    {
                        if (this.state == MenuState.Leaderboard)
                        {
                            board_leader.ShowScorePanel();
                            // 重登重新抓分數
                            if (!board_leader.scoresReady)
                            {
                                SetupLeaderBoardScore();
                            }
                        }
                        break;
                    }

                case GamePopup.OptionPopup.OptionBtnIndex.Opening:
                    {
                        Hashtable ht = new Hashtable();
                        ht.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Confirm);
                        ht.Add(GamePopup.POPUP_KEY.MSG, "LOAD_OPENING");
                        ht.Add(GamePopup.POPUP_KEY.BTN_LABLE_1, "Yes");

                        GamePrepareManager.Instance.PopupController.PopImmediate(ht, (popId, ps, pReturnVal) =>
                        {
                            if (ps == GamePopup.PopupState.EventTrigged)
                            {
                            }
                        });

                        break;
                    }

                case GamePopup.OptionPopup.OptionBtnIndex.Notification:
                    {
                        break;
                    }

                case GamePopup.OptionPopup.OptionBtnIndex.Crdits:
                    {
                        Hashtable ht = new Hashtable();
                        ht.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Credits);
                        GamePrepareManager.Instance.PopupController.PopImmediate(ht, (popId, ps, pReturnVal) =>
                        {
                            if (ps == GamePopup.PopupState.EventTrigged)
                            {

                            }
                        });
                        break;
                    }

                case GamePopup.OptionPopup.OptionBtnIndex.Languages:
                    {
                        Hashtable ht = new Hashtable();
                        ht.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Languages);
                        ht.Add(GamePopup.POPUP_KEY.SELECTED_INDEX, GameSave.GetInstance().LanguagesIndex);
                        GamePrepareManager.Instance.PopupController.PopImmediate(ht, (popId, ps, pReturnVal) =>
                        {
                            if (ps == GamePopup.PopupState.EventTrigged)
                            {
                                // pReturnVal is used directly as an index into
                                // Localization.knownLanguages. It is then saved as LanguagesIndex,
                                // the same value passed in as SELECTED_INDEX, so the popup reopens
                                // on the chosen entry.
                                Localization.language = Localization.knownLanguages[pReturnVal];
                                // Save options
                                GameSave.GetInstance().LanguagesIndex = pReturnVal;

                                // Listeners on the static OnLanguageChange are told only after
                                // both the language and the save have been updated.
                                if (OnLanguageChange != null)
                                {
                                    OnLanguageChange.Invoke();
                                }
                            }
                        });
                        break;
                    }

                case GamePopup.OptionPopup.OptionBtnIndex.GPlugSignOut:
                    {
                        break;
                    }

                case GamePopup.OptionPopup.OptionBtnIndex.GPlugSignIn:
                    {
                        break;
                    }
            }
        }
        else if (pState == GamePopup.PopupState.Closing)
        {
        }
    }


    /// <summary>
    /// buttonId comes from LeaderBoard as an int and is cast to its ButtonID enum.
    /// </summary>
    private void HandleOnClickButtonInLeaderBoard(int buttonId)
    {
        switch ((LeaderBoard.ButtonID)buttonId)
        {
            case LeaderBoard.ButtonID.DAILYBONUS:
                {
                    Hashtable ht = new Hashtable();
                    ht.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.DailyBonus);
                    // The popup gets the bonus table rows, the count of bonuses already collected
                    // and the play day count. ProcessGetDailyBonus runs when the popup reports its
                    // event.
                    ht.Add(GamePopup.POPUP_KEY.DAILYBONUSD_ATA, GamePrepareManager.Instance.DailyBonusManager.GetDailyBonusStatsRows());
                    ht.Add(GamePopup.POPUP_KEY.BONUS_GOT, GameSave.GetInstance().BonusGotCount);
                    ht.Add(GamePopup.POPUP_KEY.BONUS_GIVE, GameSave.GetInstance().NumOfPlayDay);
                    ht.Add(GamePopup.POPUP_KEY.SHOW_BANNER, true);
                    GamePrepareManager.Instance.PopupController.PopImmediate(ht, (id, state, returnVal) =>
                    {
                        if (state == GamePopup.PopupState.EventTrigged)
                        {
                            GamePrepareManager.Instance.DailyBonusManager.ProcessGetDailyBonus();
                        }
                    });
                    break;
                }

            case LeaderBoard.ButtonID.COLLECTION:
                {
                    Hashtable ht = new Hashtable();
                    ht.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Collection);
                    ht.Add(GamePopup.POPUP_KEY.SHOW_BANNER, true);
                    GamePrepareManager.Instance.PopupController.PopImmediate(ht, (id, state, returnVal) =>
                    {
                    });
                    break;
                }

            case LeaderBoard.ButtonID.SETTING:
                {
                    Hashtable ht = new Hashtable();
                    ht.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Option);
                    ht.Add(GamePopup.POPUP_KEY.SHOW_BANNER, true);
                    // HandleOnClickSettingOption receives every event from the option popup.
                    GamePrepareManager.Instance.PopupController.PopImmediate(ht, HandleOnClickSettingOption);
                    break;
                }

            case LeaderBoard.ButtonID.NEWS:
                {
                    break;
                }

            case LeaderBoard.ButtonID.LOGIN:
                {
                    // If the page is not yet liked, a prompt comes first and the coin reward
                    // follows. Once it is liked, the button only opens the page.
                    if(!GameSave.GetInstance().LikedFansPage)
                    {
                        WhenFacebookFanPageNotLiked();
                    }
                    else
                    {
                        Application.OpenURL(General.FacebookFanPageURL);
                    }
                    break;
                }

            case LeaderBoard.ButtonID.BUY:
                {
                    ProcessBuy();
                    break;
                }

            case LeaderBoard.ButtonID.RELOAD:
                {
                    // Applies the current page again through UpdateMenuBoards without changing it.
                    UpdateMenuBoards(this.state);
                    break;
                }

            case LeaderBoard.ButtonID.G_PLUS:
                {
                    break;
                }

            case LeaderBoard.ButtonID.G_PLAY:
                {
                    break;
                }

            case LeaderBoard.ButtonID.ADD_FRIEND:
                {
                    break;
                }
        }
    }
    #endregion


    private void LoginFB()
    {
    }

    /// <summary>
    /// Queues a confirm popup. OK (returnVal 1) marks the page liked, opens it, starts the delayed
    /// coin reward and hides the hint. The popup is closed on every triggered event, whatever the
    /// button.
    /// </summary>
    private void WhenFacebookFanPageNotLiked()
    {
        Hashtable ht = new Hashtable();
        ht.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Confirm);
        ht.Add(GamePopup.POPUP_KEY.MSG, "LIKE_FACEBOOK_PAGE_MSG");
        ht.Add(GamePopup.POPUP_KEY.BTN_LABLE_1, "OK");
        GamePrepareManager.Instance.PopupController.AddToQueue(ht, (id, state, returnVal) =>
        {
            if (state == GamePopup.PopupState.EventTrigged)
            {
                if (returnVal == 1)
                {
                    GameSave.GetInstance().LikedFansPage = true;
                    Application.OpenURL(General.FacebookFanPageURL);
                    // The like flag is saved before the wait. If the menu ends first, Awake on a
                    // later load pays the reward.
                    StartCoroutine(WFFPNL_WaitAddCoin());
                    board_leader.HideFacebookCoinRewardHintSprite();
                }
                GamePrepareManager.Instance.PopupController.CloseByID(id);
            }
            else if (state == GamePopup.PopupState.Closing)
            {

            }
        });
    }

    /// <summary>
    /// Waits about two seconds by adding up Time.deltaTime, which is scaled, so the wait does not
    /// advance while timeScale is 0. It then marks the reward as given and adds the coins.
    /// </summary>
    IEnumerator WFFPNL_WaitAddCoin()
    {
        float t = 0;
        while(t < 2)
        {
            t += Time.deltaTime;
            yield return null;
        }

        GameSave.GetInstance().LikedFansPageRewardGiven = true;
        GameSave.AddCurrency(GameCurrency.COIN, General.LikeFacebookFanPageCoinReward);
    }

    /// <summary>
    /// The boards are set up only when the hamster check and then the sidekick check both report
    /// success. If either fails, no board is set up and no page is shown.
    /// </summary>
    public void InitController()
    {
        // SideKick data is isolate, need to check by every time startups
        GamePrepareManager.Instance.CharacterManager.CheckUnlockHamster((checkHsSuccess) =>
        {
            if (checkHsSuccess)
            {
                GamePrepareManager.Instance.CharacterManager.CheckUnlockSideKick((checkSkSuccess) =>
                {
                    if (checkSkSuccess)
                    {
                        // Setting this makes the UpdateMenuBoards call below play the full entry
                        // of the boards. SetupUpgradeBoard runs before that call because the
                        // upgrade page reads upgradesList by index.
                        this.playStartAnimation = true;
                        SetupAccountBorad();
                        SetupCharacterBoard();
                        SetupLeaderBoard();
                        SetupUpgradeBoard();

                        FlurryManager.EndGameSessionBreakdown("Loading Menu Page");
                        FlurryManager.StartGameSessionBreakdown("Main Page");
                        UpdateMenuBoards(MenuState.Leaderboard);
                    }
                });
            }
        });
    }

    /// <summary>
    /// When a bonus is due, its popup is queued after 0.1 seconds and the rate prompt is skipped
    /// for this call. Otherwise the rate prompt may be queued.
    /// </summary>
    public void ShowDailyBonus()
    {
        if (GamePrepareManager.Instance.DailyBonusManager.IsNeedToProcessBonus())
        {
            StartCoroutine(WaitToProcessBonus(0.1f));
        }
        else
        {
            ShowRateGame();
        }
    }


    private void ShowRateGame()
    {
        // 遊戲第一天遊玩先不進行彈窗,直接等到第二天才進行評分
        if (!GameSave.GetInstance().IsPlayerRated && GameSave.GetInstance().NumOfPlayDay > GameSave.GetInstance().LastAskRateDay)
        {
            // Storing the current play day limits the prompt to once per play day. On day 3 with
            // LastAskRateDay 2 it shows and stores 3, then stays hidden until day 4. Once OK sets
            // IsPlayerRated it never shows again.
            GameSave.GetInstance().LastAskRateDay = GameSave.GetInstance().NumOfPlayDay;
            Hashtable ht = new Hashtable();
            ht.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Confirm);
            ht.Add(GamePopup.POPUP_KEY.MSG, "RATE");
            ht.Add(GamePopup.POPUP_KEY.BTN_LABLE_1, "OK");
            GamePrepareManager.Instance.PopupController.AddToQueue(ht, (id, state, returnVal) =>
            {
                if (state == GamePopup.PopupState.EventTrigged)
                {
                    if (returnVal == 1)
                    {
                        FlurryManager.LogRatingConfirm(GameSave.GetInstance().NumOfPlayDay);
                        GameSave.GetInstance().IsPlayerRated = true;
                        Application.OpenURL("market://details?id=com.example.game");
                    }
                    GamePrepareManager.Instance.PopupController.CloseByID(id);
                }
                else if (state == GamePopup.PopupState.Closing)
                {
                    // A close of the popup is logged as a rating exit.
                    FlurryManager.LogRatingExit();
                }
            });
        }
    }
    /// <summary>
    /// Picks one start flow, in this order. A started in-game tutorial shows the play tips.
    /// Otherwise an unfinished menu tutorial shows the menu tips, which then lead to
    /// ShowDailyBonus. Otherwise the daily bonus or rate prompt runs and the buttons start their
    /// tween.
    /// </summary>
    public void ShowTips()
    {
        if (GameSave.GetInstance().InGameTutorialProcess == GameSave.InGameTutState.STARTED)
        {
            ShowPlayTips();
        }
        else if (GameSave.GetInstance().MenuTutorialProcess != GameSave.MenuTutorialState.END)
        {
            ShowMenuTips();
        }
        else
        {
            ShowDailyBonus();
            board_btn.StartTweenBtn();
        }
    }

    /// <summary>
    /// When the play tips finish, the menu tutorial moves to PLAY_BTN and a run starts through
    /// StartInGame, which still waits for the consumable purchase to succeed.
    /// </summary>
    public void ShowPlayTips()
    {
        tipsBoard.ShowPlayTips(()=>
        {
            GameSave.GetInstance().MenuTutorialProcess = GameSave.MenuTutorialState.PLAY_BTN;
            StartInGame();
        });
    }

    public void ShowMenuTips()
    {
        tipsBoard.ShowMenuTips(()=>
        {
            ShowDailyBonus();
        });
    }

    /// <summary>
    /// Checks again after the delay whether a bonus is due. It skips the popup if a DailyBonus
    /// popup is already in the queue, so repeated calls do not queue two.
    /// </summary>
    IEnumerator WaitToProcessBonus(float time)
    {
        yield return new WaitForSeconds(time);

        if (GamePrepareManager.Instance.DailyBonusManager.IsNeedToProcessBonus() && !GamePrepareManager.Instance.PopupController.CheckPopupInQueue(GamePopup.PopupType.DailyBonus))
        {
            Hashtable ht = new Hashtable();
            ht.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.DailyBonus);
            ht.Add(GamePopup.POPUP_KEY.DAILYBONUSD_ATA, GamePrepareManager.Instance.DailyBonusManager.GetDailyBonusStatsRows());
            ht.Add(GamePopup.POPUP_KEY.BONUS_GOT, GameSave.GetInstance().BonusGotCount);
            ht.Add(GamePopup.POPUP_KEY.BONUS_GIVE, GameSave.GetInstance().NumOfPlayDay);
            ht.Add(GamePopup.POPUP_KEY.SHOW_BANNER, true);
            GamePrepareManager.Instance.PopupController.AddToQueue(ht, (id, state, returnVal) =>
            {
                if (state == GamePopup.PopupState.EventTrigged)
                {
                    GamePrepareManager.Instance.DailyBonusManager.ProcessGetDailyBonus();
                }
            });
        }
    }

    #region Sub UI elements

    #region AccountBorad
    private void SetupAccountBorad()
    {
        board_ac.Setup();
        
        int rank = GameSave.GetInstance().PlayerRank;
        Debug.Log("SetupAccountBorad PlayerRank: "+rank);
        // The rank's stats row supplies _EXP, which is used as the maximum of the experience bar
        // for the saved rank.
        UpdateExp(rank, GameSave.GetInstance().PlayerExp, GamePrepareManager.Instance.PlayerDataManager.GetRankStatsRow(rank)._EXP);
    }

    public void UpdateAccountBoard()
    {

    }

    public void UpdateExp(int rank, int exp, int maxExp)
    {
        board_ac.UpdateExp(rank, exp, maxExp);
    }

    #endregion

    #region CharacterBoard
    private void SetupCharacterBoard()
    {
        // The selected indexes in the save are looked up with index + 1 to get the stats rows. The
        // sidekick is drawn only when its saved level is above 0.
        GoogleFu.HamsterStatsRow hsRow = GamePrepareManager.Instance.CharacterManager.GetHamsterStatsRow(GameSave.GetInstance().SelectedHamsterIDX + 1);
        GoogleFu.SideKickStatsRow skRow = GamePrepareManager.Instance.CharacterManager.GetSideKickStatsRow(GameSave.GetInstance().SelectedSidekickIDX + 1);

        board_char.Setup(hsRow._SKIN, skRow._SKIN, GameSave.GetInstance().GetSidekickLevel(skRow._SIDEKICKID) > 0);

        // The click delegates are assigned, not added, so another setup replaces them rather than
        // stacking them.
        board_char.onClickHamster = OnClickHamster;
        board_char.onClickSideKick = OnClickSideKick;
    }

    private void OnClickHamster()
    {
        Hashtable ht = new Hashtable();
        ht.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Hamster);
        ht.Add(GamePopup.POPUP_KEY.SHOW_BANNER, true);
        GamePrepareManager.Instance.PopupController.AddToQueue(ht, (targetId, state, returnVal) =>
        {
            if (state == GamePopup.PopupState.Closing)
            {
                // Hamster data is saved when the hamster popup closes, not on each change inside
                // it.
                GameSave.GetInstance().SaveHamsterData();
            }
        });
    }

    private void OnClickSideKick()
    {
        GamePrepareManager.Instance.CharacterManager.ShowSideKickPopup();
    }

    public void ChangeHamster(string skinID)
    {
        board_char.ChangeHamster(skinID);
    }

    public void ChangeSidekick(string skinID, bool show)
    {
        board_char.ChangeSideKick(skinID, show);
    }

    #endregion

    #region LeaderBoard
    private void SetupLeaderBoard()
    {
        // N0 formats with group separators and no decimals in the current culture; 1234567 shows
        // as 1,234,567 in en-US. The change handler below uses the same format.
        board_leader.LocalScore = GameSave.GetInstance().HighestGameScoreAllTime.ToString("N0");
    }

    void HandleOnAllTimeHighestScoreChange (int score)
    {
        board_leader.LocalScore = score.ToString("N0");
    }

    public void SetupLeaderBoardScore()
    {

    }

    #endregion

    #region UpgradeBoard
    /// <summary>
    /// Looks up each upgrade and consumable in the order of the serialized sequences and hands them
    /// to the board. It then selects upgrade 0 and shows it in the info panel. IsUpgradesDefined
    /// with level + 1 tells the panel whether a next level exists. Reading index 0 requires
    /// upgradesBtnSeq to hold at least one entry.
    /// </summary>
    private void SetupUpgradeBoard()
    {
        int i = 0;
        this.upgradesList = new Upgrades[upgradesBtnSeq.Length];
        for (i = 0; i < upgradesBtnSeq.Length; i++)
        {
            this.upgradesList[i] = GamePrepareManager.Instance.PowerupsManager.GetUpgrades(upgradesBtnSeq[i]);
        }

        board_upgrade.OnClickUpgrades += HandleOnClickUpgradesBtn;
        board_upgrade.SetUpgradesButtons(this.upgradesList);

        this.consumablesList = new Consumables[consumablesBtnSeq.Length];
        for (i = 0; i < consumablesBtnSeq.Length; i++)
        {
            this.consumablesList[i] = GamePrepareManager.Instance.PowerupsManager.GetConsumables(consumablesBtnSeq[i]);
        }

        board_upgrade.OnClickConsumables += HandleOnClickConsumablesBtn;
        board_upgrade.SetConsumablesButtons(this.consumablesList);

        currentSelectIdx = 0;
        selectUpgrades = true;
        selectConsumables = false;
        board_upgrade.SelectItem(true, currentSelectIdx);
        board_leader.PresetInfo(this.upgradesList[currentSelectIdx], GamePrepareManager.Instance.PowerupsManager.IsUpgradesDefined(this.upgradesList[currentSelectIdx].type, this.upgradesList[currentSelectIdx].level + 1));
    }

   public void UpdateConsumables(ConsumablesType type)
    {
        // IndexOf returns -1 for a type not in consumablesBtnSeq, and then no button is updated.
        int i = Array.IndexOf(consumablesBtnSeq, type);
        if(i != -1){
             board_upgrade.UpdateConsumablesButton(consumablesList[i], i);
        }
        
    }

    #endregion


    #region Main menu boards manager
    /// <summary>
    /// Stores the page first, then animates the boards. Leaderboard: the first time, all four
    /// boards show and the login panel opens after the leader board finishes. Later, the upgrade
    /// board hides and the character board returns in its callback. Upgrade: coins are reserved for
    /// enabled consumables, the character board gives way to the upgrade board, and the info panel
    /// shows the last selected item.
    /// </summary>
    public void UpdateMenuBoards(MenuState pState)
    {
        this.state = pState;
        switch (this.state)
        {
            case MenuState.Leaderboard:
                if(playStartAnimation)
                {
                    playStartAnimation = false;
                    board_ac.ShowBoard(null);
                    board_btn.ShowBoard(null);
                    board_char.ShowBoard(null);
                    board_leader.ShowBoard(() =>
                    {
                        board_btn.ChangeMode(false);
                        board_leader.ShowLoginPanel();
                    });
                }
                else
                {
                    board_upgrade.HideBoard(() =>
                    {
                        board_btn.ChangeMode(false);
                        board_char.ShowBoard(null);
                        board_leader.ShowLoginPanel();
                    });
                }
                break;

            case MenuState.Upgrade:                
        		// Reserves coins for enabled consumables that are out of stock; see
        		// TempPurchaseConsumables.
        		TempPurchaseConsumables();
                board_char.HideBoard(() =>
                {
                    board_upgrade.ShowBoard(null);
                });
                // After a consumable click currentSelectIdx is a consumable index: that item is shown again.
                if (selectConsumables) board_leader.ShowConsumablesContent(this.consumablesList[currentSelectIdx], true);
                else board_leader.ShowUpgradesContent(this.upgradesList[currentSelectIdx], GamePrepareManager.Instance.PowerupsManager.IsUpgradesDefined(this.upgradesList[currentSelectIdx].type, this.upgradesList[currentSelectIdx].level + 1));
                board_btn.ChangeMode(true);
                break;
        }
    }

    /// <summary>
    /// Buys the selected upgrade. The coin check uses TotalCoins, UsingCoinWithLoading spends the
    /// coins, and PurchaseUpgrades runs next. Only after both succeed is the list entry reloaded
    /// and the board and panel refreshed. With a consumable selected, nothing happens.
    /// </summary>
    void ProcessBuy()
    {
        if (selectUpgrades)
        {
            // Check Coins is enough
            if (this.upgradesList[currentSelectIdx].upgradeCost > GameSave.GetInstance().TotalCoins)
            {
                // Too few coins shows a popup with the cost, and nothing is spent.
                GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency(GameCurrency.COIN, this.upgradesList[currentSelectIdx].upgradeCost);
            }
            else
            {
                // The index and type are captured before the async calls, because currentSelectIdx
                // can change while they are pending.
                int targetIdx = currentSelectIdx;
                UpgradesType targetType = this.upgradesList[currentSelectIdx].type;
                GamePrepareManager.Instance.UsingCoinWithLoading(this.upgradesList[currentSelectIdx].upgradeCost, (success) =>
                {
                    // Do upgrades
                    if (success)
                    {
                        GamePrepareManager.Instance.PowerupsManager.PurchaseUpgrades(targetType, (upgradeSuccess) =>
                        {
                            if (upgradeSuccess)
                            {
                                FlurryManager.LogPowerupUpgraded(System.Enum.GetName(typeof(UpgradesType), targetType), GameSave.GetInstance().GetUpgradesLevel(targetType, true));
                                // The entry is fetched again so its level and cost reflect the
                                // upgrade just bought.
                                this.upgradesList[targetIdx] = GamePrepareManager.Instance.PowerupsManager.GetUpgrades(targetType);
                                board_upgrade.UpdateUpgradesButtons(this.upgradesList[targetIdx], targetIdx);
                                board_leader.ShowUpgradesContent(this.upgradesList[targetIdx], GamePrepareManager.Instance.PowerupsManager.IsUpgradesDefined(targetType, this.upgradesList[targetIdx].level + 1));
                            }
                        });
                    }
                });
            }
        }
        else if (selectConsumables)
        {

        }
    }

    /// <summary>
    /// Choosing an upgrade only changes the shared selection and the info panel; the BUY button
    /// makes the purchase.
    /// </summary>
    void HandleOnClickUpgradesBtn(int idx)
    {
        AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
        currentSelectIdx = idx;
        selectUpgrades = true;
        selectConsumables = false;

        board_leader.ShowUpgradesContent(this.upgradesList[currentSelectIdx], GamePrepareManager.Instance.PowerupsManager.IsUpgradesDefined(this.upgradesList[currentSelectIdx].type, this.upgradesList[currentSelectIdx].level + 1));
    }

    /// <summary>
    /// Reserves coins for each enabled consumable whose stock is below 1 and marks each one as a
    /// temp buy.
    /// </summary>
    public void TempPurchaseConsumables()
    {
        // This runs only when at least one consumable is enabled and nothing is reserved yet
        // (TempUsedCoins == 0), so re-entering the page never double-reserves.
        if (GameSave.GetInstance().GetConsumablesStates() != 0 && GameSave.GetInstance().TempUsedCoins == 0)
        {
            int total = 0;

            foreach (ConsumablesType ty in Enum.GetValues(typeof(ConsumablesType)))
            {
                if (GameSave.GetInstance().GetConsumablesState(ty))
                {
                    if (GameSave.GetInstance().GetConsumableQty(ty, true) < 1)
                    {
                        total += GamePrepareManager.Instance.PowerupsManager.GetConsumables(ty).cost;
                        GameSave.GetInstance().SetConsumableTempBuy(ty, true);
                    }
                }
            }
            // The reservation is all or nothing. For example, two enabled items, one out of stock
            // costing 300 and one with 2 in stock, give a total of 300. With 200 Coins every temp
            // buy flag is cleared and nothing is reserved. With 500 Coins TempUsedCoins becomes
            // 300. The enabled states stay as they are either way.
            if (GameSave.GetInstance().Coins < total)
            {
                GameSave.GetInstance().ResetConsumablesTempBuy();
            }
            else
                GameSave.GetInstance().TempUsedCoins = total;
        }
    }

    /// <summary>
    /// Toggles a consumable and keeps the coin reservation in step. Turning one off refunds its
    /// cost from TempUsedCoins if it was a temp buy. Turning one on uses stock when qty is above 0.
    /// Otherwise it reserves the cost if TotalCoins covers it, or shows the not-enough-coins popup
    /// and leaves it off.
    /// </summary>
    void HandleOnClickConsumablesBtn(int idx)
    {
        AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
        // consumablesBtnSeq and consumablesList share indexes because SetupUpgradeBoard built the
        // list from the sequence.
        ConsumablesType selectedType = this.consumablesBtnSeq[idx];
        bool state = GameSave.GetInstance().GetConsumablesState(selectedType);

        UnityEngine.Debug.Log("HandleOnClickConsumablesBtn ConsumablesType:" + Enum.GetName(typeof(ConsumablesType), selectedType) + " state:" + state);

        if (state)
        {
            if (GameSave.GetInstance().GetConsumableTempBuy(selectedType))
            {
                UnityEngine.Debug.Log("HandleOnClickConsumablesBtn TempBuy");
                // Subtracting the cost undoes the amount added when this item was reserved, here
                // or in TempPurchaseConsumables.
                GameSave.GetInstance().TempUsedCoins -= this.consumablesList[idx].cost;
                GameSave.GetInstance().SetConsumableTempBuy(selectedType, false);
                state = false;
                UpdateConsumable(idx, state);
            }
            else
            {
                UnityEngine.Debug.Log("HandleOnClickConsumablesBtn Not TempBuy");
                state = false;
                UpdateConsumable(idx, state);
            }
        }
        else
        {
            int qty = GameSave.GetInstance().GetConsumableQty(selectedType, true);
            if (qty > 0)
            {
                UnityEngine.Debug.Log("HandleOnClickConsumablesBtn qty > 0");
                state = true;
                UpdateConsumable(idx, state);
            }
            else
            {
                UnityEngine.Debug.Log("HandleOnClickConsumablesBtn qty < 0");
                if (GameSave.GetInstance().TotalCoins < this.consumablesList[idx].cost)
                {
                    GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency(GameCurrency.COIN, this.consumablesList[idx].cost);
                }
                else
                {
                    // The item is marked as a temp buy and its cost is added to the reservation;
                    // coins are not taken from the save here.
                    GameSave.GetInstance().SetConsumableTempBuy(this.consumablesList[idx].type, true);
                    GameSave.GetInstance().TempUsedCoins += this.consumablesList[idx].cost;
                    state = true;
                    UpdateConsumable(idx, state);
                }
            }
        }
    }

    /// <summary>
    /// Updates the button and saves the enabled state. It then makes this consumable the current
    /// selection, so the info panel and a later switch to the upgrade page show it.
    /// </summary>
    void UpdateConsumable(int idx, bool state)
    {
        UnityEngine.Debug.Log("UpdateConsumable :" + Enum.GetName(typeof(ConsumablesType), this.consumablesBtnSeq[idx]) + " state:" + state);
        board_upgrade.UpdateConsumablesButtonState(idx, state);
        GameSave.GetInstance().SetConsumablesState(this.consumablesBtnSeq[idx], state);
        currentSelectIdx = idx;
        selectUpgrades = false;
        selectConsumables = true;

        UnityEngine.Debug.Log("ShowConsumablesContent :" + Enum.GetName(typeof(ConsumablesType), this.consumablesList[idx].type) + " state:" + state);
        board_leader.ShowConsumablesContent(this.consumablesList[idx], true);
    }

    #endregion

    #endregion
}
