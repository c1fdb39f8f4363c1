/*
 * Gives each MonoBehaviour type one lazily made instance: the first read of S creates a GameObject
 * named after the type and adds the type to it as a component.
 */
using UnityEngine;

namespace Ixberex
{
    public class TMonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T m_Instance;

        public static T S
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return m_Instance;
            }
        }
    }
}
