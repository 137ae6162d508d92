/*
 * Drives the make-up scene frame by frame to check its star: pressing lipstick tasks spawns coins
 * that fly to the gold score bar, and a full bar opens a star popup that completes the scene. Each
 * test calls EnterMakeup first, which resets state, starts the game and opens the lipstick tasks.
 * Press then clicks an object by name and advances the given number of frames.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    /// <summary>The star that ends a scene, seen through make-up: a task's coins fill the score bar, the full bar's star completes the scene.</summary>
    public class StarTests : GameTest
    {
        static GoldScoreBarView EnterMakeup()
        {
            // Clears the static s_Instance of MakeupRoleData through reflection so that a value
            // left by an earlier test does not carry over into this one.
            typeof(MakeupRoleData).GetField("s_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            StartGame();
            TallenorMainController.EnterScene(TallenorSceneID.MakeUp);
            Player.Step(60);
            Press("Lipstick");
            return Object.FindObjectOfType<GoldScoreBarView>();
        }

        static void Press(string name, int frames = 30)
        {
            Player.Click(GameObject.Find(name));
            Player.Step(frames);
        }

        [Fact]
        public void TasksFillTheBarAndItsStarCompletesTheScene()
        {
            var bar = EnterMakeup();
            var record = Get<GameRecordStateModel>();
            var scene = Object.FindObjectOfType<GameGenericSceneBase>();

            Press("Lipstick_001", 5);
            // Five frames after a single press, three coin clones are still in flight.
            Assert.Equal(3, Object.FindObjectsOfType<Transform>().Count(t => t.name == "GymGold(Clone)"));
            Press("Lipstick_002");
            Press("Lipstick_003", 40);
            Assert.Equal(0, Object.FindObjectsOfType<Transform>().Count(t => t.name == "GymGold(Clone)"));
            Assert.Equal(100, bar.CurScore());
            Assert.NotNull(Object.FindObjectOfType<FinishedStarPopup>());
            // The next button stays hidden while the star popup is showing.
            Assert.False(scene.nextButton.activeSelf);

            Player.Step(90);
            Assert.Null(Object.FindObjectOfType<FinishedStarPopup>());
            Assert.True(scene.nextButton.activeSelf);
            Assert.Equal(1, record.currentStar);
            Assert.Contains(TallenorSceneID.MakeUp, Get<ProgressData>().SceneFinishStar);

            Press("nextButton", 120);
            Assert.Equal(TallenorSceneID.Map, Get<GameGlobalData>().CurSceneID);
            Assert.Equal("1 / 1", GameObject.Find("m_StarText").GetComponent<Text>().text);
        }

        [Fact]
        public void ABarThatIsNotFullOpensNoStarAndAZeroScoreStillReachesIt()
        {
            var bar = EnterMakeup();
            var arrived = new List<int>();
            Get<GoldFlyToScoreBarFinishSignal>().AddListener(arrived.Add);

            Press("Lipstick_001", 1);
            Get<GenerateStarSingal>().Dispatch(1, 0);
            Player.Step(60);

            // The 0 comes from the zero-score dispatch, which still reaches the bar; the coins
            // then add 12 + 12 + 11 = 35.
            Assert.Equal(new[] { 0, 12, 12, 11 }, arrived.ToArray());
            Assert.Equal(35, bar.CurScore());
            // A score of 35 is short of 100, so no star popup opens.
            Assert.Null(Object.FindObjectOfType<FinishedStarPopup>());
        }
    }
}
