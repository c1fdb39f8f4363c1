/*
 * Loads the "creditJPTask" table: Parse reads rows from a byte blob with DataStreamReader, each
 * TDCreditJPTask fills its fields by column, and rows go into an Id cache and a list kept in file
 * order. CreditJackpotData builds its task records from this list and finds the video task by
 * server id.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	public class TDCreditJPTask
	{
		private EInt m_Id = 0;
		private string m_ServerId;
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
				// Maps the column being read to the case number from GetFieldHeadIndex.
				int fieldIndex = filedIndex[readingFiled];
				switch (fieldIndex) {
					case 0:
						m_Id = dataR.ReadInt();
						break;
					case 1:
						m_ServerId = dataR.ReadString();
						break;
					case 2:
						m_Goal = dataR.ReadInt();
						break;
					case 3:
						m_Des = dataR.ReadString();
						break;
				}
			}
		}
		/// <summary>
		/// Must list the same numbers ReadRow switches on.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(4);
			fieldHeadIndex.Add("Id", 0);
			fieldHeadIndex.Add("ServerId", 1);
			fieldHeadIndex.Add("Goal", 2);
			fieldHeadIndex.Add("Des", 3);
			return fieldHeadIndex;
		}
	}
	public static class TDCreditJPTaskTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditJPTask");
		static Dictionary<int, TDCreditJPTask> m_DataCache = new Dictionary<int, TDCreditJPTask>();
		static List<TDCreditJPTask> m_DataList = new List<TDCreditJPTask>();
		static void CompleteRowAdd(TDCreditJPTask tdData)
		{
		}
		public static TDTableMetaData metaData
		{
			get { return m_MetaData; }
		}
		public static void Parse(byte[] fileData)
		{
			// Clearing first makes Parse replace rather than extend the table.
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader dataReader = new DataStreamReader (fileData);
			int rowCount = dataReader.GetRowCount();
			int[] filedIndex = dataReader.GetFieldIndex(TDCreditJPTask.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; ++i) {
				TDCreditJPTask memberInstance = new TDCreditJPTask();
				memberInstance.ReadRow(dataReader, filedIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success " + "TDCreditJPTask"));
		}
		static void OnAddRow(TDCreditJPTask memberInstance)
		{
			int key = memberInstance.id;
			// A repeated Id keeps the first row and logs the later one, which is added nowhere.
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild, " + " TDCreditJPTaskTable" + " Id already exists {0}", key));
				return;
			}
			m_DataCache.Add(key, memberInstance);
			m_DataList.Add(memberInstance);
		}
		/// <summary>
		/// The list Parse fills, in file order with duplicates left out.
		/// </summary>
		public static List<TDCreditJPTask> dataList
		{
			get { return m_DataList; }
		}
		/// <summary>
		/// First row in file order with this serverId, or null if none.
		/// </summary>
		public static TDCreditJPTask GetAchievementConf(string serverId)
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
