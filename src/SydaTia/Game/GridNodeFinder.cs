using System.Linq;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>Finds a grid slot of the open GamingPanel, for the tutorial hints.</summary>
    public class GridNodeFinder : IUINodeFinder
    {
        private readonly string m_Index;

        public GridNodeFinder(string index)
        {
            m_Index = index;
        }

        public Transform FindNode()
        {
            GamingPanel panel = TMonoSingleton<UIMgr>.S.openPanels.OfType<GamingPanel>().FirstOrDefault();
            return panel == null ? null : panel.FindGrid(m_Index);
        }
    }
}
