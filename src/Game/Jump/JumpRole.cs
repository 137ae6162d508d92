/*
 * Drives a ski-jump character through a status state machine and a simple physics step. Update
 * runs RunUpdate for the moving statuses. RunUpdate integrates a speed along a direction using
 * hill gravity, friction, speed-up and takeoff accelerations, moves the transform, and snaps it to
 * the hill with a downward raycast in FitOnHillArea. It then rotates the role, applies the balance
 * tilt and checks for status transitions in UpdateRunStatus. Callers drive the early steps
 * (InitOnHill, Prepare, RunStart, SpeedUp, TakeOff, AdjustBalance), and animator state exits move
 * RunStarting to Running and Landing to Ending or End. InitOnHill creates the JumpSingleInfo and
 * config data that the flight code reads, so it has to run before the role leaves None.
 */
using ZenmeNia;
using Game.AnimatorState;
using Game.GLD;
using strange.extensions.context.api;
using System;
using TabTale;
using UnityEngine;

namespace Game.Jump
{
    public class JumpRole : JumpRoleBase
    {
        /// <summary>
        /// Raised from SwitchStatus after the base class has applied the new status, so handlers
        /// read the updated RoleStatus.
        /// </summary>
        public event Action<RoleStatus> OnStatusChanged;

        /// <summary>
        /// Raised by SpeedUp only when the speed-up state actually flips.
        /// </summary>
        public event Action<bool> OnSpeededUp;

        [Inject]
        public JumpSceneModule SceneModule { get; set; }

        [SerializeField]
        private TallenorOptionalFloatProperty _rotateDumpping = new TallenorOptionalFloatProperty(4f);

        [SerializeField]
        private bool _rotateByGravity = true;

        [SerializeField]
        private Vector3 _acceleration = Vector3.zero;

        [SerializeField]
        private float _stopTime = 2;

        [SerializeField]
        private float _stopMinVelocity = 10;

        [Header("Balance Adjust")]
        [SerializeField]
        private float _adjustInitVelocity = 50;

        [SerializeField]
        private float _adjustAcceleration = 50;

        [SerializeField]
        private float _adjustDuration = 0.2f;

        private JumpHillPart _currHillPart;

        private bool _currIsOnAreaSurface;

        /// <summary>
        /// Full animator state paths, hashed in RegisterAnimatorEvents and compared against
        /// state-exit events.
        /// </summary>
        private string _animRunStartingStateName = "Base Layer.running.running_start";

        private string _animLandingStateName = "Base Layer.landing";

        private Bounds _hillDetectBounds;

        private int _hillLayerMask;

        /// <summary>
        /// Normal from the last raycast hit. It is kept while airborne, and it is the reference for
        /// the signed balance angle.
        /// </summary>
        private Vector3 _hillProjectorNormal;

        private Quaternion _targetRotation;

        private Quaternion _currRotation;

        [SerializeField]
        private float _velocity;

        private Vector3 _velocityDirection;

        private float _speedUpAcceleration;

        private bool _isSpeedingUp;

        private float _timeScale = 1;

        private float _takeOffRemainingTime;

        private float _takeOffAcceleration;

        private int _landingStyle;

        private float _stopStartVelocity;

        private float _stopRemainingTime;

        private float _balanceOffsetAngle;

        private float _windOffsetVelocity;

        private float _adjustOffsetVelocity;

        private float _adjustRemainingTime;

        private JumpSingleInfo _jumpSingleInfo;

        private GLDJumpConfigData _gldConfigData;

        private int _animRunStartingStateHash;

        private int _animLandingStateHash;

        private bool _isAnimatorEventRegistered;

        private bool _isIntroMode;

        private bool _isTakeOffIntroShowed;

        private bool _isBalanceIntroShowed;

        [Header("Intro Mode")]
        [SerializeField]
        private float _introTakeOffShowFactor = -70f;

        [SerializeField]
        private float _introBalanceShowAngle = -15f;

        [SerializeField]
        private TallenorFloatRange _introBalanceOffsetAngleRange = new TallenorFloatRange(-5f, 45f);

        [SerializeField]
        private float _introFlyInitVelocity = 17f;

        [SerializeField]
        private float _windPowerBeforeBalanceIntro = -40f;

        [SerializeField]
        private float _windPowerAfterBalanceIntro;

        private JumpWind _wind;
        
