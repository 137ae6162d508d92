/*
 * Records a JumpRole's run as timestamped frames, status changes and speed-up toggles into a
 * RoleRunRecordInfo, and takes one cover screenshot. Setting TargetRole subscribes to the role's
 * events. Recording starts on _startStatus and stops on _endStatus or when the role component is
 * disabled. While recording, LateUpdate appends the role's transform every unpaused frame. A
 * coroutine captures the cover after a random delay, or at the end of the run if that comes first.
 */
using System.Collections;
using ZenmeNia;
using UnityEngine;

namespace Game.Jump
{
    public class JumpRoleRecorder : MonoBehaviour
    {
        private JumpRole _targetRole;

        private Transform _targetRoleTrans;

        private RoleRunRecordInfo _recordInfo;

        private bool _isRecording;

        /// <summary>
        /// Every timestamp is scaled Time.time minus this value.
        /// </summary>
        private float _recordStartTime;

        [SerializeField]
        private RoleStatus _startStatus = RoleStatus.Preparing;

        [SerializeField]
        private RoleStatus _endStatus = RoleStatus.End;

        [SerializeField]
        private Camera _coverCamera;

        [SerializeField]
        [Header("Cover")]
        private Vector2 _coverSize = new Vector2(444, 310);
        /// <summary>
        /// Centered screen region with the cover's aspect ratio; scaling it by _coverScaleFactor
        /// yields the cover size.
        /// </summary>
        private Rect _coverCaptureRect;
        private float _coverScaleFactor;

        [SerializeField]
        private TallenorFloatRange _coverCaptureTimeRange = new TallenorFloatRange(0.2f, 7.5f);

        [SerializeField]
        private Texture2D _coverTexture;
        private bool _coverSettingsInited;

        /// <summary>
        /// Kept so that StopCoroutine can cancel the pending capture.
        /// </summary>
        private IEnumerator _coverCaptureEnumerator;

        private void Start()
        {
            InitCoverSettings();
        }

        private void OnDestroy()
        {
            CleanTarget();
            CleanCoverTexture(true);
        }

        private void LateUpdate()
        {
            RecordFrameInfo();
        }

        public JumpRole TargetRole
        {
            get
            {
                return _targetRole;
            }
            set
            {
                InitTarget(value);
            }
        }

        public HillType TargetHillType { get; set; }

        /// <summary>
        /// Unsubscribes from any previous role first, so events arrive from one role only.
        /// </summary>
        private void InitTarget(JumpRole role)
        {
            CleanTarget();

            _targetRole = role;
            _targetRoleTrans = _targetRole.transform;

            _targetRole.OnStatusChanged += OnRoleStatusChanged;
            _targetRole.OnSpeededUp += OnRoleSpeededUp;
        }

        private void CleanTarget()
        {
            if (_targetRole == null)
            {
                return;
            }

            _targetRole.OnStatusChanged -= OnRoleStatusChanged;
            _targetRole.OnSpeededUp -= OnRoleSpeededUp;

            _targetRoleTrans = null;
            _targetRole = null;
        }

        /// <summary>
        /// Starting before recording makes the start status the first entry; ending after it makes
        /// the end status the last.
        /// </summary>
        private void OnRoleStatusChanged(RoleStatus status)
        {
            if (status == _startStatus)
            {
                StartRecord();
            }

            RecordStatusInfo(status);

            if (status == _endStatus)
            {
                EndRecord();
            }
        }

        private void OnRoleSpeededUp(bool active)
        {
            RecordSpeedUpInfo(active);
        }

        public RoleRunRecordInfo RecordInfo
        {
            get
            {
                return _recordInfo;
            }
        }

        /// <summary>
        /// Drops the record but leaves any cover capture and texture in place.
        /// </summary>
        public void CleanRecord()
        {
            _recordInfo = null;
            _isRecording = false;
        }

        private void StartRecord()
        {
            _isRecording = true;
            _recordStartTime = Time.time;
            _recordInfo = new RoleRunRecordInfo();
            _recordInfo.HillType = TargetHillType;

            StartCoverCapture();
        }

        private void EndRecord()
        {
            _isRecording = false;

            EndCoverCapture();
        }

