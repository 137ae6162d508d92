/*
 * Base class for game scenes. It builds the main roles when the character is set up, reacts to
 * scene-complete, location-closed and popup-closed signals, shows an animated next button and
 * picks the next scene. Most of the rest logs Flurry analytics: scene-duration timers named by
 * lock state, entry events, and App_Closed events. Flurry_SendSceneEntryFromState, called from
 * PlayStart, sorts the entry into a source and a progress type and stores them in static
 * GameGlobalData fields. App_Closed later reuses those fields. EnterNextScene sets
 * m_SpecialSceneEntryFrom, and the next scene reads and clears it.
 */
using System;
using ZenmeNia;
using TabTale;
using System.Collections;
using System.Collections.Generic;
using TabTale.Publishing;
using UnityEngine;

namespace Game {
	public class GameGenericSceneBase : TallenorGenericSceneBase {
		[Inject]
		public TallenorPopupClosedSignal popupCloseSignal { get; set; }

		[Inject]
		public TallenorRoleControl roleControl{ get; set; }
		 
		[Inject]
		public LocationClosedSignal locationClosedSignal{get; set;}

		[Inject]
		public GameGlobalData gameGlobalData { get; set; }
	
		[Inject]
		public GameRecordStateModel recordStateModel{ get; set; }

		[Inject]
		public ShapingRoleData shapingRoleData{get;set;}

        [Inject]
        public FinishedStarCompleteSignal finishedStarCompleteSignal { get; set; }
	
		/// <summary>
		/// May be left null, in which case SetNextButtonStatus does nothing.
		/// </summary>
		public GameObject nextButton;
		public ProgressData progressData;
		/// <summary>
		/// Used by EnterNextScene once the first-time flow is finished and the FreeStyleSkiing
		/// branch is not taken.
		/// </summary>
		public TallenorSceneID nextSceneId = TallenorSceneID.Map;
		
		/// <summary>
		/// m_Roles holds one entity per GlobalData.MainRoleNames entry, in that order, and
		/// m_CurRole is its first entry.
		/// </summary>
		protected TallenorRoleEntity m_CurRole;
		protected TallenorRoleEntity[] m_Roles; 
		/// <summary>
		/// True while the scene counts as locked for analytics. It is set when loading finishes and
		/// cleared in OnPopupClose.
		/// </summary>
		protected bool m_SceneLock;
		
		public TallenorRoleEntity CurRole
		{
			get{return m_CurRole;}
		}

        
		
		/// <summary>
		/// Subscribes after the base class has added its own listeners.
		/// </summary>
		protected override void AddListeners()
		{
			base.AddListeners ();
			finishedStarCompleteSignal.AddListener (SceneComplete);
			locationClosedSignal.AddListener (OnLocationClosed);
			popupCloseSignal.AddListener (OnPopupClose);
		}
		
		protected override void RemoveListeners()
		{
			// Listeners are removed before the base removes its own.
			finishedStarCompleteSignal.RemoveListener (SceneComplete);
			locationClosedSignal.RemoveListener (OnLocationClosed);
			popupCloseSignal.RemoveListener (OnPopupClose);
			base.RemoveListeners ();	
		}

		/// <summary>
		/// On teardown, resets the shown-RV count and closes any open story dialogs.
		/// </summary>
		protected override void OnUnRegister ()
		{
			base.OnUnRegister ();
			GlobalData.ShowRVCount = 0;
			TallenorSignals.TallenorCloseAllStoryDialog.Dispatch();
		}
		
