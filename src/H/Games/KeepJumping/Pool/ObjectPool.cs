/*
 * Reuses GameObjects instead of destroying them. Despawn deactivates an object and queues it under
 * its name. Spawn first takes from the queue that matches the prefab and otherwise instantiates a
 * new child. Keys depend on Unity naming clones "<prefab name>(Clone)", so a renamed instance goes
 * into a queue that Spawn never reads. Every IPoolObject in the hierarchy is refreshed on each
 * spawn, so reused objects reset their state there.
 */
using System.Collections.Generic;
using H.Games.KeepJumping.Utilities;
using UnityEngine;

namespace H.Games.KeepJumping.Pool
{
    public class ObjectPool : KeepJumpingSingleton<ObjectPool>
    {
        private const string PREFABS_NAME_PATTERN = "{0}(Clone)";


        private readonly Dictionary<string, Queue<GameObject>> despawnedObjects
            = new Dictionary<string, Queue<GameObject>>();


        public T Spawn<T>(GameObject prefab) where T : Object
        {
            GameObject target;

            string objectKey = GetPrefabKey(prefab);

            if (despawnedObjects.ContainsKey(objectKey) && despawnedObjects[objectKey].Count > 0)
            {
                target = despawnedObjects[objectKey].Dequeue();
            }
            else
            {
                target = Instantiate(prefab, transform);
            }
            
            target.SetActive(true);

            IPoolObject[] poolObjects = target.GetComponentsInChildren<IPoolObject>();

            foreach (IPoolObject poolObject in poolObjects)
            {
                poolObject.Refresh();
            }

            // Asking for GameObject returns the object itself. Any other T is fetched as a
            // component, and if it is missing the result is null and an error is logged.
            if (typeof(T) == typeof(GameObject)) return target as T;
            
            T component = target.GetComponent<T>();

            if (component == null)
            {
                Debug.LogError("Can't find component in target object!");
            }

            return component;
        }

        public void Despawn(GameObject target)
        {
            string name = target.name;

            if (!despawnedObjects.ContainsKey(name))
            {
                despawnedObjects.Add(name, new Queue<GameObject>());
            }

            despawnedObjects[name].Enqueue(target);

            target.SetActive(false);
        }

        private string GetPrefabKey(GameObject prefab)
        {
            return string.Format(PREFABS_NAME_PATTERN, prefab.name);
        }
    }
}
