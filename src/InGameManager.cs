/*
 * Runs one play session of the InGame scene. StartInGame, called from Start, takes the current
 * GameStates from GameStateManager, spawns or reuses the hamster, kata player and side kick,
 * subscribes to their events, and seeds life, energy and UI. Each frame, Update drains time life
 * in Normal mode or kata energy in Kata mode, except while inModeTransition is set; every mode
 * switch sets that flag at its start and clears it only in the last callback of its fade and move
 * chain. Pickups, obstacles and buildings add score, coins, energy or damage and send running
 * counters to missionRecorder. When time runs out, the player is offered a coupon revive or the
 * game goes to EndGame, which stores results through SaveGameRecord before loading the Menu scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 * Game manager is a global controller which controlls all conmponents inside InGame
 * scene. Entire gameplay flow is also controlled by this script.
 * 
 */
public class InGameManager : MonoBehaviour
{
    // Singleton Instance
    private static InGameManager _inst;
    /// <summary>
    /// When true, StartInGame skips stageManager and peopleManager Init, and player movement adds
    /// no tiles.
    /// </summary>
    public bool inLevelEditor = false;

    // Modules
    public MissionRecorder missionRecorder;
    public StageManager stageManager;
    public PeopleManager peopleManager;
    public PathMoveManager pathMoveManager;
    public InGamePowerupsController pupsController;
    public InGameUIController uiController;

    // Prefabs
    public Player playerPreab;
    public KataPlayer kataPlayerPreab;
    public SideKick sideKickPreab;
    public FollowPlayerCam followPlayerCam;

    /// <summary>
    /// Filled in StartInGame from GameStateManager.Instance.CurrentStates. Every consume speed,
    /// maximum and powerup value used below comes from it, so nothing that reads it may run before
    /// Start.
    /// </summary>
    private GameStates gameStates;

    public GameStates CurrentGameStates
    {
        get { return gameStates; }
        set { gameStates = value; }
    }
    public PowerUps pupsPrefab;

    // Properties about current stage
    public GameGlobal.GameMode gameMode = GameGlobal.GameMode.Normal;
    public Player currentPlayer;
    public KataPlayer kataPlayer;
    public SideKick sideKick;
    /// <summary>
    /// Main life, kept in the range 0 to maxTimeLife by AddCurrentTimeLife and ReduceTimeLife. The
    /// initializer of 10 is replaced by gameStates.maxTimeLife in StartInGame.
    /// </summary>
    public float currentTimeLife = 10;
    /// <summary>
    /// Extra life on top of currentTimeLife. ReduceTimeLife drains it before main life, and it is
    /// only set in StartInGame.
    /// </summary>
    public float exTimeLife;
    /// <summary>
    /// Kata energy. AddKataEN fills it up to maxKataEN, which starts Kata mode. During Kata mode,
    /// Update drains it until it falls below zero.
    /// </summary>
    public float currentKataEN;
    public float exKataEN;
    public int currentCoin;
    public float currentScore;
    /// <summary>
    /// Change this session makes to the saved coupon count. A revive lowers it by one, and
    /// SaveGameRecord adds it to GameSave and then zeroes it.
    /// </summary>
    public int currentCoupon;
    /// <summary>
    /// Hamster position saved when it leaves Normal mode for the sky bonus or Kata mode, so it can
    /// be put back there on return.
    /// </summary>
    public Vector3 enterBonusPos;
    /// <summary>
    /// True during mode switch sequences. While set, Update consumes no life or energy,
    /// PlayerEnterRegion ignores regions, and AddKataEN does not start another Kata mode.
    /// </summary>
    public bool inModeTransition;
    /// <summary>
    /// Limits the session to a single revive.
    /// </summary>
    private bool isRevived = false;
    private int reviveCouponCost = 1;
    /// <summary>
    /// Built in StartInGame relative to the bonus tile root height. On entering the sky bonus the
    /// hamster is moved to its first point and then carried along it.
    /// </summary>
    private Vector3[] skyBonusPath;
    public bool disableKataMode;
    /// <summary>
    /// Last building the kata player bumped into. On the next Kata entry it is re-initialized
    /// unless it was crashed.
    /// </summary>
    Building lastCollidedBuilding = null;

    /// <summary>
    /// Mission counters; after each change its running total goes to missionRecorder.
    /// numOfRunDistance keeps the largest distance reported, not a sum.
    /// </summary>
    private float numOfRunDistance;
    private int numOfDestroyObs;
    private int numOfJumpTime;
    private int numOfReachKata;
    private int numOfDestroyBuilding;
    private int numOfEatPeople;
    private int numOfCollectSeeds;
    private int numOfPassPit;
    private int lastStageReach;

    /// <summary>
    /// Returns the instance registered in OnEnable; if accessed before that, it looks the instance
    /// up by object name.
    /// </summary>
    public static InGameManager Instance
    {
        get
        {
            if (_inst == null)
            {
                FindInGameManager();
            }
            return _inst;
        }
    }
    
    public bool PlayerMagneticActive
    {
        // Valid only after StartInGame has created or assigned currentPlayer.
        get { return currentPlayer.MagnetActived; }
    }

    void OnEnable()
    {
        // Registering in OnEnable makes Instance usable from other objects' Start methods, since
        // OnEnable runs before any Start in the scene.
        _inst = this;
    }

    /*
     * Unity's script execution order:
     * 1 -> Awake/OnEnable
     * 2 -> Start
     * 3 -> Update
     */
    void Awake()
    {
        
    }

