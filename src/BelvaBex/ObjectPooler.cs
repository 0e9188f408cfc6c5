/*
 * Keeps one shared list of pooled instances, each parented under this object and inactive until
 * handed out. Awake pre-creates AmountToPool copies of every item. GetPooledObject returns the
 * first inactive instance whose Unity tag matches. If none is free, it grows an item whose Tag
 * matches and whose ShouldExpand is set; otherwise it returns null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelvaBex
{
    [Serializable]
    public class ObjectPoolItem
    {
        public string Tag;
        public GameObject ObjectToPool;
        public int AmountToPool;
        public bool ShouldExpand;
    }

    /// <summary>
    /// Pools bullets and enemies by tag. Pooled objects start inactive; an inactive one is handed out, or a
    /// new one when its item may grow.
    /// </summary>
    public class ObjectPooler : MonoBehaviour
    {
        public static ObjectPooler Instance;
        public List<ObjectPoolItem> ItemsToPool;
        List<GameObject> pooledObjects = new List<GameObject>();

        void Awake()
        {
            Instance = this;
            foreach (ObjectPoolItem item in ItemsToPool)
            {
                for (int i = 0; i < item.AmountToPool; i++)
                {
                    Create(item);
                }
            }
        }

        GameObject Create(ObjectPoolItem item)
        {
            GameObject obj = Instantiate(item.ObjectToPool);
            obj.SetActive(false);
            obj.transform.SetParent(transform);
            pooledObjects.Add(obj);
            return obj;
        }

        public GameObject GetPooledObject(string tag)
        {
            foreach (GameObject obj in pooledObjects)
            {
                // Lookup uses the instance's Unity tag, while growth uses ObjectPoolItem.Tag, so
                // the prefab's tag must equal Tag. The caller activates the object, and that is
                // what marks it as taken.
                if (!obj.activeInHierarchy && obj.CompareTag(tag))
                {
                    return obj;
                }
            }
            foreach (ObjectPoolItem item in ItemsToPool)
            {
                if (item.Tag == tag && item.ShouldExpand)
                {
                    return Create(item);
                }
            }
            return null;
        }
    }
}
