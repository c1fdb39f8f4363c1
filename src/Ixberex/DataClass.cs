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
}