		/// <summary>
		/// Creates or reuses every main role with its config ID, resets its transform and hides it.
		/// The first role becomes current and is shared with roleControl. Tallenor's role data is
		/// applied next, then hat or hair, and the next button starts hidden.
		/// </summary>
		protected override void initCharacter ()
		{
			base.initCharacter ();
			
			progressData = TallenorRoot.GetInstance<ProgressData>();
			
			int count = GlobalData.MainRoleNames.Count;
			m_Roles = new TallenorRoleEntity[count];
			for(int i = 0; i < count; i++)
			{
				Pair<GameRoleID, string> pair = GlobalData.MainRoleNames[i];
				
				m_Roles[i] = roleControl.GetOrCreateMainRole(GlobalData.GetRoleConfigID(pair.First), pair.Second, true);
				ResetRoleTransform(m_Roles[i]);
				m_Roles[i].gameObject.SetActive(false);
			}
			
			// Requires MainRoleNames to be non-empty; with zero roles, indexing element 0 throws
			// IndexOutOfRangeException.
			m_CurRole = m_Roles[0];
			
			roleControl.CurRole = m_CurRole;
			// Role data for Tallenor is applied only on the first load; later scenes reuse what
			// LoadedRole records.
			if (!gameGlobalData.LoadedRole.Contains (GameRoleID.Tallenor)) {
				gameGlobalData.LoadedRole.Add (GameRoleID.Tallenor);
				shapingRoleData.SetRoleData (m_CurRole,GameRoleID.Tallenor);
			}
			// A role that has a hat or a helmet goes through SetHatRemoveHair, and any other role
			// goes through SetHairRemoveHat.
			if (shapingRoleData.IsHasHat (m_CurRole) || shapingRoleData.IsHasHelmet (m_CurRole)) {
				shapingRoleData.SetHatRemoveHair(m_CurRole);
			} 
			else {
				shapingRoleData.SetHairRemoveHat(m_CurRole);
			}
			SetNextButtonStatus(false);
		}
		
		/// <summary>
		/// Relies on initCharacter having filled m_Roles. Every role's animator controller is
		/// cleaned and the role hidden before the base cleanup.
		/// </summary>
		protected override void cleanCharacter ()
		{
			for( int i = 0; i < m_Roles.Length; i++) {
				m_Roles[i].Animation.CleanAnimatorController();
				m_Roles[i].gameObject.SetActive(false);
			}
			
			base.cleanCharacter ();
		}
		
		private void ResetRoleTransform(TallenorRoleEntity role)
		{
			TallenorLoad.SetParent(role, role.transform.parent, TallenorLoad.TransStayOption.Non);
			TallenorLoad.SetParent(role.Animation.animator, role.Animation.animator.transform.parent, TallenorLoad.TransStayOption.Non);
		}
		
		
		/// <summary>
		/// Returns early when there is no button or it is already in the requested state, so
		/// repeated calls do not replay the sound or animation. Disabling only hides the button.
		/// </summary>
		protected void SetNextButtonStatus(bool pEnable)
		{
			if(null == nextButton || nextButton.activeSelf == pEnable) {
				return;
			}
			
			nextButton.SetActive(pEnable);
			
			if(pEnable) {
				// Grows from zero to full size over one second with an elastic ease, then pulses.
				nextButton.transform.localScale = Vector3.zero;
				TallenorAudio.PlaySound(TallenorAudioID.Button_Click_16);	
				LeanTween.scale(nextButton, Vector3.one * 1.0f, 1.0f).setEase(LeanTweenType.easeOutElastic).setOnComplete(()=>{
					// Pulses between scale 1.0 and 1.1, one second each way, until stopped
					// elsewhere.
					LeanTween.scale(nextButton, Vector3.one * 1.1f, 1.0f).setLoopPingPong ();
				});
			}
		}
		
		[Inject]
		public ITallenorAudioData audioData{get;set;}
		
		 
		/// <summary>
		/// audioData must be a GameAudioData; otherwise the as-cast yields null and the next line
		/// throws NullReferenceException.
		/// </summary>
		private void PlaySceneBgMusic()
		{
			GameAudioData gameAudioData = audioData as GameAudioData;
			TallenorAudio.PlayBgMusic(gameAudioData.GetSceneBgMusicID(m_SceneID));
		}
		 
		
		[Inject]
		public TallenorGlobalRecordModel globalRecordModel{get;set;}
		
		/// <summary>
		/// The lock state must be computed first, because the after-3-stars entry is only counted
		/// for an unlocked scene.
		/// </summary>
		protected override void OnLoadingFinished ()
		{
			base.OnLoadingFinished ();
			AddSceneLock ();
			if (!m_SceneLock) {
				StarOver3EnterFlurry();
			}
		}
		

