/*
 * Post2Really queues an item whose first firing is one interval away, Cancel drops it by id, and
 * Update fires every due item each frame, passing the firing count to its callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Repeating callbacks on unscaled time. Ids start at 1, so callers can test id > 0.
    /// </summary>
    public class Timer : TMonoSingleton<Timer>
    {
        private class Item
        {
            public int id;
            /// <summary>
            /// Zero or less repeats forever; otherwise the item is dropped on its repeat-th firing.
            /// </summary>
            public int repeat;
            public int count;
            public float interval;
            public float next;
            public Action<int> f;
        }

        private readonly List<Item> m_Items = new List<Item>();
        private int m_LastId;

        public int Post2Really(Action<int> f, float interval, int repeat)
        {
            m_LastId++;
            Item item = new Item { id = m_LastId, f = f, interval = interval, repeat = repeat, next = Time.realtimeSinceStartup + interval };
            m_Items.Add(item);
            return item.id;
        }

        public void Cancel(int id)
        {
            m_Items.RemoveAll(i => i.id == id);
        }

        private void Update()
        {
            // Iterates a copy, so callbacks may post or cancel items without breaking the loop.
            foreach (var item in m_Items.ToArray())
            {
                // Catches up within one frame: with interval 1 and repeat 3 posted at time 10, a
                // frame at 13.2 fires counts 1, 2 and 3; the Contains check stops the loop once
                // the item is removed or cancelled.
                while (m_Items.Contains(item) && Time.realtimeSinceStartup >= item.next)
                {
                    item.count++;
                    item.next += item.interval;
                    if (item.repeat > 0 && item.count >= item.repeat)
                    {
                        m_Items.Remove(item);
                    }
                    item.f(item.count);
                }
            }
        }
    }
}
