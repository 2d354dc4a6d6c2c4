// Stand-in for the GIS host's ESRI.ArcGIS.DataSourcesGDB namespace, which can't be had here: the
// geodatabase workspace factories. Each opens or creates a workspace of the in-memory geodatabase
// (Geodatabase.InMemory.cs) under the path given; the class IDs are those the library tests for.
using System.Threading;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.DataSourcesGDB
{
    public class FileGDBWorkspaceFactory : MemoryWorkspaceFactory
    {
        public FileGDBWorkspaceFactory()
            : base("{71FE75F0-EA0C-4406-873E-B7D53748AE7E}", esriWorkspaceType.esriLocalDatabaseWorkspace)
        {
        }
    }

    public class FileGDBWorkspaceFactoryClass : FileGDBWorkspaceFactory
    {
    }

    /// <summary>Personal geodatabases.</summary>
    public class AccessWorkspaceFactory : MemoryWorkspaceFactory
    {
        public AccessWorkspaceFactory()
            : base("{DD48C96A-D92A-11D1-AA81-00C04FA33A15}", esriWorkspaceType.esriLocalDatabaseWorkspace)
        {
        }
    }

    public class AccessWorkspaceFactoryClass : AccessWorkspaceFactory
    {
    }

    public class SdeWorkspaceFactory : MemoryWorkspaceFactory
    {
        public SdeWorkspaceFactory()
            : base("{D9B4FA40-D6D9-11D1-AA81-00C04FA33A15}", esriWorkspaceType.esriRemoteDatabaseWorkspace)
        {
        }
    }

    public class SdeWorkspaceFactoryClass : SdeWorkspaceFactory
    {
    }

    /// <summary>In-memory workspaces: each Create makes a new one, whatever the name.</summary>
    public class InMemoryWorkspaceFactoryClass : MemoryWorkspaceFactory
    {
        private static int s_created;

        public InMemoryWorkspaceFactoryClass()
            : base("{1C5DC3B9-0B7C-4F3D-9F0A-6E7D7C2B5A11}", esriWorkspaceType.esriLocalDatabaseWorkspace)
        {
        }

        public override IWorkspaceName Create(string parentDirectory, string name, IPropertySet connectionProperties, int hWnd)
        {
            return base.Create("in_memory", name + "_" + Interlocked.Increment(ref s_created), connectionProperties, hWnd);
        }
    }

    public interface IScratchWorkspaceFactory
    {
        IWorkspace DefaultScratchWorkspace { get; }
    }

    /// <summary>
    /// Scratch workspaces: the default one sits under the system temp folder. They are personal
    /// geodatabases, so the factory answers with that class ID.
    /// </summary>
    public class ScratchWorkspaceFactoryClass : MemoryWorkspaceFactory, IScratchWorkspaceFactory
    {
        public ScratchWorkspaceFactoryClass()
            : base("{DD48C96A-D92A-11D1-AA81-00C04FA33A15}", esriWorkspaceType.esriLocalDatabaseWorkspace)
        {
        }

        public IWorkspace DefaultScratchWorkspace
        {
            get { return OpenFromFile(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "scratch.mdb"), 0); }
        }
    }
}
