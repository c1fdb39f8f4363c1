/*
 * Loads the "creditLanguage" table of texts by string Id: Parse reads a byte blob row by row
 * through DataStreamReader into a cache and a list in file order, and GetFormat fills a text's
 * placeholders.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	public class TDCreditLanguage
	{
		private string m_Id;
		private string m_Value;
		public void Reset()
		{
		}
		public string id
		{
			get { return m_Id; }
		}
		public string value
		{
			get { return m_Value; }
		}
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int readingFiled = 0;
			while ((readingFiled = dataR.MoreFieldOnRow()) != -1) {
				// Converts the column being read into the case number GetFieldHeadIndex gave its
				// header.
				int fieldIndex = filedIndex[readingFiled];
				switch (fieldIndex) {
					case 0:
						m_Id = dataR.ReadString();
						break;
					case 1:
						m_Value = dataR.ReadString();
						break;
				}
			}
		}
		/// <summary>
		/// Header names must match ReadRow's case numbers.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(2);
			fieldHeadIndex.Add("Id", 0);
			fieldHeadIndex.Add("Value", 1);
			return fieldHeadIndex;
		}
	}
	public static class TDCreditLanguageTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditLanguage");
		static Dictionary<string, TDCreditLanguage> m_DataCache = new Dictionary<string, TDCreditLanguage>();
		static List<TDCreditLanguage> m_DataList = new List<TDCreditLanguage>();
		static void CompleteRowAdd(TDCreditLanguage tdData)
		{
		}
		public static TDTableMetaData metaData
		{
			get { return m_MetaData; }
		}
		public static void Parse(byte[] fileData)
		{
			// Clearing both stores first means each Parse replaces the table.
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader dataReader = new DataStreamReader (fileData);
			int rowCount = dataReader.GetRowCount();
			int[] filedIndex = dataReader.GetFieldIndex(TDCreditLanguage.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; ++i) {
				TDCreditLanguage memberInstance = new TDCreditLanguage();
				memberInstance.ReadRow(dataReader, filedIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success " + "TDCreditLanguage"));
		}
		static void OnAddRow(TDCreditLanguage memberInstance)
		{
			string key = memberInstance.id;
			// First row wins on a repeated Id; the later one is logged and dropped.
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild, " + " TDCreditLanguageTable" + " Id already exists {0}", key));
				return;
			}
			m_DataCache.Add(key, memberInstance);
			m_DataList.Add(memberInstance);
		}
		public static string GetFormat(string key, params object[] args)
		{
			TDCreditLanguage data;
			// A missing key comes back as the key itself; otherwise a value "Win {0} coins" with 5
			// gives "Win 5 coins". Unbalanced braces in the value make string.Format throw
			// FormatException.
			return m_DataCache.TryGetValue(key, out data) ? string.Format(data.value, args) : key;
		}
	}
}