		/// <summary>
		/// m_SceneLock follows the Flurry lock check, while the popup follows IsSceneLock; the two
		/// checks are separate calls.
		/// </summary>
		protected virtual void AddSceneLock()
		{
			m_SceneLock = GlobalData.IsFlurrySceneLocked (GlobalData.CurSceneID);
			if (GlobalData.IsSceneLock (GlobalData.CurSceneID)) {
				TallenorMainController.ShowSceneLockPopup (GlobalData.GetSceneStoreID (GlobalData.CurSceneID), null);
			}
		}

		/// <summary>
		/// Only store and scene-lock popups matter here. If the scene was locked and is no longer,
		/// the locked timer ends, an unlocked one starts and a new entry event goes out. Because
		/// the entry name is built from the current state, it now ends in "_entry_unlocked".
		/// </summary>
		protected virtual void OnPopupClose(string key)
		{
			if (key == "MiniStore" || key == "MainStore" || key == "SceneLock") {
				//判断是否可解锁
				if(m_SceneLock && !GlobalData.IsFlurrySceneLocked (GlobalData.CurSceneID))
				{
					m_SceneLock = false;
					//先结算上一个状态，再发上一个状态的结算事件和按钮点击事件
					Flurry_EndSceneDuration (true);
					Flurry_StartSceneDuration (false);
					Flurry_SendSceneEntryState ();
					OnUnLock ();
					OnPurchased();
				}
			}
		}

		/// <summary>
		/// Empty hook for subclasses, run after OnUnLock when a scene becomes unlocked.
		/// </summary>
		protected virtual void OnPurchased()
		{
			
		}

		/// <summary>
		/// An override that skips the base call also skips the after-3-stars entry count.
		/// </summary>
		protected virtual void OnUnLock()
		{
			StarOver3EnterFlurry();
		}
		
		/// <summary>
		/// Order: music, then the duration timer for the current lock state, then the entry event,
		/// then the entry-source event.
		/// </summary>
		protected override void PlayStart ()
		{
			base.PlayStart ();
			PlaySceneBgMusic ();
			Flurry_StartSceneDuration (GlobalData.IsFlurrySceneLocked (GlobalData.CurSceneID));
			Flurry_SendSceneEntryState ();
			Flurry_SendSceneEntryFromState ();
		}
		
		protected override void PlayEnd ()
		{
			// The timer name is rebuilt from the lock state at this moment. It matches the started
			// timer only if that state has not changed without passing through OnPopupClose.
			Flurry_EndSceneDuration (GlobalData.IsFlurrySceneLocked (GlobalData.CurSceneID));
			base.PlayEnd ();
		}

		void OnApplicationQuit()
		{
			Flurry_SendAppClosed ();
		}
	
		[Inject]
		public UpdateRvStatusSignal refreshRvSignal{ get; set; }
		
		/// <summary>
		/// On resume the RV refresh is scheduled, and in both directions the state is forwarded to
		/// Pause.
		/// </summary>
		void OnApplicationPause(bool isPause)
		{
			Debug.LogError("OnApplicationPauseStatus:" + isPause);
			if(!isPause)
			{
				StartCoroutine(RVrefresh());
			}
			Pause (isPause);
		}
		/// <summary>
		/// Going to the background logs App_Closed; subclasses may override and add behaviour.
		/// </summary>
		protected virtual void Pause(bool isPause)
		{
			
			if(isPause)
			{
				Flurry_SendAppClosed ();
			}
		}
		
		/// <summary>
		/// Waits two end-of-frame points before telling listeners to refresh RV status.
		/// </summary>
		IEnumerator RVrefresh()
		{
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			Debug.LogError("test RvFresh if RV is not Finished");
			refreshRvSignal.Dispatch();
		}

		[Inject]
		public TallenorGlobalRecordModel GlobalRecordModel{ get; set; }

		protected void Flurry_StartSceneDuration(bool isLock)
		{	
			TallenorFlurry.TimeStart(Flurry_GetSceneDurationEventName(GlobalData.CurSceneID,isLock));
		}

