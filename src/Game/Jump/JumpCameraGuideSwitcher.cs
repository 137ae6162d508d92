/*
 * Parents the target camera transform under a chosen JumpCameraGuide, enabling that guide and
 * disabling the previous one, optionally after a delay; a pending delayed switch is dropped once a
 * newer request is made.
 */
using ZenmeNia;
using UnityEngine;

namespace Game.Jump
{
	public class JumpCameraGuideSwitcher : MonoBehaviour
	{
		[SerializeField]
		private Transform _targetCameraTrans;

		private JumpCameraGuide _currCameraGuide;
		private JumpCameraGuide _waitingCameraGuide;

		public void SwitchGuide(JumpCameraGuide guide, float delayTime)
		{
			if (guide == null) {
				return;
			}

			// Recording the guide before any delay lets a later request supersede a pending one.
			_waitingCameraGuide = guide;

			if (delayTime <= 0f) {
				SwitchGuide(guide);
				return;
			}

			StartCoroutine(TallenorWait.WaitForTime(delayTime, () => SwitchGuide(guide)));
		}

		private void SwitchGuide(JumpCameraGuide guide)
		{
			// Drops delayed switches that a newer request has replaced.
			if (guide == null || guide != _waitingCameraGuide) {
				return;
			}

			if (_targetCameraTrans.parent != guide.transform) {
				TallenorLoad.SetParent(_targetCameraTrans, guide.transform, TallenorLoad.TransStayOption.Non);
			}

			// Re-requesting the current, enabled guide only re-parents the camera.
			if (guide == _currCameraGuide && _currCameraGuide.enabled) {
				return;
			}

			if (_currCameraGuide != null) {
				_currCameraGuide.enabled = false;
			}

			_currCameraGuide = guide;

			if (_currCameraGuide != null) {
				_currCameraGuide.enabled = true;
			}
		}
	}
}
