/*
 * Layer and role IDs. Default through UI use Unity's built-in layer indices 0, 1, 2, 4 and 5, and
 * Environment uses index 8. GameRoleID sets None to -1 so that Tallenor is 0.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;
using System;

namespace Game
{
    /// <summary>
    /// 组件ID
    /// </summary>
    public enum GameLayerID
    {
        Default = 0,
        TransparentFX = 1,
        IgnoreRaycast = 2,
        Water = 4,
        UI = 5,
        Environment = 8,
    }

    /// <summary>
    /// 角色ID
    /// </summary>
    public enum GameRoleID
    {
        None = -1,
        Tallenor = 0,
        Ava = 1,
        Bella = 2,
        Rose = 3,
        Report = 4,
        Judge = 5,
        TallenorCopy = 6,
    }

}
