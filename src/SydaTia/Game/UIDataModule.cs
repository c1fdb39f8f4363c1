/*
 * Registers UI panels with UIDataTable in two stages. The static RegisterStaticPanel adds only the
 * logo and splash panels, with the mode set by SetABMode switched off. OnComAwake registers
 * everything else. Both paths call InitUIPath before adding any panel, so the path prefixes are
 * already set. RegisterAllPanel turns SetABMode on for the main group and back off before the
 * credit login panel, so each panel is added under the mode in force when its call runs.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class UIDataModule : AbstractModule
    {
        public static void RegisterStaticPanel()
        {
            InitUIPath();
            // The mode is set to false before the logo and splash panels are added.
            UIDataTable.SetABMode(false);
            UIDataTable.AddPanelData<UIID>(UIID.LogoPanel, null, "LogoPanel/LogoPanel", true, 0);
			UIDataTable.AddPanelData<UIID>(UIID.SplashPanel, null, "LogoPanel/SplashPanel", true, 0);

        }
        protected override void OnComAwake()
        {
            InitUIPath();
            RegisterAllPanel();
        }

        private static void InitUIPath()
        {
            // Panels and pages get the same format string, which holds one {0} placeholder.
            PanelData.PREFIX_PATH = "Resources/UI/Panels/{0}";
            PageData.PREFIX_PATH = "Resources/UI/Panels/{0}";
        }

        private void RegisterAllPanel()
        {
            // Every AddPanelData call from here up to the SetABMode(false) call below is made with
            // the mode on.
            UIDataTable.SetABMode(true);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.FloatMessagePanel, null, "Common/FloatMessagePanel", true, 1);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.MsgBoxPanel, null, "Common/MsgBoxPanel", true, 1);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.HighlightMaskPanel, null, "Guide/HighlightMaskPanel", true, 0);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.GuideHandPanel, null, "Guide/GuideHandPanel", true, 0);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.MaskPanel, null, "Common/MaskPanel", true, 1);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.ColorFadeTransition, null, "Common/ColorFadeTransition", true, 1);
            UIDataTable.AddPanelData<SDKUI>(SDKUI.AdDisplayer, null, "Common/AdDisplayer", false, 1);
            UIDataTable.AddPanelData<SDKUI>(SDKUI.OfficialVersionAdPanel, null, "OfficialVersionAdPanel", true, 0);

            UIDataTable.AddPanelData<UIID>(UIID.GuideWordsPanel, null, "GamePanel/GuidePanel/GuideWordsPanel", true, 0);
            UIDataTable.AddPanelData<UIID>(UIID.WorldUIPanel, null, "GamePanel/WorldUIPanel/WorldUIPanel",true,1);

            UIDataTable.AddPanelData<EngineUI>(EngineUI.RatePanel, null, "GamePanel/RatePanel", true, 0);
            UIDataTable.AddPanelData<UIID>(UIID.GamingPanel, null, "GamePanel/GamingPanel/GamingPanel",true,1);
            UIDataTable.AddPanelData<UIID>(UIID.MainPanel, null, "GamePanel/MainPanel/MainPanel",true,1);
            UIDataTable.AddPanelData<UIID>(UIID.MyInfoPanel, null, "GamePanel/MyInfoPanel/MyInfoPanel", true, 0);
            UIDataTable.AddPanelData<UIID>(UIID.GetPropertyPanel, null, "GamePanel/GetPropertyPanel/GetPropertyPanel", true, 0);

            UIDataTable.AddPanelData<UIID>(UIID.GuidePropertyPanel, null, "GamePanel/GetPropertyPanel/GuidePropertyPanel", true, 0);

            UIDataTable.AddPanelData<UIID>(UIID.DrawPanel, null, "GamePanel/DrawPanel/DrawPanel", true, 0);
            UIDataTable.AddPanelData<UIID>(UIID.RulePanel, null, "GamePanel/RulePanel/RulePanel", true, 0);

            UIDataTable.AddPanelData<UIID>(UIID.OfflinePanel, null, "GamePanel/OfflinePanel/OfflinePanel", true, 0);
            UIDataTable.AddPanelData<UIID>(UIID.SettingPanel, null, "GamePanel/SettingPanel/SettingPanel", true, 0);
            UIDataTable.AddPanelData<UIID>(UIID.ShopPanel, null, "GamePanel/ShopPanel/ShopPanel", true, 0);
            UIDataTable.AddPanelData<UIID>(UIID.PrivacyPanel, null, "GamePanel/PrivacyPanel", true, 0);
            // Switching the mode off here means CreditLoginPanel is added with the mode off.
            // Moving this call would change the mode used for that panel.
            UIDataTable.SetABMode(false);

            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditLoginPanel, null, "CreditLoginPanel/CreditLoginPanel",true, 0);
            // The credit manager singleton registers its own panels after this module's list and
            // after the mode has been switched off.
            TMonoSingleton<CreditMgr>.S.RegisterPanels();
        }
    }
}
