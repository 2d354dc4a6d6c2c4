/*
 * Finds and opens a street network dataset for the process through a single shared instance. The
 * NetworkDataset getter first opens the path stored in the "StreetsNetwork" property. If that
 * fails, it uses the FindRoute task of the current dataset, and it throws BAUserInfoException when
 * both attempts fail. Both attempts go through OpenNADatasetByPath, which keeps the last network
 * and its path in static fields, so a repeated path returns the same object.
 * IsNetworkDatasetAvailable turns the getter's exception into false.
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
	public class NWDataset
	{
		/// <summary>
		/// Static fields, so the cached network and the path it came from are shared by every
		/// caller in the process.
		/// </summary>
		private static INetworkDataset m_network;
		private static NWDataset m_instance;
		private static string m_lastPath;

		private NWDataset()
		{
		}

		static public NWDataset Instance()
		{
			if(m_instance==null)
			{
				m_instance = new NWDataset();
				// The cached path is cleared only when the instance is first created.
				m_lastPath = null;
			}
			return m_instance;
		}

		public INetworkDataset NetworkDataset
		{
		    get
			{
                // When both attempts fail, this holds the exception from the second one, because
                // the second catch overwrites it.
                Exception firstEx = null;

			    //1. First, try to take NA Dataset info from properties
			    try
			    {
				    // Every read of the property repeats the lookup, but OpenNADatasetByPath
				    // returns the cached network while the path is unchanged.
				    m_network = GetNADatasetFromBAProperties();
			    }
                catch (Exception ex)
			    {
                    firstEx = ex;
				    // Clearing the cache here means the fallback attempt always reopens its path.
				    m_network = null;
			    }

			    //2. If failed, try taking info from the Territory Design TaskInfo.xml
			    if(m_network==null)
			    {
				    try
				    {
					    m_network = GetNADatasetFromBADataset();
			        }
                    catch (Exception ex)
				    {
                        firstEx = ex;
					    m_network = null;
				    }
			    }

			    // network not found
			    if (m_network == null)
                    throw new BAUserInfoException(RMW.GetStr("IDS_ERR_DESIRED_DATASET", this), firstEx);

			    return m_network;
			}
		}

        public bool IsNetworkDatasetAvailable
        {
            get
            {
                try
                {
                    // Resolving the network is the whole test, and a successful call also
                    // refreshes the cache.
                    INetworkDataset nd = this.NetworkDataset;
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

		private INetworkDataset GetNADatasetFromBADataset()
		{
			IDSDataset dset = DatasetUtilities.CurrentDataset;

            if (dset == null) 
                throw new COMException(RMW.GetStr("IDS_CANNOT_GET_CURRENT", this));

			// The first array property of the FindRoute task supplies the layer path through the
			// Name of its first entry and the network name through that entry's FindRouteLayer
			// value.
			IDSTask td = dset.Tasks.FindTaskByID("FindRoute");
			IDSArrayProperty dsap = td.ArrayProperties.GetProperty(0);
	
            if (dsap.Count < 1) 
                throw new COMException(RMW.GetStr("IDS_CORRUPTED_LAYERS_INFO_IN", this));

			string layerPath = DatasetUtilities.GetFullPathToLayer(dsap.GetProperty(0).Name, dset.ID);
			string ndName = dsap.GetProperty(0).SimpleProperties.GetValueByName("FindRouteLayer");
			string ext = System.IO.Path.GetExtension(layerPath);

			// Forcing ".rs" sends the path down the file geodatabase branch of
			// OpenNADatasetByPath, for example "C:\data\streets.lyr" becomes "C:\data\streets.rs".
			if (ext != ".rs") 
                layerPath = System.IO.Path.ChangeExtension(layerPath,".rs");
			
            return OpenNADatasetByPath(layerPath, ndName);
		}

        //First try it, it sould be faster
		private INetworkDataset GetNADatasetFromBAProperties()
        {
            string ndPath;

            // The dataset-level property is used when a dataset is open, otherwise the global one.
            if (DatasetUtilities.IsDatasetAvailable)
                ndPath = (string)BARegistryUtilities.GetDatasetProperty("StreetsNetwork");
            else
                ndPath = (string) BARegistryUtilities.GetGlobalProperty("StreetsNetwork");

            // The network name is the file name without extension, so a path ending in
            // "Streets.nd" gives "Streets".
            string ndName = System.IO.Path.GetFileNameWithoutExtension(ndPath);
			
            return OpenNADatasetByPath(ndPath, ndName);
		}

		//Public method to open arbitrary NA dataset. Data path should be directory path with name, like "D://myGDB.gdb//ND1" for GDB feature datasets.
		//dataPath  -directory with *.nd file, or *.gdb, or *.mdb, or the whole path to the NAFeatiureDataset / NAFile
		public INetworkDataset OpenNADatasetByPath (string dataPath, string datasetName)
		{
            // The cache key is the exact path string, compared case-sensitively; datasetName is
            // not part of it.
            if (m_network != null && m_lastPath == dataPath)
            {
                return m_network;
            }

			IWorkspaceExtensionManager networkWExt = null;
			UID wUID = new UIDClass(); 

			string ext = System.IO.Path.GetExtension(dataPath);
			int i = 0;


			//Check the extension. If no extension - define type by path. The last part of path should be feature dataset name.
			if (ext==string.Empty)
			{
				// check which extension used for directory
				i = dataPath.LastIndexOf(".gdb");

				ext="";
				if (i == -1)
				{
					i = dataPath.LastIndexOf(".mdb");
					ext=".mdb";
				}
				else
					ext=".gdb";

				if (i==-1)
					ext=".rs";
			}

			IBAWorkspaceFactoryProvider bafactory = new BAWorkspaceFactoryProviderClass();

			switch(ext)
			{
				case ".gdb":
					// The parent of the path is opened and the network is looked up by name
					// through its network dataset extension; this branch returns directly and
					// skips the workspace extension lookup at the end.
					IDataset dset = DBUtilities.OpenDataset(System.IO.Path.GetDirectoryName(dataPath));
					IFeatureDatasetExtensionContainer fdsExtCont = dset as IFeatureDatasetExtensionContainer;
					IFeatureDatasetExtension fdsExt = fdsExtCont.FindExtension(esriDatasetType.esriDTNetworkDataset);
					IDatasetContainer2 dsetCont = fdsExt as IDatasetContainer2;
					IDataset NADataset = dsetCont.get_DatasetByName(esriDatasetType.esriDTNetworkDataset, datasetName );
				
					// The path is recorded with the network opened from it, for the cache above.
					m_lastPath = dataPath;
					return m_network = (NADataset as INetworkDataset);
				
				case ".mdb":
					dset = DBUtilities.OpenDataset(System.IO.Path.GetDirectoryName(dataPath));
					fdsExtCont = dset as IFeatureDatasetExtensionContainer;
					fdsExt = fdsExtCont.FindExtension(esriDatasetType.esriDTNetworkDataset);
					dsetCont = fdsExt as IDatasetContainer2;
					NADataset = dsetCont.get_DatasetByName(esriDatasetType.esriDTNetworkDataset, datasetName );
				
					m_lastPath = dataPath;
					return m_network = (NADataset as INetworkDataset);
				
				case ".nd":  
					// An ".nd" file is opened through the shapefile workspace factory on its
					// containing folder.
					networkWExt = bafactory.GetWorkspaceFactory(esriBAWorkspaceFactoryTypes.esriBAShapefileWorkspaceFactory).OpenFromFile(System.IO.Path.GetDirectoryName(dataPath),0) as IWorkspaceExtensionManager;
					break;	
			
				case ".rs":
				// ".rs" and any unrecognised extension open the containing folder as a file
				// geodatabase workspace.
				default:
					networkWExt = bafactory.GetWorkspaceFactory(esriBAWorkspaceFactoryTypes.esriBAFileGDBWorkspaceFactory).OpenFromFile(System.IO.Path.GetDirectoryName(dataPath),0) as IWorkspaceExtensionManager;
					break;
			}

			wUID.Value = "esriGeoDatabase.NetworkDatasetWorkspaceExtension";

			// The network workspace extension acts as a container that is searched by name.
			IDatasetContainer2 nwDsetCont =  (networkWExt.FindExtension(wUID)) as IDatasetContainer2; 
			m_network = nwDsetCont.get_DatasetByName(esriDatasetType.esriDTNetworkDataset, datasetName) as INetworkDataset;
			// The path is stored even if the cast gave null, but a null network never satisfies
			// the cache check.
			m_lastPath = dataPath;
			return m_network;
		}
	}
}
