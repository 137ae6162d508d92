using UnityEngine;

/// <summary>
/// Marks the drops of dye water on the customer's head (HairSalonRoleControl.HeadWater).
/// </summary>
public class HairSalonDyeWaterHideControl : MonoBehaviour
{
}
