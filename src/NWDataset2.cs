/*
 * Finds a second street network in the same way as NWDataset, using the "StreetsNetwork2" dataset
 * property and the "FindRouteLayer2" task value, with its own static cache. The NetworkDataset
 * getter tries the property first and then the FindRoute task. It swallows both failures and
 * returns null instead of throwing, so callers must check for null. The private
 * OpenNADatasetByPath only picks a workspace factory by extension. It leaves storing the network
 * to the getter.
 */
using System;
using ESRI.ArcGIS.Geodatabase;
using BABusinessObjectsLib;
using BACommonInterfacesLib;
using ESRI.ArcGIS.esriSystem;
using System.Runtime.InteropServices;
using System.IO;

namespace dalraRa.Common
{
	public class NWDataset2
	{
		private static INetworkDataset m_network;
		private static NWDataset2 m_instance;
		private static string m_lastPath;

		private NWDataset2()
		{
		}

		static public NWDataset2 Instance()
		{
			if(m_instance==null)
			{
				m_instance = new NWDataset2();
				m_lastPath = null;
			}
			return m_instance;
		}

		public INetworkDataset NetworkDataset
		{
			get
			{
				//1. Try taking NA Dataset info from properties
				try
				{
					// Catching here and clearing m_network makes the fallback attempt miss the
					// cache and reopen its path.
					m_network = GetNADatasetFromBAProperties();
				}
				catch (Exception)
				{
					m_network = null;
				}
				
				//2. If failed, try taking info from the Territory Design TaskInfo.xml
				if(m_network==null)
				{
					try
					{
						m_network = GetNADatasetFromBADataset();
					}
					catch (Exception)
					{
						m_network = null;
					}
				}

                // Null here means both lookups failed.
                return m_network;
			}
		}

		private INetworkDataset GetNADatasetFromBADataset()
		{
			IDSDataset dset = DatasetUtilities.CurrentDataset;
            if (dset == null)
                throw new COMException(RMW.GetStr("IDS_CANNOT_GET_CURRENT", this));
			
	        IDSTask td = dset.Tasks.FindTaskByID("FindRoute");
			IDSArrayProperty dsap = td.ArrayProperties.GetProperty(0);

			if (dsap.Count < 1) 
                throw new COMException(RMW.GetStr("IDS_CORRUPTED_LAYERS_INFO_IN", this));

			string layerPath = DatasetUtilities.GetFullPathToLayer(dsap.GetProperty(0).Name, dset.ID);
			// Same FindRoute task entry as NWDataset, but the network name comes from the
			// FindRouteLayer2 value.
			string ndName = dsap.GetProperty(0).SimpleProperties.GetValueByName("FindRouteLayer2");
            string ext = Path.GetExtension(layerPath);
            if (ext != ".rs")
                layerPath = Path.ChangeExtension(layerPath, ".rs");
			
			return OpenNADatasetByPath(layerPath, ndName);
		}

        //First try it, it sould be faster
		private INetworkDataset GetNADatasetFromBAProperties()
        {
            // Only the dataset-level property is read; with no dataset open, the read fails and
            // the getter falls back to the task lookup.
            string ndPath = (string)BARegistryUtilities.GetDatasetProperty("StreetsNetwork2");
            string ndName = Path.GetFileNameWithoutExtension(ndPath);
            string ext = Path.GetExtension(ndPath);
            // Both callers force ".rs", so the switch in OpenNADatasetByPath always takes its
            // default branch for them, for example "D:\nets\Roads.nd" becomes "D:\nets\Roads.rs"
            // with the name "Roads".
            if (ext != ".rs")
                ndPath = Path.ChangeExtension(ndPath, ".rs");

			return OpenNADatasetByPath(ndPath, ndName);
		}


        private INetworkDataset OpenNADatasetByPath(string dataPath, string datasetName)
        {
            // m_network is assigned by the getter rather than here, so the cache matches only
            // after the getter has stored the result of a previous call with this path.
            if (m_network != null && m_lastPath == dataPath)
            {
                return m_network;
            }

            string ext = Path.GetExtension(dataPath);
            IWorkspaceExtensionManager networkWExt = null;
            BABusinessObjectsLib.BAWorkspaceFactoryProviderClass bafactory = new BABusinessObjectsLib.BAWorkspaceFactoryProviderClass();
            switch (ext)
            {
                // ".sdc" uses the file geodatabase factory, ".mdb" the geodatabase factory and
                // ".shp" the shapefile factory, and each opens the folder that contains the path.
                case ".sdc":
                    networkWExt = (IWorkspaceExtensionManager)bafactory.GetWorkspaceFactory(esriBAWorkspaceFactoryTypes.esriBAFileGDBWorkspaceFactory).OpenFromFile(System.IO.Path.GetDirectoryName(dataPath), 0);
                    break;
                case ".mdb":
                    networkWExt = (IWorkspaceExtensionManager)bafactory.GetWorkspaceFactory(esriBAWorkspaceFactoryTypes.esriBAGDBWorkspaceFactory).OpenFromFile(System.IO.Path.GetDirectoryName(dataPath), 0);
                    break;

                case ".shp":
				    networkWExt = (IWorkspaceExtensionManager)bafactory.GetWorkspaceFactory(esriBAWorkspaceFactoryTypes.esriBAShapefileWorkspaceFactory).OpenFromFile(System.IO.Path.GetDirectoryName(dataPath), 0);
					break;

                default:
                    networkWExt = (IWorkspaceExtensionManager)bafactory.GetWorkspaceFactory(esriBAWorkspaceFactoryTypes.esriBAFileGDBWorkspaceFactory).OpenFromFile(System.IO.Path.GetDirectoryName(dataPath), 0);
                    break;
            }

            UID wUID = new UIDClass();
            wUID.Value = "esriGeoDatabase.NetworkDatasetWorkspaceExtension";

            IDatasetContainer2 nwDsetCont = (networkWExt.FindExtension(wUID)) as IDatasetContainer2;
            // The path is recorded before the lookup result is known; the network itself is
            // returned without being cached here.
            m_lastPath = dataPath;
            return nwDsetCont.get_DatasetByName(esriDatasetType.esriDTNetworkDataset, datasetName) as INetworkDataset;
        }

	}
}
