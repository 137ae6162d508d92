namespace ZenmeNia
{
    /// <summary>
    /// Developer switches. A released game has them all off; only a developer (or a test) turns one on.
    /// </summary>
    public class TallenorDebugSettingsData
    {
        private static TallenorDebugSettingsData instance;

        public static TallenorDebugSettingsData Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TallenorDebugSettingsData();
                }
                return instance;
            }
        }

        /// <summary>Invincible play (debug overlay on the map).</summary>
        public bool IsGodModeEnabled { get; set; }

        /// <summary>Store test mode: purchases are not really made.</summary>
        public bool IsDebugStoreMode { get; set; }

        /// <summary>Frame-rate display.</summary>
        public bool IsFPSHudEnabled { get; set; }
    }
}
