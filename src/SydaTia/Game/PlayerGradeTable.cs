/*
 * Loads the player grade table from a byte buffer and serves its rows by integer id. The header
 * map from GetFieldHeadIndex decides which case of ReadRow fills which field. Parse rebuilds the
 * id dictionary and the ordered list from scratch on each call. NeedExp stays a string and
 * DiamondRate is read as a float, while the other numbers are ints.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;


namespace SydaTia.Game
{
	public class TDPlayerGrade
	{
		private string m_GradeName;
		 
		private EInt m_Id = 0;
		 
		private string m_NeedExp;
		 
		private EInt m_DiamondTime = 0;
		 
		private EFloat m_DiamondRate = 0f;
		 

		public void Reset()
		{

		}


		public int id
		{
			get { return m_Id; }
		}

		public string gradeName
		{
			get { return m_GradeName; }
		}

		public string needExp
		{
			get { return m_NeedExp; }
		}

		public int diamondTime
		{
			get { return m_DiamondTime; }
		}

		public float diamondRate
		{
			get { return m_DiamondRate; }
		}

		
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int readingFiled = 0;
			while ((readingFiled = dataR.MoreFieldOnRow()) != -1) {
				int fieldIndex = filedIndex[readingFiled];
				// The case numbers follow header positions from GetFieldHeadIndex, not the order
				// in which the fields are declared. GradeName is declared first but has header
				// position 1, so case 1 fills it.
				switch (fieldIndex) {
				
					case 0:
						m_Id = dataR.ReadInt();
						break;
					case 1:
						m_GradeName = dataR.ReadString();
						break;
					case 2:
						// NeedExp is kept as raw text and is never converted to a number here.
						m_NeedExp = dataR.ReadString();
						break;
					case 3:
						m_DiamondTime = dataR.ReadInt();
						break;
					case 4:
						// This is the only column read with ReadFloat; every other numeric column
						// uses ReadInt.
						m_DiamondRate = dataR.ReadFloat();
						break;
					
				}
			}


		}
	 
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(5);
			
			fieldHeadIndex.Add("Id", 0);
			fieldHeadIndex.Add("GradeName", 1);
			fieldHeadIndex.Add("NeedExp", 2);
			fieldHeadIndex.Add("DiamondTime", 3);
			fieldHeadIndex.Add("DiamondRate", 4);
			return fieldHeadIndex;
        }


	}

	public static class TDPlayerGradeTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "playerGrade");
		static Dictionary<int, TDPlayerGrade> m_DataCache = new Dictionary<int, TDPlayerGrade>();
		static List<TDPlayerGrade> m_DataList = new List<TDPlayerGrade>();

		static void CompleteRowAdd(TDPlayerGrade tdData)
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
			int[] filedIndex = dataReader.GetFieldIndex(TDPlayerGrade.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; ++i) {

				TDPlayerGrade memberInstance = new TDPlayerGrade();

				memberInstance.ReadRow(dataReader, filedIndex);

				OnAddRow(memberInstance);

				memberInstance.Reset();

				CompleteRowAdd(memberInstance);
			}

			Log.i(string.Format("Parse Success " + "TDPlayerGrade"));
		}
		
		static void OnAddRow(TDPlayerGrade memberInstance)
		{
			// A repeated id is logged and skipped, so the first row with that id wins in both
			// collections.
			int key = memberInstance.id;
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild, " + " TDPlayerGradeTable" + " Id already exists {0}", key));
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
			get { return m_DataCache.Count; }
		}

		public static List<TDPlayerGrade> dataList
		{
			get { return m_DataList; }
		}
		
		public static TDPlayerGrade GetData(int key)
		{
			if(!m_DataCache.ContainsKey(key))
			{
				Log.w(string.Format("Can't find key {0} in " + "TDPlayerGrade", key));
				return null;
			}
			
			return m_DataCache[key];
		}

	}
}
