/*
 * Null-tolerant helpers for GameObject activation. They also skip objects Unity has destroyed and
 * call SetActive only when the state would change.
 */
using UnityEngine;

namespace H.Games.KeepJumping.Extensions
{
    public static class GameObjectExtensions
    {
        public static bool IsDestroyed(this object obj)
        {
            // Unity's overloaded == makes a destroyed Object equal null even though the C#
            // reference is still set; any non-Unity object gives false.
            return obj is Object unityObject && unityObject == null;
        }

        public static void Deactivate(this GameObject go)
        {
            if (go == null || go.IsDestroyed())
            {
                return;
            }

            if (go.activeSelf)
            {
                go.SetActive(false);
            }
        }

        public static void Activate(this GameObject go)
        {
            if (go == null || go.IsDestroyed())
            {
                return;
            }
            
            if (!go.activeSelf)
            {
                go.SetActive(true);
            }
        }

        public static void ChangeActive(this GameObject go, bool activate)
        {
            if (go == null || go.IsDestroyed())
            {
                return;
            }
            
            if (activate)
            {
                go.Activate();
            }
            else
            {
                go.Deactivate();
            }
        }
    }
}
