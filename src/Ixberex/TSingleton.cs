using UnityEngine;

namespace Ixberex
{
    public class TSingleton<T> where T : class, new()
    {
        private static T s_Instance;

        public static T S
        {
            get { return s_Instance ?? (s_Instance = new T()); }
        }
    }

    public class TMonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T s_Instance;

        public static T S
        {
            get { return s_Instance ?? (s_Instance = new GameObject(typeof(T).Name).AddComponent<T>()); }
        }
    }
}
