/*
 * Builds and checks DemoCalc index files for BDS hierarchies and custom BDS feature classes.
 * IndexExists looks for a .pdi file beside the feature class, or asks the hierarchy for an
 * existing index. CanBuildIndex and CheckHierarchy vet inputs before a build. BuildIndex opens the
 * blocks layer and each indexed geography level, gives them with the indexed block fields to a
 * native index builder that writes into the folder from GetDemoCalcIndexesFolder, and runs it.
 * BuildIndexForCustomBDS may first copy the BDS to a temporary file with missing geography-level
 * fields added, lets an initializer configure the builder, builds, then deletes the temporary BDS
 * files recorded in a static list.
 */
namespace dalraRa.Common

{

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;

    using BDSLib;

    using ESRI.ArcGIS.Geodatabase;
    using System.Runtime.InteropServices;
    using BACommonInterfacesLib;


    public class DemoCalcIndexManager
    {
        private const string DEMO_CALC_INDEXES_COMMON_FOLDER_IN_PROGRAMDATA = "ESRI";
        private const string DEMO_CALC_INDEXES_FOLDER_IN_PROGRAMDATA = "Business Analyst";
        private const string DEMO_CALC_INDEXES_FOLDER_IN_APPDATA = "DemoCalc Indexes";

        /// <summary>
        /// Paths of temporary .BDS copies made by AddFieldsToBDS; being static, the list is shared
        /// by all callers, and CleanTemporaryBDSFiles reads it to delete those files after a custom
        /// build.
        /// </summary>
        static List<string> m_createdBDSFiles = new List<string>();

        /// <summary>
        /// Check if demoCalcIndex file exists for given hierarchy
        /// </summary>
        public static bool IndexExists(IBDSHierarchy hierarchy)
        {
            var indexingInfo = hierarchy as IBDSIndexingParameters;
            // A hierarchy that isn't an IBDSIndexingParameters, null included, counts as having no
            // index; otherwise FindExistingIndex returning an empty string means no index was
            // found.
            if ((indexingInfo != null) && (indexingInfo.FindExistingIndex() != ""))
                return true;

            return false;
        }

        /// <summary>
        /// True only for a non-null polygon BDS feature class whose reader, or the reader of its
        /// main layer, has a hierarchy. When the reader has no hierarchy, the check recurses on the
        /// main layer that BDSInfo returns, and that call ends with false when the layer is null,
        /// not a polygon or not a BDS.
        /// </summary>
        public static bool CanBuildIndex(IFeatureClass fc)
        {
            bool canBuild = false;

            if (
                    (fc != null)
                 && (fc.ShapeType == ESRI.ArcGIS.Geometry.esriGeometryType.esriGeometryPolygon)
                 && (Utilities.IsFeatureClassBDS(fc))
               )
            {
                IBDSReader rdr = Utilities.GetBDSReader(fc);

                // Get hierarchy for primary BDS layer
                if ((rdr as IBDSReader3).Hierarchy != null)
                    canBuild = true;
                else
                {
                    // Get hierarchy for underlying BDS layer of source FC
                    IBDSInfo info = new BDSInfoClass();
                    IFeatureClass primaryFC = info.GetMainLayer(fc);
                    canBuild = CanBuildIndex(primaryFC);
                }
            }
            return canBuild;
        }

        /// <summary>
        /// Check if demoCalcIndex file exists for given feature slass
        /// </summary>
        public static bool IndexExists(IFeatureClass fc)
        {
            IDataset ds = fc as IDataset;
            if (ds == null)
                return false;

            // A .pdi file named after the table in the workspace folder is checked first: table
            // Blocks in folder data gives data/Blocks.pdi.
            string tableName = ds.Name;
            string folderName = ds.Workspace.PathName;

            string expectedPathName = System.IO.Path.Combine(folderName, tableName);
            expectedPathName = System.IO.Path.ChangeExtension(expectedPathName, ".pdi");
            if (System.IO.File.Exists(expectedPathName))
                return true;

            // Check if there is an index file in DemoCalc Indexes folder
            IBDSReader2 bdsReader = Utilities.GetBDSReader(fc) as IBDSReader2;

            if (bdsReader != null)
            {
                IBDSHierarchy hierarchy = null;

                // Reading the hierarchy may throw; the error is swallowed and hierarchy stays
                // null, which the hierarchy overload turns into false.
                try
                {
                    hierarchy = bdsReader.Hierarchy;
                }
                catch
                {
                }

                return IndexExists(hierarchy);
            }

            return false;
        }

