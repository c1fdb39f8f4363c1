using LitJson;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Saved data: its public fields are written to PlayerPrefs as JSON whenever it marks itself dirty.
    /// </summary>
    public class DataClass
    {
        public void SetDataDirty()
        {
            PlayerPrefs.SetString(GetType().Name, JsonMapper.ToJson(this));
        }
    }

    public static class DataClassHandler<T> where T : DataClass, new()
    {
        private static T s_Data;

        public static T data
        {
            get
            {
                if (s_Data == null)
                {
                    string json = PlayerPrefs.GetString(typeof(T).Name);
                    s_Data = string.IsNullOrEmpty(json) ? new T() : JsonMapper.ToObject<T>(json);
                }
                return s_Data;
            }
        }
    }
}
