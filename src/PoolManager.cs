/*
 * Recycles scene objects by key. Spawn first takes an inactive item from that key's pool list.
 * Only when that list is empty does it instantiate a new copy through ResourcesManager.Load and
 * attach a PoolItem holding the key. Despawn reads the key back from the PoolItem, moves the
 * object from the handed-out list to the pool list, puts it under PoolItemRoot and deactivates it.
 * The three root objects are created on first access and sit under one root that is kept across
 * scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static pool keyed by the name passed to Spawn. dicPool holds inactive items ready for reuse and
/// dicQueue holds items currently handed out.
/// </summary>
public static class PoolManager
{
    private static GameObject poolManagerRoot;

    private static GameObject poolItemRoot;

    private static GameObject queueItemRoot;

    private static Dictionary<string, List<PoolItem>> dicPool = new Dictionary<string, List<PoolItem>>();

    private static Dictionary<string, List<PoolItem>> dicQueue = new Dictionary<string, List<PoolItem>>();

    public static GameObject PoolManagerRoot
    {
        get
        {
            // Unity's overloaded == also reports a destroyed object as null, so a root destroyed
            // elsewhere is rebuilt on the next access.
            if (poolManagerRoot == null)
            {
                poolManagerRoot = new GameObject("PoolManagerRoot");
                Object.DontDestroyOnLoad(poolManagerRoot);
            }
            return poolManagerRoot;
        }
    }

    private static GameObject PoolItemRoot
    {
        get
        {
            if (poolItemRoot == null)
            {
                poolItemRoot = new GameObject("PoolItemRoot");
                poolItemRoot.transform.SetParent(PoolManagerRoot.transform);
            }
            return poolItemRoot;
        }
    }

    private static GameObject QueueItemRoot
    {
        get
        {
            if (queueItemRoot == null)
            {
                queueItemRoot = new GameObject("QueueItemRoot");
                queueItemRoot.transform.SetParent(PoolManagerRoot.transform);
            }
            return queueItemRoot;
        }
    }

    public static T Spawn<T>(string name, string path, Vector3 position, Transform parent = null) where T : Component
    {
        T val = null;
        PoolItem poolItem = null;
        // Both lists are created for a new key, or for a key mapped to null, before any lookup.
        // This keeps the indexing below, and in Despawn, from missing for any key that has passed
        // through Spawn.
        if (!dicPool.ContainsKey(name) || dicPool[name] == null)
        {
            dicPool[name] = new List<PoolItem>();
        }
        if (!dicQueue.ContainsKey(name) || dicQueue[name] == null)
        {
            dicQueue[name] = new List<PoolItem>();
        }
        // Reuse takes index 0, the oldest returned item, because Despawn appends to the end: with
        // two pooled items, the one despawned first comes back first.
        if (dicPool[name].Count > 0)
        {
            val = dicPool[name][0].GetComponent<T>();
            dicPool[name].RemoveAt(0);
            poolItem = val.GetComponent<PoolItem>();
            dicQueue[name].Add(poolItem);
        }
        else
        {
            try
            {
                // A failed load is rethrown as a new exception whose message names the key; the
                // original exception is not attached.
                val = Object.Instantiate(ResourcesManager.Load<T>(name, path));
            }
            catch
            {
                throw new System.Exception("对象池加载不到资源" + name);
            }
            // Only new instances get a PoolItem here; reused items still carry the one added when
            // they were first created.
            poolItem = val.gameObject.AddComponent<PoolItem>();
        }
        if (poolItem != null)
        {
            poolItem.key = name;
        }
        if (val != null)
        {
            // With no parent given, the item goes under QueueItemRoot. Position and scale one are
            // reset on every spawn, for reused and new items alike.
            if (parent == null)
            {
                parent = QueueItemRoot.transform;
            }
            val.transform.SetParent(parent);
            val.transform.position = position;
            val.transform.localScale = Vector3.one;
        }
        // The object is activated last, after its parent and position are set.
        val.gameObject.SetActive(true);
        return val;
    }

    public static void Despawn(GameObject item)
    {
        // Objects without a PoolItem, which Spawn never produced, are left untouched.
        PoolItem component = item.GetComponent<PoolItem>();
        if (component != null)
        {
            component.transform.SetParent(PoolItemRoot.transform);
            dicQueue[component.key].Remove(component);
            dicPool[component.key].Add(component);
            component.gameObject.SetActive(false);
        }
    }
}
