using Game.Jump;

namespace Game.GLD
{
    /// <summary>
    /// One hill's result: the three factors the control measures and, once the jump unit has
    /// scored it, the score and distance.
    /// </summary>
    public class GLDJumpResultData
    {
        public HillType HillType;
        /// <summary>0..100, 100 for a take-off at the centre of the zone.</summary>
        public float ReleaseTimingFactor;
        /// <summary>0..100, the balanced share of the flight.</summary>
        public float BalanceTimeFactor;
        /// <summary>0..90, 90 for a level landing.</summary>
        public float BalanceAngle;
        public JumpResultType ResultType;
        public float TotalScore;
        public float TotalDistance;

        /// <summary>
        /// The mean of the three factors as 0..1: factors 88, 75 and 60° give (0.88 + 0.75 +
        /// 0.667) / 3 = 0.766.
        /// </summary>
        public float Quality
        {
            get
            {
                float quality = (ReleaseTimingFactor / 100f + BalanceTimeFactor / 100f + BalanceAngle / 90f) / 3f;
                return quality < 0 ? 0 : quality > 1 ? 1 : quality;
            }
        }
    }
}
