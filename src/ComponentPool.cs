/*
 * Pool of one prefab's component copies under a parent, on UniRx's ObjectPool: Rent activates a
 * pooled copy or instantiates a new one, Return deactivates it for reuse, PreloadAsync fills the
 * pool ahead of play.
 */
using UnityEngine;
using UniRx.Toolkit;

public class ComponentPool<T> : ObjectPool<T> where T : Component
{
    private readonly Transform parent;
    private readonly T prefab;

    public ComponentPool(Transform parent, T prefab)
    {
        this.parent = parent;
        this.prefab = prefab;
    }

    protected override T CreateInstance()
    {
        return Object.Instantiate(prefab, parent);
    }
}
