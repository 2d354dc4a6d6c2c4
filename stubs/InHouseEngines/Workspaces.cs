// Stand-in for the sibling library's workspace factory provider and data-element utilities,
// which can't be had here. The provider hands out the host stand-in's workspace factories.
using System;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using BACommonInterfacesLib;

namespace BABusinessObjectsLib
{
    public class BAWorkspaceFactoryProviderClass : IBAWorkspaceFactoryProvider
    {
        /// <summary>A new factory of the kind asked for.</summary>
        public IWorkspaceFactory GetWorkspaceFactory(esriBAWorkspaceFactoryTypes factoryType)
        {
            switch (factoryType)
            {
                case esriBAWorkspaceFactoryTypes.esriBAShapefileWorkspaceFactory:
                    return new ShapefileWorkspaceFactoryClass();
                case esriBAWorkspaceFactoryTypes.esriBAFileGDBWorkspaceFactory:
                    return new FileGDBWorkspaceFactoryClass();
                case esriBAWorkspaceFactoryTypes.esriBAMDBWorkspaceFactory:
                    return new AccessWorkspaceFactoryClass();
                case esriBAWorkspaceFactoryTypes.esriBAWorkspaceFactorySde:
                    return new SDCWorkspaceFactoryClass();
                case esriBAWorkspaceFactoryTypes.esriBABDSWorkspaceFactory:
                    return new BDSLib.BDSWorkspaceFactoryClass();
                default:
                    throw new NotSupportedException("No workspace factory of kind " + factoryType);
            }
        }
    }
}

namespace BDSLib
{
    /// <summary>Data-set (BDS) workspaces, held by the in-memory geodatabase like the others.</summary>
    public class BDSWorkspaceFactoryClass : MemoryWorkspaceFactory, BDSWorkspaceFactory
    {
        public BDSWorkspaceFactoryClass()
            : base("{9E80DD48-E672-4978-A5A1-C03F9C9B29BC}", esriWorkspaceType.esriFileSystemWorkspace)
        {
        }
    }
}

namespace BACommonInterfacesLib
{
    /// <summary>
    /// Opening the dataset a data element names is the host catalog's work; this refuses, and
    /// callers go on without the dataset.
    /// </summary>
    public class DEUtilitiesClass : IDEUtilities
    {
        public IDataset OpenDataset(IDataElement dataElement)
        {
            throw new NotSupportedException("Data elements are opened by the host's catalog.");
        }
    }
}
