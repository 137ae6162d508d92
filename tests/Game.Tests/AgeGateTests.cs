/*
 * Tests the age gate popup by clicking its rows and keys by object name, then reading the birth
 * years the audience object received and whether a GameAgeGateManagerView still exists. Open
 * starts a fresh save at the gate, Pick taps a row and waits 40 frames for the wheel, and Press
 * waits 15 frames after a key. Expected birth years come from the clock's current year minus the
 * age.
 */
using System;
using TabTale;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    /// <summary>The age gate: a picked age, Skip and the back key tell the publishing SDK the player's birth year.</summary>
    public class AgeGateTests : GameTest
    {
        /// <summary>
        /// For example, age 10 in year Y expects Y - 10. The clock is read when the assert runs.
        /// </summary>
        static int YearOfAge(int age) => DateTime.Now.Year - age;

        /// <summary>
        /// The cast to PsdkAudience reaches the list of birth years sent. If GetAudience returns
        /// another type, the cast throws InvalidCastException.
        /// </summary>
        static System.Collections.Generic.List<int> BirthYears => ((PsdkAudience)PSDKMgr.Instance.GetAudience()).BirthYears;

        static bool IsOpen => UnityEngine.Object.FindObjectOfType<GameAgeGateManagerView>() != null;

        /// <summary>A new save folder starts at the age gate.</summary>
        static GameAgeGateManagerView Open()
        {
            StartAtAgeGate(15);
            return UnityEngine.Object.FindObjectOfType<GameAgeGateManagerView>();
        }

        /// <summary>Taps the row of an age; the wheel scrolls it to the centre.</summary>
        static void Pick(GameAgeGateManagerView popup, int age)
        {
            Player.Click(popup.scrollRect.transform.Find("itemPrefab_" + age).gameObject);
            Player.Step(40);
        }

        static void Press(GameAgeGateManagerView popup, string key)
        {
            Player.Click(popup.transform.Find(key).gameObject);
            Player.Step(15);
        }

        [Fact]
        public void PickedAgeSendsItsBirthYearAndTheGateDoesNotOpenAgain()
        {
            var popup = Open();

            Pick(popup, 9);
            // Starting from 9, one Up followed by two Downs nets one row forward, so OK sends the
            // year for age 10.
            Press(popup, "AgeGateUp");   // the wheel turns back one row
            Press(popup, "AgeGateDown");
            Press(popup, "AgeGateDown");
            Player.Step(30);
            Press(popup, "AgeGateOK");

            Assert.Equal(new[] { YearOfAge(10) }, BirthYears);
            Assert.False(IsOpen);
            // Reset reuses the same DataDir, so the saved age persists. The gate must stay closed
            // on the next start.
            Player.Reset(DataDir);   // the next start
            StartAtAgeGate(15);
            Assert.False(IsOpen);
        }

        [Fact]
        public void WheelKeepsItsRowsOnTheGridAndHighlightsTheCentreRow()
        {
            var popup = Open();
            // The long turn makes the wheel's rows wrap round. The checks below expect each row's
            // local y to be a multiple of itemSizeY to one decimal place. The centre row must be
            // fully opaque and its direct neighbours at half alpha.
            Pick(popup, 40);   // a long turn: rows wrap round the wheel

            foreach (var row in popup.scrollRect.GetComponentsInChildren<GameAgeGateDragView>())
            {
                float y = row.transform.localPosition.y, alpha = row.GetComponentInChildren<Text>().color.a;
                Assert.Equal(0, Math.IEEERemainder(y, popup.itemSizeY), 1);
                if (Math.Abs(y) < 1) Assert.Equal(1f, alpha);
                else if (Math.Abs(Math.Abs(y) - popup.itemSizeY) < 1) Assert.Equal(0.5f, alpha, 3);
            }
        }

        [Fact]
        public void SkipSendsAgeEleven()
        {
            var popup = Open();

            // Skip counts as age 11: it sends the year for 11, writes a log line, leaves the game
            // centre service disallowed and closes the gate.
            Press(popup, "age_skip");

            Assert.Equal(new[] { YearOfAge(11) }, BirthYears);
            Assert.Contains("AgeGate age 11 skipped", string.Join("\n", Player.Logs));
            Assert.False(TallenorGcGpgsService.Instance.IsGcGpgsAllowed);
            Assert.False(IsOpen);
        }

        [Theory]
        [InlineData(12, false)]
        [InlineData(13, true)]
        public void BackSavesOnlyOverTwelve(int age, bool saved)
        {
            var popup = Open();
            Pick(popup, age);

            // Pressing back at 12 saves nothing, keeps the gate open and falls once to the back
            // button's default action. At 13 it saves the year, allows the service, closes the
            // gate and leaves the default action unused.
            Get<IBackButtonService>().PressBackButton();
            Player.Step(15);

            Assert.Equal(saved ? new[] { YearOfAge(age) } : new int[0], BirthYears);
            Assert.Equal(saved, TallenorGcGpgsService.Instance.IsGcGpgsAllowed);
            Assert.Equal(!saved, IsOpen);
            Assert.Equal(saved ? 0 : 1, Get<BackButtonService>().DefaultActionCount);
        }
    }
}
