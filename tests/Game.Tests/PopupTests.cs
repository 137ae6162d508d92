/*
 * Drives the game's popups through simulated clicks, back presses and frame steps, then checks
 * which popups are still on screen, the time scale and the controller's popup-showing flag. Each
 * test starts the game through the base class. It then opens a popup either by playing into the
 * ski runner or by asking TallenorMainController for it by key, and finds buttons by child name
 * with Button. The pause tests share EnterRunner, which writes the record before the runner scene
 * is entered. The constructor clears PausePopup's static open flag so that a pause from one test
 * cannot block the next.
 */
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
    /// <summary>Popups of the core: pause, rate-us, star state, profile, no internet, and the back key closing the top one.</summary>
    public class PopupTests : GameTest
    {
        /// <summary>A button that the player's table places in the popup.</summary>
        static GameObject Button(Component popup, string key) => popup.transform.Find(key).gameObject;

        /// <summary>
        /// xUnit builds a new instance of the class for every test, so this reset runs before each
        /// one; the field is private and static, hence the reflection.
        /// </summary>
        public PopupTests()
        {
            // The pause popup's statics live as long as the app; a fresh world is a fresh app.
            typeof(PausePopup).GetField("HaveOpen", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
        }

        /// <summary>
        /// FindObjectsOfType returns only active objects, so a popup that has closed no longer
        /// counts.
        /// </summary>
        static PausePopup[] PausePopups() => Object.FindObjectsOfType<PausePopup>();

        /// <summary>
        /// Valid only while the role object exists; elsewhere Find returns null and reading its
        /// transform throws.
        /// </summary>
        static float RoleZ => GameObject.Find("Tallenor").transform.position.z;

        /// <summary>The ski runner entered past its stars, its guide done, once its intro and countdown are over.</summary>
        void EnterRunner(int flowStep)
        {
            StartGame();
            var record = Get<GameRecordStateModel>();
            // Written before EnterScene, so the scene finds the flow step and three of three stars
            // already in place.
            record.FlowStep = flowStep;
            record.currentStar = record.maxStar = 3;
            // GuideNum 1 marks the guide as done, so no guide step stops the run.
            Get<FreeSkiingGameData>().GuideNum = 1;
            TallenorMainController.EnterScene(TallenorSceneID.FreeStyleSkiing);
            // 140 frames, the span the runner tests call Intro, bring the run past its intro and
            // countdown before any button is pressed.
            Player.Step(140);
        }

        [Fact]
        public void RunnerPauseOpensOnceStopsTheRunAndCloseResumesIt()
        {
            EnterRunner(0);

            // Two clicks in a row check that a second press cannot open a second popup;
            // Assert.Single below needs exactly one.
            Player.Click(GameObject.Find("PauseButton"));
            Player.Click(GameObject.Find("PauseButton"));
            Player.Step(15);

            var popup = Assert.Single(PausePopups());
            Assert.Equal(0f, Time.timeScale);
            Assert.True(TallenorMainController.isPopupShowing);
            // With time scale 0 the role must not move: its z is read, ten frames pass, and it
            // must be unchanged.
            float z = RoleZ;
            Player.Step(10);
            Assert.Equal(z, RoleZ);

            Player.Click(Button(popup, "Close"));
            Player.Step(15);

            Assert.Empty(PausePopups());
            Assert.Equal(1f, Time.timeScale);
            Assert.False(TallenorMainController.isPopupShowing);
            // Any gain in z after closing shows that the run resumed.
            Assert.True(RoleZ > z);
        }

        [Theory]
        [InlineData(0, "FreeStyleSkiing", 1)] // the first-time flow greys home out: the run stays paused
        [InlineData(1, "Map", 0)]
        public void PauseHomeButtonEntersTheMapOnceTheFlowAllowsIt(int flowStep, string scene, int pausesLeft)
        {
            EnterRunner(flowStep);

            Player.Click(GameObject.Find("PauseButton"));
            Player.Step(15);
            Player.Click(Button(Assert.Single(PausePopups()), "homeBtn"));
            Player.Step(15);

            Assert.Equal(scene, SceneManager.GetActiveScene().name);
            Assert.Equal(pausesLeft, PausePopups().Length);
            // The time scale follows from the pauses left: one open pause gives 1 - 1 = 0, none
            // gives 1 - 0 = 1.
            Assert.Equal(1f - pausesLeft, Time.timeScale);
        }

        [Fact]
        public void StarStateRefusesAnUnpaidBuyAndCloses()
        {
            StartGame();
            var popup = TallenorMainController.ShowPopup("StarStatePopup", IModalMaskType.NonMasked);
            Player.Step(15);

            Player.Click(Button(popup, "Buy"));
            Player.Step(15);
            // Clicking Buy without a purchase must leave SkiRunner unbought and the popup open.
            Assert.False(Get<TallenorStoreControl>().IsPurchased(TallenorStoreID.SkiRunner));
            Assert.NotNull(Object.FindObjectOfType<StarStatePopup>());

            Player.Click(Button(popup, "Close"));
            Player.Step(15);
            Assert.Null(Object.FindObjectOfType<StarStatePopup>());
        }

        [Fact]
        public void NoInternetCloses()
        {
            StartGame();
            var popup = TallenorMainController.ShowPopup("Store_NoInternet", IModalMaskType.NonMasked);
            Player.Step(15);

            Player.Click(Button(popup, "Close"));
            Player.Step(15);

            // Both the controller's flag and the absence of an active object named after the key
            // are checked.
            Assert.False(TallenorMainController.isPopupShowing);
            Assert.Null(GameObject.Find("Store_NoInternet"));
        }

        /// <summary>
        /// Each case gives the clicks, the reported result, the don't-ask-again flag and whether
        /// the popup stays: RateNow reports Rate with true and stays, Close reports Close with
        /// false and closes, AskMe then Later reports Close with true and closes.
        /// </summary>
        [Theory]
        [InlineData(new[] { "RateNow" }, RateUsDialogResult.Rate, true, true)]
        [InlineData(new[] { "Close" }, RateUsDialogResult.Close, false, false)]
        [InlineData(new[] { "AskMe", "Later" }, RateUsDialogResult.Close, true, false)]
        public void RateUsButtonsReportTheirResult(string[] clicks, RateUsDialogResult result, bool dontAskAgain, bool staysOpen)
        {
            StartGame();
            var popup = TallenorMainController.ShowPopup("Panel_RateUSPop", IModalMaskType.Masked);
            Player.Step(15);

            // All clicks land before any frame is stepped; even with two clicks, Assert.Single
            // below needs exactly one report.
            foreach (var key in clicks) Player.Click(Button(popup, key));
            Player.Step(15);

            var reported = Assert.Single(Get<RateUsService>().Results);
            Assert.Equal(new KeyValuePair<RateUsDialogResult, bool>(result, dontAskAgain), reported);
            Assert.Equal(staysOpen, Object.FindObjectOfType<GameRateUsPopup>() != null);
        }

        [Fact]
        public void BackPressClosesTheTopPopupOnly()
        {
            StartGame();
            // The pause popup opens first and rate-us second, so rate-us is on top.
            PausePopup.CreatePausePopup();
            TallenorMainController.ShowPopup("Panel_RateUSPop", IModalMaskType.Masked);
            Player.Step(15);

            // The first press closes only rate-us, reported as Close, and the pause popup stays.
            Get<IBackButtonService>().PressBackButton();
            Player.Step(15);

            Assert.Null(Object.FindObjectOfType<GameRateUsPopup>());
            Assert.Single(PausePopups());
            Assert.Equal(RateUsDialogResult.Close, Assert.Single(Get<RateUsService>().Results).Key);

            // The second press closes the pause popup and brings the time scale back to 1.
            Get<IBackButtonService>().PressBackButton();
            Player.Step(15);

            Assert.Empty(PausePopups());
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
