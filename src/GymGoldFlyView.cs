/*
 * Spawns coins loaded from Resources that fly to the score bar. Each coin tweens for 0.4 seconds.
 * At 0.3 seconds it plays a sound, reports its value through goldFlyToScoreBarFinishSignal and is
 * destroyed. Taps on the double-button prompt and the generate-stars signal both lead to
 * GenerateStar. Listeners are added on register and removed on unregister.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;
using Game;
using TabTale;

public class GymGoldFlyView : GameView {

	public GameObject ParentGameObject;

	public GameObject flyToTarget;

	private string starPerfabName = "GymGold";
	
	[Inject]
	public DanceData danceData{
		get;
		set;
	}
	
	[Inject]    
	public SoundManager soundManager{
		get;
		set;
	}

	[Inject]    
	public GoldFlyToScoreBarFinishSignal goldFlyToScoreBarFinishSignal{
		get;
		set;
	}

	[Inject]
	public GenerateStarSingal generateStarSingal{
		get;
		set;
	}

	protected override void OnRegister(){
		base.OnRegister();
		generateStarSingal.AddListener(GenerateStars);
		danceData.danceClickButtonSignal.AddListener(GenerateStar);
	}

	protected override void OnUnRegister(){
		generateStarSingal.RemoveListener(GenerateStars);
		danceData.danceClickButtonSignal.RemoveListener(GenerateStar);
		base.OnUnRegister();
	}

	/// <summary>
	/// A finished task: count coins fly from the middle of the UI, and together they carry its score.
	/// </summary>
	void GenerateStars(int count, int score){
		for (int i = 0; i < count; i++) {
			// Splits the score as evenly as possible, giving the remainder to the first coins. For
			// example, count 3 and score 10 give 4, 3, 3. A count of 0 runs no iterations.
			GenerateStar(score / count + (i < score % count ? 1 : 0), ParentGameObject.transform.position);
		}
	}

	public void GenerateStar(int value , Vector3 pos){

		// A zero or negative value spawns no coin but still reports the value, so listeners hear
		// about every tap.
		if(value <= 0){
			goldFlyToScoreBarFinishSignal.Dispatch(value);
			return;
		}

		GameObject starObj = Instantiate(Resources.Load(starPerfabName, typeof(GameObject))) as GameObject;
		starObj.transform.SetParent(ParentGameObject.transform);
		starObj.transform.position = pos;
		starObj.transform.localScale = Vector3.one;
		starObj.transform.SetAsLastSibling();
		LeanTween.move(starObj,flyToTarget.transform.position,0.4f);
		TallenorAudio.PlaySound(TallenorAudioID.Button_Click_06,false);
		StartCoroutine (DestoryStar (starObj,value));
	}

	IEnumerator DestoryStar(GameObject star,int value){
		yield return new WaitForSeconds (0.3f);
		TallenorAudio.PlaySound(TallenorAudioID.Button_Click_07,false);
		goldFlyToScoreBarFinishSignal.Dispatch(value);
		Destroy (star.gameObject);
	}

}
