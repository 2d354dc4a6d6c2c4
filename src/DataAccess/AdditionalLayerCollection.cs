using System;
using System.Collections.Generic;

namespace dalraRa.Common.DataAccess
{

    /// <summary>Used by DataAccess/MultiLayerItem.cs.</summary>
    public class AdditionalLayerCollection
    {
        public AdditionalLayerCollection(MultiLayerItem multiLayerItem) { }
        public IEnumerator<BALayer> GetEnumerator() { throw new NotImplementedException(); }
    }
}
