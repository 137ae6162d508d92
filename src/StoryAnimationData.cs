/*
 * Supplies a talking character's next animation clip. With pose disabled, each call returns a
 * random basic clip. With pose enabled, calls run basic, basic, pose and then repeat. Each list
 * holds one entry, so the random picks always return that entry.
 */
using ZenmeNia;
using UnityEngine;
using System.Collections.Generic;

public class StoryAnimationData : ISceneAnimationData
{

    private List<CCAnimationData> m_basicData;
    private List<CCAnimationData> m_PoseData;


    public StoryAnimationData()
    {
        m_basicData = new List<CCAnimationData>()
        {
            new CCAnimationData("intro_talk_standby", string.Empty, WrapMode.Once),
        };

        m_PoseData = new List<CCAnimationData>()
        {
            new CCAnimationData("intro_talk_speak", string.Empty, WrapMode.Once),
        };
    }

    private bool m_PoseEnable;

    public CCAnimationData GetNextAnimData()
    {
        if (!m_PoseEnable)
        {
            // Range with int arguments excludes the upper bound, so the index stays inside the
            // list.
            int tBasicIndex = UnityEngine.Random.Range(0, m_basicData.Count);
            return m_basicData[tBasicIndex];
        }

        // Trace from random_count 2: basic (to 1), basic (to 0), pose (reset to 2), so every third
        // pose-enabled call returns a pose clip.
        if (random_count <= 0)
        {
            random_count = 2;
            int tPoseIndex = UnityEngine.Random.Range(0, m_PoseData.Count);
            return m_PoseData[tPoseIndex];
        }
        random_count--;
        int tIndex = UnityEngine.Random.Range(0, m_basicData.Count);
        return m_basicData[tIndex];
        
    }

    public void SetPoseEnable(bool enable)
    {
        m_PoseEnable = enable;
    }

    int random_count = 2;
    int oldIndex = -1;
}