        /// <summary>
        /// Bulid DemoCalc Index for given hierarchy
        /// </summary>
        public static void BuildIndex(IBDSHierarchy hierarchy, ESRI.ArcGIS.esriSystem.ITrackCancel trackCancel)
        {
            // Progress messages are set only when trackCancel is supplied; a null trackCancel just
            // skips them, here and after the build.
            if (trackCancel != null)
                trackCancel.Progressor.Message = RMW.GetStr("IDS_BUILD_INDEX_PREPARING", typeof(DemoCalcIndexManager));

            string indexFileName;
            
            IBDSIndexingParameters indexingParams = hierarchy as IBDSIndexingParameters;

            indexFileName = indexingParams.DefaultIndexFileName;
            // An empty default name falls back to the hierarchy file's base name, so a hierarchy
            // file USA.bds gives USA.bdi; the geography-level index names below derive from this
            // name.
            if (indexFileName == "")
            {
                string hierarchyName = Path.GetFileNameWithoutExtension(hierarchy.FileName);
                indexFileName = hierarchyName + ".bdi";
            }


            //check free space
            BADemoCalcDataReaderLib.IBADemoCalcIndexBuilder indexBuilder = new BADemoCalcDataReaderLib.BADemoCalcIndexBuilderClass();

            // Getting the folder also creates it where missing, before its drive root is checked
            // for free space.
            string folder = GetDemoCalcIndexesFolder();
            if (indexingParams.DiskSpaceRequired > 0)
            {
                
                string pathRoot = Path.GetPathRoot(folder);
                DriveInfo drive = new DriveInfo(pathRoot);

                long requiredBytes = indexingParams.DiskSpaceRequired;
                // DiskSpaceRequired is taken as megabytes: 50 becomes 50 * 1,048,576 = 52,428,800
                // bytes. Holding it in a long before multiplying keeps values of 2048 and above
                // from overflowing int.
                requiredBytes *= 1024 * 1024;
                if (drive.AvailableFreeSpace < requiredBytes)
                {
                    throw new BAUserInfoException(string.Format(RMW.GetStr("IDS_CANT_BUILD_NOT_ENOUGH_SPACE", typeof(DemoCalcIndexManager)),
                                                                indexingParams.DiskSpaceRequired, pathRoot));
                }
            }

            indexBuilder.TargetDir = folder;

            BACommonInterfacesLib.IBAWorkspaceFactoryProvider workspaceFactoryProvider = new BABusinessObjectsLib.BAWorkspaceFactoryProviderClass();
            IWorkspaceFactory wsf = workspaceFactoryProvider.GetWorkspaceFactory(BACommonInterfacesLib.esriBAWorkspaceFactoryTypes.esriBAFileGDBWorkspaceFactory);
            string root = Path.GetDirectoryName(hierarchy.FileName);
            // Geography-level feature classes are later opened by file name from this workspace,
            // rooted at the hierarchy file's folder and opened through the file geodatabase
            // factory from the provider.
            IWorkspace ws = wsf.OpenFromFile(root, 0);

            //Compose blocks layer FC
            BACommonInterfacesLib.IDataQuery bldq = DatasetUtilities.GetBADataQuery();

            IFeatureClass blockFC = null;

            // A blocks layer with a Name is looked up in the current BA dataset; otherwise it is
            // opened by FileName from the hierarchy folder workspace.
            if (!(string.IsNullOrEmpty(hierarchy.BlocksLayer.Name)))
            {
                // open from dataset
                blockFC = bldq.get_FeatureClass(hierarchy.BlocksLayer.Name, DatasetUtilities.CurrentDatasetID);
            }
            else
            {
                // open from BDS
                blockFC = (ws as IFeatureWorkspace).OpenFeatureClass(hierarchy.BlocksLayer.FileName);
            }

            // The blocks layer must come from an SDC workspace; CheckSDC throws a user-facing
            // exception otherwise, before the builder is given the layer.
            CheckSDC(blockFC);

            indexBuilder.BlocksDataset = blockFC as IDataset;

            //Add BlockFields to index
            for (int i = 0; i < indexingParams.IndexedBlockFieldCount; i++)
            {
                IBDSIndexedBlockField ibf = indexingParams.get_IndexedBlockField(i);
                // Each indexed block field becomes a weight field, passed with its diff, mult and
                // base-OID companion field names.
                indexBuilder.AddWeightField( ibf.Name, ibf.DiffFieldName, ibf.MultFieldName, ibf.BaseOIDFieldName, false );
            }

            indexBuilder.OutBlocksIndexFile = indexFileName;

            //Add GLayers
            for (int i = 0; i < indexingParams.IndexedGeographyLevelCount; i++)
            {
                string indexedGL = indexingParams.get_IndexedGeographyLevel(i);

                int gliIndex = hierarchy.FindGeographyLevel(indexedGL);
                // Every indexed geography level must exist in the hierarchy; a single unknown name
                // aborts the build with a user exception.
                if (gliIndex == -1)
                    throw new BAUserInfoException(RMW.GetStr("IDS_CANT_BUILD_INDEX_GL", typeof(DemoCalcIndexManager)));

                IBDSGeographyLevelInfo3 gli = hierarchy.get_GeographyLevel(gliIndex) as IBDSGeographyLevelInfo3;
                IFeatureClass gLayerFC = (ws as IFeatureWorkspace).OpenFeatureClass(gli.FileName);

                IBDSInfo bdsInfo = new BDSInfoClass();
                IBDSReader gls_rdr = bdsInfo.GetBDSReader(gLayerFC);

                // The body throws on its first pass, so the loop acts as a check that the level
                // has zero calculated fields.
                for (int fldNum = 0; fldNum < gls_rdr.CalculatedFields.Count; fldNum++)
                {
                    //Only a geography level without a calculated field is supported since the C++  index builder don't know about calculated fields.

                    throw new BAUserInfoException(RMW.GetStr("IDS_CANT_BUILD_INDEX_CALCFIELDS", typeof(DemoCalcIndexManager)));
                }

                string gLayerIndexFileName = Path.GetFileNameWithoutExtension(indexFileName);
                // Level files are the index base name plus the level's position: with USA.bdi,
                // levels 0 and 1 get USA0.bdi and USA1.bdi.
                gLayerIndexFileName += i.ToString() + ".bdi";
                indexBuilder.AddBGLayer(gli.OIDFieldInBlocksLayer, gLayerFC as IDataset, gLayerIndexFileName);
            }

            // The standard build runs with licensing on, whereas the custom build turns it off.
            indexBuilder.UseLicensing = true;

            if (trackCancel != null)
                trackCancel.Progressor.Message = RMW.GetStr("IDS_BUILD_INDEX_BUILDING", typeof(DemoCalcIndexManager));

            var startTime = System.DateTime.Now;

            // Timing is logged only when the LogExecutionTime category is enabled; startTime is
            // taken either way and used after Build for the elapsed seconds.
            if (Logger.IsCategoryEnabled("LogExecutionTime"))
                Logger.TraceUnconditionally(string.Format("Build DemoCalc Index for {0} started at {1}", hierarchy.Alias, DateTime.Now.ToString()));

            // Build gets the same trackCancel, possibly null, and writes its files into TargetDir.
            indexBuilder.Build(trackCancel);

            if (Logger.IsCategoryEnabled("LogExecutionTime"))
            {
                Logger.TraceUnconditionally("Build DemoCalc Index finished at " + DateTime.Now.ToString());
                TimeSpan ts = DateTime.Now - startTime;
                Logger.TraceUnconditionally("Execution Time (seconds): " + ts.TotalSeconds.ToString());
            }

            if (trackCancel != null)
                trackCancel.Progressor.Message = RMW.GetStr("IDS_BUILD_INDEX_FINISHING", typeof(DemoCalcIndexManager));
        }

