/*
 * Holds one notification row with an int Id and two strings, Title and Msg. ReadRow fills these
 * from a DataStreamReader through the header positions that GetFieldHeadIndex assigns.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;


namespace SydaTia.Game
{
	public class TDNotificator
	{
		private EInt m_Id = 0;
		 
		private string m_Title;
		 
		private string m_Msg;
		 

		public void Reset()
		{

		}


		public int id
		{
			get { return m_Id; }
		}

		public string title
		{
			get { return m_Title; }
		}

		public string msg
		{
			get { return m_Msg; }
		}

		
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int readingFiled = 0;
			// Header position 0 reads an int, positions 1 and 2 read strings, and any other
			// position matches no case. Fields whose column is absent keep 0 or null.
			while ((readingFiled = dataR.MoreFieldOnRow()) != -1) {
				int fieldIndex = filedIndex[readingFiled];
				switch (fieldIndex) {
				
					case 0:
						m_Id = dataR.ReadInt();
						break;
					case 1:
						m_Title = dataR.ReadString();
						break;
					case 2:
						m_Msg = dataR.ReadString();
						break;
					
				}
			}


		}
	 
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(3);
			
			fieldHeadIndex.Add("Id", 0);
			fieldHeadIndex.Add("Title", 1);
			fieldHeadIndex.Add("Msg", 2);
			return fieldHeadIndex;
        }


	}
}
