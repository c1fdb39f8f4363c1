/*
 * Loads the free upgrade table from a byte buffer and serves its rows keyed by the Minus_level
 * column, not by an id. GetFieldHeadIndex maps the three column names to header positions, and
 * ReadRow uses those positions to fill each row. Parse clears the cache and the list, then reads,
 * registers and finishes each row in turn.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;


namespace SydaTia.Game
{
	public class TDFreeUpgrade
	{
		private EInt m_Minus_level = 0;
		 
		private EInt m_Added_level = 0;
		 
		private EInt m_Rate = 0;
		 

		public void Reset()
		{

		}


		public int minus_level
		{
			get { return m_Minus_level; }
		}

		public int added_level
		{
			get { return m_Added_level; }
		}

		public int rate
		{
			get { return m_Rate; }
		}

		
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int readingFiled = 0;
			// The same column-routing loop as the other tables: positions 0..2 fill the three
			// ints, and any other position is ignored.
			while ((readingFiled = dataR.MoreFieldOnRow()) != -1) {
				int fieldIndex = filedIndex[readingFiled];
				switch (fieldIndex) {
				
					case 0:
						m_Minus_level = dataR.ReadInt();
						break;
					case 1:
						m_Added_level = dataR.ReadInt();
						break;
					case 2:
						m_Rate = dataR.ReadInt();
						break;
					
				}
			}


		}
	 
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(3);
			
			fieldHeadIndex.Add("Minus_level", 0);
			fieldHeadIndex.Add("Added_level", 1);
			fieldHeadIndex.Add("Rate", 2);
			return fieldHeadIndex;
        }


	}

	public static class TDFreeUpgradeTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "freeUpgrade");
		static Dictionary<int, TDFreeUpgrade> m_DataCache = new Dictionary<int, TDFreeUpgrade>();
		static List<TDFreeUpgrade> m_DataList = new List<TDFreeUpgrade>();

		static void CompleteRowAdd(TDFreeUpgrade tdData)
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
			int[] filedIndex = dataReader.GetFieldIndex(TDFreeUpgrade.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; ++i) {

				TDFreeUpgrade memberInstance = new TDFreeUpgrade();

				memberInstance.ReadRow(dataReader, filedIndex);

				OnAddRow(memberInstance);

				memberInstance.Reset();

				CompleteRowAdd(memberInstance);
			}

			Log.i(string.Format("Parse Success " + "TDFreeUpgrade"));
		}
		
		static void OnAddRow(TDFreeUpgrade memberInstance)
		{
			// The key is minus_level, so each Minus_level value may appear only once. Given rows
			// (3, 5, 10) and (3, 6, 20), the second is dropped, and the log reports "Id already
			// exists 3".
			int key = memberInstance.minus_level;
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild, " + " TDFreeUpgradeTable" + " Id already exists {0}", key));
				return;
			}
       		
			m_DataCache.Add(key, memberInstance);
			m_DataList.Add(memberInstance);
		}
	
		public static void Reload(byte[] fileData)
		{
			Parse(fileData);
		}
		
		public static int count
		{
			// The count comes from the dictionary, which matches the list because every accepted
			// row goes into both.
			get { return m_DataCache.Count; }
		}

		public static List<TDFreeUpgrade> dataList
		{
			get { return m_DataList; }
		}
		
		public static TDFreeUpgrade GetData(int key)
		{
			if(!m_DataCache.ContainsKey(key))
			{
				Log.w(string.Format("Can't find key {0} in " + "TDFreeUpgrade", key));
				return null;
			}
			
			return m_DataCache[key];
		}

	}
}
