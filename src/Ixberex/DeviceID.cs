using System;
using UnityEngine;

namespace Ixberex
{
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
}
