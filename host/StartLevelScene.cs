// The start (host): the StartLevel scene (build index 5), the run, as its scene file held it: the "Manager" object
// with InGameManager and its modules (stage with the normal, bonus and kata tile spawners, power-ups, people,
// path moves), the camera with the backgrounds, the audio, the in-game UI (left/right buttons, pause panel, item
// prompt, labels, HP and kata bars) and the prefabs: player, kata player, sidekick, pickup, raindrop, people and
// the level tiles with their colliders and layers (GameGlobal.GameLayer).
using UnityEngine;

namespace Host
{
    public static class StartLevelScene
    {
        /// <summary>The id of the ground tile (the first of the spawners' default tile prefabs).</summary>
        private const int Ground = 0;

        private static tk2dSpriteCollectionData tileSprites;

        public static void Build()
        {
            tileSprites = (tk2dSpriteCollectionData)Resources.Load("SpriteCollections/Tiles", typeof(tk2dSpriteCollectionData));
            BuildAudio();

            GameObject cameraGo = Builder.Create("Main Camera", null);
            Builder.Add<Camera>(cameraGo).orthographicSize = 9f;
            Builder.Add<tk2dCamera>(cameraGo);
            FollowPlayerCam follow = Builder.Add<FollowPlayerCam>(cameraGo);
            follow.cachedTransform = cameraGo.transform;
            follow.followFactor = new Vector3(1f, 0f, 0f);
            BackGroundController backgrounds = BuildBackgrounds(cameraGo);

            InGameUIController ui = BuildUI(backgrounds, cameraGo);

            GameObject managerGo = Builder.Create("Manager", null);
            InGameManager manager = Builder.Add<InGameManager>(managerGo);
            manager.uiController = ui;
            manager.followPlayerCam = follow;
            manager.missionRecorder = ui.GetComponentInChildren<MissionRecorder>();
            manager.stageManager = BuildStage(managerGo);
            manager.pupsController = BuildPowerupsController(managerGo, cameraGo);
            manager.peopleManager = BuildPeopleManager(managerGo);
            manager.pathMoveManager = BuildPathMoves(managerGo);
            manager.playerPreab = PlayerPrefab();
            manager.kataPlayerPreab = KataPlayerPrefab();
            manager.sideKickPreab = SideKickPrefab();
            manager.pupsPrefab = PickupPrefab("Pickup");
        }

        private static void BuildAudio()
        {
            AudioManager audio = Builder.Add<AudioManager>(Builder.Create("AudioManager", null));
            audio.musicList = Clips(System.Enum.GetNames(typeof(AudioManager.GameBGM)));
            audio.sfxList = Clips(System.Enum.GetNames(typeof(AudioManager.InGameSFXIdx)));
        }

        private static AudioClip[] Clips(string[] names)
        {
            AudioClip[] clips = new AudioClip[names.Length];
            for (int i = 0; i < names.Length; i++) clips[i] = new AudioClip { name = names[i] };
            return clips;
        }

        #region Stage and tiles

        private static StageManager BuildStage(GameObject managerGo)
        {
            StageManager stage = Builder.Child<StageManager>("StageManager", managerGo);
            // The tile ids of the level files: 0 ground, 1 one-way platform, 2 pit, 3 rock or bar, 4 crate, 5 trap,
            // 6 tunnel (under the ground), 7 sky tunnel (up to the bonus level), 8 building (the kata level).
            Tile[] tiles =
            {
                GroundPrefab(), PlatformPrefab(), PitPrefab(), RockPrefab(), CratePrefab(), TrapPrefab(),
                TunnelPrefab("Tunnel", Tunnel.TunnelType.Normal, new[] { V(0, 0), V(3, -3), V(13, -3), V(16, 0) }),
                TunnelPrefab("SkyTunnel", Tunnel.TunnelType.Sky, new[] { V(0, 0), V(4, 5), V(10, 10), V(16, 14) }),
                BuildingPrefab()
            };
            PowerUps pickup = PickupPrefab("LevelPickup");
            stage.normalTileSpawner = Spawner("NormalTileSpawner", stage, Vector3.zero, tiles, pickup);
            stage.bonusTileSpawner = Spawner("BonusTileSpawner", stage, new Vector3(0f, 40f, 0f), tiles, pickup);
            stage.kataTileSpawner = Spawner("KataTileSpawner", stage, new Vector3(0f, -40f, 0f), tiles, pickup);
            stage.normalPlayerOffset = new Vector3(2f, 2f, 0f);
            stage.bonusPlayerOffset = new Vector3(2f, 3f, 0f);
            stage.kataPlayerOffset = new Vector3(4f, 2f, 0f);
            stage.offsetNormal = new Vector3(6f, 6f, -10f);
            stage.offsetBonus = new Vector3(6f, 6f, -10f);
            stage.offsetKata = new Vector3(10f, 12f, -10f);
            return stage;
        }

