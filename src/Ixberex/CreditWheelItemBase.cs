/*
 * Labels one wheel slice from its config, showing the amount with a localized unit or a losing
 * text, and always hides the icon.
 */
using UnityEngine;
using UnityEngine.UI;
using SydaTia.Game;

namespace Ixberex
{
    public class CreditWheelItemBase : MonoBehaviour
    {
        [SerializeField]
        private Text m_TxtDes;

        [SerializeField]
        private Image m_ImgIcon;

        public void UpdateItem(AbstractPanel panel, TDCreditWheel conf, int index)
        {
            // Amounts above zero show the amount above the unit. Zero or negative amounts show the
            // losing text.
            m_TxtDes.text = conf.amount > 0 ? string.Format("{0}\n{1}", conf.amount,TDCreditLanguageTable.GetFormat("spin_unit")) : TDCreditLanguageTable.GetFormat("spin_losing");
            m_ImgIcon.gameObject.SetActive(false);
        }
    }
}
