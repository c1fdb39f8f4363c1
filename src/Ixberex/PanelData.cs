/*
 * Registry entry for a panel: its prefab path and whether one instance is reused.
 */
namespace Ixberex
{
    public class PanelData
    {
        public static string PREFIX_PATH = "{0}";

        public string prefabPath;
        public bool singleton;
    }
}
