using System.Collections.Generic;
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// The clinic's state for one visit: the tools in the scene, which are done, and the patient's
    /// clips (standby, win and one treatment clip per tool).
    /// </summary>
    public class TallenorClinicData
    {
        public readonly CCAnimationData ClinicStandBy = new CCAnimationData("clinic_standby");
        public readonly CCAnimationData ClinicWin = new CCAnimationData("clinic_win", "", WrapMode.Once);

        private readonly Dictionary<GameClinicItemId, GameObject> m_TreatItems = new Dictionary<GameClinicItemId, GameObject>();
        private readonly HashSet<GameClinicItemId> m_Completed = new HashSet<GameClinicItemId>();

        public void AddTreatItems(GameClinicItemId id, GameObject item)
        {
            m_TreatItems[id] = item;
        }

        public bool GetClinicItemState(GameClinicItemId id)
        {
            return m_Completed.Contains(id);
        }

        public void SetClinicItemState(GameClinicItemId id, bool complete)
        {
            if (complete) {
                m_Completed.Add(id);
            } else {
                m_Completed.Remove(id);
            }
        }

        /// <summary>Every tool that the scene holds is done.</summary>
        public bool isAllComplete
        {
            get
            {
                foreach (GameClinicItemId id in m_TreatItems.Keys) {
                    if (!m_Completed.Contains(id)) {
                        return false;
                    }
                }
                return m_TreatItems.Count > 0;
            }
        }

        /// <summary>The patient's clip for a tool, e.g. "clinic_injector".</summary>
        public CCAnimationData GetItemAnim(GameClinicItemId id)
        {
            if (id == GameClinicItemId.None) {
                return null;
            }
            return new CCAnimationData("clinic_" + id.ToString().ToLower(), "", WrapMode.Once);
        }

        /// <summary>Forgets the visit when the scene ends.</summary>
        public void Clean()
        {
            m_TreatItems.Clear();
            m_Completed.Clear();
        }
    }
}
