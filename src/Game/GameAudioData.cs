/*
 * Registers every sound effect and background music ID with its resource path through the base
 * class's AddAudioData. It then builds a table that lists candidate background tracks for each
 * scene. GetSceneBgMusicID looks a scene up in that table and picks one track at random. If the
 * lookup yields null, it uses the None entry. The table is created only at the end of
 * InitAudioDatas, so scene music can be asked for only after the audio data has been initialised.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// 游戏中的声音数据，全局声音调用
    /// </summary>
    public class GameAudioData : TallenorAudioBaseData
    {
        public override void InitAudioDatas()
        {
            AddAudioData(TallenorAudioID.Button_Click_01, "sound_effect/button_click_01");
            AddAudioData(TallenorAudioID.Button_Click_02, "sound_effect/button_click_02");
            AddAudioData(TallenorAudioID.Button_Click_03, "sound_effect/button_click_03");
            AddAudioData(TallenorAudioID.Button_Click_04, "sound_effect/button_click_04");
            AddAudioData(TallenorAudioID.Button_Click_05, "sound_effect/button_click_05");
            AddAudioData(TallenorAudioID.Button_Click_06, "sound_effect/button_click_06");
            AddAudioData(TallenorAudioID.Button_Click_07, "sound_effect/button_click_07");

            AddAudioData(TallenorAudioID.Button_Click_12, "sound_effect/button_click_12");
            AddAudioData(TallenorAudioID.Button_Click_15, "sound_effect/button_click_15");
            AddAudioData(TallenorAudioID.Button_Click_16, "sound_effect/button_click_16");
            AddAudioData(TallenorAudioID.Button_Click_17, "sound_effect/button_click_17");
            AddAudioData(TallenorAudioID.Button_Click_18, "sound_effect/button_click_18");
            AddAudioData(TallenorAudioID.Button_Click_19, "sound_effect/button_click_19");
            AddAudioData(TallenorAudioID.Button_Click_20, "sound_effect/button_click_20");

            AddAudioData(TallenorAudioID.Nail_01, "sound_effect/nail_01");
            AddAudioData(TallenorAudioID.Nail_02, "sound_effect/nail_02");

            AddAudioData(TallenorAudioID.bgm_activites_music, "bgm/ski_girl_activities");
            AddAudioData(TallenorAudioID.bgm_cover_map_music, "bgm/ski_girl_map");
            AddAudioData(TallenorAudioID.bgm_party_music, "bgm/ski_girl_party");
            AddAudioData(TallenorAudioID.bgm_skirunning_music01, "bgm/ski_girl_ski");
            AddAudioData(TallenorAudioID.bgm_skiJump, "bgm/ski_girl_competition");

            // Runs last, so m_SceneBgMusics stays null until the rest of InitAudioDatas has
            // completed.
            InitSceneBgMusics();
        }

        /// <summary>
        /// Each scene maps to an array of candidate tracks. Every entry currently holds one ID, so
        /// the random pick always returns that ID. CoverPage and Map share the same track.
        /// </summary>
        private Dictionary<TallenorSceneID, TallenorAudioID[]> m_SceneBgMusics;
        void InitSceneBgMusics()
        {
            m_SceneBgMusics = new Dictionary<TallenorSceneID, TallenorAudioID[]>
            {
                {TallenorSceneID.None, new TallenorAudioID[]{ TallenorAudioID.bgm_activites_music}},
                {TallenorSceneID.CoverPage,new TallenorAudioID[]{TallenorAudioID.bgm_cover_map_music }},
                {TallenorSceneID.Map, new TallenorAudioID[]{ TallenorAudioID.bgm_cover_map_music } },
                {TallenorSceneID.Party, new TallenorAudioID[]{ TallenorAudioID.bgm_party_music } },
                {TallenorSceneID.FreeStyleSkiing, new TallenorAudioID[]{ TallenorAudioID.bgm_skirunning_music01} },
                {TallenorSceneID.Jump, new TallenorAudioID[]{ TallenorAudioID.bgm_skiJump} }
            };
        }

        public TallenorAudioID GetSceneBgMusicID(TallenorSceneID sceneId)
        {
            // If the lookup for sceneId yields null, the None entry's activities track is used
            // instead.
            var audioIDs = m_SceneBgMusics.GetValue(sceneId) ?? m_SceneBgMusics.GetValue(TallenorSceneID.None);
            // Picks one element from the candidate array. With a one-element array, the result is
            // that element.
            return TallenorData.GetRandomItem(audioIDs);
        }
    }
}
