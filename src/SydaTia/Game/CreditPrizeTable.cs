/*
 * Loads the creditPrize config table into TDCreditPrize rows keyed by Id. Parse empties both
 * collections, fills each new row through ReadRow, and OnAddRow puts it in the dictionary and the
 * list together, so GetData and dataList see the same row objects. Both are empty until Parse has
 * run.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	public class TDCreditPrize
	{
		private EInt m_Id = 0;
		private string m_Name;
		private string m_Icon;
		public void Reset()
		{
		}
		public int id
		{
			get { return m_Id; }
		}
		public string name
		{
			get { return m_Name; }
		}
		public string icon
		{
			get { return m_Icon; }
		}
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int readingFiled = 0;
			// MoreFieldOnRow gives -1 at the end of a row; any other value indexes filedIndex, and
			// the element found there selects the case below.
			while ((readingFiled = dataR.MoreFieldOnRow()) != -1) {
				int fieldIndex = filedIndex[readingFiled];
				// These case numbers are the values set in GetFieldHeadIndex, so the two must
				// change together; a field the row lacks keeps its default of 0 or null.
				switch (fieldIndex) {
					case 0:
						m_Id = dataR.ReadInt();
						break;
					case 1:
						m_Name = dataR.ReadString();
						break;
					case 2:
						m_Icon = dataR.ReadString();
						break;
				}
			}
		}
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(3);
			fieldHeadIndex.Add("Id", 0);
			fieldHeadIndex.Add("Name", 1);
			fieldHeadIndex.Add("Icon", 2);
			return fieldHeadIndex;
		}
	}
	public static class TDCreditPrizeTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditPrize");
		static Dictionary<int, TDCreditPrize> m_DataCache = new Dictionary<int, TDCreditPrize>();
		static List<TDCreditPrize> m_DataList = new List<TDCreditPrize>();
		static void CompleteRowAdd(TDCreditPrize tdData)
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
			int[] filedIndex = dataReader.GetFieldIndex(TDCreditPrize.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; ++i) {
				TDCreditPrize memberInstance = new TDCreditPrize();
				memberInstance.ReadRow(dataReader, filedIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success " + "TDCreditPrize"));
		}
		static void OnAddRow(TDCreditPrize memberInstance)
		{
			int key = memberInstance.id;
			// A repeated id keeps the first row and leaves the later one out of both collections:
			// ids 3, 5, 3 give two rows, 3 and 5.
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild, " + " TDCreditPrizeTable" + " Id already exists {0}", key));
				return;
			}
			m_DataCache.Add(key, memberInstance);
			m_DataList.Add(memberInstance);
		}
		public static List<TDCreditPrize> dataList
		{
			get { return m_DataList; }
		}
		public static TDCreditPrize GetData(int key)
		{
			// A missing key logs a warning and returns null, which callers must handle.
			if(!m_DataCache.ContainsKey(key))
			{
				Log.w(string.Format("Can't find key {0} in " + "TDCreditPrize", key));
				return null;
			}
			return m_DataCache[key];
		}
	}
}
