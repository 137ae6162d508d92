using System.Collections.Generic;
using Game;
using TabTale;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    /// <summary>Popups of the core: pause, rate-us, and the back key closing the top one.</summary>
    public class PopupTests : GameTest
    {
        /// <summary>A button of the prefab, routed by its key (the object's name).</summary>
        static GameObject AddButton(Component popup, string key)
        {
            var go = new GameObject(key);
            go.transform.SetParent(popup.transform, false);
            go.AddComponent<TallenorUINormalButton>();
            return go;
        }

        public PopupTests()
        {
            // The pause popup's statics live as long as the app; a fresh world is a fresh app.
            typeof(PausePopup).GetField("HaveOpen", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
        }

        static PausePopup[] PausePopups() => Object.FindObjectsOfType<PausePopup>();

        [Fact]
        public void PauseOpensOnceStopsTimeAndResumeRestoresIt()
        {
            StartGame();

            PausePopup.CreatePapupPopup();
            PausePopup.CreatePapupPopup();
            Player.Step(15);

            var popup = Assert.Single(PausePopups());
            Assert.Equal(0f, Time.timeScale);
            Assert.True(TallenorMainController.isPopupShowing);

            Player.Click(AddButton(popup, "Close"));
            Player.Step(15);

            Assert.Empty(PausePopups());
            Assert.Equal(1f, Time.timeScale);
            Assert.False(TallenorMainController.isPopupShowing);
        }

        [Fact]
        public void PauseHomeButtonEntersTheMap()
        {
            StartGame();
            TallenorMainController.EnterScene(TallenorSceneID.Spa);
            Player.Step(5);

            PausePopup.CreatePapupPopup();
            Player.Step(15);
            var popup = Assert.Single(PausePopups());
            var home = popup.transform.Find("homeButton").gameObject;
            home.GetComponent<TallenorUINormalButton>().ButtonKey = "homeBtn";
            Player.Click(home);
            Player.Step(5);

            Assert.Equal("Map", SceneManager.GetActiveScene().name);
            Assert.Equal(TallenorSceneID.Map, Get<GameGlobalData>().CurSceneID);
            Assert.Empty(PausePopups());
            Assert.Equal(1f, Time.timeScale);
        }

        [Theory]
        [InlineData(new[] { "RateNow" }, RateUsDialogResult.Rate, true, true)]
        [InlineData(new[] { "Close" }, RateUsDialogResult.Close, false, false)]
        [InlineData(new[] { "AskMe", "Later" }, RateUsDialogResult.Close, true, false)]
        public void RateUsButtonsReportTheirResult(string[] clicks, RateUsDialogResult result, bool dontAskAgain, bool staysOpen)
        {
            StartGame();
            var popup = TallenorMainController.ShowPopup("Panel_RateUSPop", IModalMaskType.Masked);
            Player.Step(15);

            foreach (var key in clicks) Player.Click(AddButton(popup, key));
            Player.Step(15);

            var reported = Assert.Single(Get<RateUsService>().Results);
            Assert.Equal(new KeyValuePair<RateUsDialogResult, bool>(result, dontAskAgain), reported);
            Assert.Equal(staysOpen, Object.FindObjectOfType<GameRateUsPopup>() != null);
        }

        [Fact]
        public void BackPressClosesTheTopPopupOnly()
        {
            StartGame();
            PausePopup.CreatePapupPopup();
            TallenorMainController.ShowPopup("Panel_RateUSPop", IModalMaskType.Masked);
            Player.Step(15);

            Get<IBackButtonService>().PressBackButton();
            Player.Step(15);

            Assert.Null(Object.FindObjectOfType<GameRateUsPopup>());
            Assert.Single(PausePopups());
            Assert.Equal(RateUsDialogResult.Close, Assert.Single(Get<RateUsService>().Results).Key);

            Get<IBackButtonService>().PressBackButton();
            Player.Step(15);

            Assert.Empty(PausePopups());
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
