using UnityEngine;

/// <summary>
/// The blow-dry movement of the fake hair or of the drops on it: begins, and ends.
/// </summary>
[RequireComponent(typeof(Animation))]
public class HairMoveAnimationControl : MonoBehaviour
{
    public void beginStart()
    {
        GetComponent<Animation>().Play("move_start");
    }

    public void beginEnd()
    {
        GetComponent<Animation>().Play("move_end");
    }
}
