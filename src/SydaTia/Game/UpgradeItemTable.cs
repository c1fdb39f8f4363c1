/*
 * Loads the upgradeItem config table into TDUpgradeItem rows keyed by Level rather than an Id.
 * Parse rebuilds the dictionary and list through ReadRow and OnAddRow; GetData and GetLvlItem find
 * a row by level, GetServerItem by serverId, and MergeMgr adds up the profit of the levels on the
 * board.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	public class TDUpgradeItem
	{
		private EInt m_Level = 0;
		private string m_Name;
		private string m_Icon;
		private string m_ServerId;
		/// <summary>
		/// Kept as a string; MergeMgr parses it with new BigInteger, so each row's Profit must be
		/// text that constructor accepts.
		/// </summary>
		private string m_Profit;
		private EInt m_UnlockPrize = 0;
		public void Reset()
		{
		}
		public int level
		{
			get { return m_Level; }
		}
		public string name
		{
			get { return m_Name; }
		}
		public string icon
		{
			get { return m_Icon; }
		}
		public string serverId
		{
			get { return m_ServerId; }
		}
		public string profit
		{
			get { return m_Profit; }
		}
		public int unlockPrize
		{
			get { return m_UnlockPrize; }
		}
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int readingFiled = 0;
			while ((readingFiled = dataR.MoreFieldOnRow()) != -1) {
				int fieldIndex = filedIndex[readingFiled];
				// The case numbers match GetFieldHeadIndex; a missing column leaves strings null
				// and numbers 0.
				switch (fieldIndex) {
					case 0:
						m_Level = dataR.ReadInt();
						break;
					case 1:
						m_Name = dataR.ReadString();
						break;
					case 2:
						m_Icon = dataR.ReadString();
						break;
					case 3:
						m_ServerId = dataR.ReadString();
						break;
					case 4:
						m_Profit = dataR.ReadString();
						break;
					case 5:
						m_UnlockPrize = dataR.ReadInt();
						break;
				}
			}
		}
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(6);
			fieldHeadIndex.Add("Level", 0);
			fieldHeadIndex.Add("Name", 1);
			fieldHeadIndex.Add("Icon", 2);
			fieldHeadIndex.Add("ServerId", 3);
			fieldHeadIndex.Add("Profit", 4);
			fieldHeadIndex.Add("UnlockPrize", 5);
			return fieldHeadIndex;
		}
	}
	public static class TDUpgradeItemTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "upgradeItem");
		static Dictionary<int, TDUpgradeItem> m_DataCache = new Dictionary<int, TDUpgradeItem>();
		static List<TDUpgradeItem> m_DataList = new List<TDUpgradeItem>();
		static void CompleteRowAdd(TDUpgradeItem tdData)
		{
		}
		public static TDTableMetaData metaData
		{
			get { return m_MetaData; }
		}
		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader dataReader = new DataStreamReader (fileData);
			int rowCount = dataReader.GetRowCount();
			int[] filedIndex = dataReader.GetFieldIndex(TDUpgradeItem.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; ++i) {
				TDUpgradeItem memberInstance = new TDUpgradeItem();
				memberInstance.ReadRow(dataReader, filedIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success " + "TDUpgradeItem"));
		}
		static void OnAddRow(TDUpgradeItem memberInstance)
		{
			// The key is the level column; a repeated level logs the message and keeps its first
			// row.
			int key = memberInstance.level;
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild, " + " TDUpgradeItemTable" + " Id already exists {0}", key));
				return;
			}
			m_DataCache.Add(key, memberInstance);
			m_DataList.Add(memberInstance);
		}
		public static TDUpgradeItem GetData(int key)
		{
			// An unknown level logs a warning and returns null.
			if(!m_DataCache.ContainsKey(key))
			{
				Log.w(string.Format("Can't find key {0} in " + "TDUpgradeItem", key));
				return null;
			}
			return m_DataCache[key];
		}
		public static TDUpgradeItem GetLvlItem(int level)
		{
			// Same lookup, so a level with no row gives null; PlayerInfoMgr wraps that null and
			// GetUnlockPrize then throws.
			return GetData(level);
		}
		public static TDUpgradeItem GetServerItem(string missionId)
		{
			// Scans in file order, comparing missionId with each row's serverId; the first match
			// wins, and none returns null with no log.
			for (int i = 0; i < m_DataList.Count; ++i) {
				if (m_DataList[i].serverId == missionId)
				{
					return m_DataList[i];
				}
			}
			return null;
		}
	}
}
