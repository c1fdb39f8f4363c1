/*
 * Holds one achievement-type row with an int Id and a string Process. ReadRow fills them through
 * the header positions that GetFieldHeadIndex defines, 0 for Id and 1 for Process.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;


namespace SydaTia.Game
{
	public class TDAchievementType
	{
		private EInt m_Id = 0;
		 
		private string m_Process;
		 

		public void Reset()
		{

		}


		public int id
		{
			get { return m_Id; }
		}

		public string process
		{
			get { return m_Process; }
		}

		
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int readingFiled = 0;
			// Columns that map to any position other than 0 or 1 trigger no read, and a column
			// missing from the row leaves its field at the default.
			while ((readingFiled = dataR.MoreFieldOnRow()) != -1) {
				int fieldIndex = filedIndex[readingFiled];
				switch (fieldIndex) {
				
					case 0:
						m_Id = dataR.ReadInt();
						break;
					case 1:
						m_Process = dataR.ReadString();
						break;
					
				}
			}


		}
	 
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(2);
			
			fieldHeadIndex.Add("Id", 0);
			fieldHeadIndex.Add("Process", 1);
			return fieldHeadIndex;
        }


	}
}
