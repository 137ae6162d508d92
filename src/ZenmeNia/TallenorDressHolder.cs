using System.Collections.Generic;

namespace ZenmeNia
{
    /// <summary>
    /// The dress catalogue, by scene. The role config files that listed it are not in the project;
    /// the "common" scene holds the ski equipment, numbered as the equipment prefabs are
    /// ("skis/skis_000", "skipoles/ski_poles_000" ...), ten of each as the shop's one-digit names allow.
    /// </summary>
    public class TallenorDressHolder
    {
        public const int EquipmentCount = 10;
        private static TallenorDressHolder s_Default;
        private readonly Dictionary<string, TallenorDressSceneHolder> m_Scenes = new Dictionary<string, TallenorDressSceneHolder>();

        public static TallenorDressHolder Default
        {
            get
            {
                if (s_Default == null)
                {
                    s_Default = new TallenorDressHolder();
                    TallenorDressSceneHolder common = s_Default.GetSceneHolder("common");
                    for (int i = 0; i < EquipmentCount; i++)
                    {
                        common.AddItem(string.Format("skis_{0:D3}", i));
                        common.AddItem(string.Format("ski_poles_{0:D3}", i));
                    }
                }
                return s_Default;
            }
        }

        /// <summary>
        /// An unknown scene gets an empty holder.
        /// </summary>
        public TallenorDressSceneHolder GetSceneHolder(string sceneName)
        {
            if (!m_Scenes.ContainsKey(sceneName))
            {
                m_Scenes.Add(sceneName, new TallenorDressSceneHolder());
            }
            return m_Scenes[sceneName];
        }
    }
}
