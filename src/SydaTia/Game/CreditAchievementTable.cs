/*
 * Loads the "creditAchievement" table: Parse clears the store, reads every row from a byte blob
 * through DataStreamReader, and keeps each new Id in a cache and a list in file order. Rows are
 * found by scanning that list for a server id.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	public class TDCreditAchievement
	{
		/// <summary>
		/// EInt fields take ints from ReadInt and give them back through the int getters.
		/// </summary>
		private EInt m_Id = 0;
		private string m_ServerId;
		private string m_Type;
		private EInt m_Goal = 0;
		private string m_Des;
		public void Reset()
		{
		}
		public int id
		{
			get { return m_Id; }
		}
		public string serverId
		{
			get { return m_ServerId; }
		}
		public string type
		{
			get { return m_Type; }
		}
		public int goal
		{
			get { return m_Goal; }
		}
		public string des
		{
			get { return m_Des; }
		}
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int readingFiled = 0;
			while ((readingFiled = dataR.MoreFieldOnRow()) != -1) {
				// Turns the reader's column position into the case number GetFieldHeadIndex
				// assigned to that header.
				int fieldIndex = filedIndex[readingFiled];
				switch (fieldIndex) {
					case 0:
						m_Id = dataR.ReadInt();
						break;
					case 1:
						m_ServerId = dataR.ReadString();
						break;
					case 2:
						m_Type = dataR.ReadString();
						break;
					case 3:
						m_Goal = dataR.ReadInt();
						break;
					case 4:
						m_Des = dataR.ReadString();
						break;
				}
			}
		}
		/// <summary>
		/// Keys are the table's header names; values must match ReadRow's cases.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(5);
			fieldHeadIndex.Add("Id", 0);
			fieldHeadIndex.Add("ServerId", 1);
			fieldHeadIndex.Add("Type", 2);
			fieldHeadIndex.Add("Goal", 3);
			fieldHeadIndex.Add("Des", 4);
			return fieldHeadIndex;
		}
	}
	public static class TDCreditAchievementTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditAchievement");
		static Dictionary<int, TDCreditAchievement> m_DataCache = new Dictionary<int, TDCreditAchievement>();
		static List<TDCreditAchievement> m_DataList = new List<TDCreditAchievement>();
		static void CompleteRowAdd(TDCreditAchievement tdData)
		{
		}
		public static TDTableMetaData metaData
		{
			get { return m_MetaData; }
		}
		public static void Parse(byte[] fileData)
		{
			// Clearing first means a repeated Parse replaces the rows rather than appending.
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader dataReader = new DataStreamReader (fileData);
			int rowCount = dataReader.GetRowCount();
			int[] filedIndex = dataReader.GetFieldIndex(TDCreditAchievement.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; ++i) {
				TDCreditAchievement memberInstance = new TDCreditAchievement();
				memberInstance.ReadRow(dataReader, filedIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success " + "TDCreditAchievement"));
		}
		static void OnAddRow(TDCreditAchievement memberInstance)
		{
			int key = memberInstance.id;
			// On a duplicate Id the first row wins; the later one is logged and added nowhere.
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild, " + " TDCreditAchievementTable" + " Id already exists {0}", key));
				return;
			}
			m_DataCache.Add(key, memberInstance);
			m_DataList.Add(memberInstance);
		}
		public static List<TDCreditAchievement> dataList
		{
			// The same list the table fills, so changes made by callers change the table.
			get { return m_DataList; }
		}
		/// <summary>
		/// Linear scan returning the first row in file order with this serverId, or null when none
		/// matches.
		/// </summary>
		public static TDCreditAchievement GetAchievementConf(string serverId)
		{
			for (int i = 0; i < m_DataList.Count; ++i) {
				if (m_DataList[i].serverId == serverId)
				{
					return m_DataList[i];
				}
			}
			return null;
		}
	}
}
