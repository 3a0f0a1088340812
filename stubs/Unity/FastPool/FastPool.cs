// Stand-in for the FastPool asset-store library: pools of copies of a prefab, made by the host per pool id.
// FastInstantiate reuses an inactive copy or makes one; FastDestroy parks it for reuse. The root's
// IFastPoolItem components hear OnFastInstantiate and OnFastDestroy.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public interface IFastPoolItem
{
    void OnFastInstantiate();
    void OnFastDestroy();
}

public class FastPool
{
    readonly GameObject prefab;
    /// <summary>The template copies are made from (the host wires it).</summary>
    public GameObject Prefab => prefab;
    readonly List<GameObject> free = new List<GameObject>();
    internal readonly HashSet<GameObject> made = new HashSet<GameObject>();
    public int ID { get; }
    public FastPool(int id, GameObject prefab) { ID = id; this.prefab = prefab; }

    public GameObject FastInstantiate(Vector3 position, Quaternion rotation, Transform parent)
    {
        free.RemoveAll(g => g == null);
        GameObject go = free.LastOrDefault();
        if (go != null)
        {
            free.Remove(go);
            go.transform.SetParent(parent);
            go.transform.position = position;
            go.transform.rotation = rotation;
            go.SetActive(true);
        }
        else
        {
            go = Object.Instantiate(prefab, position, rotation);
            go.name = prefab.name;
            made.Add(go);
            go.transform.SetParent(parent);
        }
        foreach (IFastPoolItem item in go.GetComponents<IFastPoolItem>()) item.OnFastInstantiate();
        return go;
    }

    public void FastDestroy(GameObject go)
    {
        if (go == null || free.Contains(go)) return;
        foreach (IFastPoolItem item in go.GetComponents<IFastPoolItem>()) item.OnFastDestroy();
        go.SetActive(false);
        free.Add(go);
    }
}

public static class FastPoolManager
{
    static readonly Dictionary<int, FastPool> pools = new Dictionary<int, FastPool>();

    /// <summary>The host makes a pool from a prefab (what the scene's pool manager held).</summary>
    public static FastPool CreatePool(int id, GameObject prefab) => pools[id] = new FastPool(id, prefab);
    public static FastPool GetPool(int id) => pools.TryGetValue(id, out FastPool p) ? p : null;
    public static FastPool GetPool(GameObject go) => pools.Values.FirstOrDefault(p => p.made.Contains(go));
}
