using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Pools of reusable objects, one a Resources path.
    /// </summary>
    public class ResourceManager
    {
        private readonly Dictionary<string, List<GameObject>> poolDictionary = new Dictionary<string, List<GameObject>>();

        public static ResourceManager Instance
        {
            get { return Singleton<ResourceManager>.Instance; }
        }

        /// <summary>
        /// An object from the pool of the path. An empty pool makes createCount new ones from the
        /// prefab at the path, or empty objects when emptyObject is set; componentType is added to
        /// each when missing. autoActive activates the object handed out. Null when the prefab is
        /// missing.
        /// </summary>
        public GameObject GetObjectFromPool(string path, bool autoActive = true, int createCount = 1, Type componentType = null, bool emptyObject = false)
        {
            List<GameObject> pool;
            if (!poolDictionary.TryGetValue(path, out pool))
            {
                pool = new List<GameObject>();
                poolDictionary.Add(path, pool);
            }
            // Objects destroyed with their scene compare equal to null.
            pool.RemoveAll(pooled => pooled == null);
            for (int i = 0; pool.Count == i && i < Mathf.Max(createCount, 1); i++)
            {
                GameObject created = CreateObject(path, componentType, emptyObject);
                if (created != null)
                {
                    created.SetActive(false);
                    pool.Add(created);
                }
            }
            if (pool.Count == 0)
            {
                return null;
            }
            GameObject obj = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
            if (autoActive)
            {
                obj.SetActive(true);
            }
            return obj;
        }

        private GameObject CreateObject(string path, Type componentType, bool emptyObject)
        {
            GameObject obj;
            if (emptyObject)
            {
                obj = new GameObject(path);
            }
            else
            {
                GameObject prefab = Resources.Load(path) as GameObject;
                if (prefab == null)
                {
                    Debug.LogError("No prefab at " + path);
                    return null;
                }
                obj = UnityEngine.Object.Instantiate(prefab);
            }
            if (componentType != null && obj.GetComponent(componentType) == null)
            {
                obj.AddComponent(componentType);
            }
            PoolObject poolObject = obj.GetComponent<PoolObject>();
            if (poolObject == null)
            {
                poolObject = obj.AddComponent<PoolObject>();
            }
            poolObject.PoolPath = path;
            return obj;
        }

        /// <summary>
        /// Deactivates the object and keeps it for the next GetObjectFromPool of its path.
        /// </summary>
        public void ReturnObjectToPool(GameObject obj)
        {
            obj.SetActive(false);
            List<GameObject> pool;
            string path = obj.GetComponent<PoolObject>().PoolPath;
            if (!poolDictionary.TryGetValue(path, out pool))
            {
                pool = new List<GameObject>();
                poolDictionary.Add(path, pool);
            }
            if (!pool.Contains(obj))
            {
                pool.Add(obj);
            }
        }

        public void ReturnTransformToPool(Transform transform)
        {
            ReturnObjectToPool(transform.gameObject);
        }
    }
}
