/*
 * Simulates wind as a bounded random walk. After each random pause the power moves by a random
 * step and is clamped to its range. A normalised factor is then derived for display.
 */
using ZenmeNia;
using UnityEngine;

namespace Game.Jump
{
    public class JumpWind : MonoBehaviour
    {
        [SerializeField]
        private TallenorFloatRange _powerRange = new TallenorFloatRange(-20.0f, 20.0f);
        [SerializeField]
        private float _deltaMax = 20.0f;
        [SerializeField]
        private TallenorFloatRange _deltaIntervalRange = new TallenorFloatRange(0.3f, 1.0f);

        private float _deltaTime;
        private float _power;
        public float Power
        {
            get { return _power; }
        }

        private float _powerFactor;
        public float PowerFactor
        {
            get { return _powerFactor; }
        }

        private void Start()
        {
            Reset();
        }
        private void Update()
        {
            if (_deltaTime > 0)
            {
                _deltaTime -= Time.deltaTime;
            }
            else
            {
                // One step after each pause, of at most _deltaMax either way.
                _power += Random.Range(-_deltaMax, _deltaMax);
                _power = Mathf.Clamp(_power, _powerRange.From, _powerRange.To);
                _deltaTime = Random.Range(_deltaIntervalRange.From, _deltaIntervalRange.To);

                // Divides by the larger bound magnitude so the factor lies in -1..1: with range
                // -20..20, a power of 10 gives 0.5.
                var max = Mathf.Max(Mathf.Abs(_powerRange.From), Mathf.Abs(_powerRange.To));
                _powerFactor = Mathf.Approximately(max, 0) ? 0 : _power / max;
            }
        }
        public void Reset()
        {
            // Picks a new power and pause but not the factor. The factor keeps its old value (0
            // before the first step) until the next step.
            _power = Random.Range(_powerRange.From, _powerRange.To);
            _deltaTime = Random.Range(_deltaIntervalRange.From, _deltaIntervalRange.To);
        }
    }
}
