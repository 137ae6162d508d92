using System.Collections;
using TabTale;
using UnityEngine;
using ZenmeNia;

/// <summary>
/// The party's dance: from the start signal, a double-tap prompt (DanceSceneDoubleButton) on each
/// beat while prompts may be made. Its rings shrink through the prompt's show (from too early to too
/// late) and the show's end is the prompt's onButtonShowEnd. The prompts' scores are summed; when the
/// song is over, the chosen boy likes the player more, by a win at half the best score or more,
/// less his drop after a dance.
/// </summary>
public class DanceGameControl : GameView
{
	public int beatCount = 10;
	public float beatTime = 2.5f;
	/// <summary>The prompt's one-second show animation plays at this speed.</summary>
	public float showSpeed = 0.5f;

	[Inject]
	public DanceData danceData { get; set; }

	[Inject]
	public ContactHeartSingal contactHeartSingal { get; set; }

	public int Score { get; private set; }

	protected override void AddListeners()
	{
		base.AddListeners();
		danceData.danceStartGameSignal.AddListener(OnDanceStart);
		danceData.danceSendScoreSignal.AddListener(OnScore);
	}

	protected override void RemoveListeners()
	{
		danceData.danceStartGameSignal.RemoveListener(OnDanceStart);
		danceData.danceSendScoreSignal.RemoveListener(OnScore);
		base.RemoveListeners();
	}

	private void OnDanceStart()
	{
		StartCoroutine(Dance());
	}

	private void OnScore(int pScore)
	{
		Score += pScore;
	}

	private IEnumerator Dance()
	{
		Score = 0;
		// The start signal goes out just before prompts are allowed.
		yield return null;
		for (int i = 0; i < beatCount && danceData.isCanCreateGymBtn; i++) {
			StartCoroutine(ShowPrompt());
			yield return new WaitForSeconds(beatTime);
		}
		danceData.isCanCreateGymBtn = false;
		// Two targets a beat, 50 at best each: a win is half of that or more.
		GameContactData.Instance.UpdateFavorPoints(Score >= beatCount * 50 ? FavorPointsActivityType.DanceWin : FavorPointsActivityType.DanceLose);
		GameContactData.Instance.HeartAutoReduceAfterDance();
		contactHeartSingal.Dispatch(GameContactData.Instance.curRoleData);
	}

	private IEnumerator ShowPrompt()
	{
		DanceSceneDoubleButton tPrompt = TallenorLoad.Instantiate<DanceSceneDoubleButton>("DanceSceneDoubleButton", transform);
		TallenorDanceTwoButtonClickData tBeat = new TallenorDanceTwoButtonClickData {
			Button1PosX = Random.Range(-400f, -100f), Button1PosY = Random.Range(-200f, 200f),
			Button2PosX = Random.Range(100f, 400f), Button2PosY = Random.Range(-200f, 200f)
		};
		tPrompt.setButtonPosition(tBeat, true);
		tPrompt.SetAnimSpeed(showSpeed);
		Animation tShow = tPrompt.GetComponent<Animation>();
		tShow.Play("Dance_DoubleButtonEffect");
		float tTime = tShow["Dance_DoubleButtonEffect"].length / showSpeed;
		foreach (Transform tRing in tPrompt.GetComponentsInChildren<Transform>()) {
			if (tRing.name == "Image - Button - BG") {
				tRing.localScale = Vector3.one * 1.2f;
				LeanTween.scale(tRing.gameObject, Vector3.one * -0.2f, tTime);
			}
		}
		yield return new WaitForSeconds(tTime);
		if (tPrompt != null) {
			tPrompt.gameObject.SendMessage("onButtonShowEnd");
		}
	}
}
