/*
 * Loads landing sound clips into four preassigned audio sources: one success and one fail source
 * for the role, and the same pair for the sled. It then plays the pair that matches a landing
 * outcome. The preload methods must run before PlayLandAudios, which plays whatever clip each
 * source currently holds.
 */
using ZenmeNia;
using UnityEngine;

namespace Game.Jump
{
    public class JumpPreloadAudio : MonoBehaviour
    {
        [SerializeField]
        private AudioSource _landSuccessRoleAudio;
        [SerializeField]
        private AudioSource _landFailRoleAudio;
        [SerializeField]
        private AudioSource _landSuccessSledAudio;
        [SerializeField]
        private AudioSource _landFailSledAudio;

        /// <summary>
        /// Paths are relative to a Sounds folder under Resources; when a clip is missing, the
        /// source keeps its previous clip.
        /// </summary>
        private void LoadAudio(AudioSource audioSource, string audioName)
        {
            const string folderName = "Sounds/";

            var audioClip = Resources.Load<AudioClip>(folderName + audioName);
            if (audioClip == null) return;

            audioSource.clip = audioClip;
        }

        public void PreloadRoleAudios()
        {
            LoadAudio(_landSuccessRoleAudio, "sound_effect/contest_08_applauded");
            LoadAudio(_landFailRoleAudio, "sound_effect/player@arena_barrier01-01");
        }
        public void PreloadSledAudios(int landingStyle)
        {
            string successAudio = string.Empty, failAudio = string.Empty;

            // Style 0 selects the 01 clips and style 1 the 02 clips; any other value, negative
            // ones included, falls through to the 03 clips.
            switch (landingStyle)
            {
                case 0:
                    successAudio = "sound_effect/player@sking_competition_success01";
                    failAudio = "sound_effect/player@sking_competition_fail01";
                    break;
                case 1:
                    successAudio = "sound_effect/player@sking_competition_success02";
                    failAudio = "sound_effect/player@sking_competition_fail02";
                    break;
                default:
                    successAudio = "sound_effect/player@sking_competition_success03";
                    failAudio = "sound_effect/player@sking_competition_fail03";
                    break;
            }

            LoadAudio(_landSuccessSledAudio, successAudio);
            LoadAudio(_landFailSledAudio, failAudio);
        }

        public void PlayLandAudios(bool success)
        {
            // Role and sled sounds for the same outcome are started together.
            if (success)
            {
                TallenorAudio.PlayTargetSound(_landSuccessRoleAudio.gameObject, false);
                TallenorAudio.PlayTargetSound(_landSuccessSledAudio.gameObject, false);
            }
            else
            {
                TallenorAudio.PlayTargetSound(_landFailRoleAudio.gameObject, false);
                TallenorAudio.PlayTargetSound(_landFailSledAudio.gameObject, false);
            }
        }
    }
}
