/*
 * Tests follow the spa scene's steps in order, from cleanser to perfume, by dragging the nozzle
 * from its plate to points on the face and reading the paint layers of the head's material.
 * EnterSpa must run first; it finds the step control, the character and the nozzle and starts
 * recording stars. Private step state is read through F, Face turns a texture coordinate into a
 * screen point, and Layer and Canvas read the pixel of a named texture at that coordinate. The
 * cucumber mask is tested with cucumbers placed both after and before the cream.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using ZenmeNia;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The spa (issue 14): the step flow, the drags, the face's paint layers, the cucumber mask.</summary>
    public class SpaTests : GameTest
    {
        /// <summary>
        /// Holds the current step, read through Step.
        /// </summary>
        SpaCategoryControl control;
        SpaCharacterControl character;
        /// <summary>
        /// The tool dragged in each stroke; tests also check it is hidden while the cucumbers are
        /// on and after the last step.
        /// </summary>
        GameObject nozzle;
        /// <summary>
        /// Each star signal as (count, score), added after the scene is entered.
        /// </summary>
        readonly List<(int, int)> stars = new List<(int, int)>();

        /// <summary>
        /// Walks the base types so private fields declared in a base class are found; throws
        /// MissingFieldException when none matches.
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

        void EnterSpa()
        {
            StartGame();
            TallenorMainController.EnterScene(TallenorSceneID.Spa);
            // Twenty frames let the scene load before its objects are looked up.
            Player.Step(20);
            control = Object.FindObjectOfType<SpaCategoryControl>();
            character = SpaData.CharacterControl;
            nozzle = GameObject.Find("Nozzle");
            Get<GenerateStarSingal>().AddListener((count, score) => stars.Add((count, score)));
        }

        /// <summary>
        /// The step is the private m_Category of the step control.
        /// </summary>
        SpaCategory Step => F<SpaCategory>(control, "m_Category");

        void Tab(SpaCategory category)
        {
            // Each tab button is named after its SpaCategory value.
            Player.Click(GameObject.Find(category.ToString()));
            Player.Step(20);
        }

        /// <summary>
        /// Maps a texture coordinate on the head to its world point and then to a screen point of
        /// the main camera.
        /// </summary>
        Vector2 Face(Vector2 uv) => Camera.main.WorldToScreenPoint(GameTables.FacePoint(character.HeadCollider.transform, uv));

        /// <summary>A drag of the nozzle from the plate to a point of the face.</summary>
        void Stroke(Vector2 uv)
        {
            // The drag starts at the nozzle's position on the UI camera's screen and ends on the
            // face point, over ten frames, then twenty frames settle.
            Player.Drag(TallenorMainController.UICamera.WorldToScreenPoint(nozzle.transform.position), Face(uv), 10);
            Player.Step(20);
        }

        /// <summary>
        /// The texture property is "_" plus the category's paint layer name.
        /// </summary>
        Color Layer(SpaCategory category, Vector2 uv) => Canvas("_" + category.GetPaintLayer(), uv);

        Color Canvas(string property, Vector2 uv)
        {
            var texture = (Texture2D)character.HeadCollider.GetComponent<SkinnedMeshRenderer>().material.GetTexture(property);
            // Coordinates are scaled by the texture size and truncated, so 0.5 on a 512 pixel
            // texture reads pixel 256.
            return texture.GetPixel((int)(uv.x * texture.width), (int)(uv.y * texture.height));
        }

        [Fact]
        public void TabResetsTheKitAndSetsTheStepsBrush()
        {
            EnterSpa();
            Assert.Equal(SpaCategory.Cleanser, Step);
            Stroke(new Vector2(0.5f, 0.5f));
            // One cleanser stroke leaves colour with alpha above zero on the detail texture.
            Assert.True(Canvas("_DetailTex1", new Vector2(0.5f, 0.5f)).a > 0);

            // Changing tab clears the painted detail, puts the paint kit in erase mode with a 32
            // by 32 brush and shows the nozzle.
            Tab(SpaCategory.Concealer);

            Assert.Equal(SpaCategory.Concealer, Step);
            Assert.Equal("Concealer", control.m_SelectedButton.name);
            Assert.Equal(0, Canvas("_DetailTex1", new Vector2(0.5f, 0.5f)).a);
            Assert.True(character.MainPaintKit.IsEraseMode);
            Assert.Equal(new Vector2(32, 32), character.MainPaintKit.CurrentBrush.Size);
            Assert.True(nozzle.activeSelf);
        }

        [Fact]
        public void CleanserStrokesPaintTheFaceThenTheNextStepPaysOneStarOnce()
        {
            EnterSpa();
            // One stroke is not enough; the second ends the cleanser, moves to the mask and pays
            // the star.
            Stroke(new Vector2(0.5f, 0.5f));
            Assert.Equal(SpaCategory.Cleanser, Step);
            Stroke(new Vector2(0.5f, 0.5f));

            Assert.Equal(SpaCategory.Mask, Step);
            Assert.Equal(new[] { (5, 13) }, stars);

            // Cleansing again moves on once more but pays no second star.
            Tab(SpaCategory.Cleanser);
            Stroke(new Vector2(0.5f, 0.5f));
            Stroke(new Vector2(0.5f, 0.5f));
            Assert.Equal(SpaCategory.Mask, Step);
            Assert.Single(stars);
        }

        [Fact]
        public void PerfumeIsTheLastStepAndPutsTheToolAway()
        {
            EnterSpa();
            Tab(SpaCategory.Perfume);
            Stroke(new Vector2(0.5f, 0.5f));
            Stroke(new Vector2(0.5f, 0.5f));

            // After perfume no step is left, the nozzle is hidden, and the single star is still
            // paid.
            Assert.Equal(SpaCategory.None, Step);
            Assert.False(nozzle.activeSelf);
            Assert.Single(stars);
        }

        [Fact]
        public void DragOffTheNozzleTurnsTheCustomerAndOnTheCategoryColumnDoesNothing()
        {
            EnterSpa();
            var role = character.Character.transform;

            // A 100 pixel drag off the nozzle turns her: the first 20 pixels don't count, and the
            // other 80 at 0.3 degrees each give 24; DeltaAngle shows 336 as -24.
            Player.Drag(new Vector2(1300, 900), new Vector2(1400, 900), 5);
            // 0.3 degrees a pixel, from the drag's start (its first 20 pixels).
            Assert.Equal(-24f, Mathf.DeltaAngle(0, role.localEulerAngles.y), 1);

            // A drag on the category column neither turns her nor changes the step.
            Player.Drag(new Vector2(150, 500), new Vector2(350, 500), 5);
            Assert.Equal(-24f, Mathf.DeltaAngle(0, role.localEulerAngles.y), 1);
            Assert.Equal(SpaCategory.Cleanser, Step);
        }

        [Fact]
        public void PimplesArePoppedThenSwabbedOffTheirLayers()
        {
            EnterSpa();
            Tab(SpaCategory.Pimple);
            var pimples = SpaData.Instance.m_PimplePos;
            // The pimple layer starts fully opaque at each pimple position.
            Assert.Equal(1, Layer(SpaCategory.Pimple, pimples[0]).a);

            // Popping the first pimple clears it from the pimple layer, marks it on the swab layer
            // and removes its Pimple1 object while Pimple2 remains.
            Stroke(pimples[0]);
            Assert.Equal(0, Layer(SpaCategory.Pimple, pimples[0]).a);
            Assert.Equal(1, Layer(SpaCategory.PimpleSwab, pimples[0]).a);
            Assert.Null(GameObject.Find("Pimple1"));
            Assert.NotNull(GameObject.Find("Pimple2"));
            Stroke(pimples[1]);
            Stroke(pimples[2]);
            // Once all three are popped, an object named Pimple1 appears again as the swab's
            // guide, and swabbing every pimple clears the swab layer and moves to the nose strip.
            Assert.NotNull(GameObject.Find("Pimple1")); // the swab's guide
            foreach (var pimple in pimples) Stroke(pimple);

            Assert.Equal(0, Layer(SpaCategory.PimpleSwab, pimples[0]).a);
            Assert.Equal(SpaCategory.Nosestrip, Step);
        }

        [Fact]
        public void ConcealerAndPouchCreamTakeTheirLayersOff()
        {
            EnterSpa();
            var left = new Vector2(0.35f, 0.45f);
            Tab(SpaCategory.Concealer);
            // The concealer layer starts opaque at the left point and one stroke clears it there;
            // the pouch cream does the same to its own layer and removes Pouch1.
            Assert.Equal(1, Layer(SpaCategory.Concealer, left).a);
            Stroke(left);
            Assert.Equal(0, Layer(SpaCategory.Concealer, left).a);

            Tab(SpaCategory.Pouch);
            Assert.NotNull(GameObject.Find("Pouch1"));
            Stroke(left);
            Assert.Equal(0, Layer(SpaCategory.Pouch, left).a);
            Assert.Null(GameObject.Find("Pouch1"));
        }

        [Fact]
        public void CucumbersOnTheCreamedFaceBringTheTrayAndTakingThemOffEndsTheMask()
        {
            EnterSpa();
            Tab(SpaCategory.Mask);
            Stroke(new Vector2(0.5f, 0.5f));
            Stroke(new Vector2(0.5f, 0.5f));
            // With the cream done the step stays on Mask, waiting for the cucumbers.
            Assert.Equal(SpaCategory.Mask, Step);

            foreach (var name in new[] { "Cucumber1", "Cucumber2" })
                Player.Drag(GameObject.Find(name), character.HeadCollider.gameObject, 5);
            Player.Step(20);
            // Both cucumbers on the creamed face hide the nozzle and mark the mask as pasted.
            Assert.False(nozzle.activeSelf);
            Assert.True(SpaData.Instance.isPasteMask);

            foreach (var i in new[] { 1, 2 })
            {
                Player.Drag(GameObject.Find("Cucumber" + i), GameObject.Find("TraySlot" + i), 5);
                Player.Step(20);
            }
            // Moving both cucumbers to their tray slots brings the nozzle back, ends the mask step
            // and removes the tray.
            Assert.True(nozzle.activeSelf);
            Assert.Equal(SpaCategory.Pimple, Step);
            Assert.Null(Object.FindObjectOfType<SpaTrayView>());
        }

        [Fact]
        public void CucumbersBeforeTheCreamBringTheTrayWhenTheCreamIsDone()
        {
            EnterSpa();
            Tab(SpaCategory.Mask);
            foreach (var name in new[] { "Cucumber1", "Cucumber2" })
                Player.Drag(GameObject.Find(name), character.HeadCollider.gameObject, 5);
            Player.Step(20);

            // Before the cream the cucumbers change nothing: the nozzle stays and no tray appears.
            Assert.True(nozzle.activeSelf);
            Assert.Null(Object.FindObjectOfType<SpaTrayView>());

            Stroke(new Vector2(0.5f, 0.5f));
            Stroke(new Vector2(0.5f, 0.5f));
            // Finishing the cream now hides the nozzle, so the cucumbers are taken to the tray,
            // and the mask pays its one star.
            Assert.False(nozzle.activeSelf);
            foreach (var i in new[] { 1, 2 })
            {
                Player.Drag(GameObject.Find("Cucumber" + i), GameObject.Find("TraySlot" + i), 5);
                Player.Step(20);
            }
            Assert.Equal(SpaCategory.Pimple, Step);
            Assert.Equal(new[] { (5, 13) }, stars);
        }

        [Fact]
        public void CleanserMaskNosestripAndSteamStrokesTakeTheirLayersOff()
        {
            EnterSpa();
            var uv = new Vector2(0.5f, 0.5f);
            // Each category in turn starts fully opaque at the face's centre, and a single stroke
            // clears it there.
            foreach (var category in new[] { SpaCategory.Cleanser, SpaCategory.Mask, SpaCategory.Nosestrip, SpaCategory.Steam })
            {
                Tab(category);
                Assert.Equal(1, Layer(category, uv).a);
                Stroke(uv);
                Assert.Equal(0, Layer(category, uv).a);
            }
        }
    }
}
