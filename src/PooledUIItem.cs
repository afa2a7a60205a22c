/*
 * Pools UI items cloned from one hidden template. Gen reuses a released item or clones the
 * template under the template's parent. Release moves items back to the pool, up to maxCount, and
 * destroys the rest. Clear destroys both active and pooled items. Initialize has to come first,
 * because Gen returns null without a template.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PooledUIItem : MonoBehaviour,IResetable {
    
    /// <summary>
    /// Called when an item goes back to the pool, so subclasses can wipe their state before reuse.
    /// </summary>
    public virtual void Reset()
    { }
}

public class PooledUIItemContainer<T> where T:PooledUIItem
{
    T m_template = null;
    int m_maxCount = 5;
    /// <summary>
    /// m_cached holds the items currently handed out; m_unused holds the inactive items waiting for
    /// reuse.
    /// </summary>
    List<T> m_cached = new List<T>();
    List<T> m_unused = new List<T>();

    public void Initialize(T template,int maxCount = 5)
    {
        m_template = template; m_maxCount = maxCount;

        if (null != m_template)
        {
            // The template is hidden so it never shows up as an item itself; each clone is
            // activated in Gen.
            m_template.gameObject.SetActive(false);
        }
        else
        {
            Debug.LogError("Template is null. " + typeof(T).Name);
        }
    }

    public int Length()
    {
        return m_cached.Count;
    }

    public void HandleEachItem(Action<T> handle)
    {
        for (int i = 0; i < m_cached.Count; i++)
        {
            if (handle != null) handle(m_cached[i]);
        }
    }

    public T Find(Predicate<T> func)
    {
        return m_cached.Find(func);
    }

    public T GetFirst()
    {
        return m_cached != null && m_cached.Count > 0 ? m_cached[0] : default(T);
    }
    

    public T Gen( )
    {
        if (null == m_template) return null;

        T newItem = null;
        if (m_unused.Count > 0)
        {
            // The oldest released item is reused first.
            newItem = m_unused[0];
            m_unused.RemoveAt(0);
        }

        if(null == newItem)
        {
            newItem = GameObject.Instantiate(m_template, m_template.transform.position, Quaternion.identity);
            // Clones are placed beside the template so they join the same parent layout, using the
            // template's local scale.
            newItem.transform.parent = m_template.transform.parent;
            newItem.transform.localScale = m_template.transform.localScale;
        }

        newItem.gameObject.SetActive(true);

        m_cached.Add(newItem);
        return newItem;
    }

    public void Release()
    {
        // Release(item) removes each item from m_cached, so this loop ends. Example: with maxCount
        // 5, an empty pool and 7 active items, 5 are pooled and 2 are destroyed.
        while (m_cached.Count > 0)
        {
            T item = m_cached[0];
            Release(item);
        }
        m_cached.Clear();
        m_cached.TrimExcess();
    }

    public void Release(T item)
    {
        if (null == item) return;

        if (m_cached.Contains(item))
        {
            m_cached.Remove(item);
        }

        // When the pool already holds maxCount items, the released item is destroyed instead of
        // being reset and kept.
        if (m_unused.Count >= m_maxCount)
        {
            if (null != item) GameObject.Destroy(item.gameObject);
        }
        else
        {
            item.Reset();
            item.gameObject.SetActive(false);
            m_unused.Add(item);
        }

    }

    public void Clear()
    {
        while (m_cached.Count > 0)
        {
            T item = m_cached[0];
            m_cached.Remove(item);

            // Active items are reset before they are destroyed; pooled items were already reset
            // when they were released.
            item.Reset();
            item.gameObject.SetActive(false);
            GameObject.Destroy(item.gameObject);
        }
        m_cached.Clear();
        m_cached.TrimExcess();

        while (m_unused.Count > 0)
        {
            T item = m_unused[0];
            m_unused.Remove(item);

            GameObject.Destroy(item.gameObject);
        }
        m_unused.Clear();
        m_unused.TrimExcess();
    }


    
}
