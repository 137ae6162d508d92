/*
 * Tests the clinic scene. Each test enters it with or without the "Doctor" purchase marked, drags
 * tools onto wound markers, and then checks the markers, the patient's animation, each tool's tick
 * and the saved item state. Tools and wounds are found by GameObject name, a wound's name being
 * "Wound_" plus its item id, so a healed wound shows up as Find returning null. EnterClinic sets
 * the clinic field that the other checks read.
 */
using System.Reflection;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using ZenmeNia;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The clinic (issue 14): behind its lock; the patient, the tools on their wounds, the page flip, the win.</summary>
    public class ClinicTests : GameTest
    {
        ClinicSceneManager clinic;

        /// <summary>
        /// F looks up a field on the object's own type and then on each base type in turn, because
        /// GetField with these flags does not return private fields that a base class declares. It
        /// throws MissingFieldException when no type has the field.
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

        void EnterClinic(bool bought = true)
        {
            StartGame();
            // The purchase is marked before EnterScene so the clinic opens unlocked. Without it,
            // the SceneLock store popup shows instead.
            if (bought) PSDKMgr.Instance.Billing.MarkPurchased("Doctor");
            TallenorMainController.EnterScene(TallenorSceneID.Clinic);
            Player.Step(10);
            // The manager is looked up only after ten frames have been stepped since entering the
            // scene.
            clinic = Object.FindObjectOfType<ClinicSceneManager>();
        }

        static GameObject Tool(GameClinicItemId id) => GameObject.Find(id.ToString());
        static GameObject Wound(GameClinicItemId id) => GameObject.Find("Wound_" + id);

        /// <summary>Drags a tool from its place onto a wound (in steps small enough to stay over it for a while).</summary>
        static void Treat(GameClinicItemId tool, GameClinicItemId wound)
        {
            // The wound's world position is converted to screen coordinates for the drag's end
            // point.
            Vector2 to = Camera.main.WorldToScreenPoint(Wound(wound).transform.position);
            Player.Drag(Tool(tool).transform.position, to, 150);
            // The 45 frames after the drop let its effect run before the caller's asserts.
            Player.Step(45);
        }

        /// <summary>
        /// A tool counts as ticked when its ClinicItemView's private completeObj is active.
        /// </summary>
        static bool Ticked(GameClinicItemId id) => F<GameObject>(Tool(id).GetComponent<ClinicItemView>(), "completeObj").activeSelf;

        [Fact]
        public void UnboughtClinicShowsItsLock()
        {
            EnterClinic(bought: false);

            var popup = Object.FindObjectOfType<TallenorStorePopup>();
            Assert.NotNull(popup);
            // The popup key SceneLock identifies this popup as the clinic's lock.
            Assert.Equal("SceneLock", popup.PopupKey);
        }

        [Fact]
        public void PatientLiesInTheGownWithHerWoundMarkers()
        {
            EnterClinic();

            Assert.Null(Object.FindObjectOfType<TallenorStorePopup>());
            var patient = clinic.ClinicCharacter;
            Assert.Contains("hospital_dress_001", patient.Dress.DressIds);
            Assert.Equal("clinic_standby", patient.Animation.CurrAnimData.AnimName);
            // The spray's wound marker sits under a child named head, inside the patient's
            // hierarchy.
            Assert.Equal("head", Wound(GameClinicItemId.Spray).transform.parent.name);
            Assert.True(Wound(GameClinicItemId.Spray).transform.IsChildOf(patient.transform));
        }

        [Fact]
        public void ToolOnItsWoundHealsItAndTicksAfterTheClip()
        {
            EnterClinic();

            Treat(GameClinicItemId.IceBag, GameClinicItemId.IceBag);

            // Right after the drop the wound marker is gone and the ice bag clip plays. The tick
            // and the saved state appear only after 30 more frames.
            Assert.Null(Wound(GameClinicItemId.IceBag));
            Assert.Equal("clinic_icebag", clinic.ClinicCharacter.Animation.CurrAnimData.AnimName);
            Player.Step(30);
            Assert.True(Ticked(GameClinicItemId.IceBag));
            Assert.True(Get<TallenorClinicData>().GetClinicItemState(GameClinicItemId.IceBag));
        }

        [Fact]
        public void ToolOnAnotherWoundDoesNothing()
        {
            EnterClinic();

            // Dropping the ice bag on the spray's wound leaves both markers in place and gives no
            // tick.
            Treat(GameClinicItemId.IceBag, GameClinicItemId.Spray);
            Player.Step(30);

            Assert.NotNull(Wound(GameClinicItemId.Spray));
            Assert.NotNull(Wound(GameClinicItemId.IceBag));
            Assert.False(Ticked(GameClinicItemId.IceBag));
        }

        [Fact]
        public void SprayFadesItsWoundAwayWhileItIsHeldOverIt()
        {
            EnterClinic();
            // The renderer is captured before treatment because the wound object is gone
            // afterwards. Its material's alpha reaching 0 shows the fade.
            var wound = Wound(GameClinicItemId.Spray).GetComponent<ClinicSickItemView>().woundObj.GetComponent<Renderer>();

            Treat(GameClinicItemId.Spray, GameClinicItemId.Spray);

            Assert.Equal(0, wound.material.color.a);
            Assert.Null(Wound(GameClinicItemId.Spray));
            Assert.True(Ticked(GameClinicItemId.Spray));
        }

        [Fact]
        public void CottonCuresItsWoundTicksAndTakesItsUsedSwab()
        {
            EnterClinic();

            Treat(GameClinicItemId.Cotton, GameClinicItemId.Cotton);

            Assert.Null(Wound(GameClinicItemId.Cotton));
            Assert.True(Ticked(GameClinicItemId.Cotton));
            // m_DragTrans holds the dragged swab, whose image after use is cotton_swab_1.
            var swab = F<Transform>(Tool(GameClinicItemId.Cotton).GetComponent<ClinicItemView>(), "m_DragTrans");
            Assert.Equal("cotton_swab_1", swab.GetComponent<UnityEngine.UI.Image>().sprite.name);
        }

        [Fact]
        public void SecondPageDoneFirstFlipsBackToTheFirst()
        {
            EnterClinic();
            // downArrow turns to the second page, whose four tools are then treated.
            Player.Click(GameObject.Find("downArrow"));
            Player.Step(5);
            foreach (var id in new[] { GameClinicItemId.Injector, GameClinicItemId.Pill, GameClinicItemId.Thermometer, GameClinicItemId.Stethoscope })
            {
                Treat(id, id);
                Player.Step(30);
            }

            // GameObject.Find only sees active objects. So Page1 being found and Page2 not means
            // the view flipped back to the first page.
            Assert.NotNull(GameObject.Find("Page1"));
            Assert.Null(GameObject.Find("Page2"));
        }

        [Fact]
        public void FirstPageDoneFlipsToTheSecondAndOnlyAllEightDonePlayTheWin()
        {
            EnterClinic();
            // Page2 is reached through Page1's parent while it is still inactive, because
            // GameObject.Find would not see it.
            var page2 = GameObject.Find("Page1").transform.parent.Find("Page2").gameObject;
            foreach (var id in new[] { GameClinicItemId.Spray, GameClinicItemId.Cotton, GameClinicItemId.IceBag, GameClinicItemId.Perspective })
            {
                Treat(id, id);
                Player.Step(30);
            }
            // After the first page's four tools, page one hides and page two shows. The win is
            // neither played nor flagged yet.
            Assert.Null(GameObject.Find("Page1"));
            Assert.True(page2.activeSelf);
            Assert.NotEqual("clinic_win", clinic.ClinicCharacter.Animation.CurrAnimData.AnimName);
            Assert.False(F<bool>(clinic, "isWin"));

            foreach (var id in new[] { GameClinicItemId.Injector, GameClinicItemId.Pill, GameClinicItemId.Thermometer, GameClinicItemId.Stethoscope })
            {
                Treat(id, id);
                Player.Step(30);
            }

            // Once all eight tools are done, the patient plays clinic_win and the private heartPar
            // particles are playing.
            Assert.Equal("clinic_win", clinic.ClinicCharacter.Animation.CurrAnimData.AnimName);
            Assert.True(F<ParticleSystem>(clinic, "heartPar").isPlaying);
        }
    }
}
