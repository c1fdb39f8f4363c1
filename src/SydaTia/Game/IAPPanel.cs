/*
 * Holds a close button and a set of tab toggles. The close listener is added on each open and
 * removed on each close, so repeated openings do not stack duplicate handlers. The button calls
 * CloseSelfPanel directly, with no hide animation.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class IAPPanel:AbstractAnimPanel
	{
        [Header("MyFields")]
        [SerializeField]
        private Button m_BtnCloseUI;

        [SerializeField] 
        private Toggle[] m_Toggles;

        [SerializeField] 
        private Text m_Title;

        [SerializeField] 
        private Text m_GemTabText;

        [SerializeField] 
        private Text m_MemberTabText;

        [SerializeField] 
        private Text m_ProTabText;

        protected override void OnUIInit()
        {
			base.OnUIInit();
		}

		protected override void OnPanelOpen(params object[] args)
		{
			base.OnPanelOpen(args);
			m_BtnCloseUI.onClick.AddListener(OnClickCloseBtn);
        }

        protected override void OnClose()
        {
	        base.OnClose();
            m_BtnCloseUI.onClick.RemoveAllListeners();
        }

        private void OnClickCloseBtn()
        {
            CloseSelfPanel();
        }

        /// <summary>
        /// Turning a toggle on selects that tab; index must lie within m_Toggles.
        /// </summary>
        public void ChangeToggle(int index)
        {
            m_Toggles[index].isOn = true;
        }
    }
}
