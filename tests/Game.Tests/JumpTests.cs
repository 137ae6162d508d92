using System;
using System.Collections.Generic;
using System.Linq;
using Game.GLD;
using Game.Jump;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The ski jump (issue 9): run, score, result, replay, contest, pause, tutorial, camera, HUD, FTUE.</summary>
    public class JumpTests : GameTest
    {
        const float ZoneCentre = 31.7f; // the take-off zone's centre on the table's hills: factor 0

        /// <summary>
        /// Set by OpenJump; the properties below read through it each time, so they follow
        /// whichever role the control holds.
        /// </summary>
        JumpControl control;
        JumpRole Role => control.CurrRole;
        RoleStatus Status => Role.RoleStatus;
        /// <summary>
        /// The jump data unit holding each hill's result, the intro flags and the final score.
        /// </summary>
        GLDJumpUnit Unit => Get<GLDControl>().JumpUnit;
        /// <summary>
        /// Filled by the bubble prompt signal in the order the prompts are shown.
        /// </summary>
        readonly List<BubblePromptId> bubbles = new List<BubblePromptId>();
        /// <summary>
        /// Holds each role status change in order, skipping those flagged as dummy, so the whole
        /// sequence of a run can be compared.
        /// </summary>
        readonly List<RoleStatus> statuses = new List<RoleStatus>();

        /// <summary>Enters the jump from the map; with the tutorial done the run has no intros.</summary>
        void OpenJump(bool tutorialDone = true)
        {
            StartGame();
            // Marking all intros finished skips the tutorial pauses; tutorial tests pass false to
            // keep them.
            if (tutorialDone) Unit.SetIntroFinishFlag(IntroId.AllInPlay);
            TallenorMainController.EnterScene(TallenorSceneID.Jump);
            Player.Step(2);
            control = Object.FindObjectOfType<JumpControl>();
            // Listeners are added only after the scene has been entered and stepped, so prompts
            // and status changes from before this point are not recorded.
            Get<ShowBubbulePromptSignal>().AddListener(bubbles.Add);
            Get<RoleStatusChangeSignal>().AddListener((s, dummy) => { if (!dummy) statuses.Add(s); });
        }

        static void Tap()
        {
            // Any screen point works; a pointer down and up with no frame stepped between them
            // makes the tap.
            var at = new Vector2(100, 100);
            Player.PointerDown(at);
            Player.PointerUp(at);
        }

        static void Until(Func<bool> done, int max = 3000)
        {
            // Steps one frame at a time until done holds or max frames pass, then asserts done. A
            // stuck state therefore fails the test instead of looping: with the default of 3000, a
            // condition that never holds fails after 3000 frames.
            for (int i = 0; i < max && !done(); i++) Player.Step(1);
            Assert.True(done());
        }

        static T Popup<T>() where T : JumpPopup => Object.FindObjectOfType<T>();

        /// <summary>Waits out the hill's cutscene and taps to run once the hint is up.</summary>
        void StartRun()
        {
            Until(() => Status == RoleStatus.Preparing);
            // Ten frames pass after Preparing before the tap that starts the run.
            Player.Step(10);
            Tap();
        }

        /// <summary>Taps to take off once the role has reached z (or the tutorial has paused for it).</summary>
        void TakeOffAt(float z)
        {
            // The wait also ends when timeScale is 0, which is how the tutorial holds for the
            // take-off tap. While time is frozen the role never reaches z, so without that check
            // the wait would never end.
            Until(() => Status == RoleStatus.PreparingTakingOff && (Role.transform.position.z >= z || Time.timeScale == 0));
            Tap();
        }

        /// <summary>The star the first valid jump fills: its popup completes the scene.</summary>
        void CompleteStar()
        {
            Until(() => Object.FindObjectOfType<FinishedStarPopup>() != null);
            // The progress check follows the popup, so the test goes on only once the finished
            // star is stored.
            Until(() => Get<ProgressData>().SceneFinishStar.Contains(TallenorSceneID.Jump));
        }

        /// <summary>One clean jump from the cutscene to the end of its run.</summary>
        void PlayHill()
        {
            StartRun();
            // Taking off at the zone centre aims for a take-off factor near 0, so the jump is
            // clean unless the balance fails later.
            TakeOffAt(ZoneCentre);
            Until(() => Status == RoleStatus.End);
        }

        /// <summary>From the end of a run: the result popup closes, the replay plays out, the next hill starts.</summary>
        void FinishHill(bool first)
        {
            if (first) CompleteStar();
            // Stops when there is no current hill, or when the role has left the End, Landing and
            // Ending states of the finished run, or when the total score popup is up after the
            // last hill. The && binds tighter than ||, and 4000 frames cover the result popup and
            // the replay.
            Until(() => control.CurrHill == null || Status != RoleStatus.End && Status != RoleStatus.Landing && Status != RoleStatus.Ending
                        || Popup<JumpPopupTotalScore>() != null, 4000);
        }

        // 1. The run

        [Fact]
        public void RunTakesOffFliesAndLands()
        {
            OpenJump();
            PlayHill();

            var info = Role.JumpSingleInfo;
            Assert.Equal(FailType.None, info.FailType);
            // The tap lands within a frame's travel of the centre, so the factor is only bounded
            // to 20 either side of 0.
            Assert.InRange(info.TakingOffFactor, -20, 20);
            Assert.True(info.FlyingTime > 0.5f && info.FlyingPos - info.FlyingStartPos > 5f);
            // The exact order of status changes for a clean run; an extra state such as
            // MissingTakeOff or Falling would fail this.
            Assert.Equal(new[] { RoleStatus.None, RoleStatus.Preparing, RoleStatus.RunStarting, RoleStatus.Running, RoleStatus.PreparingTakingOff,
                RoleStatus.TakingOff, RoleStatus.Flying, RoleStatus.Landing, RoleStatus.Ending, RoleStatus.End }, statuses);
            Assert.Equal(new[] { BubblePromptId.SpeedUp, BubblePromptId.TakeOff, BubblePromptId.Excellent }, bubbles);
            // The bubble text is cleared again by the end of the run.
            Assert.Equal("", GameObject.Find("bubbleText").GetComponent<Text>().text);
        }

        [Fact]
        public void TakingOffBeforeTheZoneMissesAndFalls()
        {
            OpenJump();
            StartRun();
            // Tapping at z 25, short of the zone centre, is too early: the factor becomes -100 and
            // the role misses and falls.
            Until(() => Status == RoleStatus.PreparingTakingOff && Role.transform.position.z >= 25f);
            Tap();

            Assert.Equal(-100, Role.JumpSingleInfo.TakingOffFactor);
            Until(() => Status == RoleStatus.Landing);
            Assert.Contains(RoleStatus.MissingTakeOff, statuses);
            Assert.Contains(RoleStatus.Falling, statuses);
            Assert.Equal(FailType.MissTakingOff, Role.JumpSingleInfo.FailType);
            Assert.Equal(BubblePromptId.TooEarly, bubbles.Last());
        }

        [Fact]
        public void LeavingTheLipWithoutTakingOffIsTooLate()
        {
            OpenJump();
            StartRun();
            // With no take-off tap the role leaves the lip, giving a factor of 100, the opposite
            // extreme of a tap that comes too early.
            Until(() => Status == RoleStatus.Falling);

            Assert.Equal(100, Role.JumpSingleInfo.TakingOffFactor);
            Assert.Equal(FailType.MissTakingOff, Role.JumpSingleInfo.FailType);
            Assert.Equal(BubblePromptId.TooLate, bubbles.Last());
        }

        [Fact]
        public void HoldingTheBalanceTooLongTipsTheRoleOver()
        {
            OpenJump();
            StartRun();
            TakeOffAt(ZoneCentre);
            Until(() => Status == RoleStatus.Flying);
            // Eight frames into the flight the pointer is pressed and never released, so the
            // balance is held until the role tips forward.
            Player.Step(8);
            Player.PointerDown(new Vector2(100, 100));
            Until(() => Status != RoleStatus.Flying);

            Assert.Equal(RoleStatus.Falling, Status);
            Assert.Equal(FailType.FallFront, Role.JumpSingleInfo.FailType);
        }

        // 2. The landing score

        [Fact]
        public void LandingCommitsTheScoredResult()
        {
            OpenJump();
            PlayHill();

            var info = Role.JumpSingleInfo;
            // Small is the first hill of the contest, so its result is the one this run committed.
            var result = Unit.GetResultData(HillType.Small);
            Assert.Equal(JumpResultType.Valid, result.ResultType);
            // A take-off factor of 0 gives a timing factor of 100; a factor of 10 either side
            // would give 90.
            Assert.Equal(100 - Mathf.Abs(info.TakingOffFactor), result.ReleaseTimingFactor);
            // The balance factor is the share of flight time spent balancing, in percent: 0.6 s of
            // balance in 1.2 s of flight gives 50.
            Assert.Equal(info.BalanceTime * 100f / info.FlyingTime, result.BalanceTimeFactor, 3);
            Assert.InRange(result.TotalDistance, 40f, 90f);
            Assert.Equal(result.Quality * 100f, result.TotalScore, 3);
        }

        [Fact]
        public void FailedJumpsScoreByTheirFailure()
        {
            OpenJump();
            StartRun();
            // With no tap the run ends as a missed take-off, which scores no distance.
            Until(() => Status == RoleStatus.Landing);
            var missed = Unit.GetResultData(HillType.Small);
            Assert.Equal(JumpResultType.TakeOffFail, missed.ResultType);
            Assert.Equal(0f, missed.TotalDistance);

            // A poor-balance result added by hand scores 0 but is still given a distance.
            var fall = new GLDJumpResultData { HillType = HillType.Small, ResultType = JumpResultType.PoorBalance, ReleaseTimingFactor = 90, BalanceTimeFactor = 60, BalanceAngle = 45 };
            Unit.AddResultData(fall);
            Assert.Equal(0f, fall.TotalScore);
            // The distance is 40 plus 50 times the mean of 0.9, 0.6 and 0.5, with the angle of 45
            // entering as 0.5: 40 + 50 × 2.0 / 3 ≈ 73.333.
            Assert.Equal(40f + 50f * (0.9f + 0.6f + 0.5f) / 3f, fall.TotalDistance, 3);
        }

        // 3. The result popup

        [Fact]
        public void ValidJumpShowsItsResultAndAwardsTheStar()
        {
            OpenJump();
            PlayHill();
            Player.Step(2);

            var popup = Popup<JumpPopupResult>();
            Assert.NotNull(popup);
            // The distance is shown rounded to whole metres, so for example 73.4 shows as 73m.
            var distance = string.Format("{0:N0}m", Unit.GetResultData(HillType.Small).TotalDistance);
            Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == distance);
            Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == "Small Hill");
            Assert.Contains("Jump_small_ramp_completed", PSDKMgr.Instance.Analytics.Events.Select(e => e.Name));

            CompleteStar();
            Assert.Equal(1, Get<GameRecordStateModel>().currentStar);
            // After 120 more frames the result popup has closed on its own, with no tap.
            Player.Step(120);
            Assert.Null(Popup<JumpPopupResult>());
        }

        [Fact]
        public void FailedJumpShowsItsResultTwoSecondsAfterLanding()
        {
            OpenJump();
            StartRun();
            Until(() => Status == RoleStatus.Landing);
            // The popup is still absent 55 frames after landing and is present 10 frames later,
            // which brackets the delay.
            Player.Step(55);
            Assert.Null(Popup<JumpPopupResult>());
            Player.Step(10);

            Assert.NotNull(Popup<JumpPopupResult>());
            Assert.Contains("Jump_small_ramp_failed", PSDKMgr.Instance.Analytics.Events.Select(e => e.Name));
        }

        // 4. Record and replay

        [Fact]
        public void TheRunIsRecordedAndReplayedThenTheNextHillStarts()
        {
            OpenJump();
            PlayHill();
            var landedAt = Role.transform.position;
            CompleteStar();
            var replay = Object.FindObjectOfType<JumpReplayRole>();
            // The replay role is enabled once the result popup closes; waiting until it flies
            // shows the replay is under way.
            Until(() => replay.enabled && replay.RoleStatus == RoleStatus.Flying, 4000);
            Assert.NotNull(Object.FindObjectsOfType<JumpUI>().FirstOrDefault(ui => ui.Id == "jump/jump_ui_replaying"));

            var record = replay.RecordInfo;
            Assert.Equal(HillType.Small, record.HillType);
            Assert.Equal(RoleStatus.Preparing, record.StatusInfos.First().Status);
            Assert.Equal(RoleStatus.End, record.StatusInfos.Last().Status);
            // The last recorded frame lies within 0.01 of where the live role landed, so the
            // recording covers the whole run.
            Assert.True(Vector3.Distance(landedAt, record.FrameInfos.Last().Position) < 0.01f);
            Until(() => Status == RoleStatus.Preparing);
            // After the replay the contest moves on from the Small hill to the Middle hill.
            Assert.Equal(HillType.Middle, control.CurrHill.HillType);
        }

        [Fact]
        public void ATapEndsTheReplay()
        {
            OpenJump();
            StartRun();
            Until(() => Popup<JumpPopupResult>() != null);
            var replay = Object.FindObjectOfType<JumpReplayRole>();
            Until(() => replay.enabled && replay.RoleStatus == RoleStatus.Running, 4000);
            Player.Step(10);
            // A tap while the replay is running stops it at once.
            Tap();
            Player.Step(2);

            Assert.False(replay.enabled);
            var skier = Role.RoleEntity.transform;
            var stoppedAt = skier.position;
            Player.Step(60); // into the next hill's 3 s opening
            Assert.NotNull(Object.FindObjectOfType<JumpHillTitle>());
            // The live skier stays where it stopped while the next hill's title plays.
            Assert.Equal(stoppedAt, skier.position);
            Until(() => Status == RoleStatus.Preparing);
            Assert.Equal(HillType.Middle, control.CurrHill.HillType);
        }

        // 5. Next, total, restart, exit

        void PlayContest()
        {
            // Three hills in order; only the first valid jump fills the star, so only the first
            // FinishHill waits for it.
            PlayHill();
            FinishHill(true);
            PlayHill();
            FinishHill(false);
            PlayHill();
            // After the third hill the total score popup comes up in place of a replay and a next
            // hill.
            Until(() => Popup<JumpPopupTotalScore>() != null, 4000);
            Player.Step(10);
        }

        [Fact]
        public void FinishingTheContestCountsItAndMovesOn()
        {
            OpenJump();
            PlayContest();
            // The popup shows the sum of the three hills' scores, rounded to a whole number.
            var total = Unit.GetResultData(HillType.Small).TotalScore + Unit.GetResultData(HillType.Middle).TotalScore + Unit.GetResultData(HillType.Large).TotalScore;
            Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == string.Format("{0:N0}", total));

            Player.Click(GameObject.Find("Jump_NextPlay"));
            Player.Step(20);

            // Next returns to the map, adds this contest's fans to a record that started at 0, and
            // sets the finished-jump flag.
            Assert.Equal(337, Get<GameRecordStateModel>().CharacterFans);
            Assert.True(Get<FTUE.FTUEControl>().haveShowFinishJump);
            Assert.Equal("Map", SceneManager.GetActiveScene().name);
            Assert.Equal("92", GameObject.Find("m_tempRankText").GetComponent<Text>().text); // the place the fans give
        }

        [Fact]
        public void AContestOfMissedTakeOffsBringsNoFans()
        {
            OpenJump();
            // Three hills with no take-off; the last is not followed by FinishHill because the
            // total popup comes next.
            foreach (var last in new[] { false, false, true })
            {
                StartRun(); // no tap: the role leaves the lip without taking off
                Until(() => Status == RoleStatus.End);
                if (!last) FinishHill(false);
            }
            Until(() => Popup<JumpPopupTotalScore>() != null, 4000);
            Player.Step(10);
            // A contest made only of missed take-offs has a final score of 0, which brings no fans
            // and leaves the rank text at 100.
            Assert.Equal(0f, Unit.FinalScore);

            Player.Click(GameObject.Find("Jump_NextPlay"));
            Player.Step(20);

            Assert.Equal("Map", SceneManager.GetActiveScene().name);
            Assert.Equal(0, Get<GameRecordStateModel>().CharacterFans);
            Assert.Equal("100", GameObject.Find("m_tempRankText").GetComponent<Text>().text);
        }

        [Fact]
        public void RestartPlaysTheContestAgainFromTheFirstHill()
        {
            OpenJump();
            // With the finished-jump flag set, Restart is offered on the total popup; the gating
            // test below shows it absent while the flag is unset.
            Get<FTUE.FTUEControl>().haveShowFinishJump = true;
            PlayContest();

            Player.Click(GameObject.Find("Jump_Restart"));
            Until(() => Status == RoleStatus.Preparing);

            Assert.Equal(HillType.Small, control.CurrHill.HillType);
            // Restart clears the contest's results and adds no fans.
            Assert.Null(Unit.GetResultData(HillType.Large));
            Assert.Equal(0, Get<GameRecordStateModel>().CharacterFans);
        }

        // 6. Pause

        [Fact]
        public void PauseStopsTheGameAndMutesUntilResumed()
        {
            OpenJump();
            StartRun();
            Player.Step(40);

            Player.Click(GameObject.Find("Jump_Pause"));
            // z is read right after the pause click, so any movement while paused would change it.
            var z = Role.transform.position.z;
            Player.Step(10);
            Assert.NotNull(Popup<JumpPopupPause>());
            Assert.Equal(0f, Time.timeScale);
            // Pausing also mutes audio until Resume.
            Assert.False(TallenorAudio.IsOn);
            Assert.Equal(z, Role.transform.position.z);

            Player.Click(GameObject.Find("Jump_Pause_Resume"));
            Player.Step(10);
            Assert.Null(Popup<JumpPopupPause>());
            Assert.Equal(1f, Time.timeScale);
            Assert.True(TallenorAudio.IsOn);
            Assert.True(Role.transform.position.z > z);
        }

        [Fact]
        public void PausesNestAndHomeLeavesOnceTheFirstJumpIsDone()
        {
            OpenJump();
            Get<FTUE.FTUEControl>().haveShowFinishJump = true;
            var pause = Get<PauseGamePlaySignal>();
            // Pause requests nest: two pauses need two resumes, and time only runs again after the
            // second one.
            pause.Dispatch(true);
            pause.Dispatch(true);
            pause.Dispatch(false);
            Assert.Equal(0f, Time.timeScale);
            pause.Dispatch(false);
            Assert.Equal(1f, Time.timeScale);

            // The back button brings up the pause popup; with the finished-jump flag set, Home
            // leaves for the Map.
            Get<TabTale.BackButtonService>().PressBackButton();
            Player.Step(10);
            Player.Click(GameObject.Find("Jump_Pause_Home"));
            Player.Step(10);
            Assert.Equal("Map", SceneManager.GetActiveScene().name);
        }

        // 7. Tutorial

        [Fact]
        public void TheFirstRunTeachesAndPausesForTheTakeOff()
        {
            // Without the intro flags, the first run freezes at take-off with timeScale 0 and a
            // prompt, and logs the run and take-off tutorial events.
            OpenJump(tutorialDone: false);
            StartRun();
            Until(() => Time.timeScale == 0);
            Assert.Equal(RoleStatus.PreparingTakingOff, Status);
            var events = PSDKMgr.Instance.Analytics.Events.Select(e => e.Name).ToList();
            Assert.Contains("Jump_tutorial_Run_Completed", events);
            Assert.Contains("Jump_tutorial_TakeOff_Starts", events);
            var prompt = GameObject.Find("screenText").GetComponent<Text>();
            Assert.Equal("Tap now to take off!", prompt.text);

            // The tap restores time, takes off at once and clears the prompt.
            Tap();
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(RoleStatus.TakingOff, Status);
            Assert.Equal("", prompt.text);
            Until(() => Status == RoleStatus.End);
            // The take-off intro counts as finished after this run.
            Assert.True(Unit.IsIntroFinished(IntroId.TakeOff));
        }

        // 8. Camera

        [Fact]
        public void TheCameraFollowsTheRunThroughItsGuides()
        {
            OpenJump();
            var camera = GameObject.Find("JumpCamera").transform;
            StartRun();
            // During the run the camera is parented to the run guide, and that guide's mover is
            // enabled.
            Assert.Equal("CameraGuideRun", camera.parent.name);
            Assert.True(camera.parent.GetComponent<JumpCameraGuideMove>().enabled);

            TakeOffAt(ZoneCentre);
            Until(() => Status == RoleStatus.Flying);
            Player.Step(2);
            Assert.Equal("CameraGuideRun", camera.parent.name);
            // Two frames into the flight the camera is still on the run guide; ten frames later it
            // is on the fly guide and the run guide's mover is off.
            Player.Step(10);
            Assert.Equal("CameraGuideFly", camera.parent.name);
            Assert.False(GameObject.Find("CameraGuideRun").GetComponent<JumpCameraGuideMove>().enabled);
            // The fly guide's look offset is shorter than (0, 2, -6).
            Assert.True(camera.parent.GetComponent<Game.Common.ObjectOffsetLook>().Offset.magnitude < new Vector3(0f, 2f, -6f).magnitude);
            // The wind effect under the camera is on during the flight and off again once the
            // camera moves to the land guide.
            Assert.True(camera.Find("jump_wind").gameObject.activeSelf);

            Until(() => Status == RoleStatus.Landing);
            Player.Step(1);
            Assert.Equal("CameraGuideLand", camera.parent.name);
            Assert.False(camera.Find("jump_wind").gameObject.activeSelf);
        }

        // 9. HUD

        [Fact]
        public void HillTitleAndWindGaugeShowForTheRun()
        {
            OpenJump();
            Player.Step(20);
            var title = Object.FindObjectOfType<JumpHillTitle>();
            Assert.Equal(HillType.Small, title.HillType);
            var meter = Object.FindObjectOfType<JumpWindMeter>();
            // The wind gauge is hidden by a zero scale during the hill title and shown at full
            // scale once the role is preparing.
            Assert.Equal(Vector3.zero, meter.transform.localScale);

            Until(() => Status == RoleStatus.Preparing);
            Player.Step(2);
            Assert.Equal(Vector3.one, meter.transform.localScale);
            // The gauge shows the negated wind power to one decimal place.
            Assert.Equal(string.Format("{0:N1}", -control.Wind.Power), GameObject.Find("WindPower").GetComponent<Text>().text);
            // Without the debug setting there is no role info meter.
            Assert.Null(Object.FindObjectOfType<JumpRoleInfoMeter>());
        }

        [Fact]
        public void TheDebugHudShowsTheJumpsMeasures()
        {
            // The flag is set before the scene loads and reset in finally, because Instance
            // outlives this test.
            TallenorDebugSettingsData.Instance.IsFPSHudEnabled = true;
            try
            {
                OpenJump();
                StartRun();
                TakeOffAt(ZoneCentre);
                Until(() => Status == RoleStatus.Flying);
                Player.Step(5);

                var info = Role.JumpSingleInfo;
                // The text gives the take-off factor, the balance angle and balance time over
                // flight time, each to two decimals and on its own line.
                Assert.Equal(string.Format("take off factor ({0:N2})\nbalance angle ({1:N2})\nbalance time ({2:N2}/{3:N2})", info.TakingOffFactor, info.BalanceAngle, info.BalanceTime, info.FlyingTime),
                    GameObject.Find("RoleInfo").GetComponent<Text>().text);
            }
            finally { TallenorDebugSettingsData.Instance.IsFPSHudEnabled = false; }
        }

        // 10. FTUE gating

        [Fact]
        public void HomeAndReplayStayLockedUntilTheFirstContestIsFinished()
        {
            OpenJump();
            Player.Click(GameObject.Find("Jump_Pause"));
            Player.Step(10);
            // Before the first contest is finished, Home does nothing: the scene stays Jump and
            // the pause popup stays open.
            Player.Click(GameObject.Find("Jump_Pause_Home"));
            Player.Step(10);
            Assert.Equal("Jump", SceneManager.GetActiveScene().name);
            Assert.NotNull(Popup<JumpPopupPause>());

            Player.Click(GameObject.Find("Jump_Pause_Resume"));
            Player.Step(10);
            PlayContest();
            // With the finished-jump flag unset, the total popup offers no Restart button.
            Assert.Null(GameObject.Find("Jump_Restart"));
        }
    }
}
