/*
 * Presents a multi-layer data-access item as a folder item with one main layer and a collection of
 * additional layers. The main layer is wrapped in a BALayer on first read and cached, and Layers
 * yields it ahead of the additional ones.
 */
using BADataAccessInterfacesLib;
using System.Collections.Generic;

namespace dalraRa.Common.DataAccess
{
    public class MultiLayerItem: FolderItem
    {
        private BALayer mainLayer;

        internal MultiLayerItem(Folder parentFolder) : base(parentFolder) 
        {
            AdditionalLayers = new AdditionalLayerCollection(this);            
        }

        public AdditionalLayerCollection AdditionalLayers { get; private set; }

        /// <summary>
        /// Hides the base property and casts it, so the cast throws if the underlying item is not
        /// an IMultiLayerItem.
        /// </summary>
        internal new IMultiLayerItem DataAccessItem
        {
            get
            {
                return (IMultiLayerItem)base.DataAccessItem;
            }
        }

        /// <summary>
        /// Все слои, относящиеся к элементу 
        /// </summary>
        public IEnumerable<BALayer> Layers
        {
            get
            {
                // The main layer always comes first, and reading it here can create its wrapper.
                yield return MainLayer;

                foreach (BALayer item in AdditionalLayers)
                {
                    yield return item;
                }
                
            }
        }

        public BALayer MainLayer
        {
            get
            {
                // Later reads return this same cached wrapper instance.
                if (mainLayer == null)
                {
                    mainLayer = new BALayer(DataAccessItem.MainLayer);                   
                }

                return mainLayer;
            }
        }
    }
}
