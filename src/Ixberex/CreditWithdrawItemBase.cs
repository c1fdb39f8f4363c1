/*
 * Shows one withdrawal option's cash value and coin price. It exposes its index and required
 * points, and marks limited options with a badge.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class CreditWithdrawItemBase : MonoBehaviour
    {
        [SerializeField]
        private Text m_TxtCash;
        [SerializeField]
        private Image m_ImgNew;
        [SerializeField]
        private Text m_TxtPt;

        private int m_Index;
        private int m_NeedPt;

        /// <summary>
        /// Read-only copies of the values stored by UpdateItem.
        /// </summary>
        public int index { get { return m_Index; } }

        public int needPt { get { return m_NeedPt; } }

        public void UpdateItem(int index, CreditWithdrawItemData data)
        {
            m_Index = index;
            m_TxtCash.text = string.Format("{0}元", data.cash);
            m_NeedPt = data.needPt;
            m_TxtPt.text = string.Format("售价:{0}{1}", data.needPt, "金币");

            // The badge image is optional. When present, it shows only when limit equals 1.
            if (m_ImgNew != null)
            {
                m_ImgNew.gameObject.SetActive(data.limit == 1);
            }
        }
    }
}
