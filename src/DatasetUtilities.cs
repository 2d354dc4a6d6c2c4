/*
 * Finds datasets and their layers through the dataset manager, keeps track of the current dataset
 * through a shared global ID, and decides whether a layer's data is licensed. The licensing check
 * depends on the layer's workspace type. For BDS layers, the code reads the layer file's data
 * source and follows it, through further layer files if needed, to a feature class that the
 * license checker judges. SDC and territory layers are fetched through a data query object, with a
 * fallback that opens the SDC workspace directly. Other helpers find a layer's files on disk,
 * match map layers back to dataset layers, count features in an extent, and read segmentation and
 * geography task settings from the current dataset.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.Geoprocessing;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Output;
using ESRI.ArcGIS.GISClient;
using BDSLib;

namespace dalraRa.Common
{
    /// <summary>
    /// Holds only static members. The state they share is the cached data query, the unavailable
    /// flag, and the current dataset ID stored in GlobalProperties.
    /// </summary>
    public class DatasetUtilities
    {
        /// <summary>
        /// Filled on first use by GetBADataQuery and reused by every later call in the process.
        /// </summary>
        protected static BACommonInterfacesLib.IDataQuery m_dataQuery = null;

        /// <summary>
        /// Once this is true, CurrentDataset returns null without asking the manager again. The
        /// CurrentDataset getter sets it, and because it is public, callers can also clear it.
        /// </summary>
        public static bool bDatasetNotAvailable = false;

        #region properties to access datasets on UI
        /// <summary>
        /// Gets boolean flag that indicates whether current dataset presence.
        /// </summary>
        public static bool DatasetExists
        {
            get
            {
                // This reads the CurrentDataset getter, which can replace the stored dataset ID
                // with the first valid dataset as a side effect.
                return (CurrentDataset != null);
            }
        }

        /// <summary>
        /// Gets boolean flag that indicates whether current dataset is available and licensed
        /// </summary>
        public static bool IsDatasetAvailable
        {
            get
            {
                // Because of short-circuit evaluation, the license state is only checked when a
                // dataset was found.
                return CurrentDataset != null && LicenseCheckerForRequiredLayers.IsDefaultCheckSucceeded;
            }
        }

        /// <summary>
        /// Branches on WorkspaceType. BDS layers are checked through their layer file. SDC layers,
        /// and GDB layers whose names start with "Territory", are checked by fetching the feature
        /// class and asking the license checker. Every other workspace type counts as licensed and
        /// returns true.
        /// </summary>
        public static bool IsLicensedDataset(BACommonInterfacesLib.IDSLayer dsLayer, BACommonInterfacesLib.IDSDataset dataset,
                                             BACommonInterfacesLib.ILicenseChecker licenseChecker)
        {
            BACommonInterfacesLib.ILicenseChecker licenseCheckerCorrect = licenseChecker;
            if (dsLayer.WorkspaceType == "BDSWorkspace")
            {
                // Adds the extension to the layer's FileToFind property, so "Blocks" becomes
                // "Blocks.bds". That name is then resolved to a registered file path for this
                // dataset's ID.
                string FileToFind = dsLayer.WorkspaceProperties.GetValueByName("FileToFind") + ".bds";
                string bdsFilePath = dalraRa.Common.IOUtilities.GetRegisteredFilePath(FileToFind, dataset.ID);
                return IsLicensedBDS(bdsFilePath, licenseChecker);
            }
            else if (dsLayer.WorkspaceType == "SDCWorkspace" ||
                (dsLayer.WorkspaceType == "GDBWorkspace" && dsLayer.LayerName.StartsWith("Territory")))
            {
                BAInterfaces.IBAExtension baExtension = Utilities.GetBAExtension() as BAInterfaces.IBAExtension;
                // Uses the extension's data query object when the extension can be obtained, and
                // otherwise the cached one from GetBADataQuery.
                BACommonInterfacesLib.IDataQuery dataQuery = baExtension != null ? baExtension.DataQueryObject : GetBADataQuery();
                ESRI.ArcGIS.Geodatabase.IDataset ds = null;
                try
                {
                    // Any exception from this call is swallowed. For GDB territory layers, ds then
                    // stays null and the method returns false.
                    ds = dataQuery.get_FeatureClass(dsLayer.ID, dataset.ID) as IDataset;
                }
                catch
                {
                    if (dsLayer.WorkspaceType == "SDCWorkspace")
                    {
                        // GetFullPath returns an empty string unless the layer is an SDC layer and
                        // its .sdc file exists on disk. In that case no workspace is opened.
                        string fullPath = GetFullPath(dsLayer.ID, dataset.ID);
                        if (!string.IsNullOrEmpty(fullPath))
                        {
                            BACommonInterfacesLib.IBAWorkspaceFactoryProvider waspFactoryProvider =
                                new BABusinessObjectsLib.BAWorkspaceFactoryProviderClass();
                            IWorkspaceFactory wf =
                                waspFactoryProvider.GetWorkspaceFactory(BACommonInterfacesLib.esriBAWorkspaceFactoryTypes.esriBAWorkspaceFactorySde);
                            // The SDE-type factory is opened on the folder that contains the .sdc
                            // file, not on the file itself.
                            string fileName = Path.GetDirectoryName(fullPath);
                            IWorkspace wrk = wf.OpenFromFile(fileName, 0);
                            if (wrk != null)
                            {
                                //use Path.GetFileName because not only a boundaries layer may be found here
                                string nm = Path.GetFileName(fullPath);
                                string suffix = Path.GetExtension(nm);
                                // Removes the extension. For "roads.sdc", the suffix ".sdc" has
                                // length 4 and the name has length 9, so Substring(0, 5) gives
                                // "roads".
                                string nmwithoutsuffix = nm.Substring(0, nm.Length - suffix.Length);
                                ds = FindDataset(nmwithoutsuffix, wrk);
                            }
                        }
                    }
                }
                bool lic;
                // A missing dataset, or a nonzero return from the checker, both count as
                // unlicensed.
                if (ds != null && licenseCheckerCorrect.IsLicensedDataset(ds, out lic) == 0)
                    return lic;
                else
                    return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Reads the main layer's data source info from the layer file, builds a workspace path
        /// according to PathType, then acts on the CLSID. One CLSID means the source is another
        /// layer file, and the method recurses into it. Two other CLSIDs mean a workspace is opened
        /// and the named feature class is checked. Any other CLSID counts as licensed.
        /// </summary>
        public static bool IsLicensedBDS(string datasetPath, BACommonInterfacesLib.ILicenseChecker licenseChecker)
        {
            IBDSReader reader = dalraRa.Common.Utilities.GetBDSReader(datasetPath);

            BDSDataSourceInfo srcInfo = reader.MainLayer.DataSourceInfo;
            string path = "";
            // Upper-casing makes the path type comparison case-insensitive. An unrecognised type
            // leaves path and pathToCheck empty.
            string pathType = srcInfo.PathType.ToUpper();
            string pathToCheck = "";
            if (pathType == "FULL")
            {
                path = srcInfo.PathName;
            }
            else if (pathType == "RELATIVE")
            {
                // The relative PathName is resolved against the folder of the layer file being
                // read. For example, "dir\a.bds" with PathName "sub" gives "dir\sub".
                path = Path.Combine(Path.GetDirectoryName(datasetPath), srcInfo.PathName);
                pathToCheck = srcInfo.FileToFind;
            }
            else if (pathType == "REGISTEREDDATA")
            {
                string FileToFind = srcInfo.FileToFind;
                // Resolves the file against CurrentDataset.ID, not against the dataset the caller
                // is checking, so this branch needs a current dataset.
                pathToCheck = dalraRa.Common.IOUtilities.GetRegisteredFilePath(FileToFind, CurrentDataset.ID);
                string wsType = srcInfo.WSType.ToUpper();
                // For DIRECTORY, the workspace is the folder holding the found file. For FILE, it
                // is the file itself. Any other value leaves path empty.
                if (wsType == "DIRECTORY")
                {
                    path = Path.GetDirectoryName(pathToCheck);
                }
                else if (wsType == "FILE")
                {
                    path = pathToCheck;
                }
            }

            string datasetNameInWS = "";
            // When the data sits in a feature dataset, the class name comes from FileToFind.
            // Otherwise it comes from the Dataset property.
            if (!string.IsNullOrEmpty(srcInfo.FeatureDataset))
            {
                datasetNameInWS = srcInfo.FileToFind;
            }
            else
            {
                datasetNameInWS = srcInfo.Dataset;
            }

            if (srcInfo.CLSID == "{9E80DD48-E672-4978-A5A1-C03F9C9B29BC}")
            {
                // The recursion ends only when a source has a different CLSID. Each step reads the
                // next layer file found at path joined with the dataset name.
                return IsLicensedBDS(Path.Combine(path, datasetNameInWS), licenseChecker);
            }
            else
            {
                IWorkspace wsMain = null;
                BACommonInterfacesLib.IBAWorkspaceFactoryProvider provider = new BABusinessObjectsLib.BAWorkspaceFactoryProviderClass();
                // This switch compares upper-cased text, while the recursion test above compares
                // the CLSID exactly as stored.
                switch (srcInfo.CLSID.ToUpper())
                {
                    case "{34DAE34F-DBE2-409C-8F85-DDBB46138011}":
                        wsMain = provider.GetWorkspaceFactory(BACommonInterfacesLib.esriBAWorkspaceFactoryTypes.esriBAWorkspaceFactorySde)
                            .OpenFromFile(path, 0);
                        // With this factory the searched name becomes the file name of
                        // pathToCheck. That value is set only for RELATIVE and REGISTEREDDATA
                        // sources.
                        datasetNameInWS = Path.GetFileName(pathToCheck);
                        break;
                    case "{71FE75F0-EA0C-4406-873E-B7D53748AE7E}":
                        // This CLSID is opened with the Gdb factory type, and the dataset name is
                        // kept as chosen above.
                        wsMain = provider.GetWorkspaceFactory(BACommonInterfacesLib.esriBAWorkspaceFactoryTypes.esriBAWorkspaceFactoryGdb)
                            .OpenFromFile(path, 0);
                        break;
                    default:
                        return true;
                }
                IDataset mainDataset = FindDataset(datasetNameInWS, wsMain);
                bool externalLicensed;
                // As in IsLicensedDataset above, a zero return is success, and only then is the out
                // flag read.
                if (mainDataset == null ||
                    licenseChecker.IsLicensedDataset(mainDataset, out externalLicensed) != 0)
                    return false;
                else
                    return externalLicensed;
            }
        }
        /// <summary>
        /// Scans only the workspace's feature-class datasets, in enumeration order. It returns the
        /// first one whose name matches ignoring case, and returns null when nothing matches or the
        /// workspace is null.
        /// </summary>
        public static IDataset FindDataset(string dsName, IWorkspace wrk)
        {
            if (wrk != null)
            {
                IEnumDataset enumDs = wrk.get_Datasets(esriDatasetType.esriDTFeatureClass);
                IDataset myDataset = null;
                while ((myDataset = enumDs.Next()) != null)
                {
                    if (string.Compare(myDataset.Name, dsName, true) == 0)
                        return myDataset;
                }
            }
            return null;
        }
        /// <summary>
        /// Backed by GlobalProperties.DatasetID, so every reader of that global sees the same
        /// value. The protected setter limits writes to this class and its subclasses.
        /// </summary>
        public static string CurrentDatasetID
        {
            get { return GlobalProperties.DatasetID; }
            protected set { GlobalProperties.DatasetID = value; }
        }
        /// <summary>
        /// The getter resolves the stored ID. If nothing is found, it falls back to the first
        /// dataset the manager lists and stores that dataset's ID. For example, a stored "X" that
        /// no longer exists, with datasets ["A","B"], leaves the ID as "A". The outcome is recorded
        /// in bDatasetNotAvailable.
        /// </summary>
        public static BACommonInterfacesLib.IDSDataset CurrentDataset
        {
            get
            {
                try
                {
                    // Returning early here stops a failed lookup from being retried on every
                    // property read.
                    if (bDatasetNotAvailable) return null;
                    BACommonInterfacesLib.IDSDataset result = GetDataset(CurrentDatasetID);
                    if (result == null)
                    {
                        string lookupID = GetValidDatasets().FirstOrDefault();
                        if (!string.IsNullOrEmpty(lookupID))
                        {
                            CurrentDatasetID = lookupID;
                            result = GetDataset(lookupID);
                        }
                    }
                    bDatasetNotAvailable = (result == null);
                    return result;
                }
                catch
                {
                    // Any exception, including one from a null dataset manager inside GetDataset,
                    // marks the dataset as unavailable.
                    bDatasetNotAvailable = true;
                    return null;
                }
            }
            set
            {
                // Reading the getter first may run its fallback. A null value is ignored, and the
                // ID is written only when it differs from the current dataset's ID.
                BACommonInterfacesLib.IDSDataset curDs = CurrentDataset;
                if (value != null)
                {
                    if (curDs == null || curDs.ID != value.ID) CurrentDatasetID = value.ID;
                }
            }
        }



        /// <summary>
        /// Gets the names of the datasets.
        /// </summary>
        /// <returns>An array containing the names of all the 
        /// available datasets, if any ; an empty array otherwise.</returns>
        public static string[] GetValidDatasets()
        {
            // If GetDSManager returned null, the next line throws inside the try block, and the
            // catch returns an empty array.
            BACommonInterfacesLib.IDSManager DSManager = GetDSManager();
            try
            {
                BACommonInterfacesLib.IDSDatasets dss = DSManager.Datasets;
                List<string> datasets = new List<string>();
                // The order follows the manager's indexes. CurrentDataset's fallback depends on
                // this, because it takes element 0.
                for (int i = 0; i < dss.Count; i++)
                    datasets.Add(dss.get_Dataset(i).ID);

                return datasets.ToArray();
            }
            catch { return new string[] { }; }
        }

        /// <summary>
        /// Finds and returns the dataset specified as parameter.
        /// </summary>
        /// <param name="datasetID">ID of the dataset.</param>
        /// <returns>The dataset if it exists, <c>null</c> otherwise.</returns>
        public static BACommonInterfacesLib.IDSDataset GetDataset(string datasetID)
        {
            // This is not wrapped in a try block, so a null manager throws a
            // NullReferenceException to the caller.
            BACommonInterfacesLib.IDSManager DSManager = GetDSManager();
            BACommonInterfacesLib.IDSDatasets dss = DSManager.Datasets;
            if (dss != null) return dss.FindDatasetByID(datasetID);

            return null;
        }

        /// <summary>
        /// Gets a reference to datasets manager object.
        /// </summary>
        /// <returns>A datasets manager object .
        /// <c>null</c> if the function fails.</returns>
        public static BACommonInterfacesLib.IDSManager GetDSManager()
        {
            try
            {
                BACommonInterfacesLib.IDSManagerFactory dsManagerFactory = new BADatasetsManagerLib.DSManagerFactoryClass();
                // Each call creates a new factory and manager with an empty argument. Any COM or
                // construction error returns null.
                BACommonInterfacesLib.IDSManager DSManager = dsManagerFactory.CreateDSManager("");
                return DSManager;
            }
            catch { return null; }
        }
        #endregion

        #region helper functions for data access
        /// <summary>
        /// Counts every feature the cursor returns and reports the total in featureCount. It
        /// returns true when at least one feature is found. A null extent means no spatial filter
        /// is applied.
        /// </summary>
        public static bool CheckBoundariesInExtent(IDataset dataset, bool useSelectedFeatures, IGeometry extent, out int featureCount)
        {
            IFeatureClass featureClass;
            // The test is against the concrete FeatureLayer class. Any other input is cast to
            // IFeatureClass, which throws InvalidCastException if it is not one.
            if (dataset is FeatureLayer)
            {
                featureClass = ((IFeatureLayer)(dataset)).FeatureClass;
            }
            else
            {
                featureClass = (IFeatureClass)(dataset);
            }

            IQueryFilter queryFilter = null;

            if (extent != null)
            {
                // Only the OID field is requested, since the features are counted and never read.
                queryFilter = Utilities.CreateSAGeometryFilter(featureClass, new string[] { featureClass.OIDFieldName }, extent);
            }
            else
            {
                queryFilter = new QueryFilter() as IQueryFilter;
                queryFilter.SubFields = featureClass.OIDFieldName;
            }

            IFeatureCursor pFCursor = Utilities.GetFeatureCursor(dataset, useSelectedFeatures, queryFilter);
            featureCount = 0;
            while (pFCursor.NextFeature() != null)
            {
                featureCount++;
            }

            // Releases the COM cursor as soon as counting is done, instead of waiting for garbage
            // collection.
            System.Runtime.InteropServices.Marshal.ReleaseComObject(pFCursor);
            pFCursor = null;

            return featureCount > 0;
        }

        /// <summary>
        /// Created once and cached in the static field for the rest of the session, and given the
        /// application window handle.
        /// </summary>
        public static BACommonInterfacesLib.IDataQuery GetBADataQuery()
        {
            // The handle is passed only when the object is first created. Later calls return the
            // same instance.
            if (m_dataQuery != null) return m_dataQuery;
            m_dataQuery = new BADatasetsManagerLib.DataQueryClass(Utilities.GetApplicationHWHD());
            return m_dataQuery;
        }
        #endregion

        #region  Properties for accessing dataset information
        public static BAInterfaces.IBA9PropertySet GetDatasetProperties(string datasetID)
        {
            return BAPropertiesUtilities.GetCurrentDatasetProperties();
        }

        #region methods to get dataset or layer location
        /// <summary>
        /// True when the combined path exists as either a file or a directory. An empty folder
        /// string returns false before anything is touched on disk.
        /// </summary>
        public static bool CheckFilePath(string FilePath, string FileNameExt)
        {
            if (FilePath == "")
                return false;
            if (!File.Exists(Path.Combine(FilePath, FileNameExt)) &&
                !Directory.Exists(Path.Combine(FilePath, FileNameExt)))
                return false;
            return true;
        }

        /// <summary>
        /// Returns a full path only for SDC layers whose .sdc file is found. For all other cases it
        /// returns an empty string. For example, FileToFind "x" is searched as "x.sdc".
        /// </summary>
        public static string GetFullPath(string layerID, string datasetID)
        {
            string res = string.Empty;
            BACommonInterfacesLib.IDSDataset ds = GetDataset(datasetID);
            BACommonInterfacesLib.IDSLayer pLayer = GetDSLayerFromDataset(ds, layerID);
            if (pLayer.WorkspaceType == "SDCWorkspace")
            {
                string FileToFind = string.Concat(pLayer.WorkspaceProperties.GetValueByName("FileToFind") + ".sdc");
                // GetFilePath2 searches the demography directories first and then the preset
                // directory.
                string pathToBoundaries = GetFilePath2(pLayer, ds, FileToFind);
                if (CheckFilePath(pathToBoundaries, FileToFind))
                    res = Path.Combine(pathToBoundaries, FileToFind);
            }
            return res;
        }

        public static string GetFullPathToLayer(string layerID, string datasetID)
        {
            return GetFullPath(layerID, datasetID);
        }

        /// <summary>
        /// Workspace types outside the listed six return "" at once. The search tries each
        /// demography data directory in order, joined with the DATABASE subfolder when one is set,
        /// and returns the first where the file exists. It then tries the preset directory for
        /// Preset layers.
        /// </summary>
        public static string GetFilePath2(BACommonInterfacesLib.IDSLayer pDSLayer, BACommonInterfacesLib.IDSDataset pDataSet, string fileToSearchExt)
        {
            if (pDSLayer.WorkspaceType != "SDCWorkspace" && pDSLayer.WorkspaceType != "ShapefileWorkspace" &&
                pDSLayer.WorkspaceType != "AccessWorkspace" && pDSLayer.WorkspaceType != "StreetMapWorkspace" &&
                pDSLayer.WorkspaceType != "BDSWorkspace" && pDSLayer.WorkspaceType != "GDBWorkspace")
                return "";
            string path = "";
            string database = "";
            BACommonInterfacesLib.IDSSimpleProperties pSimpleProperties = pDSLayer.WorkspaceProperties;

            // A DATABASE value of "" or "." means the file sits directly in each data directory.
            if (pSimpleProperties.GetValueByName("DATABASE") != "" && pSimpleProperties.GetValueByName("DATABASE") != ".")
                database = pSimpleProperties.GetValueByName("DATABASE");
            foreach (string s in GetDemographyDataDirs(pDataSet.ID))
            {
                path = "";
                if (database != "")
                {
                    // For example, directory "D1" and database "USA" give "D1\USA", where "x.sdc"
                    // is looked for.
                    path = Path.Combine(s, database);
                }
                else
                    path = s;

                // This loop accepts only files. The preset check below also accepts a directory
                // with that name.
                if (File.Exists(Path.Combine(path, fileToSearchExt)))
                    return path;
            }
            if (pDSLayer.PathType == "Preset")
            {
                path = pDataSet.PresetDataDir;
                // When database is "", Path.Combine gives just fileToSearchExt, so the check
                // becomes preset directory plus file.
                string pathToCheckExistence = Path.Combine(path, Path.Combine(database, fileToSearchExt));
                if (!File.Exists(pathToCheckExistence) && !Directory.Exists(pathToCheckExistence))
                    path = "";
            }
            return path;
        }

        #endregion

        ///<summary>
        ///Helper function that retrieves a reference to a specific layer of selected dataset.
        ///</summary>
        ///<param name="datasetID">ID of a selected dataset.</param>
        ///<param name="layerID">Unique id of the required layer.</param>
        ///<returns>A reference to a required layer or null if the dataset doesn't contain the specified layer.</returns>
        public static BACommonInterfacesLib.IDSLayer GetDSLayerFromDataset(string datasetID, string layerID)
        {
            // GetDataset returns null for an unknown ID, and the overload below then throws when
            // it reads Layers.
            return GetDSLayerFromDataset(GetDataset(datasetID), layerID);
        }

        /// <summary>
        /// Helper function that retrieves a reference to a specific layer of selected dataset.
        /// </summary>
        /// <param name="dataset">A selected dataset.</param>
        /// <param name="layerID">Unique id of the required layer.</param>
        /// <returns>A reference to a required layer or null if the dataset doesn't have the specified layer.</returns>
        public static BACommonInterfacesLib.IDSLayer GetDSLayerFromDataset(BACommonInterfacesLib.IDSDataset dataset, string layerID)
        {
            return dataset.Layers.FindLayerByID(layerID);
        }



        /// <summary>
        /// Enumerates all map layers recursively, including those inside group layers, and returns
        /// the first one that CompareLayerAndDSLayer matches. It returns null for a null dataset
        /// layer or an empty map.
        /// </summary>
        public static ILayer FindLayerInMapByDSLayer(BACommonInterfacesLib.IDSLayer pDSLayer, IMap pMap)
        {
            if (pDSLayer == null)
                return null;
            if (pMap.LayerCount == 0)
                return null;
            IEnumLayer pEnumLayer;

            pEnumLayer = pMap.get_Layers(null, true);
            ILayer pLayer;
            pLayer = pEnumLayer.Next();
            while (pLayer != null)
            {

                if (CompareLayerAndDSLayer(pLayer, pDSLayer))
                    return pLayer;
                pLayer = pEnumLayer.Next();
            }
            return null;
        }

        /// <summary>
        /// A map layer matches when it is a feature layer with a feature class, its workspace type
        /// string equals WorkspaceType, its alias equals LayerName, and its workspace-dependent
        /// name equals FileToFind. All these comparisons are case-sensitive.
        /// </summary>
        public static bool CompareLayerAndDSLayer(ILayer pLayer, BACommonInterfacesLib.IDSLayer pDSLayer)
        {
            if (!(pLayer is IFeatureLayer))
                return false;

            IFeatureLayer pFLayer = pLayer as IFeatureLayer;
            IDataset pDataSet = pFLayer.FeatureClass as IDataset;
            if (pDataSet == null)
                return false;

            // The workspace is read by treating the layer itself as an IDataset. When that fails,
            // the result is "", which matches no non-empty WorkspaceType.
            if (GetStringWorkspaceDescription(pLayer) != pDSLayer.WorkspaceType)
                return false;
            if (pDSLayer.LayerName != pFLayer.FeatureClass.AliasName)
                return false;

            string FileToFind = pDSLayer.WorkspaceProperties.GetValueByName("FileToFind");
            string worksName;
            // Access layers are matched by their database file name. SDC layers use the dataset
            // name without the .sdc suffix. All others use BrowseName.
            if (pDSLayer.WorkspaceType == "AccessWorkspace")
                worksName = Path.GetFileName(pDataSet.Workspace.PathName);
            else
                if (pDSLayer.WorkspaceType == "SDCWorkspace")
                    worksName = pDataSet.Name; //name without suffix .sdc;
                else
                    worksName = pDataSet.BrowseName;

            if (worksName != FileToFind)
                return false;

            return true;
        }
        /// <summary>
        /// Maps the layer's workspace factory class to the same strings stored in WorkspaceType.
        /// The first matching test wins. It returns "" when the layer is not an IDataset or the
        /// factory is not listed.
        /// </summary>
        public static string GetStringWorkspaceDescription(ILayer pLayer)
        {
            if (pLayer is IDataset)
            {
                IDataset dsLayer = pLayer as IDataset;
                IWorkspaceFactory wf = dsLayer.Workspace.WorkspaceFactory;

                if (wf is SDCWorkspaceFactory)
                    return "SDCWorkspace";
                else
                    if (wf is AccessWorkspaceFactory)
                        return "AccessWorkspace";
                    else
                        if (wf is ShapefileWorkspaceFactory)
                            return "ShapefileWorkspace";
                        else
                            if (wf is SdeWorkspaceFactory)
                                return "SDEWorkspace";
                            else
                                if (wf is IMSWorkspaceFactory)
                                    return "IMSWorkspace";
                                else
                                    if (wf is StreetMapWorkspaceFactory)
                                        return "StreetMapWorkspace";
                                    else
                                        if (wf is BDSWorkspaceFactory)
                                            return "BDSWorkspace";
                                        else
                                            if (wf is FileGDBWorkspaceFactory)
                                                return "GDBWorkspace";
            }

            return "";
        }

        public static string GetParentFolder(ILayer pLayer)
        {
            string s = "";
            if (pLayer is IFeatureLayer)
            {
                IFeatureLayer f = pLayer as IFeatureLayer;
                IDataset dataset = f.FeatureClass as IDataset;
                IWorkspaceFactory wf = dataset.Workspace.WorkspaceFactory;
                // For these two factory types, the workspace PathName is the database itself, so
                // its parent directory is returned. For the others, the workspace path is already
                // the folder.
                if (wf is AccessWorkspaceFactory || wf is FileGDBWorkspaceFactory)
                    s = Path.GetDirectoryName(dataset.Workspace.PathName);
                else
                    s = dataset.Workspace.PathName;
            }
            return s;
        }

        /// <summary>
        /// Both outputs start as null and stay null for non-feature layers. For file-system
        /// workspaces, files lists every file that shares the layer file's base name. Otherwise,
        /// one of two factory class IDs decides whether the workspace path is reported as a file or
        /// as a directory.
        /// </summary>
        public static void GetLayerFilesAndDirectories(ILayer layer, out string[] files, out string[] directories)
        {
            files = null;
            directories = null;
            IFeatureLayer featureLayer = layer as IFeatureLayer;
            if (featureLayer == null)
                return;

            IFeatureClass pFC;
            IDataset pDataset;

            pFC = featureLayer.FeatureClass;
            pDataset = pFC as IDataset;

            if (pDataset.Workspace.Type == esriWorkspaceType.esriFileSystemWorkspace)
            {
                string layerPath = DBUtilities.GetDatasetFilePath(pDataset);
                // For example, "roads.shp" becomes the pattern "roads.*" in the same folder, which
                // picks up all of that layer's companion files.
                string pathPattern = Path.GetFileNameWithoutExtension(layerPath) + ".*";
                files = Directory.GetFiles(Path.GetDirectoryName(layerPath), pathPattern);
            }
            else
            {
                UID uidShapefile = new UIDClass();
                uidShapefile.Value = "{DD48C96A-D92A-11D1-AA81-00C04FA33A15}";
                UID uidFile = new UIDClass();
                // This is the same class ID that IsLicensedBDS opens with the Gdb factory type.
                uidFile.Value = "{71FE75F0-EA0C-4406-873E-B7D53748AE7E}";
                IWorkspaceFactory wf = pDataset.Workspace.WorkspaceFactory;
                if (wf.GetClassID().Compare(uidShapefile))
                {
                    files = new string[] { pDataset.Workspace.PathName };
                }
                else if (wf.GetClassID().Compare(uidFile))
                {
                    directories = new string[] { pDataset.Workspace.PathName };
                }
            }
        }

        /// <summary>
        /// Works like the extent overload above, but the spatial filter comes from the
        /// geoprocessing environment's analysis extent when useAnalysisExtent is true. It counts
        /// every feature.
        /// </summary>
        public static bool CheckBoundariesInExtent(IDataset dataset, bool useSelectedFeatures, IGPEnvironmentManager envMgr, bool useAnalysisExtent, out int featureCount)
        {
            IFeatureClass fc;
            if (dataset is FeatureLayer)
            {
                fc = ((IFeatureLayer)(dataset)).FeatureClass;
            }
            else
            {
                fc = (IFeatureClass)(dataset);
            }

            IQueryFilter queryFilter = null;

            if (useAnalysisExtent)
            {
                queryFilter = Utilities.CreateSAGeometryFilter(fc, new string[] { fc.OIDFieldName }, envMgr);
            }
            else
            {
                queryFilter = new QueryFilter() as IQueryFilter;
                queryFilter.SubFields = fc.OIDFieldName;
            }

            IFeatureCursor pFCursor = Utilities.GetFeatureCursor(dataset, useSelectedFeatures, queryFilter);
            featureCount = 0;
            while (pFCursor.NextFeature() != null)
            {
                featureCount++;
            }

            return featureCount > 0;
        }

        public static bool CheckBoundariesInExtent(IDataset dataset, bool useSelectedFeatures, IGPEnvironmentManager envMgr, bool useAnalysisExtent)
        {
            // Passing null makes the overload below use a threshold of 1, so the result is true as
            // soon as one feature is found.
            return CheckBoundariesInExtent(dataset, useSelectedFeatures, envMgr, useAnalysisExtent, null);
        }

        /// <summary>
        /// Stops reading as soon as the count reaches minFeatureCount. For example, with 3, it
        /// returns true at the third feature, and false if only two exist. With zero features it
        /// returns false even when the threshold is 0, because the loop never runs.
        /// </summary>
        public static bool CheckBoundariesInExtent(IDataset dataset, bool useSelectedFeatures, IGPEnvironmentManager envMgr,
                                                   bool useAnalysisExtent, int? minFeatureCount)
        {
            IFeatureClass fc;
            if (dataset is FeatureLayer)
            {
                fc = ((IFeatureLayer)(dataset)).FeatureClass;
            }
            else
            {
                fc = (IFeatureClass)(dataset);
            }

            IQueryFilter queryFilter = null;
            if (useAnalysisExtent)
            {
                queryFilter = Utilities.CreateSAGeometryFilter(fc, new string[] { fc.OIDFieldName }, envMgr);
            }
            else
            {
                queryFilter = new QueryFilter() as IQueryFilter;
                queryFilter.SubFields = fc.OIDFieldName;
            }

            IFeatureCursor pFCursor = Utilities.GetFeatureCursor(dataset, useSelectedFeatures, queryFilter);
            if (!minFeatureCount.HasValue) minFeatureCount = 1;
            // A null cursor counts as no features.
            if (pFCursor == null) return false;
            int featureCount = 0;
            while (pFCursor.NextFeature() != null)
            {
                featureCount++;
                if (featureCount >= minFeatureCount && minFeatureCount != null) return true;
            }
            return false;
        }

        public static string ReadSegmentationUIValue(string key)
        {
            // CurrentDataset is dereferenced directly, so this throws when no dataset is
            // available. A missing Segmentation task returns "".
            BACommonInterfacesLib.IDSTask SegmentationTask = CurrentDataset.Tasks.FindTaskByID("Segmentation");
            if (SegmentationTask == null)
                return "";
            BACommonInterfacesLib.IDSComplexProperty complexProperty = SegmentationTask.ComplexProperties.GetPropertyByName("SegmentationUILocalization");
            return complexProperty.SimpleProperties.GetValueByName(key);
        }

        /// <summary>
        /// Any exception, including the one raised when there is no current dataset, gives false.
        /// </summary>
        public static bool SegmentationTaskExists()
        {
            try
            {
                BACommonInterfacesLib.IDSTask SegmentationTask = CurrentDataset.Tasks.FindTaskByID("Segmentation");
                if (SegmentationTask != null)
                    return true;
                return false;
            }
            catch { return false; }
        }

        /// <summary>
        /// Checks the named dataset instead of the current one. Because GetDataset is not guarded,
        /// a null manager throws from here.
        /// </summary>
        public static bool SegmantatonTaskExists(string datasetID)
        {
            BACommonInterfacesLib.IDSDataset dataset = GetDataset(datasetID);
            if (dataset != null)
            {
                BACommonInterfacesLib.IDSTask SegmentationTask = dataset.Tasks.FindTaskByID("Segmentation");
                if (SegmentationTask != null)
                    return true;
            }
            return false;
        }

        public static void GetDSDQObjects(out BACommonInterfacesLib.IDSDataset curDataset, out BACommonInterfacesLib.IDataQuery dataQuery)
        {
            curDataset = CurrentDataset;
            // Always returns the cached data query, not the extension's DataQueryObject that
            // IsLicensedDataset prefers.
            dataQuery = GetBADataQuery();
        }
        #endregion

        #region Demography Data
        public static bool UseOnlineData
        {
            get
            {
                // Both conditions must hold: an organizational sign-in at the required level, and
                // the online preference.
                return AGOUtilities.SignedInWithOrganizationalLevel2Account && GlobalProperties.PreferOnlineData;
            }
        }
        public static IEnumerable<string> DemographyDataDirs
        {
            get
            {
                // Gives an empty sequence instead of null when no licensed current dataset exists.
                return IsDatasetAvailable ? GetDemographyDataDirs(CurrentDatasetID) : Enumerable.Empty<string>();
            }
        }

        /// <summary>
        /// Callers in this class pass dataset IDs, namely CurrentDatasetID and IDSDataset.ID.
        /// </summary>
        public static IEnumerable<string> GetDemographyDataDirs(string datasetName)
        {
            return IOUtilities.DemographyDataDirectories(datasetName);
        }

        #region Geography Manager
        /// <summary>
        /// Returns null only when no licensed dataset is available. It throws BAException when the
        /// GeographyLevelCategory task is missing. It first looks up the sub-task by
        /// "GeographyLevelCategory.StandardGeographyTA" and, if that fails or returns null, by
        /// "GeographyLevelCategory.StandartGeographyTA".
        /// </summary>
        public static BACommonInterfacesLib.IDSTask GetStandardGeographyTask()
        {
            if (!IsDatasetAvailable) return null;
            BACommonInterfacesLib.IDSTask geoLevels = null;
            try
            {
                geoLevels = CurrentDataset.Tasks.FindTaskByType("GeographyLevelCategory");
            }
            catch { }

            if (geoLevels == null)
                throw new BAException("GeographyLevelCategory task is not found");

            BACommonInterfacesLib.IDSTask standardGeography = null;
            try
            {
                standardGeography = geoLevels.SubTasks.FindTaskByID("GeographyLevelCategory.StandardGeographyTA");
            }
            catch { }

            if (standardGeography == null)
                standardGeography = geoLevels.SubTasks.FindTaskByID("GeographyLevelCategory.StandartGeographyTA");


            return standardGeography;
        }

        /// <summary>
        /// Walks each geography level in order and reads its DataFL property, or DataFeatureLayer
        /// when DataFL is absent. It returns the named value from the first level whose LayerID
        /// equals localLevelID, or an empty string when no level matches.
        /// </summary>
        public static string GetFieldNameByLocalLevelID(string name, string localLevelID)
        {
            BACommonInterfacesLib.IDSTask standardGeography = GetStandardGeographyTask();
            BACommonInterfacesLib.IDSArrayProperty geoLevelLayers = standardGeography.ArrayProperties.GetPropertyByName("GeographyLevelLayers");
            for (int i = 0; i < geoLevelLayers.Count; i++)
            {
                BACommonInterfacesLib.IDSComplexProperty geoLevelLayer = geoLevelLayers.GetProperty(i);
                BACommonInterfacesLib.IDSComplexProperty dataFL = null;
                try
                {
                    dataFL = geoLevelLayer.ComplexProperties.GetPropertyByName("DataFL");
                }
                catch { dataFL = null; }
                if (dataFL == null)
                    dataFL = geoLevelLayer.ComplexProperties.GetPropertyByName("DataFeatureLayer");

                string layerID = dataFL.SimpleProperties.GetValueByName("LayerID");
                if (layerID == localLevelID)
                {
                    return dataFL.SimpleProperties.GetValueByName(name);
                }
            }
            return String.Empty;
        }
        #endregion
        /// <summary>
        /// A COM interface on IUnknown. Because of PreserveSig, the method returns its HRESULT as
        /// an Int32 instead of raising an exception.
        /// </summary>
        [Guid("67B8D663-4986-416C-A39F-2F05FE5C558A")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        [ComImport]
        private interface ILicenseCheckerCorrect
        {
            [PreserveSig]
            Int32 IsLicensedDataset([In] IDataset pVal, out bool result);
        }
    }

    #endregion
}