        private static TileSpawnController Spawner(string name, StageManager stage, Vector3 rootPos, Tile[] tiles, PowerUps pickup)
        {
            TileSpawnController spawner = Builder.Child<TileSpawnController>(name, stage.gameObject);
            spawner.tileRoot = Builder.Create("TileRoot", spawner.transform).transform;
            spawner.tileRoot.localPosition = rootPos;
            spawner.defaultTilePrefabList = tiles;
            spawner.defaultPowerUpsPrefab = pickup;
            spawner.safetyZoneFloorData = new TileData(0, 0, Ground, new tk2dRuntime.TileMap.TileInfo { stringVal = "ground" });
            // Tiles stream 24 units ahead (past the camera's view): the safety zone, which ends 2 units before the
            // next tile to stream, then lies under the point where the hamster comes back from Kata or the bonus.
            spawner.preLoadDistance = 24;
            return spawner;
        }

        /// <summary>A pooled tile prefab on its layer, showing a sprite of the tile collection.</summary>
        private static T TilePrefab<T>(string name, GameGlobal.GameLayer layer, string sprite, int poolSize) where T : SpriteTile
        {
            GameObject go = Builder.Prefab(name);
            go.layer = (int)layer;
            T tile = Builder.Add<T>(go);
            tile.cachedTransform = go.transform;
            tile.usePool = true;
            tile.maxPoolNum = poolSize;
            tile.sprite = Sprite(go, sprite);
            return tile;
        }

        private static tk2dSprite Sprite(GameObject go, string spriteName)
        {
            tk2dSprite sprite = Builder.Add<tk2dSprite>(go);
            sprite.SetSprite(tileSprites, spriteName);
            return sprite;
        }

        private static BoxCollider2D Box(GameObject go, Vector2 center, Vector2 size, bool trigger)
        {
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.center = center;
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }

        /// <summary>Ground: 4 units wide, its top 2 units above the tile's y (the player's groundedLevel on y = 0).</summary>
        private static Tile GroundPrefab()
        {
            SpriteTile tile = TilePrefab<SpriteTile>("Ground", GameGlobal.GameLayer.Ground, "ground", 30);
            Box(tile.gameObject, new Vector2(2f, 1f), new Vector2(4f, 2f), false);
            return tile;
        }

        /// <summary>One-way platform: a trigger that meets the player's checker, and the solid box it switches on.</summary>
        private static Tile PlatformPrefab()
        {
            Block block = TilePrefab<Block>("Platform", GameGlobal.GameLayer.Blocks, "platform", 6);
            block.triggerCollider = Box(block.gameObject, new Vector2(3f, 0.5f), new Vector2(6f, 1f), true);
            block.cachedCollider = Box(block.gameObject, new Vector2(3f, 0.5f), new Vector2(6f, 1f), false);
            return block;
        }

        /// <summary>Pit: a region below the ground line; a player that falls into it ends the run.</summary>
        private static Tile PitPrefab()
        {
            RegionBlock pit = TilePrefab<RegionBlock>("Pit", GameGlobal.GameLayer.Region, "pit", 6);
            Box(pit.gameObject, new Vector2(2f, -2f), new Vector2(4f, 2f), true);
            return pit;
        }

        /// <summary>A body (or trigger) collider that hands its contacts to the obstacle.</summary>
        private static CollisionTransfer Transfer(GameObject parent, string name, Vector2 center, Vector2 size, bool check)
        {
            GameObject go = Builder.Create(name, parent.transform);
            go.layer = (int)GameGlobal.GameLayer.Obstacles;
            CollisionTransfer transfer = Builder.Add<CollisionTransfer>(go);
            transfer.cachedCollider = Box(go, center, size, true);
            transfer.checkCollision = check;
            return transfer;
        }

