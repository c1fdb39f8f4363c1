using LitJson;
using UnityEngine;

namespace Ixberex
{
    /// <summary>The saved data of type T, read from PlayerPrefs on first use, or new.</summary>
    public static class DataClassHandler<T> where T : DataClass, new()
    {
        private static T m_Data;

        public static T data
        {
            get
            {
                if (m_Data == null)
                {
                    string json = PlayerPrefs.GetString(typeof(T).Name);
                    m_Data = string.IsNullOrEmpty(json) ? new T() : JsonMapper.ToObject<T>(json);
                }
                return m_Data;
            }
        }
    }
}
