/*
 * Holds the saved achievement recorders and marks as rewarded the ones the server reports as done.
 */
using System.Collections.Generic;
using SydaTia.Game;

namespace Ixberex
{
    public class CreditAchievementData
    {
        public List<CreditTaskRecorder> recorders = new List<CreditTaskRecorder>();

        public CreditTaskRecorder GetAchieveRecorder(int id)
        {
            return recorders.Find(r => r.id == id);
        }

        /// <summary>Achievements the server has a record of are rewarded.</summary>
        public void UpdateNetData(List<CreditHttpPortData.Record> records)
        {
            foreach (CreditHttpPortData.Record record in records)
            {
                // A record's mission_id is mapped to an achievement config; a record with no
                // config, or whose config has no local recorder, is skipped.
                TDCreditAchievement conf = TDCreditAchievementTable.GetAchievementConf(record.mission_id);
                CreditTaskRecorder recorder = conf == null ? null : GetAchieveRecorder(conf.id);
                if (recorder != null)
                {
                    recorder.rewarded = true;
                }
            }
            // Saved once after the loop, even when no record matched or the list is empty.
            DataClassHandler<CreditLocalData>.data.SetDataDirty();
        }
    }
}
