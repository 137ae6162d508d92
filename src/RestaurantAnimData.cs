/*
 * Supplies idle animations in random order. GetNextAnimData picks one of three basic clips from
 * RestaurantGameData, and getRandomIndex draws again until the index differs from the last pick.
 * As a result, the same clip never plays twice in a row.
 */
using System.Collections.Generic;

/// <summary>
/// 场景动画数据
/// </summary>
public class RestaurantAnimData : ISceneAnimationData
{
    public RestaurantAnimData()
    {
        m_basicData = new List<CCAnimationData>()
        {   // 基础被动动画
            RestaurantGameData.Standby1,
            RestaurantGameData.Standby2,
            RestaurantGameData.smile,
        };
    }

    List<CCAnimationData> m_basicData;
    int random_count = 0;
    #region ISceneAnimationData implementation

    public CCAnimationData GetNextAnimData()
    {
       return m_basicData[getRandomIndex()];
    }
        int oldIndex = -1;
        int getRandomIndex()
        {
            int tmpIndex = UnityEngine.Random.Range(0, m_basicData.Count);
            if (tmpIndex != oldIndex)
            {
                oldIndex = tmpIndex;
                return tmpIndex;
            }
            return getRandomIndex();
        }
        
    #endregion
}
