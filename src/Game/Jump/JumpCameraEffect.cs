/*
 * Drives camera-attached visual effects for the jump from role signals: a wind effect shown while
 * flying and turned each frame from the wind's power factor, and a speed-up mode that shakes the
 * camera transform. The shake starts with a slow cycle that shortens over a ramp-up time; only
 * when that ramp ends is the looping speed-up particle effect spawned, and a full-speed burst can
 * be spawned only while that effect exists. Effects are instantiated under the target camera
 * transform on first need. Shake state lives in fields shared by the enable, disable and per-frame
 * update methods.
 */
using UnityEngine;
using Game.Common;
using ZenmeNia;

namespace Game.Jump
{
	public class JumpCameraEffect : TabTale.GameView
	{
		[SerializeField]
		private Transform _targetCameraTrans;

		/// <summary>
		/// Cached on first read through the Wind property.
		/// </summary>
		private JumpWind _wind;
		private GameObject _windEffectGo;

		[SerializeField]
		private Collider _fullSpeedAreaCollider;

		private GameObject _speedUpEffectGo;
		private ParticleSystem _speedUpParticleSys;

		/// <summary>
		/// Shake state: whether shaking, which half-swing direction is running, that swing's end
		/// points, and time spent in it.
		/// </summary>
		private bool _isShaking;
		private bool _isShakeReversed;
		private Vector3 _shakeFromPos;
		private Vector3 _shakeToPos;
		private float _shakeTime;

		/// <summary>
		/// Ramp-up state: time since the shake began, the current half-swing length, and whether
		/// the ramp is still running.
		/// </summary>
		private float _shakeStartTime;
		private float _shakeCurrCycle;
		private bool _isShakeStarting;

		/// <summary>
		/// The camera swings between minus and plus this offset in local space; the cycle values
		/// are half-swing lengths in seconds, ramping from the start cycle to the final one over
		/// the start duration.
		/// </summary>
		[SerializeField]
		private Vector3 _shakeOffest = new Vector3(0f, 0.02f, 0f);
		[SerializeField]
		private float _shakeCycle = 0.01f;
		[SerializeField]
		private float _shakeStartCycle = 0.5f;
		[SerializeField]
		private float _shakeStartDuration = 2f;

		[Inject]
		public JumpConfigData ConfigData { get; set; }

		[Inject]
		public JumpSceneModule SceneModule { get; set; }

		protected override void AddListeners()
		{
			base.AddListeners();

			RoleStatusChangeSignal.AddListener(OnRoleStatusChange);

			RoleSpeedUpSignal.AddListener(OnRoleSpeedUp);

			RoleEnterTriggerSignal.AddListener(OnRoleEnterTrigger);
		}

		protected override void RemoveListeners()
		{
			RoleStatusChangeSignal.RemoveListener(OnRoleStatusChange);

			RoleSpeedUpSignal.RemoveListener(OnRoleSpeedUp);

			RoleEnterTriggerSignal.RemoveListener(OnRoleEnterTrigger);

			base.RemoveListeners();
		}

		private void Update()
		{
			WindEffectUpdate();

			ShakeEffectUpdate();
		}

		/// <summary>
		/// Spawns an effect as a child of the target camera and applies the configured local
		/// transform, so the effect moves with the camera.
		/// </summary>
		private GameObject InstanceEffect(EffectInfo effectInfo)
		{
			GameObject go = TallenorLoad.Instantiate(effectInfo.AssetPath, _targetCameraTrans, TallenorLoad.TransStayOption.Non);
			effectInfo.TransformInfo.ApplyToTransform(go.transform);
			return go;
		}

		[Inject]
		public RoleStatusChangeSignal RoleStatusChangeSignal { get; set; }

		[Inject]
		public RoleSpeedUpSignal RoleSpeedUpSignal { get; set; }

		[Inject]
		public RoleEnterTriggerSignal RoleEnterTriggerSignal { get; set; }

		/// <summary>
		/// Signals flagged dummy are ignored; only Flying and Landing change the wind effect, and
		/// other statuses do nothing.
		/// </summary>
		private void OnRoleStatusChange(RoleStatus roleStatus, bool dummy)
		{
			if (dummy) {
				return;
			}

			switch (roleStatus) {
			case RoleStatus.Flying:
				ShowWindEffect();
				break;
			case RoleStatus.Landing:
				HideWindEffect();
				break;
			}
		}

		private void OnRoleSpeedUp(bool active)
		{
			if (active) {
				EnableShakeEffect();
			} else {
				DisableShakeEffect();
			}
		}

		/// <summary>
		/// Only the serialized full-speed collider counts; other trigger entries do nothing here.
		/// </summary>
		private void OnRoleEnterTrigger(Collider other, bool dummy)
		{
			if (dummy) {
				return;
			}

			if (other == _fullSpeedAreaCollider) {
				ShowSpeedFullEffect();
			}
		}

		private JumpWind Wind
		{
			get
			{
				// Looked up once from the scene module's control on first use.
				if (_wind == null) {
					_wind = SceneModule.Control.Wind;
				}
				return _wind;
			}
		}

		private void ShowWindEffect()
		{
			// Instantiated once, then only toggled active.
			if (_windEffectGo == null) {
				_windEffectGo = InstanceEffect(ConfigData.WindEffectInfo);
			}

			_windEffectGo.SetActive(true);
		}

		private void HideWindEffect()
		{
			if (_windEffectGo == null) {
				return;
			}

			_windEffectGo.SetActive(false);
		}