		protected void Flurry_EndSceneDuration(bool isLock)
		{
			TallenorFlurry.TimeEnd(Flurry_GetSceneDurationEventName(GlobalData.CurSceneID,isLock));
		}

		/// <summary>
		/// Example: if GetFlurrySceneName returns "Beach" and isLock is true, the name is
		/// "Beach_duration_locked".
		/// </summary>
		private string Flurry_GetSceneDurationEventName(TallenorSceneID sceneID,bool isLock)
		{	
			string lockName = isLock ? "locked" : "unlocked";
			return string.Format("{0}_duration_{1}",GameGlobalData.GetFlurrySceneName(GlobalData.CurSceneID),lockName);
		}

		/// <summary>
		/// Sends the entry event with the total game duration and session number from the global
		/// record model.
		/// </summary>
		protected void Flurry_SendSceneEntryState()
		{	
			Dictionary<string,object> paramDic = new Dictionary<string, object> ();
			paramDic.Add ("Game_Duration", GlobalRecordModel.GameDuration);
			paramDic.Add ("Session_Number", GlobalRecordModel.SessionNumber);
			TallenorFlurry.LogEvent (Flurry_GetSceneEntryEventName (GlobalData.CurSceneID),paramDic);
		}

		private string Flurry_GetSceneEntryEventName(TallenorSceneID sceneID)
		{	
			string lockName = GlobalData.IsFlurrySceneLocked (sceneID) ? "locked" : "unlocked";
			return string.Format("{0}_entry_{1}",GameGlobalData.GetFlurrySceneName(sceneID),lockName);
		}
		
		/// <summary>
		/// Defaults to key From_Other with GetFromOtherValue. A Done click becomes "1_" or "2_"
		/// plus the scene-lock name, with "2" once the first-time flow is finished. Map and invite
		/// clicks change only the key. From_Other replaces the value with the current scene's
		/// Flurry name.
		/// </summary>
		private void Flurry_AddFromParam(Dictionary<string,object> paramDic)
		{
			string key = "From_Other";
			string value = GlobalData.GetFromOtherValue();
			switch(GameGlobalData.m_CurSceneEntryFrom) {
			case SceneEntryFrom.From_Done_Click:
				key="From_Done_Click";
				value = GameGlobalData.GetSceneNameLock(GlobalData.BackToSceneID,GlobalData.CurSceneID,GlobalData.IsFlurrySceneLocked (GlobalData.CurSceneID));
				value = string.Format("{0}_{1}",(gameGlobalData.FirstTimeFlowFinished?"2":"1"),value);
				break;
			case SceneEntryFrom.From_Map_Click:
				key="From_Map_Click";
				break;
			case SceneEntryFrom.Fron_Invite_Click:
				key = "From_Invite_Click";
				break;
			case SceneEntryFrom.From_Other:
				value = GameGlobalData.GetFlurrySceneName(gameGlobalData.CurSceneID);
				break;
			}
			// Dictionary.Add throws on a duplicate key, so each dictionary gets this call only
			// once.
			paramDic.Add (key, value);
		}
		
		/// <summary>
		/// The key is "N_Progress" for progress types 1 to 3 and "0_Progress" for any other. Its
		/// value is the funnel scene count.
		/// </summary>
		protected void Flurry_AddProgressParam(Dictionary<string,object> paramDic)
		{	
			string key = "0_Progress";
			switch(GameGlobalData.m_CurProgressType) {
			case SceneProgressType.Progress_1:
				key = "1_Progress";
				break;
			case SceneProgressType.Progress_2:
				key = "2_Progress";
				break;
			case SceneProgressType.Progress_3:
				key = "3_Progress";
				break;
			}
			paramDic.Add (key, GlobalRecordModel.FunnelSceneCount);			
		}
		
		/// <summary>
		/// Reuses the source and progress type stored by the last Flurry_SendSceneEntryFromState,
		/// so those fields must have been set.
		/// </summary>
		private void Flurry_SendAppClosed()
		{	
			Dictionary<string,object> paramDic = new Dictionary<string, object> ();
			Flurry_AddFromParam(paramDic);
			Flurry_AddProgressParam (paramDic);
			TallenorFlurry.LogEvent ("App_Closed",paramDic);
		}