        /// <summary>Static obstacle: its body's height comes from the tile's floatVal.</summary>
        private static Tile RockPrefab()
        {
            StaticObstacle rock = TilePrefab<StaticObstacle>("Rock", GameGlobal.GameLayer.Obstacles, "rock", 6);
            rock.collTransfer = Transfer(rock.gameObject, "Body", new Vector2(0.5f, 0.75f), new Vector2(1f, 1.5f), true);
            return rock;
        }

        /// <summary>Dynamic obstacle: a crate that drops from 6 units up when the player passes its trigger, 8 units ahead of it.</summary>
        private static Tile CratePrefab()
        {
            GameObject go = Builder.Prefab("Crate");
            go.layer = (int)GameGlobal.GameLayer.Obstacles;
            DynamicObstacle crate = Builder.Add<DynamicObstacle>(go);
            crate.cachedTransform = go.transform;
            crate.usePool = true;
            crate.maxPoolNum = 6;
            crate.trigger = Transfer(go, "Trigger", new Vector2(-8f, 5f), new Vector2(1f, 10f), true);
            crate.collTransfer = Transfer(go, "Part", new Vector2(0.5f, 0.75f), new Vector2(1.5f, 1.5f), false);
            crate.targetTransform = crate.collTransfer.transform;
            crate.sprite = Sprite(crate.targetTransform.gameObject, "crate");
            crate.targetPos = 6f;
            crate.tweenDuration = 0.3f;
            return crate;
        }

        /// <summary>Frame obstacle: an animated trap whose body reports hits once the player has passed its trigger.</summary>
        private static Tile TrapPrefab()
        {
            FrameObstacle trap = TilePrefab<FrameObstacle>("Trap", GameGlobal.GameLayer.Obstacles, "trap", 6);
            trap.animater = Builder.Add<tk2dSpriteAnimator>(trap.gameObject);
            trap.trigger = Transfer(trap.gameObject, "Trigger", new Vector2(-6f, 5f), new Vector2(1f, 10f), true);
            trap.collTransfer = Transfer(trap.gameObject, "Body", new Vector2(0.5f, 0.5f), new Vector2(1f, 1f), false);
            return trap;
        }

        /// <summary>
        /// A pickup (seed, coin, item): a round trigger on the Powerups layer. One on a path (intVal 10000 and up)
        /// swings back and forth along it, 2 units long, once in about 6 seconds.
        /// </summary>
        private static PowerUps PickupPrefab(string name)
        {
            PowerUps pickup = TilePrefab<PowerUps>(name, GameGlobal.GameLayer.Powerups, "pickup", 40);
            Builder.Set(pickup, "animater", Builder.Add<tk2dSpriteAnimator>(pickup.gameObject));
            pickup.cachedCollider = pickup.gameObject.AddComponent<CircleCollider2D>();
            pickup.cachedCollider.isTrigger = true;
            pickup.pathScale = 2f;
            pickup.speed = 1f;
            pickup.loop = true;
            pickup.pinpong = true;
            return pickup;
        }

        private static Vector3 V(float x, float y)
        {
            return new Vector3(x, y, 0f);
        }

        /// <summary>A tunnel's mouth on the Region layer, which the hamster's body enters; its path is relative to the tile.</summary>
        private static Tile TunnelPrefab(string name, Tunnel.TunnelType type, Vector3[] path)
        {
            GameObject go = Builder.Prefab(name);
            go.layer = (int)GameGlobal.GameLayer.Region;
            Tunnel tunnel = Builder.Add<Tunnel>(go);
            tunnel.cachedTransform = go.transform;
            tunnel.usePool = true;
            tunnel.maxPoolNum = 2;
            tunnel.type = type;
            tunnel.path = path;
            tunnel.entranceCollider = Box(go, new Vector2(0.5f, 1.5f), new Vector2(1f, 3f), true);
            Sprite(go, type == Tunnel.TunnelType.Sky ? "sky_tunnel" : "tunnel");
            return tunnel;
        }

