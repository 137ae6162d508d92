using ZenmeNia;

/// <summary>
/// The spa customer's idle: she lies still in her standby between the steps.
/// </summary>
public class SpaAnimationData : ISceneAnimationData
{
	public CCAnimationData GetNextAnimData ()
	{
		return SpaData.Instance.CA_Spa_Standby;
	}
}
