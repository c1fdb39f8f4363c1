/*
 * Picks a wheel slot index at random, weighted by the weight column in TDCreditWheelTable.
 */
using System;
using System.Collections.Generic;
using SydaTia.Game;
using UnityEngine;

namespace Ixberex
{
    public class CreditWheelMgr : TSingleton<CreditWheelMgr>
    {
        public void Init()
        {
        }

        /// <summary>
        /// Cumulative weight sums, built once on first use, so later table changes are not picked
        /// up.
        /// </summary>
        private List<int> m_LstWeights;
        public int GetRandomTarId()
        {
            if (m_LstWeights == null)
            {
                int totalWeight = 0;
                m_LstWeights = new List<int>();
                for (int i = 0; i < TDCreditWheelTable.count; i++)
                {
                    totalWeight += TDCreditWheelTable.dataList[i].weight;
                    m_LstWeights.Add(totalWeight);
                }
            }

            // Example: weights 3, 5 and 2 give sums of 3, 8 and 10, and r = 4 returns index 1.
            int r = RandomHelper.Range(0, m_LstWeights[m_LstWeights.Count - 1]);
            for (int i = 0; i < m_LstWeights.Count; i++)
            {
                if (r < m_LstWeights[i])
                {
                    return i;
                }
            }
            return 0;
        }
    }
}