        /// <summary>
        /// Returns CommonApplicationData\ESRI\Business Analyst\DemoCalc Indexes, creating each
        /// missing level in turn, so a repeated call just returns the existing path.
        /// </summary>
        public static string GetDemoCalcIndexesFolder()
        {
            string rootFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            rootFolder = Path.Combine(rootFolder, DEMO_CALC_INDEXES_COMMON_FOLDER_IN_PROGRAMDATA);
            if (!Directory.Exists(rootFolder))
                Directory.CreateDirectory(rootFolder);

            rootFolder = Path.Combine(rootFolder, DEMO_CALC_INDEXES_FOLDER_IN_PROGRAMDATA);
            if (!Directory.Exists(rootFolder))
                Directory.CreateDirectory(rootFolder);

            rootFolder = Path.Combine(rootFolder, DEMO_CALC_INDEXES_FOLDER_IN_APPDATA);
            if (!Directory.Exists(rootFolder))
                Directory.CreateDirectory(rootFolder);

            return rootFolder;
        }

        public static void BuildIndexForCustomBDS(IFeatureClass customFC, ESRI.ArcGIS.esriSystem.ITrackCancel trackCancel)
        {
            if (trackCancel != null)
                trackCancel.Progressor.Message = RMW.GetStr("IDS_BUILD_INDEX_PREPARING", typeof(DemoCalcIndexManager));

            // Returns customFC itself when no geography-level fields are missing, or else a
            // temporary BDS copy with them added. Only this result goes to the initializer, while
            // folder and table names come from the original.
            IFeatureClass customFC2 = AddGLFieldsToBDS( customFC );

            string tableName = "";
            string folderName = "";

            IWorkspace ws = (customFC as IDataset).Workspace;
            folderName = ws.PathName;
            tableName = (customFC as IDataset).Name;

            BADemoCalcDataReaderLib.IBADemoCalcIndexBuilder indexBuilder = new BADemoCalcDataReaderLib.BADemoCalcIndexBuilderClass();

            BABusinessObjectsLib.IBADemoCalcIndexBuilderInitializer indexBuilderInitializer = new BABusinessObjectsLib.BADemoCalcIndexInitializerClass();
            indexBuilderInitializer.dataQuery = DatasetUtilities.GetBADataQuery();
            indexBuilderInitializer.Dataset = DatasetUtilities.CurrentDataset;
            try
            {
                indexBuilderInitializer.InitCustom(customFC2, (BADemoCalcDataReaderLib.BADemoCalcIndexBuilder)indexBuilder, folderName, tableName);
            }
            catch (COMException cex)
            {
                uint code = (uint)cex.ErrorCode;

                // Masking with 0x87FFFFFF clears bits 27 to 30, so a code such as 0x88040200 also
                // matches 0x80040200; any other COM error is rethrown unchanged.
                code &= 0x87FFFFFF;

                if (code == 0x80040200)
                    throw new BAUserInfoException(RMW.GetStr("IDS_FULLY_CUSROM_BDS_NOT_SUPPORTED", typeof(DemoCalcIndexManager)), cex);
                else
                    throw;

            }

            // Licensing is off for the custom build, whose builder settings came from the
            // initializer.
            indexBuilder.UseLicensing = false;

            if (trackCancel != null)
                trackCancel.Progressor.Message = RMW.GetStr("IDS_BUILD_INDEX_BUILDING", typeof(DemoCalcIndexManager));

            var startTime = System.DateTime.Now;

            if (Logger.IsCategoryEnabled("LogExecutionTime"))
                Logger.TraceUnconditionally(string.Format("Build DemoCalc Index for {0} started at {1}", tableName, DateTime.Now.ToString()));


            indexBuilder.BuildCustom(trackCancel);

            if (Logger.IsCategoryEnabled("LogExecutionTime"))
            {
                Logger.TraceUnconditionally("Build DemoCalc Index finished at " + DateTime.Now.ToString());
                TimeSpan ts = DateTime.Now - startTime;
                Logger.TraceUnconditionally("Execution Time (seconds): " + ts.TotalSeconds.ToString());
            }

            if (trackCancel != null)
                trackCancel.Progressor.Message = RMW.GetStr("IDS_BUILD_INDEX_FINISHING", typeof(DemoCalcIndexManager));

            // Deletes the temporary BDS copies recorded by AddFieldsToBDS.
            CleanTemporaryBDSFiles();

        }

