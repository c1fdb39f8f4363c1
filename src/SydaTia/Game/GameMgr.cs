using System;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The start component the player loads: the splash first, then the tables, the panels, the
    /// credit module and the play screen.
    /// </summary>
    public class GameMgr : MonoBehaviour
    {
        private void Start()
        {
            UIDataModule.RegisterStaticPanel();
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.SplashPanel, (Action)OnSplashClosed);
        }

        private void OnSplashClosed()
        {
            gameObject.AddComponent<TableModule>();
            gameObject.AddComponent<UIDataModule>();
            TMonoSingleton<CreditMgr>.S.Init();
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GamingPanel);
        }
    }
}
