/*
 * Maps each slot assigned to m_Slots in the inspector to its array position, so MergeMgr can walk
 * the slots through dictAllSlots when it sums profit.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class DragnDropContainer : MonoBehaviour
    {
        [SerializeField] private DragnDropSlot[] m_Slots;

        private readonly Dictionary<int, DragnDropSlot> m_DictAllSlots = new Dictionary<int, DragnDropSlot>();

        /// <summary>Slot index to slot.</summary>
        public Dictionary<int, DragnDropSlot> dictAllSlots
        {
            get { return m_DictAllSlots; }
        }

        private void Awake()
        {
            // The map stays empty until Awake runs; a null m_Slots array throws here.
            for (int i = 0; i < m_Slots.Length; i++)
            {
                m_DictAllSlots.Add(i, m_Slots[i]);
            }
        }

        public void SetHoldingPanel(AbstractPanel panel)
        {
        }
    }
}
