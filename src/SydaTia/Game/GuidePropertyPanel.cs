/*
 * Shows a guide reward popup with an icon and a coin amount. It opens the mask panel as a
 * dependency and fills itself from args. After its hide animation ends it closes itself, and on
 * close it sends OnGuidePropertyComplete.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class GuidePropertyPanel : AbstractAnimPanel
    {
        [SerializeField] private Image m_ImgIcon;
        [SerializeField] private Text m_TxtMainValue;
        [SerializeField] private Button m_BtnClose;
        
        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_BtnClose.onClick.AddListener(OnClickClose);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
            
            DealWithArgs(args);
        }

        private void DealWithArgs(params object[] args)
        {
            // args[0] is a sprite name and args[1] a BigInteger amount shown in short form; with
            // fewer than two args the panel keeps whatever it showed before.
            if (args == null || args.Length <= 1)
            {
                return;
            }
              
            m_ImgIcon.sprite = FindSprite(args[0].ToString());
            m_ImgIcon.SetNativeSize();
            
            string reward = BigIntToShortHelper.BigToShortString(new BigInteger(args[1].ToString()));
            m_TxtMainValue.text = string.Format("获得{0}金币!", reward);
        }
        
        protected override void OnClose()
        {
            base.OnClose();
            
            TSingleton<EventSystem>.S.Send(EventID.OnGuidePropertyComplete);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            
            CloseSelfPanel();
        }
        
        private void OnClickClose()
        {
            // Only starts the hide animation; OnPanelHideComplete then closes the panel.
            HideSelfWithAnim();
        }
    }
}
