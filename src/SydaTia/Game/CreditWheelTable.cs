/*
 * Loads the creditWheel config table into TDCreditWheel rows of Id, Amount and Weight, keyed by
 * Id. Parse rebuilds the dictionary and list from the file bytes, OnAddRow keeps the first row per
 * id, and callers read the rows through dataList or their number through count.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	public class TDCreditWheel
	{
		private EInt m_Id = 0;
		private EInt m_Amount = 0;
		private EInt m_Weight = 0;
		public void Reset()
		{
		}
		public int id
		{
			get { return m_Id; }
		}
		public int amount
		{
			get { return m_Amount; }
		}
		public int weight
		{
			get { return m_Weight; }
		}
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int readingFiled = 0;
			// Each value from MoreFieldOnRow other than -1 indexes filedIndex; the element there
			// picks the column case.
			while ((readingFiled = dataR.MoreFieldOnRow()) != -1) {
				int fieldIndex = filedIndex[readingFiled];
				switch (fieldIndex) {
					case 0:
						m_Id = dataR.ReadInt();
						break;
					case 1:
						m_Amount = dataR.ReadInt();
						break;
					case 2:
						m_Weight = dataR.ReadInt();
						break;
				}
			}
		}
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(3);
			fieldHeadIndex.Add("Id", 0);
			fieldHeadIndex.Add("Amount", 1);
			fieldHeadIndex.Add("Weight", 2);
			return fieldHeadIndex;
		}
	}
	public static class TDCreditWheelTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditWheel");
		static Dictionary<int, TDCreditWheel> m_DataCache = new Dictionary<int, TDCreditWheel>();
		static List<TDCreditWheel> m_DataList = new List<TDCreditWheel>();
		static void CompleteRowAdd(TDCreditWheel tdData)
		{
		}
		public static TDTableMetaData metaData
		{
			get { return m_MetaData; }
		}
		public static void Parse(byte[] fileData)
		{
			// Clearing first lets a repeated Parse replace the rows rather than append.
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader dataReader = new DataStreamReader (fileData);
			int rowCount = dataReader.GetRowCount();
			int[] filedIndex = dataReader.GetFieldIndex(TDCreditWheel.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; ++i) {
				TDCreditWheel memberInstance = new TDCreditWheel();
				memberInstance.ReadRow(dataReader, filedIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success " + "TDCreditWheel"));
		}
		static void OnAddRow(TDCreditWheel memberInstance)
		{
			int key = memberInstance.id;
			// A duplicate id is logged and its row left out, so ids 1, 2, 2 give two rows.
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild, " + " TDCreditWheelTable" + " Id already exists {0}", key));
				return;
			}
			m_DataCache.Add(key, memberInstance);
			m_DataList.Add(memberInstance);
		}
		/// <summary>
		/// Counts the dictionary; because OnAddRow adds each kept row to both collections, this
		/// equals dataList.Count after Parse.
		/// </summary>
		public static int count
		{
			get { return m_DataCache.Count; }
		}
		public static List<TDCreditWheel> dataList
		{
			get { return m_DataList; }
		}
	}
}
