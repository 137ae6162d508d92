/*
 * Defines camera guides that move a camera target by tweening the offset of an ObjectOffsetLook on
 * the same object, plus serializable data pairing a trigger with the guides to use. A guide
 * captures the look's offset in Awake. Each time it is enabled, it resets the look to that offset
 * and starts its tween; every Update it writes the tweened offset to the look; on disable it turns
 * the look off. Subclasses differ only in the tween: a straight move to a target offset, a
 * rotation about the vertical axis, or a uniform scale of the offset.
 */
using UnityEngine;
using ZenmeNia;
using Game.Common;

namespace Game.Jump
{
	/// <summary>
	/// Data for one trigger: the value that fires it, a delay, the guides to switch to, and the
	/// hill types it applies to, defaulting to all of Small, Middle and Large.
	/// </summary>
	[System.Serializable]
	public abstract class JumpCameraGuideInfo<T>
	{
		[SerializeField]
		private T _trigger;
		[SerializeField]
		private float _delayTime;
		[SerializeField]
		private JumpCameraGuide[] _guides;
		[SerializeField]
		private HillType[] _applicableHillTypes
			= new HillType[] { HillType.Small, HillType.Middle, HillType.Large };

		protected JumpCameraGuideInfo()
		{
		}

		public T Trigger { get { return _trigger; } }

		public float DelayTime { get { return _delayTime; } }

		public JumpCameraGuide[] Guides { get { return _guides; } }

		public HillType[] ApplicableHillTypes { get { return _applicableHillTypes; } }
	}

	[System.Serializable]
	public class JumpCameraRoleStatusGuideInfo : JumpCameraGuideInfo<RoleStatus>
	{
	}

	[System.Serializable]
	public class JumpCameraAreaGuideInfo : JumpCameraGuideInfo<Collider>
	{
	}

	/// <summary>
	/// Supplies role-status guide data and the role status signal to JumpCameraGuideGroup.
	/// </summary>
	public class JumpCameraGuideRoleStatusGroup : JumpCameraGuideGroup<RoleStatus>
	{
		[SerializeField]
		private JumpCameraRoleStatusGuideInfo[] _guideInfos;

		[Inject]
		public RoleStatusChangeSignal RoleStatusChangeSignal { get; set; }

		protected override JumpCameraGuideInfo<RoleStatus>[] GuideInfos { get { return _guideInfos; } }

		protected override strange.extensions.signal.impl.Signal<RoleStatus, bool> GuideTriggerChangeSignal { get { return RoleStatusChangeSignal; } }
	}

	public class JumpCameraGuide : MonoBehaviour
	{
		private ObjectOffsetLook _look;

		/// <summary>
		/// Without an ObjectOffsetLook on the same object every hook is skipped; Unity calls Awake
		/// before the first OnEnable, so InitFollow captures the offset before StartFollow resets
		/// to it.
		/// </summary>
		private void Awake()
		{
			_look = GetComponent<ObjectOffsetLook>();
			if (_look == null) {
				return;
			}

			InitFollow(_look);
		}

		private void OnEnable()
		{
			if (_look == null) {
				return;
			}

			StartFollow(_look);
		}

		private void OnDisable()
		{
			if (_look == null) {
				return;
			}

			StopFollow(_look);
		}

		private void Update()
		{
			// Offsets are pushed only while the look is enabled, which StartFollow and StopFollow
			// control.
			if (_look == null || !_look.enabled) {
				return;
			}

			UpdateFollow(_look);
		}

		protected virtual void InitFollow(ObjectOffsetLook look)
		{
		}

		protected virtual void UpdateFollow(ObjectOffsetLook look)
		{
		}

		protected virtual void StartFollow(ObjectOffsetLook look)
		{
			look.enabled = true;
		}

		protected virtual void StopFollow(ObjectOffsetLook look)
		{
			look.enabled = false;
		}
	}

	public class JumpCameraGuideMove : JumpCameraGuide
	{
		[SerializeField]
		private float _duration = 1f;
		[SerializeField]
		private LeanTweenType _tweenType = LeanTweenType.linear;
		[SerializeField]
		private Vector3 _toOffset = new Vector3(0f, 0f, 1f);

		private Vector3 _offset;
		private Vector3 _initOffset;

