/*
 * Replays a recorded run on a dummy role. RunStart resets the playback clock and the cursors. Each
 * Update then advances the clock, fires every recorded status and speed-up change whose time has
 * passed, and snaps the role to the latest frame. Once the clock passes the recording's duration,
 * it asks the scene control to end the replay. Without a record the role stands at the hill start
 * and never plays.
 */
using UnityEngine;

namespace Game.Jump
{
    /// <summary>
    /// Plays a recorded run back: the role is moved along the recorded frames and passes through
    /// the recorded statuses and speed-ups as dummy changes; when the recording ends, the replay
    /// ends.
    /// </summary>
    public class JumpReplayRole : JumpRoleBase
    {
        [Inject]
        public JumpSceneModule SceneModule { get; set; }

        public RoleRunRecordInfo RecordInfo { get; set; }

        /// <summary>
        /// Cursors into the three recorded lists; each only moves forward, so every entry fires at
        /// most once per run.
        /// </summary>
        private bool _isPlaying;
        private float _time;
        private int _frameIndex;
        private int _statusIndex;
        private int _speedUpIndex;

        /// <summary>
        /// Makes the base class flag this role's status and trigger signals as dummy.
        /// </summary>
        protected override bool IsDummy { get { return true; } }

        public override void InitOnHill(JumpHill hill)
        {
            base.InitOnHill(hill);

            _isPlaying = false;
            // With no recorded frames the role falls back to the hill's start point.
            if (RecordInfo != null && RecordInfo.FrameInfos.Count > 0)
            {
                transform.position = RecordInfo.FrameInfos[0].Position;
                transform.rotation = RecordInfo.FrameInfos[0].Rotation;
            }
            else
            {
                transform.position = hill.StartPoint.position;
                transform.rotation = hill.StartPoint.rotation;
            }
        }

        public override void Clean()
        {
            _isPlaying = false;
            base.Clean();
        }

        public override void RunStart()
        {
            base.RunStart();

            _time = 0;
            _frameIndex = 0;
            _statusIndex = 0;
            _speedUpIndex = 0;
            // Playing needs a record, so Update can read RecordInfo without checking it.
            _isPlaying = RecordInfo != null;
        }

        private void Update()
        {
            if (!_isPlaying)
            {
                return;
            }

            _time += Time.deltaTime;

            var statusInfos = RecordInfo.StatusInfos;
            // Several entries can fire in one Update when a long frame step passes more than one
            // recorded time; they fire in list order.
            while (_statusIndex < statusInfos.Count && statusInfos[_statusIndex].Time <= _time)
            {
                ReplayStatus(statusInfos[_statusIndex++].Status);
            }

            var speedUpInfos = RecordInfo.SpeedUpInfos;
            while (_speedUpIndex < speedUpInfos.Count && speedUpInfos[_speedUpIndex].Time <= _time)
            {
                ReplaySpeedUp(speedUpInfos[_speedUpIndex++].Active);
            }

            var frameInfos = RecordInfo.FrameInfos;
            // Frames are not blended: the role takes the last frame at or before the clock. For
            // example, frames at 0, 0.1 and 0.2 s with the clock at 0.15 s give frame 1.
            while (_frameIndex + 1 < frameInfos.Count && frameInfos[_frameIndex + 1].Time <= _time)
            {
                _frameIndex++;
            }
            if (_frameIndex < frameInfos.Count)
            {
                var frame = frameInfos[_frameIndex];
                transform.position = frame.Position;
                transform.rotation = frame.Rotation;
            }

            if (_time >= RecordInfo.Duration)
            {
                // Playback stops first, so this role cannot end the replay twice; ReplayEnd then
                // cleans every replay role under the control.
                _isPlaying = false;
                SceneModule.Control.ReplayEnd();
            }
        }

        /// <summary>
        /// The landing plays the recorded landing style or failure.
        /// </summary>
        private void ReplayStatus(RoleStatus roleStatus)
        {
            if (roleStatus == RoleStatus.Landing)
            {
                // These are set before the switch, so they are in place when the landing state is
                // played.
                RoleAnimator.SetInteger("failType", (int)RecordInfo.FailType);
                RoleAnimator.SetInteger("landingStyle", RecordInfo.LandingStyle);
            }
            SwitchStatus(roleStatus);
        }

        private void ReplaySpeedUp(bool active)
        {
            RoleAnimator.SetBool("speedUp", active);
            if (Sled == null)
            {
                return;
            }
            if (active)
            {
                Sled.ShowRunningEffect();
            }
            else
            {
                Sled.HideRunningEffect();
            }
        }
    }
}
