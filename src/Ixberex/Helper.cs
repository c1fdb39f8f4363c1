/*
 * Turns separator-joined strings into lists, arrays and vectors; each typed parser builds on
 * String2ListString.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Ixberex
{
    public static class Helper
    {
        public static List<string> String2ListString(string str, string sep)
        {
            // Null reads as empty, and empty pieces are dropped: "1,,2," with "," gives ["1",
            // "2"].
            return (str ?? "").Split(sep, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        public static List<int> String2ListInt(string str, string sep)
        {
            // int.Parse throws FormatException on a piece that is not a number.
            return String2ListString(str, sep).Select(int.Parse).ToList();
        }

        public static int[] String2IntArray(string str, string sep)
        {
            return String2ListInt(str, sep).ToArray();
        }

        public static List<float> String2ListFloat(string str, string sep)
        {
            // Invariant culture, so the decimal mark is always a dot.
            return String2ListString(str, sep).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToList();
        }

        public static Vector3 String2Vector3(string str, char sep)
        {
            List<float> values = String2ListFloat(str, sep.ToString());
            // Needs at least three values and ignores any extra, so "1.5|2|0" with '|' gives (1.5,
            // 2, 0).
            return new Vector3(values[0], values[1], values[2]);
        }
    }
}
