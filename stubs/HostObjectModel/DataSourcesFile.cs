// Stand-in for the GIS host's ESRI.ArcGIS.DataSourcesFile namespace, which can't be had here: the
// file-based workspace factories. Each opens or creates a workspace of the in-memory geodatabase
// (Geodatabase.InMemory.cs) under the folder given; the class IDs are those the library tests for.
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.DataSourcesFile
{
    public class ShapefileWorkspaceFactory : MemoryWorkspaceFactory
    {
        public ShapefileWorkspaceFactory()
            : base("{A06ADB96-D95C-11D1-AA81-00C04FA33A15}", esriWorkspaceType.esriFileSystemWorkspace)
        {
        }
    }

    public class ShapefileWorkspaceFactoryClass : ShapefileWorkspaceFactory
    {
    }

    /// <summary>Folders of compressed (SDC) data.</summary>
    public class SDCWorkspaceFactory : MemoryWorkspaceFactory
    {
        public SDCWorkspaceFactory()
            : base("{34DAE34F-DBE2-409C-8F85-DDBB46138011}", esriWorkspaceType.esriFileSystemWorkspace)
        {
        }
    }

    public class SDCWorkspaceFactoryClass : SDCWorkspaceFactory
    {
    }
}
