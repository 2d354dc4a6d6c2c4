using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using System.Linq;
using System.Runtime.InteropServices;

namespace dalraRa.Common
{
    /// <summary>
    /// class for the fast access to the field index by the field name instead of doing IFields.FindField
    /// which is COM call
    /// </summary>
    [ComVisible(false)]
    public class FieldsIndexes
    {
        public FieldsIndexes(IFields fields)
        {
            // ToDictionary throws if two fields share a name; lookups use exact string match.
            _indexes = fields.AsEnumerable().ToDictionary(x => x.Name, x => fields.FindField(x.Name));
        }

        public int this[string name]
        {
            get
            {
                int idx;
                // -1 for an unknown name, matching what FindField returns.
                return !_indexes.TryGetValue(name, out idx) ? -1 : idx;
            }
        }

        private Dictionary<string, int> _indexes;
    }
}
