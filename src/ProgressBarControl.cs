/*
 * Positions a UI bar over a 3D transform on screen and animates its fill from star counts. Once
 * flowTransform is set, LateUpdate maps the target into UI space every frame. The
 * setProgressPrecent overloads start a coroutine that tweens the fill over 0.5 s through
 * updateImage. After 0.5 s the coroutine dispatches ProgressBarSignal and stores the new percent.
 */
using ZenmeNia;
using Game;
using TabTale;
using strange.extensions.signal.impl;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarControl : GameView
{
	//UI相机;  
	public Camera mUICamera;
	Transform _flowTransform;
	public Transform flowTransform
    {
		get { return _flowTransform; }
		// Records the target's depth from the model camera at assignment, so mModelCamera must be
		// set first. Later frames scale the offset against this depth.
		set {
			_flowTransform = value;
			if (value != null) { 
				distance = Mathf.Abs(mModelCamera.transform.position.z - _flowTransform.position.z);
			}
		}
    }

	float distance;

	#region LateUpdate

	private void LateUpdate()
    {
		if (flowTransform == null) {
			return;
		}
		UpdateProgerssBarPos ();
    }

	#endregion

	//模型相机;  
	public Camera mModelCamera;

	int mprecent;

	public int progressPrecent {
		get {
			return mprecent;
		}
		set {
			mprecent = value;
		}
	}

	public Image ProgressMainImage;

	public Vector3 offerset;

	[Inject]
	public ProgressBarSignal progressBarSignal { get; set; }

	[Inject]
	public GameRecordStateModel recordStateModel { get; set; }

	[SerializeField]
	private Text progressNum;
	[SerializeField]
	private GameObject fullEffect;

	protected override void OnUnRegister()
	{
		base.OnUnRegister();
	}

	protected override void Start()
	{
		base.Start();
		ShowFullAnim (false);
	}

	private void UpdateProgerssBarPos()
    {

        // 让UI跟随3D物体移动(将3D物体坐标转为屏幕坐标，再将屏幕坐标转换为UI下坐标)  
        // 但此方法存在问题：当3D物体被移动出屏幕显示范围时。UI反而会移动到设置开始位置附近  
        Vector3 screenPos = mModelCamera.WorldToScreenPoint(flowTransform.position);

		Vector3 uiPos = mUICamera.ScreenToWorldPoint (screenPos);

		float curDistance = Mathf.Abs (mModelCamera.transform.position.z - _flowTransform.position.z);
		// The vertical offset shrinks as the target moves away. For example, starting at depth 10
		// and now at 20 halves offerset.y.
		float offsetScale = distance / curDistance;
		Vector3 offsetPos = new Vector3 (offerset.x, offerset.y * offsetScale, offerset.z);
		transform.position = uiPos + offsetPos;
	}

	public void setProgressPrecent(int precent)
	{
		StartCoroutine (progressBarAnim (precent));
	}

	public void UpdateProgeress()
	{
		setProgressPrecent (GetProressPrecent ());
	}

	private IEnumerator progressBarAnim(int precent)
    {
		float curAmount = progressPrecent / 100f;
		float targetAmount = precent / 100f; 

		// Cancels a running tween so the new one starts from the current percent. An earlier
		// coroutine still dispatches its own percent when its wait ends.
		LeanTween.cancel (gameObject);
		LeanTween.value (gameObject, updateImage, curAmount, targetAmount, 0.5f);
		progressNum.text = string.Format ("{0}/{1}", recordStateModel.currentStar, recordStateModel.maxStar);
		yield return new WaitForSeconds (0.5f);
		progressBarSignal.Dispatch (precent);
		progressPrecent = precent;
	}

	public  void ShowFullAnim(bool show)
    {
		if (fullEffect == null) {
			return;
		}

		if (show) {
			// The full effect turns on only at 100%; hiding it is never blocked.
			if (progressPrecent < 100) {
				return;
			}
			fullEffect.SetActive (show);
		} else {
			fullEffect.SetActive (show);
		}
	}

	public void updateImage(float value)
    {
		ProgressMainImage.fillAmount = value;
		// Keeps progressPrecent in step with each tween frame, so a later animation starts from
		// the shown value.
		progressPrecent = (int)(value * 100);
	}

	public int GetProressPrecent()
    {
		// Float division truncated to a whole percent. For example, 2 of 3 stars gives 66.
		return (int)((float)recordStateModel.currentStar / recordStateModel.maxStar * 100);
	}

	/// <summary>
	/// Sets text and fill at once, without a tween or a signal dispatch.
	/// </summary>
	public void updateStatus(int pCurNum,int pMaxNum)
    {
		progressNum.text = string.Format ("{0}/{1}", pCurNum, pMaxNum);

		float value = (float)pCurNum / pMaxNum;
		ProgressMainImage.fillAmount = value;
		progressPrecent = (int)(value * 100);
	}

	public void setProgressPrecent(int pCurNum,int pMaxNum)
	{
		StartCoroutine (progressBarAnimByNum (pCurNum, pMaxNum));
	}

	private IEnumerator progressBarAnimByNum(int pCurNum,int pMaxNum)
    {
		// For example, 1 of 3 gives 33; the text shows the raw counts rather than the percent.
		int precent = (int)((float)pCurNum / pMaxNum * 100);

		float curAmount = progressPrecent / 100f;
		float targetAmount = precent / 100f; 
		LeanTween.cancel (gameObject);
		LeanTween.value (gameObject, updateImage, curAmount, targetAmount, 0.5f);
		progressNum.text = string.Format ("{0}/{1}", pCurNum, pMaxNum);

		yield return new WaitForSeconds (0.5f);
		progressBarSignal.Dispatch(precent);
		progressPrecent = precent;
	}

}
