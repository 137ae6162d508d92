/*
 * Shows every guide icon, then hides those whose indices are in the list; each index must be a
 * valid position in m_Icons. A null list leaves the icons as they were.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpaGuide : MonoBehaviour {

    [SerializeField]
    private List<GameObject> m_Icons;
	public void InitState(List<int> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (GameObject icon in m_Icons)
        {
            icon.SetActive(true);
        }
        foreach (int index in list)
        {
            m_Icons[index].SetActive(false);
        }
    }

}
