using ZenmeNia;
using UnityEngine;

public class RaceGenerator : MonoBehaviour
{
    private GameObject racePrefabs;

    private Collider trigger;

    private bool haveTrigger;

    public bool HaveTrigger
    {
        get
        {
            return haveTrigger;
        }
    }

    private void Start()
    {
        trigger = GetComponent<Collider>();
    }

    /// <summary>
    /// Spawns the next track piece once, on the first entry of the object named "Tallenor"; the
    /// collider is destroyed so it cannot fire again.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (haveTrigger)
        {
            return;
        }
        if (other.gameObject.name.Equals("Tallenor"))
        {
            Object.Destroy(trigger);
            haveTrigger = true;
            GameObject debugTrackModel = EnvironmnetControl.Instance.GetDebugTrackModel();
            // A debug track model, when present, replaces the prefab given through setPrefabs.
            if (debugTrackModel != null)
            {
                racePrefabs = debugTrackModel;
            }
            if (racePrefabs != null)
            {
                TallenorLoad.InstantiateOrCreate(racePrefabs, base.transform, TallenorLoad.TransStayOption.Non);
            }
        }
    }

    public void setPrefabs(GameObject target)
    {
        racePrefabs = target;
    }
}
