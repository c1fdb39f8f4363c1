/*
 * Wraps the upgrade-item row for a level; a level without a row wraps null.
 */
namespace SydaTia.Game
{
    public static class PlayerInfoMgr
    {
        public static UpgradeItemData GetUpgradeItemData(int level)
        {
            return new UpgradeItemData(TDUpgradeItemTable.GetLvlItem(level));
        }
    }
}
