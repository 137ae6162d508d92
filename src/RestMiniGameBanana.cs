/*
 * Runs a banana mini-game driven by downward swipes, in one of two variants picked at random on
 * register. In the raw variant, four peel swipes finish the game with result 0. In the other
 * variant, four swipes cut the first part. A scripted transition then swaps in the second model
 * and moves the camera, and six further swipes on the third model finish with result 1. The
 * foodStatus field gates which swipes count, and the swipe listener is removed during each
 * transition so swipes cannot start the next phase early.
 */
using UnityEngine;
using System.Collections;
using System;
using ZenmeNia;
using TabTale;
using System.Collections.Generic;

public class RestMiniGameBanana : TabTale.GameView
{
	private bool isRawType;

	private enum FoodStatus
	{
		None,
		Peel,
		PutOnBoard,
		UseKnife
	}

	private FoodStatus foodStatus;

	[Inject]
	public SwipeGestureSignal swipeGestureSignal { get; set; }

	[Inject]
	public CloseGameSignal closeGameSignal { get; set; }

	[Inject]
	public SoundManager soundManager { get; set; }

	[Inject]
	public ControlTipsControl TipsControl{ get; set; }

	public GameObject modelParent;
	private Camera modelCamera;
	public Animation firstPartModelAnim;
	public Animation firstPeelModelAnim;
	public Animation secondPartModelAnim;
	public Animation thirdPartModelAnim;

	private bool miniGameFinished;

	protected override void OnRegister ()
	{
		base.OnRegister();
		this.modelCamera = modelParent.GetComponentInChildren<Camera>();
		this.modelCamera.transform.localPosition = new Vector3(-0, 119.0f,-103f);
		this.modelCamera.transform.localEulerAngles = new Vector3(10,0,0);
		this.modelCamera.clearFlags = CameraClearFlags.SolidColor;
		curPeelStepIndex = 0;
		// The int overload of Random.Range excludes its maximum, so this yields 0 or 1 and each
		// variant has an even chance.
		isRawType = UnityEngine.Random.Range(0, 2) == 0;

		if (isRawType) {
			firstPartModelAnim.gameObject.SetActive (false);
			firstPeelModelAnim.gameObject.SetActive (true);
			// Aliasing the peel animation into firstPartModelAnim lets every later peel step drive
			// whichever model the variant uses without further branching.
			firstPartModelAnim = firstPeelModelAnim;
		} else {
			firstPeelModelAnim.gameObject.SetActive (false);
		}

		firstPartModelAnim.gameObject.SetActive(true);
		secondPartModelAnim.gameObject.SetActive(false);
		thirdPartModelAnim.gameObject.SetActive(false);
	}

	/// <summary>
	/// Removing the swipe listener here also covers leaving the game while still subscribed in
	/// either the peel or the slice phase.
	/// </summary>
	protected override void OnUnRegister ()
	{
		this.firstPartModelAnim = null;
		this.secondPartModelAnim = null;
		this.thirdPartModelAnim = null;
		this.modelParent = null;
		this.swipeGestureSignal.RemoveListener(ProcessSwipeGesture);
		Resources.UnloadUnusedAssets();
		base.OnUnRegister();
	}

	private void HideTips()
	{
		TipsControl.Dispatch(RestaurantTipType.None, false);
	}

	public void StartGame () {
		AppearPopupView();
	}

	void AppearPopupView()
	{
		// Entering Peel is what lets ProcessSwipeGesture act; before StartGame the status is None
		// and swipes are ignored.
		foodStatus = FoodStatus.Peel;

		TipsControl.Dispatch(RestaurantTipType.BananaPeelCutDown, true);
		swipeGestureSignal.AddListener(ProcessSwipeGesture);
	}

