/*
 * Shows a centered splash ad with a three-second countdown, then closes itself and calls back the
 * opener. Opening stores an optional Action from args[0], shows the ad and starts the timer. Each
 * tick updates the label, and at zero the same close path as the button runs. Closing hides the ad
 * and cancels any running timer.
 */
using TaurusXAdSdk.Api;
using DG.Tweening;
using Ixberex;
using System;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class SplashPanel : AbstractPanel
    {
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Text m_TxtClose;
        [SerializeField] private AdMixViewView m_AdView;

        private int m_CloseTimer = -1;
        private int m_CloseDuration = 3;

        private Action m_Listener;
        
        protected override void OnUIInit()
        {
            base.OnUIInit();
            
            m_BtnClose.onClick.AddListener(OnClickClose);
            m_AdView.BindAdInterface("SplashMixView");
            m_AdView.SetRetryParams(1, 2);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            if (args != null && args.Length > 0)
            {
                // The as cast leaves the listener null when args[0] is not an Action.
                m_Listener = args[0] as Action;
            }
            
            int bottomHeight = Mathf.Abs((int)m_AdView.GetComponent<RectTransform>().anchoredPosition.y);
            m_AdView.ShowAd(0, bottomHeight, AdPosition.Center);

            // A timer left from an earlier opening is cancelled before a new one starts.
            if (m_CloseTimer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_CloseTimer);
                m_CloseTimer = -1;
            }
                
            m_CloseTimer = TMonoSingleton<Timer>.S.Post2Really(OnCloseTick, 1, m_CloseDuration);
            m_TxtClose.text = m_CloseDuration.ToString();
        }
        
        protected override void OnClose()
        {
            base.OnClose();
            m_AdView.HideAd();
            if (m_CloseTimer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_CloseTimer);
                m_CloseTimer = -1;
            }
        }

        /// <summary>
        /// With duration 3, tick 1 shows "2" and tick 2 shows "1"; tick 3 shows "0", cancels the
        /// timer and closes the panel.
        /// </summary>
        private void OnCloseTick(int count)
        {
            int remain = Mathf.Max(0, m_CloseDuration - count);

            if (remain <= 0)
            {   
                m_TxtClose.text = "0";                
                
                TMonoSingleton<Timer>.S.Cancel(m_CloseTimer);
                m_CloseTimer = -1;
                
                OnClickClose();
                return;
            }

            m_TxtClose.text = remain.ToString();
        }
        
        private void OnClickClose()
        {
            CloseSelfPanel();
            
            // The listener is cleared after its call, so each stored callback runs at most once,
            // whether the close came from the button or from the countdown.
            if (m_Listener != null)
            {
                m_Listener.Invoke();
                m_Listener = null;
            }
        }
    }
}