    // Use this for initialization
    void Start()
    {
        StartInGame();
    }

    // Update is called once per frame
    void Update()
    {
        #region press ESC to pause/resume game
        // Escape toggles pause. Whether the pause panel is active decides between resume and
        // pause.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (uiController.pausePanel.activeSelf)
            {
                uiController.ResumeGame(true);
            }
            else
            {
                uiController.PauseInGame();
            }
        }
        #endregion

        #region consume player's time life if player is in normal mode
        if (!inModeTransition)
        {
            // Bonus mode drains nothing, so life stays frozen during the sky bonus.
            switch (gameMode)
            {
                case GameGlobal.GameMode.Normal:
                    // reduce player's time life during each frame
                    ReduceTimeLife(Time.deltaTime * gameStates.lifeConsumeSpeed);
                    // The warning shows when total remaining life lasts under five seconds at the
                    // consume speed. For example, life 8 plus extra 1 at speed 2 gives 4.5
                    // seconds, so the warning is on.
                    uiController.ShowTimeWarning(((currentTimeLife + exTimeLife) / gameStates.lifeConsumeSpeed < 5));
                    break;
                case GameGlobal.GameMode.Kata:
                    currentKataEN -= Time.deltaTime * gameStates.kataENConsumeSpeed;
                    // EndKataMode sets inModeTransition, so this branch stops running and
                    // EndKataMode is not called again during its own sequence.
                    if (currentKataEN < 0)
                    {
                        EndKataMode();
                    }
                    else
                    {
                        // The bar shows the remaining fraction; for example, 30 of a maximum of 60
                        // gives 0.5.
                        uiController.UpdateKataTimerBar(currentKataEN / gameStates.maxKataEN, 0);
                    }
                    break;
                case GameGlobal.GameMode.Bonus:
                    break;
            }
        }
        #endregion
    }

    /*
     * Update part
     */
    private static void FindInGameManager()
    {
        Debug.Log("FindInGameManager");
        // The lookup is by scene object name, so the manager must sit on a GameObject called
        // Manager.
        _inst = GameObject.Find("Manager").GetComponent<InGameManager>();
    }

    private void InitLevelManager()
    {

    }

    /// <summary>
    /// Stops or restores game time through Time.timeScale. Resuming always sets the scale to 1,
    /// whatever it was before.
    /// </summary>
    public void PauseInGame(bool state)
    {
        if (state)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }
    

    /*
     * Start InGame setup
     */
    void StartInGame()
    {
        pupsController.InitController();

        // get game states
        gameStates = GameStateManager.Instance.CurrentStates;

        // init game mode
        gameMode = GameGlobal.GameMode.Normal;

        // init skyBonusPath
        var height = stageManager.bonusTileSpawner.tileRoot.position.y;
        // Positions are relative to the bonus tile root height, at the player's z depth. The path
        // rises from x -4 (two units below the root) to x 1 (six above), then settles at x 4 (two
        // above). Each point is listed two or four times in a row.
        skyBonusPath = new Vector3[]{new Vector3(-4,height - 2,GameGlobal.PLAYER_Z_ORDER),
                                        new Vector3(-4,height - 2,GameGlobal.PLAYER_Z_ORDER),
                                        new Vector3(1,height + 6,GameGlobal.PLAYER_Z_ORDER),
                                        new Vector3(1,height + 6,GameGlobal.PLAYER_Z_ORDER),
                                        new Vector3(1,height + 6,GameGlobal.PLAYER_Z_ORDER),
                                        new Vector3(1,height + 6,GameGlobal.PLAYER_Z_ORDER),
                                        new Vector3(4,height + 2,GameGlobal.PLAYER_Z_ORDER),
                                        new Vector3(4,height + 2,GameGlobal.PLAYER_Z_ORDER)};

        // A hamster already assigned in the scene is reused; only when none is set is one spawned
        // at the Normal start position. Either way it is re-initialized and its events subscribed.
        if (currentPlayer == null)
        {
            currentPlayer = Instantiate(playerPreab, stageManager.GetPlayerStartPos(GameGlobal.GameMode.Normal), Quaternion.identity) as Player;
        }
        currentPlayer.Init(gameStates.hamsterData);
        currentPlayer.enabled = true;
        currentPlayer.OnPlayerMove += HandleOnPlayerMove;
        currentPlayer.OnSpeedChange += HandleOnHamsterSpeedChange;
        currentPlayer.OnTimeOver += HandleOnTimeOver;

        // The kata player is created and initialized now but stays inactive until StartKataMode
        // activates it.
        if (kataPlayer == null)
        {
            kataPlayer = Instantiate(kataPlayerPreab, stageManager.GetPlayerStartPos(GameGlobal.GameMode.Kata), Quaternion.identity) as KataPlayer;
        }
        kataPlayer.Init(gameStates.hamsterData);
        kataPlayer.gameObject.SetActive(false);
        kataPlayer.OnPlayerMove += HandleOnKataPlayerMove;
        kataPlayer.OnSpeedChange += HandleOnKataSpeedChange;
        // These two use = rather than +=, so they replace any handler already set on the kata
        // player.
        kataPlayer.OnDigestPeople = HandleOnDigestPeople;
        kataPlayer.OnPoopCoin = HandleOnPoopCoin;

        // Set Side Kick
        if(gameStates.sideKickData.skin != null && gameStates.sideKickData.skin != "")
        {
            // A side kick is set up only when its data names a skin. It is bound to the normal
            // hamster.
            if(sideKick == null)
            {
                sideKick = Instantiate(sideKickPreab, new Vector3(0, 12, 0), Quaternion.identity) as SideKick;
            }
            sideKick.Init(currentPlayer, gameStates.sideKickData);
        }
        

        if (!inLevelEditor)
        {
            stageManager.Init();
            peopleManager.Init();
        }
        
        // set camera follow player
        followPlayerCam.SetFollowOffset(stageManager.GetCamOffset(gameMode));
        // The camera follows the hamster first; StartKataMode and EndKataMode swap the target.
        followPlayerCam.target = currentPlayer.transform;
        followPlayerCam.startFollowing = true;


        // Setup player current state
        currentCoin = 0;
        // Kata energy starts empty every session.
        currentKataEN = 0;
        currentTimeLife = gameStates.maxTimeLife;
        exTimeLife = gameStates.additionalTimeLife;

        // Setup UI
        uiController.SetSwitchControl(gameStates.switchControl);
        // The HP bar starts full (ratio 1), with the extra life shown alongside.
        uiController.SetHPTimer(gameStates.lifeIcon, currentTimeLife, 1, exTimeLife, gameStates.timeBarSize);
        uiController.SetKataTimer(gameStates.maxKataEN, 0, 0, gameStates.kataBarSize);
        uiController.SetTimerDecors();
        uiController.SwitchMode(false);

        uiController.OnUIButtonStateChange += HandleOnUIButtonStateChange;
        // The normal tile spawner reports level progress straight to the UI.
        stageManager.normalTileSpawner.progressDelegate += uiController.ChangeProgress;


        // Consumables picked before the run are marked used in the save here; the item board
        // displays the same bit mask.
        UseItem(gameStates.consStates);
        uiController.itemStateBoard.SetItemState(gameStates.consStates);

        AudioManager.PlaySFX = gameStates.playSFX;
        // Random.Range with int arguments excludes the upper bound, so track 0, 1 or 2 plays.
        if (gameStates.playBGM) AudioManager.PlayMusic(Random.Range(0, 3));

        // if tutorial is END, start recording missions
        if(GameSave.GetInstance().MenuTutorialProcess == GameSave.MenuTutorialState.END)
            missionRecorder.StartRecorderMission(gameStates.currentMission);

        if (gameStates.canDashStart)
        {
            // The dash start is taken from the save only if the player accepts the offer;
            // declining costs nothing.
            uiController.ShowInGameItem(ConsumablesType.DASHSTART, 0.5f, 3, (accepted) =>
            {
                if (accepted)
                {
                    GameSave.GetInstance().UsedConsumableInGame(ConsumablesType.DASHSTART);
                    currentPlayer.UltraDash(gameStates.dashStartTime);
                    AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.ROCKET);
                }
            });
        }

        // The tutorial manager is optional in this scene, so its setup runs only when one exists.
        if(InGameTutorialManager.Instance != null)
        {
            InGameTutorialManager.Instance.InGameSetup();
        }

        // Closes the loading page session breakdown and opens the InGame one; EndGame does the
        // reverse toward the menu.
        FlurryManager.EndGameSessionBreakdown("Loading InGame Page");
        FlurryManager.StartGameSessionBreakdown("InGame Page");
    }

    /// <summary>
    /// Tests single bits of the consumables mask by shifting by each ConsumablesType value, so bit
    /// k must be 1 for the type whose value is k. Only ADDLIFE, EXTRAEXP and PUPSEX are consumed
    /// here; DASHSTART is consumed later, on acceptance.
    /// </summary>
    private void UseItem(int stateValue)
    {
        /**
         *  Bit =  0    1    2    3    4    5    6    7   8     9
         *         x |  B1 | B2 | BC | Ex | H+ | F+ | X2  | B3 | B4
         */
        if (((stateValue >> (int)ConsumablesType.ADDLIFE) & 1) == 1)
            GameSave.GetInstance().UsedConsumableInGame(ConsumablesType.ADDLIFE);

        if (((stateValue >> (int)ConsumablesType.EXTRAEXP) & 1) == 1)
            GameSave.GetInstance().UsedConsumableInGame(ConsumablesType.EXTRAEXP);

        if (((stateValue >> (int)ConsumablesType.PUPSEX) & 1) == 1)
            GameSave.GetInstance().UsedConsumableInGame(ConsumablesType.PUPSEX);
    }

    #region EventHandler

    void HandleOnTimeOver()
    {
        // A revive is offered only once, and only when saved coupons plus the session change cover
        // the cost of 1. For example, 0 saved with a change of 0 goes straight to EndGame.
        // Declining or not qualifying ends the game with the 3 second wait.
        if (!isRevived && GameSave.GetInstance().Coupons + currentCoupon >= reviveCouponCost)
        {
            uiController.ShowInGameItem(ConsumablesType.RESURRECT, 0.0f, 3, (accepted) =>
            {
                if (accepted)
                {
                    FlurryManager.LogPaidResurrectButton();
                    // The coupon comes off the session change; SaveGameRecord applies it to the
                    // save later.
                    currentCoupon--;
                    ReviveHamster();
                }
                else
                {
                    EndGame(true);
                }
            });
        }
        else
        {
            EndGame(true);
        }
    }

    void HandleOnKataSpeedChange(float speedFactor)
    {
        // Background speed follows only the character in control: the kata player's changes apply
        // in Kata mode, the hamster's in Normal or Bonus.
        if (gameMode == GameGlobal.GameMode.Kata)
        {
            uiController.bgController.ChangeBGSpeedFactor(speedFactor);
        }
    }

    void HandleOnHamsterSpeedChange(float speedFactor)
    {
        if (gameMode == GameGlobal.GameMode.Normal || gameMode == GameGlobal.GameMode.Bonus)
        {
            uiController.bgController.ChangeBGSpeedFactor(speedFactor);
        }
    }

    void HandleOnPlayerMove(float distance)
    {
        if (!inLevelEditor)
        {
            stageManager.AddTileWhenPlayerMove(distance);
        }
        
        // Distance is handled as a total so far; taking the maximum keeps the furthest value for
        // the RunDistance mission.
        numOfRunDistance = Mathf.Max(numOfRunDistance, distance);
        missionRecorder.ChangeMissionRecord(numOfRunDistance, MissionType.RunDistance);
    }

    void HandleOnKataPlayerMove(float distance)
    {
        // Kata movement also extends the stage, but it does not count toward the run distance
        // mission.
        if (!inLevelEditor)
            stageManager.AddTileWhenPlayerMove(distance);
    }

    void HandleOnDigestPeople(People target)
    {
        // The eaten person is removed from the stage before the mission count goes up.
        target.RemoveFromStage();

        // recorder mission
        numOfEatPeople++;
        missionRecorder.ChangeMissionRecord(numOfEatPeople, MissionType.EatPeople);
    }

    void HandleOnPoopCoin(int coinVal, Vector3 poopPos)
    {
        // Spawns a coin pickup at the poop point with its collider off, so it is not collected
        // through PickPowerUps. It flies to the UI coin point, and the coin is credited only on
        // arrival, after which the object is destroyed.
        var tempPups = Instantiate(pupsPrefab, poopPos, Quaternion.identity) as PowerUps;
        tempPups.SetType(1, coinVal, InGamePowerupsController.GetCoinSprite(coinVal));
        tempPups.cachedCollider.enabled = false;
        MoveTools.Instance.MoveToTarget(tempPups.cachedTransform, uiController.coinPoint, Random.Range(20, 30), 0.3f, delegate()
        {
            AddCoin(coinVal);
            Destroy(tempPups.gameObject);
        });
    }
    #endregion

    private void HandleOnUIButtonStateChange(int buttonIndex, bool pressed)
    {
        // Buttons 0 and 1 map to the first and second control of whichever character is active;
        // other indexes are ignored.
        if (gameMode == GameGlobal.GameMode.Kata)
        {
            if (buttonIndex == 0)
            {
                kataPlayer.UpdateControlState(true, pressed);
            }
            else if (buttonIndex == 1)
            {
                kataPlayer.UpdateControlState(false, pressed);
            }
        }
        else
        {
            if (buttonIndex == 0)
            {
                currentPlayer.UpdateControlState(true, pressed);
            }
            else if (buttonIndex == 1)
            {
                currentPlayer.UpdateControlState(false, pressed);
            }
        }

    }
    /*
     * Start transition
     */
    public void PlayerEnterTunnel(Vector3[] path, Tunnel.TunnelType type)
    {
        // A dashing hamster passes tunnels without entering them.
        if (currentPlayer.Dashing) return;
        

        currentPlayer.EnterTunnel();

        // Normal tunnels run the path and then exit; Sky tunnels set EnterBonus and chain into the
        // bonus transition; Underground tunnels exit to PlayerExitUndergroundTunnel.
        switch (type)
        {
            case Tunnel.TunnelType.Normal:
                currentPlayer.MovePlayerPosOnPath(path, currentPlayer.maxDashSpeed, PlayerExitTunnel);
                break;
            case Tunnel.TunnelType.Sky:
                currentPlayer.EnterBonus = true;
                currentPlayer.MovePlayerPosOnPath(path, currentPlayer.maxDashSpeed, PlayerExitSkyTunnel);
                break;
            case Tunnel.TunnelType.Underground:
                currentPlayer.EnterBonus = true;
                currentPlayer.MovePlayerPosOnPath(path, currentPlayer.maxDashSpeed, PlayerExitUndergroundTunnel);
                break;
        }
    }

    public void PlayerExitTunnel()
    {
        currentPlayer.ExitTunnel();
    }

    public void PlayerExitSkyTunnel()
    {
        // From here until the sky path in PlayerEnterSkyBonus ends, no life is consumed and
        // regions are ignored.
        inModeTransition = true;
        uiController.FadeOut(delegate()
        {
            // change player position offscreen porsistently
            enterBonusPos = currentPlayer.cachedTransform.position;
            // The move to the path start happens while the screen is dark, so the jump is not
            // seen.
            currentPlayer.cachedTransform.position = skyBonusPath[0];

            // change mode before lighting on
            gameMode = GameGlobal.GameMode.Bonus;
            // The mode changes before the fade in, so the camera offset and Update already use
            // Bonus mode when the screen lights up.
            followPlayerCam.SetFollowOffset(stageManager.GetCamOffset(gameMode));
            
            // despawn all normal tiles
            stageManager.normalTileSpawner.DespawnAllTile();

            // load tunnel background
            uiController.LoadBG(LevelManager.Instance.GetBonusLevelData().bgData);


            // The bonus path starts only once the screen is lit again.
            uiController.FadeIn(delegate() {
                PlayerEnterSkyBonus();
            });
        });
    }

    public void PlayerEnterSkyBonus()
    {
        // When the sky path ends, the transition is over; the hamster lands on the bonus platform
        // and the bonus music starts.
        currentPlayer.MovePlayerPosOnPath(skyBonusPath, currentPlayer.maxDashSpeed, delegate()
        {
            // level stage platform
            currentPlayer.ExitTunnel();

            inModeTransition = false;

            if (gameStates.playBGM)
                AudioManager.ChangeBGM((int)AudioManager.GameBGM.BONUS, 0.5f);
        });
    }

    /// <summary>
    /// Reached from PlayerEnterRegion in Bonus mode. The hamster drops five units while the screen
    /// fades out, then returns to enterBonusPos in Normal mode. A safety zone is added on the
    /// normal spawner before the fade in.
    /// </summary>
    public void PlayerExitSkyBonus()
    {
        inModeTransition = true;
        currentPlayer.EnterTunnel();

        var exitPath = new Vector3[] {currentPlayer.cachedTransform.position,
                                        currentPlayer.cachedTransform.position + Vector3.down * 5};
        // There is no completion callback here; the fade out callback, not the end of the path,
        // drives the rest.
        currentPlayer.MovePlayerPosOnPath(exitPath, currentPlayer.maxDashSpeed, null);

        uiController.FadeOut(delegate()
        {
            gameMode = GameGlobal.GameMode.Normal;
            followPlayerCam.SetFollowOffset(stageManager.GetCamOffset(gameMode));
            currentPlayer.cachedTransform.position = enterBonusPos;
            stageManager.normalTileSpawner.AddSafetyZone();
            uiController.LoadBG(stageManager.currentBgData);
            uiController.FadeIn(delegate() { 
                if(gameStates.playBGM)
                    AudioManager.ChangeBGM(Random.Range(0, 3), 0.5f);
                // Falling starts after ExitTunnel, with EnterBonus cleared just before it.
                currentPlayer.ExitTunnel();
                inModeTransition = false;
                currentPlayer.EnterBonus = false;
                currentPlayer.Falling();
            });
        });
    }

    /// <summary>
    /// Called from AddKataEN when energy reaches the maximum. Runs as a nested chain: hamster
    /// mutation, then fade out (mode, camera, characters, tiles, music and background switch), then
    /// fade in, then the kata player's mutation. Only the final callback clears inModeTransition.
    /// </summary>
    public void StartKataMode()
    {
        inModeTransition = true;
        
        // setup player position
        enterBonusPos = currentPlayer.cachedTransform.position;

        // make player invisible
        currentPlayer.StartKataMutation(delegate()
        {
            
            // A building that was bumped but not crashed is reset before the kata level is shown.
            if (lastCollidedBuilding != null && lastCollidedBuilding.isCrashed == false){
                lastCollidedBuilding.InitData();
            }

            // setup kataplayer for kata mode entry
            kataPlayer.Reset();
            // The kata player is reset and placed at the Kata start position each time, so each
            // Kata mode begins from the same spot.
            kataPlayer.cachedTransform.localPosition = stageManager.GetPlayerStartPos(GameGlobal.GameMode.Kata);

            uiController.FadeOut(delegate()
            {

                // change ingame game mode before lighting on
                gameMode = GameGlobal.GameMode.Kata;

                //setup camera target
                followPlayerCam.target = kataPlayer.cachedTransform;
                // The kata player starts at zero scale inside the fade and stays hidden until its
                // mutation runs.
                kataPlayer.cachedTransform.localScale = Vector3.zero;

                // setup camera offset
                followPlayerCam.SetFollowOffset(stageManager.GetCamOffset(gameMode));

                // disable/enable player and kataplayer
                currentPlayer.enabled = false;
                // The hamster's scale is set back to one while it is disabled, so it has normal
                // size when EndKataMode enables it.
                currentPlayer.cachedTransform.localScale = Vector3.one;
                kataPlayer.gameObject.SetActive(true);

                // despawn all tiles
                stageManager.normalTileSpawner.DespawnAllTile();

                if (gameStates.playBGM)
                    AudioManager.ChangeBGM((int)AudioManager.GameBGM.KATA, 0.5f);   

                // change background
                uiController.LoadBG(LevelManager.Instance.GetKataLevelData().bgData);

                uiController.FadeIn(delegate()
                {
                    // show mode lable
                    uiController.ShowStageLable("STAGE_TEXT8");

                    // switch ui switch control
                    uiController.SwitchMode(true);

                    // do character/camera/building transition
                    kataPlayer.StartMutation(delegate()
                    {
                        inModeTransition = false;
                    });
                });
            });
        });
    }

    /// <summary>
    /// Reached from Update when energy falls below zero. Reverse chain: kata recovery, then fade
    /// out (level and people reset, hamster back as camera target), then fade in and
    /// EndKataRecovery, whose callback clears inModeTransition.
    /// </summary>
    public void EndKataMode()
    {
        inModeTransition = true;
        kataPlayer.StartRecovery(delegate()
        {
            uiController.FadeOut(delegate()
            {
                // remake level
                stageManager.ResetKataLevel();
                peopleManager.Reset();

                // change ingame game mode before lighting on
                gameMode = GameGlobal.GameMode.Normal;

                // change camera target
                followPlayerCam.target = currentPlayer.cachedTransform;

                // setup camera offset
                followPlayerCam.SetFollowOffset(stageManager.GetCamOffset(gameMode));

                // enable/disable player
                currentPlayer.cachedTransform.position = new Vector3(enterBonusPos.x, 18, enterBonusPos.z);
                // The hamster returns at the saved x and z but at a fixed height of 18, above the
                // stage.
                currentPlayer.enabled = true;
                kataPlayer.gameObject.SetActive(false);

                // record mission
                numOfReachKata++;
                // ReachKata counts finished kata sessions; it is recorded on the way back.
                missionRecorder.ChangeMissionRecord(numOfReachKata, MissionType.ReachKata);

                // A safety zone is added to the normal spawner before the player drops back in.
                stageManager.normalTileSpawner.AddSafetyZone();

                // load normal background
                uiController.LoadBG(stageManager.currentBgData);

                uiController.FadeIn(delegate()
                {
                    if (gameStates.playBGM)
                        AudioManager.ChangeBGM(Random.Range(0, 3), 0.5f);

                    // hide kata switch control
                    uiController.SwitchMode(false);

                    // move player
                    currentPlayer.EndKataRecovery(delegate()
                    {
                        inModeTransition = false;

                        //end kata sfx
                        AudioManager.StopAllSFX();
                    });
                });
            });
        });
    }

    public void PlayerExitUndergroundTunnel()
    {

    }

    // Called when player reach end of level or die on the road
    public void PlayerEnterRegion(Tile target)
    {
        // Regions are ignored mid-transition, so a sequence already running is not interrupted.
        if (inModeTransition) return;

        switch (gameMode)
        {
            // In Normal mode a region is a pit: the hamster expires and the game ends at once,
            // with no end label and no wait.
            case GameGlobal.GameMode.Normal:
                AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.PIT);
                currentPlayer.Expire();
                EndGame(false, false);
                break;
            // In Bonus mode, reaching a region ends the bonus. Kata mode ignores regions.
            case GameGlobal.GameMode.Bonus:
                PlayerExitSkyBonus();
                break;
        }
    }

    #region PowerUp interaction

    public void PullPowerUps(PowerUps target)
    {

        // The magnet pulls only items on the same side of a tunnel as the hamster: both inside or
        // both outside.
        if (target.inTunnel != (currentPlayer.CurrentState == GameGlobal.PlayerState.TUNNELING)) return;
        
        target.PlayMagneticAnimation(currentPlayer.cachedTransform,currentPlayer.Dashing);
    }

    public void PickPowerUps(PowerUps target)
    {
        // Score, kata energy and coin bonuses are looked up by igpID, and each applies only if
        // that table has an entry. A pickup on the other side of a tunnel is left to be picked later.
        if (target.inTunnel != (currentPlayer.CurrentState == GameGlobal.PlayerState.TUNNELING)) { target.cachedCollider.enabled = true; return; }

        // Score plus
        if (GameStateManager.Instance.CurrentStates.inGamePowupsScoreList.ContainsKey(target.igpID))
            AddScore(GameStateManager.Instance.CurrentStates.inGamePowupsScoreList[target.igpID]);

        // Kata plus
        if (GameStateManager.Instance.CurrentStates.inGamePowupsKataEnList.ContainsKey(target.igpID))
            AddKataEN(GameStateManager.Instance.CurrentStates.inGamePowupsKataEnList[target.igpID]);

        // Coin plus
        if (GameStateManager.Instance.CurrentStates.inGamePowupsCoinList.ContainsKey(target.igpID))
            AddCoin(GameStateManager.Instance.CurrentStates.inGamePowupsCoinList[target.igpID]);
                
        // Type effects run after the table bonuses, using the same igpID as the index for value
        // lookups.
        PickPowerUps(target.type, target.igpID);
             
        target.Disappear();
    }

    /// <summary>
    /// Applies a type's effect. id indexes inGamePowupsValueList for value-driven types; with
    /// powerupExtend, DASH, MAGNET, LIFE and RAIN add the value from their PowerupExtendStats row.
    /// </summary>
    public void PickPowerUps(PowerUps.PowerUpsType type, int id)
    {
        switch (type)
        {
            // A coin's value was already added by the coin table lookup in the calling overload.
            case PowerUps.PowerUpsType.COIN:
                break;
            case PowerUps.PowerUpsType.SEED:
                numOfCollectSeeds++;
                missionRecorder.ChangeMissionRecord(numOfCollectSeeds, MissionType.CollectSeeds);
                AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.SEED);
                break;
            case PowerUps.PowerUpsType.DASH:
                AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.DASH);
                if(gameStates.powerupExtend)
                    currentPlayer.Dash(GoogleFu.PowerupExtendStats.Instance.GetRow(GoogleFu.PowerupExtendStats.rowIds.DASH)._VALUE);
                else
                    currentPlayer.Dash(0);
                break;
            case PowerUps.PowerUpsType.DASH_SK:
                AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.DASH);
                // The side kick dash takes its length from the value list at this id.
                currentPlayer.Dash(gameStates.inGamePowupsValueList[id], 0, false);
                break;
            case PowerUps.PowerUpsType.MAGNET:
                AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.MAGNET);
                if (gameStates.powerupExtend)
                    currentPlayer.Magnet(gameStates.magnetTime + GoogleFu.PowerupExtendStats.Instance.GetRow(GoogleFu.PowerupExtendStats.rowIds.MAGNET)._VALUE, true);
                else
                    currentPlayer.Magnet(gameStates.magnetTime, true);
                break;
            case PowerUps.PowerUpsType.MAGNET_SK:
                AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.MAGNET);
                currentPlayer.Magnet(gameStates.inGamePowupsValueList[id], false);
                break;
            case PowerUps.PowerUpsType.RANDOM:
                AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.ITEM);
                // RANDOM picks another type and recurses with the same id, so that type's value is
                // read at this id.
                PickPowerUps(pupsController.PickRandomPowerUps(),id);
                break;
            case PowerUps.PowerUpsType.LIFE:
                AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.TIME);
                if (gameStates.powerupExtend)
                    AddCurrentTimeLife(gameStates.inGamePowupsValueList[id] + GoogleFu.PowerupExtendStats.Instance.GetRow(GoogleFu.PowerupExtendStats.rowIds.LIFE)._VALUE);
                else
                    AddCurrentTimeLife(gameStates.inGamePowupsValueList[id]);
                break;
            case PowerUps.PowerUpsType.TIMEFREEZE:
                
                break;
            case PowerUps.PowerUpsType.RAIN:
                AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.ITEM);
                if (gameStates.powerupExtend)
                    pupsController.MakeItRain(gameStates.inGamePowupsValueList[id] + GoogleFu.PowerupExtendStats.Instance.GetRow(GoogleFu.PowerupExtendStats.rowIds.RAIN)._VALUE, PowerUps.PowerUpsType.COIN);
                else
                    pupsController.MakeItRain(gameStates.inGamePowupsValueList[id], PowerUps.PowerUpsType.COIN);
                break;
            case PowerUps.PowerUpsType.R_CHAR:
                break;
        }
    }

    #endregion

    #region Record some info

    public void PlayerJump()
    {
        numOfJumpTime++;
        // Each jump is reported as the running total.
        missionRecorder.ChangeMissionRecord(numOfJumpTime, MissionType.JumpTime);
    }

    // add current score
    public void AddScore(float value)
    {
        // The UI Seed counter shows the score truncated to an int; for example, 12.7 shows 12.
        currentScore += value;
        uiController.Seed = (int)currentScore;
    }

    // add current coin
    public void AddCoin(int value)
    {
        //add coin audio

        if (value < 10)
        {
             
            // Coins worth under 10 play the COIN sound; those worth 10 or more play GOLD.
            AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.COIN);
           }
        else
        {
            AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.GOLD);
        }


        currentCoin += value;
        uiController.AddCoin(value);
        // The CollectCoins mission receives the running total, not the amount just added.
        missionRecorder.ChangeMissionRecord(currentCoin, MissionType.CollectCoins);
    }

    // add kata energy
    public void AddKataEN(float value)
    {
        // case: kata mode is disabled, return
        if (disableKataMode) return;

        currentKataEN += value;

        // check if player reaches kata mode
        if (currentKataEN >= gameStates.maxKataEN)
        {
            // Energy is capped at the maximum. If a transition is already running, the bar still
            // fills but no new Kata mode starts.
            currentKataEN = gameStates.maxKataEN;
            if (inModeTransition == false)
            {
                StartKataMode();
            }
        }
        uiController.UpdateKataTimerBar(currentKataEN / gameStates.maxKataEN, 0);
    }

    // add player's current time life
    public void AddCurrentTimeLife(float val)
    {
        // Refills are capped at the maximum; for example, life 7 plus 5 with a maximum of 10 gives
        // 10. Extra life is unchanged.
        currentTimeLife = Mathf.Min(currentTimeLife + val, gameStates.maxTimeLife);

        uiController.UpdateHPTimerBar(currentTimeLife / gameStates.maxTimeLife, exTimeLife / gameStates.maxTimeLife);
        // Recomputed here because a refill can turn the low-time warning off.
        uiController.ShowTimeWarning(((currentTimeLife + exTimeLife) / gameStates.lifeConsumeSpeed < 5));
    }

    // reduce player's current time life
    public void ReduceTimeLife(float value)
    {

        // No life is lost while reviving or ultra dashing; this covers both the per-frame drain
        // and obstacle damage.
        if (currentPlayer.CurrentState == GameGlobal.PlayerState.REVIVE || currentPlayer.ultraDashing) return;

        if (exTimeLife > 0)
        {
            // Extra life absorbs loss first, and any excess spills into main life. For example,
            // extra 0.5 with a loss of 2 takes 1.5 from main life and sets extra to 0.
            if (exTimeLife < value)
            {
                currentTimeLife -= (value - exTimeLife);
                exTimeLife = 0;
                if (currentTimeLife < 0)
                {
                    currentTimeLife = 0;
                }
            }
            else
            {
                exTimeLife -= value;
            }
        }
        else
        {
            currentTimeLife -= value;
            if (currentTimeLife < 0)
            {
                currentTimeLife = 0;

            }
        }
        // Both bars are shown as fractions of maxTimeLife, so extra life shares the main life
        // scale.
        uiController.UpdateHPTimerBar(currentTimeLife / gameStates.maxTimeLife, exTimeLife / gameStates.maxTimeLife);

        // TimeOver is raised only when the life is exactly zero, which the clamps above guarantee
        // once the extra life is used up.
        if (currentTimeLife == 0)
        {
            // The flag is set again on every call while life stays at zero.
            currentPlayer.TimeOver = true;
        }
    }
    #endregion

    #region Events while colliding obstacle

    public void CollideObstacle(Obstacle obstacle)
    {
        // A crashing hamster destroys and counts the obstacle. Otherwise, outside tunnels, a hit
        // costs obsDamage of life. If neither check passes, nothing happens.
        if (currentPlayer.CheckCrash())
        {
            AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.DESTROY_OBS);

            numOfDestroyObs ++;
            missionRecorder.ChangeMissionRecord(numOfDestroyObs, MissionType.DestroyObs);
            obstacle.Crash();
        }
        else if (currentPlayer.CurrentState != GameGlobal.PlayerState.TUNNELING && currentPlayer.CheckHit())
        {
            AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.COLLISION);

            ReduceTimeLife(gameStates.obsDamage);
            // Recomputed right after the damage so the warning reflects the new total at once.
            uiController.ShowTimeWarning(((currentTimeLife + exTimeLife) / gameStates.lifeConsumeSpeed < 5));
            currentPlayer.Hit();
        }

    }

    #endregion

    #region Events while kataPlayer touch building

    public void CollideBuilding(Building building)
    {
        // Remembered so StartKataMode can reset the building if it was left uncrashed.
        lastCollidedBuilding = building;

        kataPlayer.EncounterBuilding();
    }

    public void AttackBuilding(Building building)
    {
        kataPlayer.AttackBuilding();
        building.Shake();
    }

    public void CrashedBuilding(Building building)
    {
        // record mission
        numOfDestroyBuilding++;
        // Only crashed buildings count toward the DestroyBuilding mission; bumps and attacks do
        // not.
        missionRecorder.ChangeMissionRecord(numOfDestroyBuilding, MissionType.DestroyBuilding);
        kataPlayer.PassBuilding();
    }


    public void CatchCharacter(People character)
    {
        // A blocked kata player catches no one.
        if (!kataPlayer.GetState(KataPlayer.KataPlayerState.BLOCKED))
            kataPlayer.CatchCharacter(character);
    }
    #endregion

    /// <summary>
    /// isRevived is set first, so HandleOnTimeOver does not offer a revive again. Adding the full
    /// maximum refills life, and the cap in AddCurrentTimeLife keeps it at exactly maxTimeLife.
    /// </summary>
    private void ReviveHamster()
    {
        isRevived = true;
        AddCurrentTimeLife(gameStates.maxTimeLife);
        Debug.Log("ReviveHamster -" + gameStates.maxTimeLife);
        currentPlayer.Revive();
    }

    #region EndGame

    // Called when player end the game
    public void EndGame(bool wait, bool showLable = true)
    {
        if (showLable)
        {
            uiController.ShowGameEndLable();
        }
        // save game result to gameState
        SaveGameRecord(false);
        // With wait, the Menu loads after 3 seconds through a coroutine; without it, immediately.
        // Results are saved first either way.
        if (wait)
        {
            StartCoroutine(WaitToEndGame(3));
        }
        else
        {
            FlurryManager.EndGameSessionBreakdown("InGame Page");
            FlurryManager.StartGameSessionBreakdown("Loading Menu Page");
            Application.LoadLevel("Menu");
        }
    }

    private IEnumerator WaitToEndGame(float seconds)
    {
        // WaitForSeconds runs on scaled time, so the wait holds while Time.timeScale is 0.
        yield return new WaitForSeconds(seconds);
        Application.LoadLevel("Menu");
    }

    /// <summary>
    /// Copies session results into ResultStates and marks them saved; GameStateManager writes the
    /// record only when saveToRecord is true. Ending the game, pausing and quitting all call it, so
    /// it can run several times in one session.
    /// </summary>
    private void SaveGameRecord(bool saveToRecord)
    {
        // The session coupon delta, negative after a revive, is folded into the saved count here,
        // once: it is cleared, so an end reached again saves the same count.
        GameSave.GetInstance().SetAndSaveCouponsQuietly(GameSave.GetInstance().Coupons + currentCoupon);
        currentCoupon = 0;
        // The score is stored truncated to an int, matching the UI counter.
        GameStateManager.Instance.ResultStates.score = (int)currentScore;
        GameStateManager.Instance.ResultStates.coin = currentCoin;

        /* About people collect */
        GameStateManager.Instance.ResultStates.collectPeopleDict = peopleManager.unlockPeople;

        GameStateManager.Instance.ResultStates.runDistance = numOfRunDistance;

        // The level the stage manager reached is stored as the stage reached.
        GameStateManager.Instance.ResultStates.stateReach = stageManager.currentLevel;

        GameStateManager.Instance.ResultStates.resultSaved = true;
        
        if (saveToRecord)
        {
            GameStateManager.Instance.SaveGameRecord();
        }

        // Log Flurry Data
        FlurryManager.LogCharacterCompletion(this.CurrentGameStates.hamsterData.skin, (int)this.CurrentGameStates.maxTimeLife, (int)this.numOfRunDistance);
        FlurryManager.LogKataModeActivatedPerPlay(this.numOfReachKata);
    }

    /// <summary>
    /// Quitting is the only path that passes true, so it is the only one that asks GameStateManager
    /// to write the record.
    /// </summary>
    void OnApplicationQuit()
    {
        SaveGameRecord(true);
    }

    /// <summary>
    /// Pausing the app saves results and shows the pause UI. Resuming goes through
    /// ResumeGame(false), unlike Escape, which passes true.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            SaveGameRecord(false);
            uiController.PauseInGame();
        }
        else
        {
            uiController.ResumeGame(false);
        }

    }

    #endregion
}