        /// <summary>
        /// A building of the kata town, 6 wide and 10 high: its trigger 4 units ahead arms its body, which the
        /// giant's body walks into and its hands shake. 3 hit points; 6 people inside, one let out by each
        /// shake, the rest at the crash, from the door (citizens), the first floor (athletes) or the second
        /// (heroes) on its right side. Each shake puffs a smoke.
        /// </summary>
        private static Tile BuildingPrefab()
        {
            GameObject go = Builder.Prefab("Building");
            go.layer = (int)GameGlobal.GameLayer.Obstacles;
            Building building = Builder.Add<Building>(go);
            building.cachedTransform = go.transform;
            building.usePool = true;
            building.maxPoolNum = 4;
            building.spriteTrans = Builder.Create("Sprite", go.transform).transform;
            building.sprite = Sprite(building.spriteTrans.gameObject, "building");
            building.trigger = Transfer(go, "Trigger", new Vector2(-4f, 5f), new Vector2(1f, 10f), true);
            building.collTransfer = Transfer(go, "Body", new Vector2(3f, 5f), new Vector2(6f, 10f), false);
            building.shakeLevel = 0.3f;
            building.hpValue = 3;
            building.pplValue = 6;
            building.shakePpl = 1;
            building.exitPoints = new[] { V(6.5f, 0), V(6.5f, 4), V(6.5f, 6) };
            Builder.Set(building, "releaseTime", 0.5f);
            tk2dSprite smoke = Sprite(Builder.Create("Smoke", go.transform), "smoke");
            smoke.gameObject.SetActive(false);
            Builder.Set(building, "smokeSample", smoke);
            Builder.Set(building, "smokeSpIDs", new[] { tileSprites.GetSpriteIdByName("smoke") });
            return building;
        }

        /// <summary>The paths of moving pickups (PathMoveManager.PathType LEFT, RIGHT, DOWN, UP, CIRCLE), 1 unit long, from the pickup's place.</summary>
        private static PathMoveManager BuildPathMoves(GameObject managerGo)
        {
            PathMoveManager paths = Builder.Child<PathMoveManager>("PathMoveManager", managerGo);
            paths.pathMoveDatas = new[]
            {
                new PathMoveData { movePath = new[] { V(0, 0), V(-1, 0) }, easingType = EasingType.Linear },
                new PathMoveData { movePath = new[] { V(0, 0), V(1, 0) }, easingType = EasingType.Linear },
                new PathMoveData { movePath = new[] { V(0, 0), V(0, -1) }, easingType = EasingType.Linear },
                new PathMoveData { movePath = new[] { V(0, 0), V(0, 1) }, easingType = EasingType.Linear },
                new PathMoveData { movePath = new[] { V(0, 0), V(0.5f, 0.5f), V(0, 1), V(-0.5f, 0.5f), V(0, 0) }, isCurve = true, easingType = EasingType.Linear }
            };
            return paths;
        }

        #endregion

        #region Characters

        private static GameObject Part(GameObject parent, string name, GameGlobal.GameLayer layer, Vector3 localPos)
        {
            GameObject go = Builder.Create(name, parent.transform);
            go.layer = (int)layer;
            go.transform.localPosition = localPos;
            return go;
        }

        private static SkeletonAnimation Skeleton(GameObject go, string data)
        {
            SkeletonAnimation skeleton = Builder.Add<SkeletonAnimation>(go);
            skeleton.skeletonDataAsset = (SkeletonDataAsset)Resources.Load("Spine/" + data, typeof(SkeletonDataAsset));
            return skeleton;
        }

