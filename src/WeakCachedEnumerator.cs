using System;
using System.Collections.Generic;
using System.Linq;

namespace dalraRa.Common
{
    /// <summary>
    /// Like CachedEnumerator: enumerates, sorted, the values of the keys its factory lists, creating
    /// each through the factory and caching it; but the cache holds the values weakly, so a value
    /// nobody else holds is collected and created again when next asked for.
    /// </summary>
    public class WeakCachedEnumerator<TKey, TValue> where TValue : class
    {
        private readonly CachedEnumerator<TKey, TValue>.IKeyFactory m_keyFactory;
        private readonly IComparer<TKey> m_comparer;
        private readonly SortedDictionary<TKey, WeakReference> m_cache;

        public WeakCachedEnumerator(CachedEnumerator<TKey, TValue>.IKeyFactory keyFactory, IComparer<TKey> comparer)
        {
            m_keyFactory = keyFactory;
            m_comparer = comparer;
            m_cache = new SortedDictionary<TKey, WeakReference>(comparer);
        }

        /// <summary>The value of a key the factory lists; null for any other key.</summary>
        public TValue this[TKey key]
        {
            get { return m_keyFactory.Contains(key) ? GetOrCreate(key) : null; }
        }

        /// <summary>The values of every key the factory lists, in key order.</summary>
        public IEnumerable<TValue> Values
        {
            get
            {
                TKey[] keys = (TKey[])m_keyFactory.Items.Clone();
                Array.Sort(keys, m_comparer);
                foreach (TKey stale in m_cache.Keys.Where(k => Array.BinarySearch(keys, k, m_comparer) < 0).ToList())
                    m_cache.Remove(stale);
                foreach (TKey key in keys)
                    yield return GetOrCreate(key);
            }
        }

        /// <summary>Caches a value made by the caller, in place of any cached for the key.</summary>
        public void Add(TKey key, TValue value)
        {
            m_cache[key] = new WeakReference(value);
        }

        public bool Remove(TKey key)
        {
            return m_cache.Remove(key);
        }

        private TValue GetOrCreate(TKey key)
        {
            WeakReference reference;
            TValue value = m_cache.TryGetValue(key, out reference) ? reference.Target as TValue : null;
            if (value == null)
            {
                value = m_keyFactory.Create(key);
                m_cache[key] = new WeakReference(value);
            }
            return value;
        }
    }
}
