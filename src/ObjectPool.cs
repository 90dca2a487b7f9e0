/*
 * Keeps released items to hand out again from Get, creating new ones only when none are left.
 */
using System.Collections.Generic;
using UnityEngine.Events;

public class ObjectPool<T> where T : new()
{
    private readonly Stack<T> items = new Stack<T>();
    private readonly UnityAction<T> actionOnGet;
    private readonly UnityAction<T> actionOnRelease;

    public ObjectPool(UnityAction<T> actionOnGet, UnityAction<T> actionOnRelease)
    {
        this.actionOnGet = actionOnGet;
        this.actionOnRelease = actionOnRelease;
    }

    public T Get()
    {
        T item = items.Count > 0 ? items.Pop() : new T();
        if (actionOnGet != null)
            actionOnGet(item);
        return item;
    }

    public void Release(T item)
    {
        if (actionOnRelease != null)
            actionOnRelease(item);
        items.Push(item);
    }
}
