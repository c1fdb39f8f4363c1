/*
 * Loads the creditSign config table into TDCreditSign rows of Id and CoinsCount, keyed by Id, and
 * serves single rows through GetData. Parse rebuilds the dictionary and the list on every call,
 * and OnAddRow adds each row to both.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	public class TDCreditSign
	{
		/// <summary>
		/// EInt takes an int here and from ReadInt and is returned as int by the getters, so it
		/// converts implicitly both ways.
		/// </summary>
		private EInt m_Id = 0;
		private EInt m_CoinsCount = 0;
		public void Reset()
		{
		}
		public int id
		{
			get { return m_Id; }
		}
		public int coinsCount
		{
			get { return m_CoinsCount; }
		}
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int readingFiled = 0;
			// The loop ends when MoreFieldOnRow gives -1; each other value is mapped through
			// filedIndex to a case number from GetFieldHeadIndex.
			while ((readingFiled = dataR.MoreFieldOnRow()) != -1) {
				int fieldIndex = filedIndex[readingFiled];
				switch (fieldIndex) {
					case 0:
						m_Id = dataR.ReadInt();
						break;
					case 1:
						m_CoinsCount = dataR.ReadInt();
						break;
				}
			}
		}
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(2);
			fieldHeadIndex.Add("Id", 0);
			fieldHeadIndex.Add("CoinsCount", 1);
			return fieldHeadIndex;
		}
	}
	public static class TDCreditSignTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditSign");
		static Dictionary<int, TDCreditSign> m_DataCache = new Dictionary<int, TDCreditSign>();
		static List<TDCreditSign> m_DataList = new List<TDCreditSign>();
		static void CompleteRowAdd(TDCreditSign tdData)
		{
		}
		public static TDTableMetaData metaData
		{
			get { return m_MetaData; }
		}
		public static void Parse(byte[] fileData)
		{
			// Emptying first makes a second Parse replace the rows instead of adding to them.
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader dataReader = new DataStreamReader (fileData);
			int rowCount = dataReader.GetRowCount();
			int[] filedIndex = dataReader.GetFieldIndex(TDCreditSign.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; ++i) {
				TDCreditSign memberInstance = new TDCreditSign();
				memberInstance.ReadRow(dataReader, filedIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success " + "TDCreditSign"));
		}
		static void OnAddRow(TDCreditSign memberInstance)
		{
			int key = memberInstance.id;
			// A repeated id is logged and that row is dropped from both collections, so the first
			// row with an id wins.
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild, " + " TDCreditSignTable" + " Id already exists {0}", key));
				return;
			}
			m_DataCache.Add(key, memberInstance);
			m_DataList.Add(memberInstance);
		}
		public static TDCreditSign GetData(int key)
		{
			// An unknown key logs a warning and returns null.
			if(!m_DataCache.ContainsKey(key))
			{
				Log.w(string.Format("Can't find key {0} in " + "TDCreditSign", key));
				return null;
			}
			return m_DataCache[key];
		}
	}
}
