using ZenmeNia;

namespace Game.GLD
{
    /// <summary>
    /// The game-logic data: one unit per game part (the ski jump, the rank), each keeping its
    /// config and the player's results. Saved results live in the player's record.
    /// </summary>
    public class GLDControl
    {
        private GLDJumpUnit m_JumpUnit;
        private GLDRankUnit m_RankUnit;

        public GLDJumpUnit JumpUnit
        {
            get
            {
                if (m_JumpUnit == null)
                {
                    m_JumpUnit = new GLDJumpUnit();
                }
                return m_JumpUnit;
            }
        }

        public GLDRankUnit RankUnit
        {
            get
            {
                if (m_RankUnit == null)
                {
                    m_RankUnit = new GLDRankUnit();
                }
                return m_RankUnit;
            }
        }
    }

    /// <summary>
    /// The main role's scores as the rank keeps them: its best ski runner score.
    /// </summary>
    public class GLDRankUnit
    {
        private const string RunnerBestKey = "GLD_MainRoleRunnerBest";

        private GameRecordStateModel Record { get { return TallenorRoot.GetInstance<GameRecordStateModel>(); } }

        public int MainRoleRunnerBestScore { get { return Record.GetInt(RunnerBestKey); } }

        /// <summary>
        /// Keeps the score when it beats the best one.
        /// </summary>
        public void CommitMainRoleRunnerScore(int score)
        {
            if (score > MainRoleRunnerBestScore)
            {
                Record.SetData(RunnerBestKey, score);
            }
        }
    }
}
