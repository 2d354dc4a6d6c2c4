/*
 * Enumerating the collection wraps each additional layer of the item's data-access item in a
 * BALayer on first use, then keeps and reuses that list on every later enumeration.
 */
using System.Collections;
using System.Collections.Generic;
using BADataAccessInterfacesLib;

namespace dalraRa.Common.DataAccess
{
    /// <summary>
    /// The layers of a multi-layer item besides its main layer, wrapped once on first use.
    /// </summary>
    public class AdditionalLayerCollection : IEnumerable<BALayer>
    {
        private readonly MultiLayerItem item;
        /// <summary>
        /// Null until the first enumeration fills it.
        /// </summary>
        private List<BALayer> layers;

        internal AdditionalLayerCollection(MultiLayerItem item)
        {
            this.item = item;
        }

        public IEnumerator<BALayer> GetEnumerator()
        {
            // Built only once, so layers added to the data-access item afterwards do not show up
            // here.
            if (layers == null)
            {
                layers = new List<BALayer>();
                foreach (IBALayer layer in item.DataAccessItem.AdditionalLayers)
                {
                    layers.Add(new BALayer(layer));
                }
            }
            return layers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
