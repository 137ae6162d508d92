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
        static int YearOfAge(int age) => DateTime.Now.Year - age;

        static System.Collections.Generic.List<int> BirthYears => ((PsdkAudience)PSDKMgr.Instance.GetAudience()).BirthYears;

        static bool IsOpen => UnityEngine.Object.FindObjectOfType<GameAgeGateManagerView>() != null;

        /// <summary>Opens the age gate; its prefab's row template (a drag view with a label) and its background
        /// (an image with a drag view) are the scene's part that no asset holds here.</summary>
        static GameAgeGateManagerView Open()
        {
            var prefab = Resources.Load<GameAgeGateManagerView>("AgeGatePopup");
            prefab.itemPrefab.AddComponent<RectTransform>();
            prefab.itemPrefab.AddComponent<GameAgeGateDragView>();
            var label = new GameObject("Label");
            label.transform.SetParent(prefab.itemPrefab.transform, false);
            label.AddComponent<Text>();
            prefab.imageBgUI.AddComponent<Image>();
            prefab.imageBgUI.AddComponent<GameAgeGateDragView>();
            var popup = TallenorMainController.ShowPopup<GameAgeGateManagerView>("AgeGatePopup", IModalMaskType.Masked);
            Player.Step(15);
            return popup;
        }

        /// <summary>Taps the row of an age; the wheel scrolls it to the centre.</summary>
        static void Pick(GameAgeGateManagerView popup, int age)
        {
            Player.Click(popup.scrollRect.transform.Find("itemPrefab_" + age).gameObject);
            Player.Step(40);
        }

        static void Press(GameAgeGateManagerView popup, string key)
        {
            var go = new GameObject(key);
            go.transform.SetParent(popup.transform, false);
            go.AddComponent<TallenorUINormalButton>();
            Player.Click(go);
            Player.Step(15);
        }

        [Fact]
        public void PickedAgeSendsItsBirthYear()
        {
            StartGame();
            var popup = Open();

            Pick(popup, 9);
            Press(popup, "AgeGateOK");

            Assert.Equal(new[] { YearOfAge(9) }, BirthYears);
            Assert.False(IsOpen);
        }

        [Fact]
        public void SkipSendsAgeEleven()
        {
            StartGame();
            var popup = Open();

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
            StartGame();
            var popup = Open();
            Pick(popup, age);

            Get<IBackButtonService>().PressBackButton();
            Player.Step(15);

            Assert.Equal(saved ? new[] { YearOfAge(age) } : new int[0], BirthYears);
            Assert.Equal(saved, TallenorGcGpgsService.Instance.IsGcGpgsAllowed);
            Assert.Equal(!saved, IsOpen);
            Assert.Equal(saved ? 0 : 1, Get<BackButtonService>().DefaultActionCount);
        }
    }
}
