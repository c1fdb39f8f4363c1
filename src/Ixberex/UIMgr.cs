/*
 * Turns a panel id into a live panel: the id's PanelData names the prefab, which is loaded once
 * and instantiated under this object, and the panel joins an open list whose last entry is the
 * top. Singleton panels are hidden and reused after closing; the others are destroyed on close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Opens and closes the registered panels. Asset bundles are not shipped, so both AB mode and
    /// Resources mode load the view through Resources.
    /// </summary>
    public class UIMgr : TMonoSingleton<UIMgr>
    {
        /// <summary>
        /// Loaded prefabs by id, so Resources.Load runs once per id.
        /// </summary>
        private readonly Dictionary<int, GameObject> m_Views = new Dictionary<int, GameObject>();
        /// <summary>
        /// Live instances of singleton panels, kept while hidden.
        /// </summary>
        private readonly Dictionary<int, AbstractPanel> m_Singletons = new Dictionary<int, AbstractPanel>();
        /// <summary>
        /// Open panels in opening order; the last one is the top.
        /// </summary>
        private readonly List<AbstractPanel> m_Opened = new List<AbstractPanel>();

        /// <summary>Resources.Load takes the path under this folder.</summary>
        private const string RESOURCES_FOLDER = "Resources/";

        public List<AbstractPanel> openPanels { get { return m_Opened; } }

        public void OpenPanel<T>(T id, params object[] args)
        {
            OpenTopPanel(id, null, args);
        }

        public void OpenTopPanel<T>(T id, Action<AbstractPanel> onOpen, params object[] args)
        {
            int uiID = Convert.ToInt32(id);
            PanelData data = UIDataTable.Get(uiID);
            if (data == null)
            {
                Log.e("Panel not registered: " + id);
                return;
            }

            // A new instance is made unless the panel is a singleton that already exists.
            if (!data.singleton || !m_Singletons.TryGetValue(uiID, out var panel))
            {
                if (!m_Views.TryGetValue(uiID, out var view))
                {
                    string path = string.Format(PanelData.PREFIX_PATH, data.prefabPath);
                    if (path.StartsWith(RESOURCES_FOLDER))
                    {
                        // Resources.Load takes the part after the folder: "Resources/UI/MsgBox"
                        // becomes "UI/MsgBox".
                        path = path.Substring(RESOURCES_FOLDER.Length);
                    }
                    view = Resources.Load<GameObject>(path);
                    m_Views[uiID] = view;
                }
                GameObject obj = Instantiate(view);
                obj.transform.parent = transform;
                obj.SetActive(true);
                panel = obj.GetComponent<AbstractPanel>();
                panel.uiID = uiID;
                if (data.singleton)
                {
                    m_Singletons[uiID] = panel;
                }
                panel.Init();
            }

            // Removing first means reopening an open panel moves it to the top instead of listing
            // it twice.
            m_Opened.Remove(panel);
            m_Opened.Add(panel);
            panel.gameObject.SetActive(true);
            panel.Open(args);
            if (onOpen != null)
            {
                onOpen(panel);
            }
        }

        public T FindTopPanel<T>()
        {
            if (m_Opened.Count == 0)
            {
                return default(T);
            }
            int id = m_Opened[m_Opened.Count - 1].uiID;
            // Enum types get the member with that value; other types are converted, e.g. to int.
            return (T)(typeof(T).IsEnum ? Enum.ToObject(typeof(T), id) : Convert.ChangeType(id, typeof(T)));
        }

        public void ClosePanel<T>(T id)
        {
            // Finds the first open panel with this id.
            var panel = m_Opened.Find(p => p.uiID == Convert.ToInt32(id));
            if (panel != null)
            {
                ClosePanel(panel);
            }
        }

        public void ClosePanel(AbstractPanel panel)
        {
            // Closing a panel that is not open does nothing.
            if (!m_Opened.Remove(panel))
            {
                return;
            }
            panel.Close();
            panel.gameObject.SetActive(false);
            if (!UIDataTable.Get(panel.uiID).singleton)
            {
                Destroy(panel.gameObject);
            }
        }
    }
}