        private static IFeatureClass AddGLFieldsToBDS(IFeatureClass origFC)
        {
            // A demo layer info object, initialised with an empty field set, supplies the
            // hierarchy and layer ID behind origFC; these decide which geography-level fields each
            // base type needs.
            IFields nullFields = new FieldsClass();
            BABusinessObjectsLib.IBADemoLayerInfo4 demoLayerInfo = new BABusinessObjectsLib.BADemoLayerInfoClass() as BABusinessObjectsLib.IBADemoLayerInfo4;
            demoLayerInfo.Init3(nullFields, origFC, DatasetUtilities.CurrentDataset, DatasetUtilities.GetBADataQuery(), null);
            IBDSHierarchy hier = demoLayerInfo.UnderlyingHierarchy;
            string layerID = demoLayerInfo.UnderlyingLayerID;

            System.Collections.Generic.HashSet<string> fieldsToAdd = new System.Collections.Generic.HashSet<string>();

            for (int i = 0; i < hier.BaseTypeCount; i++)
            {
                IBDSBaseType3 bt = hier.get_BaseType(i) as IBDSBaseType3;
                string glFieldName = "";

                // A base type of the BS kind has a single GL field; other kinds use the field tied
                // to the underlying layer ID.
                if (bt.BaseTypeType == esriBaseTypeType.esriBaseTypeTypeBS)
                    glFieldName = bt.GLField;
                else
                    glFieldName = bt.get_GLFieldByGeographyLevel(layerID);

                // Only non-empty names absent from origFC, where FindField returns -1, are kept;
                // the HashSet keeps a field shared by several base types to one entry.
                if (!string.IsNullOrEmpty(glFieldName) &&
                    origFC.FindField(glFieldName) == -1)
                {
                    fieldsToAdd.Add(glFieldName);
                }
            }

            // With nothing to add, origFC is returned and no temporary file is made.
            if (fieldsToAdd.Count > 0)
                return AddFieldsToBDS(origFC, fieldsToAdd);
            else
                return origFC;

        }

