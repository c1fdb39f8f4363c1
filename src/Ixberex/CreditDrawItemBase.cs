/*
 * Shows one cell of the draw board: its icon and description come from the draw config row picked
 * by index. In test mode it also shows a debug panel. That panel listens for the draw refresh
 * event and shows how often this cell was drawn in the session, along with the saved piece totals.
 */
using UnityEngine;
using UnityEngine.UI;
using SydaTia.Game;

namespace Ixberex
{
    public class CreditDrawItemBase : MonoBehaviour
    {
        [SerializeField]
        private Image m_ImgIcon;

        [SerializeField]
        private Text m_TxtDes;

        /// <summary>
        /// Set by Init. GetData returns it, and the test handler reads its id and type.
        /// </summary>
        private TDCreditDrawItem m_Conf;

        [SerializeField] private GameObject testRoot;
        [SerializeField] private Text m_TextCount;
        [SerializeField] private Text m_TextCurTime;
        [SerializeField] private Text m_TextSaveTime;

        /// <summary>
        /// Counts in-session hits on this cell in test mode only. It is not saved.
        /// </summary>
        private int m_CurDrawTime = 0;

        public void Init(AbstractPanel panel, int _rwdId, bool _isTest = false)
        {
            m_Conf = TDCreditDrawItemTable.GetData(_rwdId);

            m_ImgIcon.sprite = panel.FindSprite(m_Conf.rwdIcon);
            m_TxtDes.text = m_Conf.des;
            m_ImgIcon.SetNativeSize();

            CheckSetTest(_isTest);
        }

        public TDCreditDrawItem GetData()
        {
            return m_Conf;
        }

        void CheckSetTest(bool _istest)
        {
            if (_istest)
            {
                testRoot.SetActive(true);
                // Unregistering before registering keeps a repeated Init from adding the handler
                // twice to the shared event system.
                TSingleton<EventSystem>.S.UnRegister(CreditEventID.CreditRefreshDrawTestDatas, TestCreditRefreshDrawTestDatas);
                TSingleton<EventSystem>.S.Register(CreditEventID.CreditRefreshDrawTestDatas, TestCreditRefreshDrawTestDatas);
            }
            else
            {
                TSingleton<EventSystem>.S.UnRegister(CreditEventID.CreditRefreshDrawTestDatas, TestCreditRefreshDrawTestDatas);
                testRoot.SetActive(false);
            }
        }

        void OnDestroy()
        {
            // The event system is a singleton that outlives this cell, so the handler has to be
            // removed when the cell is destroyed.
            TSingleton<EventSystem>.S.UnRegister(CreditEventID.CreditRefreshDrawTestDatas, TestCreditRefreshDrawTestDatas);
        }

        /// <summary>
        /// Every cell receives the event. para[0] is the drawn id, and only the matching cell
        /// counts a hit, but all cells refresh their text.
        /// </summary>
        void TestCreditRefreshDrawTestDatas(int key, params object[] para)
        {
            var rwdIndex = int.Parse(para[0].ToString());
            if (rwdIndex == m_Conf.id)
            {
                m_CurDrawTime++;
            }

            var savedata = DataClassHandler<CreditJackpotData>.data;

            // Any type not listed, such as the TV pieces, falls to default and leaves the count
            // texts unchanged.
            switch (m_Conf.type.GetStringEnum<PropertyType>())
            {
                case PropertyType.Coin:
                    m_TextCount.text = "";
                    m_TextSaveTime.text = "";
                    break;
                case PropertyType.CoinBagPiece:
                    // The chip total is shown with two decimals, for example 1.5 appears as 1.50.
                    m_TextCount.text = string.Format("当前获得数量:{0}", savedata.m_TotalCoinsChip.ToString("0.00"));
                    m_TextSaveTime.text = "";
                    break;
                case PropertyType.IphonePiece:
                    m_TextCount.text = string.Format("当前获得数量:{0}", savedata.m_PhoneChip.ToString("0.00"));
                    // Reads the saved draw count for this config id from the save data's draw item
                    // map.
                    m_TextSaveTime.text = string.Format("存档数量:{0}", savedata.GetDrawItemData()[m_Conf.id].m_DrawNum);
                    break;
                case PropertyType.IphoneSuperPiece:
                    m_TextCount.text = string.Format("当前获得数量:{0}", savedata.m_SuperPhoneChip.ToString("0.00"));
                    m_TextSaveTime.text = string.Format("存档数量:{0}", savedata.GetDrawItemData()[m_Conf.id].m_DrawNum);
                    break;
                default:
                    break;
            }

            m_TextCurTime.text = string.Format("当前抽到次数:{0}", m_CurDrawTime);
        }
    }
}
