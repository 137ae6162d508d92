using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

/// <summary>
/// Idle source for roles shown in dress-up poses (the role select previews): between clips the role goes
/// back to the dress-up standby.
/// </summary>
public class DressupAnimationData : ISceneAnimationData
{
    private List<CCAnimationData> m_basicData;

    public DressupAnimationData()
    {
        m_basicData = new List<CCAnimationData>()
        {
            new CCAnimationData("du_standby", string.Empty, WrapMode.Once),
        };
    }

    public CCAnimationData GetNextAnimData()
    {
        return m_basicData[Random.Range(0, m_basicData.Count)];
    }
}
