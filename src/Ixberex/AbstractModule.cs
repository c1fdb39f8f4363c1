/*
 * A component whose Unity Awake only forwards to the overridable OnComAwake hook.
 */
using UnityEngine;

namespace Ixberex
{
    public class AbstractModule : MonoBehaviour
    {
        private void Awake()
        {
            OnComAwake();
        }

        protected virtual void OnComAwake()
        {
        }
    }
}
