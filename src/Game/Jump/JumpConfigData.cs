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

        public HillTitleInfo GetHillTitleInfo(HillType hillType)
        {
            return HillTitleInfos.Find(i => i.HillType == hillType);
        }
    }
}