        [Inject]
        public RoleSpeedUpSignal RoleSpeedUpSignal { get; set; }

        [Inject]
        public GLDControl GLDControl { get; set; }

        [Inject]
        public ShowBubbulePromptSignal ShowBubbulePromptSignal { get; set; }

        public JumpSingleInfo JumpSingleInfo
        {
            get
            {
                return _jumpSingleInfo;
            }
        }

        /// <summary>
        /// Resets both intro flags so each enable replays the takeoff and balance intros; the wind
        /// is read from the scene here, so this must run before flight for WindPower to see it.
        /// </summary>
        public void EnableIntroMode(bool enable)
        {
            _isIntroMode = enable;
            _isTakeOffIntroShowed = false;
            _isBalanceIntroShowed = false;
            _wind = SceneModule.Control.Wind;
        }

        /// <summary>
        /// In intro mode this returns one of the two configured powers; otherwise it returns the
        /// scene wind's power. _wind is only assigned in EnableIntroMode, so without that call it
        /// is 0.
        /// </summary>
        private float WindPower
        {
            get
            {
                if (_isIntroMode)
                {
                    return _isBalanceIntroShowed ? _windPowerAfterBalanceIntro : _windPowerBeforeBalanceIntro;
                }
                return _wind != null ? _wind.Power : 0;
            }
        }

        public void SetTakeOffIntroShowed()
        {
            _isTakeOffIntroShowed = true;
        }

        /// <summary>
        /// True only in PreparingTakingOff before the intro is marked shown. Intro mode uses a
        /// one-sided threshold, so with the default -70 a factor of -80 is false and -60 is true.
        /// Otherwise the factor must lie strictly between -100 and 100.
        /// </summary>
        public bool ShouldShowTakeOffIntro
        {
            get
            {
                if (_isTakeOffIntroShowed || RoleStatus != Game.Jump.RoleStatus.PreparingTakingOff)
                {
                    return false;
                }
                var offsetFactor = CurrHill.GetTakingOffAreaOffsetFactor(transform.position);
                if (_isIntroMode)
                {
                    return offsetFactor >= _introTakeOffShowFactor;
                }
                return offsetFactor > -100 && offsetFactor < 100;
            }
        }

        public void SetBalanceIntroShowed()
        {
            _isBalanceIntroShowed = true;
            // Restarts the wind build-up from zero, so the after-intro wind power starts from
            // rest.
            _windOffsetVelocity = 0;
        }
        
        /// <summary>
        /// True while Flying once the balance angle reaches the threshold, -15 by default. That is
        /// the negative side, which leads to FallBack.
        /// </summary>
        public bool ShouldShowBalanceIntro
        {
            get
            {
                if (_isBalanceIntroShowed || RoleStatus != Game.Jump.RoleStatus.Flying)
                {
                    return false;
                }
                if (_jumpSingleInfo == null)
                {
                    return false;
                }
                return _jumpSingleInfo.BalanceAngle <= _introBalanceShowAngle;
            }
        }

        /// <summary>
        /// Only intro mode replaces the speed at takeoff; a normal jump keeps its takeoff speed.
        /// </summary>
        private void InitFly()
        {
            if (!_isIntroMode)
            {
                return;
            }

            _velocity = _introFlyInitVelocity;
        }

        /// <summary>
        /// Unsigned angle between the role's up and the last hit normal, signed by the cross
        /// product's x. Intro mode clamps it to ±MaxSafeAngle, which keeps IsLandingSafely true
        /// there.
        /// </summary>
        private void UpdateBalanceAngle()
        {
            var angle = Vector3.Angle(_hillProjectorNormal, transform.up);
            if (Vector3.Cross(_hillProjectorNormal, transform.up).x < 0)
            {
                angle = -angle;
            }
            _jumpSingleInfo.BalanceAngle = angle;
            if (_isIntroMode)
            {
                _jumpSingleInfo.BalanceAngle = Mathf.Clamp(_jumpSingleInfo.BalanceAngle, -_gldConfigData.MaxSafeAngle, _gldConfigData.MaxSafeAngle);
            }
        }

        /// <summary>
        /// delta is a rate, so 50 deg/s at a 0.02 s frame adds 1 degree. Intro mode clamps the
        /// total to the configured range.
        /// </summary>
        private void UpdateBalanceOffsetAngle(float delta)
        {
            _balanceOffsetAngle += delta * DeltaTime;
            if (_isIntroMode)
            {
                _balanceOffsetAngle = Mathf.Clamp(_balanceOffsetAngle, _introBalanceOffsetAngleRange.From, _introBalanceOffsetAngleRange.To);
            }
        }

