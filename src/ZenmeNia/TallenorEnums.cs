/*
 * Shared enumerations for painting mode, gestures, lock kinds, makeup categories and layers, mini
 * store opening, drag axes, test groups and platforms. TallenorGestureType is a flag set:
 * single-touch gestures use bits 0 to 2, multi-touch gestures bits 8 to 10, and finger events bits
 * 16 and 17.
 */
using System;

namespace ZenmeNia
{
	public enum CCPaintMode
	{
		MixOrigin,
		NonMixOrigin,
	}

	[Flags]
	public enum TallenorGestureType
	{
		None = 0,
		Tap = 1 << 0,
		Drag = 1 << 1,
		Swipe = 1 << 2,
		Pinch = 1 << 8,
		TwoFingerDrag = 1 << 9,
		Twist = 1 << 10,
		FingerDown = 1 << 16,
		FingerUp = 1 << 17,
		/// <summary>
		/// Combined values: All_SingleTouch is 7, All_MultiTouch is 1792 and All_FingerEvent is
		/// 196608. (g &amp; All_MultiTouch) != 0 tells whether g holds any multi-touch gesture.
		/// </summary>
		All_SingleTouch = Tap | Drag | Swipe,
		All_MultiTouch = Pinch | TwoFingerDrag | Twist,
		All_FingerEvent = FingerDown | FingerUp,
		All_Touch = All_SingleTouch | All_MultiTouch,
		All = All_Touch | All_FingerEvent,
	}

	public enum TallenorLockType
	{
		Non,
		RV,
		IAP,
	}

	public enum TallenorMakeupCategory
	{
		None,
		Eyebrow,
		Eyecolor,
		Eyelash,
		Eyeline,
		Eyeshadow,
		Lipgloss,
		Lipstick,
		Cheek,
		Painting,
		ForeheadPainting,
		Grease,
	}

	public enum TallenorMakeupPaintLayer
	{
		Head,
		Head_Layer1,
		Head_Layer2,
		Head_Layer3,
		EyeLash,
		EyeBrow,
		Eye,
		EyeLine,
	}

	public enum TallenorMakeupPaintType
	{
		ChangeTexture,
		PaintTexture,
		PaintMesh,
	}

	public enum TallenorMiniStoreOpenType
	{
		AutoOpenMiniStore,
		ItemClickMiniStore,
	}

	public enum DragMoveType
	{
		Both,
		Horizontal,
		Vertical,
		/// <summary>
		/// None is declared last, so Both is the zero default.
		/// </summary>
		None,
	}

	public enum GPType
	{
		None,
		Test_A,
		Test_B,
	}

	public enum MultiPlatformType
	{
		iOS,
		GooglePlay,
		Amazon,
	}
}