		protected override void StartFollow(ObjectOffsetLook look)
		{
			// Resetting to the captured offset before enabling makes each enable restart from the
			// same start point.
			look.Offset = _initOffset;

			base.StartFollow(look);

			Move();
		}

		protected override void InitFollow(ObjectOffsetLook look)
		{
			base.InitFollow(look);

			// Captures the look's offset as it was at Awake; UpdateFollow overwrites any later
			// change to the look's offset.
			_initOffset = look.Offset;

			_offset = _initOffset;
		}

		protected override void UpdateFollow(ObjectOffsetLook look)
		{
			base.UpdateFollow(look);

			look.Offset = _offset;
		}

		public float Duration { get { return _duration; } set { _duration = value; } }

		private void Move()
		{
			// Cancelling first stops a tween left from an earlier enable, so it does not keep
			// writing _offset alongside the new one.
			LeanTween.cancel(gameObject);
			LeanTween.value(gameObject, (Vector3 val) => {

				// The tween writes only _offset; UpdateFollow copies it to the look each frame.
				_offset = val;
			}, _initOffset, _toOffset, _duration).setEase(_tweenType);
		}
	}

	public class JumpCameraGuideRotate : JumpCameraGuide
	{
		[SerializeField]
		private float _duration = 1f;
		[SerializeField]
		private LeanTweenType _tweenType = LeanTweenType.linear;
		[SerializeField]
		private float _rotateAngle = 90f;

		private Vector3 _offset;
		private Vector3 _initOffset;
		private float _initOffsetLength;
		private float _initAngle;

		protected override void StartFollow(ObjectOffsetLook look)
		{
			look.Offset = _initOffset;

			base.StartFollow(look);

			Rotate();
		}

		protected override void InitFollow(ObjectOffsetLook look)
		{
			base.InitFollow(look);

			_initOffset = look.Offset;
			// Radius and angle of the offset in the XZ plane; y is left unchanged by the rotation.
			_initOffsetLength = Mathf.Sqrt(_initOffset.x * _initOffset.x + _initOffset.z * _initOffset.z);
			_initAngle = Mathf.Atan2(_initOffset.z, _initOffset.x);

			_offset = _initOffset;
		}

		protected override void UpdateFollow(ObjectOffsetLook look)
		{
			base.UpdateFollow(look);

			look.Offset = _offset;
		}

		public float Duration { get { return _duration; } set { _duration = value; } }

		private void Rotate()
		{
			LeanTween.cancel(gameObject);

			// Example: an offset (0, 2, -5) has radius 5 and angle -π/2; rotating 90 degrees ends
			// at angle 0, so the offset becomes (5, 2, 0).
			float toAngle = _initAngle + _rotateAngle * Mathf.Deg2Rad;

			LeanTween.value(gameObject, (float val) => {

				_offset.x = _initOffsetLength * Mathf.Cos(val);
				_offset.z = _initOffsetLength * Mathf.Sin(val);
			}, _initAngle, toAngle, _duration).setEase(_tweenType);
		}
	}

	public class JumpCameraGuideZoom : JumpCameraGuide
	{
		[SerializeField]
		private float _duration = 1f;
		[SerializeField]
		private LeanTweenType _tweenType = LeanTweenType.linear;
		[SerializeField]
		private float _zoomFactor = 0.5f;

		private Vector3 _offset;
		private Vector3 _initOffset;
		private float _initHeight;

		protected override void StartFollow(ObjectOffsetLook look)
		{
			look.Offset = _initOffset;

			base.StartFollow(look);

			Zoom();
		}

		protected override void InitFollow(ObjectOffsetLook look)
		{
			base.InitFollow(look);

			_initOffset = look.Offset;

			_offset = _initOffset;
		}

		protected override void UpdateFollow(ObjectOffsetLook look)
		{
			base.UpdateFollow(look);

			look.Offset = _offset;
		}

		public float Duration { get { return _duration; } set { _duration = value; } }

		private void Zoom()
		{
			LeanTween.cancel(gameObject);
			// Scales the whole offset from 1 to _zoomFactor; with the default 0.5, an offset (0,
			// 2, -4) ends at (0, 1, -2).
			LeanTween.value(gameObject, (float val) => {
				_offset = _initOffset * val;
			}, 1f, _zoomFactor, _duration).setEase(_tweenType);
		}
	}
}
