using System.Collections.Generic;
using UnityEngine;

namespace Game.Jump
{
    /// <summary>
    /// A recorded run: the role's transform each frame, its status and speed-up changes (times from
    /// the start of the recording), and how it ended.
    /// </summary>
    public class RoleRunRecordInfo
    {
        public HillType HillType;
        public List<RoleRunFrameInfo> FrameInfos = new List<RoleRunFrameInfo>();
        public List<RoleRunStatusInfo> StatusInfos = new List<RoleRunStatusInfo>();
        public List<RoleRunSpeedUpInfo> SpeedUpInfos = new List<RoleRunSpeedUpInfo>();
        public FailType FailType;
        public int LandingStyle;

        /// <summary>
        /// The time of the last frame.
        /// </summary>
        public float Duration
        {
            get { return FrameInfos.Count > 0 ? FrameInfos[FrameInfos.Count - 1].Time : 0; }
        }
    }

    public class RoleRunFrameInfo
    {
        public float Time;
        public Vector3 Position;
        public Quaternion Rotation;

        public RoleRunFrameInfo() { }

        public RoleRunFrameInfo(float time, Transform trans)
        {
            Time = time;
            Position = trans.position;
            Rotation = trans.rotation;
        }
    }

    public class RoleRunStatusInfo
    {
        public float Time;
        public RoleStatus Status;

        public RoleRunStatusInfo() { }

        public RoleRunStatusInfo(float time, RoleStatus status)
        {
            Time = time;
            Status = status;
        }
    }

    public class RoleRunSpeedUpInfo
    {
        public float Time;
        public bool Active;

        public RoleRunSpeedUpInfo() { }

        public RoleRunSpeedUpInfo(float time, bool active)
        {
            Time = time;
            Active = active;
        }
    }
}
