/*
 * Tests drive the hair salon scene the way a player would: they start the game, enter the salon,
 * then click buttons, dispatch drag gestures and step frames before reading back the role's hair,
 * its paint texture, the saved colour and the stars awarded. EnterSalon must run first in every
 * test; it fills ui and starts recording star signals into stars. Private fields of the salon's
 * views are read through F, and Gesture feeds drag signals while a pointer is held so code that
 * checks the device's touch sees one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using ZenmeNia;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The hair salon (issue 13): menu, hairstyle, dye by hand and automatically, rotate, curler.</summary>
    public class SalonTests : GameTest
    {
        /// <summary>
        /// The salon's UI root, found after the scene has loaded; the rotate test reads its private
        /// rotate control through it.
        /// </summary>
        HairSalonUIControl ui;
        /// <summary>
        /// Every GenerateStarSingal dispatch seen since EnterSalon, as (count, score) pairs, so a
        /// test can check that exactly one star was paid.
        /// </summary>
        readonly List<(int, int)> stars = new List<(int, int)>();

        void EnterSalon()
        {
            // Clears the static s_Instance field of HairSalonData by reflection, so an instance
            // left by an earlier test in the same process isn't reused.
            typeof(HairSalonData).GetField("s_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            StartGame();
            // The listener is added after StartGame, once Get can resolve the signal, and before
            // the scene is entered, so no star the salon pays is missed.
            Get<GenerateStarSingal>().AddListener((n, score) => stars.Add((n, score)));
            TallenorMainController.EnterScene(TallenorSceneID.HairSalon);
            // Sixty frames let the scene finish loading before its UI is looked up.
            Player.Step(60);
            ui = Object.FindObjectOfType<HairSalonUIControl>();
        }

        /// <summary>
        /// Walks up the base types because GetField with NonPublic returns no private field that a
        /// base class declares; a missing name throws MissingFieldException, so a renamed field
        /// fails the test instead of yielding a default.
        /// </summary>
        static T F<T>(object o, string field)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new System.MissingFieldException(field);
        }

        /// <summary>
        /// Clicks the object with that exact name and then runs frames (30 unless given) so the
        /// click's effects settle before anything is asserted.
        /// </summary>
        static void Press(string name, int frames = 30)
        {
            Player.Click(GameObject.Find(name));
            Player.Step(frames);
        }

        TallenorRoleEntity Role => Get<TallenorRoleControl>().CurRole;
        /// <summary>
        /// Single throws unless exactly one hair item is worn, so every read also checks that.
        /// </summary>
        string Hair => Role.Dress.GetDressIdsByCategory("hair").Single();
        int SavedColor => Get<GameGlobalData>().curRoleInfos.hairColorIndex;
        /// <summary>
        /// The "_PaintTex" texture of the hair's first renderer, the one the dye writes into.
        /// </summary>
        Texture2D Mask => (Texture2D)Role.Dress.GetDressItem("hair").ItemRenderers[0].material.GetTexture("_PaintTex");

        /// <summary>A colour as the gray dye brush lays it.</summary>
        static Color32 Dye(int index) => HairSalonData.Instance.GetChangeColorByIndex(index) * Color.gray;

        /// <summary>
        /// The lock state sits on a child of the named item, so it is searched among children.
        /// </summary>
        static GameButtonStateControl Lock(string item) => GameObject.Find(item).GetComponentInChildren<GameButtonStateControl>();

        /// <summary>A drag gesture, with the finger that makes it on the screen while it runs (the device reads its touch).</summary>
        static void Gesture<TSignal>(Vector2 from, Vector2 delta) where TSignal : strange.extensions.signal.impl.Signal<DragGesture>
        {
            // The pointer goes down before the first signal and comes up after the last, so the
            // whole Started, Updated, Ended sequence runs with a finger on the screen; the single
            // Updated step carries the whole move in DeltaMove.
            var signal = Get<TSignal>();
            Player.PointerDown(from);
            signal.Dispatch(new DragGesture { Phase = ContinuousGesturePhase.Started, Position = from, StartPosition = from });
            signal.Dispatch(new DragGesture { Phase = ContinuousGesturePhase.Updated, Position = from + delta, StartPosition = from, DeltaMove = delta });
            signal.Dispatch(new DragGesture { Phase = ContinuousGesturePhase.Ended, Position = from + delta, StartPosition = from });
            Player.PointerUp(from + delta);
        }

        [Fact]
        public void MenuShowsTabsItemWheelCameraAndLocks()
        {
            EnterSalon();
            // Entering the salon places the role at y 0.32, checked to three decimals.
            Assert.Equal(0.32f, Role.transform.localPosition.y, 3);
            Assert.True(F<GameObject>(GameObject.Find("HairDress").GetComponent<HairSalonCategoryButton>(), "m_Selected").activeSelf);
            // The hairstyle tab is the one shown first, with twelve style buttons.
            Assert.Equal(12, Object.FindObjectsOfType<HairSalonItemButton>().Length);
            Assert.True(F<GameObject>(Lock("Hair salon_style_003"), "m_IAPLock").activeSelf);
            Assert.False(F<GameObject>(Lock("Hair salon_style_004"), "m_IAPLock").activeSelf);

            Press("HairColor");
            // Switching tab destroys the previous tab's buttons before the colour buttons appear.
            Assert.Empty(Object.FindObjectsOfType<HairSalonItemButton>());
            Assert.Equal(24, Object.FindObjectsOfType<HairSalonColorButton>().Length);
            Assert.Equal(new Vector3(-0.07f, 1.354f, 0.959f), Camera.main.transform.localPosition);
            // Every third place of the list (colour 2 is the third) is bought, the others free.
            Assert.False(Lock("hair_button_color_002").IsPurchased);
            // Colour 6 is the seventh place, not a multiple of three, so it is free.
            Assert.True(Lock("hair_button_color_006").IsPurchased);

            Press("HairColorAuto");
            Assert.Equal(24, Object.FindObjectsOfType<HairSalonColorAutoButton>().Length);
            // The automatic tab moves the colour shower to y 5.
            Assert.Equal(5f, F<GameObject>(ui, "m_ColorShower").transform.localPosition.y, 3);
        }

        [Fact]
        public void HairstyleChangesHairGivesStarOnceAndLockedStyleStays()
        {
            EnterSalon();
            Assert.Equal("hair_002_001", Hair);
            Press("Hair salon_style_004");
            Assert.Equal("hair_004_001", Hair);
            Press("Hair salon_style_005");
            Assert.Equal("hair_005_001", Hair);
            // Two different hairstyles still pay one star, paid as (5, 18).
            Assert.Equal(new[] { (5, 18) }, stars);
            // A bought style opens the store and stays off.
            Press("Hair salon_style_006");
            Assert.Equal("hair_005_001", Hair);
            Assert.NotNull(Object.FindObjectOfType<TallenorStorePopup>());
        }

        [Fact]
        public void DyeByHandPaintsUnderTheStrokeSavesColourAndGivesStar()
        {
            EnterSalon();
            Press("HairColor");
            Press("hair_button_color_006");
            var hair = Role.Dress.GetDressItem("hair").ItemRenderers[0];
            // The screen point of the hair mesh's bounds centre, so the stroke starts on the hair.
            Vector2 on = Camera.main.WorldToScreenPoint(hair.GetComponent<MeshCollider>().bounds.center);
            // A move of (3, 4) is five pixels long, a short stroke around the centre.
            Gesture<DragGestureSignal>(on, new Vector2(3, 4));

            // The stroke lays colour 6 around the middle; the rest keeps the role's colour 1.
            Assert.Equal(Dye(6), (Color32)Mask.GetPixel(256, 256));
            // Pixel (5, 5) is a corner far from the stroke and keeps the starting colour.
            Assert.Equal(Dye(1), (Color32)Mask.GetPixel(5, 5));
            Assert.Equal(6, SavedColor);
            Assert.Equal(new[] { (5, 18) }, stars);
        }
    
        [Fact]
        public void DyeAutomaticallyColoursTheWholeHairAndSavesIt()
        {
            EnterSalon();
            Press("HairColorAuto");
            Press("hair_button_color_auto_004");
            // Fourth in the list is colour 3.
            Assert.Equal(Dye(3), (Color32)Mask.GetPixel(5, 5));
            Assert.Equal(Dye(3), (Color32)Mask.GetPixel(500, 400));
            Assert.Equal(3, SavedColor);
            Assert.Equal(new[] { (5, 18) }, stars);

            // After a restart the colour index comes from saved data, not from the scene.
            Restart();
            Assert.Equal(3, SavedColor);
        }

        [Fact]
        public void AHairstyleAndADyeFillTheBarAndTheMapCountsItsStar()
        {
            EnterSalon();
            var bar = Object.FindObjectOfType<GoldScoreBarView>();
            // The score bar starts at 64 and reaches 100 after one hairstyle and one dye; the
            // longer 60 frame step lets the bar and the finish popup appear.
            Assert.Equal(64, bar.CurScore());
            Press("Hair salon_style_004");
            Press("HairColorAuto");
            Press("hair_button_color_auto_004", 60);
            Assert.Equal(100, bar.CurScore());
            Assert.NotNull(Object.FindObjectOfType<FinishedStarPopup>());

            // The frames let the popup play out; the next button then leads back to the map, where
            // the star count reads "1 / 1".
            Player.Step(90);
            Press("nextButton", 200);
            Assert.Equal("1 / 1", GameObject.Find("m_StarText").GetComponent<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void DragsRotateTheCustomerHalfADegreeAPixel()
        {
            EnterSalon();
            // A two-finger drag of 40 pixels to the right turns her by 40 × 0.5 = 20 degrees in
            // the negative direction, from 0 to 340.
            Gesture<TwoFingerDragGestureSignal>(new Vector2(100, 100), new Vector2(40, 0));
            Assert.Equal(340f, Role.transform.localEulerAngles.y, 2);

            // A one-finger drag that starts on the role's area turns her too.
            var area = F<HairSalonRotateControl>(ui, "m_RotateControl").m_RotateCollider;
            Vector2 on = TallenorMainController.UICamera.WorldToScreenPoint(area.bounds.center);
            // Twenty pixels to the left turn her 10 degrees back, from 340 to 350.
            Gesture<DragGestureSignal>(on, new Vector2(-20, 0));
            Assert.Equal(350f, Role.transform.localEulerAngles.y, 2);
        }

        [Fact]
        public void DyeRules()
        {
            EnterSalon();
            Press("HairColor");
            var hair = Role.Dress.GetDressItem("hair").ItemRenderers[0];
            Vector2 on = Camera.main.WorldToScreenPoint(hair.GetComponent<MeshCollider>().bounds.center);
            // No colour picked, or a locked one: a stroke paints nothing.
            Press("hair_button_color_002");
            Gesture<DragGestureSignal>(on, new Vector2(3, 4));
            Assert.Equal(Dye(1), (Color32)Mask.GetPixel(256, 256));
            Assert.Empty(stars);

            // Hand and automatic dye share one star.
            Press("hair_button_color_007");
            Gesture<DragGestureSignal>(on, new Vector2(3, 4));
            Press("HairColorAuto");
            Press("hair_button_color_auto_005");
            Assert.Equal(new[] { (5, 18) }, stars);
        }

        [Fact]
        public void ADragBegunOnAButtonDyesNothing()
        {
            EnterSalon();
            Press("HairColor");
            Press("hair_button_color_006");
            // Colour 18's button lies over the hair.
            Vector2 button = TallenorMainController.UICamera.WorldToScreenPoint(GameObject.Find("hair_button_color_018").transform.position);
            Gesture<DragGestureSignal>(button, new Vector2(3, 4));
            // No pixel anywhere holds colour 6, and neither the save nor the stars change.
            Assert.DoesNotContain(Mask.GetPixels(), c => ((Color32)c).Equals(Dye(6)));
            Assert.NotEqual(6, SavedColor);
            Assert.Empty(stars);
        }

        [Fact]
        public void ThreeCurlsThenOilAndTheNextStep()
        {
            EnterSalon();
            var steps = new List<HairsalonCategory>();
            // Records each step change the salon signals, to check that the curler step ends once.
            Get<HairSalonToNextStepSignal>().AddListener(steps.Add);
            var role = Object.FindObjectOfType<HairSalonRoleControl>();
            // The x positions of the three curl zones on the hair, at a shared height and depth in
            // world space.
            float[] zones = { -0.05f, 0.01f, 0.06f };
            for (int i = 0; i < 3; i++)
            {
                // As the player's `drag CurlerN X,Y` does it.
                Vector2 zone = Camera.main.WorldToScreenPoint(new Vector3(zones[i], 1.24f, -0.23f));
                // Each curler is dragged onto its own zone over ten frames, then forty frames let
                // its curl animation start.
                Player.Drag(GameObject.Find("Curler" + (i + 1)), zone, 10);
                Player.Step(40);
            }
            // The curl clips are kept in the order the curlers were placed.
            Assert.Equal(new[] { "hair_01", "hair_02", "hair_03" }, role.curlyAnimList);
            Assert.NotNull(HairSalonData.Instance.oil);
            // Eight seconds of frames at thirty a second let the oil finish and go.
            Player.Step(30 * 8);
            // Unity's overloaded == reports a destroyed object as null, which a plain reference
            // check would miss.
            Assert.True(HairSalonData.Instance.oil == null);
            Assert.Equal(new[] { HairsalonCategory.Curler }, steps);
            // Once the step ends the customer returns to her standby clip.
            Assert.Same(HairSalonData.Instance.CA_Salon_Standby01, Role.Animation.CurrAnimData);
        }

        [Fact]
        public void CustomerKeepsHerLookWhileOtherClipsAsk()
        {
            EnterSalon();
            var data = HairSalonData.Instance;
            var look = Get<HairSalonSwitchAnimationSignal>();
            // The look clip is sent with true; a clip sent with false then leaves her look in
            // place, while one sent with true replaces it.
            look.Dispatch(data.CA_Salon_Look, true);
            look.Dispatch(data.CA_Salon_Standby01_Noloop, false);
            Assert.Same(data.CA_Salon_Look, Role.Animation.CurrAnimData);
            look.Dispatch(data.CA_Salon_Standby01, true);
            Assert.Same(data.CA_Salon_Standby01, Role.Animation.CurrAnimData);
        }
    }
}
