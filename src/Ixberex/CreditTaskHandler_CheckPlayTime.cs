/*
 * Task handler that counts minutes of play. While registered, it runs a repeating 60-second timer.
 * Each tick sends a task trigger with no arguments, which this subclass counts as one more unit on
 * its recorder, and then sends a check event. The timer stops when the recorder reports it is
 * complete or when the handler is unregistered.
 */
namespace Ixberex
{
    public class CreditTaskHandler_CheckPlayTime : CreditTaskHandler
    {
        private int m_PlayTimer = -1;

        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            // Clears any existing timer first, so registering again does not leave two timers
            // running.
            CleanTimer();

            // The returned id is kept so CleanTimer can cancel it.
            m_PlayTimer = TMonoSingleton<Timer>.S.Post2Really(OnTimerOneMinute, 60f, -1);
        }

        protected override void OnEventTrigger(int key, params object[] args)
        {
            // The one-minute tick sends the trigger with no arguments; the base counts the others.
            if (args == null || args.Length == 0)
            {
                m_Recorder.AddCurrent(1);
            }

            // For the no-argument case the base returns at once, so the minute is not counted
            // twice.
            base.OnEventTrigger(key, args);
        }

        protected override void UnRegisterEvent()
        {
            base.UnRegisterEvent();

            CleanTimer();
        }

        private void CleanTimer()
        {
            // Ids above zero count as live; after cancelling, the id goes back to -1 so later
            // calls do nothing.
            if (m_PlayTimer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_PlayTimer);
                m_PlayTimer = -1;
            }
        }

        private void OnTimerOneMinute(int count)
        {
            // Once the task is complete, the timer stops and no further minutes are counted.
            if (m_Recorder.completed)
            {
                CleanTimer();
                return;
            }

            // Sends no arguments, which OnEventTrigger in this class treats as one elapsed minute.
            TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditTaskTrigger);
            TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditTaskChecked, m_Recorder);
        }
    }
}
