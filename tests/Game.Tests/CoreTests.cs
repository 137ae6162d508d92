using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    public class SaveTests : GameTest
    {
        [Fact]
        public void SaveRecordIsKeptAcrossARestart()
        {
            StartGame();
            Get<GameRecordStateModel>().CharacterFans = 42;
            Get<GameCenterRecordModel>().FashionDesignerAchievementsList = new List<string> { "hat_001" };

            Restart();

            Assert.Equal(42, Get<GameRecordStateModel>().CharacterFans);
            Assert.Equal(new[] { "hat_001" }, Get<GameCenterRecordModel>().FashionDesignerAchievementsList);
        }
    }
}
