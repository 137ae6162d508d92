/*
 * Central game enumerations: audio clip IDs, UI languages, character bones and renderers, scenes,
 * store products, UI buttons, makeup view distance, how a scene was entered, and scene progress
 * steps. Many members have explicit numbers grouped by range. Button clicks use the 1000s and
 * background music the 3000s, so each family keeps its own band.
 */
namespace Game
{
    public enum TallenorAudioID
    {
        None = 0,
        Button_Click_01 = 1001,
        Button_Click_02 = 1002,
        Button_Click_03 = 1003,
        Button_Click_04 = 1004,
        Button_Click_05 = 1005,
        Button_Click_06 = 1006,
        Button_Click_07 = 1007,
        /// <summary>
        /// Click IDs skip 1008 to 1011 and 1013 to 1014; the number is the ID, not the member's
        /// position.
        /// </summary>
        Button_Click_12 = 1012,
        Button_Click_15 = 1015,
        Button_Click_16 = 1016,
        Button_Click_17 = 1017,
        Button_Click_18 = 1018,
        Button_Click_19 = 1019,
        Button_Click_20 = 1020,
        bgm_activites_music = 3001,
        bgm_cover_map_music = 3002,
        bgm_party_music = 3003,
        bgm_skirunning_music01 = 3004,
        bgm_skirunning_music02 = 3005,
        bgm_skiJump = 3006,
        /// <summary>
        /// Nail and machinery sounds use 100 to 200, below the click range, even though they are
        /// listed after it; source order does not change the values.
        /// </summary>
        Nail_01 = 100,
        Nail_02 = 101,
        machinery = 200,
    }

    /// <summary>
    /// This has the same members and order as ZenmeNia.Fake.TallenorLanguage, so the values match;
    /// Portuguese is 10 in both.
    /// </summary>
    public enum TallenorLanguage
    {
        English,
        ChineseSimplified,
        Japanese,
        Korean,
        ChineseTraditional,
        Russia,
        French,
        Italien,
        German,
        Spanish,
        Portuguese,
    }

    public enum TallenorRoleBoneID
    {
        None,
        Root,
        Head,
        Body,
        FootLeft,
        FootRight,
    }

    public enum TallenorRoleRendererID
    {
        None,
        Head,
        Body,
        Eyelash,
        EyeBall,
        EyeBrow,
        EyeLine,
        Hand,
        Leg,
        Arm,
        body_neck,
    }

    public enum TallenorSceneID
    {
        None = 0,
        CoverPage = 1,
        Map = 2,
        Restaurant = 3,
        MakeUp = 4,
        Jump = 5,
        Spa = 6,
        HairSalon = 7,
        Clinic = 8,
        Party = 9,
        CoverShoot = 10,
        DressUp = 11,
        FreeStyleSkiing = 12,
        SkiEquipment = 13,
        Shaping = 14,
        JumpVideo = 15,
        /// <summary>
        /// The two test scenes sit at 98 and 99, apart from the playable scenes numbered 1 to 15.
        /// </summary>
        Competition_Test = 98,
        FreeStyle_Test = 99,
    }

    public enum TallenorStoreID
    {
        /// <summary>
        /// None is -1 so FullVersion can be 0. Values 3 and 5 are skipped, and CoverShoot is 4
        /// here.
        /// </summary>
        None = -1,
        FullVersion = 0,
        AllItems = 1,
        NoAds = 2,
        CoverShoot = 4,
        Doctor = 6,
        Party = 7,
        SkiRunner = 8,
    }

    public enum TallenorUIButtonID
    {
        None = 0,
        Common_Back = 1,
        Common_Ok = 2,
        Common_Complete = 3,
        Common_Next = 4,
        /// <summary>
        /// Button IDs are grouped by hundreds: common buttons below 100, popup close at 100, jump
        /// buttons in the 200s, freestyle at 300 and popup save at 400.
        /// </summary>
        Popup_Close = 100,
        Jump_UIMask = 200,
        Jump_NextPlay = 201,
        Jump_Pause = 202,
        Jump_Restart = 203,
        Jump_ReadyGo = 204,
        Jump_Pause_Home = 205,
        Jump_Pause_Resume = 206,
        Jump_Info = 207,
        Jump_Info_Close = 208,
        Video_Play = 221,
        Video_Delete = 222,
        FreeStyle_Play = 300,
        Popup_Save = 400,
    }

    public enum MakeupEffectState
    {
        Far,
        Near,
    }

    public enum SceneEntryFrom
    {
        From_Done_Click,
        From_Map_Click,
        From_Phone_Click,
        From_Thought_Bubble_Click,
        Fron_Invite_Click,
        From_Other,
        /// <summary>
        /// None is declared last, so its value is 6 and the zero default is From_Done_Click.
        /// </summary>
        None,
    }

    public enum SceneProgressType
    {
        /// <summary>
        /// Progress steps have values 0 to 3, matching their suffixes.
        /// </summary>
        Progress_0,
        Progress_1,
        Progress_2,
        Progress_3,
    }
}
