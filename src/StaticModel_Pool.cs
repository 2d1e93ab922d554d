using System.Collections.Generic;
using UnityEngine;

public interface IPoolItem
{
    GameObject prefabInstance { get; }
}

public class StaticModel_PoolItem : IPoolItem
{
    private GameObject _prefabInstance;

    public StaticModel_PoolItem(GameObject prefabInstance)
    {
        _prefabInstance = prefabInstance;
    }

    public GameObject prefabInstance
    {
        get { return _prefabInstance; }
    }

    /// <summary>
    /// Turns each renderer of the object and its children on or off.
    /// </summary>
    public void SetRenderers(GameObject go, bool enabled)
    {
        foreach (Renderer r in go.GetComponentsInChildren<Renderer>())
        {
            r.enabled = enabled;
        }
    }
}

/// <summary>
/// A fixed set of copies of one prefab, each either free or in use.
/// </summary>
public class StaticModel_Pool
{
    public List<IPoolItem> items = new List<IPoolItem>();

    private List<IPoolItem> _inUse = new List<IPoolItem>();

    public void initialise(int count, GameObject prefab)
    {
        for (int i = 0; i < count; i++)
        {
            StaticModel_PoolItem item = new StaticModel_PoolItem((GameObject)Object.Instantiate(prefab));
            item.SetRenderers(item.prefabInstance, false);
            items.Add(item);
        }
    }

    /// <summary>
    /// A free item, now in use; null when every item is in use.
    /// </summary>
    public IPoolItem fetch()
    {
        IPoolItem item = items.Find((i) => !_inUse.Contains(i));
        if (item != null)
        {
            _inUse.Add(item);
        }
        return item;
    }

    public void release(IPoolItem item)
    {
        ((StaticModel_PoolItem)item).SetRenderers(item.prefabInstance, false);
        _inUse.Remove(item);
    }
}
