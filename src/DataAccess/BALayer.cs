using BADataAccessInterfacesLib;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

namespace dalraRa.Common.DataAccess
{
    /// <summary>
    /// Represents a containered layer in the repository.
    /// </summary>
    public class BALayer
    {
        /// <summary>
        /// Every member passes straight through to this wrapped object; the class holds no state of
        /// its own.
        /// </summary>
        private IBALayer baLayer;

        internal BALayer(IBALayer baLayer)
        {
            this.baLayer = baLayer;
        }

        public ILayer Layer
        {
            // Changes made to this layer only reach storage once Save is called.
            get { return baLayer.Layer; }
            set { baLayer.Layer = value; }
        }

        public IFeatureWorkspace Workspace
        {
            get { return baLayer.Workspace; }
        }

        /// <summary>
        /// Saves the underlying layer wich was changed through the BALayer object.
        /// </summary>
        public void Save()
        {
            baLayer.Save();
        }
    }
}
