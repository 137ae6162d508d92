using UnityEngine;

namespace Game.Jump
{
    /// <summary>
    /// The skis' effects that go with the role: snow while speeding up, a burst on a hard landing
    /// and a spray when stopping.
    /// </summary>
    public class JumpRoleSled : MonoBehaviour
    {
        [SerializeField]
        private ParticleSystem _runningEffect;

        [SerializeField]
        private ParticleSystem _landingEffect;

        [SerializeField]
        private ParticleSystem _stopEffect;

        /// <summary>
        /// Shows the sled with every effect off.
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);
            _runningEffect.Stop(true);
            _landingEffect.Stop(true);
            _stopEffect.Stop(true);
        }

        public void ShowRunningEffect()
        {
            _runningEffect.loop = true;
            _runningEffect.Play(true);
        }

        public void HideRunningEffect()
        {
            _runningEffect.Stop(true);
        }

        public void ShowLandingEffect()
        {
            _landingEffect.loop = true;
            _landingEffect.Play(true);
        }

        public void HideLandingEffect()
        {
            _landingEffect.Stop(true);
        }

        public void ShowStopEffect()
        {
            _stopEffect.loop = false;
            _stopEffect.Play(true);
        }
    }
}