		private void WindEffectUpdate()
		{
			// Runs only while the wind effect exists and is active.
			if (_windEffectGo == null || !_windEffectGo.activeSelf) {
				return;
			}

			TallenorVector3Range angleRange = ConfigData.WindEffectInfo.AngleRange;
			// Maps PowerFactor to a blend weight: -1 gives 0 (From angles), 0 gives 0.5, 1 gives 1
			// (To angles); Vector3.Lerp clamps weights outside 0 to 1.
			float t = Wind.PowerFactor / 2f + 0.5f;
			_windEffectGo.transform.localEulerAngles = Vector3.Lerp(angleRange.From, angleRange.To, t);
		}

		private void ShowSpeedUpEffect()
		{
			// The guard keeps a single speed-up instance, which stays until ClearSpeedUpEffect
			// destroys it.
			if (_speedUpEffectGo != null) {
				return;
			}

			_speedUpEffectGo = InstanceEffect(ConfigData.SpeedUpEffectInfo);

			_speedUpParticleSys = _speedUpEffectGo.GetComponentInChildren<ParticleSystem>();
			_speedUpParticleSys.loop = true;
			_speedUpParticleSys.Play(true);
		}

		private void HideSpeedUpEffect()
		{
			if (_speedUpEffectGo == null) {
				return;
			}

			// Stops emission first, then hands TallenorWait.WaitForFunc a particle-liveness check
			// together with ClearSpeedUpEffect as the callback.
			_speedUpParticleSys.Stop(true);
			StartCoroutine(TallenorWait.WaitForFunc(
				() => _speedUpParticleSys != null && _speedUpParticleSys.IsAlive(true),
				ClearSpeedUpEffect));
		}

		private void ClearSpeedUpEffect()
		{
			// Guarded so a repeated call does nothing; nulling both fields lets ShowSpeedUpEffect
			// spawn a fresh instance later.
			if (_speedUpEffectGo == null) {
				return;
			}

			Destroy(_speedUpEffectGo);
			_speedUpEffectGo = null;
			_speedUpParticleSys = null;
		}

		private void ShowSpeedFullEffect()
		{
			// The burst needs the speed-up effect to exist, which is only after the shake ramp-up
			// has finished and before that effect is cleared; each entry spawns its own
			// non-looping instance.
			if (_speedUpEffectGo == null) {
				return;
			}

			GameObject effectGo = InstanceEffect(ConfigData.SpeedFullEffectInfo);

			var effectParticleSys = effectGo.GetComponentInChildren<ParticleSystem>();
			effectParticleSys.loop = false;
			effectParticleSys.Play(true);

			StartCoroutine(TallenorWait.WaitForFunc(
				() => effectParticleSys != null && effectParticleSys.IsAlive(true),
				() => {
					// The captured particle system is checked because it may already be destroyed
					// along with its object.
					if (effectParticleSys == null) {
						return;
					}

					Destroy(effectGo);
					effectGo = null;
					effectParticleSys = null;
				}));
		}

		private void EnableShakeEffect()
		{
			// Repeated enables while already shaking are ignored, so the ramp does not restart.
			if (_isShaking) {
				return;
			}

			_targetCameraTrans.localPosition = Vector3.zero;

			_isShaking = true;
			_isShakeStarting = true;
			_shakeStartTime = 0f;
			_shakeCurrCycle = _shakeStartCycle;
			_isShakeReversed = false;
			_shakeFromPos = -_shakeOffest;
			_shakeToPos = _shakeOffest;
			// Starting half-way through the first half-swing puts the lerp at the midpoint of
			// -offset and +offset, which is zero and matches the reset position; with the 0.5
			// start cycle, 0.25 s of the first swing remains.
			_shakeTime = _shakeCurrCycle / 2f;
		}

		private void DisableShakeEffect()
		{
			if (!_isShaking) {
				return;
			}

			// Returns the camera to its rest position before stopping, then begins removal of the
			// speed-up effect.
			_targetCameraTrans.localPosition = Vector3.zero;
			_isShaking = false;
			_isShakeStarting = false;

			HideSpeedUpEffect();
		}

		private void ShakeEffectUpdate()
		{
			if (!_isShaking) {
				return;
			}

			if (_isShakeStarting) {
				// Ramp example with defaults: after 1 s of 2 s the weight is 0.5, so the
				// half-swing is Lerp(0.5, 0.01, 0.5) = 0.255 s; once the time reaches the
				// duration, the next frame ends the ramp and spawns the speed-up effect.
				if (_shakeStartTime < _shakeStartDuration) {
					_shakeStartTime += Time.deltaTime;
					_shakeCurrCycle = Mathf.Lerp(_shakeStartCycle, _shakeCycle, _shakeStartTime / _shakeStartDuration);
				} else {
					_isShakeStarting = false;
					ShowSpeedUpEffect();
				}
			}

			_shakeTime += Time.deltaTime;
			// Vector3.Lerp clamps at 1, so overshooting the swing time holds the camera at the
			// target until the flip below.
			_targetCameraTrans.localPosition = Vector3.Lerp(_shakeFromPos, _shakeToPos, _shakeTime / _shakeCurrCycle);

			// At each swing end the direction flips, the reached position becomes the new start,
			// and the swing time restarts at zero.
			if (_shakeTime >= _shakeCurrCycle) {
				_isShakeReversed = !_isShakeReversed;
				_shakeFromPos = _targetCameraTrans.localPosition;
				_shakeToPos = _isShakeReversed ? -_shakeOffest : _shakeOffest;
				_shakeTime = 0f;
			}
		}
	}
}
