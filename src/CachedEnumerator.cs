using System;
using System.Collections;
using System.Collections.Generic;

namespace dalraRa.Common
{
	/// <summary>
	/// Cached Enumerator, which implements IEnumerable<KeyValuePair<TKey,TValue>> type
    /// This collection enumerates some values from _special_ source - dynamic collection IKeyFactory. Source is send or given by IKeyFactory interface.
    /// Enumerated values have to be each calculated by calling call back function of IKeyFactory.
    /// Calculated values can be cached by user. Cached value is stored with key (TKey) and value (TValue)
	/// </summary>
	/// <typeparam name="TKey">Type of keys, which are returned by IKeyFactory.Items</typeparam>
	/// <typeparam name="TValue">Type of enumerated values</typeparam>
	public class CachedEnumerator<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
	{
		#region Data members

        /// <summary>
        /// Kept sorted by the same comparer used to sort the factory keys, so the enumerator can
        /// walk the cache and the sorted keys together in one pass.
        /// </summary>
        Cache cache;	// cache of calulated values
        IComparer<TKey> comparer;	// comparer for keys sorting
        IKeyFactory keyFactory;	// key factory: user defined external key source which implements the interface

		#endregion

		#region Construcion

        public CachedEnumerator(IKeyFactory keyFactory, IComparer<TKey> comparer)
		{
			this.keyFactory = keyFactory;
			this.comparer = comparer;
            cache = new Cache(this);
		}

		#endregion

		#region Public Methods / Properties

        /// <summary>
        /// User defined external key source which returns items which are user for enumeration
        /// </summary>
        public IKeyFactory KeyFactory
        {
            get { return keyFactory; }
        }

        /// <summary>
        /// gets value from cache using passed key.
        /// if value was already cached, return it from cache
        /// if not, call IKeyFactory.Create() to calculate requested value and then cached it
        /// </summary>
        /// <param name="key">key to cached item which will be calculated (if not found in cache)</param>
        /// <returns>value from cache or calculated value</returns>
		public TValue this [TKey key]
		{
			get
			{
                // Keys the factory no longer reports give default(TValue) and are neither created
                // nor cached, even if an old entry for them still sits in the cache.
                if (this.keyFactory.Contains(key))
				{
					TValue val;
					if (cache.TryGetValue(key, out val))
						return val;

					TValue newVal = keyFactory.Create(key);

                    // Create may call back into this object and cache the key itself; the check
                    // keeps Cache.Add from throwing on a duplicate.
                    if (!cache.Contains(key))
                        cache.Add(key, newVal);
					return newVal;
				}

				return default(TValue);
			}
		}

        /// <summary>
        /// Collection containing cached values
        /// </summary>
        public IEnumerable<TValue> CachedValues
        {
            get { return this.cache.Values; }
        }

		/// <summary>
        /// Sorted enumerator of cached values
		/// </summary>
		public IEnumerable<TValue> Values
		{
            // Goes through GetEnumerator, so every key the factory reports is computed and cached,
            // not just the values already cached.
            get
            {
                var enumerator = this.GetEnumerator();
                while (enumerator.MoveNext()) { yield return enumerator.Current.Value; }
            }
		}
		

        /// <summary>
        /// Adds item to existing cache
        /// </summary>
        /// <param name="key"></param>
        /// <param name="item">added item: omputed (calculated) TValue type object</param>
		public void Add(TKey key, TValue item)
		{
            cache.Add(key, item);
		}

        /// <summary>
        /// Removes item identified by passed key
        /// </summary>
        /// <param name="key">Key for item which should be removed</param>
        /// <returns><c>true</c> if item associated with key parameter was removed; <c>false</c> otherwise</returns> 
		public bool Remove(TKey key)
		{
			return cache.Remove(key);
		}

        /// <summary>
        /// Tries replace identified by key by item identified by newItem identified
        /// </summary>
        /// <param name="key">Key of replaced item </param>
        /// <param name="newItem">key of new item - replacement</param>
        /// <returns><c>true</c> if items is in cached and was replaced; <c>false</c> otherwise</returns> 
		public bool Replace(TKey key, TValue newItem)
		{
			return cache.Replace(key, newItem);
		}

		#endregion

		#region IEnumerable Members

        /// <summary>
        /// Standard implementation generic IEnumerable method for cached items
        /// </summary>
        /// <returns>IEnumerator<TValue> interface</returns>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			// Rewinds the shared cache cursor; because the cursor lives in the cache, two
			// enumerations running at once on one instance move each other's position.
			cache.Reset();
			return new Enumerator(this);
		}

        /// <summary>
        /// IEnumerable for foreach
        /// </summary>
        /// <returns>IEnumerator interface</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

