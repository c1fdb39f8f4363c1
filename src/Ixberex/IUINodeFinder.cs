/*
 * Contract for anything that can hand back a UI node's Transform.
 */
using UnityEngine;

namespace Ixberex
{
    public interface IUINodeFinder
    {
        Transform FindNode();
    }
}
