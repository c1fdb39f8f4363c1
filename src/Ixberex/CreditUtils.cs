/*
 * Date and mission-id helpers for the credit feature.
 */
using System;

namespace Ixberex
{
    public static class CreditUtils
    {
        private const string DAMPING_SUFFIX = "_d";

        public static string Today()
        {
            return DateTime.Now.ToString("yyyy-MM-dd");
        }

        /// <summary>The mission's id at the current coin-damping level: serverId at level 0, else serverId_d{level}.</summary>
        public static string GetStagedMissionId(string serverId)
        {
            int lvl = TSingleton<CreditRemoteConfMgr>.S.coinDampingHandler.coinDampingLvl;
            return lvl == 0 ? serverId : serverId + DAMPING_SUFFIX + lvl;
        }

        /// <summary>
        /// Reverses GetStagedMissionId: daily_d2 gives daily. An id with no _d, or with non-numeric
        /// text after it such as a_dx, comes back unchanged, and the index &gt; 0 check keeps an id
        /// that starts with _d unchanged too.
        /// </summary>
        public static string GetOriginMissionId(string missionId)
        {
            int index = missionId.LastIndexOf(DAMPING_SUFFIX, StringComparison.Ordinal);
            if (index > 0 && int.TryParse(missionId.Substring(index + DAMPING_SUFFIX.Length), out _))
            {
                return missionId.Substring(0, index);
            }
            return missionId;
        }
    }
}
