/*
 * Shows the current wind as a number and a rotating pointer. It is hidden by zero scale on
 * registration, starts following the scene's wind when the role enters Preparing, and is hidden
 * again at End. Update reads the wind every frame once one is set.
 */
using ZenmeNia;
using Ioc;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Jump
{
    public class JumpWindMeter : GameView
    {
        [SerializeField]
        private Text _powerText;

        [SerializeField]
        private Transform _pointerTrans;
        [SerializeField]
        private float _pointerBaseAngle = -90f;
        [SerializeField]
        private TallenorFloatRange _pointerOffsetRange = new TallenorFloatRange(-65f, -90f);

        [Inject]
        public JumpSceneModule SceneModule { get; set; }

        [Inject]
        public RoleStatusChangeSignal RoleStatusChangeSignal { get; set; }
        private JumpWind _wind;
        protected override void OnRegister()
        {
            base.OnRegister();
            Hide();
        }
        protected override void AddListeners()
        {
            base.AddListeners();
            RoleStatusChangeSignal.AddListener(OnRoleStatusChange);
        }
        protected override void RemoveListeners()
        {
            RoleStatusChangeSignal.RemoveListener(OnRoleStatusChange);
            base.RemoveListeners();
        }
        private void Update()
        {
            PowerUpdate();
        }
        private void PowerUpdate()
        {
            if (_wind == null) return;

            // Displays the power negated with one decimal, so a power of 12.34 reads -12.3.
            _powerText.text = string.Format("{0:N1}", -_wind.Power);
            // Lerps by the factor's size then reapplies its sign. With range -65..-90 and factor
            // 0.5 the offset is -77.5; the sign of 0 is 1, so a factor of 0 gives -65.
            var offsetAngle = Mathf.Sign(_wind.PowerFactor) * Mathf.Lerp(_pointerOffsetRange.From, _pointerOffsetRange.To, Mathf.Abs(_wind.PowerFactor));
            // With base -90, a factor of 0.5 rotates the pointer to -167.5 and a factor of -0.5 to
            // -12.5.
            _pointerTrans.localEulerAngles = new Vector3(0f, 0f, _pointerBaseAngle + offsetAngle);
        }

        private void OnRoleStatusChange(RoleStatus roleStatus, bool dummy)
        {
            // Other statuses leave the meter as it is.
            switch (roleStatus)
            {
                case RoleStatus.Preparing:
                    Show();
                    break;
                case RoleStatus.End:
                    Hide();
                    break;
            }
        }

        private void Show()
        {
            _wind = SceneModule.Control.Wind;
            transform.localScale = Vector3.one;
            _pointerTrans.localRotation = Quaternion.identity;
        }
        private void Hide()
        {
            // Hiding keeps the wind reference, so Update goes on updating the invisible text and
            // pointer.
            transform.localScale = Vector3.zero;
        }
    }
}
