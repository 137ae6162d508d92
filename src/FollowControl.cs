using UnityEngine;
using TabTale;

/// <summary>
/// Camera follow: X is scaled toward the centre line, Z trails the target, and height is smoothed
/// separately with a ceiling above the target.
/// </summary>
public class FollowControl : MonoBehaviour {

	[SerializeField]
	Transform FollowTarget;
	/// <summary>
	/// 三维偏移值
	/// </summary>
	[SerializeField]
	Vector3 offSet;
	/// <summary>
	/// 地面时候摄像机是否跟目标创造相同的偏移量
	/// </summary>
	public bool offsetCamera = true;
	/// <summary>
	/// 水平速度时间
	/// </summary>
	public float snapSmoothLag = 0.2f;
	/// <summary>
	/// 水平移动最大速度
	/// </summary>
	public float snapMaxSpeed = 720;
	/// <summary>
	/// 垂直方向移动最大速度
	/// </summary>
	public float angularMaxSpeed = 15.0f;
	/// <summary>
	/// 垂直移动最大速度时间
	/// </summary>
	public float angularSmoothLag = 0.3f;

	public float maxDistanceY = 24.0f;

	bool snap = false;
	float targetHeight = 100000.0f;
	float angleVelocity = 0.0f;


	float currentHeight = 0;
	float heightVelocity = 0;

	/// <summary>
	/// 摄像机高度
	/// </summary>
	public float height = 3.0f;
	float heightSmoothLag = 0;       
	public float heightSmoothLagWhileFalling = 0.4f;
	public float initialHeightSmoothLag = 0.5f;

	CharacterMoveControl characterControl;

	/// <summary>
	/// 偏移比值
	/// </summary>
	public float percentageOfOffset = 0.66f;

	public void UpdatePos()
	{
		if (FollowTarget == null) {
			return;
		}


		Vector3 tempPos = FollowTarget.position + offSet;
		float moveAngle = FollowTarget.eulerAngles.y;

		float curretAngle = transform.eulerAngles.y;

		float _wantedAngle = moveAngle;

		if (snap) {

			// Snap mode uses the fast damping until the yaw is within 3 degrees, then falls back
			// to the slower one.
			if (AngleDistance (curretAngle, moveAngle) < 3.0f)
				snap = false;

			curretAngle = Mathf.SmoothDampAngle (curretAngle, _wantedAngle, ref angleVelocity, snapSmoothLag, snapMaxSpeed);
		}else
			curretAngle = Mathf.SmoothDampAngle (curretAngle, _wantedAngle, ref angleVelocity, angularSmoothLag, angularMaxSpeed);

		// targetHeight is frozen while jumping, so the camera keeps the height from the last
		// grounded frame instead of following the arc.
		if (characterControl.IsJumping) {
			heightSmoothLag = heightSmoothLagWhileFalling; 
		} else {

			heightSmoothLag = initialHeightSmoothLag;
			targetHeight = tempPos.y + height;
		}

		// Once the camera is maxDistanceY or more above the target it is clamped to just under that
		// limit, e.g. target y 10 gives 33.95.
		if (transform.position.y - FollowTarget.position.y >= maxDistanceY) {

			currentHeight = FollowTarget.position.y + maxDistanceY - 0.05f;

		}else 
		{
			// Damping goes on from the camera's own height.
			currentHeight = transform.position.y;


			currentHeight = Mathf.SmoothDamp (currentHeight, targetHeight, ref heightVelocity, heightSmoothLag);
		}



		Quaternion currentRotation = Quaternion.Euler (0, 0, 0);
		//让摄像机跟物体有一定的偏移，让物体处于画面靠前位置
		Vector3 newPos = new Vector3(tempPos.x * percentageOfOffset,tempPos.y,tempPos.z);
			
		//判断是否需要偏移摄像机
		transform.position = offsetCamera ? newPos : tempPos;

		// With an identity rotation this simply pulls the camera 2 units back along -Z.
		transform.position += currentRotation * Vector3.back * 2;

		transform.position = new Vector3 (transform.position.x, currentHeight, transform.position.z);
	}


	public void SetFollowTarget(Transform target){
		this.FollowTarget = target;
		// UpdatePos needs characterControl, so the target must be set through this method before
		// following.
		characterControl = FollowTarget.GetComponentInChildren<CharacterMoveControl>();
	}

	/// <summary>
	/// 两个角度之间的距离
	/// </summary>
	/// <returns>The distance.</returns>
	/// <param name="a">第一个角度</param>
	/// <param name="b">第二个角度</param>
	public float AngleDistance (float a, float b)
	{
		a = Mathf.Repeat(a, 360f);
		b = Mathf.Repeat(b, 360f);

		// Not the shortest arc: 359 and 1 give 358.
		return Mathf.Abs(b - a);
	}

}