        private void RecordFrameInfo()
        {
            // Frames are skipped while the game is paused; scaled time stands still then, so a pause
            // leaves neither a gap in the timeline nor repeated frames.
            if (!_isRecording || Time.timeScale <= 0)
            {
                return;
            }

            // A disabled role ends the recording even if the end status never arrives.
            if (!_targetRole.enabled)
            {
                EndRecord();
                return;
            }

            _recordInfo.FrameInfos.Add(new RoleRunFrameInfo(Time.time - _recordStartTime, _targetRoleTrans));
        }

        private void RecordStatusInfo(RoleStatus status)
        {
            if (!_isRecording)
            {
                return;
            }

            switch (status)
            {
                case RoleStatus.Landing:
                    // JumpRole sets both animator integers before switching to Landing, so they
                    // hold this jump's results.
                    _recordInfo.FailType = (FailType)_targetRole.RoleAnimator.GetInteger("failType");
                    _recordInfo.LandingStyle = _targetRole.RoleAnimator.GetInteger("landingStyle");
                    break;
            }

            _recordInfo.StatusInfos.Add(new RoleRunStatusInfo(Time.time - _recordStartTime, status));
        }

        private void RecordSpeedUpInfo(bool active)
        {
            if (!_isRecording)
            {
                return;
            }

            _recordInfo.SpeedUpInfos.Add(new RoleRunSpeedUpInfo(Time.time - _recordStartTime, active));
        }

        public Texture2D CoverTexture
        {
            get
            {
                return _coverTexture;
            }
        }

        /// <summary>
        /// Example: on a 1920×1080 screen with a 444×310 cover, the factors are 0.231 and 0.287, so
        /// the scale is 0.287. The rect is about 1546.8×1080 at x ≈ 186.6, which scales down to
        /// exactly 444×310.
        /// </summary>
        private void InitCoverSettings()
        {
            if (_coverSettingsInited)
            {
                return;
            }

            _coverCaptureRect = new Rect(0, 0, Screen.width, Screen.height);
            var factorW = _coverSize.x / _coverCaptureRect.width;
            var factorH = _coverSize.y / _coverCaptureRect.height;
            _coverScaleFactor = Mathf.Max(factorW, factorH);
            _coverCaptureRect.width = _coverSize.x / _coverScaleFactor;
            _coverCaptureRect.height = _coverSize.y / _coverScaleFactor;
            _coverCaptureRect.x = (Screen.width - _coverCaptureRect.width) / 2;
            _coverCaptureRect.y = (Screen.height - _coverCaptureRect.height) / 2;

            _coverSettingsInited = true;
        }

        /// <summary>
        /// Destroys the previous cover and cancels any pending capture before scheduling a new one.
        /// </summary>
        private void StartCoverCapture()
        {
            CleanCoverTexture(true);
            InterruptCoverCapture();
            var time = Random.Range(_coverCaptureTimeRange.From, _coverCaptureTimeRange.To);
            _coverCaptureEnumerator = WaitForCoverCapture(time);
            StartCoroutine(_coverCaptureEnumerator);
        }

        private IEnumerator WaitForCoverCapture(float time)
        {
            if (time > 0)
            {
                yield return new WaitForSeconds(time);
            }

            // Waiting for the end of the frame lets the capture see the fully rendered frame.
            yield return new WaitForEndOfFrame();

            CaptureCoverTexture();
        }

        private void EndCoverCapture()
        {
            InterruptCoverCapture();

            // If the run ended before the delayed capture, a cover is taken right away; this
            // coroutine is not tracked.
            if (_coverTexture == null)
            {
                StartCoroutine(WaitForCoverCapture(0));
            }
        }

        private void InterruptCoverCapture()
        {
            if (_coverCaptureEnumerator == null)
            {
                return;
            }
            StopCoroutine(_coverCaptureEnumerator);
            _coverCaptureEnumerator = null;
        }

        private void CaptureCoverTexture()
        {
            CleanCoverTexture(true);
            _coverTexture = TallenorShot.CaptureScreen(_coverCaptureRect, _coverCamera, _coverScaleFactor, TextureFormat.RGB24);
        }

        /// <summary>
        /// With destroy false, only the reference is dropped, so a caller that took the texture
        /// keeps it alive.
        /// </summary>
        public void CleanCoverTexture(bool destroy)
        {
            if (_coverTexture == null)
            {
                return;
            }

            if (destroy)
            {
                GameObject.Destroy(_coverTexture);
            }

            _coverTexture = null;
        }
    }
}
