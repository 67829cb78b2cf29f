// The start (host): the Menu scene's "GameManager" object as its scene file held it: GamePrepareManager with its
// managers, and the game-data holder with every table component (their rows import from Resources/GoogleFu when
// they awake). The Menu builder adds the screens to it.
using GoogleFu;
using UnityEngine;

namespace Host
{
    public static class GameManagerBuilder
    {
        /// <summary>
        /// Builds the GameManager hierarchy and returns its GamePrepareManager, so that
        /// MenuScene.Build can hang the PopupController and the menu off that manager's game
        /// object. It keeps no state: each call makes a fresh root, and two calls give two
        /// GameManager objects.
        /// </summary>
        public static GamePrepareManager Build()
        {
            GameObject root = Builder.Create("GameManager", null);
            GamePrepareManager prepare = Builder.Add<GamePrepareManager>(root);

            // Every table component goes under this one GameData object, and gameDataHolder points
            // at it. Code that reaches tables through the holder therefore sees the same instances
            // that the managers below hold directly.
            GameObject data = Builder.Create("GameData", root.transform);
            prepare.gameDataHolder = data;
            prepare.inGameSettingStats = Table<InGameSettingStats>(data);

            // Each manager sits on its own child of the root. It receives the table components it
            // reads right after it is created, before any of them is wired into
            // GamePrepareManager.
            CharacterManager characters = Builder.Child<CharacterManager>("CharacterManager", root);
            characters.hamsterStats = Table<HamsterStats>(data);
            characters.skillStats = Table<SkillStats>(data);
            characters.sidekickStats = Table<SideKickStats>(data);
            characters.priceStats = Table<PriceStats>(data);

            PowerupsManager powerups = Builder.Child<PowerupsManager>("PowerupsManager", root);
            powerups.upgradesStats = Table<UpgradesStats>(data);
            powerups.consumablesStats = Table<ConsumablesStats>(data);
            powerups.inGamePupsStats = Table<InGamePupsStats>(data);

            MissionManager missions = Builder.Child<MissionManager>("MissionManager", root);
            missions.missionStats = Table<MissionStats>(data);
            missions.rewardStats = Table<MissionRewardStats>(data);

            PlayerDataManager player = Builder.Child<PlayerDataManager>("PlayerDataManager", root);
            player.playerRankStats = Table<PlayerRankStats>(data);

            CollectionManager collection = Builder.Child<CollectionManager>("CollectionManager", root);
            collection.peopleStats = Table<PeopleStats>(data);
            collection.collectionStats = Table<CollectionStats>(data);

            DailyBonusManager bonus = Builder.Child<DailyBonusManager>("DailyBonusManager", root);
            bonus.dailyBonusStats = Table<DailyBonusStats>(data);

            // No field here receives the IAPPackageStats component, so it exists only as a child
            // of GameData beside the other tables.
            Table<IAPPackageStats>(data);

            // These six references are set through Builder.Set with a field name rather than by
            // direct assignment. Each string must match a field that GamePrepareManager declares.
            Builder.Set(prepare, "characterManager", characters);
            Builder.Set(prepare, "powerupsManager", powerups);
            Builder.Set(prepare, "missionManager", missions);
            Builder.Set(prepare, "playerDataManager", player);
            Builder.Set(prepare, "collectionManager", collection);
            Builder.Set(prepare, "dailyBonusManager", bonus);
            return prepare;
        }

        /// <summary>
        /// Each table gets its own child object, named after the component type. For example,
        /// Table&lt;HamsterStats&gt;(data) adds a child called "HamsterStats" under GameData and
        /// returns the HamsterStats component on it.
        /// </summary>
        private static T Table<T>(GameObject holder) where T : Component
        {
            return Builder.Child<T>(typeof(T).Name, holder);
        }
    }
}