        private static IFeatureClass AddFieldsToBDS(IFeatureClass origFC, IEnumerable<string> fieldsToAdd)
        {
            //create temp BDS
            string newBDSPath = System.IO.Path.GetTempFileName();
            // GetTempFileName creates an empty .tmp file; it is deleted and only its unique name
            // is reused, with a .BDS extension.
            File.Delete(newBDSPath);
            newBDSPath = Path.ChangeExtension(newBDSPath, ".BDS");
            // Recorded before copying, so CleanTemporaryBDSFiles deletes it later.
            m_createdBDSFiles.Add(newBDSPath);

            //copy BDS to that file
            string oldBDSPath = Utilities.GetBDSPath(origFC);
            System.IO.File.Copy(oldBDSPath, newBDSPath);

            //check if there is bdr file
            string oldBDRPath = System.IO.Path.ChangeExtension(oldBDSPath, "bdr");
            // The companion .bdr file, when present, is copied beside the new BDS under the same
            // new base name.
            if (File.Exists(oldBDRPath))
            {
                string newBDRPath = System.IO.Path.ChangeExtension(newBDSPath, "bdr");
                System.IO.File.Copy(oldBDRPath, newBDRPath);
            }

            //Open BDS
            BDSLib.IBDSReader bdsReader = Utilities.GetBDSReader(origFC);
            BDSLib.IBDSReaderProvider provider = new BDSReaderProviderClass();
            BDSLib.IBDSReader newBDSReader = provider.GetBDSReader(newBDSPath);
            BDSLib.IBDSTable mainTable = newBDSReader.MainLayer as IBDSTable;

            //Add fields
            foreach (string fieldToAdd in fieldsToAdd)
            {
                // Each appended field gets the same name and alias, and the Automatic category.
                int newFieldIndex = mainTable.Fields.AppendField();
                BDSLib.IBDSField newField = mainTable.Fields.GetField(newFieldIndex);
                newField.Name = fieldToAdd;
                newField.Alias = fieldToAdd;
                newField.Category = "Automatic";
            }

            //Update Datasets paths
            string path = Path.GetDirectoryName(oldBDSPath);
            // The copy lives in the temp folder, so its data source paths are resolved against the
            // original BDS folder and stored as full paths; a relative path data\blocks under
            // folder bds becomes the full path of bds\data\blocks.
            mainTable.DataSourceInfo.PathType = "Full";

            string fname = mainTable.DataSourceInfo.PathName;
            fname = Path.Combine(path, fname);
            fname = Path.GetFullPath(fname);
            mainTable.DataSourceInfo.PathName = fname;
            
            for (int i = 0; i < newBDSReader.AdditionalTables.Count; i++)
            {
                BDSLib.IBDSTable t = newBDSReader.AdditionalTables.GetTable(i);
                t.DataSourceInfo.PathType = "Full";

                // The path comes from the original reader's table at the same index, relying on
                // the copy listing its additional tables in the same order.
                fname = (bdsReader.AdditionalTables.GetTable(i) as IBDSTable).DataSourceInfo.PathName;
                fname = Path.Combine(path, fname);
                fname = Path.GetFullPath(fname);

                t.DataSourceInfo.PathName = fname;
            }
            
            //Save BDS       
            newBDSReader.Save(newBDSPath);

            //Return new FC
            BACommonInterfacesLib.IBAWorkspaceFactoryProvider workspaceFactoryProvider = new BABusinessObjectsLib.BAWorkspaceFactoryProviderClass();
            IWorkspaceFactory wsf = workspaceFactoryProvider.GetWorkspaceFactory(BACommonInterfacesLib.esriBAWorkspaceFactoryTypes.esriBAFileGDBWorkspaceFactory);
            // The saved copy is opened through the file geodatabase workspace factory on the temp
            // folder, then by its file name.
            IFeatureWorkspace ws = wsf.OpenFromFile(Path.GetDirectoryName(newBDSPath), 0) as IFeatureWorkspace;

            return ws.OpenFeatureClass(Path.GetFileName(newBDSPath));
        }

