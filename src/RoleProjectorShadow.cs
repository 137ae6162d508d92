using UnityEngine;

/// <summary>
/// The role's projected shadow on the slope ("projector_shadow"); the runner keeps a reference only.
/// </summary>
public class RoleProjectorShadow : MonoBehaviour
{
}
