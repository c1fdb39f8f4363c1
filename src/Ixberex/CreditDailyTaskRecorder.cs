namespace Ixberex
{
    /// <summary>A daily task's mission is staged by the coin-damping level.</summary>
    public class CreditDailyTaskRecorder : CreditTaskRecorder
    {
        protected override string GetMissionId()
        {
            return CreditUtils.GetStagedMissionId(serverId);
        }
    }
}
