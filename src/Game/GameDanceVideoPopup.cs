/*
 * Drives a voting popup over a fifteen-second video bar. Init hides the play and replay buttons
 * and starts a tween from 0 to 15 that updates the time text and both fill bars, then marks
 * playback finished and shows the tip. A vote button stores 1 to 3 and allows closing. Once a vote
 * exists and playback has finished, any button click closes the popup after one second. AddVote
 * lights as many vote markers as the vote number.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game 
{
	public class GameDanceVideoPopup : TallenorGenericPopupBase 
	{
		[SerializeField]
		private GameObject[] m_Vote;
		[SerializeField]
		private GameObject m_PlayBtn;
		[SerializeField]
		private GameObject m_ReplayBtn;
		[SerializeField]
		private Text m_VideoName;
		[SerializeField]
		private Text m_VideoTime;
		[SerializeField]
		private Image m_VideoBar;
		[SerializeField]
		private Image m_VideoBar_01;
		[SerializeField]
		private GameObject m_Tip;
		[SerializeField]
		private RawImage m_RowImage;

		/// <summary>
		/// Set by any vote. It stays true, so a later button click after playback ends also closes
		/// the popup.
		/// </summary>
		private bool m_CanClosePop;

		private bool m_PlayFinish;

		private int m_VoteNum;

		[Inject]    
		public GameGlobalData gameGlobalData{
			get;
			set;
		} 

		protected override void Init ()
		{
			base.Init ();
			m_PlayBtn.SetActive (false);
			m_ReplayBtn.SetActive (false);
			ShowVideoBar ();

			// Logs the analytics event only while the first-time flow is unfinished.
			if (!gameGlobalData.FirstTimeFlowFinished) {
				ZenmeNia.TallenorFlurry.LogEvent ("FirstTimeFlow_15_Show_Voting_Started");		
			}

		}

		private void ShowVideoBar(){
			m_PlayFinish = false;
			LeanTween.value (gameObject, 0f, 15f, 15f)
				.setOnUpdate((float percent)=> {
					// The tween value is whole seconds after truncation: for example, 7.6 shows
					// "00:07".
					m_VideoTime.text = string.Format("00:{0:D2}",(int)percent);
					// The second bar runs 0.1 ahead: at 7.5 seconds it is 0.6 against 0.5.
					// fillAmount clamps at 1 near the end.
					m_VideoBar_01.fillAmount = percent/15f+0.1f;
					m_VideoBar.fillAmount = percent/15f;
				}
				).setOnComplete(()=>{
					m_PlayFinish = true;
					m_Tip.SetActive(true);
				});
		}

		protected override void Clean ()
		{
			if (m_RowImage != null) {
				// Drops the texture reference before base cleanup.
				m_RowImage.texture = null;
			}
			base.Clean ();
		}

		[Inject]
		public GameGlobalData GlobalData {get;set;}

		private void OnRecordVideoFinish()
		{
			m_ReplayBtn.SetActive(true);
			if (m_CanClosePop) {
				m_Tip.SetActive(false);
				CloseBtnClick();
			}
		}

		protected override void OnShowFinished ()
		{
			base.OnShowFinished ();


		}

		protected override void OnButtonClickWithButtonName(string buttonName)
		{
			base.OnButtonClickWithButtonName (buttonName);
			switch(buttonName)
			{		
			case "DanceVote01":
				m_VoteNum = 1;
				m_Tip.SetActive(false);
				m_CanClosePop = true;
				break;
			case "DanceVote02":
				m_VoteNum = 2;
				m_Tip.SetActive(false);
				m_CanClosePop = true;
				break;
			case "DanceVote03":
				m_VoteNum = 3;
				m_Tip.SetActive(false);
				m_CanClosePop = true;
				break;
			case "VideoPlay":
				break;
			case "VideoRePlay":
				m_ReplayBtn.SetActive(false);
				break;
			}

			// Closing needs both conditions. A vote made during playback does not close the popup
			// until another click comes after the bar completes.
			if (m_CanClosePop && m_PlayFinish) {
				m_Tip.SetActive(false);
				StartCoroutine(DelayClose());
			}

			// Runs on every button click, so non-vote buttons redraw the current vote count.
			AddVote ();
		}
		protected override void ClosePopup() 
		{

			base.ClosePopup();
		}
	
		private void AddVote(){
			for(int i=0;i<m_Vote.Length;++i)
			{
				// For example, vote 2 with three markers shows the first two and hides the third.
				if(i < m_VoteNum)
				{
					m_Vote[i].SetActive(true);
				}else{
					m_Vote[i].SetActive(false);
				}
			}

		}

		private IEnumerator DelayClose(){
			// Input is disabled for the closing second so no other button can act, then it is
			// re-enabled after closing.
			TallenorMainController.Instance.TouchEnable = false;
			yield return new WaitForSeconds (1f);
			CloseBtnClick();
			TallenorMainController.Instance.TouchEnable = true;
		}
		
	}
}