        /// <summary>
        /// Statuses not listed, such as None, Preparing, RunStarting and End, get no physics, so
        /// the role stands still during the run-start animation.
        /// </summary>
        private void Update()
        {
            switch (RoleStatus)
            {
                case Game.Jump.RoleStatus.Running:
                case Game.Jump.RoleStatus.PreparingTakingOff:
                case Game.Jump.RoleStatus.TakingOff:
                case Game.Jump.RoleStatus.Flying:
                case Game.Jump.RoleStatus.Landing:
                case Game.Jump.RoleStatus.Ending:
                case Game.Jump.RoleStatus.Falling:
                case Game.Jump.RoleStatus.MissingTakeOff:
                    RunUpdate();
                    break;
            }
        }

        protected override void InitHill(JumpHill hill)
        {
            base.InitHill(hill);

            _hillDetectBounds = CurrHill.Bounds;
            // Expand grows the size, so the top rises by half a unit.
            _hillDetectBounds.Expand(Vector3.up);

            _hillLayerMask = 256;
        }

        public override void EnterHillArea(HillTriggerAreaType areaType)
        {
            base.EnterHillArea(areaType);

            switch (areaType)
            {
                case HillTriggerAreaType.TakingOff:
                    EnterTakingOffArea();
                    break;
            }
        }

        /// <summary>
        /// Casts straight down from the top of the bounds above the role. The part and surface flag
        /// are reset first, so a miss leaves the role airborne.
        /// </summary>
        private void FitOnHillArea()
        {
            var prevHillPart = _currHillPart;
            var prevIsOnAreaSurface = _currIsOnAreaSurface;

            _currHillPart = null;
            _currIsOnAreaSurface = false;

            var detectPoint = transform.position;
            detectPoint.y = _hillDetectBounds.max.y;

            var ray = new Ray(detectPoint, Vector3.down);

            RaycastHit hitInfo;
            if (!Physics.Raycast(ray, out hitInfo, _hillDetectBounds.size.y, _hillLayerMask))
            {
                return;
            }

            _hillProjectorNormal = hitInfo.normal;

            _currHillPart = CurrHill.GetPart(hitInfo.collider);
            if (_currHillPart == null)
            {
                return;
            }

            // On open parts, a hit below the role is followed only if the role was on this same
            // part's surface last frame. This lets it lift off at takeoff without being pulled
            // back until it comes down.
            if (!_currHillPart.ShouldCloseSurface)
            {
                if (hitInfo.point.y < transform.position.y)
                {
                    if (!prevIsOnAreaSurface || prevHillPart != _currHillPart)
                    {
                        return;
                    }
                }
            }

            transform.position = hitInfo.point;

            // Aligns the role's up with the surface normal; RunUpdate derives the travel direction
            // from this.
            _targetRotation = Quaternion.FromToRotation(Vector3.up, hitInfo.normal);

            _currIsOnAreaSurface = true;
        }

        /// <summary>
        /// Places the role at the hill start, snaps it to the surface and applies that rotation at
        /// once without easing. InitJumpInfo must precede the audio preload, which reads the
        /// landing style it picks.
        /// </summary>
        public override void InitOnHill(JumpHill hill)
        {
            base.InitOnHill(hill);

            RegisterAnimatorEvents();

            transform.position = CurrHill.StartPoint.position;
            transform.rotation = CurrHill.StartPoint.rotation;

            FitOnHillArea();
            transform.rotation = _targetRotation;
            _currRotation = _targetRotation;

            _velocityDirection = transform.forward;
            _acceleration = Vector3.zero;

            InitJumpInfo();
            InitBalance();

            SceneModule.Control.PreloadAudio.PreloadSledAudios(_landingStyle);

            SwitchStatus(RoleStatus.None);
        }

        /// <summary>
        /// Unsubscribes from the animator dispatchers before the base cleanup.
        /// </summary>
        public override void Clean()
        {
            UnRegisterAnimatorEvents();

            base.Clean();
        }

        /// <summary>
        /// Ignored unless the role is in Preparing.
        /// </summary>
        public void ShowPose()
        {
            if (RoleStatus != RoleStatus.Preparing)
            {
                return;
            }
            RoleAnimator.SetTrigger("pose");
        }

