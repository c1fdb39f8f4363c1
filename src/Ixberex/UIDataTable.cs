using System;
using System.Collections.Generic;

namespace Ixberex
{
    public class PanelData
    {
        public static string PREFIX_PATH = "{0}";

        public int uiID;
        public string bundleName;
        public string prefabPath;
        public bool singleton;
        public int layer;
        public bool abMode;
    }

    public class PageData
    {
        public static string PREFIX_PATH = "{0}";
    }

    public static class UIDataTable
    {
        private static readonly Dictionary<int, PanelData> s_Panels = new Dictionary<int, PanelData>();
        private static bool s_ABMode;

        public static void SetABMode(bool abMode)
        {
            s_ABMode = abMode;
        }

        public static void AddPanelData<T>(T id, string bundle, string path, bool singleton, int layer)
        {
            int uiID = Convert.ToInt32(id);
            s_Panels[uiID] = new PanelData { uiID = uiID, bundleName = bundle, prefabPath = path, singleton = singleton, layer = layer, abMode = s_ABMode };
        }

        public static PanelData Get(int uiID)
        {
            return s_Panels.TryGetValue(uiID, out var data) ? data : null;
        }
    }
}
