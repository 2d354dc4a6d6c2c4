// Stand-in for the sibling library's workspace factory provider and data-element utilities,
// which can't be had here. The provider hands out the host stand-in's workspace factories,
// creating them by class name as the real one creates them by class ID.
using System;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using BACommonInterfacesLib;

namespace BABusinessObjectsLib
{
    public class BAWorkspaceFactoryProviderClass : IBAWorkspaceFactoryProvider
    {
        /// <summary>
        /// A new factory of the kind asked for. Data-set (BDS) workspaces need the data-set
        /// engine, so that kind is refused.
        /// </summary>
        public IWorkspaceFactory GetWorkspaceFactory(esriBAWorkspaceFactoryTypes factoryType)
        {
            switch (factoryType)
            {
                case esriBAWorkspaceFactoryTypes.esriBAShapefileWorkspaceFactory:
                    return Create("ESRI.ArcGIS.DataSourcesFile.ShapefileWorkspaceFactoryClass");
                case esriBAWorkspaceFactoryTypes.esriBAFileGDBWorkspaceFactory:
                    return Create("ESRI.ArcGIS.DataSourcesGDB.FileGDBWorkspaceFactoryClass");
                case esriBAWorkspaceFactoryTypes.esriBAMDBWorkspaceFactory:
                    return Create("ESRI.ArcGIS.DataSourcesGDB.AccessWorkspaceFactoryClass");
                case esriBAWorkspaceFactoryTypes.esriBAWorkspaceFactorySde:
                    return Create("ESRI.ArcGIS.DataSourcesFile.SDCWorkspaceFactoryClass");
                default:
                    throw new NotSupportedException("No workspace factory of kind " + factoryType);
            }
        }

        private static IWorkspaceFactory Create(string className)
        {
            return (IWorkspaceFactory)Activator.CreateInstance(typeof(IWorkspaceFactory).Assembly.GetType(className, true));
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
