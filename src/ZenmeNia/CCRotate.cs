using UnityEngine;

/// <summary>
/// The axes an object is turned about; RandomRotate gives an object with m_Rotate_Z a random yaw.
/// </summary>
public class CCRotate : MonoBehaviour
{
    public bool m_Rotate_Z;
}
