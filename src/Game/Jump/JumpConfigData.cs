using System.Collections.Generic;
using Game.Common;
using Newtonsoft.Json;
using UnityEngine;

namespace Game.Jump
{
    /// <summary>
    /// The jump scene's presentation config (Resources "jump/JumpConfig"): the interaction UI of
    /// each role status, each hill's title card, and the camera effects.
    /// </summary>
    public class JumpConfigData
    {
        private const string ConfigPath = "jump/JumpConfig";

        public class RoleStatusUIInfo
        {
            public RoleStatus RoleStatus;
            public string AssetPath;
        }

        public class HillTitleInfo
        {
            public HillType HillType;
            public string IconAssetPath;
            public string Text;
        }

        public List<RoleStatusUIInfo> RoleStatusUIInfos = new List<RoleStatusUIInfo>();
        public List<HillTitleInfo> HillTitleInfos = new List<HillTitleInfo>();
        public EffectInfo WindEffectInfo = new EffectInfo();
        public EffectInfo SpeedUpEffectInfo = new EffectInfo();
        public EffectInfo SpeedFullEffectInfo = new EffectInfo();
        /// <summary>The prompts' texts by prompt name (a screen text, finger or bubble prompt).</summary>
        public Dictionary<string, string> PromptTexts = new Dictionary<string, string>();

        public JumpConfigData()
        {
            TextAsset asset = Resources.Load<TextAsset>(ConfigPath);
            if (asset != null)
            {
                JsonConvert.PopulateObject(asset.text, this, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
            }
        }

        /// <summary>
        /// Null for a status with no UI.
        /// </summary>
        public string GetRoleStatusUIAssetPath(RoleStatus roleStatus)
        {
            var info = RoleStatusUIInfos.Find(i => i.RoleStatus == roleStatus);
            return info != null ? info.AssetPath : null;
        }

        /// <summary>
        /// A prompt without a text shows nothing.
        /// </summary>
        public string GetPromptText(string promptName)
        {
            string text;
            return PromptTexts.TryGetValue(promptName, out text) ? text : string.Empty;
        }

        public HillTitleInfo GetHillTitleInfo(HillType hillType)
        {
            return HillTitleInfos.Find(i => i.HillType == hillType);
        }
    }
}