        /// <summary>
        /// The hamster: its pivot at its feet. A solid round foot and a trigger body (PlayerBody) meet the ground,
        /// pickups, obstacles and regions; a checker below the feet (PlayerChecker) meets one-way platforms; the
        /// magnet (Magnetic) meets pickups. It has a Rigidbody2D, so the ground pushes it back up.
        /// </summary>
        private static Player PlayerPrefab()
        {
            GameObject go = Builder.Prefab("Player");
            go.layer = (int)GameGlobal.GameLayer.Player;
            Player player = Builder.Add<Player>(go);
            Builder.Add<Rigidbody2D>(go);
            player.cachedTransform = go.transform;
            player.skeletonAnimation = Skeleton(go, "Hamster");
            player.skill = Builder.Add<HamsterSkill>(go);

            player.footCollider = Part(go, "Foot", GameGlobal.GameLayer.PlayerBody, Vector3.zero).AddComponent<CircleCollider2D>();
            player.footCollider.center = new Vector2(0f, 0.45f);
            player.footCollider.radius = 0.45f;
            player.standCollider = Box(Part(go, "Body", GameGlobal.GameLayer.PlayerBody, Vector3.zero), new Vector2(0f, 1f), new Vector2(1.3f, 2f), true);
            Box(Part(go, "Checker", GameGlobal.GameLayer.PlayerChecker, Vector3.zero), new Vector2(0f, -0.5f), new Vector2(0.6f, 1f), true);
            player.magnetCollider = Part(go, "Magnet", GameGlobal.GameLayer.Magnetic, Vector3.zero).AddComponent<CircleCollider2D>();
            player.magnetCollider.center = new Vector2(0f, 1f);
            player.magnetCollider.isTrigger = true;
            player.sideKickPoint = Part(go, "SideKickPoint", GameGlobal.GameLayer.NONE, new Vector3(-1.5f, 3f, 0f)).transform;

            player.maxFallSpeed = -15f;
            // High enough that a jump onto level 1's platform (top at y 4) comes down on it falling, as Player
            // lands only from FALLING.
            player.jumpSpeed = 15.5f;
            player.gravity = -40f;
            player.invincibleTime = 2f;
            player.flashTime = 6;
            player.maxMagnetSize = 8f;
            return player;
        }

        /// <summary>The giant hamster of Kata mode (12 high): two skeleton layers, a body (Player layer) that meets buildings, hands (Hook) and a foot that meet people.</summary>
        private static KataPlayer KataPlayerPrefab()
        {
            GameObject go = Builder.Prefab("KataPlayer");
            go.layer = (int)GameGlobal.GameLayer.Player;
            KataPlayer kata = Builder.Add<KataPlayer>(go);
            Builder.Add<Rigidbody2D>(go).isKinematic = true;
            kata.cachedTransform = go.transform;
            kata.skeletonAnimationR = Skeleton(Builder.Create("SkeletonR", go.transform), "Kata");
            kata.skeletonAnimationL = Skeleton(Builder.Create("SkeletonL", go.transform), "Kata");
            kata.poopExitTrans = Part(go, "PoopExit", GameGlobal.GameLayer.NONE, new Vector3(-2f, 3f, 0f)).transform;
            // The hands grab in front of the body: the right one (lower hook) along the ground, the left one
            // (upper hook) at the height of the buildings' upper floors.
            kata.rightHandTrans = Part(go, "RightHand", GameGlobal.GameLayer.Hook, new Vector3(3.5f, 1.5f, 0f)).transform;
            kata.leftHandTrans = Part(go, "LeftHand", GameGlobal.GameLayer.Hook, new Vector3(3.5f, 5f, 0f)).transform;
            kata.rightHandCollider = Box(kata.rightHandTrans.gameObject, Vector2.zero, new Vector2(2.5f, 3f), true);
            kata.leftHandCollider = Box(kata.leftHandTrans.gameObject, Vector2.zero, new Vector2(2.5f, 4f), true);
            Box(go, new Vector2(0f, 6f), new Vector2(4f, 12f), true);
            Box(Part(go, "Foot", GameGlobal.GameLayer.Foot, Vector3.zero), new Vector2(0f, 0.5f), new Vector2(4f, 1f), true);
            kata.maxSpeed = 6f;
            kata.accTime = 0.5f;
            kata.speedDownWhenHook = 0.5f;
            return kata;
        }

        private static SideKick SideKickPrefab()
        {
            GameObject go = Builder.Prefab("SideKick");
            SideKick sideKick = Builder.Add<SideKick>(go);
            sideKick.cachedTransform = go.transform;
            sideKick.animator = Builder.Add<tk2dSpriteAnimator>(go);
            sideKick.followSpeed = new Vector2(5f, 5f);
            return sideKick;
        }