        /// <summary>
        /// Interface to implement in class which collects keys and implements callback function Create()
        /// </summary>
		public interface IKeyFactory
		{
            /// <summary>
            /// Number of items in the collection
            /// </summary>
            int Count { get; }

            /// <summary>
            /// property for get items (keys)
            /// </summary>
			TKey[] Items { get; }

            /// <summary>
            /// result of fonction is used to check if key exists in the collation
            /// </summary>
            /// <param name="key">checked key</param>
            /// <returns>logical value meaning that item exist (<c>true</c>) or not (<c>false</c>)</returns>
            bool Contains(TKey key);

            /// <summary>
            /// method (callback on IKeyFactory) which is used to compute (calculates) value for given key.
            /// It is a callback function called from class CachedEnumerator using IKeyFactory interface
            /// </summary>
            /// <param name="key">key for computed item</param>
            /// <returns>computed item for given key</returns>
			TValue Create(TKey key);
		}

		#region Enumerator class

        /// <summary>
        /// Enumerator witch is returned to the foreach or GetEnumerator()
        /// </summary>
        private class Enumerator : IEnumerator<KeyValuePair<TKey, TValue>>
		{
			private CachedEnumerator<TKey, TValue> cachedEnumerator;
			TKey[] items;
            KeyValuePair<TKey, TValue> current;
			int currentIndex = -1;

            /// <summary>
            /// contructor for passed CacheEnumerator object
            /// </summary>
            /// <param name="cachedEnumerator"></param>
			public Enumerator(CachedEnumerator<TKey, TValue> cachedEnumerator)
			{
				this.cachedEnumerator = cachedEnumerator;
			}

            /// <summary>
            /// property to get cached item
            /// </summary>
            public KeyValuePair<TKey, TValue> Current
			{
				get { return current; }
			}

            public void Dispose()
			{
			}

            /// <summary>
            /// property to get cached item
            /// </summary>
			object IEnumerator.Current
			{
				get { return Current; }
			}

            /// <summary>
            /// See IEnumerator.MoveNext
            /// </summary>
            /// <returns><c>false</c> if last element was reach</returns>
			public bool MoveNext()
			{
                // initialization first time it is called
				if (currentIndex == -1)
				{
					// Sorts the array returned by Items in place; the merge with the cache below
					// depends on this order matching the cache order.
					items = cachedEnumerator.keyFactory.Items;
                    Array.Sort<TKey>(items, cachedEnumerator.comparer);
				}

                //move to the next element
				currentIndex++;

				if (currentIndex < items.Length)
				{
                    TKey key = items[currentIndex];

                    
                    // Merge step: both sequences are ascending, so cached keys below the current
                    // key belong to no factory key any more and are dropped.
                    KeyValuePair<TKey, TValue> elementFromCache = new KeyValuePair<TKey, TValue>();
                    // for movement using the cache
                    while (cachedEnumerator.cache.MoveNext())
                    {
                        elementFromCache = cachedEnumerator.cache.Current;
                        int comparisionResult = cachedEnumerator.comparer.Compare(key, elementFromCache.Key);

                        if (comparisionResult == 0)
                        {
                            current = elementFromCache;	// returned
                            return true;
                        }
                        else if (comparisionResult < 0)
                        {
                            // Cached key is greater, so the current key is not cached; break stops
                            // here, and the cursor stays one past this entry.
                            break;
                        }
                        else
                        {	// cached key less than key - remove (it may have been not correct value)
                            // Remove moves the cache cursor back by one so that the next MoveNext
                            // lands on the entry that shifted into this slot.
                            cachedEnumerator.cache.Remove(elementFromCache.Key);
                        }
                    }

                    // A cache miss always calls Create, even when the key compares equal to an
                    // entry that was skipped earlier in this pass.
                    current = new KeyValuePair<TKey, TValue>(key, cachedEnumerator.keyFactory.Create(key));	// returned

					// Create may have added the key itself, so the check keeps Cache.Add from
					// throwing on a duplicate.
					if (!cachedEnumerator.cache.Contains(key))
                        cachedEnumerator.cache.Add(key, current.Value);

					return true;
				}
				else
				{
                    current = new KeyValuePair<TKey,TValue>(default(TKey),default(TValue));
					return false;
				}
			}

            public void Reset()
			{
				currentIndex = -1;
				cachedEnumerator.cache.Reset();
			}
		}

		#endregion

        /// <summary>
        /// Cached Collection class
        /// </summary>
        private class Cache
        {
            // The number of elements the array is initialized to
            const int defaultCapacity = 4;

            private int count = 0;

