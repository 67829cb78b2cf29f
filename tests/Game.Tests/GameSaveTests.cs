using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GameSaveTests
    {
        [Fact]
        public void CoinsReservedForConsumablesCanNotBeSpentAndAreTakenAtTheStart()
        {
            Play.NewStart();
            GameSave save = GameSave.GetInstance();
            int start = save.Coins;
            bool? spent = null;
            GameSave.UseCurrency(GameCurrency.COIN, start + 1, (value, success) => spent = success);
            Assert.False(spent);
            Assert.Equal(start, save.Coins);

            save.SetConsumableTempBuy(ConsumablesType.ADDLIFE, true);
            save.TampUsedCoins += 300;
            Assert.Equal(start - 300, save.TotalCoins);
            GameSave.UseCurrency(GameCurrency.COIN, start - 200, (value, success) => spent = success);
            Assert.False(spent);

            save.PurchaseTempConsumables(null);
            Assert.Equal(start - 300, save.Coins);
            Assert.Equal(0, save.TampUsedCoins);
            Assert.Equal(1, save.GetConsumableQty(ConsumablesType.ADDLIFE, true));
            Assert.False(save.GetConsumableTempBuy(ConsumablesType.ADDLIFE));
        }

        [Fact]
        public void TheLastRunIsReadBackFromTheRecordAndCleared()
        {
            Play.NewStart();
            GameResultStates result = GameStateManager.Instance.ResultStates;
            result.score = 1234;
            result.coin = 56;
            result.runDistance = 78.5f;
            result.scoreMultipleDict["RANK"] = 1.25f;
            result.collectPeopleDict["PPL_02"] = 1;
            GameStateManager.Instance.SaveGameRecord();

            PlayerPrefs.Reload();
            GameSave save = GameSave.GetInstance();
            Assert.Equal(1234, save.LastGameScore);
            Assert.Equal(56, save.LastGameCoin);
            Assert.Equal(78.5f, save.LastGameRunDistance);
            Assert.Equal(1.25, System.Convert.ToDouble(save.LastGameScoreMultipleDict["RANK"]));
            Assert.True(save.LastGameCollectPeople.ContainsKey("PPL_02"));

            GameStateManager.Instance.ClearGameRecord();
            Assert.Equal(0, save.LastGameScore);
            Assert.Empty(save.LastGameCollectPeople);
        }
    }
}
