/*
 * Pairs a data table's name with the callback that parses its raw bytes into the table.
 */
using System;

namespace Ixberex
{
    public class TDTableMetaData
    {
        public readonly Action<byte[]> onParse;
        public readonly string tableName;

        public TDTableMetaData(Action<byte[]> parse, string name)
        {
            onParse = parse;
            tableName = name;
        }
    }
}