        private static PeopleManager BuildPeopleManager(GameObject managerGo)
        {
            PeopleManager people = Builder.Child<PeopleManager>("PeopleManager", managerGo);
            people.peopleHolder = Builder.Create("PeopleHolder", people.transform).transform;
            people.groundLevel = -38f;
            GameObject go = Builder.Prefab("People");
            go.layer = (int)GameGlobal.GameLayer.People;
            People person = Builder.Add<People>(go);
            person.cachedTransform = go.transform;
            person.sprite = Sprite(go, "pickup");
            person.animater = Builder.Add<tk2dSpriteAnimator>(go);
            person.cachedCollider = go.AddComponent<CircleCollider2D>();
            person.cachedCollider.isTrigger = true;
            people.charPrefab = person;
            return people;
        }

        /// <summary>Coin rain: raindrops (coins on the DOWN path) fall 10 to 15 units from a box at the top of the camera's view.</summary>
        private static InGamePowerupsController BuildPowerupsController(GameObject managerGo, GameObject cameraGo)
        {
            InGamePowerupsController pups = Builder.Child<InGamePowerupsController>("PowerupsController", managerGo);
            pups.raindropPrefab = PickupPrefab("Raindrop");
            pups.raindropData = new TileData(0, 0, -1, new tk2dRuntime.TileMap.TileInfo { stringVal = "coin_a", intVal = 30201 });
            GameObject box = Builder.Create("RaindropBox", cameraGo.transform);
            box.transform.localPosition = new Vector3(4f, 8f, 10f);
            pups.raindropBox = Box(box, Vector2.zero, new Vector2(16f, 2f), true);
            pups.raindropBox.enabled = false;
            pups.raindropBoxTrans = box.transform;
            return pups;
        }

        #endregion

        #region Backgrounds and UI

        private static BackGroundController BuildBackgrounds(GameObject cameraGo)
        {
            GameObject go = Builder.Create("BackGround", cameraGo.transform);
            go.transform.localPosition = new Vector3(-6f, -6f, 20f);
            BackGroundController controller = Builder.Add<BackGroundController>(go);
            LoopBackground[] layers = new LoopBackground[3];
            for (int i = 0; i < layers.Length; i++)
            {
                GameObject layerGo = Builder.Create("Layer" + i, go.transform);
                LoopBackground layer = Builder.Add<LoopBackground>(layerGo);
                layer.cachedTransform = layerGo.transform;
                Builder.Set(layer, "spBackground01", Builder.Child<tk2dSprite>("Part1", layerGo));
                Builder.Set(layer, "spBackground02", Builder.Child<tk2dSprite>("Part2", layerGo));
                layers[i] = layer;
            }
            Builder.Set(controller, "backgrounds", layers);
            tk2dSlicedSprite fade = Builder.Child<tk2dSlicedSprite>("BGFade", go);
            fade.SetSprite(tileSprites, "fade");
            fade.color = Color.clear;
            Builder.Set(controller, "fadeSP", fade);
            GameObject effectGo = Builder.Prefab("BGEffect");
            BGEffect effect = Builder.Add<BGEffect>(effectGo);
            effect.cachedTransform = effectGo.transform;
            effect.effectSp = Builder.Add<tk2dSprite>(effectGo);
            effect.effectSp.SetSprite(tileSprites, "sparkle");
            effect.effectSpIDs = new[] { tileSprites.GetSpriteIdByName("sparkle"), tileSprites.GetSpriteIdByName("star") };
            Builder.Set(controller, "bgEffectPrefab", effect);
            Builder.Set(controller, "bgEffectRoot", layers[0].transform);
            return controller;
        }

        private static UISprite Widget(GameObject parent, string name, string spriteName)
        {
            UISprite sprite = Builder.Child<UISprite>(name, parent);
            sprite.spriteName = spriteName;
            return sprite;
        }

        private static UILabel Label(GameObject parent, string name, string text)
        {
            UILabel label = Builder.Child<UILabel>(name, parent);
            label.text = text;
            return label;
        }

        /// <summary>A button a finger can press: sprite, collider and an event listener.</summary>
        private static UIEventListener Button(GameObject parent, string name, string spriteName)
        {
            UIEventListener button = Builder.Child<UIEventListener>(name, parent);
            Builder.Add<UISprite>(button.gameObject).spriteName = spriteName;
            return button;
        }

        private static TimeLifeBar Bar(GameObject parent, string name, string icon)
        {
            return Bar(Builder.Create(name, parent.transform), icon);
        }

