namespace Ixberex
{
    /// <summary>Analytics is an outside service: the events are logged.</summary>
    public class DataAnalysisMgr : TMonoSingleton<DataAnalysisMgr>
    {
        public void CustomEvent(string eventId, string label = null)
        {
            Log.i(string.Format("[Analytics] {0} {1}", eventId, label));
        }

        public void SatoriEvt_CheckIn(string day)
        {
            CustomEvent("CheckIn", day);
        }
    }
}
