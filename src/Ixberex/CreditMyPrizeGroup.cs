/*
 * Binds each child prize row to the prize table row at the same position, and wires the address
 * button to open the prize address panel.
 */
using UnityEngine;
using UnityEngine.UI;
using SydaTia.Game;

namespace Ixberex
{
    public class CreditMyPrizeGroup : MonoBehaviour
    {
        public CreditActPrizeItemBase[] m_PrizeItemArray;
        [SerializeField]
        public Button m_BtnAddress;

        public void Init()
        {
            // Child i gets row i of the table, so the table needs at least as many rows as there
            // are child rows.
            m_PrizeItemArray = GetComponentsInChildren<CreditActPrizeItemBase>();
            for (int i = 0; i < m_PrizeItemArray.Length; i++)
            {
                m_PrizeItemArray[i].InitItem(TDCreditPrizeTable.dataList[i].id);
            }

            // The listener is added on every Init call.
            m_BtnAddress.onClick.AddListener(OnClickAddress);
        }

        void OnClickAddress()
        {
            TMonoSingleton<UIMgr>.S.OpenPanel<CreditUI>(CreditUI.CreditPrizeAddressPanel);
        }
    }
}
