/*
 * Fills a Text with the credit language table's entry for m_Key, formatted with m_Value. It looks
 * for the Text on this object if none is set, and logs if there is none.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using SydaTia.Game;

namespace Ixberex
{
    public class AutoTranslation_Credit : AutoTranslation
    {
        public override void Translate()
        {
            if (m_Text == null)
            {
                m_Text = GetComponent<Text>();
            }

            if (m_Text == null)
            {
                Log.e("Not Find Text Componment On:" + gameObject.name);
                return;
            }

            m_Text.text = TDCreditLanguageTable.GetFormat(m_Key, m_Value);
        }
    }
}
