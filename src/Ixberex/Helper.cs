using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Ixberex
{
    public static class Log
    {
        public static void i(string msg) { Debug.Log(msg); }
        public static void w(string msg) { Debug.LogWarning(msg); }
        public static void e(string msg) { Debug.LogError(msg); }
    }

    public static class Helper
    {
        public static List<string> String2ListString(string str, string sep)
        {
            return (str ?? "").Split(sep, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        public static List<int> String2ListInt(string str, string sep)
        {
            return String2ListString(str, sep).Select(int.Parse).ToList();
        }

        public static int[] String2IntArray(string str, string sep)
        {
            return String2ListInt(str, sep).ToArray();
        }

        public static List<float> String2ListFloat(string str, string sep)
        {
            return String2ListString(str, sep).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToList();
        }

        public static Vector3 String2Vector3(string str, char sep)
        {
            var v = String2ListFloat(str, sep.ToString());
            return new Vector3(v[0], v[1], v[2]);
        }
    }

    public static class RandomHelper
    {
        public static int Range(int min, int max) { return UnityEngine.Random.Range(min, max); }
        public static float Range(float min, float max) { return UnityEngine.Random.Range(min, max); }
    }

    public static class DeviceID
    {
        /// <summary>Made once and kept in PlayerPrefs, so it stays the same across runs.</summary>
        public static string Get()
        {
            string id = PlayerPrefs.GetString("device_id");
            if (string.IsNullOrEmpty(id))
            {
                id = Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString("device_id", id);
            }
            return id;
        }
    }

    public static class Extensions
    {
        public static T GetStringEnum<T>(this string str)
        {
            return (T)Enum.Parse(typeof(T), str);
        }

        public static void ResetTrans(this Transform trans, float scale = 1, bool resetPos = true)
        {
            trans.localScale = Vector3.one * scale;
            if (resetPos) trans.localPosition = Vector3.zero;
        }

        public static RectTransform rectTransform(this Component com)
        {
            return com.transform as RectTransform;
        }
    }

    public struct EInt
    {
        private int m_Value;

        public static implicit operator EInt(int v) { return new EInt { m_Value = v }; }
        public static implicit operator int(EInt v) { return v.m_Value; }
        public override string ToString() { return m_Value.ToString(); }
    }

    public struct EFloat
    {
        private float m_Value;

        public static implicit operator EFloat(float v) { return new EFloat { m_Value = v }; }
        public static implicit operator float(EFloat v) { return v.m_Value; }
        public override string ToString() { return m_Value.ToString(CultureInfo.InvariantCulture); }
    }
}
