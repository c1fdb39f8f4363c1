/*
 * Forwards to Unity's console: i to Debug.Log, w to Debug.LogWarning, e to Debug.LogError.
 */
using UnityEngine;

namespace Ixberex
{
    public static class Log
    {
        public static void i(string msg) { Debug.Log(msg); }
        public static void w(string msg) { Debug.LogWarning(msg); }
        public static void e(string msg) { Debug.LogError(msg); }
    }
}