        /// <summary>A time bar (HP or kata) on that object: frame, back, a filled value, the extra segment, the icon.</summary>
        internal static TimeLifeBar Bar(GameObject go, string icon)
        {
            TimeLifeBar bar = Builder.Add<TimeLifeBar>(go);
            bar.timerPanel = Builder.Add<UIPanel>(go);
            bar.frameSp = Widget(go, "Frame", "UI_Bar_Frame");
            bar.bgSp = Widget(go, "Back", "UI_Bar_Back");
            bar.valSp = Widget(go, "Value", "UI_Bar_Value");
            bar.valEffectSp = Widget(go, "ValueEffect", "UI_Bar_Effect");
            bar.valEffectSp.alpha = 0f;
            bar.exValSp = Widget(go, "ExtraValue", "UI_Bar_Extra");
            bar.exValSp.enabled = false;
            bar.exValSpTrans = bar.exValSp.transform;
            bar.cursorTrans = Builder.Create("Cursor", go.transform).transform;
            bar.lifeIcon = Widget(go, "Icon", icon);
            bar.fillMode = true;
            bar.barTweener = Builder.Add<TweenAlpha>(bar.valEffectSp.gameObject);
            bar.barTweener.style = UITweener.Style.PingPong;
            bar.barTweener.from = 0f;
            bar.barTweener.to = 1f;
            bar.barTweener.enabled = false;
            return bar;
        }

        private static TweenScale Pulse(GameObject go)
        {
            TweenScale tween = Builder.Add<TweenScale>(go);
            tween.from = Vector3.one;
            tween.to = Vector3.one * 1.2f;
            tween.style = UITweener.Style.PingPong;
            tween.duration = 0.5f;
            tween.enabled = false;
            return tween;
        }

        private static PulsateNumber Counter(GameObject parent, string name, string icon)
        {
            GameObject go = Builder.Create(name, parent.transform);
            PulsateNumber counter = Builder.Add<PulsateNumber>(go);
            counter.iconTrans = Widget(go, "Icon", icon).transform;
            counter.numText = Label(go, "Number", "0");
            counter.showAddNum = true;
            return counter;
        }

