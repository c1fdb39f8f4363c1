/*
 * A piece on the board; MergeMgr looks up its level's profit.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class DragnDropItem : MonoBehaviour
    {
        public int level;
    }
}
