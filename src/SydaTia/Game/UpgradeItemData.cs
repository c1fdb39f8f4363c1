/*
 * Wraps one TDUpgradeItem row; GetUnlockPrize reads through it and throws if the row is null.
 */
namespace SydaTia.Game
{
    public class UpgradeItemData
    {
        private readonly TDUpgradeItem m_Conf;

        public UpgradeItemData(TDUpgradeItem conf)
        {
            m_Conf = conf;
        }

        public int GetUnlockPrize()
        {
            return m_Conf.unlockPrize;
        }
    }
}
