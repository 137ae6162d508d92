using System.Collections.Generic;
using Game.Jump;

namespace Game.GLD
{
    /// <summary>
    /// The ski jump's config (Resources "GLD/GLDJumpConfig"): balance angles in degrees and each
    /// hill's run and scoring values.
    /// </summary>
    public class GLDJumpConfigData
    {
        /// <summary>Landing tilted more than this fails the landing.</summary>
        public float MaxSafeAngle;
        /// <summary>Tilting more than this in flight makes the role fall.</summary>
        public float MinFallAngle;
        /// <summary>Flight within this tilt counts as balanced.</summary>
        public float MaxStrayAngle;
        public List<GLDJumpHillConfigData> Hills = new List<GLDJumpHillConfigData>();

        public GLDJumpHillConfigData GetHillConfigData(HillType hillType)
        {
            return Hills.Find(hill => hill.HillType == hillType);
        }
    }

    public class GLDJumpHillConfigData
    {
        public HillType HillType;
        public float StartVelocity;
        public float SpeedUpAcceleration;
        /// <summary>Depth along z of the take-off zone that scores.</summary>
        public float TakeOffAreaSize;
        /// <summary>The distance of the worst and the best valid jump, in metres.</summary>
        public float MinDistance;
        public float MaxDistance;
        /// <summary>The score of a perfect jump.</summary>
        public float MaxScore;
        public List<GLDJumpHillPartConfigData> Parts = new List<GLDJumpHillPartConfigData>();

        public GLDJumpHillPartConfigData GetHillPartConfigData(HillPartType partType)
        {
            return Parts.Find(part => part.PartType == partType);
        }
    }

    public class GLDJumpHillPartConfigData
    {
        public HillPartType PartType;
        public float Gravity;
        public float Friction;
    }
}
