/*
 * Base for text localizers: each time the component is enabled it calls Translate, which
 * subclasses override to fill m_Text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class AutoTranslation : MonoBehaviour
    {
        public Text m_Text;
        public string m_Key;
        public string[] m_Value = new string[0];

        private void OnEnable()
        {
            Translate();
        }

        public virtual void Translate()
        {
        }
    }
}
