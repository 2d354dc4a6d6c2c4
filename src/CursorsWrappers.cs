/*
 * Enumerates features from a geodatabase feature cursor while releasing their COM references. Each
 * enumeration calls the stored factory to open a new cursor. It then yields features through one
 * of two strategies, chosen by the recycling flag. Features and cursor wrappers still in use are
 * recorded in two lists, so that Dispose can release whatever an abandoned enumeration left
 * behind. CursorUtilities builds on this to run an update delegate and then write back each
 * feature through an update cursor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace dalraRa.Common
{
    public sealed class FeaturesReleasingFeatureCursorWrapper : IEnumerable<IFeature>, IDisposable
    {
        private readonly bool _recycling;
        private readonly Func<IFeatureCursor> _createCursor;
        private readonly List<object> _comObjects = new List<object>();
        private readonly List<IDisposable> _disposables = new List<IDisposable>();

        private FeaturesReleasingFeatureCursorWrapper()
        {
            
        }

        public FeaturesReleasingFeatureCursorWrapper(
            Func<IQueryFilter, bool, IFeatureCursor> createCursor,
            IQueryFilter filter, 
            bool recycling)
        {
            _recycling = recycling;
            // The closure captures filter and recycling, so every enumeration opens a fresh cursor
            // with the same arguments.
            _createCursor = () => createCursor(filter, recycling);
        }

        /// <summary>
        /// A recycling cursor hands back the same feature object each time, so only the first one
        /// is tracked and it is released once, after the loop.
        /// </summary>
        private IEnumerable<IFeature> EnumerateRecycling(FeatureCursorWrapper cursor)
        {
            IFeature previous = null;
            foreach (var current in cursor)
            {
                if (previous == null)
                {
                    previous = current;
                    _comObjects.Add(previous);
                }

                yield return current;
            }

            // This runs only when enumeration completes; if the consumer stops early, the feature
            // stays in _comObjects for Dispose.
            if (previous != null)
            {
                _comObjects.Remove(previous);
                if (Marshal.IsComObject(previous)) Marshal.FinalReleaseComObject(previous);
            }
        }

        /// <summary>
        /// Each feature is released once the consumer asks for the next one, so a caller must not
        /// keep a reference past its iteration.
        /// </summary>
        private IEnumerable<IFeature> EnumerateNonRecycling(FeatureCursorWrapper cursor)
        {
            foreach (var item in cursor)
            {
                _comObjects.Add(item);
                yield return item;
                _comObjects.Remove(item);
                if (Marshal.IsComObject(item)) Marshal.FinalReleaseComObject(item);
            }
        }

        public IEnumerator<IFeature> GetEnumerator()
        {
            return EnumerateCursorFeatures((c, f) => f).GetEnumerator();
        }

        public void ProcessFeatures(Action<IFeatureCursor, IFeature> processor)
        {
            foreach (var item in EnumerateCursorFeatures<Tuple<IFeatureCursor, IFeature>>(Tuple.Create))
            {
                processor(item.Item1, item.Item2);
            }
        }

        public IEnumerable<T> EnumerateCursorFeatures<T>(Func<IFeatureCursor, IFeature, T> selector)
        {
            using (var cursor = new FeatureCursorWrapper(_createCursor()))
            {
                // Registered for the duration of enumeration so Dispose can reach a cursor whose
                // enumeration was abandoned.
                _disposables.Add(cursor);

                var enumerable = _recycling ? EnumerateRecycling(cursor) : EnumerateNonRecycling(cursor);

                using (var enumerator = enumerable.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        var feature = enumerator.Current;
                        // The selector also receives the underlying cursor, which ProcessFeatures
                        // passes on so callers can call UpdateFeature on it.
                        yield return selector(cursor.Cursor, feature);
                    }
                }

                _disposables.Remove(cursor);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            foreach (var item in _comObjects)
            {
                if (Marshal.IsComObject(item)) Marshal.FinalReleaseComObject(item);
            }
            foreach (var item in _disposables)
            {
                item.Dispose();
            }
        }
    }

    public static class CursorUtilities
    {
        public static void UpdateFeatures(IFeatureClass fc, IQueryFilter filter, Action<IFeature> update)
        {
            using (var wrapper = new FeaturesReleasingFeatureCursorWrapper(fc.Update, filter, true))
            {
                // The combined delegate runs update first and then c.UpdateFeature, so changes are
                // made before the row is written back.
                wrapper.ProcessFeatures((c, f) => (update + c.UpdateFeature)(f));
            }
        }
    }
}
