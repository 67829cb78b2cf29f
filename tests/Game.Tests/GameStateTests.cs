using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GameStateTests
    {
        [Fact]
        public void SetupHamsterMapsTheRowAndItsSkillIntoTheRun()
        {
            Play.NewStart();
            EngineLoop.BeginBuild();
            GamePrepareManager prepare = Host.GameManagerBuilder.Build();
            EngineLoop.EndBuild();
            CharacterManager characters = prepare.CharacterManager;
            GameSave.GetInstance().UpgradeHamster("hs03", null);
            GameSave.GetInstance().UpgradeHamster("hs03", null);
            GoogleFu.HamsterStatsRow row = characters.GetHamsterStatsRow("hs03");
            Assert.Equal(2, row._LEVEL);

            GameStateManager.Instance.SetupHamster(row, characters.GetSkillStatsRow(row._SKILL));
            GameStates states = GameStateManager.Instance.CurrentStates;
            Assert.Equal("hs03", states.hamsterData.skin);
            Assert.Equal(row._SPEED, states.hamsterData.runSpeed);
            Assert.Equal(row._DASHTIME, states.hamsterData.dashTime);
            Assert.Equal(row._TIMELIFE, states.maxTimeLife);
            Assert.Equal(HamsterSkillType.DASH, states.hamsterData.skillData.type);
            Assert.Equal(19f, states.hamsterData.skillData.skillCD);
            Assert.Equal("Ingame_Dash", states.hamsterData.skillData.visual);
        }

        [Fact]
        public void ChooseWithRatesNeverPicksAZeroWeight()
        {
            Random.seed = 7;
            int[] counts = new int[4];
            for (int i = 0; i < 400; i++) counts[GameTools.ChooseWithRates(new[] { 0, 3, 0, 1 })]++;
            Assert.Equal(0, counts[0]);
            Assert.Equal(0, counts[2]);
            Assert.InRange(counts[1], 250, 350);
        }
    }
}
