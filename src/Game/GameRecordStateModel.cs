/*
 * Persists player progress and flags by wrapping the GameRecordData held in _data by the
 * StateModel base. Nearly every property reads one field of _data, and its setter writes that
 * field and calls Save at once. So each assignment causes one save, even when the value is
 * unchanged. Visited scenes and finished gesture tips are kept as ';'-joined strings. A
 * PlayerPrefs-like store keeps bool, int, float and string values in four separate dictionaries.
 * Objects handed out by reference, such as the achievement lists, are not saved when they are
 * changed in place.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZenmeNia;
using P31RestKit;
using TABTALE_CP;
using TabTale;

namespace Game
{
    public class GameRecordStateModel : StateModel<GameRecordData>
    {
        public GameRecordStateModel()
        {
        }

        public bool AppIsNewInstalled
        {
            get
            {
                // Hard-coded to false; the stored data is never consulted.
                return false;
            }
            
        }

        public string AppVersion
        {
            get {
                // Read-only here; nothing in this class writes appVersion.
                return _data.appVersion;
            }
        }

        public int totalTime
        {
            get
            {
                // The counters that follow have no bounds and no increment helpers. Callers
                // compute the new value and assign it, which saves it.
                return _data.totalTime;
            }
            set
            {
                _data.totalTime = value;
                Save();
            }
        }

        public int totalSessionNum
        {
            get
            {
                return _data.totalSessionNum;
            }
            set
            {
                _data.totalSessionNum = value;
                Save();
            }
        }

        public int totalPurchaseNum
        {
            get
            {
                return _data.totalPurchaseNum;
            }
            set
            {
                _data.totalPurchaseNum = value;
                Save();
            }
        }

        public int showTimes
        {
            get
            {
                return _data.showTimes;
            }
            set
            {
                _data.showTimes = value;
                Save ();
            }
        }


        /// <summary>
        /// True while the scene has not been recorded. The check looks for the whole ";Name;" entry
        /// in the ';'-joined string held in firstEnterScenes.
        /// </summary>
        public bool firstEnterScene(Enum pSceneId)
        {
            // Appending ';' lets the last entry match the ";Name;" pattern too, and
            // SetFirstEnteredScene gives each entry it adds a leading ';'. For example,
            // ";Home;Shop" becomes ";Home;Shop;", which contains ";Shop;", so Shop is not a first
            // visit. Only the member name is compared, so members with the same name in different
            // enum types share one entry.
            return !(_data.firstEnterScenes + ";").Contains(";" + pSceneId.ToString() + ";");
        }

        public void SetFirstEnteredScene(Enum pSceneId, bool pIsFirst = false)
        {
            // A false pIsFirst, the default, records the scene as entered; true removes the entry
            // so the scene counts as first again. Each branch runs only when it changes the state,
            // so a repeated call neither duplicates an entry nor saves.
            if(pIsFirst && !firstEnterScene(pSceneId))
            {
                // For example, ";Home;Shop" plus ';' is ";Home;Shop;". Replacing ";Home;" with ";"
                // gives ";Shop;", and TrimEnd leaves ";Shop". The leading ';' is kept, so later
                // lookups still match.
                _data.firstEnterScenes = (_data.firstEnterScenes + ";").Replace(";" + pSceneId.ToString() + ";", ";").TrimEnd(';');
                Save();
            }else if(!pIsFirst && firstEnterScene(pSceneId))
            {
                // The leading ';' is what lets firstEnterScene find this entry as ";Name;" once
                // the trailing ';' is added.
                _data.firstEnterScenes += (";" + pSceneId.ToString());
                Save();
            }

        }

        public string EnteredScenesString
        {
            get
            {
                // Returns the stored string unchanged, separators included.
                return _data.firstEnterScenes;
            }
        }

        public string GetFinishedPhotoGestureTips()
        {
            return _data.finishedPhotoGestureTips;
        }

        public void SetFinishedPhotoGestureTips(string pGestureTip)
        {
            // Appends without checking, so the same tip passed twice is stored twice. Readers of
            // GetFinishedPhotoGestureTips must split the string on ';' themselves.
            _data.finishedPhotoGestureTips += (";" + pGestureTip);
            Save();
        }

       public bool  firstMainEndRateUsUsed
        {
                get { return _data.firstMainEndRateUsUsed; }
                set {
                        _data.firstMainEndRateUsUsed = value;
                        Save ();
                }
        }

        public DateTime  nextDailyTime
        {
            // Stored exactly as assigned; no conversion or comparison with the current time
            // happens here.
            get { return _data.dailyTime; }
            set
            {
                _data.dailyTime = value;
                Save();
            }
        }

        public bool  firstMsgShowed
        {
            get { return _data.firstMsgShowed; }
            set
            {
                _data.firstMsgShowed = value;
                Save();
            }
        }


        public bool  firstNextTowMsgShowed
        {
            get { return _data.firstMsgTwoNextShowed; }
            set
            {
                _data.firstMsgTwoNextShowed = value;
                Save();
            }
        }

        public bool  firstChooseCharater
        {
            get {
                return _data.firstChooseCharater; }
            set
            {
                _data.firstChooseCharater = value;
                Save();
            }
        }

        public bool FirstChooseCountry
        {
            get
            {
                return _data.firstChooseCountry;
            }
            set
            {
                _data.firstChooseCountry = value;
                Save();
            }
        }

        public int DurationTime
        {
            get { return _data.durationTime; }
            set {
                _data.durationTime = value;
                Save();
            }
        }

        public int SceneEntryCount
        {
            // This count is kept apart from the visited-scene string; entering a scene updates
            // neither one here.
            get { return _data.scene_entry_count;}
            set {
                _data.scene_entry_count = value;
                Save();
            }
        }

        /// <summary>
        /// 是否打开了gift
        /// </summary>
        /// <value>The home gift opened.</value>
        public int HomeGiftOpened
        {
            // The three home gift values are independent ints; none is derived from or reset by
            // another here.
            get { return _data.homeGiftOpened; }
            set {
                _data.homeGiftOpened = value;
                Save();
            }
        }

        public int HomeGiftUsed
        {
            get { return _data.homeGiftUsed; }
            set {
                _data.homeGiftUsed = value;
                Save();
            }
        }

        public int HomeGiftRemoved
        {
            get { return _data.homeGiftRemoved; }
            set {
                _data.homeGiftRemoved = value;
                Save();
            }
        }

        public List<string> dressupAchievementsList
        {
            get
            {
                // Returns the stored list itself. Adding to it changes _data but calls no Save;
                // only assigning through the setter saves.
                return _data.dressupAchievementsList;
            }
            set
            {
                _data.dressupAchievementsList = value;
                Save();
            }
        }
        public List<string> leagueAchievementsList
        {
            get
            {
                return _data.leagueAchievementsList;
            }
            set
            {
                _data.leagueAchievementsList = value;
                Save();
            }
        }
           
        public string CountryName
        {
            // CountryName and CountryIconName are separate strings; setting one does not update
            // the other.
            get { return _data.countryName; }
            set {
                _data.countryName = value;
                Save();
            }
        }
        public string CountryIconName
        {
            get { return _data.countryIconName; }
            set {
                _data.countryIconName = value;
                Save();
            }
        }
        public int CharacterFans
        {
            get { return _data.characterFans; }
            set
            {
                _data.characterFans = value;
                Save();
            }
        }
        public int CharacterLastIndex
        {
            get { return _data.characterLastIndex; }
            set {
                _data.characterLastIndex = value;
                Save();
            }
        }
        public int CountryScore
        {
            get { return _data.countryScore; }
            set
            {
                _data.countryScore = value;
                Save();
            }
        }
        public int CountryLastIndex
        {
            get { return _data.countryLastIndex; }
            set {
                _data.countryLastIndex = value;
                Save();
            }
        }
        public bool ChangeRankForDance
        {
            get { return _data.changeRankForDance; }
            set
            {
                _data.changeRankForDance = value;
                Save();
            }
        }

        #region  PlayerPrefs

        public void SetData(string key, bool value)
        {
            // Remove then Add replaces an existing value, because Dictionary.Add throws on a
            // duplicate key. Each value type has its own dictionary, so the same key can hold a
            // bool and an int at once.
            if(_data.boolKeyValueDic.ContainsKey(key))
            {
                _data.boolKeyValueDic.Remove(key);
            }
            _data.boolKeyValueDic.Add(key, value);
            Save();
        }

        public void SetData(string key, int value)
        {
            if(_data.intKeyValueDic.ContainsKey(key))
            {
                _data.intKeyValueDic.Remove(key);
            }
            _data.intKeyValueDic.Add(key, value);
            Save();
        }

        public void SetData(string key, float value)
        {
            if(_data.floatKeyValueDic.ContainsKey(key))
            {
                _data.floatKeyValueDic.Remove(key);
            }
            _data.floatKeyValueDic.Add(key, value);
            Save();
        }

        public void SetData(string key, string value)
        {
            if(_data.stringKeyValueDic.ContainsKey(key))
            {
                _data.stringKeyValueDic.Remove(key);
            }
            _data.stringKeyValueDic.Add(key, value);
            Save();
        }

        public bool GetBool(string key)
        {
            // A missing key returns false, so an unset flag and one stored as false look the same
            // here.
            if(_data.boolKeyValueDic.ContainsKey(key))
            {
                return _data.boolKeyValueDic[key];
            }
            return false;
        }

        public int GetInt(string key)
        {
            // Missing keys give 0, just as GetFloat gives 0 and GetString gives the empty string,
            // never null.
            if(_data.intKeyValueDic.ContainsKey(key))
            {
                return _data.intKeyValueDic[key];
            }
            return 0;
        }

        public float GetFloat(string key)
        {
            if(_data.floatKeyValueDic.ContainsKey(key))
            {
                return _data.floatKeyValueDic[key];
            }
            return 0.0f;
        }

        public string GetString(string key)
        {
            if(_data.stringKeyValueDic.ContainsKey(key))
            {
                return _data.stringKeyValueDic[key];
            }
            return string.Empty;
        }

        public bool HasKey(string key)
        {
            // True if the key is in any of the four dictionaries, so it does not tell which typed
            // getter will find it.
            if(_data.stringKeyValueDic.ContainsKey(key))
            {
                return true;
            }
            if(_data.intKeyValueDic.ContainsKey(key))
            {
                return true;
            }
            if(_data.floatKeyValueDic.ContainsKey(key))
            {
                return true;
            }
            if(_data.boolKeyValueDic.ContainsKey(key))
            {
                return true;
            }
            return false;
        }

        #endregion

        public int PermissionRequestFlag
        {
            get { return _data.permissionRequestFlag; }
            set {
                _data.permissionRequestFlag = value;
                Save();
            }
        }

        public int currentStar
        {
            // currentStar and maxStar are stored independently; nothing here keeps current at or
            // below max.
            get
            {
                return _data.currentStar;
            }
            set
            {
                _data.currentStar = value;
                Save();
            }
        }

        public int maxStar
        {
            get
            {
                return _data.maxStar;
            }
            set
            {
                _data.maxStar = value;
                Save();
            }
        }

        public int styleLevel
        {
            get
            {
                return _data.styleLevel;
            }
            set
            {
                _data.styleLevel = value;
                Save();
            }
        }

        public float styleProgress
        {
            get
            {
                // The progress floats have no range check; whatever value is assigned is saved.
                return _data.styleProgress;
            }
            set
            {
                _data.styleProgress = value;
                Save();
            }
        }

        public int fitnessLevel
        {
            get
            {
                return _data.fitnessLevel;
            }
            set
            {
                _data.fitnessLevel = value;
                Save();
            }
        }

        public float fitnessProgress
        {
            get
            {
                return _data.fitnessProgress;
            }
            set
            {
                _data.fitnessProgress = value;
                Save();
            }
        }

        public int danceLevel
        {
            get
            {
                return _data.danceLevel;
            }
            set
            {
                _data.danceLevel = value;
                Save();
            }
        }

        public float danceProgress
        {
            get
            {
                return _data.danceProgress;
            }
            set
            {
                _data.danceProgress = value;
                Save();
            }
        }

        public int FlowStep
        {
            get
            {
                // A plain stored step number; this class does not check that steps advance in
                // order.
                return _data.flowStep;
            }
            set {
                _data.flowStep = value;
                Save();
            }
        }

        public int ShowCompleteTimes
        {
            get
            {
                return _data.showCompleteTimes;
            }
            set {
                _data.showCompleteTimes = value;
                Save();
            }
        }
        /// <summary>
        /// 用于判断当前角色是否戴着帽子
        /// </summary>
        /// <value>The is has hat.</value>
        public bool IsHasHat
        {
            get{
                // Stored apart from Cur_HatID; changing the hat id does not update this flag, and
                // clearing the flag does not clear the id.
                return _data.isHasHat;
            }
            set{
                _data.isHasHat = value;
                Save();
            }
        }

        public string CurHairID
        {
            get{
                return _data.curHairId;
            }
            set{
                _data.curHairId = value;
                Save();
            }
        }

        public int FreeSkiRecord
        {
            get{
                return _data.freeSkiRecord;
            }
            set{
                _data.freeSkiRecord = value;
                Save();
            }
        }

        public string Cur_HatID
        {
            get{
                return _data.curHatId;
            }
            set{
                _data.curHatId = value;
                Save();
            }
        }
        
        public string Cur_EarmuffsID
        {
            get{
                return _data.cur_EarmuffsId;
            }
            set{
                _data.cur_EarmuffsId = value;
                Save();
            }
        }
        //ski Dress Index
        public int SkiDressIndex{
            get{
                // The dress indices, the IsHasSki and IsHasSkipoles flags and the UI status
                // indices are all separate fields; setting one never adjusts the others.
                return _data.skiIndex;
            }
            set{
                _data.skiIndex = value;
                Save();
            }
        }
        //skiPoles Dress Index
        public int SkiPolesDressIndex{
            get{
                return _data.skipolesIndex;
            }
            set{
                _data.skipolesIndex = value;
                Save();
            }
        }
        public bool IsHasSki
        {
            get{
                return _data.isHasSki;
            }
            set{
                _data.isHasSki = value;
                Save();
            }
        }
        public bool IsHasSkipoles
        {
            get{
                return _data.isHasSkipoles;
            }
            set{
                _data.isHasSkipoles = value;
                Save();
            }
        }
        public int SkiUiStatusIndex{
            get{
                return _data.skiUiStatusIndex;
            }
            set{
                _data.skiUiStatusIndex = value;
                Save();
            }
        }
        public int SkiPolesUiStatusIndex{
            get{
                return _data.skipolesUiStatusIndex;
            }
            set{
                _data.skipolesUiStatusIndex = value;
                Save();
            }
        }

        /// <summary>
        /// 标记是否完成了makeup
        /// </summary>
        /// <value><c>true</c> if makeup filed changed; otherwise, <c>false</c>.</value>
        public bool MakeupComplete
        {
            get
            {
                return _data.makeupComplete;
            }
            set{
                _data.makeupComplete = value;
                Save();
            }
        }

        /// <summary>
        /// 标记是否完成了dressup
        /// </summary>
        /// <value><c>true</c> if dressup filed changed; otherwise, <c>false</c>.</value>
        public bool DressupComplete
        {
            get
            {
                return _data.dressupComplete;
            }
            set{
                _data.dressupComplete = value;
                Save();
            }
        }

        /// <summary>
        /// 标记是否完成了equipment
        /// </summary>
        /// <value><c>true</c> if equioment filed changed; otherwise, <c>false</c>.</value>
        public bool EquipmentComplete
        {
            // The makeup, dressup and equipment completion flags are independent; no property here
            // derives one from the others.
            get { return _data.equipmentComplete; }
            set {
                _data.equipmentComplete = value;
                Save();
            }
        }
        /// <summary>
        /// 用于让玩家选择出身地参数
        /// </summary>
        public int PlayerCountry
        {
            // A plain int with no range check; it is not tied to CountryLastIndex or to the
            // selection flags below.
            get { return _data.playerCountry; }
            set{
                _data.playerCountry = value;
                Save();
            }
        }

        public bool IsHaveSelectedCountry
        {
            // IsHaveSelectedCountry and IsHaveSelectedCountry_2 are two separate stored flags, and
            // neither one is set by the PlayerCountry setter.
            get { return _data.isHaveSelectedCountry; }
            set {
                _data.isHaveSelectedCountry = value;
                Save();
            }
        }

        public bool IsHaveSelectedCountry_2
        {
            get { return _data.isHaveSelectedCountry_2; }
            set {
                _data.isHaveSelectedCountry_2 = value;
                Save();
            }
        }
    }
}
