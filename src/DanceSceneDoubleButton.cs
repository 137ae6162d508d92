/*
 * Shows a two-target tap prompt joined by a flash line and reports one score per target.
 * setButtonPosition places both targets, stretches and turns the flash between them, and can lock
 * the prompt. A tap goes from Button1Down or Button2Down to onButtonPress, which rates it by the
 * scale of the target's background and starts showClickEffects. showClickEffects marks the target
 * done one second later and destroys the prompt once both are done. When onButtonShowEnd runs, it
 * sends zero for each untapped target, shows a miss and destroys the prompt.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TabTale;
public class DanceSceneDoubleButton : GameView {
	private bool isClicked = false;
	/// <summary>
	/// Set only by setButtonPosition. While false, both tap handlers return at once and
	/// onButtonShowEnd sends two zero scores.
	/// </summary>
	private bool mIsCanClick=false;
	/// <summary>
	/// Score of the latest tap: 50, 45, 40 or 0. onButtonShowEnd also sets it to 0 for missed
	/// targets.
	/// </summary>
	private int mOnceScore=0;
	/// <summary>
	/// The rating popups below are indexed 0 for the first target and 1 for the second.
	/// </summary>
	public GameObject[] mScorePerfect;
	public GameObject[] mScoreGood;
	public GameObject[] mScoreCool;
	public GameObject[] mScoreMiss;
	/// <summary>
	/// Particles under a tapped target that showClickEffects skips when it plays the others.
	/// </summary>
	public ParticleSystem[] mTralling;
	public ParticleSystem[] mBoom;
	private Vector3 mScoreWorldPos;
	/// <summary>
	/// Tap targets wired in Init. Clearing their CanvasGroup blocksRaycasts stops further taps on
	/// them.
	/// </summary>
	public GameObject mButton1Obj;
	public GameObject mButton2Obj;
	public Sprite mNotCanClickSpr;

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

	[SerializeField]
	private GameObject mDanceButton1;
	[SerializeField]
	private GameObject mDanceButton2;
	/// <summary>
	/// Root of the most recently tapped target. A second tap overwrites it while the first tap's
	/// showClickEffects is still waiting.
	/// </summary>
	private GameObject mCurClickButton;
	[SerializeField]
	private GameObject mFlash;
	/// <summary>
	/// Divisor for the flash's x scale. For example, targets 958 units apart give a scale of 2.
	/// </summary>
	private float mFlashWidth = 479;
	/// <summary>
	/// The tapped target's "Image - Button - BG" child; its x scale sets the tap's score.
	/// </summary>
	private GameObject mBtnScoreObj;

	/// <summary>
	/// isButtonNClicked marks a tap in progress; when that button's one-second effect ends it is
	/// cleared and buttonNClicked is set.
	/// </summary>
	private bool isButton1Clicked = false;
	private bool isButton2Clicked = false;
	private bool button1Clicked = false;
	private bool button2Clicked = false;
	/// <summary>
	/// Set by onButtonShowEnd when both targets were tapped; after that, both tap handlers ignore
	/// input.
	/// </summary>
	private bool mDanceEffectOver;

	private Animation CircleAnim;

	protected override void Start ()
	{
		base.Start ();

		Init ();
	}

	protected override void OnRegister() 
	{
		base.OnRegister();
	}
	
	protected override void OnUnRegister() 
	{
		base.OnUnRegister();
	}

	public void SetAnimSpeed(float speed){
		// Sets the playback speed of the "Dance_DoubleButtonEffect" clip on this object's
		// Animation.
		CircleAnim = gameObject.GetComponent<Animation>();
		CircleAnim["Dance_DoubleButtonEffect"].speed = speed;
	}

	public void Init(){
		// Start calls this, so taps are handled from the first frame.
		Game.EventTriggerListener.Get(mButton1Obj).onDown = Button1Down;
		Game.EventTriggerListener.Get(mButton2Obj).onDown = Button2Down;
	}

	public void setButtonPosition(TallenorDanceTwoButtonClickData pButtonData, bool canClick){

		// Only x and y come from the data; each target keeps its own z.
		Vector3 newLocationPos = new Vector3(pButtonData.Button1PosX, pButtonData.Button1PosY, mDanceButton1.transform.localPosition.z);
		mDanceButton1.transform.localPosition =  newLocationPos;
		Vector3 newLocationPos2 = new Vector3(pButtonData.Button2PosX,pButtonData.Button2PosY, mDanceButton2.transform.localPosition.z); 
		mDanceButton2.transform.localPosition = newLocationPos2;
		
		//set flash
		Vector2 button1pos = new Vector2(mDanceButton1.transform.localPosition.x, mDanceButton1.transform.localPosition.y);
		Vector2 button2pos = new Vector2(mDanceButton2.transform.localPosition.x, mDanceButton2.transform.localPosition.y);
		// Straight-line distance between the targets. For example, (0,0) and (300,400) give 500,
		// so the x scale is 500/479 ≈ 1.04.
		float lineLength = Mathf.Sqrt(Mathf.Abs(button1pos.x - button2pos.x) * Mathf.Abs(button1pos.x - button2pos.x) + Mathf.Abs(button1pos.y - button2pos.y) * Mathf.Abs(button1pos.y - button2pos.y));
		float lineAngle;
		// Equal x values would divide by zero, so a vertical line gets 90 degrees directly.
		if ((button2pos.x - button1pos.x) == 0) {
			lineAngle = 90;
		} else {
			// Converts Atan's radians to degrees. For example, (0,0) to (100,100) gives 45.
			lineAngle =  57.29578f * Mathf.Atan((button2pos.y - button1pos.y) / (button2pos.x - button1pos.x));
		}
		mFlash.transform.localPosition = new Vector3((button1pos.x+button2pos.x)/2 , (button1pos.y+button2pos.y)/2, mFlash.transform.localPosition.z);
		// Rotate adds to the current rotation rather than replacing it, so each call turns the
		// flash further by lineAngle.
		mFlash.transform.Rotate( new Vector3(0, 0, lineAngle));
		mFlash.transform.localScale = new Vector3(lineLength/mFlashWidth , mFlash.transform.localScale.y, mFlash.transform.localScale.z);

		mIsCanClick = canClick;
		// A locked prompt blocks raycasts on both targets and shows the disabled sprite on each.
		if(!mIsCanClick){
			mButton1Obj.GetComponent<CanvasGroup>().blocksRaycasts = false;
			mButton1Obj.GetComponent<Image>().sprite = mNotCanClickSpr;
			mButton2Obj.GetComponent<CanvasGroup>().blocksRaycasts = false;
			mButton2Obj.GetComponent<Image>().sprite = mNotCanClickSpr;
			
		}
	}

	void onButtonShowEnd(){
		// A locked prompt reports a zero for each target and is removed at once, without a miss
		// effect.
		if(!mIsCanClick){
			mOnceScore = 0;
			danceData.danceSendScoreSignal.Dispatch(mOnceScore);
			danceData.danceSendScoreSignal.Dispatch(mOnceScore);
			Destroy(gameObject);
		}else{
			// A button whose effect has ended counts as tapped too.
			bool tapped1 = isButton1Clicked || button1Clicked;
			bool tapped2 = isButton2Clicked || button2Clicked;
			// Neither target tapped: both are marked in progress so late taps are ignored, then
			// two zeros are sent and every Image under the prompt is hidden.
			if(!tapped1 && !tapped2){
				isButton1Clicked = true;isButton2Clicked = true;
				mOnceScore = 0;
				danceData.danceSendScoreSignal.Dispatch(mOnceScore);
				danceData.danceSendScoreSignal.Dispatch(mOnceScore);
				mButton1Obj.GetComponent<CanvasGroup>().blocksRaycasts = false;
				mButton2Obj.GetComponent<CanvasGroup>().blocksRaycasts = false;
				
				Image[] tSprites = transform.GetComponentsInChildren<Image>();
				foreach(Image tSprite in tSprites){
					tSprite.enabled = false;
				}
				mFlash.SetActive(false);
				// The miss signal is dispatched once for each mScoreMiss entry.
				foreach(GameObject pGameObj in mScoreMiss){
					pGameObj.SetActive(true);
					pGameObj.GetComponent<Animation>().Play("Dance_UI_Cool_Effect");
					danceData.danceMissSignal.Dispatch();
				}
				
				StartCoroutine(showMissEffect());
				
			}else if(tapped1 && !tapped2){
				isButton2Clicked = true;
				mOnceScore = 0;
				danceData.danceSendScoreSignal.Dispatch(mOnceScore);
				mButton2Obj.GetComponent<CanvasGroup>().blocksRaycasts = false;
				
				Image[] tSprites = mDanceButton2.transform.GetComponentsInChildren<Image>();
				foreach(Image tSprite in tSprites){
					tSprite.enabled = false;
				}
				mFlash.SetActive(false);
				mScoreMiss[1].SetActive(true);
				mScoreMiss[1].GetComponent<Animation>().Play("Dance_UI_Cool_Effect");
				danceData.danceMissSignal.Dispatch();

				StartCoroutine(showMissEffect());
				
			}else if(!tapped1 && tapped2){
				isButton1Clicked = true;
				mOnceScore = 0;
				danceData.danceSendScoreSignal.Dispatch(mOnceScore);
				mButton1Obj.GetComponent<CanvasGroup>().blocksRaycasts = false;
				
				Image[] tSprites = mDanceButton1.transform.GetComponentsInChildren<Image>();
				foreach(Image tSprite in tSprites){
					tSprite.enabled = false;
				}
				mFlash.SetActive(false);
				mScoreMiss[0].SetActive(true);
				mScoreMiss[0].GetComponent<Animation>().Play("Dance_UI_Cool_Effect");
				danceData.danceMissSignal.Dispatch();

				StartCoroutine(showMissEffect());
			}else{
				mDanceEffectOver = true;
			}
		}
	}

	IEnumerator showMissEffect(){
		// Lets the miss animation play for one second before the prompt is destroyed.
		yield return new WaitForSeconds(1f);
		Destroy(gameObject);
	}

	private void Button1Down(GameObject pObj){
		// The guards ignore a locked prompt, a target already done or in progress, and any tap
		// after both were scored.
		if(!mIsCanClick){
			return;
		}

		if (button1Clicked) {
			return;	 
		}
		if (isButton1Clicked) {
			return;	 
		}
		if(mDanceEffectOver){
			return;
		}

		mButton1Obj.GetComponent<CanvasGroup>().blocksRaycasts = false;

		isButton1Clicked = true;
		mCurClickButton = mDanceButton1;

		mBtnScoreObj = mDanceButton1.transform.FindChild("Image - Button - BG").gameObject;
		// The tap's world position goes with the score in danceClickButtonSignal.
		onButtonPress(pObj.transform.position);
	}
	
	private void Button2Down(GameObject pObj){
		if(!mIsCanClick){
			return;
		}

		if (button2Clicked) {
			return;	 
		}
		if (isButton2Clicked) {
			return;	 
		}
		if(mDanceEffectOver){
			return;
		}
		
		mButton2Obj.GetComponent<CanvasGroup>().blocksRaycasts = false;
		
		isButton2Clicked = true;
		mCurClickButton = mDanceButton2;
	
		mBtnScoreObj = mDanceButton2.transform.FindChild("Image - Button - BG").gameObject;
		onButtonPress(pObj.transform.position);
	}
	
	private void onButtonPress(Vector3 pos){
		// Rates the tap by the background's x scale, with the best band in the middle. For
		// example, 1.2 gives 40, 0.8 gives 45, 0.5 gives 50, 0.25 gives 45, 0.1 gives 40 and a
		// negative scale gives 0.
		if(mBtnScoreObj.transform.localScale.x >= 1f){
			mOnceScore = 40;
		}else if(mBtnScoreObj.transform.localScale.x >= 0.7f){
			mOnceScore = 45;
		}else if(mBtnScoreObj.transform.localScale.x >= 0.3f){
			mOnceScore = 50;
		}else if(mBtnScoreObj.transform.localScale.x >= 0.2f){
			mOnceScore = 45;
		}else if(mBtnScoreObj.transform.localScale.x >= 0f){
			mOnceScore = 40;
		}else{
			mOnceScore = 0;
		}

		StartCoroutine(showClickEffects(mOnceScore));
		// GymGoldFlyView.GenerateStar listens to this signal and spawns a coin worth the score.
		danceData.danceClickButtonSignal.Dispatch(mOnceScore,pos);

	}


	IEnumerator showClickEffects(int pScore){

		// Hides the tapped target's images and the flash before its rating popup plays.
		Image[] tSprites = mCurClickButton.transform.GetComponentsInChildren<Image>();
		foreach(Image tSprite in tSprites){
			tSprite.enabled = false;
		}
		mFlash.SetActive(false);
		

		
		// Reads mOnceScore before the first yield, so the value is still that of this tap. Only 50
		// also sends the perfect signal.
		if(mOnceScore == 50){
			
			if(mCurClickButton == mDanceButton1){
				mScorePerfect[0].SetActive(true);
				mScorePerfect[0].GetComponent<Animation>().Play("Dance_UI_Cool_Effect");
				danceData.danceClickPerfectSignal.Dispatch();

			}else{
				mScorePerfect[1].SetActive(true);
				mScorePerfect[1].GetComponent<Animation>().Play("Dance_UI_Cool_Effect");
				danceData.danceClickPerfectSignal.Dispatch();
			}
		}else if(mOnceScore == 45){
			if(mCurClickButton == mDanceButton1){
				mScoreCool[0].SetActive(true);
				mScoreCool[0].GetComponent<Animation>().Play("Dance_UI_Cool_Effect");
			}else{
				mScoreCool[1].SetActive(true);
				mScoreCool[1].GetComponent<Animation>().Play("Dance_UI_Cool_Effect");
			}
		}else if(mOnceScore == 40){
			if(mCurClickButton == mDanceButton1){
				mScoreGood[0].SetActive(true);
				mScoreGood[0].GetComponent<Animation>().Play("Dance_UI_Cool_Effect");
			}else{
				mScoreGood[1].SetActive(true);
				mScoreGood[1].GetComponent<Animation>().Play("Dance_UI_Cool_Effect");
			}			
		}else {
			if(mCurClickButton == mDanceButton1){
				mScoreMiss[0].SetActive(true);
				mScoreMiss[0].GetComponent<Animation>().Play("Dance_UI_Cool_Effect");
			}else{
				mScoreMiss[1].SetActive(true);
				mScoreMiss[1].GetComponent<Animation>().Play("Dance_UI_Cool_Effect");
			}
		}
		
		// Plays the tapped target's particles, except those listed in mTralling and mBoom.
		ParticleSystem[] tParticles = mCurClickButton.transform.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem tParticle in tParticles){
			if(tParticle != mTralling[0] && tParticle != mBoom[0]
			   && tParticle != mTralling[1] && tParticle != mBoom[1]){
				tParticle.Play();
			}
		}
		
		// Sends the score at the end of this frame through showTrailingBoom.
		StartCoroutine(showTrailingBoom(pScore));
		
		yield return new WaitForSeconds(1f);
		// mCurClickButton may now belong to a later tap. With both taps in progress, this
		// coroutine therefore marks the other target done. For example, target 1 is tapped at 0 s
		// and target 2 at 0.5 s. At 1 s this coroutine sees target 2 as current and marks target 1
		// done. At 1.5 s target 2's coroutine marks target 2 done.
		if(isButton1Clicked && isButton2Clicked){
			if(mCurClickButton == mDanceButton1){
				isButton2Clicked = false;
				button2Clicked = true;
			}else{
				isButton1Clicked = false;
				button1Clicked = true;
			}
		}else if(mCurClickButton == mDanceButton1){
			isButton1Clicked = false;
			button1Clicked = true;
		}else{
			isButton2Clicked = false;
			button2Clicked = true;
		}
		
		
		// The prompt is destroyed only when both targets have finished their one-second effect.
		if(button1Clicked && button2Clicked){
			Destroy(gameObject);
		}
	}


	IEnumerator showTrailingBoom(int pScore){
		// Sends this tap's score through danceSendScoreSignal once, at the end of the tap's frame.
		// Both branches send the same value.
		yield return new WaitForEndOfFrame();
		if(mCurClickButton == mDanceButton1){
			danceData.danceSendScoreSignal.Dispatch(pScore);
		}else{
			danceData.danceSendScoreSignal.Dispatch(pScore);
		}
	}
}
