using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class AutoTranslation : MonoBehaviour
    {
        public Text m_Text;
        public string m_Key;
        /// <summary>Empty, never null, when a view leaves it unset, as Unity hands in a serialized array.</summary>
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
