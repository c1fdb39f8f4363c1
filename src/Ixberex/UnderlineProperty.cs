using UnityEngine;

namespace Ixberex
{
    internal class UnderlineProperty
    {
        /// <summary>
        /// Color of underline
        /// </summary>
        public Color _color;

        /// <summary>
        /// Position of underline
        /// </summary>
        public Vector3 _position;

        /// <summary>
        /// Width of underline
        /// </summary>
        public float _width;

        /// <summary>
        /// Height of underline
        /// </summary>
        public float _height;

        /// <summary>
        /// Pivot position of underline
        /// </summary>
        public Vector2 _pivot;
    }
}
