using System.Collections;
using Game.GLD;
using UnityEngine;
using ZenmeNia;

namespace Game.Jump
{
    /// <summary>
    /// The ski jump scene: a contest of one jump on each hill of the config, in order. Each hill
    /// opens with its title card over a short cutscene that a tap skips, then the jump is played.
    /// At the end the player goes on to the next scene when the contest was finished, else back to
    /// the map. The back key opens the pause popup.
    /// </summary>
    public class JumpSceneManager : GameGenericSceneBase
    {
        [SerializeField]
        private JumpControl _control;

        [SerializeField]
        private float _cutsceneTime = 3f;

        [Inject]
        public GLDControl GLDControl { get; set; }

        [Inject]
        public ShowHillTitleSignal ShowHillTitleSignal { get; set; }

        private IEnumerator _cutscene;
        private HillType _hillType;

        protected override void initCharacter()
        {
            base.initCharacter();
            _control.Init();
        }

        protected override void PlayStart()
        {
            base.PlayStart();
            GamePlayRestart();
        }

        protected override void OnBackButtonClick()
        {
            _control.ShowPausePopup();
        }

        protected override void Pause(bool isPause)
        {
            base.Pause(isPause);
            if (isPause)
            {
                _control.ShowPausePopup();
            }
        }

        public void SkipCutscene()
        {
            if (_cutscene == null)
            {
                return;
            }
            StopCoroutine(_cutscene);
            EndCutscene();
        }

        /// <summary>
        /// The hill after the current one.
        /// </summary>
        public void GamePlayStartNext()
        {
            var hills = GLDControl.JumpUnit.ConfigData.Hills;
            int index = hills.FindIndex(hill => hill.HillType == _hillType);
            StartHill(hills[(index + 1) % hills.Count].HillType);
        }

        public void GamePlayRestart()
        {
            StartHill(GLDControl.JumpUnit.ConfigData.Hills[0].HillType);
        }

        public void GamePlayEnd(bool isFinalResultFinish)
        {
            if (isFinalResultFinish)
            {
                EnterNextScene();
            }
            else
            {
                TallenorMainController.EnterScene(TallenorSceneID.Map);
            }
        }

        private void StartHill(HillType hillType)
        {
            _hillType = hillType;
            ShowHillTitleSignal.Dispatch(hillType);
            _cutscene = TallenorWait.WaitForTime(_cutsceneTime, EndCutscene);
            StartCoroutine(_cutscene);
        }

        private void EndCutscene()
        {
            _cutscene = null;
            _control.PlayInitOnHill(_hillType);
            _control.PlayStart();
        }
    }
}
