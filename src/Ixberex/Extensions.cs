/*
 * Small helpers on strings, transforms and components.
 */
using System;
using UnityEngine;

namespace Ixberex
{
    public static class Extensions
    {
        public static T GetStringEnum<T>(this string str)
        {
            // Case-sensitive; an unknown name throws ArgumentException.
            return (T)Enum.Parse(typeof(T), str);
        }

        public static void ResetTrans(this Transform trans, float scale = 1, bool resetPos = true)
        {
            // Uniform scale, e.g. scale 2 gives (2, 2, 2).
            trans.localScale = Vector3.one * scale;
            if (resetPos)
            {
                trans.localPosition = Vector3.zero;
            }
        }

        public static RectTransform rectTransform(this Component com)
        {
            // Null when the transform is not a RectTransform.
            return com.transform as RectTransform;
        }
    }
}