        private static InGameUIController BuildUI(BackGroundController backgrounds, GameObject cameraGo)
        {
            GameObject root = Builder.Create("UI Root", null);
            root.layer = (int)GameGlobal.GameLayer.UI;
            GameObject uiCamera = Builder.Create("Camera", root.transform);
            Builder.Add<Camera>(uiCamera);
            Builder.Add<UICamera>(uiCamera);
            GameObject go = Builder.Create("InGameUI", uiCamera.transform);
            InGameUIController ui = Builder.Add<InGameUIController>(go);
            ui.uiCameraObject = uiCamera;
            ui.bgController = backgrounds;
            ui.uiObjectHolder = Builder.Create("ObjectHolder", go.transform).transform;

            ui.hpTimerBar = Bar(go, "HPBar", "UI_Icon_Life");
            ui.kataTimerBar = Bar(go, "KataBar", "UI_Icon_Kata");
            ui.timeIconTweener = Pulse(ui.hpTimerBar.lifeIcon.gameObject);
            ui.kataIconTweener = Pulse(ui.kataTimerBar.lifeIcon.gameObject);
            ui.timeDecors = new UISprite[0];
            ui.seedNum = Counter(go, "Score", "UI_Icon_Seed");
            ui.coinNum = Counter(go, "Coins", "UI_Icon_Coin");
            ui.coinPoint = ui.coinNum.iconTrans;
            ui.progressBar = Builder.Child<UIProgressBar>("Progress", go);
            ui.progressBar.foregroundWidget = Widget(ui.progressBar.gameObject, "Fill", "UI_Progress");
            ui.progressBar.value = 0f;

            GameObject items = Builder.Create("ItemState", go.transform);
            ItemStateBoard board = Builder.Add<ItemStateBoard>(items);
            string[] types = System.Enum.GetNames(typeof(ConsumablesType));
            UISprite[] icons = new UISprite[types.Length];
            for (int i = 0; i < types.Length; i++)
            {
                icons[i] = Widget(items, "Item" + i, "UI_Icon_Cons_" + types[i]);
                icons[i].gameObject.SetActive(false);
            }
            Builder.Set(board, "itemIcons", icons);
            ui.itemStateBoard = board;

            ui.btnLeftEventListener = Button(go, "btn_left", "UI_Btn_Left");
            // Both icons are one down arrow; InGameUIController turns the jump one over (the jump is on the left
            // unless the ControlSwitch setting is on).
            ui.jumpIcon = Widget(ui.btnLeftEventListener.gameObject, "Arrow", "UI_Icon_Arrow_Down");
            ui.btnRightEventListener = Button(go, "btn_right", "UI_Btn_Right");
            ui.slideIcon = Widget(ui.btnRightEventListener.gameObject, "Arrow", "UI_Icon_Arrow_Down");
            ui.btnPauseEventListener = Button(go, "btn_pause", "UI_Btn_Pause");

            ui.go_item = Builder.Create("ItemPrompt", go.transform);
            ui.btnItemEventListener = Button(ui.go_item, "btn_item", "UI_Btn_Item");
            ui.sp_itemIcon = Widget(ui.btnItemEventListener.gameObject, "ItemIcon", "");
            ui.itemLabel = Label(ui.go_item, "ItemLabel", "");
            ui.itemSubLabel = Label(ui.go_item, "ItemSubLabel", "");
            ui.go_item.SetActive(false);

            ui.warningLSprite = Widget(go, "WarningL", "UI_Warning_L");
            ui.warningRSprite = Widget(go, "WarningR", "UI_Warning_R");
            ui.warningLSprite.alpha = 0f;
            ui.warningRSprite.alpha = 0f;

            ui.pausePanel = Builder.Create("PausePanel", go.transform);
            Widget(ui.pausePanel, "Dim", "UI_Dim");
            Label(ui.pausePanel, "Title", Localization.Get("INGAME_PAUSED"));
            ui.pauseLabel = Label(ui.pausePanel, "ExitMessage", Localization.Get("EXIT_MSG"));
            ui.btnContinueEventListener = Button(ui.pausePanel, "btn_continue", "UI_Btn_Continue");
            Label(ui.btnContinueEventListener.gameObject, "Label", Localization.Get("INGAME_CONTINUE"));
            ui.btnExitEventListener = Button(ui.pausePanel, "btn_exit", "UI_Btn_Exit");
            Label(ui.btnExitEventListener.gameObject, "Label", Localization.Get("INGAME_EXIT"));
            ui.btnConfirmEventListener = Button(ui.pausePanel, "btn_confirm", "UI_Btn_Yes");
            Label(ui.btnConfirmEventListener.gameObject, "Label", Localization.Get("EXIT_YES"));
            ui.btnNoEventListener = Button(ui.pausePanel, "btn_no", "UI_Btn_No");
            Label(ui.btnNoEventListener.gameObject, "Label", Localization.Get("EXIT_NO"));
            ui.pausePanel.SetActive(false);

            ui.lb_countDown = Label(go, "CountDown", "");
            ui.lb_gameEnd = Label(go, "GameEnd", "");
            ui.lb_gameStage = Label(go, "Stage", "");
            ui.lb_countDown.enabled = false;
            ui.lb_gameEnd.enabled = false;
            ui.lb_gameStage.enabled = false;
            ui.endGameLableKeys = new[] { "END_GAME_1", "END_GAME_2", "END_GAME_3" };

            GameObject missionGo = Builder.Create("Mission", go.transform);
            MissionRecorder mission = Builder.Add<MissionRecorder>(missionGo);
            UIWidget widget = Builder.Add<UIWidget>(missionGo);
            Builder.Set(mission, "wg_missionMsg", widget);
            Builder.Set(mission, "lb_missionMsg", Label(missionGo, "Message", ""));
            Builder.Set(mission, "lb_missionVal", Label(missionGo, "Value", ""));
            Builder.Set(mission, "msgHidePos", new Vector3(0f, 400f, 0f));
            Builder.Set(mission, "msgShowPos", new Vector3(0f, 250f, 0f));
            missionGo.transform.localPosition = new Vector3(0f, 400f, 0f);

            GameObject fadeGo = Builder.Create("ScreenFade", cameraGo.transform);
            ui.spFade = Builder.Add<tk2dSprite>(fadeGo);
            ui.spFade.SetSprite(tileSprites, "fade");
            ui.spFade.color = Color.clear;
            return ui;
        }

        #endregion
    }
}
