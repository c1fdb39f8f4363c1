/*
 * Holds one unlock-level row of five ints: Id, Level_high, Level_main, Level_Buy_Cash and
 * Level_Buy_Star. ReadRow fills them by header position from GetFieldHeadIndex.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;


namespace SydaTia.Game
{
	public class TDUnlockLevel
	{
		private EInt m_Id = 0;
		 
		private EInt m_Level_high = 0;
		 
		private EInt m_Level_main = 0;
		 
		private EInt m_Level_Buy_Cash = 0;
		 
		private EInt m_Level_Buy_Star = 0;
		 

		public void Reset()
		{

		}


		public int id
		{
			get { return m_Id; }
		}

		public int level_high
		{
			get { return m_Level_high; }
		}

		public int level_main
		{
			get { return m_Level_main; }
		}

		public int level_Buy_Cash
		{
			get { return m_Level_Buy_Cash; }
		}

		public int level_Buy_Star
		{
			get { return m_Level_Buy_Star; }
		}

		
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int readingFiled = 0;
			// Every case calls ReadInt. Positions outside 0..4 trigger no read, and any column
			// missing from a row leaves its field at 0.
			while ((readingFiled = dataR.MoreFieldOnRow()) != -1) {
				int fieldIndex = filedIndex[readingFiled];
				switch (fieldIndex) {
				
					case 0:
						m_Id = dataR.ReadInt();
						break;
					case 1:
						m_Level_high = dataR.ReadInt();
						break;
					case 2:
						m_Level_main = dataR.ReadInt();
						break;
					case 3:
						m_Level_Buy_Cash = dataR.ReadInt();
						break;
					case 4:
						m_Level_Buy_Star = dataR.ReadInt();
						break;
					
				}
			}


		}
	 
        /// <summary>
        /// The strings here must match the table's header text exactly, or that column maps to no
        /// case and its field stays 0.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(5);
			
			fieldHeadIndex.Add("Id", 0);
			fieldHeadIndex.Add("Level_high", 1);
			fieldHeadIndex.Add("Level_main", 2);
			fieldHeadIndex.Add("Level_Buy_Cash", 3);
			fieldHeadIndex.Add("Level_Buy_Star", 4);
			return fieldHeadIndex;
        }


	}

}
