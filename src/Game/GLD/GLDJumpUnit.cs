using System.Collections.Generic;
using Game.Jump;
using Newtonsoft.Json;
using UnityEngine;
using ZenmeNia;

namespace Game.GLD
{
    /// <summary>
    /// The ski jump's part of the game-logic data. A contest is one jump on each hill of the
    /// config; the results of the current contest are kept here until it is committed or reset.
    /// The tutorial flags and the number of contests held are saved in the player's record.
    /// </summary>
    public class GLDJumpUnit
    {
        private const string ConfigPath = "GLD/GLDJumpConfig";
        private const string IntroKey = "GLD_JumpIntro_";
        private const string ContestTimesKey = "GLD_JumpContestTimes";

        private GLDJumpConfigData m_ConfigData;
        private readonly Dictionary<HillType, GLDJumpResultData> m_Results = new Dictionary<HillType, GLDJumpResultData>();
        private bool m_IsFinalResultFinish;

        private GameRecordStateModel Record { get { return TallenorRoot.GetInstance<GameRecordStateModel>(); } }

        public GLDJumpConfigData ConfigData
        {
            get
            {
                if (m_ConfigData == null)
                {
                    TextAsset asset = Resources.Load<TextAsset>(ConfigPath);
                    m_ConfigData = asset != null ? JsonConvert.DeserializeObject<GLDJumpConfigData>(asset.text) : new GLDJumpConfigData();
                }
                return m_ConfigData;
            }
        }

        // Tutorial

        /// <summary>
        /// A step is finished when its own flag or the AllInPlay flag is set.
        /// </summary>
        public bool IsIntroFinished(IntroId introId)
        {
            return Record.GetBool(IntroKey + introId) || Record.GetBool(IntroKey + IntroId.AllInPlay);
        }

        public void SetIntroFinishFlag(IntroId introId)
        {
            Record.SetData(IntroKey + introId, true);
        }

        // Results

        /// <summary>
        /// Scores the result against its hill and keeps it as that hill's result. A valid jump goes
        /// from the hill's minimum to maximum distance by its quality, and scores its quality times
        /// the hill's maximum score. A fall keeps its distance but scores nothing; a missed
        /// take-off has neither.
        /// </summary>
        public void AddResultData(GLDJumpResultData resultData)
        {
            GLDJumpHillConfigData hill = ConfigData.GetHillConfigData(resultData.HillType);
            float quality = resultData.Quality;
            resultData.TotalDistance = 0;
            resultData.TotalScore = 0;
            if (hill != null && resultData.ResultType != JumpResultType.TakeOffFail)
            {
                resultData.TotalDistance = Mathf.Lerp(hill.MinDistance, hill.MaxDistance, quality);
                if (resultData.ResultType == JumpResultType.Valid)
                {
                    resultData.TotalScore = hill.MaxScore * quality;
                }
            }
            m_Results[resultData.HillType] = resultData;
        }

        public GLDJumpResultData GetResultData(HillType hillType)
        {
            return m_Results.GetValue(hillType);
        }

        public void CleanResultData(HillType hillType)
        {
            m_Results.Remove(hillType);
        }

        public void ResetAllResultDatas()
        {
            m_Results.Clear();
            m_IsFinalResultFinish = false;
        }

        /// <summary>
        /// Every hill of the config has a result.
        /// </summary>
        public bool HasFinalResult
        {
            get
            {
                foreach (GLDJumpHillConfigData hill in ConfigData.Hills)
                {
                    if (!m_Results.ContainsKey(hill.HillType))
                    {
                        return false;
                    }
                }
                return ConfigData.Hills.Count > 0;
            }
        }

        public float FinalScore
        {
            get
            {
                float score = 0;
                foreach (GLDJumpResultData result in m_Results.Values)
                {
                    score += result.TotalScore;
                }
                return score;
            }
        }

        /// <summary>
        /// The player took the final result: the contest is over.
        /// </summary>
        public bool IsFinalResultFinish { get { return m_IsFinalResultFinish; } }

        /// <summary>
        /// Ends the contest with its results. One that scored (a total above 0) was held
        /// successfully: one more such contest, which brings the fans of the nth.
        /// </summary>
        public void CommitFinalResult()
        {
            if (m_IsFinalResultFinish || !HasFinalResult)
            {
                return;
            }
            m_IsFinalResultFinish = true;
            if (FinalScore <= 0)
            {
                return;
            }
            int times = Record.GetInt(ContestTimesKey) + 1;
            Record.SetData(ContestTimesKey, times);
            TallenorRoot.GetInstance<GameGlobalData>().SetContestScore(times);
        }

        // Recordings

        private readonly List<RoleRunRecordInfo> m_RunRecordInfos = new List<RoleRunRecordInfo>();
        private readonly List<Texture2D> m_RunCovers = new List<Texture2D>();

        public void AddRunRecordInfo(RoleRunRecordInfo recordInfo, Texture2D cover)
        {
            if (recordInfo == null)
            {
                return;
            }
            m_RunRecordInfos.Add(recordInfo);
            m_RunCovers.Add(cover);
        }
    }
}