	void ProcessSwipeGesture(SwipeGesture pGesture)
	{
		// PutOnBoard covers the transition between phases, so swipes arriving then do nothing.
		if (foodStatus != FoodStatus.UseKnife && foodStatus != FoodStatus.Peel)
			return;

		switch (pGesture.Direction) {
		case FingerGestures.SwipeDirection.Down:
		case FingerGestures.SwipeDirection.LowerRightDiagonal:
		case FingerGestures.SwipeDirection.LowerLeftDiagonal:
			if(foodStatus == FoodStatus.Peel)
			{
				HideTips ();
				StartCoroutine(ProcessPeelBanana());
			}
			else if (foodStatus == FoodStatus.UseKnife)
			{
				HideTips ();
				StartCoroutine(ProcessSliceBanana());
			}
			break;
		default:
			break;
		}
	}
	int curPeelStepIndex;
	/// <summary>
	/// Each accepted swipe plays the next of four clips on the first model; a swipe during a
	/// playing clip is dropped rather than queued.
	/// </summary>
	IEnumerator ProcessPeelBanana()
	{
		if (firstPartModelAnim.isPlaying)
		{
			yield break;
		}

		// Clip names are this prefix plus a two-digit step, e.g. curPeelStepIndex 2 selects the
		// prefix followed by "03".
		string aniname = isRawType ? "eating_peel_banana" : "slice_banana_part+A"; 

		switch (curPeelStepIndex)
		{
		case 0: firstPartModelAnim.clip = firstPartModelAnim.GetClip(aniname + "01"); break;
		case 1: firstPartModelAnim.clip = firstPartModelAnim.GetClip(aniname + "02"); break;
		case 2: firstPartModelAnim.clip = firstPartModelAnim.GetClip(aniname + "03"); break;
		case 3: firstPartModelAnim.clip = firstPartModelAnim.GetClip(aniname + "04"); break;
		default: break;
		}

		firstPartModelAnim.Play();

		++curPeelStepIndex;

		TallenorAudio.PlaySound("sound_effect/5.08", false);

		// For steps one to three, the tip is shown again only after the clip ends, prompting the
		// next swipe.
		if (curPeelStepIndex < 4) 
		{
			yield return new WaitForSeconds(firstPartModelAnim.clip.length);
			TipsControl.Dispatch(RestaurantTipType.BananaPeelCutDown, true);
		}

		if (curPeelStepIndex == 4)
		{
			this.swipeGestureSignal.RemoveListener(ProcessSwipeGesture);

			foodStatus = FoodStatus.PutOnBoard;

			// The raw variant waits one more clip length before closing with result 0, and the cut
			// variant hands off to the transition coroutine instead.
			if (isRawType) {
				yield return new WaitForSeconds(firstPartModelAnim.clip.length);

				soundManager.PlaySound(new List<string> { "sound_mesh_particle_effect" }, SoundLayer.Main, false);

				closeGameSignal.Dispatch(true, FoodType.Banana, 0);
			} else {
				StartCoroutine (PlayBananaAfterPeelAnim ());
			}
			
		}
	}

	IEnumerator PlayBananaAfterPeelAnim(){
		HideTips ();
		yield return new WaitForEndOfFrame();

		// Polls each frame until the fourth peel clip ends, so the model swap never cuts it short.
		while (firstPartModelAnim.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}

		firstPartModelAnim.gameObject.SetActive(false);
		secondPartModelAnim.gameObject.SetActive(true);
		// Camera move and tilt run over one second in parallel with the second model's clip.
		LeanTween.moveLocal (this.modelCamera.gameObject, new Vector3(0, 176, 119), 1);
		LeanTween.rotateLocal(this.modelCamera.gameObject, new Vector3(60,0,0), 1);
		//先播放slice_banana_part+A05
		secondPartModelAnim.clip = secondPartModelAnim.GetClip("slice_banana_part+A05");
		// Speed is set through the AnimationState looked up by clip name; 2 halves the clip's
		// playback time.
		secondPartModelAnim[secondPartModelAnim.clip.name].speed = 2f;
		secondPartModelAnim.Play();

		while (secondPartModelAnim.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
			
		//播放thirdPart
		yield return new WaitForEndOfFrame();
		secondPartModelAnim.gameObject.SetActive(false);
		thirdPartModelAnim.gameObject.SetActive(true);
		// Swipes are re-enabled only once the third model is active and the state becomes
		// UseKnife, so slicing starts on the right model.
		swipeGestureSignal.AddListener(ProcessSwipeGesture);

		foodStatus = FoodStatus.UseKnife;
		TipsControl.Dispatch(RestaurantTipType.BananaPeelCutDown, true);
	}

	int curSliceStepIndex;
	/// <summary>
	/// Mirrors the peel step logic with six clips on the third model, each played at double speed.
	/// </summary>
	IEnumerator ProcessSliceBanana ()
	{
		if (thirdPartModelAnim.isPlaying)
		{
			yield break;
		}

		switch (curSliceStepIndex)
		{
		case 0: thirdPartModelAnim.clip = thirdPartModelAnim.GetClip("slice_banana_part+B01"); break;
		case 1: thirdPartModelAnim.clip = thirdPartModelAnim.GetClip("slice_banana_part+B02"); break;
		case 2: thirdPartModelAnim.clip = thirdPartModelAnim.GetClip("slice_banana_part+B03"); break;
		case 3: thirdPartModelAnim.clip = thirdPartModelAnim.GetClip("slice_banana_part+B04"); break;
		case 4: thirdPartModelAnim.clip = thirdPartModelAnim.GetClip("slice_banana_part+B05"); break;
		case 5: thirdPartModelAnim.clip = thirdPartModelAnim.GetClip("slice_banana_part+B06"); break;
		default: break;
		}

		thirdPartModelAnim [thirdPartModelAnim.clip.name].speed = 2f;
		thirdPartModelAnim.Play();

		TallenorAudio.PlaySound("sound_effect/5.04", false);

		++curSliceStepIndex;

		if (curSliceStepIndex == 6)
		{
			// Removed before the wait, as after peeling, so no further swipe slices past step six.
			swipeGestureSignal.RemoveListener(ProcessSwipeGesture);

			// Closing fires after 80% of the last slice clip, e.g. a 1.0 s clip closes after 0.8
			// s.
			yield return new WaitForSeconds(thirdPartModelAnim.clip.length*0.8f);

			soundManager.PlaySound(new List<string>() { "sound_mesh_particle_effect" }, SoundLayer.Main, false);

			closeGameSignal.Dispatch(true, FoodType.Banana, 1);
		
		}
	}
}
