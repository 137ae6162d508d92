using System.Collections.Generic;
using TabTale.Plugins.PSDK;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    /// <summary>
    /// Writes a fan count and an achievement list and expects both back after a restart, so both
    /// record models must be saved into the save folder rather than held only in memory.
    /// </summary>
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

    /// <summary>The lock rule: a purchase, the stars, or the first-time flow open a scene; billing answers unpaid.</summary>
    public class SceneLockTests : GameTest
    {
        /// <summary>
        /// Each row sets the flow step, the stars out of three and an optional bought product, then
        /// checks the lock. The Clinic row with flow 0 and 3 stars stays locked, so the star and
        /// flow rules only open scenes that have no product of their own.
        /// </summary>
        [Theory]
        [InlineData(TallenorSceneID.FreeStyleSkiing, 1, 2, null, true)]       // too few stars
        [InlineData(TallenorSceneID.FreeStyleSkiing, 1, 3, null, false)]      // all stars
        [InlineData(TallenorSceneID.FreeStyleSkiing, 0, 0, null, false)]      // first-time flow
        [InlineData(TallenorSceneID.Clinic, 0, 3, null, true)]                // stars and flow do not open a bought scene
        [InlineData(TallenorSceneID.Clinic, 1, 0, "Doctor", false)]
        [InlineData(TallenorSceneID.Party, 1, 0, "Doctor", true)]             // another product does not open it
        [InlineData(TallenorSceneID.CoverShoot, 1, 0, "CoverShoot", false)]
        [InlineData(TallenorSceneID.Jump, 1, 0, null, false)]                 // free scene
        public void SceneLockFollowsPurchaseStarsAndFlow(TallenorSceneID scene, int flowStep, int stars, string bought, bool locked)
        {
            StartGame();
            var record = Get<GameRecordStateModel>();
            record.FlowStep = flowStep;
            // maxStar is fixed at 3 in every row, so currentStar alone decides the star rule.
            record.maxStar = 3;
            record.currentStar = stars;
            // A null product means nothing is bought; the purchase is marked before the lock is
            // queried, so the check reads the current billing state.
            if (bought != null) PSDKMgr.Instance.Billing.MarkPurchased(bought);

            Assert.Equal(locked, Get<GameGlobalData>().IsSceneLock(scene));
        }

        /// <summary>
        /// Entering the unpaid Clinic brings up its store popup. Closing it without buying returns
        /// to the Map scene with no ClinicSceneManager, while buying first keeps the player in the
        /// Clinic.
        /// </summary>
        [Theory]
        [InlineData(false, "Map")]     // closed unbought: the clinic is left unplayed
        [InlineData(true, "Clinic")]   // bought while its lock popup shows
        public void ClosingASceneLockPopupLeavesTheSceneUnlessBought(bool bought, string scene)
        {
            StartGame();
            TallenorMainController.EnterScene(TallenorSceneID.Clinic);
            // Ten frames give the lock popup time to appear before it is looked up.
            Player.Step(10);
            var popup = UnityEngine.Object.FindObjectOfType<TallenorStorePopup>();
            // The purchase is marked after the popup is already showing, so closing it has to read
            // billing again rather than rely on the state when it opened.
            if (bought) PSDKMgr.Instance.Billing.MarkPurchased("Doctor");

            Player.Click(popup.transform.Find("Close").gameObject);
            // Twenty frames let any scene change finish before the active scene is read.
            Player.Step(20);

            Assert.Equal(scene, SceneManager.GetActiveScene().name);
            Assert.Equal(bought, UnityEngine.Object.FindObjectOfType<ClinicSceneManager>() != null);
        }

        /// <summary>
        /// Buying the product does more than unlock the ski scene: it also fills currentStar up to
        /// maxStar, here 3 of 3.
        /// </summary>
        [Fact]
        public void BuyingSkiRunnerOpensItAndCompletesTheStars()
        {
            StartGame();
            var record = Get<GameRecordStateModel>();
            record.FlowStep = 1;
            record.maxStar = 3;
            var data = Get<GameGlobalData>();
            Assert.True(data.IsSceneLock(TallenorSceneID.FreeStyleSkiing));
            Assert.False(data.IsPurchased(TallenorStoreID.SkiRunner));

            // The purchase is marked by a product name string while IsPurchased takes a store ID;
            // the asserts below show both refer to the same purchase.
            PSDKMgr.Instance.Billing.MarkPurchased("SkiRunner");

            Assert.True(data.IsPurchased(TallenorStoreID.SkiRunner));
            Assert.False(data.IsSceneLock(TallenorSceneID.FreeStyleSkiing));
            Assert.Equal(3, record.currentStar);
            Assert.Equal(3, record.maxStar);
        }
    }

    public class ContestFansTests : GameTest
    {
        [Fact]
        public void ContestsAddTheirFansToTheRecord()
        {
            StartGame();
            Get<GameRecordStateModel>().CharacterFans = 10;

            // SetContestScore is called with 1 and then with 2, and each call adds its own fan
            // amount to CharacterFans.
            Get<GameGlobalData>().SetContestScore(1);
            Get<GameGlobalData>().SetContestScore(2);

            Restart();
            // The fans must survive the restart: the starting 10 plus both contest amounts gives
            // 1059.
            Assert.Equal(10 + 337 + 712, Get<GameRecordStateModel>().CharacterFans);
        }
    }
}