        private static void CleanTemporaryBDSFiles()
        {
            foreach (string fn in m_createdBDSFiles)
            {
                File.Delete(fn);
            }
        }

        private static void CheckSDC(IFeatureClass blockFC)
        {
            IWorkspace blockWS = (blockFC as IDataset).Workspace;

            // Only an SDC workspace factory passes; any other workspace type raises a user-facing
            // error.
            if (!(blockWS.WorkspaceFactory is ESRI.ArcGIS.DataSourcesFile.SDCWorkspaceFactory))
            {
                throw new BAUserInfoException(RMW.GetStr("IDS_CANT_BUILD_INDEX_NONSDC", typeof(DemoCalcIndexManager)));
            }
        }

        /// <summary>
        /// Collects every problem instead of stopping at the first, then joins them with newlines
        /// into errorMessage; returns true with an empty message when none are found.
        /// </summary>
        public static bool CheckHierarchy(IBDSHierarchy hierarchy, out string errorMessage)
        {
            List<string> errors = new List<string>();

            //Check BS
            if (hierarchy.BlocksLayer == null)
                errors.Add("Can't build index for the hierarchy that doesn't have a Blocks layer");
            else
                if (string.IsNullOrEmpty(hierarchy.BlocksLayer.FileName) && string.IsNullOrEmpty(hierarchy.BlocksLayer.Name))
                    errors.Add("Both Name and FileName attributes of Blocks layer are empty");

            //check GLs
            IBDSIndexingParameters ip = hierarchy as IBDSIndexingParameters;
 
            // Geography level names go into a set, so a level listed twice is checked once.
            HashSet<string> gls = new HashSet<string>();

            for (int i = 0; i < ip.IndexedGeographyLevelCount; i ++ )
                gls.Add(ip.get_IndexedGeographyLevel(i));

            if (gls.Count == 0)
                errors.Add("No indexed geography levels found in the hierarchy");

            //get indexed fields
            HashSet<string> indexedFields = new HashSet<string>();
            for (int i = 0; i < ip.IndexedBlockFieldCount; i ++)
            {
                // Names are upper-cased, so comparisons ignore case: pop and POP count as the same
                // field, and the second is reported as a duplicate.
                string fieldName = ip.get_IndexedBlockField(i).Name.ToUpper();
                if (indexedFields.Contains(fieldName))
                    errors.Add(string.Format("Indexed field {0} is listed more than once", fieldName));
                else
                    indexedFields.Add(fieldName);
            }

            //check base types
            for (int i = 0; i < hierarchy.BaseTypeCount; i ++)
            {
                IBDSBaseType3 bt = hierarchy.get_BaseType(i) as IBDSBaseType3;

                // A BS base type needs a BaseField, and that field must be among the indexed
                // fields.
                if (bt.BaseTypeType == esriBaseTypeType.esriBaseTypeTypeBS)
                {
                    if (string.IsNullOrEmpty(bt.BaseField))
                        errors.Add(string.Format("Base type {0} doesn't have a Base Field", bt.Name));

                    else if (!indexedFields.Contains(bt.BaseField.ToUpper()))
                        errors.Add(string.Format("Field {0} is missing in IndexedFields section", bt.BaseField));
                }
                else
                {
                    // For other base types, each indexed level needs exactly one of a base field
                    // or a weight field, and whichever is set must be indexed; base POP and no
                    // weight for Tracts passes if POP is indexed, while both or neither set adds
                    // an error.
                    foreach (string gln in gls)
                    {
                        string baseFld = bt.get_BaseFieldByGeographyLevel(gln);
                        if (!string.IsNullOrEmpty(baseFld))
                        {
                            baseFld = baseFld.ToUpper();
                            if (!indexedFields.Contains(baseFld))
                                errors.Add(string.Format("Field {0} is missing in IndexedFields section", baseFld));
                        }

                        string weightFld = bt.get_WeightFieldByGeographyLevel(gln);
                        if (!string.IsNullOrEmpty(weightFld))
                        {
                            weightFld = weightFld.ToUpper();
                            if (!indexedFields.Contains(weightFld))
                                errors.Add(string.Format("Field {0} is missing in IndexedFields section", weightFld));
                        }

                        if (!string.IsNullOrEmpty(baseFld) && !string.IsNullOrEmpty(weightFld))
                            errors.Add(string.Format("Base type {0} has both weightField and baseField for Geography Level {1}", bt.Name, gln));

                        if (string.IsNullOrEmpty(baseFld) && string.IsNullOrEmpty(weightFld))
                            errors.Add(string.Format("Base type {0} has both weightField and baseField empty for Geography Level {1}", bt.Name, gln));
                    }

                }
            }

            if (errors.Count > 0)
            {
                // The list is non-empty here, so Aggregate always has a first element to start
                // from.
                errorMessage = errors.Aggregate((a, b) => a + "\n" + b);
                return false;
            }
            else
            {
                errorMessage = "";
                return true;
            }
        }
    }
}
