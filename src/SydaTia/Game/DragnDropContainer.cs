using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class DragnDropContainer : MonoBehaviour
    {
        [SerializeField] private DragnDropSlot[] m_Slots;

        private Dictionary<int, DragnDropSlot> m_DictAllSlots;

        /// <summary>Slot index to slot.</summary>
        public Dictionary<int, DragnDropSlot> dictAllSlots
        {
            get
            {
                if (m_DictAllSlots == null)
                {
                    m_DictAllSlots = new Dictionary<int, DragnDropSlot>();
                    for (int i = 0; i < m_Slots.Length; i++)
                    {
                        m_DictAllSlots.Add(i, m_Slots[i]);
                    }
                }
                return m_DictAllSlots;
            }
        }

        /// <summary>The merge gameplay that would use the holding panel is not part of this code.</summary>
        public void SetHoldingPanel(AbstractPanel panel)
        {
        }
    }
}
