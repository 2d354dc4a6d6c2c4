/*
 * Extension methods that turn ArcGIS COM collections (maps, layers, fields, ID sets, string and
 * object arrays) into IEnumerable sequences, test feature classes and selections for matches while
 * releasing the COM cursors they open, and route attached layer properties and BDS or layer
 * references through the desktop wrapper types. General helpers over any sequence pick a minimum
 * by key, split it into fixed-size chunks, drop duplicates by key, and merge dictionaries. Most of
 * the adapters are iterators, so the COM object is read only as the result is enumerated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using dalraRa.Shared;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using System.Collections.ObjectModel;

namespace dalraRa.Common
{
    /// <summary>
    /// Class of extension methods.
    /// </summary>
    public static class ExtensionMethods 
    {

        #region ILayer methods

        /// <summary>
        /// Extension for generically retrieving all the layers from a map.
        /// </summary>
        public static IEnumerable<ILayer> GetLayers(this IMap map)
        {
            // Defaults to recursive, so layers nested in group layers are returned along with
            // top-level ones.
            return GetLayers(map, true);
        }

        public static IEnumerable<ILayer> GetLayers(this IMap map, bool recursive)
        {
            // A null map yields an empty sequence; because this is an iterator, the check runs at
            // the first MoveNext, not when GetLayers is called.
            if (map != null)
            {
                // A null UID asks for layers of every type; each enumeration of the result obtains
                // a fresh enumerator.
                IEnumLayer enumLayer = map.get_Layers(null, recursive);
                ILayer layer = enumLayer.Next();
                while (layer != null)
                {
                    yield return layer;
                    layer = enumLayer.Next();
                }
            }
        }

        #endregion
        #region IMaps methods

        public static IEnumerable<IMap> AsEnumerable(this IMaps maps)
        {
            // Count is read once when enumeration starts, so it fixes how many maps are visited.
            var num = maps.Count;
            for (var i = 0; i < num; i++)
            {
                yield return maps[i];
            }
        }

        #endregion
        #region ICompositeLayer methods

        public static IEnumerable<ILayer> GetLayers(this ICompositeLayer compositeLayer)
        {
            var num = compositeLayer.Count;
            for (var i = 0; i < num; i++)
            {
                yield return compositeLayer.get_Layer(i);
            }
        }

        #endregion

        #region Attached layer properties

        /// <summary>
        /// Gets the value of the given key if it exists.
        /// </summary>
        public static object GetValue(this ILayer layer, string key)
        {
            return AttachedLayerProperties.GetValue(layer, key);
        }

        /// <summary>
        /// Sets the value of the given key.
        /// </summary>
        public static void SetValue(this ILayer layer, string key, object value)
        {
            AttachedLayerProperties.SetValue(layer, key, value);
        }

        #endregion
        #region IFeatureClass methods

        public static bool AnyFeatures(this IFeatureClass featureClass, IQueryFilter filter)
        {
            if (featureClass == null)
            {
                return false;
            }
            // Only the first feature is fetched, so the search stops at the first match; a null
            // filter matches every feature.
            var cursor = featureClass.Search(filter, false);
            try
            {
                return cursor.NextFeature() != null;
            }
            finally
            {
                // Released in finally so the COM reference is freed even if NextFeature throws;
                // the IsComObject guard skips objects that are not COM wrappers.
                if (Marshal.IsComObject(cursor)) Marshal.ReleaseComObject(cursor);
            }
        }

        /// <summary>
        /// If there is no shape index, then performance of a spatial selection will
        /// likely be unacceptable. This is more likely to happen on Enterprise Geodatabases
        /// where someone has been less than diligent in managing their indexes.
        /// </summary>
        public static bool HasSpatialIndex(this IFeatureClass featureClass)
        {
            // A null feature class, a compressed file geodatabase dataset and a COMException all
            // report true; only a lookup that succeeds and finds no index on the shape field
            // reports false.
            if (featureClass == null)
            {
                return true;
            }
            if (Utilities.IsCompressedFGDBDataset((IDataset)featureClass))
            {
                return true;
            }
            try
            {
                // Reset places the enumerator before the first index, so Next returns it, or null
                // when the shape field has none.
                var indexes = featureClass.Indexes.FindIndexesByFieldName(featureClass.ShapeFieldName);
                indexes.Reset();
                return indexes.Next() != null;
            }
            catch (COMException)
            {
                // this can happen for an "Undefined" workspace
                return true;
            }
        }

        #endregion

        #region IFeatureSelection methods

        public static bool AnyFeatures(this IFeatureSelection featureSelection, IQueryFilter filter)
        {
            if (featureSelection == null)
            {
                return false;
            }
            // Starts as null so finally can tell whether Search handed back a cursor to release.
            ICursor cursor = null;
            try
            {
                // Searches the selection set only, not the whole feature class.
                featureSelection.SelectionSet.Search(filter, false, out cursor);
                return cursor.NextRow() != null;
            }
            catch
            {
                // Any failure, including a null SelectionSet, is reported as no features.
                return false;
            }
            finally
            {
                if (cursor != null && Marshal.IsComObject(cursor))
                {
                    Marshal.ReleaseComObject(cursor);
                }
            }
        }

        #endregion

        #region IField methods

        public static IField Clone(this IField field)
        {
            // The field object must implement IClone; otherwise the cast throws
            // InvalidCastException.
            return (IField)((IClone) field).Clone();
        }

        public static IEnumerable<IField> AsEnumerable(this IFields fields)
        {
            return Utilities.MakeSequence(fields.get_Field, fields.FieldCount);
        }
        #endregion

        #region IPropertySet methods

        /// <summary>
        /// Convenience wrapper for getting a typed property out if it exists.
        /// </summary>
        public static bool TryGetProperty<T>(this IPropertySet properties, string propertyName, out T value)
        {
            // value is set before any check, so every early false return leaves it at default(T),
            // e.g. 0 for int.
            value = default(T);
            if (properties == null)
            {
                return false;
            }
            object retValue;
            // A missing name, on which GetProperty throws, gives false before conversion is tried.
            try
            {
                retValue = properties.GetProperty(propertyName);
            }
            catch
            {
                return false;
            }
            // The raw property value is handed to TypeConverterUtils, whose success flag and
            // converted value become the result.
            return TypeConverterUtils.TryConvertTo(retValue, out value);
        }

        #endregion

        #region IEnumIDs methods

        public static IEnumerable<int> AsEnumerable(this IEnumIDs enumIDs)
        {
            // Reset rewinds the enumerator, so each enumeration starts from the first ID even if
            // the IEnumIDs was partly read before.
            enumIDs.Reset();
            var id = enumIDs.Next();
            // A negative value marks the end; 0 is a valid ID and is still yielded.
            while (id >= 0)
            {
                yield return id;
                id = enumIDs.Next();
            }
        }

        #endregion

        #region Miscellaneous

        public static T MinBy<T, KeyType>(this IEnumerable<T> sequence, Func<T, KeyType> keySelector) 
            where KeyType : IComparable
        {
            // Single pass that calls keySelector once per element; an empty sequence returns
            // default(T).
            var first = true;
            var minValue = default(T);
            var minKey = default(KeyType);
            foreach (var current in sequence)
            {
                if (first)
                {
                    minValue = current;
                    minKey = keySelector(current);
                    first = false;
                    continue;
                }
                var key = keySelector(current);
                // Only a strictly smaller key replaces the minimum, so ties keep the earliest
                // element: keys 5, 2, 2 return the element holding the first 2.
                if (key.CompareTo(minKey) >= 0)
                {
                    continue;
                }
                minValue = current;
                minKey = key;
            }
            return minValue;
        }

        public static IEnumerable<List<T>> Partition<T>(this IEnumerable<T> enumerable, int chunkSize)
        {
            // Because this is an iterator, the check and its exception happen when enumeration
            // begins, not when Partition is called.
            if (chunkSize < 1)
            {
                throw new ArgumentException("chunkSize must be positive");
            }
            var nextList = new List<T>(chunkSize);
            using(var enumerator = enumerable.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                    nextList.Add(current);
                    if (nextList.Count != chunkSize)
                    {
                        continue;
                    }
                    yield return nextList;
                    // A new list follows each yield, so chunks already handed out are never
                    // changed afterwards.
                    nextList = new List<T>(chunkSize);
                }
                // Emits the trailing partial chunk: 7 items with chunkSize 3 give chunks of 3, 3
                // and 1; an empty source yields nothing.
                if (nextList.Count > 0)
                    yield return nextList;
            }
        }

        /// <summary>
        /// Extension function for making a list distinct by a given function.
        /// </summary>
        public static List<T> Distinct<T, R>(this IEnumerable<T> enumerable, Func<T, R> distinctionFunction)
                                             where R : IEquatable<R>
        {
            var returnValue = new List<T>();
            foreach (var item in enumerable)
            {
                // Each item is compared with every item already kept, calling the key function on
                // both sides each time; the first item for each key wins and order is kept, so
                // keys A, B, A keep the first two items.
                if (returnValue.All(delegate(T x) { return !distinctionFunction(item).Equals(distinctionFunction(x)); }))
                {
                    returnValue.Add(item);
                }
            }
            return returnValue;
        }

        //Add each member from collection dictionary to source dictionary
        public static void AddRange<T, S>(this Dictionary<T, S> source, Dictionary<T, S> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("Collection is null");
            }

            foreach (var item in collection)
            {
                // Indexer assignment instead of Add, so a key already in source takes the value
                // from collection rather than throwing.
                source[item.Key] = item.Value;
            }
        }

        #endregion

        #region IStringArray methods

        public static IEnumerable<string> AsEnumerable(this IStringArray arr)
        {
            // A null array yields an empty sequence; Count is read again on every pass of the
            // loop.
            if (arr == null) yield break;

            for (int i = 0; i < arr.Count; i++)
            {
                yield return arr.get_Element(i);
            }
        }

        #endregion

        #region BDS References Extensions

        public static DesktopBdsReference GetDesktopReference(this IBdsReference bds)
        {
            var nativeBds = bds as DesktopBdsReference;
            // An existing DesktopBdsReference is returned as is; any other reference becomes a new
            // DesktopBdsReference holding only its Text.
            if (bds is DesktopBdsReference) return nativeBds;
            return new DesktopBdsReference {Text = bds.Text};
        }

        public static BDSSummarizationCollection GetSummarizations(this IBdsReference bds)
        {
            // When bds is not already a DesktopBdsReference, the summarizations come from a newly
            // built wrapper on every call.
            var nativeBds = bds.GetDesktopReference();
            return nativeBds.Summarizations;
        }


        public static IFeatureClass GetFeatureClass(this IBdsReference bds)
        {
            var nativeBds = bds.GetDesktopReference();
            return nativeBds.FeatureClass;
        }

        public static bool IsValid(this IBdsReference bds)
        {
            // A null reference counts as invalid rather than raising an error.
            if(bds == null) return false;
            var nativeBds = bds.GetDesktopReference();
            return nativeBds.IsValid;
        }

        public static string GetBdsFile(this IBdsReference bds)
        {
            if(bds == null) return null;
            // The reference's own BdsFile wins; the desktop wrapper is built and asked only when
            // that is null.
            return bds.BdsFile ?? bds.GetDesktopReference().BdsFile;
        }

        #endregion

        #region Layer References Extensions

        private static LayerReference GetLayerReference(ILayerReference lr)
        {
            // Unlike the BDS helpers, a null reference throws here instead of returning a default.
            if(lr == null) throw new ArgumentNullException();
            // A reference that is not a LayerReference is rebuilt with its Text as the Uri.
            return (lr as LayerReference) ?? new LayerReference {Uri = lr.Text};
        }

        public static IFeatureClass GetFeatureClass(this ILayerReference reference)
        {
            var nativeLayerReference = GetLayerReference(reference);
            return nativeLayerReference.FeatureClass;
        }

        public static IFeatureLayer GetFeatureLayer(this ILayerReference reference)
        {
            var nativeLayerReference = GetLayerReference(reference);
            return nativeLayerReference.FeatureLayer;
        }

        public static string GetName(this ILayerReference reference)
        {
            return GetLayerReference(reference).GetName();
        }

        #endregion

        #region Observable collection extensions
        public static void AddRange<T>(this ObservableCollection<T> list, IEnumerable<T> collection) {
            // Elements are added one at a time, so the collection raises a change notification for
            // each element.
            foreach (var element in collection)
                list.Add(element);
        }
        #endregion

        #region IArray Extensions

        public static IEnumerable<T> ToEnumerable<T>(this IArray parameters)
        {
            if(parameters == null) yield break;
            for (int i = 0; i < parameters.Count; ++i)
            {
                // Each element is cast to T while enumerating, so an element of another type
                // throws InvalidCastException at that point; a null array yields nothing.
                yield return (T)parameters.get_Element(i);
            }
        }

        #endregion
    }
}
