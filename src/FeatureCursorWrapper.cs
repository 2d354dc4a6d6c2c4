/*
 * Wraps an ArcGIS feature cursor so it can be walked with foreach and freed with using:
 * enumeration calls NextFeature until it returns null, and Dispose releases the COM cursor, after
 * which it should not be enumerated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace dalraRa.Common
{
    [ComVisible(false)]
    public class FeatureCursorWrapper : IEnumerable<IFeature>, IDisposable
    {
        public IFeatureCursor Cursor { get; private set; }
        public FeatureCursorWrapper(IFeatureCursor cursor)
        {
            Cursor = cursor;
        }
        public void Dispose()
        {
            if (Marshal.IsComObject(Cursor)) Marshal.ReleaseComObject(Cursor);
        }

        public IEnumerator<IFeature> GetEnumerator()
        {
            // The cursor is never rewound, so a second enumeration continues where the first
            // stopped.
            var feature = Cursor.NextFeature();
            while (feature != null)
            {
                yield return feature;
                feature = Cursor.NextFeature();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
