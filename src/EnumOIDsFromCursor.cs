/*
 * Adapts a geodatabase row cursor to the IEnumIDs interface and hands out one object id per Next
 * call. The cursor is only read forward, so Reset succeeds only before the first Next.
 */
using System;
using ESRI.ArcGIS.Geodatabase;

namespace dalraRa.Common
{
    /// <summary>
    /// object helper for acess to the FC object ids
    /// </summary>
    public class EnumOIDsFromCursor : IEnumIDs
    {
        ICursor cursor_;
        bool wasNextCalled_ = false;
    
        public EnumOIDsFromCursor(ICursor cursor)
        {
            cursor_ = cursor;
            wasNextCalled_ = false;
        }

        /// <summary>
        /// The feature cursor is cast to ICursor, so both constructors share the row-based path.
        /// </summary>
        public EnumOIDsFromCursor(IFeatureCursor cursor):
            this((ICursor)cursor)
        {
        }

        public int Next()
        {
            if (cursor_ == null)
            {
                return -1;
            }
            wasNextCalled_ = true;
            var row = cursor_.NextRow();
            // An exhausted cursor and a row without an object id both return -1, the end marker.
            if (row == null || !row.HasOID)
            {
                return -1;
            }
            return row.OID;
        }

        public void Reset()
        {
            if (wasNextCalled_)
            {
                throw new Exception("Reset() method is not supported for" + 
                    " EnumOIDsFromCursor object after Next() was used");
            }
            return;
        }
    }
}
