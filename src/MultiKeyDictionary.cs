/*
 * Nests dictionaries so that each value is reached by two keys. The indexer creates an empty inner
 * dictionary on first read, while ContainsKey checks both levels without adding anything.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    /// <summary>
    /// There is only a getter, so reading a missing first key adds and returns an empty inner
    /// dictionary instead of throwing.
    /// </summary>
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!base.ContainsKey(key))
            {
                base.Add(key, new Dictionary<T2, T3>());
            }

            Dictionary<T2, T3> val;
            base.TryGetValue(key, out val);
            return val;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> key1Val;
        base.TryGetValue(key1, out key1Val);

        // A missing first key leaves key1Val null, so this returns false without adding the entry
        // the indexer would create.
        if (key1Val == null)
        {
            return false;
        }

        return key1Val.ContainsKey(key2);
    }
}
