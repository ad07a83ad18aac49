/*
 * Base class that gives a component type a static Instance, found lazily among loaded objects.
 * When exactly one instance exists, the first lookup caches it. With none, it returns null. With
 * several, it logs an error and returns the first one found without caching it, so every later
 * access searches again.
 */
using UnityEngine;

namespace H.Games.KeepJumping.Utilities
{
    public class KeepJumpingSingleton <T> : MonoBehaviour where T : Component
    {
        private static T mInstance;

        public static T Instance
        {
            get
            {
                // Unity's null check, so an instance destroyed with its scene is searched for again.
                if (mInstance != null) return mInstance;

                var instances = FindObjectsOfType<T>();
                if (instances.Length == 0) return null;
                
                if (instances.Length == 1)
                {
                    mInstance = instances[0];
                    return mInstance;
                }

                var firstInstance = instances[0];
                Debug.LogError("More than 1 instance of singleton class: " + firstInstance.GetComponent<T>().GetType());

                return firstInstance;
            }
        }
    }
}
