/*
 * Provides static helpers over ArcObjects geodatabase objects. They find a dataset's workspace
 * kind by comparing its factory class ID with fixed CLSID constants, and they open or create
 * shapefile folders and personal or file geodatabases through the Business Analyst workspace
 * factory provider. They also build file paths for datasets and layer files, and resolve
 * geoprocessing values into feature layers through a chain of fallbacks. Field helpers convert,
 * validate and test field types before CreateFeatureClass or CreateTable build new datasets.
 * Comparison, counting, uniqueness and deletion routines release the COM cursors, checkers and
 * layer files they create, and several log failures or swallow them and return a default instead
 * of throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geoprocessing;
using BABusinessObjectsLib;
using BACommonInterfacesLib;
using BDSLib;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geometry;
using System.Runtime.InteropServices;
using Path = System.IO.Path;

namespace dalraRa.Common
{
    /// <summary>
    /// Stateless static helper class; the only shared data are the CLSID string constants that
    /// identify workspace factories by class ID.
    /// </summary>
    public class DBUtilities
    {
        /// <summary>
        /// Factory class IDs that several methods compare against IWorkspaceFactory.GetClassID();
        /// each method builds its own UIDClass from these strings rather than sharing UID
        /// instances.
        /// </summary>
        private const string SDCWorkspaceFactoryCLSID = @"{34DAE34F-DBE2-409C-8F85-DDBB46138011}";
        private const string ShapefileWorkspaceFactoryCLSID = @"{A06ADB96-D95C-11D1-AA81-00C04FA33A15}";
        private const string PersonalWorkspaceFactoryCLSID = @"{DD48C96A-D92A-11D1-AA81-00C04FA33A15}";
        private const string FileGDBWorkspaceFactoryCLSID = @"{71FE75F0-EA0C-4406-873E-B7D53748AE7E}";
        private const string ExcelWorkspaceFactoryCLSID = "{30F6F271-852B-4EE8-BD2D-099F51D6B238}";
        private const string FeatureServiceWorkspaceFactoryCLSID = "{C81194E7-4DAA-418B-8C83-2942E65D2B8C}";
        /// <summary>
        /// Used only by OIDFieldRequired; GetWorkspaceType has no case for it, so such a workspace
        /// reports Unknown there.
        /// </summary>
        private const string SDEWorkspaceFactoryCLSID = "{D9B4FA40-D6D9-11D1-AA81-00C04FA33A15}";



        /// <summary>
        /// Maps a dataset to WorkspaceTypeEx by testing its workspace factory class ID against six
        /// constants in turn; a factory matching none of them leaves the result at Unknown. The
        /// dataset must have a workspace, because ds.Workspace is dereferenced without a null
        /// check.
        /// </summary>
        public static WorkspaceTypeEx GetWorkspaceType(IDataset ds)
        {
            WorkspaceTypeEx wsTypeEx = WorkspaceTypeEx.Unknown;
            UID wsFactoryUID = ds.Workspace.WorkspaceFactory.GetClassID();
            UID sdcWS = new UIDClass { Value = SDCWorkspaceFactoryCLSID };
            UID shapefileWS = new UIDClass { Value = ShapefileWorkspaceFactoryCLSID };
            UID personalWS = new UIDClass { Value = PersonalWorkspaceFactoryCLSID };
            UID fileWS = new UIDClass { Value = FileGDBWorkspaceFactoryCLSID };
            UID excelWS = new UIDClass { Value = ExcelWorkspaceFactoryCLSID };
            UID featureServiceWS = new UIDClass { Value = FeatureServiceWorkspaceFactoryCLSID };

            if (wsFactoryUID.Compare(sdcWS))
            {
                wsTypeEx = WorkspaceTypeEx.SDC;
            }
            else if (wsFactoryUID.Compare(shapefileWS))
            {
                wsTypeEx = WorkspaceTypeEx.Shapefile;
            }
            else if (wsFactoryUID.Compare(fileWS))
            {
                wsTypeEx = WorkspaceTypeEx.FGDB;
            }
            else if (wsFactoryUID.Compare(personalWS))
            {
                wsTypeEx = WorkspaceTypeEx.MDB;
            }
            else if (wsFactoryUID.Compare(excelWS))
            {
                wsTypeEx = WorkspaceTypeEx.Excel;
            }
            else if (wsFactoryUID.Compare(featureServiceWS))
            {
                wsTypeEx = WorkspaceTypeEx.FeatureService;
            }
            return wsTypeEx;
        }

        /// <summary>
        /// Convenience overload; the cast requires the table object to also implement IDataset.
        /// </summary>
        public static WorkspaceTypeEx GetWorkspaceType(ITable t)
        {
            return GetWorkspaceType((IDataset)t);
        }

        public static WorkspaceTypeEx GetWorkspaceType(IFeatureClass fc)
        {
            return GetWorkspaceType((IDataset)fc);
        }
    		
        /// <summary>
        /// Treats a shapefile Double field as compatible with any numeric field on the other side,
        /// otherwise requires identical esriFieldType. Example: a shapefile Double against a
        /// file-geodatabase Integer returns true, but the same pair with neither side a shapefile
        /// returns false. A null field on either side gives false.
        /// </summary>
        public static bool IsFieldTypesEqual(IField f1, WorkspaceTypeEx wsType1, IField f2, WorkspaceTypeEx wsType2)
        {
            if (f1 == null || f2 == null) return false;

            if (wsType1 == WorkspaceTypeEx.Shapefile && f1.Type == esriFieldType.esriFieldTypeDouble)
            {
                return IsFieldNumeric(f2);
            }
            else if (wsType2 == WorkspaceTypeEx.Shapefile && f2.Type == esriFieldType.esriFieldTypeDouble)
            {
                return IsFieldNumeric(f1);
            }
            else
            {
                return f1.Type == f2.Type;
            }
        }



        #region Enums
        /// <summary>
        /// Kept out of COM type exposure; ExcelFile has no branch in OpenWorkspace or
        /// CreateWorkspaceBase, so passing it there produces a null workspace.
        /// </summary>
        [ComVisible(false)]
        public enum WorkspaceType : short
        {
            Shapefile = 0,
            PersonalGeodatabase = 1,
            FileBasedGeodatabase = 2,
            ExcelFile = 3
        }
        #endregion

        #region Workspace Management Routines

        /// <summary>
        /// Overload that discards the "newly created" flag.
        /// </summary>
        public static IWorkspace OpenWorkspace(string workspacePath, WorkspaceType wsType)
        {
            bool wksIsNew = false;
            return OpenWorkspace(workspacePath, wsType, out wksIsNew);
        }

        /// <summary>
        /// For geodatabases, workspacePath is the full geodatabase path, split into parent folder
        /// and name; for shapefiles it is the folder itself. The method returns null for ExcelFile.
        /// </summary>
        public static IWorkspace OpenWorkspace(string workspacePath, WorkspaceType wsType, out bool wksIsNew)
        {
            wksIsNew = false;
            IWorkspaceFactory wksFactory = null;
            IWorkspace wks = null;

            IBAWorkspaceFactoryProvider provider = new BAWorkspaceFactoryProviderClass();

            // Geodatabases are opened by first trying to create them; a failed Create is taken to
            // mean the geodatabase already exists.
            if (wsType == WorkspaceType.PersonalGeodatabase || wsType == WorkspaceType.FileBasedGeodatabase)
            {
                string strFolderPath = Path.GetDirectoryName(workspacePath);
                string strWorkspaceName = Path.GetFileName(workspacePath);

                if (wsType == WorkspaceType.PersonalGeodatabase)
                    wksFactory = provider.GetWorkspaceFactory(esriBAWorkspaceFactoryTypes.esriBAPersonalGDBWorkspaceFactory);
                else
                    wksFactory = provider.GetWorkspaceFactory(esriBAWorkspaceFactoryTypes.esriBAFileGDBWorkspaceFactory);

                IWorkspaceName wsName = null;

                try
                {
                    // wksIsNew becomes true only when Create succeeds; any exception from Create,
                    // for whatever reason, leads to the open-existing path below.
                    wsName = wksFactory.Create(strFolderPath, strWorkspaceName, new ESRI.ArcGIS.esriSystem.PropertySetClass(), 0);
                    wksIsNew = true;
                }
                catch
                {
                    // workspace already exist
                    wsName = new WorkspaceNameClass();
                    // A bare WorkspaceName carrying only the path is enough here, because only its
                    // PathName is read by the OpenFromFile call.
                    wsName.PathName = workspacePath;
                }
                // If the geodatabase neither could be created nor exists, this OpenFromFile throws
                // to the caller.
                wks = wksFactory.OpenFromFile(wsName.PathName, 0);
            }
            else if ((short)wsType == (short)WorkspaceType.Shapefile)
            {
                wksFactory = provider.GetWorkspaceFactory(esriBAWorkspaceFactoryTypes.esriBAShapefileWorkspaceFactory);
                wks = wksFactory.OpenFromFile(workspacePath, 0);
            }
            return wks;
        }

        /// <summary>
        /// Picks the workspace kind from the current output format (see GetCurrentWorkspaceType),
        /// so the same path can become a shapefile folder or a geodatabase depending on that
        /// setting.
        /// </summary>
        public static IWorkspace CreateWorkspace(string workspacePath)
        {
            // Take current output format into consideration - based on this also set workspace type
            WorkspaceType wsType = GetCurrentWorkspaceType();
            return CreateWorkspace(workspacePath, wsType);
        }

        public static IWorkspace CreateWorkspace(string workspacePath, WorkspaceType wsType)
        {
            bool workspaceIsNew;
            return CreateWorkspace(workspacePath, wsType, out workspaceIsNew);
        }

        /// <summary>
        /// Wraps CreateWorkspaceBase and then asks the desktop layer, when one is present, to
        /// refresh the folder so a new workspace shows up in the UI.
        /// </summary>
        public static IWorkspace CreateWorkspace(string workspacePath, WorkspaceType wsType, out bool workspaceIsNew)
        {
            IWorkspace wks = CreateWorkspaceBase(workspacePath, wsType, out workspaceIsNew);

            if (Utilities.DesktopUtilities != null)
                Utilities.DesktopUtilities.RefreshFolder(workspacePath);

            return wks;
        }

        public static IWorkspace CreateWorkspaceBase(string workspacePath, WorkspaceType wsType)
        {
            bool workspaceIsNew;
            return CreateWorkspaceBase(workspacePath, wsType, out workspaceIsNew);
        }

        /// <summary>
        /// Ensures the folders exist and then opens or creates the workspace. A null or empty path
        /// returns null with wksIsNew false.
        /// </summary>
        public static IWorkspace CreateWorkspaceBase(string workspacePath, WorkspaceType wsType, out bool wksIsNew)
        {
            wksIsNew = false;
            if (workspacePath == null || workspacePath == string.Empty)
                return null;

            IWorkspace wks = null;
            string strFolderPath;
            // Check folders
            if (wsType == WorkspaceType.PersonalGeodatabase || wsType == WorkspaceType.FileBasedGeodatabase)
            {
                // For geodatabases only the parent folder must exist on disk; the geodatabase
                // itself is created by OpenWorkspace.
                strFolderPath = Path.GetDirectoryName(workspacePath);
                string strWorkspaceName = Path.GetFileName(workspacePath);

                if (!System.IO.Directory.Exists(strFolderPath))
                {
                    IOUtilities.CreateFoldersChain(strFolderPath);
                    wksIsNew = true;
                }
            }
            else if ((short)wsType == (short)WorkspaceType.Shapefile)
            {
                // For shapefiles the workspace is the folder, so the whole path is created as a
                // folder chain.
                if (!System.IO.Directory.Exists(workspacePath))
                {
                    IOUtilities.CreateFoldersChain(workspacePath);
                    wksIsNew = true;
                }
            }


            bool wasCreated = false;
            wks = OpenWorkspace(workspacePath, wsType, out wasCreated);
            // The result is "new" if either missing folders had to be created here or
            // OpenWorkspace created the geodatabase.
            wksIsNew = (wksIsNew) ? wksIsNew : wasCreated;

            if (workspacePath[workspacePath.Length - 1] == '\\')
                workspacePath = workspacePath.Remove(workspacePath.Length - 1, 1);

            return wks;
        }

        /// <summary>
        /// Only the personal and file geodatabase formats are mapped explicitly; every other output
        /// format falls back to Shapefile.
        /// </summary>
        public static WorkspaceType GetCurrentWorkspaceType()
        {
            // Take current output format into consideration
            BAOutputFormatTypes outFmt = BAOutputFormatTypes.GetCurrentFormat();

            if (outFmt == BAOutputFormatTypes.PERSONAL_GEODATABASE)
                return WorkspaceType.PersonalGeodatabase;
            else if (outFmt == BAOutputFormatTypes.FILE_GEODATABASE)
                return WorkspaceType.FileBasedGeodatabase;
            else
                return WorkspaceType.Shapefile;
        }

        /// <summary>
        /// Shapefile and Excel types get an empty extension because their workspace is a plain
        /// folder or file without a geodatabase suffix.
        /// </summary>
        public static string GetWorkspaceFolderExtention(WorkspaceType wsType)
        {
            switch (wsType)
            {
                case WorkspaceType.PersonalGeodatabase:
                    return ".mdb";
                case WorkspaceType.FileBasedGeodatabase:
                    return ".gdb";
                default:
                    return "";
            }
        }

        #endregion
        /// <summary>
        /// Opens a BDS dataset by treating the directory part of the path as the BDS workspace and
        /// the file name as the dataset name. For example, "C:\data\bds\stores" opens workspace
        /// "C:\data\bds" and dataset "stores". Any failure is rethrown as BAException with the
        /// original as inner exception.
        /// </summary>
        public static IDataset OpenBDSDataset(string sBDSDataPath, bool bOpenTable, int hWnd)
        {
            try
            {
                IBAWorkspaceFactoryProvider provider = new BAWorkspaceFactoryProviderClass();
                IWorkspaceFactory wsFactory = provider.GetWorkspaceFactory(esriBAWorkspaceFactoryTypes.esriBABDSWorkspaceFactory);

                IFeatureWorkspace workspace = (IFeatureWorkspace)wsFactory.OpenFromFile(System.IO.Path.GetDirectoryName(sBDSDataPath), hWnd);

                if (!bOpenTable)
                    return workspace.OpenFeatureClass(System.IO.Path.GetFileName(sBDSDataPath)) as IDataset;
                else
                    return workspace.OpenTable(System.IO.Path.GetFileName(sBDSDataPath)) as IDataset;
            }
            catch (Exception ex)
            {
                throw new BAException("Failed to open BDS dataset", ex);
            }
        }

        /// <summary>
        /// Case-insensitive search among feature class names only; a table with the given name is
        /// not found. A null name throws.
        /// </summary>
        public static bool DatasetExists(IWorkspace wrk, string name)
        {
            IEnumDatasetName dsNameEnum = wrk.get_DatasetNames(esriDatasetType.esriDTFeatureClass);
            string lwc = name.ToLower();

            IDatasetName dsName = null;
            while ((dsName = dsNameEnum.Next()) != null)
            {
                if (dsName.Name.ToLower() == lwc) return true;
            }
            return false;
        }

        /// <summary>
        /// Combines the workspace path with the dataset name and, unless the class is BDS, forces a
        /// ".shp" extension, replacing any existing one. Any exception yields the empty string.
        /// </summary>
        public static string GetFeatureClassPath(IFeatureClass inFClass)
        {
            string fcPath = "";
            try
            {
                string fc = (inFClass as IDataset).Name;
                IWorkspace pWorkspace = (inFClass as IDataset).Workspace;
                string ws = pWorkspace.PathName;
                if (pWorkspace != null)
                {
                    fcPath = Path.Combine(ws, fc);
                    if (!Utilities.IsFeatureClassBDS(inFClass))
                    {
                        fcPath = Path.ChangeExtension(fcPath, "shp");
                    }
                }
            }
            catch { }

            return fcPath;
        }

        /// <summary>
        /// Builds the ".lyr" path stored next to a feature class. For a shapefile workspace
        /// "C:\data" and class "roads" it returns "C:\data\roads.lyr". For a geodatabase
        /// "C:\data\out.gdb" it uses the geodatabase's parent folder, giving "C:\data\roads.lyr" as
        /// well. Other workspace kinds return the empty string.
        /// </summary>
        public static string GetLyrFilePath(IFeatureClass fcClass)
        {
            if (fcClass == null) return string.Empty;

            IDataset fcDataset = fcClass as IDataset;
            IWorkspace fcWorkspace = fcDataset.Workspace;
            string wsPath = fcWorkspace.PathName;
            string fcName = fcDataset.Name;

            UID workspaceType = fcWorkspace.WorkspaceFactory.GetClassID();
            UID shapefileWS = new UIDClass();
            shapefileWS.Value = DBUtilities.ShapefileWorkspaceFactoryCLSID;
            UID personalWS = new UIDClass();
            personalWS.Value = DBUtilities.PersonalWorkspaceFactoryCLSID;
            UID fileWS = new UIDClass();
            fileWS.Value = DBUtilities.FileGDBWorkspaceFactoryCLSID;

            //shapefile and all geodb workspaces use same path. Difference is in extension.
            if (workspaceType.Compare(shapefileWS))
            {
                string shapeFilePath = Path.Combine(wsPath, fcName);
                shapeFilePath = Path.ChangeExtension(shapeFilePath, "lyr");
                return shapeFilePath;
            }
            else if (workspaceType.Compare(personalWS) || workspaceType.Compare(fileWS))
            {
                string gdbPath = Path.Combine(Path.GetDirectoryName(wsPath), fcName);
                gdbPath = Path.ChangeExtension(gdbPath, "lyr");
                return gdbPath;
            }

            return string.Empty;
        }

        /// <summary>
        /// Prefers a layer file when one exists on disk. ParseDatasetPath splits the input path and
        /// overwrites every out value, including the initial wsType. When the derived layer path is
        /// not an existing file, the original path is returned unchanged.
        /// </summary>
        public static string GetLayerOrFeatureClassPath(string filePath)
        {
            DBUtilities.WorkspaceType wsType = DBUtilities.WorkspaceType.FileBasedGeodatabase;
            string strWorkspacePath;
            string strWorkspaceName;
            string strLayerPath;
            GPFunctionUtilities.ParseDatasetPath(filePath, out wsType, out strWorkspacePath, out strWorkspaceName, out strLayerPath);
            if (System.IO.File.Exists(strLayerPath)) return strLayerPath;
            else return filePath;
        }

        /// <summary>
        /// Resolves the layer's feature class to a file path first, so the layer file looked up
        /// belongs to the underlying dataset rather than to the layer object.
        /// </summary>
        public static string GetLayerOrFeatureClassPath(IFeatureLayer layer)
        {
            string fcPath = GetDatasetFilePath(layer.FeatureClass as IDataset);
            return GetLayerOrFeatureClassPath(fcPath);
        }

        /// <summary>
        /// Returns null when GetFeatureLayer cannot resolve the value by any of its fallbacks.
        /// </summary>
        public static IFeatureClass GetFeatureClass(IGPValue gpValue)
        {
            IFeatureLayer fl = GetFeatureLayer(gpValue);
            if (fl != null)
            {
                return fl.FeatureClass;
            }
            else return null;
        }

        /// <summary>
        /// Tries several ways to turn a geoprocessing value into a feature layer, in order: decode
        /// it as a GP feature layer; find a map-document layer whose name matches its text; open an
        /// IDELayer catalog path; open an IDEFeatureClass catalog path, first as given, then as an
        /// SDC path. Every failure is swallowed and the next step is tried. Null input, or no
        /// success at all, returns null.
        /// </summary>
        public static IFeatureLayer GetFeatureLayer(IGPValue gpValue)
        {
            if (gpValue == null) return null;

            IGPFeatureLayer gpFL = gpValue as IGPFeatureLayer;
            IFeatureLayer resFeatureLayer;

            // Once decoding runs without throwing, its result is returned even if it is null, so
            // the later fallbacks run only when the value is not a non-empty GP feature layer or
            // decoding throws.
            if (gpFL != null && !gpValue.IsEmpty())
            {
                try
                {
                    resFeatureLayer = GPFunctionUtilities.m_gpUtilities.DecodeLayer(gpFL) as IFeatureLayer;
                    if (resFeatureLayer == null)
                    {
                        IFeatureClass fc;
                        IQueryFilter qf;
                        // Fallback when the decoded layer is not an IFeatureLayer; the query
                        // filter obtained here is not applied to the wrapper layer.
                        GPFunctionUtilities.m_gpUtilities.DecodeFeatureLayer(gpFL, out fc, out qf);
                        if (fc != null)
                        {
                            resFeatureLayer = new FeatureLayerClass();
                            resFeatureLayer.FeatureClass = fc;
                        }
                    }
                    return resFeatureLayer;
                }
                catch { }
            }

            // Maybe we have just layer name, try to find layer in document - for tests
            try
            {
                object mxDoc = Utilities.GetMxDocumentObject();
                // Looks up a layer by the value's text in the current map document; without
                // desktop utilities this step yields null.
                IFeatureLayer docLayer = (Utilities.DesktopUtilities != null) ? Utilities.DesktopUtilities.FindLayerInDocByName(gpValue.GetAsText(), mxDoc) as IFeatureLayer : null;
                if (docLayer != null) return docLayer;
            }
            catch { }

            //Try to find catalog item inside simple feature layer from running program context.
            IDELayer pFLayer = gpValue as IDELayer;
            if (pFLayer != null)
            {
                IDataElement deLayer = pFLayer as IDataElement;
                IFeatureLayer openedLayer = null;
                //Open the feature layer catalog item.
                try
                {
                    // The catalog path of the data element is opened directly as a feature layer.
                    openedLayer = GPFunctionUtilities.m_gpUtilities.OpenFeatureLayerFromString(deLayer.CatalogPath);
                    if (openedLayer != null) return openedLayer;
                }
                catch { }
            }

            //Try to find catalog item inside simple feature class from running program context.
            IDEFeatureClass pDEFeatureClass = gpValue as IDEFeatureClass;
            if (pDEFeatureClass != null)
            {
                IDataElement deFeatureClass = pDEFeatureClass as IDataElement;
                //Open feature class catalog item.
                try
                {
                    IFeatureClass openedFeatureClass = GPFunctionUtilities.m_gpUtilities.OpenFeatureClassFromString(deFeatureClass.CatalogPath);

                    if (openedFeatureClass != null)
                    {
                        //Open the feature layer and feature class within the layer.
                        IFeatureLayer pFeatureLayer = new FeatureLayerClass();
                        pFeatureLayer.FeatureClass = openedFeatureClass;

                        return pFeatureLayer;
                    }
                }
                catch
                {
                    try
                    {
                        // This may be an SDC layer given without its extension
                        string path = System.IO.Path.Combine(deFeatureClass.CatalogPath + ".sdc", System.IO.Path.GetFileNameWithoutExtension(deFeatureClass.CatalogPath));
                        IFeatureClass openedFeatureClass = GPFunctionUtilities.m_gpUtilities.OpenFeatureClassFromString(path);

                        if (openedFeatureClass != null)
                        {
                            //Open the feature layer and feature class within the layer.
                            IFeatureLayer pFeatureLayer = new FeatureLayerClass();
                            pFeatureLayer.FeatureClass = openedFeatureClass;

                            return pFeatureLayer;
                        }
                    }
                    catch { }
                }

            }
            return null;
        }

        /// <summary>
        /// Builds a full file path for a dataset, or for the feature class behind a feature layer
        /// passed in as a dataset. It returns null for null input and "" when the workspace cannot
        /// be read. For a file geodatabase "C:\d\a.gdb" with feature dataset "net" and class
        /// "roads" the result is "C:\d\a.gdb\net\roads". For a shapefile workspace "C:\d" it is
        /// "C:\d\roads.shp", or "C:\d\roads.dbf" for a table.
        /// </summary>
        public static string GetDatasetFilePath(IDataset ds)
        {
            if (ds == null) return null;

            UID sdcWS = new UIDClass();
            sdcWS.Value = DBUtilities.SDCWorkspaceFactoryCLSID;
            UID shapefileWS = new UIDClass();
            shapefileWS.Value = DBUtilities.ShapefileWorkspaceFactoryCLSID;
            UID personalWS = new UIDClass();
            personalWS.Value = DBUtilities.PersonalWorkspaceFactoryCLSID;
            UID fileWS = new UIDClass();
            fileWS.Value = DBUtilities.FileGDBWorkspaceFactoryCLSID;


            IFeatureLayer fLayer = ds as IFeatureLayer;
            if (fLayer != null)
            {
                IFeatureClass fc = fLayer.FeatureClass;
                if (fc != null) ds = fc as IDataset;
            }
            IWorkspace ws = null;
            try
            {
                ws = ds.Workspace;
            }
            catch { }
            if (ws == null) return "";

            string filePath = ws.PathName;

            IWorkspaceFactory wsFactory = ds.Workspace.WorkspaceFactory;
            // Guarantees exactly one separator before the dataset name is appended; the PathName
            // must not be empty here.
            if (filePath[filePath.Length - 1] != '\\') filePath += '\\';
            if (ds is IFeatureClass)
            {
                // The feature-dataset level is added only for workspace kinds that can hold
                // feature datasets: personal, file and SDC.
                if (wsFactory.GetClassID().Compare(personalWS) || wsFactory.GetClassID().Compare(fileWS) || wsFactory.GetClassID().Compare(sdcWS))
                {
                    IFeatureDataset fds = (ds as IFeatureClass).FeatureDataset;
                    if (fds != null) filePath += fds.Name + '\\';
                }
            }

            filePath += ds.Name;
            if (wsFactory.GetClassID().Compare(shapefileWS))
            {
                if (ds is IFeatureClass) filePath += ".shp";
                else filePath += ".dbf";
            }
            return filePath;
        }

        /// <summary>
        /// Uses a fresh GPUtilities instance per call; any failure, including an unknown path,
        /// returns null.
        /// </summary>
        public static IDataset OpenDataset(string datasetPath)
        {
            try
            {
                IGPUtilities u = new GPUtilitiesClass();
                return u.OpenDatasetFromLocation(datasetPath);
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Thin null-guard around Utilities.GetBDSReader.
        /// </summary>
        public static IBDSReader ReadBDSLayer(IFeatureClass bdsFC)
        {
            if (bdsFC != null)
            {
                return Utilities.GetBDSReader(bdsFC);
            }
            else return null;
        }

        /// <summary>
        /// Returns null for a null class; otherwise it reads the summarizations through the BDS
        /// reader.
        /// </summary>
        public static IBDSSummarizations GetBDSSummarizations(IFeatureClass bdsFC)
        {
            if (bdsFC != null)
            {
                IBDSReader bdsReader = ReadBDSLayer(bdsFC);
                return bdsReader.Summarizations;
            }
            return null;
        }

        #region Field processing

        /// <summary>
        /// Maps a field type plus its declared length to a CLR type. SmallInteger becomes Int32
        /// when length &gt; 2, otherwise Int16; Integer and OID become Int64 when length &gt; 4,
        /// otherwise Int32. So an Integer of length 8 maps to Int64. Geometry and raster give null,
        /// and every type not listed, such as Date or GUID, is represented as String.
        /// </summary>
        public static Type EsriFieldTypeToSystemType(esriFieldType fieldType, int length)
        {
            switch (fieldType)
            {
                case esriFieldType.esriFieldTypeBlob:
                    return typeof(Byte[]);
                case esriFieldType.esriFieldTypeGeometry:
                case esriFieldType.esriFieldTypeRaster:
                    return null;
                case esriFieldType.esriFieldTypeSingle:
                    return typeof(Single);
                case esriFieldType.esriFieldTypeDouble: return typeof(Double);
                case esriFieldType.esriFieldTypeSmallInteger:
                    if (length > 2) return typeof(Int32);
                    return typeof(Int16);
                case esriFieldType.esriFieldTypeInteger:
                case esriFieldType.esriFieldTypeOID:
                    if (length > 4) return typeof(Int64);
                    return typeof(Int32);
                default:
                    return typeof(String);
            }

        }

        /// <summary>
        /// Length-free variant with a narrower mapping. SmallInteger widens to Int32, and any type
        /// besides Blob, Single, Double, SmallInteger, Integer and String throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static Type EsriFieldTypeToSystemType(esriFieldType fieldType)
        {
            switch (fieldType)
            {
                case esriFieldType.esriFieldTypeBlob:
                    return typeof(Byte[]);
                case esriFieldType.esriFieldTypeSingle:
                    return typeof(Single);
                case esriFieldType.esriFieldTypeDouble: return typeof(Double);
                case esriFieldType.esriFieldTypeSmallInteger:
                    return typeof(Int32);
                case esriFieldType.esriFieldTypeInteger:
                    return typeof(Int32);
                case esriFieldType.esriFieldTypeString:
                    return typeof(String);
                default:
                    throw new ArgumentOutOfRangeException("fieldType");
            }
        }

        /// <summary>
        /// Inverse mapping for five CLR types only; Int16, Int64, DateTime and others throw. Round
        /// trips are therefore not symmetric: SmallInteger → Int32 → Integer.
        /// </summary>
        public static esriFieldType SystemTypeToEsriFieldType(Type type)
        {
            if (type == typeof(Double))
            {
                return esriFieldType.esriFieldTypeDouble;
            }
            else if (type == typeof(String))
            {
                return esriFieldType.esriFieldTypeString;
            }
            else if (type == typeof(Int32))
            {
                return esriFieldType.esriFieldTypeInteger;
            }
            else if (type == typeof(Byte[]))
            {
                return esriFieldType.esriFieldTypeBlob;
            }
            else if (type == typeof(Single))
            {
                return esriFieldType.esriFieldTypeSingle;
            }
            else
            {
                throw new ArgumentOutOfRangeException("type");            
            
            }
        }


        #endregion Field processing

        /// <summary>
        /// Collects field names in their original order, keeping a field when its type appears in
        /// fieldsFilter. A null filter keeps all fields, an empty filter array keeps none, and null
        /// fields give an empty array.
        /// </summary>
        public static string[] GetFieldNames(IFields fields, esriFieldType[] fieldsFilter)
        {
            ArrayList list = new ArrayList(10);
            if (fields != null)
            {
                for (int i = 0; i < fields.FieldCount; i++)
                {
                    IField f = fields.get_Field(i);
                    if (fieldsFilter != null)
                    {
                        foreach (esriFieldType fldType in fieldsFilter)
                        {
                            // The break stops the inner loop, so a type listed twice in the filter
                            // still adds the name only once.
                            if (fldType == f.Type)
                            {
                                list.Add(f.Name);
                                break;
                            }
                        }
                    }
                    else
                    {
                        list.Add(f.Name);
                    }
                }
            }
            string[] res = new string[list.Count];
            list.CopyTo(res);
            return res;
        }

        /// <summary>
        /// Opens the first layer stored in a layer file and reconnects its data source. A null or
        /// empty path returns null. Open or connect errors are swallowed, so the result may be null
        /// or a layer whose data could not be connected.
        /// </summary>
        public static ILayer OpenLayerFile(string path, bool makeSelectable = true)
        {
            if (path == null || path == "") return null;
            ILayerFile layerFile = new LayerFileClass();
            ILayer layer = null;
            try
            {
                layerFile.Open(path);
                layer = layerFile.Layer;

                IDataLayer dataLayer = layer as IDataLayer;
                if (dataLayer != null)
                {
                    // Connecting with a null name asks the data layer to reconnect using the data
                    // source stored in the file.
                    dataLayer.Connect(null);
                }
            }
            catch { }

            // The layer file object is closed and released right after use; the returned layer is
            // used afterwards without it.
            layerFile.Close();
            if (Marshal.IsComObject(layerFile)) Marshal.ReleaseComObject(layerFile);

            if (makeSelectable)
            {
                MakeSelectable(layer);
            }

            return layer;
        }

        /// <summary>
        /// Sets Selectable on a feature layer, or recursively on every member of a composite layer,
        /// so nested group layers are covered. Any other layer type, or null, is left untouched.
        /// </summary>
        public static void MakeSelectable(ILayer layer)
        {
            IFeatureLayer fLayer = layer as IFeatureLayer;
            if (fLayer != null)
            {
                fLayer.Selectable = true;
                return;
            }
            ICompositeLayer cLayer = layer as ICompositeLayer;
            if (cLayer != null)
            {
                for (int i = 0; i < cLayer.Count; i++)
                {
                    ILayer l = cLayer.get_Layer(i);
                    MakeSelectable(l);
                }
            }
    	}

        /// <summary>
        /// Validates fields against a scratch workspace of the requested type created at
        /// tmpSubfolder + "\1". For a shapefile type that is a folder; for geodatabase types "1" is
        /// the geodatabase name inside tmpSubfolder. CreateWorkspace reuses an existing workspace
        /// there.
        /// </summary>
        public static IEnumFieldError ValidateFields(string tmpSubfolder, WorkspaceType targetWStype, IFields inFields, out IFields outFields)
        {
            string dirPath = tmpSubfolder + @"\1";
            IWorkspace targetWS = CreateWorkspace(dirPath, targetWStype);
            return ValidateFields(targetWS, inFields, out outFields);
        }

        /// <summary>
        /// The field checker renames or adjusts inFields to suit targetWS, returns the result
        /// through outFields and reports problems through the returned enumerator. The checker is
        /// fully released before returning.
        /// </summary>
        public static IEnumFieldError ValidateFields(IWorkspace targetWS, IFields inFields, out IFields outFields)
        {
            IFieldChecker fc = new FieldCheckerClass();
            fc.ValidateWorkspace = targetWS;
            IEnumFieldError efe;
            fc.Validate(inFields, out efe, out outFields);
            if (System.Runtime.InteropServices.Marshal.IsComObject(fc)) System.Runtime.InteropServices.Marshal.FinalReleaseComObject(fc);
            return efe;
        }

        /// <summary>
        /// Personal geodatabase rules are checked against the default scratch workspace. Other
        /// types create or reuse a workspace under the system temp folder.
        /// </summary>
        public static IEnumFieldError ValidateFields(WorkspaceType targetWStype, IFields inFields, out IFields outFields)
        {
            if (targetWStype == WorkspaceType.PersonalGeodatabase)
            {
                IScratchWorkspaceFactory wsFact = new ScratchWorkspaceFactoryClass();
                IWorkspace ws = wsFact.DefaultScratchWorkspace;
                return ValidateFields(ws, inFields, out outFields);
            }
            string tempFolder = Path.GetTempPath();
            return ValidateFields(tempFolder, targetWStype, inFields, out outFields);
        }

        /// <summary>
        /// Truncates a string value that is longer than the field's declared length. For a field of
        /// length 10, "Springfield Heights" becomes "Springfiel". Negative indexes, non-string
        /// fields and null or DBNull values are left alone. The value is only set on the feature;
        /// storing it is up to the caller.
        /// </summary>
        public static void CutStringValueIfNeeded(IFeature feature, int idxField)
        {
            if (idxField < 0) return;
            IField field = feature.Fields.get_Field(idxField);
            if (field.Type != esriFieldType.esriFieldTypeString) return;
            
            object val = feature.get_Value(idxField);
            if (val == null || Convert.IsDBNull(val)) return;
            
            string strVal = (string)val;
            if (strVal.Length > field.Length)
            {
                strVal = strVal.Substring(0, field.Length);
                feature.set_Value(idxField, strVal);
            }
        }

        /// <summary>
        /// Creates a simple feature class with validated fields and a validated name. Null or empty
        /// arguments return null with outFields null. For personal, file and SDE workspaces an OID
        /// field is appended to inFields first, which modifies the caller's fields collection.
        /// Validation errors are only logged, not thrown.
        /// </summary>
        public static IFeatureClass CreateFeatureClass(IFeatureWorkspace workspace, string featureclassName, IFields inFields, out IFields outFields)
        {
            outFields = null;
            if (featureclassName == null || featureclassName == String.Empty || inFields == null || workspace == null) return null;
           

            UID fcClassUID = new UIDClass();
            fcClassUID.Value = "esriGeoDatabase.Feature";

            if (OIDFieldRequired(workspace as IWorkspace))
            {
                // Try to add OID field
                try
                {
                    IFieldsEdit fieldsEdit = inFields as IFieldsEdit;

                    IFieldEdit fIdEdit = new FieldClass() as IFieldEdit;

                    // Failures while adding the OID field, for example when one is already
                    // present, are swallowed and creation continues.
                    fIdEdit.Name_2 = "OID";
                    fIdEdit.Type_2 = esriFieldType.esriFieldTypeOID;
                    fIdEdit.AliasName_2 = "Object ID";
                    fIdEdit.IsNullable_2 = false;

                    fieldsEdit.AddField(fIdEdit);
                }
                catch { }



            }
            IEnumFieldError validateErrors = DBUtilities.ValidateFields(workspace as IWorkspace, inFields, out outFields);

            IFieldError fieldError;
            if (validateErrors != null)
            {
                validateErrors.Reset();
                do
                {
                    fieldError = validateErrors.Next();
                    if (fieldError != null)
                        Logger.Trace(String.Format(
                            "ERR: ValidateFields() returned error `{0}` for field #{1} `{2}`", 
                            fieldError.FieldError.ToString(), 
                            fieldError.FieldIndex,
                            inFields.get_Field(fieldError.FieldIndex).Name ));
                }
                while (fieldError != null);
            }

            IFieldChecker pFieldChecker = new FieldCheckerClass();
            pFieldChecker.ValidateWorkspace = workspace as IWorkspace;
            string validatedName;
            // The table name is validated separately because field validation leaves the name
            // untouched; the validated name is what gets created.
            pFieldChecker.ValidateTableName(featureclassName, out validatedName);
            if (Marshal.IsComObject(pFieldChecker)) Marshal.FinalReleaseComObject(pFieldChecker);

            string SHAPE_FIELD_NAME = "";
            // The first geometry field in the validated fields becomes the shape field; with none,
            // an empty shape field name is passed.
            for (int i = 0; i < outFields.FieldCount; i++)
            {
                if (outFields.get_Field(i).Type == esriFieldType.esriFieldTypeGeometry)
                {
                    SHAPE_FIELD_NAME = outFields.get_Field(i).Name;
                    break;
                }
            }

            // "esriGeoDatabase.Feature" is the feature class CLSID passed here, with no extension
            // class and an empty configuration keyword.
            return workspace.CreateFeatureClass(validatedName, outFields, fcClassUID, null, esriFeatureType.esriFTSimple, SHAPE_FIELD_NAME, "");
        }

        // Need OID field for Personal, File and SDE GDBs
        public static bool OIDFieldRequired(IWorkspace ws)
        {
            // Returns true only for personal, file and SDE geodatabase factories, compared by
            // class ID.
            IWorkspaceFactory wsFactory = ws.WorkspaceFactory;

            UID personalWS = new UIDClass();
            personalWS.Value = DBUtilities.PersonalWorkspaceFactoryCLSID;
            UID fileWS = new UIDClass();
            fileWS.Value = DBUtilities.FileGDBWorkspaceFactoryCLSID;

            UID sdeWS = new UIDClass();
            sdeWS.Value = DBUtilities.SDEWorkspaceFactoryCLSID;

            return wsFactory.GetClassID().Compare(personalWS)
                || wsFactory.GetClassID().Compare(fileWS)
                || wsFactory.GetClassID().Compare(sdeWS);
        }

        // Противно, IFeatureWorkspaceManage не предоставляет возможности проверить существует ли таблица,
        // поэтому придется исправить
        public static ITable CreateTable(IWorkspace ws, string tableName, List<IField> fieldInfos, bool overwriteExisting)
        {
            // Existence is detected by trying OpenTable; a throw is taken to mean the table is
            // missing. With overwriteExisting the existing table is deleted by name first;
            // otherwise an exception is thrown. Workspaces that are not feature workspaces return
            // null.
            if (ws is IFeatureWorkspace)
            {
                IFeatureWorkspace fWs = ws as IFeatureWorkspace;
                IFeatureWorkspaceManage fWsm = fWs as IFeatureWorkspaceManage;
                ITable existingTable = null;
                try
                {
                    existingTable = fWs.OpenTable(tableName);
                }
                catch { }
                if (existingTable != null)
                {
                    if (overwriteExisting)
                    {
                        IDataset ds = existingTable as IDataset;
                        IName name = ds.FullName;
                        IDatasetName dsn = (IDatasetName)name;
                        fWsm.DeleteByName(dsn);
                    }
                    else
                    {
                        throw new Exception("Table " + tableName + " is already exist");
                    }

                }

                IFields fields = new FieldsClass();
                IFieldsEdit pFieldsEdit = fields as IFieldsEdit;
                // Fields are added in list order; the list must not be null.
                foreach (IField field in fieldInfos)
                {
                    pFieldsEdit.AddField(field);
                }
                UID tableCLSID = new UIDClass();
                // "esriGeoDatabase.Object" is the CLSID for a plain table, with no extension class
                // and an empty configuration keyword.
                tableCLSID.Value = "esriGeoDatabase.Object";
                return fWs.CreateTable(tableName, pFieldsEdit, tableCLSID, null, "");
            }
            else return null;
        }

        /// <summary>
        /// Throws BAException rather than returning null, so callers can rely on a non-null feature
        /// class.
        /// </summary>
        public static IFeatureClass OpenBDSFeatureClass(string path)
        {
            IFeatureClass bdsPoint = OpenBDSDataset(path, false) as IFeatureClass;
            if (bdsPoint == null) throw new BAException("Can't open BDS FeatureClass " + path);
            return bdsPoint;
        }

        /// <summary>
        /// Same as the overload that takes a window handle, except that the handle comes from the
        /// application via Utilities.GetApplicationHWHD.
        /// </summary>
        public static IDataset OpenBDSDataset(string sBDSDataPath, bool bOpenTable)
        {
            try
            {
                IBAWorkspaceFactoryProvider provider = new BAWorkspaceFactoryProviderClass();
                IWorkspaceFactory wsFactory = provider.GetWorkspaceFactory(esriBAWorkspaceFactoryTypes.esriBABDSWorkspaceFactory);

                int hWnd = Utilities.GetApplicationHWHD();
                IFeatureWorkspace workspace = (IFeatureWorkspace)wsFactory.OpenFromFile(System.IO.Path.GetDirectoryName(sBDSDataPath), hWnd);

                if (!bOpenTable)
                    return workspace.OpenFeatureClass(System.IO.Path.GetFileName(sBDSDataPath)) as IDataset;
                else
                    return workspace.OpenTable(System.IO.Path.GetFileName(sBDSDataPath)) as IDataset;
            }
            catch (Exception ex)
            {
                throw new BAException("Failed to open BDS dataset", ex);
            }
        }

        public static bool SaveLayerFile(IFeatureLayer FL, string filePath)
        {
            return SaveLayerFile(FL, filePath, false);
        }

        /// <summary>
        /// Writes the layer to a .lyr file, replacing any existing file, and returns false after
        /// logging when anything throws. A null or empty path is treated as nothing to do and
        /// returns true. Unless noSpatialIndex is set, a missing spatial index on the feature class
        /// is built first.
        /// </summary>
        public static bool SaveLayerFile(IFeatureLayer FL, string filePath, bool noSpatialIndex)
        {
            ILayerFile lf = null;
            try
            {
                if (filePath == null || filePath == String.Empty)
                {
                    return true;
                }
                IFeatureClass fc;
                if (!noSpatialIndex)
                {
                    fc = FL.FeatureClass;
                    if (fc != null && !fc.HasSpatialIndex())
                    {
                        GPFunctionUtilities.CreateSpatialIndex(fc);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(fc);
                }

                if (System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                }

                IDataLayer dl = FL as IDataLayer;
                // The cast gives null for a layer that is not a dataset, and GetWorkspaceType then
                // throws.
                bool isNotFeatureService = (GetWorkspaceType(FL as IDataset) != WorkspaceTypeEx.FeatureService);
                if (isNotFeatureService)
                {
                    // Setting RelativeBase to the target folder, with a trailing backslash, makes
                    // the saved file store data paths relative to its own location. Feature
                    // service layers are skipped.
                    dl.RelativeBase = Path.GetDirectoryName(filePath) + @"\";
                }

                lf = new LayerFileClass();
                lf.New(filePath);
                lf.ReplaceContents(FL);
                lf.SaveAs(filePath);
                lf.Close();
                System.Runtime.InteropServices.Marshal.ReleaseComObject(lf);
                
                if (isNotFeatureService)
                {
                    // RelativeBase is restored to empty after saving so the in-memory layer keeps
                    // absolute paths; this runs only on the success path.
                    dl.RelativeBase = "";
                }
            }
            catch (Exception ex)
            {
                Logger.Trace(ex.ToString());
                return false;
            }
            finally
            {
                if (lf != null)
                {
                    try
                    {
                        lf.Close();
                    }
                    catch { }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(lf);
                }
            }
            return true;
        }

        /// <summary>
        /// Opens a table from a data element's catalog path; an empty path or any open failure
        /// returns null.
        /// </summary>
        public static ITable GetTable(IDETable deTable)
        {
            IDataElement dElement = deTable as IDataElement;
            if (dElement != null && dElement.CatalogPath != "")
            {
                try
                {
                    ITable tbl = GPFunctionUtilities.m_gpUtilities.OpenTableFromString(dElement.CatalogPath);
                    return tbl;
                }
                catch (Exception)
                {

                }
            }
            return null;
        }

        /// <summary>
        /// Numeric means one of four types: SmallInteger, Integer, Single or Double. OID, Date and
        /// others are not numeric here.
        /// </summary>
        public static bool IsFieldNumeric(IField field)
        {
            return IsFieldTypeNumeric(field.Type);
        }

        public static bool IsFieldTypeNumeric(esriFieldType fieldType)
        {
            if (fieldType==esriFieldType.esriFieldTypeSmallInteger
                || fieldType == esriFieldType.esriFieldTypeInteger
                || fieldType == esriFieldType.esriFieldTypeSingle
                || fieldType == esriFieldType.esriFieldTypeDouble) return true;
            else return false;
        }

        /// <summary>
        /// Counts the features a layer would display for the filter. The filter is cloned so that
        /// narrowing SubFields to the OID field, or to the shape field when there is no OID, does
        /// not change the caller's filter. A recycling cursor is used, and any exception yields 0.
        /// </summary>
        public static int FeatureCount(IGeoFeatureLayer gfLayer, IQueryFilter queryFilter)
        {
            // clone qf, because we changed subfiled parameter
            IClone pClone = queryFilter as IClone;
            queryFilter = pClone.Clone() as IQueryFilter;
            try
            {
                queryFilter.SubFields = (gfLayer.DisplayFeatureClass.HasOID) ? gfLayer.DisplayFeatureClass.OIDFieldName : gfLayer.DisplayFeatureClass.ShapeFieldName;

                IFeatureCursor fCursor = gfLayer.SearchDisplayFeatures(queryFilter, true);
                IFeature feature = fCursor.NextFeature();
                int res = 0;
                while (feature != null)
                {
                    res++;
                    feature = fCursor.NextFeature();
                }
                return res;
                        
            }
            catch { }
            return 0;
        }

        /// <summary>
        /// Consumes the cursor while counting, so it cannot be reused afterwards. If reading throws
        /// partway, the count reached so far is returned.
        /// </summary>
        public static int FeatureCount(IFeatureCursor fCursor)
        {
            int res = 0;

            try
            {
                IFeature feature = fCursor.NextFeature();
                while (feature != null)
                {
                    feature = fCursor.NextFeature();
                    res++;
                }
            }
            catch { }
            return res;
        }

        /// <summary>
        /// Deletes the dataset and, when that leaves a personal or file geodatabase with no dataset
        /// names, deletes the geodatabase itself too. A null dataset returns true. Failures are
        /// logged and return false.
        /// </summary>
        public static bool DeleteDataset(IDataset pDataSet)
        {
            if (pDataSet != null)
            {
                try
                {
                    // The workspace is captured before Delete because the dataset object is not
                    // used after deletion.
                    IWorkspace ws = pDataSet.Workspace;
                    pDataSet.Delete(); // this not removes DS from datasets name enumerator
                    if (ws != null)
                    {
                        IWorkspaceFactory factory = ws.WorkspaceFactory;
                        if (factory != null)
                        {
                            if (ws.get_DatasetNames(esriDatasetType.esriDTAny).Next() == null) // workspace is empty
                            {
                                UID personalWS = new UIDClass();
                                personalWS.Value = DBUtilities.PersonalWorkspaceFactoryCLSID;
                                UID fileWS = new UIDClass();
                                fileWS.Value = DBUtilities.FileGDBWorkspaceFactoryCLSID;
                                if (factory.GetClassID().Compare(personalWS) || factory.GetClassID().Compare(fileWS))
                                {
                                    pDataSet = ws as IDataset;
                                    pDataSet.Delete(); // it not includes all names in datanames enumerator, try again
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Trace(ex.ToString());
                    return false;
                }
            }
            return true;

        }

		// checks if 2 feaureLayers represent the same database dataset
        public static bool IsSameLayer(ILayer layer1, ILayer layer2)
        {
            IFeatureLayer fLayer1 = layer1 as IFeatureLayer;
            IFeatureLayer fLayer2 = layer2 as IFeatureLayer;

            // If GUID in tag is present - simply compare GUIDs
            object tagValue1 = layer1.GetValue("BAAttachedLayerId");
            object tagValue2 = layer2.GetValue("BAAttachedLayerId");
            byte[] tagBytes1 = tagValue1 as byte[];
            byte[] tagBytes2 = tagValue2 as byte[];
            // Guid(byte[]) needs exactly 16 bytes; tags of another length throw, and the catch
            // makes the method fall through to the data comparison.
            if (tagBytes1 != null && tagBytes2 != null && tagBytes1.Length == tagBytes2.Length)
            {
                try
                {
                    Guid g1 = new Guid(tagBytes1);
                    Guid g2 = new Guid(tagBytes2);
                    return g1.Equals(g2);
                }
                catch { }
            }

            if (fLayer1 != null || fLayer2 != null)
            {
                // A feature layer is never the same as a non-feature layer.
                if (fLayer1 != null && fLayer2 == null || fLayer1 == null && fLayer2 != null) return false;

                IDataset ds1 = (fLayer1.FeatureClass != null) ? fLayer1.FeatureClass as IDataset : null;
                IDataset ds2 = (fLayer2.FeatureClass != null) ? fLayer2.FeatureClass as IDataset : null;

                IWorkspace ws1 = null;
                IWorkspace ws2 = null;

                try
                {
                    if (ds1 != null && ds2 == null || ds1 == null && ds2 != null) return false;
                    if (ds1 == null && ds2 == null)
                    {
                        // Two feature layers without feature classes are matched by layer name
                        // alone.
                        if (layer1.Name != layer2.Name) return false;
                        else return true;
                    }

                    // The dataset name comparison is case-sensitive, unlike the path comparison
                    // below.
                    if (ds1.Name != ds2.Name) return false;

                    ws1 = ds1.Workspace;
                    ws2 = ds2.Workspace;

                    if (!ws1.WorkspaceFactory.GetClassID().Compare(ws2.WorkspaceFactory.GetClassID())) return false;

                    // Paths are made absolute, trailing backslashes are trimmed and the comparison
                    // ignores case. So "C:\d\a.gdb\" and "c:\D\a.gdb" count as the same workspace.
                    string ws1path = System.IO.Path.GetFullPath(ws1.PathName);
                    string ws2path = System.IO.Path.GetFullPath(ws2.PathName);
                    char[] trimChar = { '\\' };
                    ws1path = ws1path.TrimEnd(trimChar);
                    ws2path = ws2path.TrimEnd(trimChar);

                    if (String.Compare(ws1path, ws2path, true) != 0)
                        return false;

                    if (fLayer1 is IFeatureLayerDefinition && fLayer2 is IFeatureLayerDefinition)
                    {
                        try
                        {
                            string l1Query = (fLayer1 as IFeatureLayerDefinition).DefinitionExpression;
                            string l2Query = (fLayer2 as IFeatureLayerDefinition).DefinitionExpression;
                            // A null definition expression counts as an empty one, so "no query"
                            // matches "empty query".
                            if (l1Query == null) l1Query = "";
                            if (l2Query == null) l2Query = "";
                            if (l2Query != l1Query) return false;
                        }
                        catch { }
                    }

                    return true;
                }
                finally
                {
                    // The datasets and workspaces fetched above are released in the finally block,
                    // which runs on every return path within the try.
                    if (ds1 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(ds1);
                    if (ds2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(ds2);
                    if (ws1 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(ws1);
                    if (ws2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(ws2);
                }
            }
            else
            {
                // Non-feature layers match only when both are non-null and their names are equal.
                if (layer1 != null && layer2 != null)
                {
                    // Just compare layer names
                    if (layer1.Name == layer2.Name) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Same idea as the workspace part of IsSameLayer, but dataset names come from
        /// GetDatasetName and both names and paths are compared case-insensitively. Either argument
        /// null gives false.
        /// </summary>
        public static bool IsSameDataset(IDataset ds1, IDataset ds2)
        {
            if (ds1 != null && ds2 != null)
            {
                // compare only names without extensions, otherwise sdc ergo sdc.sde are the same
                string ds1name = GetDatasetName(ds1);
                string ds2name = GetDatasetName(ds2);

                if (ds1name.ToLower() != ds2name.ToLower()) return false;
                IWorkspace ws1 = ds1.Workspace;
                IWorkspace ws2 = ds2.Workspace;

                if (!ws1.WorkspaceFactory.GetClassID().Compare(ws2.WorkspaceFactory.GetClassID())) return false;

                // it would be better to compare workspaces but do not know how
                string ws1path = System.IO.Path.GetFullPath(ws1.PathName);
                string ws2path = System.IO.Path.GetFullPath(ws2.PathName);
                char[] trimChar = { '\\' };
                ws1path = ws1path.TrimEnd(trimChar);
                ws2path = ws2path.TrimEnd(trimChar);

                if (ws1path.ToLower() != ws2path.ToLower()) return false;
            }
            else return false;

            return true;        
        }

        /// <summary>
        /// For SDC workspaces ".sdc" is appended unless the name already contains it, so "pts" and
        /// "pts.sdc" normalize to the same value. Other workspace kinds return the name unchanged.
        /// The check is case-sensitive.
        /// </summary>
        public static string GetDatasetName(IDataset ds)
        {
            string name = ds.Name;
            UID sdcWS = new UIDClass();
            sdcWS.Value = DBUtilities.SDCWorkspaceFactoryCLSID;
            UID wsUID = ds.Workspace.WorkspaceFactory.GetClassID();
            if (!wsUID.Compare(sdcWS)) return name;
            if (name.IndexOf(".sdc") == -1)
                name += ".sdc";
            return name;
        }

        /// <summary>
        /// Only Blob, Geometry, OID and Raster count as system fields; every other type, including
        /// GlobalID and GUID, is treated as a regular attribute field.
        /// </summary>
        public static bool IsFieldNonSystem(IField field)
        {
            switch (field.Type)
            {
                case esriFieldType.esriFieldTypeBlob:
                case esriFieldType.esriFieldTypeGeometry:
                case esriFieldType.esriFieldTypeOID:
                case esriFieldType.esriFieldTypeRaster:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Deletes every dataset in the workspace and then the workspace itself, then refreshes its
        /// folder in the desktop UI. The path is read first because the workspace cannot be asked
        /// for it after deletion. Any exception is swallowed, so a partial deletion goes
        /// unreported.
        /// </summary>
        public static void DeleteWorkspace(IWorkspace workspace)
        {
            string workspacePath = workspace.PathName;
            IDataset dataset = null;
            // delete all datasets
            try
            {
                IEnumDataset datasets = workspace.get_Datasets(esriDatasetType.esriDTAny);
                // if workspace is null then all related layers have been deleted so we can break this;
                if (datasets != null)
                {
                    while (workspace != null && (dataset = datasets.Next()) != null)
                        dataset.Delete();
                }
                ((IDataset)workspace).Delete(); // delete workspace
                if (Utilities.DesktopUtilities != null)
                    Utilities.DesktopUtilities.RefreshFolder(workspacePath);
            }
            catch { }
        }

        /// <summary>
        /// Appends a geometry field named "shape" with alias "geometry" to pFlds. It is set up with
        /// one spatial grid of size 10, an average of 2 points per shape, no M or Z values, and the
        /// given spatial reference. It returns false if anything throws.
        /// </summary>
        public static bool AddGeometryField(IFields pFlds, ISpatialReference pSR, esriGeometryType geomType)
        {
            try
            {
                IFieldsEdit pFldsEdit = pFlds as IFieldsEdit; // for addfield

                // create a geometry def
                IGeometryDefEdit pGeomDef = new GeometryDefClass() as IGeometryDefEdit;
                pGeomDef.GeometryType_2 = geomType;
                pGeomDef.GridCount_2 = 1;
                pGeomDef.set_GridSize(0, 10);
                pGeomDef.AvgNumPoints_2 = 2;
                pGeomDef.HasM_2 = false;
                pGeomDef.HasZ_2 = false;
                pGeomDef.SpatialReference_2 = pSR;

                //create afield with a geometry def
                IFieldEdit pFldEdit = new FieldClass() as IFieldEdit;
                pFldEdit.Name_2 = "shape";
                pFldEdit.AliasName_2 = "geometry";
                pFldEdit.Type_2 = esriFieldType.esriFieldTypeGeometry;
                pFldEdit.GeometryDef_2 = pGeomDef;

                //add the field
                pFldsEdit.AddField(pFldEdit);
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Scans every feature and stops at the first repeated value, returning false. An invalid
        /// class or index returns false, and an empty class counts as unique. Values are compared
        /// as Hashtable keys, so boxed values of equal type and value match.
        /// </summary>
        public static bool IsFieldUnique(IFeatureClass fc, int fieldIdx)
        {
            if (fc == null) return false;
            IFields fields = fc.Fields;
            if (fields == null || fieldIdx < 0 || fieldIdx >= fields.FieldCount) return false;
            IQueryFilter qf = new QueryFilterClass();
            qf.SubFields = fields.get_Field(fieldIdx).Name;
            IFeatureCursor cursor = fc.Search(qf, true);

            Hashtable ht = new Hashtable();
            IFeature feature = null;
            while ((feature = cursor.NextFeature()) != null)
            {
                if (ht.ContainsKey(feature.get_Value(fieldIdx))) return false;
                else ht.Add(feature.get_Value(fieldIdx), true);
            }
            return true;
        }

        /// <summary>
        /// Table variant that shows a progress bar for tables over 5000 rows. The progressor range
        /// is rowCount / 100 and it steps once per 100 rows read. For 12,345 rows that gives 123
        /// steps. The finally block hides the progressor and releases the cursor, including on an
        /// early false.
        /// </summary>
        public static bool IsFieldUnique2(ITable table, int fIdx)
        {
            ICursor cursor = null;
            ITrackCancel trackCancel = null;
            try
            {
                int rowCount = table.RowCount(null);
                if (rowCount > 5000)
                {
                    if (Utilities.DesktopUtilities != null)
                    {
                        trackCancel = Utilities.DesktopUtilities.CreateStepProgressor(
                            Utilities.GetApplicationObject(),
                            RMW.GetStr("IDS_PROCESSING", typeof(DBUtilities)),
                            0, 
                            rowCount / 100);
                        trackCancel.Progressor.Message = RMW.GetStr("IDS_SEARCHINGFORDUPLICATES", typeof(DBUtilities));
                    }
                    ProgressorUtilities.ShowProgressor(trackCancel);
                }
                Hashtable ht = new Hashtable();
                IQueryFilter qf = new QueryFilterClass();
                qf.SubFields = table.Fields.get_Field(fIdx).Name;
                cursor = table.Search(qf, true);

                IRow row = cursor.NextRow();
                int count = 0;
                while (row != null)
                {
                    object val = row.get_Value(fIdx);
                    // Repeated values are detected through Hashtable key equality on the boxed
                    // field values.
                    if (ht.ContainsKey(val)) return false;
                    ht[val] = val;
                    row = cursor.NextRow();
                    if (trackCancel != null)
                    {
                        if (++count % 100 == 0)
                        {
                            ProgressorUtilities.DoStep(trackCancel);
                        }
                    }
                }
            }
            finally
            {
                if (trackCancel != null)
                    ProgressorUtilities.HideProgressor(trackCancel);

                if (cursor != null)
                {
                    Marshal.ReleaseComObject(cursor);
                }
            }
            return true;
        }

        /// <summary>
        /// A table is empty when a search with an empty filter yields no first row. The cursor is
        /// fully released even when Search or NextRow throws.
        /// </summary>
        public static bool IsEmpty(ITable table)
        {
            ICursor cursor = null;
            try
            {
                cursor = table.Search(new QueryFilterClass(), true);
                return (cursor.NextRow() == null);
            }
            finally
            {
                if (cursor != null)
                {
                    Marshal.FinalReleaseComObject(cursor);
                }
            }
        }

        /// <summary>
        /// Relies on the feature class also being an ITable, which the cast assumes.
        /// </summary>
        public static bool IsEmpty(IFeatureClass fc)
        {
            return IsEmpty(fc as ITable);
        }

        /// <summary>
        /// Returns UI display names for field types. Integer shows as "Long", Single as "Float" and
        /// SmallInteger as "Short"; any type not listed gives the empty string.
        /// </summary>
        public static string GetFieldTypeDisplayName(esriFieldType fieldType)
        {
            switch (fieldType)
            {
                case esriFieldType.esriFieldTypeBlob:
                    return "Blob";
                case esriFieldType.esriFieldTypeDate:
                    return "Date";
                case esriFieldType.esriFieldTypeDouble:
                    return "Double";
                case esriFieldType.esriFieldTypeGeometry:
                    return "Geometry";
                case esriFieldType.esriFieldTypeGlobalID:
                    return "Global ID";
                case esriFieldType.esriFieldTypeGUID:
                    return "Guid";
                case esriFieldType.esriFieldTypeInteger:
                    return "Long";
                case esriFieldType.esriFieldTypeOID:
                    return "Object ID";
                case esriFieldType.esriFieldTypeRaster:
                    return "Raster";
                case esriFieldType.esriFieldTypeSingle:
                    return "Float";
                case esriFieldType.esriFieldTypeSmallInteger:
                    return "Short";
                case esriFieldType.esriFieldTypeString:
                    return "Text";
                case esriFieldType.esriFieldTypeXML:
                    return "XML Document";
            }
            return "";
        }
    }
}
