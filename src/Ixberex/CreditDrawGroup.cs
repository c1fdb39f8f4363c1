/*
 * Runs one draw on a board of reward cells. StartDraw picks a random reward id, shows a cover
 * image and either moves the cover round the board in a coroutine or, in test mode, ends at once.
 * EndDraw credits the reward by its configured type. Piece rewards are stored locally and the
 * result popup opens straight away. A coin reward is sent to the server and finished later by
 * AddCoinReward when OnJackPotActDone arrives, or by OnCreditRequestTimeout. The caller's callback
 * is kept in m_Callback and cleared after it runs, so each draw invokes it at most once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SydaTia.Game;

namespace Ixberex
{
    public class CreditDrawGroup : MonoBehaviour
    {
        [SerializeField]
        private Image m_CoverImg;

        [SerializeField]
        private List<CreditDrawItemBase> m_RwdItemList = new List<CreditDrawItemBase>();

        /// <summary>
        /// Id of the reward picked for the current draw. It is used both as a draw table key and as
        /// a board position.
        /// </summary>
        private int m_RwdId;
        /// <summary>
        /// Used only in ResetChooseList, to wrap the last id round to an empty final lap.
        /// </summary>
        private const int REWARD_TOTAL_NUM = 8;
        /// <summary>
        /// Starts as true, so IsDrawStop reports the board as idle before the first draw.
        /// </summary>
        private bool m_DrawStop = true;
        /// <summary>
        /// A pending completion callback. Whichever path finishes the draw first runs it and sets
        /// it to null.
        /// </summary>
        private Action m_Callback;
        /// <summary>
        /// Only its length matters. It sets how many steps the cover takes on the last lap.
        /// </summary>
        private List<Transform> m_ChooseList = new List<Transform>();
        private CreditJackpotData m_SaveData;
        private AbstractPanel m_ParentPanel;
        private bool m_IsTest;

        public void Init(AbstractPanel _parentPanel, bool _istest = false)
        {
            m_IsTest = _istest;
            m_ParentPanel = _parentPanel;
            // The coin reward result arrives through this panel event, after CheckAddReward has
            // submitted the mission.
            m_ParentPanel.RegisterEvent(CreditEventID.OnJackPotActDone, AddCoinReward);
            _parentPanel.RegisterEvent(CreditEventID.OnCreditRequestTimeout, OnCreditRequestTimeout);

            InitItems();
        }

        /// <summary>
        /// Acts only while a draw's callback is still pending. It runs the callback, adds one to
        /// the drawn count, lowers the current draw count and hides the cover.
        /// </summary>
        private void OnCreditRequestTimeout(int key, params object[] param)
        {
            if (m_Callback != null)
            {
                CallBack();
                DataClassHandler<CreditJackpotData>.data.AddDrawnCount(1);
                DataClassHandler<CreditJackpotData>.data.SubCurrentDrawCount();
                m_CoverImg.gameObject.SetActive(false);
                m_Callback = null;
            }
        }

        /// <summary>
        /// Moves the cover over every cell three times at 0.05 s a step, then takes
        /// ChooseList.Count slower steps at 0.1 s. Example with 8 cells and reward id 3: the last
        /// lap is 4 steps, so the cover stops on cell 3 after 1.2 + 0.4 + 0.1 = 1.7 s.
        /// </summary>
        IEnumerator CoverImgMove()
        {
            for (var i = 0; i < m_RwdItemList.Count; i++)
            {
                m_CoverImg.transform.position = m_RwdItemList[i].transform.position;
                yield return new WaitForSeconds(0.05f);
            }

            for (var i = 0; i < m_RwdItemList.Count; i++)
            {
                m_CoverImg.transform.position = m_RwdItemList[i].transform.position;
                yield return new WaitForSeconds(0.05f);
            }

            for (var i = 0; i < m_RwdItemList.Count; i++)
            {
                m_CoverImg.transform.position = m_RwdItemList[i].transform.position;
                yield return new WaitForSeconds(0.05f);
            }

            // Loops over the choose list count but reads board cells, so the cover stops on cell
            // Count − 1.
            for (var i = 0; i < m_ChooseList.Count; i++)
            {
                m_CoverImg.transform.position = m_RwdItemList[i].transform.position;
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.1f);
            EndDraw();
        }

        private int GetRwdId()
        {
            // 完全随机
            return TSingleton<CreditDrawMgr>.S.GetRandomDrawId();
        }

        /// <summary>
        /// Rebuilds the list to hold (id + 1) % 8 cells. Id 3 gives 4 entries. Id 7 gives 0, so the
        /// cover stays on cell 7 where the third lap ended.
        /// </summary>
        private void ResetChooseList()
        {
            m_ChooseList.Clear();

            for (var i = 0; i < (m_RwdId + 1) % REWARD_TOTAL_NUM; i++)
            {
                m_ChooseList.Add(m_RwdItemList[i].transform);
            }
        }

        private void CheckAddReward()
        {
            // Fetches the jackpot save data lazily on the first reward and keeps it for later
            // draws.
            if (m_SaveData == null)
            {
                m_SaveData = DataClassHandler<CreditJackpotData>.data;
            }

            var confitem = TDCreditDrawItemTable.GetData(m_RwdId);

            // The config type string is turned into a PropertyType to choose how the reward is
            // credited.
            switch (confitem.type.GetStringEnum<PropertyType>())
            {
                case PropertyType.Coin:
                    // A coin reward only submits to the server. The cover stays visible and the
                    // callback stays pending until AddCoinReward or the timeout handler runs.
                    TSingleton<CreditServerMgr>.S.MissionSubmit(confitem.portId);
                    break;
                case PropertyType.CoinBagPiece:
                    m_SaveData.AddCoinBagPiece(confitem.amount);
                    m_CoverImg.gameObject.SetActive(false);
                    CallBack();
                    TMonoSingleton<UIMgr>.S.OpenPanel<CreditUI>(
                        CreditUI.CreditJackpotPopPanel,
                        m_RwdId);
                    break;
                case PropertyType.IphonePiece:
                case PropertyType.TvPiece:
                    // Phone and TV pieces both add to the same phone chip total.
                    m_SaveData.AddPhoneChips(confitem.amount);
                    m_CoverImg.gameObject.SetActive(false);
                    // The per-item draw count grows only when the save data has an entry for this
                    // id.
                    m_SaveData.GetSingleDrawItemData(confitem.id)?.AddOneTime();
                    CallBack();
                    TMonoSingleton<UIMgr>.S.OpenPanel<CreditUI>(CreditUI.CreditJackpotPopPanel, m_RwdId);
                    break;
                case PropertyType.IphoneSuperPiece:
                case PropertyType.TvSuperPiece:
                    m_SaveData.AddSuperPhoneChips(confitem.amount);
                    m_CoverImg.gameObject.SetActive(false);
                    m_SaveData.GetSingleDrawItemData(confitem.id)?.AddOneTime();
                    CallBack();
                    TMonoSingleton<UIMgr>.S.OpenPanel<CreditUI>(CreditUI.CreditJackpotPopPanel, m_RwdId);
                    break;
                // Any other type credits nothing and leaves the callback pending.
                default:
                    break;
            }
        }

        private void EndDraw()
        {
            // The flag is set before the reward is handled, so IsDrawStop already returns true
            // while the popup opens.
            m_DrawStop = true;
            CheckAddReward();

            if (m_IsTest)
            {
                // In test mode this tells every board cell which id was drawn, so each cell can
                // refresh its debug counts.
                TSingleton<EventSystem>.S.Send(CreditEventID.CreditRefreshDrawTestDatas, m_RwdId);
            }
        }

        void CallBack()
        {
            if (m_Callback != null)
            {
                m_Callback();
                m_Callback = null;
            }
        }

        /// <summary>
        /// Expects the item id in args[0] and the reward in args[1]. Events with fewer than two
        /// arguments, or an id with no achievement config, are ignored.
        /// </summary>
        private void AddCoinReward(int key, params object[] args)
        {
            if (args != null && args.Length > 1)
            {
                string item_id = args[0].ToString();
                string reward = args[1].ToString();

                if (TDCreditDrawItemTable.GetAchievementConf(item_id) == null)
                {
                    return;
                }

                m_CoverImg.gameObject.SetActive(false);
                CallBack();
                // The popup receives the drawn id together with the server's item id and reward
                // strings.
                TMonoSingleton<UIMgr>.S.OpenPanel<CreditUI>(CreditUI.CreditJackpotPopPanel, m_RwdId, item_id, reward);

                if (m_IsTest)
                {
                    TSingleton<EventSystem>.S.Send(CreditEventID.CreditRefreshDrawTestDatas, m_RwdId);
                }
            }
        }

        public void StartDraw(Action _callback)
        {
            m_RwdId = GetRwdId();
            m_DrawStop = false;
            ResetChooseList();

            // A null callback leaves any callback that is still pending in place.
            if (_callback != null)
            {
                m_Callback = _callback;
            }

            m_CoverImg.gameObject.SetActive(true);
            // Test mode skips the animation, so the reward is handled in the same call.
            if (m_IsTest)
            {
                EndDraw();
            }
            else
            {
                StartCoroutine(CoverImgMove());
            }
        }

        /// <summary>
        /// Returns false only between StartDraw and EndDraw.
        /// </summary>
        public bool IsDrawStop()
        {
            if (m_DrawStop)
            {
                return true;
            }

            return false;
        }

        private void InitItems()
        {
            // Binds board cell i to draw config i, so m_RwdItemList needs at least as many entries
            // as the table has rows.
            for (var i = 0; i < TDCreditDrawItemTable.count; i++)
            {
                m_RwdItemList[i].Init(m_ParentPanel, i, m_IsTest);
            }
        }
    }
}
