/*
 * Base for UI panels. Init runs OnUIInit, Open stores its arguments, resets scale and runs
 * OnPanelOpen, and Close runs OnClose before undoing what the panel set up while it was open.
 * Events added through RegisterEvent and panels opened through OpenDependPanel are kept in two
 * lists, so Close can unregister the events, close those panels and then empty both lists.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Ixberex
{
    public class AbstractPanel : MonoBehaviour
    {
        private readonly List<KeyValuePair<int, OnEvent>> m_Events = new List<KeyValuePair<int, OnEvent>>();
        private readonly List<int> m_DependPanels = new List<int>();

        public int uiID { get; internal set; }
        public object[] openArgs { get; private set; }

        internal void Init()
        {
            OnUIInit();
        }

        internal void Open(object[] args)
        {
            openArgs = args;
            // Stops any running tween, such as an unfinished hide-shrink, and restores full scale
            // so a panel reopened mid-animation shows at normal size.
            transform.DOKill();
            transform.localScale = Vector3.one;
            OnPanelOpen(args);
        }

        internal void Close()
        {
            OnClose();
            m_Events.ForEach(e => TSingleton<EventSystem>.S.UnRegister(e.Key, e.Value));
            m_Events.Clear();
            m_DependPanels.ForEach(id => TMonoSingleton<UIMgr>.S.ClosePanel(id));
            m_DependPanels.Clear();
        }

        protected virtual void OnUIInit()
        {
        }

        protected virtual void OnPanelOpen(params object[] args)
        {
        }

        protected virtual void OnClose()
        {
        }

        /// <summary>Unregistered when the panel closes; a handler already registered for the key is not added twice.</summary>
        public void RegisterEvent<T>(T key, OnEvent f)
        {
            // Keys are stored as ints, so an enum key and its numeric value count as the same key;
            // Contains compares the key and the delegate together.
            KeyValuePair<int, OnEvent> e = new KeyValuePair<int, OnEvent>(System.Convert.ToInt32(key), f);
            if (m_Events.Contains(e))
            {
                return;
            }
            m_Events.Add(e);
            TSingleton<EventSystem>.S.Register(e.Key, f);
        }

        public Sprite FindSprite(string spriteName)
        {
            return Resources.Load<Sprite>(spriteName);
        }

        public void CloseSelfPanel()
        {
            TMonoSingleton<UIMgr>.S.ClosePanel(this);
        }

        /// <summary>Opens another panel that closes together with this one.</summary>
        public void OpenDependPanel<T>(T id)
        {
            TMonoSingleton<UIMgr>.S.OpenPanel(id);
            m_DependPanels.Add(System.Convert.ToInt32(id));
        }
    }
}
