// Tests of the GoogleFu tables as the game reads them: imported from Resources/GoogleFu when the component awakes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GoogleFu;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DataTablesTests
    {
        private static readonly Type[] Tables =
        {
            typeof(HamsterStats), typeof(SkillStats), typeof(SideKickStats), typeof(PriceStats), typeof(UpgradesStats),
            typeof(ConsumablesStats), typeof(InGamePupsStats), typeof(InGameSettingStats), typeof(PlayerRankStats),
            typeof(MissionStats), typeof(MissionRewardStats), typeof(PeopleStats), typeof(CollectionStats),
            typeof(DailyBonusStats), typeof(IAPPackageStats)
        };

        private static T Load<T>() where T : GoogleFuComponentBase
        {
            return new GameObject(typeof(T).Name).AddComponent<T>();
        }

        [Fact]
        public void ATableFillsItsRowsFromItsFileInOrderWhenItAwakes()
        {
            EngineLoop.Reset();
            HamsterStats hamsters = Load<HamsterStats>();
            Assert.Equal(80, hamsters.Rows.Count);
            HamsterStatsRow row = hamsters.GetRow("hs02_03");
            Assert.Same(hamsters.Rows[12], row);
            Assert.Equal("hs02", row._HAMSTERID);
            Assert.Equal(3, row._LEVEL);
            Assert.Same(hamsters.Rows[79], hamsters.GetRow(HamsterStats.rowIds.hs08_10));

            // A quoted cell may hold a comma; the cells after it keep their columns.
            IAPPackageStatsRow pack = Load<IAPPackageStats>().GetRow("discount_product1");
            Assert.Equal("Starter Pack, 50 Gems", pack._TITLE);
            Assert.Equal(2.99f, pack._PRICE);
            Assert.True(pack._HIGHLIGHT);

            // A copy awakes too: its rows are cleared and imported again, not added twice.
            HamsterStats copy = (HamsterStats)UnityEngine.Object.Instantiate(hamsters);
            Assert.Equal(80, copy.Rows.Count);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void TheShippedTablesKeepTheirIdsAndLinks()
        {
            EngineLoop.Reset();
            TextWriter stderr = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            Dictionary<Type, GoogleFuComponentBase> tables = new Dictionary<Type, GoogleFuComponentBase>();
            try
            {
                foreach (Type type in Tables)
                {
                    tables[type] = (GoogleFuComponentBase)new GameObject(type.Name).AddComponent(type);
                }
            }
            finally
            {
                Console.SetError(stderr);
            }
            Assert.DoesNotContain("Failed To Convert", log.ToString());
            Assert.Empty(Debug.exceptions);

            // Lookup is by position: the file's ids are rowNames, in rowIds order, one row each.
            foreach (Type type in Tables)
            {
                string[] names = (string[])type.GetField("rowNames").GetValue(tables[type]);
                Assert.Equal(Enum.GetNames(type.GetNestedType("rowIds")), names);
                TextAsset file = (TextAsset)Resources.Load("GoogleFu/" + type.Name, typeof(TextAsset));
                List<List<string>> records = GoogleFuComponentBase.ParseCsv(file.text);
                List<string> ids = records.GetRange(1, records.Count - 1).ConvertAll(r => r[0]);
                Assert.Equal(names, ids.ToArray());
                Assert.Equal(names.Length, ((ICollection)type.GetField("Rows").GetValue(tables[type])).Count);
            }

            PriceStats prices = (PriceStats)tables[typeof(PriceStats)];
            SkillStats skills = (SkillStats)tables[typeof(SkillStats)];
            InGamePupsStats pups = (InGamePupsStats)tables[typeof(InGamePupsStats)];

            HamsterStats hamsters = (HamsterStats)tables[typeof(HamsterStats)];
            for (int i = 0; i < hamsters.Rows.Count; i++)
            {
                HamsterStatsRow h = hamsters.Rows[i];
                Assert.Equal(hamsters.rowNames[i], h._HAMSTERID + "_" + h._LEVEL.ToString("00"));
                Assert.True(Enum.IsDefined(typeof(PriceStats.rowIds), h._HAMSTERID));
                Assert.True(Enum.IsDefined(typeof(SkillStats.rowIds), h._SKILL), h._SKILL);
                Enum.Parse(typeof(HamsterSkillType), skills.GetRow(h._SKILL)._TYPE);
            }
            SideKickStats sidekicks = (SideKickStats)tables[typeof(SideKickStats)];
            for (int i = 0; i < sidekicks.Rows.Count; i++)
            {
                SideKickStatsRow s = sidekicks.Rows[i];
                Assert.Equal(sidekicks.rowNames[i], s._SIDEKICKID + "_" + s._LEVEL.ToString("00"));
                Assert.True(Enum.IsDefined(typeof(PriceStats.rowIds), s._SIDEKICKID));
                // A sidekick without a POWERUP has no power-up to drop and its skill fails in a run.
                Assert.Equal(SKSkillType.POWERUP, Enum.Parse(typeof(SKSkillType), s._SKILLTYPE));
                Assert.True(Enum.IsDefined(typeof(InGamePupsStats.rowIds), s._SKILLVAL));
            }
            Assert.Equal("AUTO", prices.GetRow("hs01")._UNLOCKTYPE);
            Assert.All(prices.Rows, p => Assert.InRange(p._COSTTYPE, 0, 2));
            Assert.Contains(prices.Rows, p => p._UNLOCKTYPE == "RANK");
            Assert.Contains(prices.Rows, p => p._COSTTYPE == (int)GameCurrency.COUPON);

            // A power-up's id is type*100+subtype, as PowerUps decodes it; the sidekick waits for seeds of id 101.
            for (int i = 0; i < pups.Rows.Count; i++)
            {
                Assert.Equal(pups.rowNames[i], "IGP_" + pups.Rows[i]._ID);
                Assert.InRange(pups.Rows[i]._ID % 100, 1, 6);
                Assert.InRange(pups.Rows[i]._ID / 100, 1, 12);
            }
            Assert.Equal("SEED", pups.GetRow("IGP_101")._TYPE);

            UpgradesStats upgrades = (UpgradesStats)tables[typeof(UpgradesStats)];
            for (int i = 0; i < upgrades.Rows.Count; i++)
            {
                UpgradesStatsRow u = upgrades.Rows[i];
                Assert.Equal(upgrades.rowNames[i], Enum.Parse(typeof(UpgradesType), u._TYPE) + "_" + u._LEVEL.ToString("00"));
            }
            ConsumablesStats consumables = (ConsumablesStats)tables[typeof(ConsumablesStats)];
            Assert.Equal(Enum.GetNames(typeof(ConsumablesType)).Skip(1), consumables.rowNames);
            for (int i = 0; i < consumables.Rows.Count; i++)
            {
                Assert.Equal(consumables.rowNames[i], consumables.Rows[i]._TYPE);
            }

            string[] missionPrefixes = { "RD", "DO", "JT", "RK", "DB", "EP", "CC", "CS" };
            MissionStats missions = (MissionStats)tables[typeof(MissionStats)];
            MissionRewardStats rewards = (MissionRewardStats)tables[typeof(MissionRewardStats)];
            for (int i = 0; i < missions.Rows.Count; i++)
            {
                MissionStatsRow m = missions.Rows[i];
                int type = (int)Enum.Parse(typeof(MissionType), m._TYPE);
                Assert.Equal(missions.rowNames[i], missionPrefixes[type] + "_" + m._LEVEL.ToString("00"));
                Assert.True(Enum.IsDefined(typeof(MissionRewardStats.rowIds), "MRID_" + m._REWARDID.ToString("00")));
            }
            Assert.All(rewards.Rows, r => Assert.True(r._COINSRATE + r._COUPONSRATE > 0));

            PeopleStats people = (PeopleStats)tables[typeof(PeopleStats)];
            for (int i = 0; i < people.Rows.Count; i++)
            {
                Assert.Equal(people.rowNames[i], people.Rows[i]._ID);
                Assert.InRange(people.Rows[i]._TYPE, 0, 2);
            }
            Assert.Contains(people.Rows, p => p._LEVELREQ <= 1 && p._RATE > 0);

            PlayerRankStats ranks = (PlayerRankStats)tables[typeof(PlayerRankStats)];
            Assert.All(ranks.Rows, r => Assert.True(r._EXP > 0));
            Assert.Single(((InGameSettingStats)tables[typeof(InGameSettingStats)]).Rows);

            CollectionStats collections = (CollectionStats)tables[typeof(CollectionStats)];
            for (int i = 0; i < collections.Rows.Count; i++)
            {
                Assert.Equal("COL_" + (i + 1).ToString("00"), collections.rowNames[i]);
                Assert.Contains(collections.Rows[i]._REWARDTYPE, new[] { "COIN", "COUPON" });
            }

            DailyBonusStats bonuses = (DailyBonusStats)tables[typeof(DailyBonusStats)];
            for (int day = 1; day <= 7; day++)
            {
                Assert.True(Enum.IsDefined(typeof(DailyBonusStats.rowIds), "DB_01_" + day.ToString("00")));
                Assert.True(Enum.IsDefined(typeof(DailyBonusStats.rowIds), "DBL_" + day.ToString("00")));
            }
            foreach (string id in bonuses.rowNames)
            {
                DailyBonusStatsRow b = bonuses.GetRow(id);
                if (b._TYPE == "Currency") Enum.Parse(typeof(GameCurrency), b._SUBTYPE);
                else if (b._TYPE == "Item") Enum.Parse(typeof(ConsumablesType), b._SUBTYPE);
                else if (b._TYPE == "SideKick") Assert.StartsWith("sk", b._SUBTYPE);
                else Assert.Equal("Hamster", b._TYPE);
                if (b._TYPE == "Hamster") Assert.StartsWith("hs", b._SUBTYPE);
                if (b._TYPE == "SideKick" || b._TYPE == "Hamster") Assert.True(Enum.IsDefined(typeof(PriceStats.rowIds), b._SUBTYPE));
                // Extras are granted one after another: the chain must end.
                HashSet<string> seen = new HashSet<string> { id };
                for (string next = b._EXTRA; !string.IsNullOrEmpty(next); next = bonuses.GetRow(next)._EXTRA)
                {
                    Assert.True(Enum.IsDefined(typeof(DailyBonusStats.rowIds), next));
                    Assert.True(seen.Add(next), "extra chain of " + id + " loops");
                }
            }
        }
    }
}