		/// <summary>
		/// Sorts the entry into a source and a progress type, then logs Scene_Entry. Example: after
		/// the first-time flow, coming from Map with no BackToSceneID gives From_Map_Click and
		/// Progress_0. The event then holds "From_Map_Click" with GetFromOtherValue and
		/// "0_Progress" with the funnel count.
		/// </summary>
		private void Flurry_SendSceneEntryFromState()
		{	
			//找出来自哪儿
			if (GameGlobalData.m_SpecialSceneEntryFrom != SceneEntryFrom.None) {//有特殊状态
				// A special source set by EnterNextScene wins once, then is cleared so the next
				// entry is judged afresh.
				GameGlobalData.m_CurSceneEntryFrom = GameGlobalData.m_SpecialSceneEntryFrom;
				GameGlobalData.m_SpecialSceneEntryFrom = SceneEntryFrom.None;
			} else {
				// Returning to a scene or being on the cover page or map counts as From_Other;
				// otherwise the previous scene decides.
				if(GlobalData.BackToSceneID != TallenorSceneID.None || GlobalData.CurSceneID == TallenorSceneID.CoverPage || GlobalData.CurSceneID == TallenorSceneID.Map)
				{
					GameGlobalData.m_CurSceneEntryFrom = SceneEntryFrom.From_Other;
				}
				else {
					if(GlobalData.FrontSceneID == TallenorSceneID.Map)
					{
						GameGlobalData.m_CurSceneEntryFrom = SceneEntryFrom.From_Map_Click;
					}
					else {
						GameGlobalData.m_CurSceneEntryFrom = SceneEntryFrom.From_Done_Click;
					}
				}	
			}
			// Only Done-click entries raise the funnel count, and they do so before it is logged.
			if(GameGlobalData.m_CurSceneEntryFrom == SceneEntryFrom.From_Done_Click)
			{
				GlobalRecordModel.FunnelSceneCount++;
			}
			

			// Before the first-time flow is finished the progress type is always 1. After it, a
			// return gives 3, a map click gives 0, and anything else gives 2.
			if(!gameGlobalData.FirstTimeFlowFinished)
			{
				GameGlobalData.m_CurProgressType = SceneProgressType.Progress_1;
			}
			else {
				if(GlobalData.BackToSceneID != TallenorSceneID.None)
				{
					GameGlobalData.m_CurProgressType = SceneProgressType.Progress_3;
				}
				else {
					if(GameGlobalData.m_CurSceneEntryFrom == SceneEntryFrom.From_Map_Click)
					{
						GameGlobalData.m_CurProgressType = SceneProgressType.Progress_0;
					}
					else {
						GameGlobalData.m_CurProgressType = SceneProgressType.Progress_2;
					}
				}

			}
			
			Dictionary<string,object> paramDic = new Dictionary<string, object> ();
			Flurry_AddFromParam(paramDic);
			Flurry_AddProgressParam (paramDic);
			
			TallenorFlurry.LogEvent ("Scene_Entry",paramDic);
			
		}

		protected override void OnButtonClickWithButtonId (TallenorUINormalButton button, TallenorUIButtonID buttonID)
		{
			base.OnButtonClickWithButtonId (button, buttonID);
			// Only the common Complete button moves on to the next scene.
			if (button.ButtonID == TallenorUIButtonID.Common_Complete) {
				EnterNextScene();
			}
		}
		
