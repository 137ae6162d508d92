namespace Game.Jump
{
    /// <summary>
    /// One jump as the role measures it: take-off timing (-100..100), the balance angle, the
    /// failure, and the flight (z positions and times).
    /// </summary>
    public class JumpSingleInfo
    {
        public int TakingOffFactor;
        public float BalanceAngle;
        public FailType FailType;
        public float FlyingPos;
        public float FlyingStartPos;
        public float FlyingTime;
        public float BalanceTime;

        /// <summary>
        /// The balanced share of the flight in percent: 1.5 s balanced of 2 s gives 75.
        /// </summary>
        public float BalanceFactor
        {
            get { return FlyingTime > 0 ? BalanceTime * 100f / FlyingTime : 0; }
        }
    }
}
