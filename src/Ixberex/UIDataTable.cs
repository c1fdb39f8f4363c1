/*
 * Maps a panel id, converted to int, to its PanelData; UIMgr reads it when opening and closing
 * panels. Adding an id again replaces its entry, and Get gives null for an id never added.
 */
using System;
using System.Collections.Generic;

namespace Ixberex
{
    public static class UIDataTable
    {
        private static readonly Dictionary<int, PanelData> m_Panels = new Dictionary<int, PanelData>();

        /// <summary>Asset bundles are not shipped: views load through Resources.</summary>
        public static void SetABMode(bool abMode)
        {
        }

        public static void AddPanelData<T>(T id, string bundle, string path, bool singleton, int layer)
        {
            m_Panels[Convert.ToInt32(id)] = new PanelData { prefabPath = path, singleton = singleton };
        }

        public static PanelData Get(int uiID)
        {
            return m_Panels.TryGetValue(uiID, out var data) ? data : null;
        }
    }
}