        public void Prepare()
        {
            SwitchStatus(RoleStatus.Preparing);
        }

        /// <summary>
        /// Sets the start speed, but RunStarting gets no physics. Running begins when the animator
        /// leaves the running_start state.
        /// </summary>
        public override void RunStart()
        {
            base.RunStart();

            TallenorAudio.PlayBgMusic("sound_effect/wind_loop");
            TallenorAudio.PlaySound("sound_effect/player@sking_competition_start", false);

            _velocity = CurrHill.StartVelocity;

            SwitchStatus(RoleStatus.RunStarting);
        }

        private void Run()
        {
            TallenorAudio.PlaySound("sound_effect/player@free_slip", true);
            SwitchStatus(RoleStatus.Running);
        }

        /// <summary>
        /// Repeated calls with the same value do nothing, so effects and signals fire only on a
        /// change.
        /// </summary>
        public void SpeedUp(bool active)
        {
            if (_isSpeedingUp == active)
            {
                return;
            }

            if (active)
            {
                ShowSpeedUpHint();
                Sled.ShowRunningEffect();
            }
            else
            {
                Sled.HideRunningEffect();
            }

            _isSpeedingUp = active;

            _speedUpAcceleration = _isSpeedingUp ? CurrHill.SpeedUpAcceleration : 0;

            RoleAnimator.SetBool("speedUp", _isSpeedingUp);

            RoleSpeedUpSignal.Dispatch(active);

            if (OnSpeededUp != null)
            {
                OnSpeededUp(_isSpeedingUp);
            }
        }

        /// <summary>
        /// Ends any speed-up, which also dispatches the signal and event, before the takeoff window
        /// opens.
        /// </summary>
        private void EnterTakingOffArea()
        {
            SpeedUp(false);
            ShowTakeOffHint();
            SwitchStatus(RoleStatus.PreparingTakingOff);
        }

        /// <summary>
        /// Reads the offset factor at the current position. An absolute value under 100 starts
        /// TakingOff with the given impulse; for example, 35 takes off, while 100 or -100 becomes
        /// MissingTakeOff.
        /// </summary>
        public void TakeOff(float acceleration, float duration)
        {
            _takeOffAcceleration = acceleration;
            _takeOffRemainingTime = duration;

            int takeOffFactor = SceneModule.Control.CurrHill.GetTakingOffAreaOffsetFactor(transform.position);
            UpdateTakingOffFactor(takeOffFactor);
            TallenorAudio.StopSound("sound_effect/player@free_slip");

            if (Math.Abs(takeOffFactor) < 100)
            {
                TallenorAudio.PlaySound("sound_effect/button_click_17", false);

                SwitchStatus(RoleStatus.TakingOff);
            }
            else
            {
                TallenorAudio.PlaySound("sound_effect/player@sking_competition_slip_02", false);
                SwitchStatus(RoleStatus.MissingTakeOff);
            }
        }

        private void Fall(FailType failType)
        {
            UpdateFailType(failType);
            SwitchStatus(RoleStatus.Falling);
        }

        /// <summary>
        /// The hint reads the stored factor, so UpdateTakingOffFactor must have run first.
        /// </summary>
        private void FallByMissingTakingOff()
        {
            ShowTakeOffResultHint(_jumpSingleInfo.TakingOffFactor);
            _acceleration = SceneModule.Control.TakeOffFallAcceleration;
            Fall(FailType.MissTakingOff);
        }

        private void FallByLosingBalance(bool front)
        {
            _acceleration = SceneModule.Control.FlyFallAcceleration;
            Fall(front ? FailType.FallFront : FailType.FallBack);
        }

        /// <summary>
        /// Shows the takeoff rating and then resets the flight record from the current z, so
        /// distance is measured from the takeoff point.
        /// </summary>
        private void Fly()
        {
            ShowTakeOffResultHint(_jumpSingleInfo.TakingOffFactor);

            InitFly();
            ResetFlyingInfo();

            SwitchStatus(RoleStatus.Flying);
        }

