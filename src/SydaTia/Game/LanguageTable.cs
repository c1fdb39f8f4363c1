/*
 * Loads the language table of string Id and Value pairs and translates keys through Get. Parse
 * rebuilds the dictionary and list, and OnAddRow keeps only the first row for each id. Get falls
 * back to the key itself, so untranslated text still shows something.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	public class TDLanguage
	{
		/// <summary>
		/// Read with ReadString, so this table is keyed by string where the others use int.
		/// </summary>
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
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(2);
			fieldHeadIndex.Add("Id", 0);
			fieldHeadIndex.Add("Value", 1);
			return fieldHeadIndex;
		}
	}
	public static class TDLanguageTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "language");
		static Dictionary<string, TDLanguage> m_DataCache = new Dictionary<string, TDLanguage>();
		static List<TDLanguage> m_DataList = new List<TDLanguage>();
		static void CompleteRowAdd(TDLanguage tdData)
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
			int[] filedIndex = dataReader.GetFieldIndex(TDLanguage.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; ++i) {
				TDLanguage memberInstance = new TDLanguage();
				memberInstance.ReadRow(dataReader, filedIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success " + "TDLanguage"));
		}
		static void OnAddRow(TDLanguage memberInstance)
		{
			// A row without an Id column leaves key null, and ContainsKey then throws
			// ArgumentNullException.
			string key = memberInstance.id;
			// A repeated id is logged and its later row dropped, so the first translation wins.
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild, " + " TDLanguageTable" + " Id already exists {0}", key));
				return;
			}
			m_DataCache.Add(key, memberInstance);
			m_DataList.Add(memberInstance);
		}
		public static string Get(string key)
		{
			TDLanguage data;
			// An unknown key is returned unchanged with no log; a null key throws
			// ArgumentNullException.
			return m_DataCache.TryGetValue(key, out data) ? data.value : key;
		}
	}
}
