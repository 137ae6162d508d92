using System.Linq;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    /// <summary>The scene base that every scene runs on, seen through the first scene, the map.</summary>
    public class SceneTests : GameTest
    {
        /// <summary>
        /// Looked up on each use, so it always finds the map currently loaded.
        /// </summary>
        private static GameMapSceneManager Map => Object.FindObjectOfType<GameMapSceneManager>();

        [Theory]
        [InlineData(4, TallenorSceneID.FreeStyleSkiing)]
        [InlineData(1, TallenorSceneID.Map)]
        public void NextButtonEntersTheNextSceneByTheFlow(int flowStep, TallenorSceneID expected)
        {
            StartGame();
            var record = Get<GameRecordStateModel>();
            record.FlowStep = flowStep;
            // The stars are set to full, three of three, before the button is clicked.
            record.currentStar = record.maxStar = 3;
            // A button with the Complete ID is built under the map, so the test needs no button
            // from the scene.
            var next = new GameObject("Next");
            next.transform.SetParent(Map.transform);
            next.AddComponent<TallenorUINormalButton>().ButtonID = TallenorUIButtonID.Common_Complete;

            Player.Click(next);
            Player.Step(3);

            var analytics = PSDKMgr.Instance.Analytics;
            // Leaving the map logs its unlocked entry event and ends its timed duration event.
            Assert.Contains("Map_entry_unlocked", analytics.Events.Select(e => e.Name));
            Assert.Contains("Map_duration_unlocked", analytics.TimedEnded);
            Assert.Equal(expected, Get<GameGlobalData>().CurSceneID);
            Assert.Equal(TallenorSceneID.Map, Get<GameGlobalData>().FrontSceneID);
        }

        [Fact]
        public void CompletingASceneRecordsItsStarAndShowsNext()
        {
            StartGame();
            var record = Get<GameRecordStateModel>();
            record.currentStar = 1;
            record.maxStar = 3;
            Assert.False(Map.nextButton.activeSelf);

            // Finishing the scene raises the star count from 1 to 2, shows the next button and
            // records the map among the finished scenes.
            Get<FinishedStarCompleteSignal>().Dispatch();
            Player.Step(2);

            Assert.True(Map.nextButton.activeSelf);
            Assert.Equal(2, record.currentStar);
            Assert.Contains(TallenorSceneID.Map, Get<ProgressData>().SceneFinishStar);
        }

        [Fact]
        public void SceneStartPlaysItsMusic()
        {
            StartGame();

            var music = GameObject.Find("TallenorAudio").GetComponent<AudioSource>();
            Assert.True(music.isPlaying);
            // EndsWith allows any prefix in front of the clip's name.
            Assert.EndsWith("ski_girl_map", music.clip.name);
        }
    }
}
