using UnityEngine;

/// <summary>
/// Removes a track obstacle once the main camera has left it behind.
/// </summary>
public class AutoDestoryObstacle : MonoBehaviour
{
    private const float BehindDistance = 10f;

    private void Update()
    {
        Camera camera = Camera.main;
        if (camera != null && transform.position.z < camera.transform.position.z - BehindDistance)
        {
            Destroy(gameObject);
        }
    }
}
