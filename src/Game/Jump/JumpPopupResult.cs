/*
 * Result popup for one jump: when shown, it reads the current hill's result data and fills in
 * title, result art and distance, then plays a stamp animation and, for a valid result whose star
 * bar does not start full, a star bar fill before calling the caller's end action. The fill starts
 * by dispatching GoldFlyToScoreBarFinishSignal and ends when FinishedStarCompleteSignal clears
 * _shouldShowStar. The back button is swallowed, so it cannot dismiss this popup.
 */
using System;
using Game.GLD;
using TabTale;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Jump
{
	public class JumpPopupResult : JumpPopup
	{
		/// <summary>
		/// One entry per result type, chosen in UpdateContent by matching ResultType; the first
		/// match wins.
		/// </summary>
		[Serializable]
		private class ResultInfo
		{
			public JumpResultType ResultType;

			public Sprite StampSprite;

			public Vector3 DistancePos = Vector3.zero;

			public string ResultSpriteAssetPath = string.Empty;
			public Vector3 ResultPos = Vector3.zero;
		}
		
		[Header("Title")]
		[SerializeField]
		private Image _titleImage;
		[SerializeField]
		private Text _titleText;


		[Header("Content")]
		[SerializeField]
		private ResultInfo[] _resultInfos;
		[SerializeField]
		private Transform _distanceParent;
		[SerializeField]
		private Image _resultImage;
		[SerializeField]
		private Image _stampImage;

		[Inject]
		public JumpSceneModule SceneModule { get; set; }

		[Inject]
		public JumpConfigData ConfigData { get; set; }

		[Inject]
		public Game.GLD.GLDControl GLDControl { get; set; }

		[Header("Result")]
		[SerializeField]
		private Text _distanceText;

		[Header("Star Bar")]
		[SerializeField]
		private GoldScoreBarView _starBar;

		[Inject]
		public GoldFlyToScoreBarFinishSignal GoldFlyToScoreBarFinishSignal { get; set; }

		[Inject]
		public FinishedStarCompleteSignal FinishedStarCompleteSignal { get; set; }

		[SerializeField]
		private bool _fullStarOnStart = false;
		public bool FullStarOnStart
		{
			get { return _fullStarOnStart; }
			set { _fullStarOnStart = value; }
		}

		/// <summary>
		/// True while a star fill is pending; ShowStarProgress waits for it to turn false.
		/// </summary>
		private bool _shouldShowStar = false;

		[SerializeField]
		private float _stampShowDelayTime = 1f;

		[SerializeField]
		private float _stampShowTime = .5f;

		//=====================================================================

		protected override void AddListeners()
		{
			base.AddListeners();

			FinishedStarCompleteSignal.AddListener(OnStarComplete);
		}

		protected override void RemoveListeners()
		{
			FinishedStarCompleteSignal.RemoveListener(OnStarComplete);

			base.RemoveListeners();
		}

		//=====================================================================

		private void Init()
		{
			var resultData = GLDControl.JumpUnit.GetResultData(SceneModule.Control.CurrHill.HillType);
			// Without result data nothing is updated, and no star fill runs because
			// _shouldShowStar stays false.
			if (resultData == null)
			{
				return;
			}

			UpdateTitle(resultData.HillType);
			UpdateContent(resultData.ResultType);
			UpdateResult(resultData);
			InitStarBar(resultData.ResultType == JumpResultType.Valid);

			// The total score is rounded up before it is passed on, e.g. 87.2 becomes 88.
			GameCenterData.Instance.SetTopJumpAhievements(Mathf.CeilToInt(resultData.TotalScore));
		}

		public override void Show(Action endAction = null)
		{
			// Init runs before the body animation so the content is ready when the popup appears;
			// endAction waits for the delay, the stamp and the star step.
			Init();

			base.Show(delegate
			{
				StartCoroutine(TallenorWait.WaitForTime(_stampShowDelayTime, delegate
				{
					ShowStamp(endAction);
				}));
			});
		}

		public override void Close(Action endAction = null)
		{
			// Stopping the stamp tween keeps its completion from starting the star step after the
			// popup closes.
			LeanTween.cancel(_stampImage.gameObject);

			base.Close(endAction);
		}

		public override bool HandleBackButtonPress()
		{
			// Back button presses count as handled without closing the popup.
			return true;
		}

		//===================================

		private void UpdateTitle(HillType hillType)
		{
			var hillInfo = ConfigData.GetHillTitleInfo(hillType);

			if (hillInfo == null)
			{
				return;
			}

			_titleImage.sprite = Resources.Load<Sprite>(hillInfo.IconAssetPath);
			_titleText.text = hillInfo.Text;
		}

		private void UpdateContent(JumpResultType resultType)
		{
			ResultInfo resultInfo = null;
			foreach (var info in _resultInfos)
			{
				if (info.ResultType == resultType)
				{
					resultInfo = info;
					break;
				}
			}

			// With no matching entry, the layout and stamp keep their previous state.
			if (resultInfo == null)
			{
				return;
			}

			_distanceParent.localPosition = resultInfo.DistancePos;
			_resultImage.sprite = Resources.Load<Sprite>(GameLocalization.Get(resultInfo.ResultSpriteAssetPath));
			_resultImage.transform.localPosition = resultInfo.ResultPos;

			_stampImage.sprite = resultInfo.StampSprite;
			_stampImage.gameObject.SetActive(false);
		}

		private void UpdateResult(GLDJumpResultData resultData)
		{
			// N0 rounds to a whole number with group separators, e.g. 1234.6 becomes 1,235m in an
			// English culture.
			_distanceText.text = string.Format("{0:N0}m", resultData.TotalDistance);
		}

		private void ShowStamp(Action endAction)
		{
			TallenorAudio.PlaySound("sound_effect/1", false);

			_stampImage.gameObject.SetActive(true);
			// The stamp starts ten times larger and shrinks to normal size with ease-in; the star
			// step begins when it lands.
			_stampImage.transform.localScale = new Vector3(10f, 10f, 1f);
			LeanTween.scale(_stampImage.gameObject, Vector3.one, _stampShowTime).setEase(LeanTweenType.easeInQuad).setOnComplete(delegate { ShowStarProgress(endAction); });
		}

		//=====================================================================

		private void InitStarBar(bool show)
		{
			// The fill runs only for a valid result that does not start full. A full start sets
			// progress to 1, an empty one to 0, and invalid results hide the bar.
			_shouldShowStar = show && !_fullStarOnStart;

			_starBar.gameObject.SetActive(show);

			_starBar.StartProgress = _fullStarOnStart ? 1 : 0;
		}

		private void OnStarComplete()
		{
			_shouldShowStar = false;
		}

		private void ShowStarProgress(Action endAction)
		{
			// With no pending fill, endAction runs at once.
			if (!_shouldShowStar)
			{
				if (endAction != null)
				{
					endAction();
				}
				return;
			}

			StartCoroutine(TallenorWait.WaitForTime(.2f, delegate
			{
				// Dispatching 100 after 0.2 s starts the bar fill; endAction runs once
				// OnStarComplete clears the flag.
				GoldFlyToScoreBarFinishSignal.Dispatch(100);
				TallenorAudio.PlaySound("sound_effect/button_click_07", false);
			}));
			StartCoroutine(TallenorWait.WaitForFunc(() => {return _shouldShowStar;}, endAction));
		}
	}
}
