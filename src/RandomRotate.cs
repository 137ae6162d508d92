/*
 * At start, if a CCRotate on the same object has m_Rotate_Z set, gives the object a random
 * whole-degree Y angle from 0 to 179. Otherwise the rotation is left unchanged.
 */
using UnityEngine;

public class RandomRotate : MonoBehaviour
{
    private CCRotate rotate;

    private void Start()
    {
        rotate = GetComponent<CCRotate>();
        if (rotate == null)
        {
            return;
        }
        Vector3 localEulerAngles = transform.localEulerAngles;
        if (rotate.m_Rotate_Z)
        {
            localEulerAngles.y = Random.Range(0, 180);
        }
        transform.localEulerAngles = localEulerAngles;
    }
}
