using UnityEngine;

/// <summary>
/// Marks a trigger on the run's track as an obstacle or a power-up, and says how the role gets past it:
/// Jump over it, Slide under it, Hide from it (change lane), or Prop, a power-up the role picks up.
/// </summary>
public class ColliderTrigger : MonoBehaviour
{
    public ObstacleType type;
}
