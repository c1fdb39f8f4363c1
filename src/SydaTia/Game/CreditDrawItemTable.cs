/*
 * Loads the "creditDrawItem" table from a byte blob: Parse walks the rows with DataStreamReader,
 * each TDCreditDrawItem fills its fields by column, and rows with a new Id go into a cache and a
 * list in file order. Lookups go by Id through GetData or by port id through a list scan.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	public class TDCreditDrawItem
	{
		private EInt m_Id = 0;
		private string m_Type;
		private string m_PortId;
		/// <summary>
		/// Amount is read with ReadFloat and kept in an EFloat, which converts back to float in the
		/// getter.
		/// </summary>
		private EFloat m_Amount = 0f;
		private string m_RwdIcon;
		private string m_Des;
		public void Reset()
		{
		}
		public int id
		{
			get { return m_Id; }
		}
		public string type
		{
			get { return m_Type; }
		}
		public string portId
		{
			get { return m_PortId; }
		}
		public float amount
		{
			get { return m_Amount; }
		}
		public string rwdIcon
		{
			get { return m_RwdIcon; }
		}
		public string des
		{
			get { return m_Des; }
		}
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int readingFiled = 0;
			while ((readingFiled = dataR.MoreFieldOnRow()) != -1) {
				// Column position to case number, as GetFieldHeadIndex set it for that header.
				int fieldIndex = filedIndex[readingFiled];
				switch (fieldIndex) {
					case 0:
						m_Id = dataR.ReadInt();
						break;
					case 1:
						m_Type = dataR.ReadString();
						break;
					case 2:
						m_PortId = dataR.ReadString();
						break;
					case 3:
						m_Amount = dataR.ReadFloat();
						break;
					case 4:
						m_RwdIcon = dataR.ReadString();
						break;
					case 5:
						m_Des = dataR.ReadString();
						break;
				}
			}
		}
		/// <summary>
		/// Header names mapped to ReadRow's case numbers; adding a column needs an entry here and a
		/// case there.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(6);
			fieldHeadIndex.Add("Id", 0);
			fieldHeadIndex.Add("Type", 1);
			fieldHeadIndex.Add("PortId", 2);
			fieldHeadIndex.Add("Amount", 3);
			fieldHeadIndex.Add("RwdIcon", 4);
			fieldHeadIndex.Add("Des", 5);
			return fieldHeadIndex;
		}
	}
	public static class TDCreditDrawItemTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditDrawItem");
		static Dictionary<int, TDCreditDrawItem> m_DataCache = new Dictionary<int, TDCreditDrawItem>();
		static List<TDCreditDrawItem> m_DataList = new List<TDCreditDrawItem>();
		static void CompleteRowAdd(TDCreditDrawItem tdData)
		{
		}
		public static TDTableMetaData metaData
		{
			get { return m_MetaData; }
		}
		public static void Parse(byte[] fileData)
		{
			// Both stores are emptied so a fresh Parse replaces the whole table.
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader dataReader = new DataStreamReader (fileData);
			int rowCount = dataReader.GetRowCount();
			int[] filedIndex = dataReader.GetFieldIndex(TDCreditDrawItem.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; ++i) {
				TDCreditDrawItem memberInstance = new TDCreditDrawItem();
				memberInstance.ReadRow(dataReader, filedIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success " + "TDCreditDrawItem"));
		}
		static void OnAddRow(TDCreditDrawItem memberInstance)
		{
			int key = memberInstance.id;
			// Duplicate Ids keep the first row; the later row is logged and skipped.
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild, " + " TDCreditDrawItemTable" + " Id already exists {0}", key));
				return;
			}
			m_DataCache.Add(key, memberInstance);
			m_DataList.Add(memberInstance);
		}
		public static int count
		{
			// Counts distinct Ids, so dropped duplicates are not included.
			get { return m_DataCache.Count; }
		}
		public static List<TDCreditDrawItem> dataList
		{
			get { return m_DataList; }
		}
		public static TDCreditDrawItem GetData(int key)
		{
			// An unknown key logs a warning and gives null.
			if(!m_DataCache.ContainsKey(key))
			{
				Log.w(string.Format("Can't find key {0} in " + "TDCreditDrawItem", key));
				return null;
			}
			return m_DataCache[key];
		}
		/// <summary>
		/// Returns the first row in file order whose portId matches, or null.
		/// </summary>
		public static TDCreditDrawItem GetAchievementConf(string portId)
		{
			for (int i = 0; i < m_DataList.Count; ++i) {
				if (m_DataList[i].portId == portId)
				{
					return m_DataList[i];
				}
			}
			return null;
		}
	}
}