        private void Land()
        {
            // A jump that already failed keeps its fail type. Otherwise the landing angle decides
            // between a clean landing and LandFailure, and the landing style is sent in both
            // cases.
            if (_jumpSingleInfo.FailType == FailType.None)
            {
                if (!IsLandingSafely)
                {
                    UpdateFailType(FailType.LandFailure);
                }
                RoleAnimator.SetInteger("landingStyle", _landingStyle);
            }
            
            TallenorAudio.PlayBgMusic(TallenorAudioID.bgm_skiJump);

            SceneModule.Control.PreloadAudio.PlayLandAudios(_jumpSingleInfo.FailType == FailType.None);

            if (_jumpSingleInfo.FailType != FailType.None)
            {
                Sled.ShowLandingEffect();
            }

            // Drops the vertical part of any fall acceleration so the role stays on the slope.
            _acceleration.y = 0;

            SwitchStatus(RoleStatus.Landing);
        }

        /// <summary>
        /// Called when the animator leaves the landing state.
        /// </summary>
        private void Stop()
        {
            Sled.HideLandingEffect();

            if (_velocity < _stopMinVelocity)
            {
                End();
                return;
            }

            if (_jumpSingleInfo.FailType == FailType.None)
            {
                Sled.ShowStopEffect();
            }

            _stopStartVelocity = _velocity;
            _stopRemainingTime = _stopTime;
            _acceleration = Vector3.zero;
            SwitchStatus(RoleStatus.Ending);
        }

        private void End()
        {
            SwitchStatus(RoleStatus.End);
        }

        protected override void SwitchStatus(RoleStatus roleStatus)
        {
            base.SwitchStatus(roleStatus);

            if (OnStatusChanged != null)
            {
                OnStatusChanged(RoleStatus);
            }
        }

        /// <summary>
        /// Each frame builds the new velocity vector, moves by it and re-fits to the hill. For
        /// example, speed 10 along +z with gravity -9.8 and dt 0.02 gives V = (0, -0.196, 10), a
        /// speed of about 10.002.
        /// </summary>
        private void RunUpdate()
        {
            Vector3 acceleration = _acceleration;

            if (_currHillPart != null)
            {
                acceleration.y += _currHillPart.Gravity;
                if (_currIsOnAreaSurface)
                {
                    // Friction has constant magnitude and opposes the travel direction, only while
                    // on a surface.
                    acceleration += -_velocityDirection * _currHillPart.FrictionAcceleration;
                }
            }

            switch (RoleStatus)
            {
                case RoleStatus.Running:
                    acceleration += _velocityDirection * _speedUpAcceleration;
                    break;
                case RoleStatus.TakingOff:
                    if (_takeOffRemainingTime > 0)
                    {
                        acceleration.y += _takeOffAcceleration;
                    }
                    break;
            }

            var V = _velocityDirection * _velocity + acceleration * DeltaTime;

            _velocityDirection = V.normalized;
            _velocity = V.magnitude;
            
            transform.position += V * DeltaTime;

            FitOnHillArea();

            // On a surface the direction follows the slope, while the speed keeps the full
            // magnitude. Moving toward -z zeroes the speed so the role stops instead of sliding
            // back.
            if (_currIsOnAreaSurface)
            {
                if (_velocityDirection.z >= 0)
                {
                    _velocityDirection = _targetRotation * Vector3.forward;
                }
                else
                {
                    _velocityDirection = _targetRotation * Vector3.back;
                    _velocity = 0;
                }
            }
            else if (_rotateByGravity)
            {
                _targetRotation = Quaternion.FromToRotation(Vector3.forward, _velocityDirection);
            }

            _currRotation = _rotateDumpping.Used ? Quaternion.Lerp(_currRotation, _targetRotation, _rotateDumpping.Value * DeltaTime) : _targetRotation;
            transform.rotation = _currRotation;

            // The balance pitch is applied after the rotation is reassigned, so the offset is
            // relative to this frame's rotation and is not compounded.
            BalanceUpdate();

            UpdateRunStatus();
        }

