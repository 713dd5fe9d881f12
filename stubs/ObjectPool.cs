// Stand-in for the object pool: inactive copies kept per prefab and made live again by Spawn.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
    static readonly Dictionary<Component, Stack<GameObject>> pools = new Dictionary<Component, Stack<GameObject>>();
    static readonly Dictionary<GameObject, Component> spawned = new Dictionary<GameObject, Component>();

    public static void CreatePool<T>(this T prefab) where T : Component
    {
        if (!pools.ContainsKey(prefab)) pools[prefab] = new Stack<GameObject>();
    }

    public static T Spawn<T>(this T prefab) where T : Component
    {
        if (pools[prefab].TryPop(out GameObject g))
        {
            g.SetActive(true);
            return g.GetComponent<T>();
        }
        T copy = (T)Object.Instantiate(prefab);
        spawned[copy.gameObject] = prefab;
        return copy;
    }

    // Back to its pool, inactive; a copy that came from no pool is destroyed.
    public static void Recycle<T>(this T obj) where T : Component
    {
        if (spawned.TryGetValue(obj.gameObject, out Component prefab))
        {
            obj.gameObject.SetActive(false);
            pools[prefab].Push(obj.gameObject);
        }
        else Object.Destroy(obj.gameObject);
    }
}
