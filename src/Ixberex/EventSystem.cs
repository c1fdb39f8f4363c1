/*
 * A process-wide dispatcher from an int key to a multicast OnEvent delegate; enum keys are turned
 * into their int value by Convert.ToInt32 on every call.
 */
using System;
using System.Collections.Generic;

namespace Ixberex
{
    public delegate void OnEvent(int key, params object[] param);

    /// <summary>
    /// Events keyed by any enum's int value, so the event enums must not overlap.
    /// </summary>
    public class EventSystem : TSingleton<EventSystem>
    {
        private readonly Dictionary<int, OnEvent> m_Events = new Dictionary<int, OnEvent>();

        public void Register<T>(T key, OnEvent f)
        {
            int k = Convert.ToInt32(key);
            m_Events.TryGetValue(k, out var e);
            // Combining onto a missing entry starts from null, so the first handler stands alone;
            // registering one handler twice makes it fire twice.
            m_Events[k] = e + f;
        }

        public void UnRegister<T>(T key, OnEvent f)
        {
            int k = Convert.ToInt32(key);
            if (m_Events.TryGetValue(k, out var e))
            {
                m_Events[k] = e - f;
            }
        }

        public void Send<T>(T key, params object[] args)
        {
            int k = Convert.ToInt32(key);
            // Removing the last handler leaves a null entry in the dictionary, which this check
            // skips.
            if (m_Events.TryGetValue(k, out var e) && e != null)
            {
                e(k, args);
            }
        }
    }
}
