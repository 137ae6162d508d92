using UnityEngine;

/// <summary>
/// The make-up screen's drag layer (the make-up UI keeps a reference to it).
/// </summary>
public class DragManager : MonoBehaviour
{
}
