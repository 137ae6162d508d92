/*
 * Holds the player's saved values as public fields, which the record model reads and writes as one
 * state object. Besides the named fields, four typed dictionaries keep values under free-form
 * string keys. Clone makes a shallow copy, so the copy and the original share the same
 * collections.
 */
using System;
using System.Collections.Generic;
using TabTale;

namespace Game
{
    /// <summary>
    /// The player's save record, read and written through GameRecordStateModel under the state
    /// name "GameRecordState". Fields a run has not set keep these defaults.
    /// </summary>
    public class GameRecordData : IStateData
    {
        /// <summary>
        /// String fields start as empty strings rather than null, so they can be formatted or
        /// compared without a null check.
        /// </summary>
        public string appVersion = string.Empty;
        public int totalTime;
        public int totalSessionNum;
        public int totalPurchaseNum;
        public int showTimes;
        public string firstEnterScenes = string.Empty;
        public string finishedPhotoGestureTips = string.Empty;
        public bool firstMainEndRateUsUsed;
        /// <summary>
        /// DateTime is a struct, so until it is set this holds DateTime.MinValue.
        /// </summary>
        public DateTime dailyTime;
        public bool firstMsgShowed;
        public bool firstMsgTwoNextShowed;
        public bool firstChooseCharater;
        public bool firstChooseCountry;
        public int durationTime;
        public int scene_entry_count;
        public int homeGiftOpened;
        public int homeGiftUsed;
        public int homeGiftRemoved;
        /// <summary>
        /// Created empty, so a fresh record never has null lists.
        /// </summary>
        public List<string> dressupAchievementsList = new List<string>();
        public List<string> leagueAchievementsList = new List<string>();
        public string countryName = string.Empty;
        public string countryIconName = string.Empty;
        public int characterFans;
        public int characterLastIndex;
        public int countryScore;
        public int countryLastIndex;
        public bool changeRankForDance;

        // The typed key/value stores that stand in for PlayerPrefs.
        public Dictionary<string, bool> boolKeyValueDic = new Dictionary<string, bool>();
        /// <summary>
        /// Each value type has its own store, so the same key can hold a bool and an int at once
        /// without collision.
        /// </summary>
        public Dictionary<string, int> intKeyValueDic = new Dictionary<string, int>();
        public Dictionary<string, float> floatKeyValueDic = new Dictionary<string, float>();
        public Dictionary<string, string> stringKeyValueDic = new Dictionary<string, string>();

        public int permissionRequestFlag;
        public int currentStar;
        public int maxStar;
        public int styleLevel;
        public float styleProgress;
        public int fitnessLevel;
        public float fitnessProgress;
        public int danceLevel;
        public float danceProgress;
        public int flowStep;
        public int showCompleteTimes;
        public bool isHasHat;
        public string curHairId = string.Empty;
        public int freeSkiRecord;
        public string curHatId = string.Empty;
        public string cur_EarmuffsId = string.Empty;
        public int skiIndex;
        public int skipolesIndex;
        /// <summary>
        /// These two start true, unlike the other flags, so a new record begins with skis and
        /// poles.
        /// </summary>
        public bool isHasSki = true;
        public bool isHasSkipoles = true;
        public int skiUiStatusIndex;
        public int skipolesUiStatusIndex;
        public bool makeupComplete;
        public bool dressupComplete;
        public bool equipmentComplete;
        public int playerCountry;
        public bool isHaveSelectedCountry;
        public bool isHaveSelectedCountry_2;

        public string GetStateName()
        {
            return "GameRecordState";
        }

        public string ToLogString()
        {
            // For example, flowStep 2, currentStar 3, maxStar 5 and characterFans 40 give
            // "flowStep:2 star:3/5 fans:40".
            return string.Format("flowStep:{0} star:{1}/{2} fans:{3}", flowStep, currentStar, maxStar, characterFans);
        }

        /// <summary>
        /// Value fields are copied; lists and dictionaries are shared with the clone.
        /// </summary>
        public IStateData Clone()
        {
            return (IStateData)MemberwiseClone();
        }
    }
}
