/*
 * Picks the patient's idle clips for the clinic scene. With poses off, each call returns the
 * standby clip. With poses on, the calls run pose, standby, standby, pose, and so on.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenmeNia;


public class ClinicAnimationData : ISceneAnimationData
{

    private List<CCAnimationData> m_basicData;  //基础随机动画库
    private List<CCAnimationData> m_PoseData;
    /// <summary>
    /// Counts the standby clips still due before the next pose. It starts at 0, so the first call
    /// with poses on returns a pose.
    /// </summary>
    private int random_count = 0;


    /// <summary>
    /// Index of the last pose returned; -1 lets any index pass on the first pick.
    /// </summary>
    private int oldIndex = -1;

    private bool m_PoseEnable = true;

    public ClinicAnimationData()
    {
        m_basicData = new List<CCAnimationData>()
        {
            new CCAnimationData("clinic_standby",string.Empty,WrapMode.Once)
        };
        m_PoseData = new List<CCAnimationData>()
        {
            new CCAnimationData("clinic_standby02","voice/player@clinic_standby02",WrapMode.Once),
            new CCAnimationData("clinic_smile"),
        };
    }


    /// <summary>
    /// 获取idle动画，在普通待机的时候播放的动画
    /// </summary>
    /// <returns></returns>
    public CCAnimationData GetNextAnimData()
    {
        if (!m_PoseEnable)
        {
            int randomIndex = Random.Range(0, m_basicData.Count);
            return m_basicData[randomIndex];
        }
        else if (random_count <= 0)
        {
            random_count = 2;
            int randomIndex = getRandomIndex();
            return m_PoseData[randomIndex];  //获取随机动画数据
        }
        else
        {
            random_count--;
            int randomIndex = Random.Range(0, m_basicData.Count);
            return m_basicData[randomIndex];
        }
    }
    /// <summary>
    /// Re-rolls by recursion until the index differs from the last pose, so with the two poses here
    /// the picks alternate.
    /// </summary>
    private int getRandomIndex()
    {
        int randomIndex = Random.Range(0, m_PoseData.Count);
        if (randomIndex != oldIndex)
        {
            oldIndex = randomIndex;
            return randomIndex;
        }
        else
        {
            return getRandomIndex();
        }
    }

    public void SetPoseEnable(bool enable)
    {
        m_PoseEnable = enable;
    }


}
