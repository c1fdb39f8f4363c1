/*
 * A board cell; a null item means empty, skipped by MergeMgr.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class DragnDropSlot : MonoBehaviour
    {
        public DragnDropItem item { get; set; }
    }
}
