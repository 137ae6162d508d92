/*
 * Pause popup that pauses gameplay and mutes audio while open, and restores both when it closes.
 */
using System;
using ZenmeNia;
using TabTale;
using UnityEngine;

namespace Game.Jump
{
	public class JumpPopupPause : JumpPopup
	{
		[Inject]
		public PauseGamePlaySignal PauseGamePlaySignal { get; set; }

		private bool _isOriginalAudioOn = false;

		public override void Show(Action endAction = null)
		{
		    PauseGamePlaySignal.Dispatch(true);

			base.Show(delegate
			{
				// The audio state is saved only after the show animation. Close and OnDestroy
				// switch audio back on only if it was on.
				_isOriginalAudioOn = TallenorAudio.IsOn;
				TallenorAudio.IsOn = false;

				if (endAction != null)
				{
					endAction();
				}
			});
		}

		public override void Close(Action endAction = null)
		{
			if (_isOriginalAudioOn)
			{
				TallenorAudio.IsOn = true;
			}

			base.Close(delegate
			{
				PauseGamePlaySignal.Dispatch(false);

				if (endAction != null)
				{
					endAction();
				}
			});
		}

		protected override void OnDestroy()
		{
			if (_isOriginalAudioOn)
			{
				TallenorAudio.IsOn = true;
			}

			base.OnDestroy();
		}
	}
}
