/*
 * Panel whose animated hide shrinks it to zero scale over 0.2 seconds, then calls the
 * OnPanelHideComplete hook.
 */
using DG.Tweening;
using UnityEngine;

namespace Ixberex
{
    public class AbstractAnimPanel : AbstractPanel
    {
        public void HideSelfWithAnim()
        {
            transform.DOKill();
            transform.DOScale(Vector3.zero, 0.2f).OnComplete(OnPanelHideComplete);
        }

        protected virtual void OnPanelHideComplete()
        {
        }
    }
}
