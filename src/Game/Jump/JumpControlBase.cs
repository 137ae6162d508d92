using System;
using Game.GLD;
using TabTale;
using UnityEngine;
using ZenmeNia;

namespace Game.Jump
{
    /// <summary>
    /// The scene's hills, the sled and shadow the roles share, and the role's skis. It registers
    /// itself with the scene module when it wakes, so that scene objects reach it from there.
    /// </summary>
    public class JumpControlBase : GameView
    {
        [Inject]
        public JumpSceneModuleBase SceneModuleBase { get; set; }

        [Inject]
        public GLDControl GLDControl { get; set; }

        [SerializeField]
        private JumpHill[] _hills;

        /// <summary>
        /// On, the whole take-off trigger scores; off, only the configured zone in it.
        /// </summary>
        [SerializeField]
        private bool _useFullTakeOffArea;

        [SerializeField]
        private JumpRoleSled _roleSled;

        [SerializeField]
        private TallenorRoleShadow _roleShadow;

        private JumpHill _currHill;

        public JumpHill CurrHill { get { return _currHill; } }

        public bool UseFullTakeOffArea { get { return _useFullTakeOffArea; } }

        public JumpRoleSled RoleSled { get { return _roleSled; } }

        public TallenorRoleShadow RoleShadow { get { return _roleShadow; } }

        protected override void OnRegister()
        {
            base.OnRegister();
            SceneModuleBase.BaseControl = this;
        }

        /// <summary>
        /// Sets each hill up from its config; only the current hill is shown.
        /// </summary>
        public virtual void Init()
        {
            foreach (var hill in _hills)
            {
                var configData = GLDControl.JumpUnit.ConfigData.GetHillConfigData(hill.HillType);
                if (configData != null)
                {
                    hill.Init(configData, _useFullTakeOffArea);
                }
                hill.gameObject.SetActive(false);
            }
            _currHill = null;
        }

        /// <summary>
        /// Makes the hill of that type current and shows it alone; None leaves no hill. False when
        /// the scene has no such hill.
        /// </summary>
        public bool SwitchCurrHill(HillType hillType)
        {
            var hill = Array.Find(_hills, h => h.HillType == hillType);
            if (hill == null && hillType != HillType.None)
            {
                return false;
            }
            if (_currHill != null && _currHill != hill)
            {
                _currHill.gameObject.SetActive(false);
            }
            _currHill = hill;
            if (_currHill != null)
            {
                _currHill.gameObject.SetActive(true);
            }
            return true;
        }

        /// <summary>
        /// The role wears the given skis in place of any other.
        /// </summary>
        protected void InitRoleEquipments(JumpRoleBase role, string skisId)
        {
            var dress = role.RoleEntity.Dress;
            var worn = dress.GetDressIdsByCategory("skis");
            if (worn.Contains(skisId))
            {
                return;
            }
            dress.RemoveDressItem(worn, null);
            dress.AddDressItem(skisId);
        }

        /// <summary>
        /// Stops the replay skier where it is and puts it to sleep, so that it does not run on into
        /// what follows the replay.
        /// </summary>
        public virtual void ReplayEnd()
        {
            foreach (var replayRole in GetComponentsInChildren<JumpReplayRole>())
            {
                replayRole.Clean();
            }
        }
    }
}
