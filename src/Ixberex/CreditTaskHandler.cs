/*
 * Base task handler that ties one CreditTaskRecorder to task trigger events. RegisterHandler
 * stores the recorder and then subscribes, so the recorder is in place before any event arrives.
 * When a trigger names the recorder's task type, the handler adds the given count to the recorder
 * and sends an event to signal the change. Subclasses can extend subscription, unsubscription and
 * trigger handling.
 */
namespace Ixberex
{
    public class CreditTaskHandler
    {
        protected CreditTaskRecorder m_Recorder;

        protected virtual void RegisterEvent()
        {
            TSingleton<EventSystem>.S.Register(CreditEventID.OnCreditTaskTrigger, OnEventTrigger);
        }

        protected virtual void UnRegisterEvent()
        {
            TSingleton<EventSystem>.S.UnRegister(CreditEventID.OnCreditTaskTrigger, OnEventTrigger);
        }

        /// <summary>
        /// Empty hook for subclasses.
        /// </summary>
        protected virtual void LoadCurrentNum()
        {
        }

        protected virtual void OnEventTrigger(int key, params object[] args)
        {
            // Triggers without arguments carry no task type and are ignored here.
            if (args == null || args.Length == 0)
                return;

            string evt = args[0].ToString();

            // args[0] is compared as a string with the recorder's task type name, so only the
            // handler for that type counts the event.
            if (evt == m_Recorder.GetTaskType().ToString())
            {
                int num = 1;

                // An optional second argument gives the amount. Example: a trigger with the
                // matching type and 3 adds 3; with no second argument it adds 1. A non-numeric
                // value makes int.Parse throw.
                if (args.Length > 1)
                {
                    num = int.Parse(args[1].ToString());
                }

                m_Recorder.AddCurrent(num);

                TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditTaskChecked, m_Recorder);
            }
        }

        /// <summary>
        /// Must be called before events can reach OnEventTrigger, which reads m_Recorder.
        /// </summary>
        public void RegisterHandler(CreditTaskRecorder r)
        {
            m_Recorder = r;
            RegisterEvent();
        }

        public void UnRegisterHandler()
        {
            UnRegisterEvent();
        }
    }
}
