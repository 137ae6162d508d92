using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The salon customer's idles: the standby, and with poses on, now and then a look in the mirror.
/// </summary>
public class HairSalonAnimationData : ISceneAnimationData
{
    private bool m_PoseEnable = true;
    private int m_Count;

    public CCAnimationData GetNextAnimData()
    {
        // Every third idle is a pose while poses are on.
        if (m_PoseEnable && ++m_Count % 3 == 0)
        {
            return Random.value > 0.5f ? HairSalonData.Instance.CA_Salon_Look : HairSalonData.Instance.CA_Salon_Mirror01;
        }
        return HairSalonData.Instance.CA_Salon_Standby01;
    }

    public void SetPoseEnable(bool enable)
    {
        m_PoseEnable = enable;
    }
}
