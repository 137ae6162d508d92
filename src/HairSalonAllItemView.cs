using System;
using UnityEngine;

/// <summary>
/// The salon's tool panel: tells which step's tool is played.
/// </summary>
public class HairSalonAllItemView : MonoBehaviour
{
    public Action<HairsalonCategory> onPlayCategory = delegate { };
}
