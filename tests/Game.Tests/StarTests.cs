using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    /// <summary>The star that ends a scene: a task's coins fill the score bar, the full bar's star popup completes the scene.</summary>
    public class StarTests : GameTest
    {
        GoldScoreBarView EnterStarScene()
        {
            StartGame();
            var map = Object.FindObjectOfType<GameMapSceneManager>();
            return GameTables.PlaceScoreBar(map.transform);
        }

        [Fact]
        public void TasksFillTheBarAndItsStarCompletesTheScene()
        {
            var bar = EnterStarScene();
            var record = Get<GameRecordStateModel>();
            record.currentStar = 1;
            record.maxStar = 3;
            var scene = Object.FindObjectOfType<Game.GameGenericSceneBase>();
            Player.Step(2);

            Get<GenerateStarSingal>().Dispatch(3, 40);
            Player.Step(5);
            Assert.Equal(3, Object.FindObjectsOfType<Transform>().Count(t => t.name == "GymGold(Clone)"));
            Get<GenerateStarSingal>().Dispatch(5, 65);
            Player.Step(40);
            Assert.Equal(0, Object.FindObjectsOfType<Transform>().Count(t => t.name == "GymGold(Clone)"));
            Assert.Equal(100, bar.CurScore());
            Assert.NotNull(Object.FindObjectOfType<FinishedStarPopup>());
            Assert.False(scene.nextButton.activeSelf);

            Player.Step(90);

            Assert.Null(Object.FindObjectOfType<FinishedStarPopup>());
            Assert.True(scene.nextButton.activeSelf);
            Assert.Equal(2, record.currentStar);
            Assert.Contains(Get<GameGlobalData>().CurSceneID, Get<ProgressData>().SceneFinishStar);
        }

        [Fact]
        public void ABarThatIsNotFullOpensNoStarAndAZeroScoreStillReachesIt()
        {
            var bar = EnterStarScene();
            var arrived = new List<int>();
            Get<GoldFlyToScoreBarFinishSignal>().AddListener(arrived.Add);

            Get<GenerateStarSingal>().Dispatch(5, 13);
            Get<GenerateStarSingal>().Dispatch(1, 0);
            Player.Step(60);

            Assert.Equal(new[] { 0, 3, 3, 3, 2, 2 }, arrived.ToArray());
            Assert.Equal(13, bar.CurScore());
            Assert.Null(Object.FindObjectOfType<FinishedStarPopup>());
        }
    }
}
