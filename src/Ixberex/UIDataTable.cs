using System;
using System.Collections.Generic;

namespace Ixberex
{
    public static class UIDataTable
    {
        private static readonly Dictionary<int, PanelData> m_Panels = new Dictionary<int, PanelData>();

        /// <summary>Asset bundles are not shipped: in either mode the views load through Resources.</summary>
        public static void SetABMode(bool abMode)
        {
        }

        /// <summary>The bundle and the layer are not used: views load through Resources and are not layered.</summary>
        public static void AddPanelData<T>(T id, string bundle, string path, bool singleton, int layer)
        {
            m_Panels[Convert.ToInt32(id)] = new PanelData { prefabPath = path, singleton = singleton };
        }

        public static PanelData Get(int uiID)
        {
            PanelData data;
            if (m_Panels.TryGetValue(uiID, out data))
            {
                return data;
            }
            return null;
        }
    }
}
