/*
 * Loads the "const" table: Parse reads a byte blob with DataStreamReader, each TDConst fills its
 * fields by column, and rows land in a cache keyed by Id plus a list in file order. QueryString
 * fetches a value by the name of a ConstType member.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
namespace SydaTia.Game
{
	public class TDConst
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
		/// <summary>
		/// filedIndex maps each column the reader reports to a case number from GetFieldHeadIndex;
		/// a number with no case leaves the row untouched.
		/// </summary>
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
		/// <summary>
		/// Header names and their case numbers must stay in step with ReadRow's switch.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(2);
			fieldHeadIndex.Add("Id", 0);
			fieldHeadIndex.Add("Value", 1);
			return fieldHeadIndex;
		}
	}
	public static class TDConstTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "const");
		static Dictionary<string, TDConst> m_DataCache = new Dictionary<string, TDConst>();
		static List<TDConst> m_DataList = new List<TDConst>();
		static void CompleteRowAdd(TDConst tdData)
		{
		}
		public static TDTableMetaData metaData
		{
			get { return m_MetaData; }
		}
		public static void Parse(byte[] fileData)
		{
			// Clearing first makes a second Parse replace the table rather than add to it.
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader dataReader = new DataStreamReader (fileData);
			int rowCount = dataReader.GetRowCount();
			int[] filedIndex = dataReader.GetFieldIndex(TDConst.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; ++i) {
				TDConst memberInstance = new TDConst();
				memberInstance.ReadRow(dataReader, filedIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success " + "TDConst"));
		}
		static void OnAddRow(TDConst memberInstance)
		{
			string key = memberInstance.id;
			// A repeated Id keeps the first row; the later one is logged and left out of both
			// cache and list.
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild, " + " TDConstTable" + " Id already exists {0}", key));
				return;
			}
			m_DataCache.Add(key, memberInstance);
			m_DataList.Add(memberInstance);
		}
		public static TDConst GetData(string key)
		{
			if(!m_DataCache.ContainsKey(key))
			{
				Log.w(string.Format("Can't find key {0} in " + "TDConst", key));
				return null;
			}
			return m_DataCache[key];
		}
		public static string QueryString(ConstType type)
		{
			TDConst data = GetData(type.ToString());
			// A missing key gives an empty string after GetData logs a warning.
			return data != null ? data.value : "";
		}
	}
}
