using System.Collections.Generic;
using TabTale;
using UnityEngine;
using ZenmeNia;

namespace Game.Jump
{
    /// <summary>
    /// A skier on a hill: its status, the role model, sled and shadow it moves, and its animator.
    /// Each status plays the animator state of that name; the run start and the landing are
    /// one-shot states that move on when they have played once, as the role's animator controller
    /// does. Status changes and trigger entries are sent as signals, flagged dummy for a role that
    /// only shows a run.
    /// </summary>
    public class JumpRoleBase : GameView
    {
        private const string AnimatorControllerPath = "jump/jump_role";

        private static readonly Dictionary<RoleStatus, string> s_StatusStates = new Dictionary<RoleStatus, string>
        {
            { RoleStatus.RunStarting, "Base Layer.running.running_start" },
            { RoleStatus.Running, "Base Layer.running.running" },
            { RoleStatus.PreparingTakingOff, "Base Layer.running.running" },
            { RoleStatus.Landing, "Base Layer.landing" },
        };

        /// <summary>
        /// The one-shot states and the state each moves on to.
        /// </summary>
        private static readonly Dictionary<string, string> s_ExitStates = new Dictionary<string, string>
        {
            { "Base Layer.running.running_start", "Base Layer.running.running" },
            { "Base Layer.landing", "Base Layer.sliding" },
        };

        [Inject]
        public RoleStatusChangeSignal RoleStatusChangeSignal { get; set; }

        [Inject]
        public RoleEnterTriggerSignal RoleEnterTriggerSignal { get; set; }

        private RoleStatus _roleStatus = RoleStatus.Ready;
        private TallenorRoleEntity _roleEntity;
        private string _animState;
        private bool _isEnteringState;
        private string _pendingState;

        public RoleStatus RoleStatus { get { return _roleStatus; } }

        public JumpHill CurrHill { get; private set; }

        public JumpRoleSled Sled { get; set; }

        public TallenorRoleShadow Shadow { get; set; }

        /// <summary>
        /// The role model this skier moves; the roles of a scene share one model.
        /// </summary>
        public TallenorRoleEntity RoleEntity
        {
            get { return _roleEntity; }
            set
            {
                _roleEntity = value;
                if (_roleEntity != null && RoleAnimator.runtimeAnimatorController == null)
                {
                    RoleAnimator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(AnimatorControllerPath);
                }
            }
        }

        public Animator RoleAnimator
        {
            get { return _roleEntity != null ? _roleEntity.Animation.animator : null; }
        }

        /// <summary>
        /// True for a role that replays or shows a run rather than being played.
        /// </summary>
        protected virtual bool IsDummy { get { return false; } }

        protected virtual void InitHill(JumpHill hill)
        {
            CurrHill = hill;
        }

        /// <summary>
        /// Puts the role on the hill and wakes it; Clean puts it to sleep.
        /// </summary>
        public virtual void InitOnHill(JumpHill hill)
        {
            enabled = true;
            _roleEntity.gameObject.SetActive(true);
            InitHill(hill);
        }

        public virtual void EnterHillArea(HillTriggerAreaType areaType)
        {
        }

        public virtual void Clean()
        {
            enabled = false;
        }

        public virtual void RunStart()
        {
        }

        protected virtual void SwitchStatus(RoleStatus roleStatus)
        {
            _roleStatus = roleStatus;
            PlayAnimState(s_StatusStates.GetValue(roleStatus) ?? "Base Layer." + roleStatus);
            RoleStatusChangeSignal.Dispatch(roleStatus, IsDummy);
        }

        /// <summary>
        /// A state asked for while another is being entered (by a status switch that a state exit
        /// causes) is played once that one is in.
        /// </summary>
        private void PlayAnimState(string stateName)
        {
            if (_isEnteringState)
            {
                _pendingState = stateName;
                return;
            }
            if (stateName == _animState)
            {
                return;
            }
            _animState = stateName;
            _isEnteringState = true;
            RoleAnimator.Play(stateName);
            _isEnteringState = false;
            if (_pendingState != null)
            {
                var pendingState = _pendingState;
                _pendingState = null;
                PlayAnimState(pendingState);
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (enabled)
            {
                RoleEnterTriggerSignal.Dispatch(other, IsDummy);
            }
        }

        /// <summary>
        /// Moves the model, sled and shadow to the role, and moves a one-shot state on once it has
        /// played.
        /// </summary>
        private void LateUpdate()
        {
            if (_roleEntity == null)
            {
                return;
            }

            Follow(_roleEntity);
            Follow(Sled);
            Follow(Shadow);

            string nextState;
            if (_animState != null && s_ExitStates.TryGetValue(_animState, out nextState)
                && RoleAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {
                PlayAnimState(nextState);
            }
        }

        private void Follow(Component follower)
        {
            if (follower != null)
            {
                follower.transform.position = transform.position;
                follower.transform.rotation = transform.rotation;
            }
        }
    }
}
