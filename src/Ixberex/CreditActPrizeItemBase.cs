/*
 * UI row for one credit prize: InitItem looks up the prize config by id and shows its name and its
 * icon, loaded from Resources.
 */
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class CreditActPrizeItemBase : MonoBehaviour
    {
        [SerializeField] private Image m_ImgIcon;
        [SerializeField] private Text m_TxtName;

        public void InitItem(int id)
        {
            TDCreditPrize conf = TDCreditPrizeTable.GetData(id);
            m_ImgIcon.sprite = Resources.Load<Sprite>(conf.icon);
            m_TxtName.text = conf.name;
        }
    }
}
