/*
 * Loads the draw rule table from a byte buffer and serves its rows by integer id.
 * TDDrawRule.GetFieldHeadIndex names the seven columns, and the array built from it lets ReadRow
 * send each cell to the matching field. TDDrawRuleTable.Parse empties both collections and then,
 * for each row, makes a new TDDrawRule, fills it and registers it under its id. The dictionary and
 * the list are filled together, so they hold the same instances. Reload only reruns Parse.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;


namespace SydaTia.Game
{
	public class TDDrawRule
	{
		private EInt m_Id = 0;
		 
		private string m_Tips;
		 
		private string m_Type;
		 
		private string m_DesIcon;
		 
		private EInt m_Amount = 0;
		 
		private EInt m_Weight = 0;
		 
		private EInt m_LimitCount = 0;
		 

		public void Reset()
		{

		}


		public int id
		{
			get { return m_Id; }
		}

		public string tips
		{
			get { return m_Tips; }
		}

		public string type
		{
			get { return m_Type; }
		}

		public string desIcon
		{
			get { return m_DesIcon; }
		}

		public int amount
		{
			get { return m_Amount; }
		}

		public int weight
		{
			get { return m_Weight; }
		}

		public int limitCount
		{
			get { return m_LimitCount; }
		}

		
		/// <summary>
		/// MoreFieldOnRow reports the next column of the current row, or -1 at its end. filedIndex
		/// turns that column into a header position, which picks the case. A position outside 0..6
		/// matches no case, so no Read call is made for it. A column missing from the row leaves
		/// its field at 0 or null.
		/// </summary>
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int readingFiled = 0;
			while ((readingFiled = dataR.MoreFieldOnRow()) != -1) {
				int fieldIndex = filedIndex[readingFiled];
				switch (fieldIndex) {
				
					case 0:
						m_Id = dataR.ReadInt();
						break;
					case 1:
						m_Tips = dataR.ReadString();
						break;
					case 2:
						m_Type = dataR.ReadString();
						break;
					case 3:
						m_DesIcon = dataR.ReadString();
						break;
					case 4:
						m_Amount = dataR.ReadInt();
						break;
					case 5:
						m_Weight = dataR.ReadInt();
						break;
					case 6:
						m_LimitCount = dataR.ReadInt();
						break;
					
				}
			}


		}
	 
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(7);
			
			fieldHeadIndex.Add("Id", 0);
			fieldHeadIndex.Add("Tips", 1);
			fieldHeadIndex.Add("Type", 2);
			fieldHeadIndex.Add("DesIcon", 3);
			fieldHeadIndex.Add("Amount", 4);
			fieldHeadIndex.Add("Weight", 5);
			fieldHeadIndex.Add("LimitCount", 6);
			return fieldHeadIndex;
        }


	}

	public static class TDDrawRuleTable
	{
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "drawRule");
		/// <summary>
		/// m_DataCache and m_DataList share the same row objects. m_DataList keeps the rows in file
		/// order, and only those that OnAddRow accepted.
		/// </summary>
		static Dictionary<int, TDDrawRule> m_DataCache = new Dictionary<int, TDDrawRule>();
		static List<TDDrawRule> m_DataList = new List<TDDrawRule>();

		static void CompleteRowAdd(TDDrawRule tdData)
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
			int[] filedIndex = dataReader.GetFieldIndex(TDDrawRule.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; ++i) {

				TDDrawRule memberInstance = new TDDrawRule();

				memberInstance.ReadRow(dataReader, filedIndex);

				// OnAddRow runs before Reset and CompleteRowAdd, and both of those are empty here.
				// So a row is already visible through GetData once OnAddRow accepts it.
				OnAddRow(memberInstance);

				memberInstance.Reset();

				CompleteRowAdd(memberInstance);
			}

			Log.i(string.Format("Parse Success " + "TDDrawRule"));
		}
		
		static void OnAddRow(TDDrawRule memberInstance)
		{
			int key = memberInstance.id;
			// When an id repeats, for example two rows with Id 7, the second is logged and
			// dropped, and the first one stays.
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild, " + " TDDrawRuleTable" + " Id already exists {0}", key));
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

		public static List<TDDrawRule> dataList
		{
			// Returns the live list rather than a copy; Parse clears and refills this same object.
			get { return m_DataList; }
		}
		
		public static TDDrawRule GetData(int key)
		{
			// A missing key logs a warning and returns null, so callers must check the result.
			if(!m_DataCache.ContainsKey(key))
			{
				Log.w(string.Format("Can't find key {0} in " + "TDDrawRule", key));
				return null;
			}
			
			return m_DataCache[key];
		}

	}
}
