using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Ixberex
{
    /// <summary>
    /// Reads a config table: UTF-8 text, the header names on the first line, then one row a line,
    /// cells separated by tabs.
    /// </summary>
    public class DataStreamReader
    {
        private readonly string[] m_Header;
        private readonly List<string[]> m_Rows;
        private int m_Row;
        private int m_Col = -1;

        public DataStreamReader(byte[] data)
        {
            var lines = Encoding.UTF8.GetString(data).TrimStart('\uFEFF').Split('\n')
                .Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToList();
            m_Header = lines.Count > 0 ? lines[0].Split('\t') : new string[0];
            m_Rows = lines.Skip(1).Select(l => l.Split('\t')).ToList();
        }

        public int GetRowCount()
        {
            return m_Rows.Count;
        }

        /// <summary>For each column position, the field number of its header; -1 for an unknown header.</summary>
        public int[] GetFieldIndex(Dictionary<string, int> fieldHeadIndex)
        {
            return m_Header.Select(h => fieldHeadIndex.TryGetValue(h.Trim(), out int i) ? i : -1).ToArray();
        }

        /// <summary>The next column position on the current row, or -1 at its end; the next call then starts the next row.</summary>
        public int MoreFieldOnRow()
        {
            m_Col++;
            if (m_Col < m_Header.Length)
            {
                return m_Col;
            }
            m_Col = -1;
            m_Row++;
            return -1;
        }

        public string ReadString()
        {
            var row = m_Rows[m_Row];
            return m_Col < row.Length ? row[m_Col] : "";
        }

        public int ReadInt()
        {
            string s = ReadString();
            return s.Length == 0 ? 0 : int.Parse(s, CultureInfo.InvariantCulture);
        }

        public float ReadFloat()
        {
            string s = ReadString();
            return s.Length == 0 ? 0f : float.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
