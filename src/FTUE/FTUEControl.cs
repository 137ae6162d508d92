using System;
using Game;
using ZenmeNia;

namespace FTUE
{
    /// <summary>
    /// The first-time flow's marks, kept in the player's record so they outlast the session: each
    /// scene's first-time story, the rank story, the first finished jump and the girl chosen.
    /// The story texts are not in the project, so a due story is marked as told and the flow goes
    /// on at once.
    /// </summary>
    public class FTUEControl
    {
        private const string StoryKey = "FTUE_Story_";
        private const string RankStoryKey = "FTUE_RankStory";
        private const string FinishJumpKey = "FTUE_FinishJump";

        private GameRecordStateModel Record { get { return TallenorRoot.GetInstance<GameRecordStateModel>(); } }
        private GameGlobalData GlobalData { get { return TallenorRoot.GetInstance<GameGlobalData>(); } }

        /// <summary>
        /// True while the first-time flow runs and the current scene's story has not been told.
        /// </summary>
        public bool NeedShowDialog
        {
            get
            {
                return !GlobalData.FirstTimeFlowFinished && !GlobalData.isSkipStory && !Record.GetBool(StoryKey + GlobalData.CurSceneID);
            }
        }

        /// <summary>
        /// Tells the current scene's story when it is due (pOnShow runs as it starts), then runs
        /// pOnFinished.
        /// </summary>
        public void ProcessCheckStory(Action pOnShow, Action pOnFinished)
        {
            if (NeedShowDialog)
            {
                Record.SetData(StoryKey + GlobalData.CurSceneID, true);
                if (pOnShow != null)
                {
                    pOnShow();
                }
            }
            if (pOnFinished != null)
            {
                pOnFinished();
            }
        }

        public bool HaveShowRankStory
        {
            get { return Record.GetBool(RankStoryKey); }
            set { Record.SetData(RankStoryKey, value); }
        }

        /// <summary>
        /// True once, after the first run (flow step 1 on), when the rank story has not been told;
        /// the caller tells it, so it is marked as told.
        /// </summary>
        public bool CanShowRankStory()
        {
            if (HaveShowRankStory || Record.FlowStep < 1)
            {
                return false;
            }
            Record.SetData(RankStoryKey, true);
            return true;
        }

        public bool haveShowFinishJump
        {
            get { return Record.GetBool(FinishJumpKey); }
            set { Record.SetData(FinishJumpKey, value); }
        }

        public bool HaveSelectRole { get { return TallenorRoot.GetInstance<GameRoleStateModel>().HasSelectedRole; } }
    }
}
