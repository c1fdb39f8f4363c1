/*
 * Fills a scroll list with one cloned task row for each daily task recorder. It then redraws every
 * row whenever a task reward is verified or a task is checked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using SydaTia.Game;

namespace Ixberex
{
    public class CreditDailyTaskGroup : CreditTaskGroupBase
    {
        public override void InitItems(AbstractPanel panel)
        {
            // Both events go to the base UpdateItems, which redraws each clone from the recorder
            // it stored on the first pass.
            panel.RegisterEvent(CreditEventID.OnCreditTaskRewardVerified, UpdateItems);
            panel.RegisterEvent(CreditEventID.OnCreditTaskChecked, UpdateItems);
            int index = 0;

            Dictionary<int, CreditDailyTaskRecorder> recorders = DataClassHandler<CreditLocalData>.data.taskData.GetDailyMap();
            foreach (CreditDailyTaskRecorder recorder in recorders.Values)
            {
                // Each clone is made from the template while the template is still active, so the
                // clones start out visible.
                var obj = GameObject.Instantiate(m_ItemBase.gameObject);
                obj.transform.parent = m_Scroll.content;
                obj.transform.ResetTrans(1, true);
                m_ObjItems.Add(obj);
                obj.GetComponent<CreditTaskItemBase>().UpdateItem(panel, recorder, index);
                ++index;
            }

            // Runs after the loop, so the template is hidden only once the clones have been made.
            // It also stores the panel that later redraws need.
            base.InitItems(panel);
        }
    }
}
