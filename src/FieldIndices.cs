/*
 * Maps field names to integer indices, using -1 as the "absent" value in both directions. Names
 * compare ordinally, so "NAME" and "name" are separate keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace dalraRa.Common
{
    public class FieldIndices : IEnumerable<KeyValuePair<string, int>>
    {
        private Dictionary<string, int> indices;

        public FieldIndices() : this(4)
        {
        }

        public FieldIndices(int capacity)
        {
            indices = new Dictionary<string, int>(capacity, StringComparer.Ordinal);
        }

        public int this[string fieldName]
        {
            get
            {
                // An unknown name yields -1 instead of throwing.
                int index;
                if (indices.TryGetValue(fieldName, out index))
                {
                    return index;
                }

                return -1;
            }
            set
            {
                // Assigning -1 deletes the entry, so Count and enumeration include only names with
                // a real index; for example, this["A"]=2 followed by this["A"]=-1 leaves Count at
                // 0.
                if (value == -1)
                {
                    indices.Remove(fieldName);
                }
                else
                {
                    indices[fieldName] = value;
                }
            }
        }

        public int Count
        {
            get
            {
                return indices.Count;
            }
        }

        public IEnumerator<KeyValuePair<string, int>> GetEnumerator()
        {
            return indices.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
