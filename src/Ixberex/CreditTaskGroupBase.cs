/*
 * Base for a scrolling task list. Subclasses clone rows into m_ObjItems and then call InitItems,
 * which stores the panel and hides the template. UpdateItems redraws every clone from its stored
 * recorder, and ClearItems destroys the clones.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Ixberex
{
    public class CreditTaskGroupBase : MonoBehaviour
    {
        [SerializeField]
        protected CreditTaskItemBase m_ItemBase;

        [SerializeField]
        protected ScrollRect m_Scroll;

        /// <summary>
        /// Holds only the clones, never the template, so ClearItems leaves the template in place.
        /// </summary>
        protected List<GameObject> m_ObjItems = new List<GameObject>();
        /// <summary>
        /// Set by InitItems. UpdateItems passes it to each row.
        /// </summary>
        protected AbstractPanel m_HoldingPanel;

        public virtual void InitItems(AbstractPanel panel)
        {
            m_HoldingPanel = panel;
            m_ItemBase.gameObject.SetActive(false);
        }

        public void ClearItems()
        {
            m_ObjItems.ForEach(p => { Destroy(p); });
            m_ObjItems.Clear();
        }

        /// <summary>
        /// Has the event handler signature, so it can be registered directly. Each row is redrawn
        /// with its list position as its index.
        /// </summary>
        protected void UpdateItems(int key, params object[] args)
        {
            for (var i = 0; i < m_ObjItems.Count; i++)
            {
                m_ObjItems[i].GetComponent<CreditTaskItemBase>().UpdateItem(m_HoldingPanel, i);
            }
        }
    }
}