		/// <summary>
		/// Shows the next button, records a star for the current scene and raises currentStar. It
		/// logs lock changes, progress, completion and a post-unlock counter.
		/// </summary>
		protected virtual void SceneComplete()
		{
			SetNextButtonStatus(true);
			progressData.AddSceneFinishStar(GlobalData.CurSceneID);
			
			// FreeStyleSkiing's lock is read before currentStar rises and again after. After the
			// first-time flow, a difference is logged as a lock or unlock event.
			bool lockStatus = gameGlobalData.IsSceneLock(TallenorSceneID.FreeStyleSkiing);
			// Capped at maxStar: with currentStar 3 and maxStar 3 it stays 3, and progress logs
			// "3_of_3".
			recordStateModel.currentStar = Mathf.Min (recordStateModel.currentStar + 1,recordStateModel.maxStar);
			if (gameGlobalData.FirstTimeFlowFinished && lockStatus != gameGlobalData.IsSceneLock(TallenorSceneID.FreeStyleSkiing)) {
				lockStatus = gameGlobalData.IsSceneLock(TallenorSceneID.FreeStyleSkiing);
				if (lockStatus) {
					TallenorFlurry.LogEvent ("Main_Scene_Lock");
				}
				else {
					TallenorFlurry.LogEvent ("Main_Scene_Unlocked");
				}
			}
			if (gameGlobalData.FirstTimeFlowFinished) {
				TallenorFlurry.LogEvent ("Main_Scene_Unlock_Progress","Progress",recordStateModel.currentStar.ToString() + "_of_" + recordStateModel.maxStar.ToString());
			}
			TallenorFlurry.LogEvent ("Scene_Complete_" + GameGlobalData.GetFlurrySceneName(gameGlobalData.CurSceneID));
			if (GlobalData.FirstTimeFlowFinished && !gameGlobalData.IsSceneLock(TallenorSceneID.FreeStyleSkiing)) {
				gameGlobalData.CompleteSceneAfter3Stars++;
				TallenorFlurry.LogEvent ("Scenes_completed_after_3stars_reached","Count",gameGlobalData.CompleteSceneAfter3Stars);
			}
		}
		
		/// <summary>
		/// Map, FreeStyleSkiing, CoverPage and locked scenes are never counted. Others count only
		/// after the first-time flow, with FreeStyleSkiing unlocked.
		/// </summary>
		private void StarOver3EnterFlurry()
		{
			if (!m_SceneLock && GlobalData.CurSceneID != TallenorSceneID.Map && GlobalData.CurSceneID != TallenorSceneID.FreeStyleSkiing && GlobalData.CurSceneID != TallenorSceneID.CoverPage) {
				if (GlobalData.FirstTimeFlowFinished && !gameGlobalData.IsSceneLock(TallenorSceneID.FreeStyleSkiing)) {
					gameGlobalData.EnterSceneAfter3Stars++;
					TallenorFlurry.LogEvent ("Scenes_entered_after_3stars_reached","Count",gameGlobalData.EnterSceneAfter3Stars);
				}
			}
		}
		
		/// <summary>
		/// Marks the next entry as a Done click. Before the first-time flow is finished the target
		/// is always Map. After it, FreeStyleSkiing is chosen when SkiRunner is unbought and the
		/// scene is unlocked, and nextSceneId otherwise.
		/// </summary>
		protected virtual void EnterNextScene()
		{
			GameGlobalData.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Done_Click; 
			if(gameGlobalData.FirstTimeFlowFinished)
			{
				if(!gameGlobalData.IsPurchased(TallenorStoreID.SkiRunner) && !gameGlobalData.IsSceneLock(TallenorSceneID.FreeStyleSkiing))
				{
					TallenorMainController.EnterScene(TallenorSceneID.FreeStyleSkiing);
				}
				else {
					TallenorMainController.EnterScene(nextSceneId);
				}
			} else {
				TallenorMainController.EnterScene(TallenorSceneID.Map);
			}
		}

		private bool m_CancelClientNewFlagAutomatically;
		
		public bool CancelClientNewFlagAutomatically {
			get{ return m_CancelClientNewFlagAutomatically; }
			set{ m_CancelClientNewFlagAutomatically = value;}
		}
		#region Location
		
		private void OnLocationClosed(LocationResult result)
		{
			ResumeBGMusic();
		}
		
		/// <summary>
		/// With audio off everything is stopped; otherwise sound is unmuted and the scene's music
		/// restarts.
		/// </summary>
		protected void ResumeBGMusic()
		{
			TallenorAudio.StopBgMusic ();
			if (!TallenorAudio.IsOn) {
				TallenorAudio.StopAll();
			} else {
				TallenorAudio.MuteAll(false);
				PlaySceneBgMusic();
			}
		}
		#endregion
		
	
	}
}