            /// <summary>
            /// Parallel arrays sorted by key under the enumerator's comparer; only the first count
            /// slots are valid.
            /// </summary>
            private TKey[] keys = new TKey[defaultCapacity];
            private TValue[] values = new TValue[defaultCapacity];

            private int currentIndex = -1;
            private TKey currentKey;
            private TValue currentValue;

            private CachedEnumerator<TKey, TValue> cachedEnumerator;

            public Cache(CachedEnumerator<TKey, TValue> cachedEnumerator)
            {
                this.cachedEnumerator = cachedEnumerator;
            }

            public int Capacity
            {
                get
                {
                    return keys.Length;
                }
                set
                {
                    if (value == Capacity)
                        return;

                    // Shrinking below count would lose entries, so it is refused; Capacity 0 gives
                    // empty arrays.
                    if (value < count)
                        throw new ArgumentOutOfRangeException("Cannot decrease Capacity");

                    if (value > 0)
                    {
                        TKey[] newKeys = new TKey[value];
                        TValue[] newValues = new TValue[value];
                        if (count > 0)
                        {
                            Array.Copy(keys, 0, newKeys, 0, count);
                            Array.Copy(values, 0, newValues, 0, count);
                        }
                        keys = newKeys;
                        values = newValues;
                    }
                    else
                    {
                        keys = new TKey[0];
                        values = new TValue[0];
                    }
                }
            }

            public int Count
            {
                get { return count; }
            }

            public IEnumerable<TValue> Values
            {
                get
                {
                    for (int i = 0; i < Count; i++)
                        yield return this.values[i];
                }
            }

            public void Add(TKey key, TValue value)
            {
                int index = IndexOfKey(key);

                // Duplicate keys are refused, so each key appears at most once in the cache.
                if (index >= 0)
                    throw new ArgumentException("This name is already presented in the list", "name");

                // BinarySearch gives the complement of the insertion point on a miss, e.g. -3
                // becomes 2, which keeps the arrays sorted.
                index = ~index;

                Insert(index, key, value);
            }

            public bool Contains(TKey key)
            {
                return IndexOfKey(key) >= 0 ? true : false;
            }

            private void EnsureCapacity(int min)
            {
                // Growth doubles the capacity, e.g. 4 becomes 8, unless min is larger; an empty
                // array grows straight to min.
                int newCapacity = keys.Length * 2;
                if (newCapacity < min)
                    newCapacity = min;
                Capacity = newCapacity;
            }

            private int IndexOfKey(TKey key)
            {
                return Array.BinarySearch(keys, 0, count, key, cachedEnumerator.comparer);
            }

            private void Insert(int index, TKey key, TValue value)
            {
                if (count == Capacity)
                    EnsureCapacity(count + 1);
                if (index < count)
                {
                    Array.Copy(keys, index, keys, index + 1, count - index);
                    Array.Copy(values, index, values, index + 1, count - index);
                }
                keys[index] = key;
                values[index] = value;
                count++;
            }

            public bool Remove(TKey key)
            {
                int index = IndexOfKey(key);

                if (index < 0)
                    return false;

                // Keeps the cursor on the same entry after removal: removing at or before the
                // cursor moves it back by one.
                if (index <= currentIndex)
                    currentIndex--;

                count--;
                if (index < count)
                {
                    Array.Copy(keys, index + 1, keys, index, count - index);
                    Array.Copy(values, index + 1, values, index, count - index);
                }

                // Clears the freed last slot so the arrays hold no reference to the removed key or
                // value.
                keys[count] = default(TKey);
                values[count] = default(TValue);

                return true;
            }

            public bool Replace(TKey key, TValue newValue)
            {
                int index = this.IndexOfKey(key);

                if (index >= 0)
                {
                    this.values[index] = newValue;
                    return true;
                }

                return false;
            }

            public bool TryGetValue(TKey key, out TValue value)
            {
                int index = this.IndexOfKey(key);
                if (index >= 0)
                {
                    value = this.values[index];
                    return true;
                }

                value = default(TValue);
                return false;
            }

            // IEnumerator implementation
            public KeyValuePair<TKey, TValue> Current
            {
                get { return new KeyValuePair<TKey, TValue>(this.currentKey, this.currentValue); }
            }

            public bool MoveNext()
            {
                this.currentIndex++;

                if (this.currentIndex < this.count)
                {
                    this.currentKey = this.keys[this.currentIndex];
                    this.currentValue = this.values[this.currentIndex];
                    return true;
                }

                this.currentKey = default(TKey);
                this.currentValue = default(TValue);
                return false;
            }

            public void Reset()
            {
                this.currentIndex = -1;
                this.currentKey = default(TKey);
                this.currentValue = default(TValue);
            }
        }
	}
}
