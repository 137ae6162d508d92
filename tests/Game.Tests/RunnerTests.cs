/*
 * Plays the free-style ski runner frame by frame at 30 frames a second and checks the role, the
 * track sections, lives, coins, popups, saved records and analytics event names. StartApp writes
 * the flow step, the stars and the guide state into the record and game data before EnterRunner
 * enters the scene, so each test sets up the run it needs. RunTo lets the role ski on its own,
 * while SkiTo moves it straight to a z to jump ahead down the slope. What follows the last fall
 * depends on the flow step and on whether a rewarded video is ready, and the tests pass
 * GameOverDelay frames before looking.
 */
using System.Linq;
using System.Reflection;
using TabTale;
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
    /// <summary>The free-style ski runner (issue 8): the run, the track, falls, revive, score, guide, skis, leaving.</summary>
    public class RunnerTests : GameTest
    {
        const int Intro = 140; // the 1 s camera intro, the 3 s countdown and the start, at 30 frames a second
        const int GameOverDelay = 80; // the 2.5 s before the revive offer or the score popup

        /// <summary>
        /// Set only by StartApp, and used by the helpers below, so every test calls StartApp first.
        /// </summary>
        FreeSkiingGameData data;
        GameRecordStateModel record;

        static GameObject Role => GameObject.Find("Tallenor");
        static string Label(string name) => GameObject.Find(name).GetComponent<Text>().text;
        static bool HeartFull(int i) => GameObject.Find("bloodParent").transform.GetChild(i).Find("Full").gameObject.activeSelf;
        /// <summary>
        /// The names of all analytics events logged so far, in order.
        /// </summary>
        static string[] Events => PSDKMgr.Instance.Analytics.Events.Select(e => e.Name).ToArray();

        /// <summary>Starts the app; the record is set up before the runner is entered from the map.</summary>
        void StartApp(int flowStep = 0, bool guideDone = true)
        {
            StartGame();
            data = Get<FreeSkiingGameData>();
            record = Get<GameRecordStateModel>();
            record.FlowStep = flowStep;
            record.currentStar = record.maxStar = 3;
            // With guideDone false, GuideNum keeps whatever StartGame left, and the guide runs.
            if (guideDone) data.GuideNum = 1;
            // GameCenterData keeps the models of the first world that asks; this world's are bound anew.
            typeof(GameCenterData).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        void EnterRunner(int frames = Intro)
        {
            TallenorMainController.EnterScene(TallenorSceneID.FreeStyleSkiing);
            Player.Step(frames);
        }

        /// <summary>Runs frames until the role reaches z, or has lost its last life.</summary>
        void RunTo(float z)
        {
            // At most 3000 frames, or 100 seconds; it does not check that z was reached, so
            // callers assert what they need.
            for (int i = 0; i < 3000 && Role.transform.position.z < z && data.CurBloodNum > 0; i++) Player.Step(1);
        }

        /// <summary>The role is put down the slope at z, as after a long run.</summary>
        static void SkiTo(float z)
        {
            // x is set to 0 and y kept; two frames are stepped so the scene reacts to the new
            // position.
            Role.transform.position = new Vector3(0, Role.transform.position.y, z);
            Player.Step(2);
        }

        static void Swipe(Vector2 direction)
        {
            var centre = new Vector2(400, 400);
            // A 300-pixel stroke through (400, 400) in four moves, then one frame.
            Player.Drag(centre - direction * 150, centre + direction * 150, 4);
            Player.Step(1);
        }

        /// <summary>With one life left, the role runs into the first track's fence.</summary>
        void LoseTheLastLife()
        {
            data.CurBloodNum = 1;
            // Between 60 and 72 the role meets the fence, which must leave 0 lives.
            SkiTo(60);
            RunTo(72);
            Assert.Equal(0, data.CurBloodNum);
        }

        static void Close<T>() where T : Component
        {
            // Clicks the child named Close of the first T found, then steps 15 frames.
            Player.Click(Object.FindObjectOfType<T>().transform.Find("Close").gameObject);
            Player.Step(15);
        }

        [Fact]
        public void EnteringShowsIntroAndCountdownThenRunsAndCountsCoins()
        {
            StartApp();
            EnterRunner(50);
            // At frame 50 the countdown still reads 3, the role waits at z -20, and the distance
            // reads 0.0M.
            Assert.Equal("3", Label("countText"));
            Assert.Equal(-20f, Role.transform.position.z, 2);
            Assert.Equal("0.0M", Label("moveDistance"));

            // 100 more frames, 10 past the intro, so the role must have started.
            Player.Step(Intro - 50 + 10);
            Assert.True(Role.transform.position.z > -20f);
            Assert.Null(GameObject.Find("countText"));

            RunTo(62); // four coins lie in the middle lane at 50 to 59 m
            Assert.Equal(4, data.GetCoinNum);
            Assert.Equal("4", Label("snowNum"));
            Assert.Equal(4, Get<GameCenterRecordModel>().CollectDiamonsNum);
            // The label is the distance to one decimal plus M, so 85.04 shows as "85.0M". Starting
            // at z -20 and reaching 62 covers about 82 m, hence the bound of 80.
            Assert.Equal(string.Format("{0:F1}M", data.MoveDistance), Label("moveDistance"));
            Assert.True(data.MoveDistance > 80);
        }

        [Fact]
        public void SectionsSpawnAheadWithTheirLayoutsAndOldOnesAreRecycled()
        {
            StartApp();
            EnterRunner();
            var track = Object.FindObjectOfType<EnvironmnetControl>().transform;
            // Each child is a section generator; there must be ten before and after the run.
            var first = track.Cast<Transform>().ToArray();
            Assert.Equal(10, first.Length);

            // Skiing to 195 before the first generator fills it with a race part holding obstacle_
            // triggers and a snowflake, while the second generator is still empty.
            SkiTo(first[0].position.z - 195);
            var piece = first[0].GetComponentInChildren<RacePartControl>();
            Assert.NotNull(piece);
            Assert.Contains(piece.GetComponentsInChildren<ColliderTrigger>(), o => o.name.StartsWith("obstacle_"));
            Assert.Contains(piece.GetComponentsInChildren<Transform>(), o => o.name == "snowflake");
            Assert.Null(first[1].GetComponentInChildren<RacePartControl>());

            // Passing each remaining generator fills it in turn.
            foreach (var generator in first.Skip(1)) SkiTo(generator.position.z - 195);
            var now = track.Cast<Transform>().ToArray();
            Assert.Equal(10, now.Length);
            // Unity's overloaded == reports a destroyed object as null, which Assert.Null would
            // not see, so the first five are checked this way.
            Assert.All(first.Take(5), g => Assert.True(g == null));
            // The five older generators now head the list, and the newest lies five spacings of
            // 99.9 past the old last one: first[9].z + 499.5.
            Assert.Equal(first.Skip(5), now.Take(5));
            Assert.Equal(first[9].position.z + 5 * 99.9f, now[9].position.z, 1);
            Assert.Null(GameObject.Find("FirstTrack"));
        }

        [Fact]
        public void ASecondTrackControlLeavesTheLiveOneInCharge()
        {
            StartApp();
            EnterRunner();
            var live = EnvironmnetControl.Instance;
            // A second control on the same object must not take over the static Instance.
            live.gameObject.AddComponent<EnvironmnetControl>();
            Player.Step(2);
            Assert.Same(live, EnvironmnetControl.Instance);
        }

        [Fact]
        public void ARocketFliesTheRoleAboveTheTrackThroughItsCoins()
        {
            StartApp(); // a new player, with the skis and poles she starts with
            EnterRunner();
            var track = Object.FindObjectOfType<EnvironmnetControl>().transform;
            ColliderTrigger rocket = null;
            // Up to 14 times, the role skis to 195 before the first empty generator, until a
            // section with a rocket trigger has been built.
            for (int i = 0; i < 14 && rocket == null; i++)
            {
                SkiTo(track.Cast<Transform>().First(g => g.GetComponentInChildren<RacePartControl>() == null).position.z - 195);
                rocket = Object.FindObjectsOfType<ColliderTrigger>().FirstOrDefault(o => o.name == "rocket");
            }
            // Lives are refilled, since the jumps ahead may have cost some.
            data.CurBloodNum = 3;
            SkiTo(rocket.transform.position.z - 8);
            // Swipes toward the rocket's side: left when its x is negative, right otherwise.
            Swipe(rocket.transform.position.x < 0 ? Vector2.left : Vector2.right);
            Player.Step(30);

            // Picking up the rocket destroys it, which Unity's == reports as null.
            Assert.True(rocket == null);
            Assert.True(FreeSkiingGameData.IsmagnetState);
            Assert.True(Role.transform.position.y > 3);
            Assert.Equal("RocketIcon", GameObject.Find("progressTypeIcon").GetComponent<Image>().sprite.name);
            // During the flight the icon shows the rocket and the progress bar sits at local y 60.
            Assert.Equal(60f, GameObject.Find("snowMobileProgress").transform.localPosition.y, 1);
            int coins = data.GetCoinNum;
            // Waits up to 1500 frames for the flight to end, plus two more.
            for (int i = 0; i < 1500 && FreeSkiingGameData.IsmagnetState; i++) Player.Step(1);
            Player.Step(2);
            // 5 × 18 = 90 coins must be gained during the flight.
            Assert.Equal(coins + 5 * 18, data.GetCoinNum); // every coin of the five rows laid ahead of the flight, in every lane

            Assert.False(FreeSkiingGameData.IsmagnetState);
            Assert.True(Role.transform.position.y < 1);
            // After landing, the Coins container is empty, no life has been lost and no exception
            // has been logged.
            Assert.Equal(0, GameObject.Find("Coins").transform.childCount);
            Assert.Equal(3, data.CurBloodNum);
            Assert.DoesNotContain(Player.Logs, l => l.StartsWith("[Exception]"));
        }

        [Fact]
        public void FallsCostLivesAndTheLastEndsTheRunWithScoreThenOfferThenMap()
        {
            StartApp();
            // One star before the run, so the test can show that leaving resets it to 0.
            record.currentStar = 1;
            EnterRunner();
            RunTo(72);
            // The first fall, at the fence, leaves 2 lives: hearts are indexed from 0, so heart 1
            // is still full and heart 2 is empty.
            Assert.Equal(2, data.CurBloodNum);
            Assert.True(HeartFull(1));
            Assert.False(HeartFull(2));
            Player.Step(75);
            Assert.True(Role.transform.position.z > 72); // it skis on after the fall

            RunTo(240); // the next sections' first layouts put a bar, then a rock in the middle lane
            Assert.Equal(0, data.CurBloodNum);
            Assert.False(HeartFull(0));
            // Losing the last life counts one completion in ShowCompleteTimes.
            Assert.Equal(1, record.ShowCompleteTimes);
            Player.Step(GameOverDelay + 15);
            // Flow step 0 is the first-time flow, so no revive is offered and the score popup
            // comes straight away.
            Assert.Null(Object.FindObjectOfType<RevivePopupControl>());
            Assert.NotNull(Object.FindObjectOfType<FreeskiScorePopup>());

            Close<FreeskiScorePopup>();
            var offer = Object.FindObjectOfType<TallenorGenericPopupBase>();
            Assert.Equal("SpecialOffer", offer.PopupKey);
            Close<TallenorGenericPopupBase>();
            // Three more frames for the map scene to become active.
            Player.Step(3);
            Assert.Equal("Map", SceneManager.GetActiveScene().name);
            // Leaving after a run: the stars are reset and the first-time flow moves on.
            Assert.Equal(0, record.currentStar);
            Assert.Equal(1, record.FlowStep);
            Assert.Contains("FirstTimeFlow_11b_running_3rd_life_lost", Events);
            Assert.Contains("Runner_leave_scene", Events);
        }

        [Fact]
        public void TheCameraKeepsItsHeightAboveTheRole()
        {
            StartApp();
            EnterRunner();
            RunTo(20);
            Assert.Equal(3f, GameObject.Find("cameraFlollow").transform.position.y - Role.transform.position.y, 1);
        }

        [Fact]
        public void TheCameraComesBackDownAfterRisingPastItsLimit()
        {
            StartApp();
            EnterRunner();
            var rig = GameObject.Find("cameraFlollow").transform;
            rig.position = new Vector3(rig.position.x, Role.transform.position.y + 30, rig.position.z);
            Player.Step(60);
            Assert.True(rig.position.y - Role.transform.position.y < 4);
        }

        [Fact]
        public void LeavingDuringTheIntroKeepsTheStarsAndTheFlowStep()
        {
            StartApp();
            record.currentStar = 1;
            // 30 frames is still inside the intro, so leaving changes neither the stars nor the
            // flow step, unlike leaving after a run.
            EnterRunner(30);
            TallenorMainController.EnterScene(TallenorSceneID.Map);
            Player.Step(3);
            Assert.Equal(1, record.currentStar);
            Assert.Equal(0, record.FlowStep);
        }

        [Fact]
        public void AWatchedVideoRevivesWithOneLifeAndAMomentOfSafetyAndTheOfferComesOnce()
        {
            // Flow step 1 is past the first-time flow, so the revive is offered.
            StartApp(flowStep: 1);
            EnterRunner();
            LoseTheLastLife();
            Player.Step(GameOverDelay + 15);
            var revive = Object.FindObjectOfType<RevivePopupControl>();
            Assert.NotNull(revive);

            // freebutton plays the rewarded video, and exactly one must be shown.
            Player.Click(GameObject.Find("freebutton"));
            Player.Step(20);
            Assert.Equal(1, PSDKMgr.Instance.Ads.RewardedShown);
            Assert.True(revive == null);
            Assert.Equal(1, data.CurBloodNum);
            Assert.True(HeartFull(0));
            float z = Role.transform.position.z;
            Player.Step(20);
            Assert.True(Role.transform.position.z > z);
            // The revive takes back the completion that the fall had counted.
            Assert.Equal(0, record.ShowCompleteTimes);

            // For 2 s nothing throws the role down: the bar at 130 m does not.
            SkiTo(125);
            RunTo(135);
            Assert.Equal(1, data.CurBloodNum);

            // The next fall, at the rock at 230 m, ends the run: the offer is not made again.
            RunTo(235);
            Assert.Equal(0, data.CurBloodNum);
            Player.Step(GameOverDelay + 15);
            // After the revived run ends there is no second revive popup.
            Assert.Null(Object.FindObjectOfType<RevivePopupControl>());
            Assert.NotNull(Object.FindObjectOfType<FreeskiScorePopup>());
        }

        [Fact]
        public void GoingToTheBackgroundDuringTheRevivedRunPausesIt()
        {
            StartApp(flowStep: 1);
            EnterRunner();
            LoseTheLastLife();
            Player.Step(GameOverDelay + 15);
            Player.Click(GameObject.Find("freebutton"));
            Player.Step(20);
            // Sends the app to the background in the middle of the run.
            Player.ApplicationPause(true);
            Player.Step(10);
            Assert.Single(Object.FindObjectsOfType<PausePopup>());
        }

        [Fact]
        public void RefusingTheReviveEndsTheRun()
        {
            StartApp(flowStep: 1);
            EnterRunner();
            LoseTheLastLife();
            Player.Step(GameOverDelay + 15);
            Assert.NotNull(Object.FindObjectOfType<RevivePopupControl>());

            Player.Step(160); // its 4 s run out
            Assert.Null(Object.FindObjectOfType<RevivePopupControl>());
            Assert.Equal(0, data.CurBloodNum);
            // The run ended without a revive, so one completion is counted.
            Assert.Equal(1, record.ShowCompleteTimes);
            Assert.NotNull(Object.FindObjectOfType<FreeskiScorePopup>());
        }

        [Theory]
        [InlineData(1, false, "Panel_RateUSPop")] // no video ready; after the first-time flow rate-us follows the score
        [InlineData(0, true, "SpecialOffer")] // the first-time flow, with the offer after the score
        public void NoReviveWithoutAVideoOrInTheFirstFlow(int flowStep, bool videoReady, string afterScore)
        {
            // Both cases end the run with the score popup and no revive; which popup follows
            // depends on the flow step.
            StartApp(flowStep);
            PSDKMgr.Instance.Ads.RewardedReady = videoReady;
            EnterRunner();
            LoseTheLastLife();
            Player.Step(GameOverDelay + 15);
            Assert.Null(Object.FindObjectOfType<RevivePopupControl>());
            Assert.NotNull(Object.FindObjectOfType<FreeskiScorePopup>());

            Close<FreeskiScorePopup>();
            Assert.Equal(afterScore, Object.FindObjectOfType<TallenorGenericPopupBase>().PopupKey);
        }

        [Theory]
        [InlineData(0, 180, true)]
        [InlineData(500, 500, false)]
        public void ScorePopupTotalsTheRunAndKeepsTheBest(int best, int bestAfter, bool newRecord)
        {
            StartApp();
            // The run's figures go straight into the data and the popup is shown by key, with no
            // skiing; 120 frames let its numbers settle.
            record.FreeSkiRecord = best;
            data.MoveDistance = 100.4f;
            data.GetCoinNum = 3;
            data.TrickNum = 2;
            TallenorMainController.ShowPopup("FreeskiScoreView", TabTale.IModalMaskType.NonMasked);
            Player.Step(120);

            var popup = Object.FindObjectOfType<FreeskiScorePopup>().transform;
            string Text(string name) => popup.Find(name).GetComponent<Text>().text;
            // 100.4 must show as 100M, 3 coins as 60 and 2 tricks as +20, and the total 180 is 100
            // + 60 + 20.
            Assert.Equal("100M", Text("distanceNum"));
            Assert.Equal("60", Text("coinNum"));
            Assert.Equal("+20", Text("styleNumText"));
            Assert.Equal("180", Text("totalNum"));
            // A best of 0 becomes 180 with the new-record tip shown; a best of 500 stays 500
            // without it.
            Assert.Equal(best == 0 ? "180" : best.ToString(), Text("BestNum"));
            Assert.Equal(bestAfter, record.FreeSkiRecord);
            Assert.Equal(newRecord, popup.Find("NewRecordTip").gameObject.activeSelf);
            // The rank's best score must be 180 in both cases.
            Assert.Equal(180, Get<Game.GLD.GLDControl>().RankUnit.MainRoleRunnerBestScore);
            Assert.Contains("Runner_score_popup", Events);
        }

        [Fact]
        public void GuideStepsPauseUntilTheirOwnSwipeAndAllFourFinishTheGuide()
        {
            StartApp(guideDone: false);
            EnterRunner();
            // The first guide trigger comes before z 9; five frames later the game must be paused
            // with the up arrow shown.
            RunTo(9);
            Player.Step(5);
            Assert.Equal(0f, Time.timeScale);
            Assert.True(GameObject.Find("UpGuide").activeSelf);

            // A swipe in the wrong direction keeps the pause; only the up swipe resumes the run.
            Swipe(Vector2.left);
            Assert.Equal(0f, Time.timeScale);
            Swipe(Vector2.up);
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(GameObject.Find("UpGuide"));

            // For each later step, the test waits until the game pauses again, checks the role is
            // within 1 of the step's z with its arrow shown, then swipes that way.
            var moves = new[] { (30f, "DownGuide", Vector2.down), (50f, "LeftGuide", Vector2.left), (70f, "RightGuide", Vector2.right) };
            foreach (var (z, arrow, swipe) in moves)
            {
                for (int i = 0; i < 300 && Time.timeScale > 0; i++) Player.Step(1);
                Assert.InRange(Role.transform.position.z, z - 1, z + 1); // at the trigger, before the obstacle
                Assert.True(GameObject.Find(arrow).activeSelf);
                Swipe(swipe);
            }
            RunTo(90);
            // Lives are still 3, the guide is over for this run, and FreeSkiGuideNum is saved as
            // 1.
            Assert.Equal(3, data.CurBloodNum);
            Assert.True(data.thisTimeGuideOver);
            Assert.Equal(1, record.GetInt("FreeSkiGuideNum"));
            Assert.Contains("FirstTimeFlow_9_all_tutorials_completed", Events);
        }

        [Fact]
        public void SavedSkisAndPolesGoOntoTheRole()
        {
            StartApp();
            record.IsHasSki = true;
            // Saved indexes 2 and 1 pick skis_002 and ski_poles_001.
            record.SkiDressIndex = 2;
            record.IsHasSkipoles = true;
            record.SkiPolesDressIndex = 1;
            EnterRunner(10);

            Assert.Equal("skis_002", GameObject.FindWithTag("ski").name);
            Assert.Equal("ski_poles_001", GameObject.FindWithTag("skipoles").name);
            // The board and pole bones must end up parented under the foot and hand bones named
            // here.
            Assert.Equal("Bip001 R Foot", Role.transform.FindNode("bone_l_board", true).parent.name);
            Assert.Equal("Bip001 L Hand", Role.transform.FindNode("bone_r_poles", true).parent.name);
        }

        [Fact]
        public void ClickingTheSkisTakesThemOffAndClickingAgainPutsThemOn()
        {
            StartApp();
            EnterRunner(10);
            var equipment = Object.FindObjectOfType<EquipmentControl>();
            // Clicking the worn skis' item removes them, so FindWithTag finds no ski; clicking it
            // again puts them back.
            equipment.OnItemClick("skis_000");
            Player.Step(2);
            Assert.Null(GameObject.FindWithTag("ski"));
            equipment.OnItemClick("skis_000");
            Player.Step(2);
            Assert.Equal("skis_000", GameObject.FindWithTag("ski").name);
        }
    }
}