        private void UpdateRunStatus()
        {
            switch (RoleStatus)
            {
                case RoleStatus.PreparingTakingOff:
                    // The role left the takeoff area without TakeOff; it is recorded as factor 100
                    // and falls.
                    if (!_currIsOnAreaSurface)
                    {
                        UpdateTakingOffFactor(100);
                        TallenorAudio.StopSound("sound_effect/player@free_slip");
                        TallenorAudio.PlaySound("sound_effect/player@arena_jump01-01", false);
                        FallByMissingTakingOff();
                    }
                    break;
                case RoleStatus.MissingTakeOff:
                    if (!_currIsOnAreaSurface)
                    {
                        FallByMissingTakingOff();
                    }
                    break;
                case RoleStatus.TakingOff:
                    _takeOffRemainingTime -= DeltaTime;
                    // The role flies only after it has left the surface and the impulse time has
                    // elapsed.
                    if (!_currIsOnAreaSurface && _takeOffRemainingTime <= 0)
                    {
                        Fly();
                    }
                    break;
                case RoleStatus.Flying:
                    UpdateFlyingInfo();

                    // A flying or falling role lands on any hit part that is not a close-surface
                    // part; otherwise the tilt past MinFallAngle decides a front or back fall.
                    if (_currIsOnAreaSurface && !_currHillPart.ShouldCloseSurface)
                    {
                        Land();
                    }
                    else if (_jumpSingleInfo.BalanceAngle > _gldConfigData.MinFallAngle)
                    {
                        FallByLosingBalance(true);
                    }
                    else if (_jumpSingleInfo.BalanceAngle < -_gldConfigData.MinFallAngle)
                    {
                        FallByLosingBalance(false);
                    }
                    break;
                case RoleStatus.Falling:
                    UpdateFlyingInfo();

                    if (_currIsOnAreaSurface && !_currHillPart.ShouldCloseSurface)
                    {
                        Land();
                    }
                    break;
                case RoleStatus.Ending:

                    if (_stopRemainingTime > 0)
                    {
                        _stopRemainingTime -= DeltaTime;

                        // Lerp(0, v, t) is v·t. For example, stop time 2, start speed 30 and 0.5 s
                        // remaining give 7.5. A negative remainder clamps to 0, and End follows
                        // next frame.
                        _velocity = Mathf.Lerp(0, _stopStartVelocity, _stopRemainingTime / _stopTime);
                    }
                    else
                    {
                        End();
                    }
                    break;
            }
        }

        private float DeltaTime
        {
            get
            {
                return Time.deltaTime * _timeScale;
            }
        }

        /// <summary>
        /// While the adjust time lasts, its rate replaces the wind rate; the wind rate is kept and
        /// resumes afterwards. Falling reapplies the last offset without integrating it.
        /// </summary>
        private void BalanceUpdate()
        {
            switch (RoleStatus)
            {
                case RoleStatus.Flying:

                    float delta;

                    if (_adjustRemainingTime > 0)
                    {
                        _adjustRemainingTime -= DeltaTime;
                        _adjustOffsetVelocity += _adjustAcceleration * DeltaTime;
                        delta = _adjustOffsetVelocity;
                    }
                    else
                    {
                        _windOffsetVelocity += WindPower * DeltaTime;
                        delta = _windOffsetVelocity;
                    }

                    UpdateBalanceOffsetAngle(delta);
                    transform.Rotate(_balanceOffsetAngle, 0, 0);

                    break;
                case RoleStatus.Falling:

                    transform.Rotate(_balanceOffsetAngle, 0, 0);

                    break;
            }
        }

        /// <summary>
        /// A call during an active adjustment keeps the current rate and only renews the duration.
        /// A continuous call lasts until a non-continuous call or InitBalance. It also switches
        /// intro mode to the after-intro wind.
        /// </summary>
        public void AdjustBalance(bool continuously)
        {
            if (_adjustRemainingTime <= 0)
            {
                _adjustOffsetVelocity = _adjustInitVelocity;
            }
            _adjustRemainingTime = continuously ? float.PositiveInfinity : _adjustDuration;
            _isBalanceIntroShowed = true;
        }

        private void InitBalance()
        {
            _balanceOffsetAngle = 0;

            _windOffsetVelocity = 0;
            _adjustOffsetVelocity = 0;
            _adjustRemainingTime = 0;
        }

        private void InitJumpInfo()
        {
            _jumpSingleInfo = new JumpSingleInfo();
            // The int overload excludes the upper bound, giving 0, 1 or 2.
            _landingStyle = UnityEngine.Random.Range(0, 3);
            _gldConfigData = GLDControl.JumpUnit.ConfigData;
        }

        /// <summary>
        /// Stores the factor and logs it with the position.
        /// </summary>
        private void UpdateTakingOffFactor(int factor)
        {
            Debug.LogErrorFormat("takeoff factor {0}, position {1}", factor, transform.position);
            _jumpSingleInfo.TakingOffFactor = factor;
        }

