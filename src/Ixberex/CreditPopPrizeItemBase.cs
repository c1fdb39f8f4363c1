/*
 * A floating coin bubble that scales in, bobs up and down, and submits its coin amount to the
 * server once when clicked, then shrinks away.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using DG.Tweening;

namespace Ixberex
{
    public class CreditPopPrizeItemBase : WorldUIBindPos
    {
        [SerializeField]
        private Button m_BtnCoin;
        [SerializeField]
        private Text m_TxtGas;

        private bool m_Clicked;
        private int m_Reward;
        private bool m_IsShowing;

        private void Awake()
        {
            // Starts at zero scale, so it stays invisible until Show.
            transform.localScale = Vector3.zero;
        }

        private void OnEnable()
        {
            m_BtnCoin.onClick.AddListener(OnClickCoin);
        }

        private void OnDisable()
        {
            // Removing all listeners on disable pairs with the add on enable, so re-enabling
            // leaves a single listener.
            m_BtnCoin.onClick.RemoveAllListeners();
        }

        public void Show(int count)
        {
            m_IsShowing = true;
            m_Reward = count;
            m_Clicked = false;
            m_TxtGas.text = string.Format("+{0}", count);
            transform.localScale = Vector3.zero;
            // Killing the running tweens lets a repeated Show restart cleanly instead of stacking
            // scale and bob tweens.
            m_TxtGas.DOKill();
            transform.DOKill();

            m_TxtGas.DOFade(1, 0.05f);
            // After the 0.5 s pop-in, it moves up 10 units over 1 s and back, looping with no end.
            transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                transform
                    .DOLocalMove(transform.localPosition + Vector3.up * 10, 1)
                    .SetLoops(-1, LoopType.Yoyo);
            });
        }

        public void Hide()
        {
            // The guard stops a repeated Hide from restarting the shrink tween.
            if (!m_IsShowing)
            {
                return;
            }

            m_IsShowing = false;
            // This also stops the endless bob loop started in Show.
            transform.DOKill();
            transform.DOScale(Vector3.zero, 0.1f);
        }

        public void OnClickCoin()
        {
            // Blocks duplicate submissions until the next Show resets the flag.
            if (m_Clicked)
            {
                return;
            }
            m_Clicked = true;

            TSingleton<CreditServerMgr>.S.MissionSubmit("daily_popcoin", m_Reward);
            Hide();

            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("PopPrizeClick", gameObject.name);
        }
    }
}
