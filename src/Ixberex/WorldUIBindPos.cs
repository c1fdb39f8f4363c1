/*
 * A component with no members beyond what MonoBehaviour gives.
 */
using UnityEngine;

namespace Ixberex
{
    public class WorldUIBindPos : MonoBehaviour
    {
    }
}