        private void UpdateFailType(FailType failType)
        {
            _jumpSingleInfo.FailType = failType;
            // The animator integer mirrors the fail type; the recorder reads it back on Landing.
            RoleAnimator.SetInteger("failType", (int)_jumpSingleInfo.FailType);
        }

        private void ResetFlyingInfo()
        {
            _jumpSingleInfo.FlyingPos = transform.position.z;
            _jumpSingleInfo.FlyingStartPos = _jumpSingleInfo.FlyingPos;
            _jumpSingleInfo.FlyingTime = 0;
            _jumpSingleInfo.BalanceAngle = 0;
            _jumpSingleInfo.BalanceTime = 0;
        }

        /// <summary>
        /// Balance time uses the angle from the previous update, since UpdateBalanceAngle runs
        /// last; right after takeoff that angle is 0.
        /// </summary>
        private void UpdateFlyingInfo()
        {
            _jumpSingleInfo.FlyingPos = transform.position.z;
            _jumpSingleInfo.FlyingTime += DeltaTime;
            if (IsFlyingBalanced)
            {
                _jumpSingleInfo.BalanceTime += DeltaTime;
            }
            UpdateBalanceAngle();
        }

        private bool IsFlyingBalanced
        {
            get
            {
                return Mathf.Abs(_jumpSingleInfo.BalanceAngle) <= _gldConfigData.MaxStrayAngle;
            }
        }

        private bool IsLandingSafely
        {
            get
            {
                return Mathf.Abs(_jumpSingleInfo.BalanceAngle) <= _gldConfigData.MaxSafeAngle;
            }
        }

        private void ShowSpeedUpHint()
        {
            ShowBubbulePromptSignal.Dispatch(BubblePromptId.SpeedUp);
        }

        private void ShowTakeOffHint()
        {
            ShowBubbulePromptSignal.Dispatch(BubblePromptId.TakeOff);
        }

        /// <summary>
        /// A factor of 100 or more is TooLate and -100 or less is TooEarly. An absolute value up to
        /// 20 is Excellent and anything else is Good; for example, 35 is Good.
        /// </summary>
        private void ShowTakeOffResultHint(int factor)
        {
            var bubblePromptId = BubblePromptId.Good;
            if (factor >= 100)
            {
                bubblePromptId = BubblePromptId.TooLate;
            }
            else if (factor <= -100)
            {
                bubblePromptId = BubblePromptId.TooEarly;
            }
            else if (Mathf.Abs(factor) <= 20)
            {
                bubblePromptId = BubblePromptId.Excellent;
            }

            ShowBubbulePromptSignal.Dispatch(bubblePromptId);
        }

        /// <summary>
        /// The flag prevents double subscription. The hashes cover full state paths, matching what
        /// the dispatchers report.
        /// </summary>
        private void RegisterAnimatorEvents()
        {
            if (_isAnimatorEventRegistered)
            {
                return;
            }

            _animRunStartingStateHash = Animator.StringToHash(_animRunStartingStateName);
            _animLandingStateHash = Animator.StringToHash(_animLandingStateName);
            AnimatorStateEventDispatcher[] dispatchers = RoleAnimator.GetBehaviours<AnimatorStateEventDispatcher>();

            foreach (AnimatorStateEventDispatcher dispatcher in dispatchers)
            {
                dispatcher.OnAnimatorStateExit += OnAnimatorStateExited;
            }
            _isAnimatorEventRegistered = true;
        }

        private void UnRegisterAnimatorEvents()
        {
            if (!_isAnimatorEventRegistered)
            {
                return;
            }

            AnimatorStateEventDispatcher[] dispatchers = RoleAnimator.GetBehaviours<AnimatorStateEventDispatcher>();

            foreach (AnimatorStateEventDispatcher dispatcher in dispatchers)
            {
                dispatcher.OnAnimatorStateExit -= OnAnimatorStateExited;
            }
            _isAnimatorEventRegistered = false;
        }

        /// <summary>
        /// Exits from other animators sharing the behaviours are ignored.
        /// </summary>
        private void OnAnimatorStateExited(Animator animator, int stateHash)
        {
            if (animator != RoleAnimator)
            {
                return;
            }

            if (stateHash == _animRunStartingStateHash)
            {
                Run();
            }
            else if (stateHash == _animLandingStateHash)
            {
                Stop();
            }
        }
    }
}
