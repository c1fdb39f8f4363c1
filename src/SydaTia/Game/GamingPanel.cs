/*
 * Runs the main merge board's header and answers queries about grid slots. On init it wires the
 * recycle button, passes itself to the drag-and-drop container, and registers the container and
 * item template with the merge manager. On open it subscribes to the gas-add and profit-calculated
 * events, both of which refresh the level and coin labels, and it fills those labels once straight
 * away. FindGrid gives callers the first or last occupied slot of the container.
 */
using System;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class GamingPanel : AbstractPanel
    {
        [SerializeField] private DragnDropContainer m_Container;
        [SerializeField] private DragnDropItem m_ItemBase;
        [SerializeField] private Text m_Txtlvl;
        [SerializeField] private Text m_TxtCoins;
        [SerializeField] private Button m_BtnRecycle;
        [SerializeField] private Button m_BtnTest;
        
        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_BtnRecycle.onClick.AddListener(OnClickRecycle);
            m_Container.SetHoldingPanel(this);

            TSingleton<MergeMgr>.S.RegisterDragnDrop(m_Container, m_ItemBase);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            RegisterEvent<EventID>(EventID.OnGasAdd, OnGasUpdate);
            RegisterEvent<EventID>(EventID.OnProfitCalced, OnGasUpdate);
            // Calling the handler directly with key 0 runs the same refresh the events trigger, so
            // the labels are correct before any event arrives.
            OnGasUpdate(0);
        }

        protected override void OnClose()
        {
            base.OnClose();
        }
        
        /// <summary>
        /// Both event keys route here and the args are ignored; each call rereads maxLevel, the gas
        /// count and the current profit string from shared state.
        /// </summary>
        private void OnGasUpdate(int key, params object[] args)
        {
            // The upgrade row's name is used as a language-table key.
            m_Txtlvl.text = string.Format("当前等级: <color=#bf0a0aFF>Lv.{0} </color> {1}",
                DataClassHandler<GameData>.data.maxLevel,
                TDLanguageTable.Get(TDUpgradeItemTable.GetLvlItem(DataClassHandler<GameData>.data.maxLevel).name));
            m_TxtCoins.text = string.Format("{0}  {1}/秒", BigIntToShortHelper.BigToShortString(DataClassHandler<GameData>.data.GetGasCount()),
                TSingleton<MergeMgr>.S.strCurProfit);
        }

        private void OnClickRecycle()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON), false);
            TSingleton<FloatMessage>.S.ShowMsg("不需要的小鸡可拖拽到回收站兑换鸡蛋");
        }
        
        private void OnClickTest()
        {
        }

        public RectTransform FindGrid(string index)
        {
            // Any positive number returns the first occupied slot, scanning up from 0; zero or a
            // negative number returns the last occupied slot, scanning down. With items in slots 2
            // and 5, "1" gives slot 2 and "0" gives slot 5. A non-numeric string makes Int32.Parse
            // throw.
            if (Int32.Parse(index) > 0)
            {
                for (int i = 0; i < m_Container.dictAllSlots.Count; i++)
                {
                    if (m_Container.dictAllSlots[i].item != null)
                    {
                        return m_Container.dictAllSlots[i].rectTransform();
                    }
                }
            }
            else
            {
                for (int i = m_Container.dictAllSlots.Count - 1; i >= 0; i--)
                {
                    if (m_Container.dictAllSlots[i].item != null)
                    {
                        return m_Container.dictAllSlots[i].rectTransform();
                    }
                }
            }
            // Reached when no slot from 0 to Count-1 holds an item, which includes an empty
            // container.
            return null;
        }
    }
}
