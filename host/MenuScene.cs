// The start (host): the Menu scene (build index 3), as its scene file held it: the UI Root with its UI camera and
// the menu's boards (account, buttons, characters, leader board, upgrades, tips) under MenuUIController; the
// "GameManager" object (GameManagerBuilder) with PopupController and one popup prefab per popup class
// (MenuPopups); an AudioManager with blank clips; the in-game tutorial prefab that START spawns. The AdManager
// that the Menu calls comes from the first scene (AppServices).
using System;
using GamePopup;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds the whole Menu scene and holds the widget helpers that MenuPopups and other builders
    /// share. Build runs the steps in a fixed order: audio first, then the UI Root and camera, then
    /// the GameManager and the menu, then popups and the tutorial prefab. The widget helpers each
    /// create one named child under a parent and return the component made on it.
    /// </summary>
    public static class MenuScene
    {
        /// <summary>The power-up buttons in their order on the board.</summary>
        public static readonly UpgradesType[] UpgradesOrder = { UpgradesType.LIFE, UpgradesType.SEED, UpgradesType.MAGNET, UpgradesType.DASH, UpgradesType.KATA };
        /// <summary>The items a run uses, in their order on the board; the board's fifth place is a spare.</summary>
        public static readonly ConsumablesType[] ConsumablesOrder = { ConsumablesType.ADDLIFE, ConsumablesType.PUPSEX, ConsumablesType.DASHSTART, ConsumablesType.EXTRAEXP };

        /// <summary>
        /// The order of these steps matters. GameManagerBuilder must run before the PopupController
        /// is made, because the controller is a child of prepare's game object.
        /// </summary>
        public static void Build()
        {
            BuildAudio();

            // The UI camera sits under "UI Root", and the whole menu, including its background, is
            // built under the camera object.
            GameObject root = Builder.Create("UI Root", null);
            GameObject cam = Builder.Create("Camera", root.transform);
            Camera camera = Builder.Add<Camera>(cam);
            Builder.Add<UICamera>(cam);

            GamePrepareManager prepare = GameManagerBuilder.Build();
            MenuUIController menu = BuildMenu(cam, camera);
            PopupController popups = Builder.Child<PopupController>("PopupController", prepare.gameObject);
            popups.popupPrefabs = MenuPopups.Build();
            // MenuExtraPopups.AddTo runs only after popupPrefabs holds the MenuPopups array.
            MenuExtraPopups.AddTo(popups);
            // The menu controller and the popup controller reach GamePrepareManager by field name.
            Builder.Set(prepare, "menuUIController", menu);
            Builder.Set(prepare, "popupController", popups);
            prepare.inGameTutorialPrefab = BuildInGameTutorial();
        }

        /// <summary>Music in AudioManager.GameBGM order; the menu's sound effects in AudioManager.MenuSFXIdx order (0 is the
        /// button sound, 5 the coins, 7 the level-up, as the menu plays them).</summary>
        private static void BuildAudio()
        {
            // AudioManager has no parent, so it sits at the top of the scene rather than under the
            // UI Root.
            AudioManager audio = Builder.Child<AudioManager>("AudioManager", null);
            audio.musicList = Clips(typeof(AudioManager.GameBGM));
            audio.sfxList = Clips(typeof(AudioManager.MenuSFXIdx));
            // Sound effects are switched on from the start.
            audio.playSFX = true;
        }

        /// <summary>
        /// Makes one blank clip per name of the given enum, each named after its constant.
        /// Enum.GetNames lists names by underlying value, so clip i carries the name of the
        /// constant with value i, provided the values run from 0 with no gaps. For example, with
        /// the constant of value 5 at index 5, sfxList[5] carries that constant's name.
        /// </summary>
        private static AudioClip[] Clips(Type names)
        {
            string[] list = Enum.GetNames(names);
            AudioClip[] clips = new AudioClip[list.Length];
            for (int i = 0; i < list.Length; i++) clips[i] = new AudioClip { name = list[i] };
            return clips;
        }

        private static MenuUIController BuildMenu(GameObject cam, Camera camera)
        {
            // The screen background is a child of the camera and a sibling of the "Menu" object,
            // not part of the menu controller's own subtree.
            GameObject screenBG = Sprite("ScreenBG", cam, "UI_BG_Menu").gameObject;
            GameObject go = Builder.Create("Menu", cam.transform);
            MenuUIController menu = Builder.Add<MenuUIController>(go);
            Builder.Set(menu, "uiCamera", camera);
            Builder.Set(menu, "screenBG", screenBG);
            // Each board is placed at its hidden position by Board. Boards that share the same
            // show and hide points occupy the same place on screen.
            menu.board_ac = BuildAccount(go);
            menu.board_btn = BuildButtons(go);
            menu.board_char = BuildCharacters(go);
            menu.board_leader = BuildLeaderBoard(go);
            menu.board_upgrade = BuildUpgrades(go);
            menu.tipsBoard = BuildTips(go);
            // The controller gets the same order arrays that BuildUpgrades used to name its
            // buttons, so button i on the board matches entry i of each sequence.
            Builder.Set(menu, "upgradesBtnSeq", UpgradesOrder);
            Builder.Set(menu, "consumablesBtnSeq", ConsumablesOrder);
            return menu;
        }

        /// <summary>A board slides in from its hidden place.</summary>
        private static T Board<T>(string name, GameObject parent, Vector3 show, Vector3 hide) where T : UIBoard
        {
            // Every board starts at its hide position. A board becomes visible only by moving
            // toward boardShowPos at tweeningSpeed.
            T board = Builder.Child<T>(name, parent);
            board.boardShowPos = show;
            board.boardHidePos = hide;
            board.tweeningSpeed = 2000f;
            board.transform.localPosition = hide;
            return board;
        }

        private static AccountBorad BuildAccount(GameObject parent)
        {
            // The account board slides 200 units, from y 480 down to y 280.
            AccountBorad board = Board<AccountBorad>("AccountBoard", parent, new Vector3(0, 280, 0), new Vector3(0, 480, 0));
            GameObject go = board.gameObject;
            board.coinNumber = Number("Coin_field", go, "UI_Coins");
            board.btn_addcoin = Button<UIButton>("btn_addcoin", go, "UI_Btn_Add");
            board.couponNumber = Number("Coupon_field", go, "UI_Coupon");
            board.gemNumber = Number("Gem_field", go, "UI_Gem");
            board.btn_addgem = Button<UIButton>("btn_addgem", go, "UI_Btn_Add");
            // The add-stamina button is a child of the stamina slot, not of the board.
            board.staminaSlot = Stamina(Builder.Child<StaminaSlot>("StaminaSlot", go));
            board.staminaSlot.btn_add = Button<UIButton>("btn_addStamina", board.staminaSlot.gameObject, "UI_Btn_Add");
            board.expBar = Exp(Builder.Child<ExpBar>("ExpBar", go));
            return board;
        }

        private static StaminaSlot Stamina(StaminaSlot slot)
        {
            // There is one heart sprite per GameTimeManager.MAX_HEART, named heart1 upward. The
            // same helper fills the slot on the account board and the sample slot in the stamina
            // tip.
            slot.heartSpriteList = new UISprite[GameTimeManager.MAX_HEART];
            for (int i = 0; i < slot.heartSpriteList.Length; i++) slot.heartSpriteList[i] = Sprite("heart" + (i + 1), slot.gameObject, "UI_Heart");
            slot.lb_ex = Label("lb_ex", slot.gameObject, "");
            return slot;
        }

        /// <summary>The bar's fill runs from 0 to 1 (barMax 1, as set in the scene).</summary>
        private static ExpBar Exp(ExpBar bar)
        {
            // The rank label starts as "1" and the experience label as "0%".
            bar.lb_rank = Label("lb_rank", bar.gameObject, "1");
            bar.lb_exp = Label("lb_exp", bar.gameObject, "0%");
            bar.sp_exp = Sprite("sp_exp", bar.gameObject, "UI_ExpBar");
            bar.barOffset = 0f;
            bar.barMax = 1f;
            return bar;
        }

        private static MenuButtonBorad BuildButtons(GameObject parent)
        {
            // The button board slides up 200 units, from y -450 to y -250.
            MenuButtonBorad board = Board<MenuButtonBorad>("ButtonBoard", parent, new Vector3(300, -250, 0), new Vector3(300, -450, 0));
            GameObject go = board.gameObject;
            // The play button's icon sprite name is the text of BTN_SP_START in whichever language
            // Localization holds at build time.
            UILableButton play = LableButton("btn_play", go, "BTN_SP_START");
            // The pulse tween is built disabled. It scales the play button to 1.1 and back every
            // half second once enabled, and the board gets it as btnStartTweener.
            TweenScale tween = Builder.Add<TweenScale>(play.gameObject);
            tween.style = UITweener.Style.PingPong;
            tween.to = new Vector3(1.1f, 1.1f, 1f);
            tween.duration = 0.5f;
            tween.enabled = false;
            Builder.Set(board, "btn_play", play);
            Builder.Set(board, "btn_mission", LableButton("btn_mission", go, "BTN_SP_MISSION"));
            Builder.Set(board, "btn_powerUp", LableButton("btn_powerUp", go, "BTN_SP_POWERUP"));
            Builder.Set(board, "btnStartTweener", tween);
            // The play button's background sprite is a child of the play button itself.
            Builder.Set(board, "sp_playBtnBG", Sprite("sp_playBtnBG", play.gameObject, "UI_Btn_PlayBG"));
            // These sprite and key names are set by field name, so the strings must match fields
            // that MenuButtonBorad declares.
            Builder.Set(board, "playBtnBGName", "UI_Btn_PlayBG");
            Builder.Set(board, "nextBtnBGName", "UI_Btn_NextBG");
            Builder.Set(board, "backBtnSpName", "BTN_SP_BACK");
            Builder.Set(board, "powerupBtnSpName", "BTN_SP_POWERUP");
            // Localization keys of the button sprites, in MenuButtonBorad.ButtonID order.
            Builder.Set(board, "buttonSPName", new[] { "BTN_SP_START", "BTN_SP_MISSION", "BTN_SP_FREEGEM", "BTN_SP_NEXT", "BTN_SP_BACK", "BTN_SP_POWERUP" });
            return board;
        }

        /// <summary>A button whose icon sprite is named by a Localization key.</summary>
        private static UILableButton LableButton(string name, GameObject parent, string spriteKey)
        {
            // The key is turned into a sprite name once, here, so a later change of language does
            // not rename this icon.
            UILableButton button = Button<UILableButton>(name, parent, Localization.Get(spriteKey));
            // icon is the same UISprite that Button put on the button's object.
            button.icon = button.GetComponent<UISprite>();
            return button;
        }

        private static CharacterBoard BuildCharacters(GameObject parent)
        {
            // The character board comes in from the left, moving from x -700 to x -250.
            // BuildUpgrades uses the same two positions.
            CharacterBoard board = Board<CharacterBoard>("CharacterBoard", parent, new Vector3(-250, 0, 0), new Vector3(-700, 0, 0));
            GameObject hamster = Builder.Create("Hamster", board.transform);
            board.hamster = Builder.Add<SkeletonAnimation>(hamster);
            // Resources.Load returns null when no asset exists at "Spine/MenuHamster", in which
            // case skeletonDataAsset is null.
            board.hamster.skeletonDataAsset = (SkeletonDataAsset)Resources.Load("Spine/MenuHamster", typeof(SkeletonDataAsset));
            board.btn_hamster = Builder.Add<UIButton>(hamster);
            // The hamster is built with Builder.Add rather than Button, so its UIEventListener is
            // added here by hand beside its UIButton.
            Builder.Add<UIEventListener>(hamster);
            // The slot stays when no sidekick is owned, so it can be tapped to get one.
            board.btn_sidekick = Button<UIButton>("SidekickSlot", board.gameObject, "UI_Sidekick_Slot");
            // The sidekick animator is a child of the slot button, so it moves and hides with the
            // slot.
            board.sidekick = Builder.Child<tk2dSpriteAnimator>("Sidekick", board.btn_sidekick.gameObject);
            return board;
        }

        private static LeaderBoard BuildLeaderBoard(GameObject parent)
        {
            // The leader board comes in from the right, moving from x 700 to x 250.
            LeaderBoard board = Board<LeaderBoard>("LeaderBoard", parent, new Vector3(250, 50, 0), new Vector3(700, 50, 0));
            GameObject go = board.gameObject;
            board.gate = Builder.Child<UIGate>("Gate", go);
            // The gate has three units, GateUnit1 to GateUnit3. Each starts with a fill of 0 and
            // has its own BoxCollider, so each unit takes touches on its own.
            board.gate.gateUnits = new UISprite[3];
            for (int i = 0; i < board.gate.gateUnits.Length; i++)
            {
                board.gate.gateUnits[i] = Sprite("GateUnit" + (i + 1), board.gate.gameObject, "UI_Gate");
                board.gate.gateUnits[i].fillAmount = 0f;
                Builder.Add<BoxCollider>(board.gate.gateUnits[i].gameObject);
            }

            // The info panel: the selected power-up or item, with its price and buy button.
            UIPanel info = Builder.Child<UIPanel>("InfoPanel", go);
            // Every LeaderBoard widget is set through Builder.Set by field name, so each string
            // must match a field that LeaderBoard declares.
            Builder.Set(board, "infoPanel", info);
            Builder.Set(board, "lb_name", Label("lb_name", info.gameObject, ""));
            Builder.Set(board, "sp_icon", Sprite("sp_icon", info.gameObject, null));
            Builder.Set(board, "lb_desc", Label("lb_desc", info.gameObject, ""));
            UIEventListener buy = Button<UIEventListener>("btn_buy", info.gameObject, "UI_Btn_Buy");
            Builder.Set(board, "btn_buy", buy);
            // The buy button's icon and price label are children of the buy button. The quantity
            // label sits under its own go_qty group, so the board can hide the whole group at
            // once.
            Builder.Set(board, "sp_btnIcon", Sprite("sp_btnIcon", buy.gameObject, "UI_Coins"));
            Builder.Set(board, "lb_price", Label("lb_price", buy.gameObject, ""));
            GameObject qty = Builder.Create("go_qty", info.transform);
            Builder.Set(board, "go_qty", qty);
            Builder.Set(board, "lb_qty", Label("lb_qty", qty, ""));
            // The info panel starts inactive and shows only once the board activates it. The score
            // panel is likewise deactivated inside ScorePanel.
            info.gameObject.SetActive(false);

            Builder.Set(board, "scorePanel", ScorePanel(go));

            // The login panel: liking the fan page, with the coin reward hint.
            UIPanel login = Builder.Child<UIPanel>("LoginPanel", go);
            Builder.Set(board, "loginPanel", login);
            Builder.Set(board, "btn_login", Button<UIEventListener>("btn_login", login.gameObject, "UI_Btn_LikeFacebook"));
            // The reward hint starts inactive inside the login panel.
            GameObject reward = Sprite("facebookCoinReward", login.gameObject, "UI_FB_CoinReward").gameObject;
            reward.SetActive(false);
            Builder.Set(board, "facebookCoinRewardSprite", reward);

            // The best-score title is a localized label with no field. The score label starts at
            // "0".
            Text("BestTitle", go, "BEST_SCORE");
            Builder.Set(board, "lb_score", Label("lb_score", go, "0"));
            Builder.Set(board, "btn_dailyBonus", Button<UIEventListener>("btn_dailyBonus", go, "UI_Btn_DailyBonus"));
            Builder.Set(board, "btn_collection", Button<UIEventListener>("btn_collection", go, "UI_Btn_Collection"));
            Builder.Set(board, "btn_setting", Button<UIEventListener>("btn_setting", go, "UI_Btn_Setting"));
            Builder.Set(board, "btn_news", Button<UIEventListener>("btn_news", go, "UI_Btn_News"));
            Builder.Set(board, "btn_g_plus", Button<UIEventListener>("btn_g_plus", go, "UI_Btn_GPlus"));
            Builder.Set(board, "btn_g_play", Button<UIEventListener>("btn_g_play", go, "UI_Btn_GPlay"));
            return board;
        }

        /// <summary>
        /// Builds the score panel inactive. It holds a grid, a ScoreCell prefab passed through
        /// Builder.Fill, a bare AddFriendCell prefab, an add-friend button and an empty
        /// "addFrdcell" holder.
        /// </summary>
        private static UIScorePanel ScorePanel(GameObject parent)
        {
            UIScorePanel panel = Builder.Child<UIScorePanel>("ScorePanel", parent);
            // cachedGameObject is filled here, so the panel does not look up its own game object.
            panel.cachedGameObject = panel.gameObject;
            Builder.Set(panel, "grid", Builder.Child<UIGrid>("grid", panel.gameObject));
            Builder.Set(panel, "cellPrefab", Builder.Fill(Builder.Add<UIScoreCell>(Builder.Prefab("ScoreCell"))));
            Builder.Set(panel, "addFriendPrefab", Builder.Prefab("AddFriendCell"));
            Builder.Set(panel, "addFriendListener", Button<UIEventListener>("btn_addFriend", panel.gameObject, "UI_Btn_AddFriend"));
            Builder.Set(panel, "addFrdcell", Builder.Create("addFrdcell", panel.transform));
            panel.gameObject.SetActive(false);
            return panel;
        }

        private static UpgradeBoard BuildUpgrades(GameObject parent)
        {
            UpgradeBoard board = Board<UpgradeBoard>("UpgradeBoard", parent, new Vector3(-250, 0, 0), new Vector3(-700, 0, 0));
            UpsButton[] upgrades = new UpsButton[UpgradesOrder.Length];
            // Upgrade buttons are named after UpgradesOrder, for example "Upgrade_LIFE". That
            // gives five buttons whose indices match the array passed to the menu controller as
            // upgradesBtnSeq.
            for (int i = 0; i < upgrades.Length; i++) upgrades[i] = UpgradeButton("Upgrade_" + UpgradesOrder[i], board.gameObject);
            // There is one consumable button more than ConsumablesOrder has entries. With four
            // entries that makes five buttons, and the fifth is named "Cons_Spare".
            ConsButton[] consumables = new ConsButton[ConsumablesOrder.Length + 1];
            for (int i = 0; i < consumables.Length; i++) consumables[i] = ConsumableButton(i < ConsumablesOrder.Length ? "Cons_" + ConsumablesOrder[i] : "Cons_Spare", board.gameObject);
            Builder.Set(board, "btn_upgrades", upgrades);
            Builder.Set(board, "btn_consumables", consumables);
            // The selector starts disabled, so no button looks selected until the board enables
            // it.
            UISprite selector = Sprite("selector", board.gameObject, "UI_Upg_Selector");
            selector.enabled = false;
            Builder.Set(board, "selector", selector);
            return board;
        }

        private static UpsButton UpgradeButton(string name, GameObject parent)
        {
            // The background sprite object doubles as the button's own object. UpsButton, its
            // trigger and its sprite therefore all share one GameObject.
            UISprite iconBG = Sprite(name, parent, "UI_Upg_Unselect");
            GameObject go = iconBG.gameObject;
            UpsButton button = Builder.Add<UpsButton>(go);
            button.iconBG = iconBG;
            button.eventTrigger = Builder.Add<UIEventTrigger>(go);
            // The icon, level background and level label sit under contentGroup. The coming-soon
            // sprite sits beside that group, so anything done to contentGroup leaves it alone.
            button.contentGroup = Builder.Create("contentGroup", go.transform);
            button.icon = Sprite("icon", button.contentGroup, null);
            button.levelBG = Sprite("levelBG", button.contentGroup, null);
            button.level = Label("level", button.contentGroup, "");
            button.sp_comingSoon = Sprite("sp_comingSoon", go, "UI_ComingSoon");
            button.sp_comingSoon.enabled = false;
            // There are four level sprite names, from "UI_Upg_Level1" to "UI_Upg_Level4".
            button.levelSpNames = new[] { "UI_Upg_Level1", "UI_Upg_Level2", "UI_Upg_Level3", "UI_Upg_Level4" };
            Builder.Set(button, "selectUpgsSpName", "UI_Upg_Select");
            Builder.Set(button, "unselectUpgsSpName", "UI_Upg_Unselect");
            return button;
        }

        private static ConsButton ConsumableButton(string name, GameObject parent)
        {
            // Consumable buttons follow the same layout as UpgradeButton, with a quantity label
            // and an on-toggle sprite in place of the level widgets.
            UISprite iconBG = Sprite(name, parent, "UI_Cons_Unselect");
            GameObject go = iconBG.gameObject;
            ConsButton button = Builder.Add<ConsButton>(go);
            button.iconBG = iconBG;
            button.eventTrigger = Builder.Add<UIEventTrigger>(go);
            button.contentGroup = Builder.Create("contentGroup", go.transform);
            button.icon = Sprite("icon", button.contentGroup, null);
            button.lb_qty = Label("lb_qty", button.contentGroup, "");
            button.toggleSp = Sprite("toggleSp", button.contentGroup, "UI_Cons_On");
            // The toggle and the coming-soon sprite both start disabled.
            button.toggleSp.enabled = false;
            button.sp_comingSoon = Sprite("sp_comingSoon", go, "UI_ComingSoon");
            button.sp_comingSoon.enabled = false;
            Builder.Set(button, "selectConsSpName", "UI_Cons_Select");
            Builder.Set(button, "unselectConsSpName", "UI_Cons_Unselect");
            return button;
        }

        /// <summary>
        /// The first-run tips: the play tip with its own START button, and the menu tips, each with a
        /// message and a TipNext button. The board shows only while a tip runs.
        /// </summary>
        private static TipsBoard BuildTips(GameObject parent)
        {
            // The tips board is a plain child of the menu and is not slid by Board.
            GameObject go = Builder.Create("TipsBoard", parent.transform);
            TipsBoard tips = Builder.Add<TipsBoard>(go);

            GameObject play = Tip("PlayTip", go, "TIP_PLAY");
            UILableButton start = LableButton("btn_tipStart", play, "BTN_SP_START");
            // The play tip has no TipNext button. Its next trigger is a UIEventTrigger added onto
            // its own START button, so pressing START advances it.
            tips.tipStartPlay = new TipsBoard.TipsStep { act = TipsBoard.TipAct.NONE, targetObject = play, nextTrigger = Builder.Add<UIEventTrigger>(start.gameObject) };

            GameObject mission = Tip("MissionTip", go, "TIP_MISSION");
            GameObject powerUp = Tip("PowerUpTip", go, "TIP_POWERUP");
            GameObject exp = Tip("ExpTip", go, "TIP_EXP");
            // The experience and stamina tips carry their own sample bar and slot, filled by the
            // same helpers as the account board.
            Exp(Builder.Add<ExpBar>(exp));
            GameObject stamina = Tip("StaminaTip", go, "TIP_STAMINA");
            Stamina(Builder.Add<StaminaSlot>(stamina));
            // The steps run in this array order: the three sidekick tips, then mission, power-up,
            // experience and stamina. The mission step uses TipAct.NONE, as the play tip does.
            tips.tipsContainer = new[]
            {
                Step(TipsBoard.TipAct.SIDEKICK, Tip("SideKickTip", go, "TIP_SIDEKICK")),
                Step(TipsBoard.TipAct.SK_SELECT, Tip("SkSelectTip", go, "TIP_SK_SELECT")),
                Step(TipsBoard.TipAct.SK_BUY, Tip("SkBuyTip", go, "TIP_SK_BUY")),
                Step(TipsBoard.TipAct.NONE, mission),
                Step(TipsBoard.TipAct.POWERUP, powerUp),
                Step(TipsBoard.TipAct.EXP, exp),
                Step(TipsBoard.TipAct.STAMINA, stamina)
            };
            // The board is given the object names "MissionTip" and "PowerUpTip", not references to
            // the objects.
            Builder.Set(tips, "missionTipGOName", mission.name);
            Builder.Set(tips, "powerUpTipGOName", powerUp.name);
            // Each of the two tips gets an "sp_button" sprite with no sprite name, which the board
            // holds as that tip's dynamic label.
            Builder.Set(tips, "missionTipDynamicLabel", Sprite("sp_button", mission, null));
            Builder.Set(tips, "powerUpTipDynamicLabel", Sprite("sp_button", powerUp, null));
            // The board and every tip object start inactive.
            go.SetActive(false);
            return tips;
        }

        private static GameObject Tip(string name, GameObject parent, string key)
        {
            // Each tip is an inactive object holding a localized "msg" label built from its key.
            GameObject go = Builder.Create(name, parent.transform);
            Text("msg", go, key);
            go.SetActive(false);
            return go;
        }

        private static TipsBoard.TipsStep Step(TipsBoard.TipAct act, GameObject target)
        {
            // Each step gets its own TipNext button under its tip, captioned with the "OK" key.
            // Each button therefore hides along with its tip.
            UIEventTrigger next = Button<UIEventTrigger>("TipNext", target, "UI_Btn_TipNext");
            Text("label", next.gameObject, "OK");
            return new TipsBoard.TipsStep { act = act, targetObject = target, nextTrigger = next };
        }

        /// <summary>
        /// The in-game tutorial that START spawns until the tutorial is done: hidden until the run sets
        /// it up (InGameSetup shows it); the steps name their state and message and hold the sample
        /// bar they show (made as the run's bars are). The touch area lies on the dim layer, so it is
        /// live only while a tip shows.
        /// </summary>
        private static InGameTutorialManager BuildInGameTutorial()
        {
            // The tutorial is a prefab stored on GamePrepareManager and starts inactive.
            GameObject go = Builder.Prefab("InGameTutorial");
            go.SetActive(false);
            InGameTutorialManager tutorial = Builder.Add<InGameTutorialManager>(go);
            // The message label starts disabled and the dim starts inactive.
            tutorial.msgLable = Label("msgLable", go, "");
            tutorial.msgLable.enabled = false;
            tutorial.bgDim = Sprite("bgDim", go, "UI_Dim").gameObject;
            tutorial.bgDim.SetActive(false);
            // The next trigger is a child of the dim, so it is inactive whenever the dim is.
            tutorial.eventTrigger = Builder.Child<UIEventTrigger>("InGameTutorialNext", tutorial.bgDim);
            // anchors is an empty array rather than null.
            tutorial.anchors = new UIAnchor[0];
            // The three steps are stored in the order HP bar, kata bar, kata mode. Their target
            // distances are 30, 80 and 5, and all three share the message position (0, 150, 0).
            tutorial.normalTutorialSteps = new[]
            {
                TutorialStep(go, "HpBarTip", GameSave.InGameTutState.HP_BAR, "TUT_MSG_1", 30f),
                TutorialStep(go, "KataBarTip", GameSave.InGameTutState.KATA_BAR, "TUT_MSG_2", 80f),
                TutorialStep(go, "KataModeTip", GameSave.InGameTutState.KATA_MODE, "TUT_MSG_3", 5f)
            };
            return tutorial;
        }

        private static InGameTutorialManager.TutorialStep TutorialStep(GameObject parent, string name, GameSave.InGameTutState state, string key, float distance)
        {
            // Each step's target is an inactive child of the tutorial, named after the step.
            GameObject target = Builder.Create(name, parent.transform);
            // The sample bar the step shows, as the run's HP and kata bars are made.
            StartLevelScene.Bar(target, state == GameSave.InGameTutState.HP_BAR ? "UI_Icon_Life" : "UI_Icon_Kata");
            // Only the HP_BAR step uses the life icon. Both kata steps use "UI_Icon_Kata".
            target.SetActive(false);
            return new InGameTutorialManager.TutorialStep { targetDistance = distance, targetObject = target, state = state, msgKey = key, msgPos = new Vector3(0, 150, 0) };
        }

        // Widgets, as the scene's objects carry them.

        internal static UISprite Sprite(string name, GameObject parent, string spriteName)
        {
            // spriteName may be null; several callers pass null for sprites whose picture is set
            // later.
            UISprite sprite = Builder.Add<UISprite>(Builder.Create(name, parent.transform));
            sprite.spriteName = spriteName;
            return sprite;
        }

        internal static UILabel Label(string name, GameObject parent, string text)
        {
            // The text is stored exactly as given; callers pass "" for labels that are filled at
            // run time.
            UILabel label = Builder.Add<UILabel>(Builder.Create(name, parent.transform));
            label.text = text;
            return label;
        }

        /// <summary>A label that shows a Localization key's text in the chosen language.</summary>
        internal static UILabel Text(string name, GameObject parent, string key)
        {
            // The label shows the key's text in the language current at build time. The UILocalize
            // component keeps the key, so a later language change can update the text.
            UILabel label = Label(name, parent, Localization.Get(key));
            Builder.Add<UILocalize>(label.gameObject).key = key;
            return label;
        }

        /// <summary>A touchable object showing a sprite; an NGUI button also gets a UIEventListener, as the
        /// game's code looks one up on its buttons.</summary>
        internal static T Button<T>(string name, GameObject parent, string spriteName) where T : Component
        {
            GameObject go = Builder.Create(name, parent.transform);
            // With a null sprite name no UISprite is added. Callers that read a UISprite back from
            // the button, as Close does, must therefore pass a name.
            if (spriteName != null) Builder.Add<UISprite>(go).spriteName = spriteName;
            T button = Builder.Add<T>(go);
            // The listener is added only when the created component is a UIButton. UIEventListener
            // and UIEventTrigger buttons get none.
            if (button is UIButton) Builder.Add<UIEventListener>(go);
            return button;
        }

        /// <summary>A counter (PulsateNumber) with its label on the same object and an icon beside it.</summary>
        internal static PulsateNumber Number(string name, GameObject parent, string icon)
        {
            GameObject go = Builder.Create(name, parent.transform);
            PulsateNumber number = Builder.Add<PulsateNumber>(go);
            // The number label sits on the counter's own object and starts at "0".
            number.numText = Builder.Add<UILabel>(go);
            number.numText.text = "0";
            // With no icon, iconTrans falls back to the counter's own transform, so it is never
            // null.
            number.iconTrans = icon != null ? Sprite("icon", go, icon).transform : go.transform;
            return number;
        }
    }
}
