/*
 * Treats a behaviour as gone if the reference is null, or if the behaviour, its Transform or its
 * GameObject equals null under Unity's destroyed-object check.
 */
using UnityEngine;

namespace H.Games.KeepJumping.Extensions
{
    public static class UnityObjectExtensions
    {
        public static bool Destroyed(this MonoBehaviour engineObject)
        {
            return engineObject == null
                   || engineObject.IsDestroyed()
                   || engineObject.transform == null
                   || engineObject.transform.IsDestroyed()
                   || engineObject.gameObject == null
                   || engineObject.gameObject.IsDestroyed();
        }       
    }
}
