using System;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// A track layout, read from a JSON TextAsset: the obstacles (and coins, guide triggers) placed on a piece.
/// </summary>
[Serializable]
public class ObstacleConfigData
{
    public ObstacleInfo[] obstacles = new ObstacleInfo[0];

    public static ObstacleConfigData JsonToData(string pJson)
    {
        return JsonConvert.DeserializeObject<ObstacleConfigData>(pJson);
    }
}

/// <summary>
/// One placed object of a layout: the prefab's name, its local position and rotation.
/// </summary>
[Serializable]
public class ObstacleInfo
{
    public string obstacleName;
    public Vector3 pos;
    public Vector3 rotate;
}

/// <summary>
/// A track piece by type and 1-based index in its type's list.
/// </summary>
[Serializable]
public class TrackInfo
{
    public TrackType type;
    public int typeIndex;
}
