/*
 * Static helpers that geoprocessing tools in this program use around ArcObjects: validating input
 * layers and output dataset paths, turning GP message lists into exceptions or warning lists,
 * expanding %name% environment references, and building indexes, fields, renderers and toolboxes.
 * Output paths go from a GP value through GetDecodedGPValue into ParseDatasetPath, which works out
 * shapefile, personal geodatabase or file geodatabase from the path text plus what exists on disk;
 * the validate methods add message reporting and an existence check on top. RunGPDissolve drives
 * the system Dissolve tool with a fixed output name in the input's workspace, and
 * GeometryByGPDissolve reads its single result and then deletes it. All members share one
 * GPUtilitiesClass instance and one message manager created at type initialization, and the
 * message strings are resolved from resources once at that time.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Collections;          // for IEnumerator
using System.Collections.Generic;  // for collections like List<T>
using System.Collections.ObjectModel; // for Collection<T>
using System.Drawing;
using Microsoft.Win32;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;

// BA
using dalraRa.Common;
using BAAlgorithmsLib;
using BACommonInterfacesLib;
using BAInterfacesLib;
using BABusinessObjectsLib;
using BADataAccessInterfacesLib;

using Path = System.IO.Path;

namespace dalraRa.Common
{
    public class GPFunctionUtilities
    {
        /// <summary>
        /// Shared by the methods here for catalog refresh, layer wrapping and packing or unpacking
        /// GP values; it is created once when the type initializes.
        /// </summary>
        public static readonly IGPUtilities m_gpUtilities = new GPUtilitiesClass();
        /// <summary>
        /// A second GPUtilitiesClass instance used only through its message-manager interface; the
        /// GP messages added here go through it via the MessageManager property.
        /// </summary>
        private static readonly IGPMessageManager m_messageManager = new GPUtilitiesClass();

        #region Messages
        /// <summary>
        /// Each message joins two resource strings with CRLF so the reason and the advice show on
        /// separate lines; all are resolved once, at type initialization.
        /// </summary>
        public static readonly string MGS_ERROR_TA_ALREADY_EXIST = RMW.GetStr("IDS_TRADE_AREA_EXISTS", typeof(GPFunctionUtilities)) + "\r\n" + RMW.GetStr("IDS_CHOOSE_ANOTHER_NAME", typeof(GPFunctionUtilities));

        public static readonly string MGS_ERROR_ANALYSIS_ALREADY_EXIST = RMW.GetStr("IDS_ANALYSIS_EXISTS", typeof(GPFunctionUtilities)) + "\r\n" + RMW.GetStr("IDS_CHOOSE_ANOTHER_NAME", typeof(GPFunctionUtilities));
        public static readonly string MGS_ERROR_IDS_SMART_VARIABLES_ALREADY_EXIST = RMW.GetStr("IDS_SMART_VARIABLES_EXISTS", typeof(GPFunctionUtilities)) + "\r\n" + RMW.GetStr("IDS_CHOOSE_ANOTHER_NAME", typeof(GPFunctionUtilities));
        public static readonly string MSG_ERROR_REPLACE_TA = RMW.GetStr("IDS_CANT_REPLACE_EXISTING", typeof(GPFunctionUtilities)) + "\r\n" + RMW.GetStr("IDS_IT_MIGHT_BE_USED_IN", typeof(GPFunctionUtilities));
        public static readonly string MSG_ERROR_REPLACE_ANALYSIS = RMW.GetStr("IDS_CANT_REPLACE_EXISTING2", typeof(GPFunctionUtilities)) + "\r\n" + RMW.GetStr("IDS_IT_MIGHT_BE_USED_IN", typeof(GPFunctionUtilities));
        public static readonly string MSG_ERROR_REPLACE_REPORT = RMW.GetStr("IDS_CANT_REPLACE_EXISTING3", typeof(GPFunctionUtilities)) + "\r\n" +  RMW.GetStr("IDS_IT_MIGHT_BE_USED_IN", typeof(GPFunctionUtilities));
        public static readonly string MSG_ERROR_REPLACE_SEG_AN = RMW.GetStr("IDS_CANT_REPLACE_EXISTING4", typeof(GPFunctionUtilities)) + "\r\n" + RMW.GetStr("IDS_IT_MIGHT_BE_USED_IN", typeof(GPFunctionUtilities));


        public static readonly string MSG_SUCCESSEFULL_DEFERED = RMW.GetStr("IDS_THE_TASK_WAS_PLACED_IN", typeof(GPFunctionUtilities))
                                                                                + "\r\n" + RMW.GetStr("IDS_YOU_CAN_VIEW_EDIT_AND", typeof(GPFunctionUtilities));
        public static readonly string MSG_SUCCESSEFULL_MODIFIED_DEFERED = RMW.GetStr("IDS_THE_BATCHED_TASK_WAS", typeof(GPFunctionUtilities));
        public static readonly string MSG_ERROR_DELETING_DEFERED = RMW.GetStr("IDS_CANNOT_REPLACE_DEFERED", typeof(GPFunctionUtilities));
        public static readonly string MSG_DEFERED_ALREADY_EXISTS = RMW.GetStr("IDS_DEFERED_EXISTS", typeof(GPFunctionUtilities));

        /// <summary>
        /// Scratch database file name built from the shared MDB extension constant, so it follows
        /// that constant.
        /// </summary>
        public static readonly string TEMP_MDB_FILENAME = "satmp" + Constants.DEF_MDB_EXTENSION;
        #endregion Messages
        #region GP Function constants
        //////////////////////////
        // GP Function constants
        //

        // defer GP: 
        // for Trade Area and SEGMENTS analysis
        public const string TASK_PROCESS_NAME                      = "FUNCTION";

        //
        // defer GP: TASKS Table constants
        //

        // these are the fields that are in the general TASKS table.  they apply to all tasks:

        public const string TASK_COMPONENT_GUID_VARIABLE_NAME     = "GUID";
        public const string TASK_ORDER_VARIABLE_NAME              = "ORDER";
        public const string TASK_TYPE_VARIABLE_NAME               = "TYPE";
        public const string TASK_REPOSITORY_NAME_VARIABLE_NAME    = "REPOSITORY_NAME";
        #endregion GP Function constants

        /// <summary>
        /// Convenience overload that names the parameter with the localized input-feature label in
        /// the messages it adds.
        /// </summary>
        public static IFeatureLayer ValidateInputLayer(IGPValue gpValue, IGPMessages messages, esriGeometryType[] validTypes) {
            return ValidateInputLayer(gpValue, messages, validTypes, RMW.GetStr("IDS_INPUT_FEATURE", typeof(GPFunctionUtilities)));
        }

        /// <summary>
        /// Returns the feature layer behind a GP input, or null after adding one message that says
        /// why. The checks run in order: empty value, no resolvable layer, layer with no feature
        /// class, and shape type not in validTypes. An empty validTypes array rejects every layer.
        /// </summary>
        public static IFeatureLayer ValidateInputLayer(IGPValue gpValue, IGPMessages messages, esriGeometryType[] validTypes, string paramName) {
            // The value is unwrapped first so a wrapper such as a model variable is judged by the
            // value it holds.
            if (Utilities.UnwrapGPValue(gpValue).IsEmpty()) {
                MessageManager.AddMessage1Args(esriGPMessageType.esriGPMessageTypeError, GPMessageIDs.GPM_ENTER_NAME_OF, paramName, messages);
                return null;
            }
            IFeatureLayer fLayer = DBUtilities.GetFeatureLayer(Utilities.UnwrapGPValue(gpValue));
            if (fLayer == null) {
                // A model variable gets a plain message added straight to messages; any other
                // value gets a typed GP error.
                if (gpValue is IMdVariable) {
                    messages.AddMessage(RMW.GetStr("IDS_INPUT_PARAMETER_IS", typeof(GPFunctionUtilities)));
                    return null;
                }
                else {
                    MessageManager.AddMessage(esriGPMessageType.esriGPMessageTypeError, GPMessageIDs.GPM_INPUT_PARAMETER_IS_NOT_FC, messages);
                    return null;
                }

            }
            if (fLayer.FeatureClass == null){
                MessageManager.AddMessage(esriGPMessageType.esriGPMessageTypeError, GPMessageIDs.GPM_FEATURE_LAYER_IS_INVALID, messages);
                return null;
            }
            // Linear scan: a polygon layer checked against {point, polygon} matches on the second
            // entry and is returned.
            esriGeometryType geomType = fLayer.FeatureClass.ShapeType;
            bool isValidType = false;
            for (int i = 0; i < validTypes.Length; i++) {
                if (geomType == validTypes[i]) {
                    isValidType = true;
                    break;
                }
            }
            if (!isValidType) {
                MessageManager.AddMessage1Args(esriGPMessageType.esriGPMessageTypeError, GPMessageIDs.GPM_0_INVALID_GEOMETRY, paramName, messages);
                return null;
            }
            return fLayer;
        }

        /// <summary>
        /// Checks that the output value is a feature-class data element with text, then splits its
        /// path into workspace, feature class name and a .lyr path next to the data. The ref
        /// outputs are untouched when the first check fails; later failures return false with
        /// wsType, workspacePath and FCName already set. Whether the dataset already exists is not
        /// checked here; ValidateOutputFeatureClass adds that.
        /// </summary>
        public static bool ValidateOverwritableOutputFeatureClass(IGPValue gpValue, IGPMessages messages, ref DBUtilities.WorkspaceType wsType, ref string workspacePath, ref string FCName, ref string layerPath) {
            IDEFeatureClass deFC = gpValue as IDEFeatureClass;
            // An empty text counts as no output even when a data element is present.
            if (deFC == null || gpValue.GetAsText() == "") {
                MessageManager.AddMessage(esriGPMessageType.esriGPMessageTypeError, GPMessageIDs.GPM_ENTER_NAME_OF_OUTPUT_FEATURE_LAYER, messages);
                return false;
            }
            string fname = gpValue.GetAsText();
            // Refreshes the catalog view of the output folder so later lookups see current
            // contents; any failure is ignored and validation continues.
            try {
                IDataElement deObject = deFC as IDataElement;
                string filePath = deObject.CatalogPath;
                string folderPath = Path.GetDirectoryName(filePath);
                IDataElement deOutputFolder = new DEFolderClass();
                deOutputFolder.CatalogPath = folderPath;
                m_gpUtilities.RefreshCatalog(deOutputFolder);
            }
            catch { }
            // Shapefile is the default; the path text only turns it into a geodatabase type when
            // the parent part looks like one and is not contradicted by disk. Example:
            // '...\data.gdb\roads' gives workspacePath '...\data.gdb', FCName 'roads', and
            // FileBasedGeodatabase unless a regular file named data.gdb exists.
            wsType = DBUtilities.WorkspaceType.Shapefile;
            workspacePath = Path.GetDirectoryName(fname);
            FCName = Path.GetFileNameWithoutExtension(fname);
            // A personal geodatabase is a single file, so a parent carrying the MDB extension that
            // exists as a directory is kept as a plain shapefile folder.
            int id = workspacePath.LastIndexOf(Constants.DEF_MDB_EXTENSION);
            if (id >= 0) {
                if (!System.IO.Directory.Exists(workspacePath)) {
                    wsType = DBUtilities.WorkspaceType.PersonalGeodatabase;
                }
            }
            else {
                // The opposite test applies here: a file geodatabase is a folder, so a .gdb name
                // that exists as a regular file stays Shapefile.
                int id2 = workspacePath.LastIndexOf(".gdb");
                if (id2 >= 0 && !File.Exists(workspacePath)) {
                    wsType = DBUtilities.WorkspaceType.FileBasedGeodatabase;
                }
            }
            if (wsType == DBUtilities.WorkspaceType.Shapefile) {
                // The name must end in '.shp' at the first place it occurs: 'roads.shp' passes
                // (index 5 = length 9 - 4), while 'a.shp.shp' fails because IndexOf finds the
                // first match at 1.
                int id3 = Path.GetFileName(fname).IndexOf(".shp");
                if (id3 != -1 && id3 == Path.GetFileName(fname).Length - 4) {
                    // A folder that already has the .shp name is reported as an existing shapefile
                    // and stops validation.
                    if (Directory.Exists(fname)) {
                        MessageManager.AddMessage(esriGPMessageType.esriGPMessageTypeError, GPMessageIDs.GPM_CANT_CREATE_SHAPEFILE_ALREADY_EXIST, messages);
                        return false;
                    }
                }
                else {
                    // Any other extension in a plain folder is rejected, as only shapefiles are
                    // written there.
                    MessageManager.AddMessage(esriGPMessageType.esriGPMessageTypeError, GPMessageIDs.GPM_FUNCTION_SUPPORTS_SHAPEFILE_AND_PERSONAL_GEODATABASE, messages);
                    return false;
                }
            }
            if (wsType == DBUtilities.WorkspaceType.PersonalGeodatabase || wsType == DBUtilities.WorkspaceType.FileBasedGeodatabase) {
                // in GEODATABSE case it won't be possible to have such valid path
                layerPath = Path.Combine(Path.GetDirectoryName(workspacePath), FCName);
                // ChangeExtension appends .lyr because FCName has no extension:
                // '...\data.gdb\roads' gives '...\roads.lyr', beside the database rather than
                // inside it.
                layerPath = Path.ChangeExtension(layerPath, "lyr");
            }
            else if (wsType == DBUtilities.WorkspaceType.Shapefile) {
                // Shapefile layers go in the same folder as the .shp: '...\out\roads.shp' gives
                // '...\out\roads.lyr'.
                layerPath = Path.Combine(workspacePath, FCName);
                layerPath = Path.ChangeExtension(layerPath, "lyr");
            }
            return true;
        }

        /// <summary>
        /// Runs the overwritable checks and then rejects the path if a feature class or table of
        /// that name already exists in the target workspace. Probe errors are swallowed: if the
        /// workspace cannot be opened, featureWS stays null, both probes throw and the name is
        /// treated as free.
        /// </summary>
        public static bool ValidateOutputFeatureClass(IGPValue gpValue, IGPMessages messages, ref DBUtilities.WorkspaceType wsType, ref string workspacePath, ref string FCName, ref string layerPath) {
            if (!ValidateOverwritableOutputFeatureClass(gpValue, messages, ref wsType, ref workspacePath, ref FCName, ref layerPath)) {
                return false;
            }

            string fname = gpValue.GetAsText();
            IFeatureWorkspace featureWS = null;

            IBAWorkspaceFactoryProvider wsFactoryProvider = new BAWorkspaceFactoryProviderClass();
            IPropertySet connectionPropertySet = new PropertySetClass();
            string dbPath = Path.GetDirectoryName(fname);
            // The same DATABASE property opens both geodatabase kinds and shapefile folders; for
            // shapefiles it is the folder that holds the .shp.
            connectionPropertySet.SetProperty("DATABASE", dbPath); // не путать DATABASE с таблицей!
            IWorkspaceFactory wsFactory = null;
            if (wsType == DBUtilities.WorkspaceType.PersonalGeodatabase || wsType == DBUtilities.WorkspaceType.FileBasedGeodatabase) {
                // Personal and file geodatabases share this branch and differ only in the factory
                // type requested.
                wsFactory = wsFactoryProvider.GetWorkspaceFactory(wsType == DBUtilities.WorkspaceType.PersonalGeodatabase ? esriBAWorkspaceFactoryTypes.esriBAPersonalGeodatabaseWorkspaceFactory : esriBAWorkspaceFactoryTypes.esriBAFileGeodatabaseWorkspaceFactory);
                try {
                    featureWS = wsFactory.Open(connectionPropertySet, 0) as IFeatureWorkspace;
                }
                catch { }
            }
            else if (wsType == DBUtilities.WorkspaceType.Shapefile) {
                wsFactory = wsFactoryProvider.GetWorkspaceFactory(esriBAWorkspaceFactoryTypes.esriBAShapefileWorkspaceFactory);
                try {
                    featureWS = wsFactory.Open(connectionPropertySet, 0) as IFeatureWorkspace;
                }
                catch { }
            }
            bool fcExists = false;

            // Check FeatureClass
            try {
                // The name is taken without extension for every workspace type, so 'roads.shp' is
                // probed as 'roads'.
                IFeatureClass fc = featureWS.OpenFeatureClass(Path.GetFileNameWithoutExtension(fname));
                if (fc != null) {
                    fcExists = true;
                }
            }
            catch { }

            // Check Table
            try {
                // A standalone table with the same name counts too, so the check covers both kinds
                // of dataset.
                ITable tbl = featureWS.OpenTable(Path.GetFileNameWithoutExtension(fname));
                if (tbl != null) {
                    fcExists = true;
                }
            }
            catch { }

            if (fcExists) {
                MessageManager.AddMessage1Args(esriGPMessageType.esriGPMessageTypeError, GPMessageIDs.GPM_OUT_FC_DATASET_EXISTS, fname, messages);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Overload without environment expansion: a null manager makes GetDecodedGPValue return
        /// the text unchanged.
        /// </summary>
        public static bool ParseOutputDEFeatureClass(IGPValue gpValue, ref DBUtilities.WorkspaceType wsType, ref string workspacePath, ref string FCName, ref string layerPath) {
            return ParseOutputDEFeatureClass(gpValue, null, ref wsType, ref workspacePath, ref FCName, ref layerPath);
        }

        /// <summary>
        /// Pure path analysis with the same rules as ValidateOverwritableOutputFeatureClass but no
        /// .shp check and no messages; it never reports failure and every out value is assigned.
        /// Disk is consulted only to tell a folder carrying the MDB extension, or a regular file
        /// named .gdb, from a real database.
        /// </summary>
        public static void ParseDatasetPath(string filePath, out DBUtilities.WorkspaceType wsType, out string workspacePath, out string FCName, out string layerPath) {
            wsType = DBUtilities.WorkspaceType.Shapefile;
            layerPath = string.Empty;
            workspacePath = Path.GetDirectoryName(filePath);
            FCName = Path.GetFileNameWithoutExtension(filePath);
            int id = workspacePath.LastIndexOf(Constants.DEF_MDB_EXTENSION);
            if (id >= 0) {
                if (!System.IO.Directory.Exists(workspacePath)) {
                    wsType = DBUtilities.WorkspaceType.PersonalGeodatabase;
                }
            }
            else {
                int id2 = workspacePath.LastIndexOf(".gdb");
                if (id2 >= 0 && !File.Exists(workspacePath)) {
                    wsType = DBUtilities.WorkspaceType.FileBasedGeodatabase;
                }
            }
            if (wsType == DBUtilities.WorkspaceType.PersonalGeodatabase || wsType == DBUtilities.WorkspaceType.FileBasedGeodatabase) {
                // in GEODATABSE case it won't be possible to have such valid path
                layerPath = Path.Combine(Path.GetDirectoryName(workspacePath), FCName);
                layerPath = Path.ChangeExtension(layerPath, "lyr");
            }
            else if (wsType == DBUtilities.WorkspaceType.Shapefile) {
                layerPath = Path.Combine(workspacePath, FCName);
                layerPath = Path.ChangeExtension(layerPath, "lyr");
            }
        }

        /// <summary>
        /// PARSE OUTPUT FC DATASET
        /// </summary>
        /// <param name="gpValue"></param>
        /// <param name="envManager"></param>
        /// <param name="wsType"></param>
        /// <param name="workspacePath"></param>
        /// <param name="FCName"></param>
        /// <param name="layerPath"></param>
        /// <returns></returns>
        public static bool ParseOutputDEFeatureClass(IGPValue gpValue, IGPEnvironmentManager envManager, ref DBUtilities.WorkspaceType wsType, ref string workspacePath, ref string FCName, ref string layerPath) {
            // Returns false and clears the three path outputs (wsType keeps its value) when the
            // value is not a feature-class data element or its text is empty; otherwise always
            // returns true.
            IDEFeatureClass deFC = gpValue as IDEFeatureClass;
            if (deFC == null || gpValue.GetAsText() == "") {
                workspacePath = "";
                FCName = "";
                layerPath = "";
                return false;
            }

            // Expands %name% environment references before parsing, so the path outputs refer to
            // the resolved location; the catalog refresh below still uses the element's own
            // CatalogPath.
            string gpValueStr = GetDecodedGPValue(gpValue, envManager); 

            try {
                IDataElement deObject = deFC as IDataElement;
                string filePath = deObject.CatalogPath;
                string folderPath = System.IO.Path.GetDirectoryName(filePath);
                IDataElement deOutputFolder = new DEFolderClass();
                deOutputFolder.CatalogPath = folderPath;
                m_gpUtilities.RefreshCatalog(deOutputFolder);
            }
            catch { }

            ParseDatasetPath(gpValueStr, out wsType, out workspacePath, out FCName, out layerPath);

            return true;
        }

        /// <summary>
        /// Turns a message list into exceptions: all error descriptions are joined with CRLF into
        /// one BAUserInfoException raised after the scan, while an abort message throws
        /// CancelException at once. So an abort found after some errors wins, and errors after an
        /// abort are never read. Warnings and informative messages are ignored; null input throws
        /// ArgumentNullException.
        /// </summary>
        public static void CheckMessages(IGPMessages messages) {
            if (messages == null) {
                throw new ArgumentNullException();
            }
            //checks each messages
            bool isError = false;
            string errorMessages = "";
            for (int i = 0; i < messages.Count; i++) {
                IGPMessage message = messages.GetMessage(i);// returns error
                if (message.IsError()) {
                    errorMessages += message.Description + "\r\n";
                    isError = true;
                }
                else if (message.IsAbort()) {
                    throw new CancelException();
                }
            }
            if (isError) {
                throw new BAUserInfoException(errorMessages);
            }
        }

        /// <summary>
        /// Collects warning descriptions in message order; the list is empty, not null, when there
        /// are none.
        /// </summary>
        public static List<string> GetWarnings(IGPMessages messages) {
            if (messages == null) {
                throw new ArgumentNullException();
            }
            //checks each messages
            List<string> warningMessages = new List<string>();
            for (int i = 0; i < messages.Count; i++) {
                IGPMessage message = messages.GetMessage(i);// returns error
                if (message.IsWarning()) {
                    warningMessages.Add(message.Description);
                }
            }
            return warningMessages;
        }

        /// <summary>
        /// Unlike CheckMessages this has no null check on messages, and it stops at the first error
        /// or abort.
        /// </summary>
        public static bool HasErrorMessages(IGPMessages messages) {
            for (int i = 0; i < messages.Count; i++) {
                IGPMessage message = messages.GetMessage(i);// returns error
                if (message.IsError() || message.IsAbort()) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A result with no message list is treated as success.
        /// </summary>
        public static void CheckResultMessages(IGeoProcessorResult iGeoProcessorResult) {
            IGPMessages messages = iGeoProcessorResult.GetResultMessages();
            if (messages != null) {
                CheckMessages(messages);
            }
        }

        public static IGPMessageManager MessageManager {
            get { return m_messageManager; }
        }

        /// <summary>
        /// Any failure while looking up the id is replaced by a BAException whose text names the
        /// id, so callers see one exception type.
        /// </summary>
        public static string GetMessage(int id) {
            try {
                return MessageManager.GetMessage(id);
            }
            catch {
                throw new BAException(string.Format(RMW.GetStr("IDS_GP_CANT_GET_ERROR_DESC", typeof(GPFunctionUtilities)), id));
            }
        }

        /// <summary>
        /// Fills %-placeholders from arguments: %1 to %9 pick that argument (one-based) and reset
        /// the running index, any other character after % takes the next argument in turn, and %%
        /// yields one literal %. Example: 'Field %1 not in %2' with {'A','B'} gives 'Field A not in
        /// B'; '%s of %s' with {'x','y'} gives 'x of y'. A null arguments array returns format
        /// unchanged, placeholders included.
        /// </summary>
        public static string FormatMessage(string format, string[] arguments) {
            if (arguments == null)
                return format;

            // The capacity is only a starting size; the builder grows as arguments are appended.
            StringBuilder destination = new StringBuilder(format.Length); // how many space
            int start = 0;
            int argumentIndex = 0;

            while (true) {
                int positionOfArgument = format.IndexOf("%", start);
                if (positionOfArgument < 0)
                    break;
                // Precondition: a % may not be the last character of format, since the character
                // after it is always read.
                char typeOfArgument = format[positionOfArgument + 1]; //s or 1
                // For '%%' the text up to and including the first % is copied and both characters
                // are skipped, so '50%% off' gives '50% off'.
                if (typeOfArgument == '%') {
                    destination.Append(format.Substring(start, positionOfArgument - start + 1));
                    start = positionOfArgument + 2;
                    continue;
                }
                destination.Append(format.Substring(start, positionOfArgument - start));
                // Placeholders are exactly two characters, so scanning resumes right after the
                // type character.
                start = positionOfArgument + 2; //0%1n

                // The index advances after each use, so after an explicit '%2' a following '%s'
                // takes the third argument.
                if (typeOfArgument >= '1' && typeOfArgument <= '9')
                    argumentIndex = typeOfArgument - '1';

                // An index beyond the array throws IndexOutOfRangeException; callers must pass at
                // least as many arguments as the format uses.
                destination.Append(arguments[argumentIndex]);
                argumentIndex++;
            }
            // Copies the text after the last placeholder, or the whole format when it has none.
            destination.Append(format.Substring(start));
            return destination.ToString();
        }

        /// <summary>
        /// The id overloads resolve the format through GetMessage, so an unknown id surfaces as
        /// BAException before any formatting.
        /// </summary>
        public static string FormatMessage(int id, string[] arguments) {
            return FormatMessage(GetMessage(id), arguments);
        }

        public static string FormatMessage(int id, string arg1, string arg2) {
            return FormatMessage(GetMessage(id), new string[] { arg1, arg2 });
        }

        public static string FormatMessage(int id, string arg1) {
            return FormatMessage(GetMessage(id), new string[] { arg1 });
        }

        /// <summary>
        /// Shortcut with no exception argument.
        /// </summary>
        public static void AddError(IGPMessages messages, int errorID) {
            AddError(messages, errorID, null);
        }
       
        /// <summary>
        /// Looks up the text for errorID and adds it as a typed error carrying that id; a failed
        /// lookup throws BAException from GetMessage, so nothing is added.
        /// </summary>
        public static void AddError(IGPMessages messages, int errorID, Exception ex) {
            string message =  GetMessage(errorID);
            m_messageManager.AddMessageText(esriGPMessageType.esriGPMessageTypeError, errorID, message, messages);
        }

        /// <summary>
        /// Resolves fieldName to a column index in pTable. With field info, fieldName is treated as
        /// a new (output) name and mapped back to the source field name, which is also written back
        /// through the ref parameter; if no field has that new name, -1 is returned without
        /// consulting the table. With a null table the result is -1 after any mapping.
        /// </summary>
        public static int FindField(ITable pTable, IGPFieldInfo pGPFieldInfo, ref string fieldName) {
            int fieldInd = -1;

            // gp FieldInfo
            if (pGPFieldInfo != null) {
                int fInfoInd = pGPFieldInfo.FindFieldByNewName(fieldName);
                if (fInfoInd >= 0) {
                    fieldName = pGPFieldInfo.GetFieldName(fInfoInd);
                }
                else {
                    return fieldInd;// doesn't matter what kind of field it is
                }
            }
            //PointID field
            if (pTable != null) {
                fieldInd = pTable.FindField(fieldName);
            }
            return fieldInd;
        }

        /// <summary>
        /// fills codedValueDomain by FieldNames
        /// </summary>
        /// <param name="types">array of acceptable fieldTypes (if null than accepts all types)</param>
        /// <param name="fLayerWrap">layer with fields</param>
        /// <param name="codedValueDomain">codedValueDomain, which will be inited by Layer field names</param>
        /// <returns></returns>
        public static IGPCodedValueDomain FillCodedValueDomainByFieldNames(IGPCodedValueDomain codedValueDomain, FeatureLayerWrap fLayerWrap, esriFieldType[] types)
        {
            // A null domain or wrapper returns null and adds nothing.
            if (codedValueDomain == null || fLayerWrap == null) {
                return null;
            }

            esriFieldType[] allowedFieldTypes = types;

            // inits default field types
            if (types == null)
            {
                // Default set: numeric and string types only, so with types null the OID and shape
                // fields are never offered.
                allowedFieldTypes = new esriFieldType[] { esriFieldType.esriFieldTypeSmallInteger, esriFieldType.esriFieldTypeInteger, 
                                        esriFieldType.esriFieldTypeString, esriFieldType.esriFieldTypeDouble, esriFieldType.esriFieldTypeSingle };
            }

            // The loop bound is FieldsCountWithSumms and GetField gets true, so indices follow the
            // wrapper's own numbering; the OID and shape checks compare against its internal
            // indices in that numbering.
            int count = fLayerWrap.FieldsCountWithSumms;

            for (int i = 0; i < count; i++)
            {
                IField field = fLayerWrap.GetField(i, true);

                if (allowedFieldTypes != null)
                {
                    // behave like special fields are NOT included in result list
                    if (i != fLayerWrap.OIDFieldInternalIndex && i != fLayerWrap.ShapeFieldInternalIndex)
                    {
                        // A field is added at most once, as the scan stops at its first matching
                        // type; its name serves as both code and label.
                        foreach (esriFieldType type in allowedFieldTypes)
                        {
                            if (field.Type == type)
                            {
                                codedValueDomain.AddStringCode(field.Name, field.Name);
                                break;
                            }
                        }
                    }
                }
            }

            // handling special fields
            // in case we should allow special fields to be included, we add them explicitly.
            // if not, we just skip it, we don't have to do anything at all
            foreach (esriFieldType type in allowedFieldTypes)
            {
                if (type == esriFieldType.esriFieldTypeOID)
                {
                    // Special fields go after all others, in the order their types appear in
                    // allowedFieldTypes: {String, OID} lists the string fields first, then the OID
                    // field.
                    codedValueDomain.AddStringCode(fLayerWrap.OIDFieldName, fLayerWrap.OIDFieldName);
                }
                else if (type == esriFieldType.esriFieldTypeGeometry)
                {
                    codedValueDomain.AddStringCode(fLayerWrap.ShapeFieldName, fLayerWrap.ShapeFieldName);
                }
            }

            return codedValueDomain;
        }

        /// <summary>
        /// Reports whether any index covers fieldName. If reading the indexes throws, true is
        /// returned, so CreateAttributeIndex then does not try to add one.
        /// </summary>
        public static bool AttributeIndexExists(ITable table, string fieldName) {
            try {
                IIndexes tableIndexes = table.Indexes;
                if (tableIndexes.FindIndexesByFieldName(fieldName).Next() == null) {
                    return false;
                }
            }
            catch {
            }
            return true;
        }

        /// <summary>
        /// Adds a non-unique ascending index named StoreIDInd on fieldName unless one already
        /// covers it. Returns true if one existed or was added; false for an empty name, a field
        /// not in the table, or a failed AddIndex. An exclusive schema lock is requested just
        /// before AddIndex and the lock is set back to shared in finally; lock failures are ignored
        /// and AddIndex is tried anyway.
        /// </summary>
        public static bool CreateAttributeIndex(ITable table, string fieldName) {
            ISchemaLock schemaLock = table as ISchemaLock;
            // This return comes before the try, so no lock change is made when an index already
            // exists.
            if (AttributeIndexExists(table, fieldName)) {
                return true;
            }
            try {
                IIndex newIndex = new IndexClass();
                IFieldsEdit indexFields = new FieldsClass() as IFieldsEdit;

                if (!string.IsNullOrEmpty(fieldName)) {
                    int fieldIndex = table.FindField(fieldName);
                    if (fieldIndex != -1) {
                        IField field = table.Fields.get_Field(fieldIndex);
                        indexFields.AddField(field);
                        IIndexEdit indexEdit = newIndex as IIndexEdit;
                        // The index name is fixed, so every index created here carries the same
                        // name whatever the field.
                        indexEdit.Name = "StoreIDInd";
                        indexEdit.Fields = indexFields as IFields;
                        indexEdit.IsUnique = false;
                        indexEdit.IsAscending = true;
                        try {
                            if (schemaLock != null) {
                                schemaLock.ChangeSchemaLock(esriSchemaLock.esriExclusiveSchemaLock);
                            }
                        }
                        catch {
                        }
                        table.AddIndex(newIndex);
                        return true;
                    }
                }
            }
            catch {
            }
            finally {
                try {
                    if (schemaLock != null) {
                        schemaLock.ChangeSchemaLock(esriSchemaLock.esriSharedSchemaLock);
                    }
                }
                catch {
                }
            }
            return false;
        }

        /// <summary>
        /// Adds an index named Idx_1 on the first geometry field found; a class with no geometry
        /// field is left as it is, and any failure is swallowed.
        /// </summary>
        public static void CreateSpatialIndex(IFeatureClass pAnalysisFC) {
            try {
                IFields pFields = pAnalysisFC.Fields;
                IField pField = null;
                for (int i = 0; i <= pFields.FieldCount; i++) {
                    if (pFields.get_Field(i).Type == esriFieldType.esriFieldTypeGeometry) {
                        pField = pFields.get_Field(i);
                        break;
                    }
                }
                if (pField == null) {
                    return;
                }
                IFieldsEdit pFieldEdit = new FieldsClass() as IFieldsEdit;
                pFieldEdit.AddField(pField);
                IIndexEdit pIndexEdit = new IndexClass() as IIndexEdit;
                pIndexEdit.Fields = pFieldEdit as IFields;
                pIndexEdit.Name = "Idx_1";
                pAnalysisFC.AddIndex(pIndexEdit as IIndex);
            }
            catch {
            }
        }

        /// <summary>
        /// Forwards unchanged to Utilities.PassDriveTimeRoadsSettings.
        /// </summary>
        public static void PassDriveTimeRoadsSettings(IDriveTimeRoadsSettings func) {
            Utilities.PassDriveTimeRoadsSettings(func);
        }

        /// <summary>
        /// Finds the GP function behind a model element: the first process depending on it, then
        /// its tool, which must be a function tool. Returns null at any step that yields nothing,
        /// including tools that do not implement IGPFunctionTool.
        /// </summary>
        public static IGPFunction GetGPFunction(IMdElement mdElement) {
            if (mdElement == null) {
                return null;
            }
            IMdProcess mdProcess = GetMdProcess(mdElement);
            if (mdProcess != null) {
                IGPTool theTool = mdProcess.Tool;
                IGPFunctionTool funcTool = theTool as IGPFunctionTool;
                if (funcTool != null) {
                    return funcTool.Function;
                }
            }
            return null;
        }

        /// <summary>
        /// Walks forward dependents over the model-contains-variable connection and returns the
        /// first one that is a process, skipping the rest; null when the enumeration is null or
        /// holds no process.
        /// </summary>
        public static IMdProcess GetMdProcess(IMdElement mdElement) {
            if (mdElement == null) {
                return null;
            }
            IEnumMdElement pEnum = mdElement.GetDependents(esriMdDirection.esriMdDirectionForward, esriMdConnectionType.esriMdCTModelContainsVariable);
            if (pEnum != null) {
                IMdElement resultEl = pEnum.Next();
                while (resultEl != null && !(resultEl is IMdProcess)) {
                    resultEl = pEnum.Next();
                }
                return resultEl as IMdProcess;
            }
            return null;
        }

        /// <summary>
        /// Opens or creates a toolbox under parentFolderPath\folderName. Each level is opened first
        /// and created only if opening fails or yields null: the folder on disk, then the toolbox
        /// workspace, then the toolbox. created is true only when the toolbox itself was made, not
        /// when only the folder or workspace was.
        /// </summary>
        public static IGPToolbox GetToolbox(string parentFolderPath, string folderName, string toolboxName, string toolboxAlias, out bool created) {
            created = false;
            string workspacePath = parentFolderPath + "\\" + folderName;
            if (!Directory.Exists(workspacePath)) {
                Directory.CreateDirectory(workspacePath);
            }
            IWorkspaceFactory wsFactory = new ToolboxWorkspaceFactoryClass();
            IToolboxWorkspace pTBWorkspace = null;
            try {
                pTBWorkspace = (IToolboxWorkspace)wsFactory.OpenFromFile(workspacePath, 0);
            }
            catch {
            }
            if (pTBWorkspace == null) {
                // Create takes the parent and folder name separately and returns a name object
                // that must be opened to get the workspace.
                IName newName = (IName)wsFactory.Create(parentFolderPath, folderName, new PropertySetClass(), 0);
                pTBWorkspace = (IToolboxWorkspace)newName.Open();
            }
            IGPToolbox pTBResults = null;
            try {
                pTBResults = pTBWorkspace.OpenToolbox(toolboxName);
            }
            catch {
            }
            if (pTBResults == null) {
                pTBResults = pTBWorkspace.CreateToolbox(toolboxName, toolboxAlias);
                created = true;
            }
            return pTBResults;
        }

        /// <summary>
        /// Wraps the layer as a GP layer value and stores it in the parameter; a null layer leaves
        /// the current value in place. The parameter must support IGPParameterEdit, or the
        /// assignment throws NullReferenceException.
        /// </summary>
        public static void SetFeatureLayer(IFeatureLayer FL, IGPParameter parameter) {
            if (FL == null)
                return;
            IGPLayer gpLayer = m_gpUtilities.MakeGPLayerFromLayer(FL);
            IGPParameterEdit ipGPParameterEdit = parameter as IGPParameterEdit;
            ipGPParameterEdit.Value = (IGPValue)gpLayer;
        }

        /// <summary>
        /// Each boolean setter wraps the flag in a new GPBoolean and stores it in the parameter;
        /// each needs IGPParameterEdit just as SetFeatureLayer does.
        /// </summary>
        public static void SetUseSelectedCustomers(bool useSelected, IGPParameter parameter) {
            IGPParameterEdit ipGPParameterEdit = parameter as IGPParameterEdit;
            IGPBoolean ipBoolean = new GPBooleanClass();
            ipBoolean.Value = useSelected;
            ipGPParameterEdit.Value = ipBoolean as IGPValue;
        }

        public static void SetUseAllZIPs(bool useAll, IGPParameter parameter) {
            IGPParameterEdit ipGPParameterEdit = parameter as IGPParameterEdit;
            IGPBoolean ipBoolean = new GPBooleanClass();
            ipBoolean.Value = useAll;
            ipGPParameterEdit.Value = ipBoolean as IGPValue;
        }

        public static void SetCreateThematicMap(bool create, IGPParameter parameter) {
            IGPParameterEdit ipGPParameterEdit = parameter as IGPParameterEdit;
            IGPBoolean ipBoolean = new GPBooleanClass();
            ipBoolean.Value = create;
            ipGPParameterEdit.Value = ipBoolean as IGPValue;
        }

        /// <summary>
        /// The field name is stored as a GP string value through SetAsText.
        /// </summary>
        public static void SetThematicMapField(string strThField, IGPParameter parameter) {
            IGPParameterEdit ipGPParameterEdit = parameter as IGPParameterEdit;
            IGPValue ipString = new GPStringClass();
            ipString.SetAsText(strThField);
            ipGPParameterEdit.Value = ipString;
        }

        /// <summary>
        /// Builds the minimal field set for a new feature class: an OBJECTID field and a required,
        /// nullable SHAPE polygon field with one spatial grid of size 10, no Z or M, and the given
        /// spatial reference. Always returns true; shapeFieldName returns 'SHAPE' for use when the
        /// class is created.
        /// </summary>
        public static bool CreateBasicFields1(esriGeometryType shapeType, ISpatialReference pSpatialRef, out IFields ppFields, out string shapeFieldName) {
            //create geometry def
            IGeometryDefEdit pGeomDef_h = new GeometryDefClass() as IGeometryDefEdit;
            pGeomDef_h.GeometryType_2 = esriGeometryType.esriGeometryPolygon;
            // One grid level is declared, so only grid index 0 gets a size.
            pGeomDef_h.GridCount_2 = 1;
            pGeomDef_h.set_GridSize(0, 10);
            pGeomDef_h.AvgNumPoints_2 = 2;
            pGeomDef_h.HasM_2 = false;
            pGeomDef_h.HasZ_2 = false;
            pGeomDef_h.SpatialReference_2 = pSpatialRef;

            // create field collection
            IFields flds = new FieldsClass();
            IFieldsEdit flds_edit = (IFieldsEdit)flds;

            // create OID field

            IField fld = new FieldClass();
            IFieldEdit fld_edit = (IFieldEdit)fld;

            fld_edit.Name_2 = "OBJECTID";
            fld_edit.AliasName_2 = "OBJECTID";
            fld_edit.Type_2 = esriFieldType.esriFieldTypeOID;
            flds_edit.AddField(fld);

            //create shape field
            shapeFieldName = "SHAPE";
            fld = new FieldClass();
            fld_edit = fld as IFieldEdit;

            fld_edit.Name_2 = shapeFieldName;
            fld_edit.IsNullable_2 = true;
            fld_edit.Type_2 = esriFieldType.esriFieldTypeGeometry;
            fld_edit.GeometryDef_2 = (IGeometryDef)pGeomDef_h;
            fld_edit.Required_2 = true;
            flds_edit.AddField(fld);

            ppFields = flds;
            return true;
        }

        /// <summary>
        /// Overload for callers that don't need the shape field name.
        /// </summary>
        public static bool CreateBasicFields1(esriGeometryType shapeType, ISpatialReference pSpatialRef, out IFields ppFields) {
            string shapeFieldName;
            return CreateBasicFields1(shapeType, pSpatialRef, out ppFields, out shapeFieldName);
        }

        /// <summary>
        /// Merges all features of tempFC into one geometry by running Dissolve with no dissolve
        /// fields, reading the first output feature's shape and deleting the temporary output. Tool
        /// errors surface as BAGPException from RunGPDissolve; a failure to read the result also
        /// raises BAGPException, but only after cleanup.
        /// </summary>
        public static IGeometry GeometryByGPDissolve(IFeatureClass tempFC, ISpatialReference spatialReference)
        {
            IGeometry tempGeometry = null;

            IFeatureClass outFC = RunGPDissolve(tempFC, null, null);

            IFeature dissolvedFeature = null;
            IFeatureCursor iFeatureCursor = null;
            try
            {
                iFeatureCursor = outFC.Search(null, false);
            }
            catch
            {
                throw new BAGPException(GPMessageIDs.GPM_DISSOLVE_CANT_GET_RESULT_FEATURE);
            }
            try
            {
                dissolvedFeature = iFeatureCursor.NextFeature();
            }
            finally
            {
                if (iFeatureCursor != null)
                {
                    // The cursor is released as soon as the one feature is read, so it does not
                    // keep the output open while the dataset is deleted below.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(iFeatureCursor);
                }
            }
            // Reading the shape and throwing are split so the temporary output is deleted first;
            // its name is fixed, so a leftover copy could clash with the next dissolve in that
            // workspace.
            bool shapeRead = true;
            try
            {
                // If the input was empty, dissolvedFeature is null and this surfaces as error
                // 80077, after the output is removed below.
                tempGeometry = (IGeometry)dissolvedFeature.ShapeCopy;
            }
            catch
            {
                shapeRead = false;
            }

            //remove junk
            try
            {
                // Deletion failures are ignored; a geometry already read came from ShapeCopy and
                // stays valid after the dataset is gone.
                IDataset dataSetTemp = null;
                if (outFC != null)
                {
                    dataSetTemp = (IDataset)outFC;
                    if (dataSetTemp != null)
                    {
                        DBUtilities.DeleteDataset(dataSetTemp);
                    }
                }
            }
            catch { }

            if (!shapeRead)
                throw new BAGPException(GPMessageIDs.GPM_DISSOLVE_CANT_OPEN_GEOMETRY);

            return tempGeometry;
        }

        public static IFeatureClass RunGPDissolve(IFeatureClass tempFC, IFields dissolveFields, IFields statisticsFields)
        {
            return RunGPDissolve(tempFC, dissolveFields, statisticsFields, true);
        }

        /// <summary>
        /// Configures and runs the Dissolve system tool on tempFC and opens its output, always
        /// named temp_Dissolve in the input's workspace. Parameters are matched by name while
        /// walking ParameterInfo; dissolve and statistics fields are set only when non-empty,
        /// otherwise the tool defaults apply and all features merge into one. Failures inside are
        /// rethrown as BAGPException with the build-geometry id, the specific exception as inner
        /// one. The caller owns the returned output; GeometryByGPDissolve deletes it after use.
        /// </summary>
        public static IFeatureClass RunGPDissolve(IFeatureClass tempFC, IFields dissolveFields, IFields statisticsFields, bool useFirst)
        {
            IFeatureClass resultFC = null;
            IGPFunction gpFunction = null;
            try
            {
                try
                {
                    // Create and initialize the Tool
                    IFeatureClassName output = new FeatureClassNameClass();
                    // The tool is created late-bound from its ProgID; a null instance stops here
                    // with a BAException.
                    Type pType = Type.GetTypeFromProgID("esriGeoprocessing.GPDissolve");
                    gpFunction = Activator.CreateInstance(pType) as IGPFunction;
                    if (gpFunction == null)
                    {
                        throw new BAException("Failed to create instance of `esriGeoprocessing.GPDissolve` class");
                    }

                    IArray parameters = null;
                    try
                    {
                        parameters = gpFunction.ParameterInfo;
                        for (int i = 0; i < parameters.Count; i++)
                        {
                            // initializes parameters with default Valus
                            IGPParameter param = parameters.get_Element(i) as IGPParameter;
                            // in_features takes a data element built from the dataset's file path
                            // rather than the feature class object, and stays null when tempFC is
                            // null or not a dataset.
                            if (param.Name == "in_features")
                            {
                                IGPValue gpValue = null;
                                if (tempFC != null)
                                {
                                    IDataset dataset = tempFC as IDataset;
                                    if (dataset != null)
                                    {
                                        string path = DBUtilities.GetDatasetFilePath(dataset);
                                        gpValue = m_gpUtilities.CreateParameterValue(path, new DEFeatureClassTypeClass(), esriGPParameterDirection.esriGPParameterDirectionInput);
                                        IDEFeatureClass deFC = gpValue as IDEFeatureClass;
                                        // When the element reports no shape type, the input's
                                        // workspace folder is refreshed through the desktop
                                        // utilities if any are present; the value built above is
                                        // still passed on.
                                        if (deFC.ShapeType == esriGeometryType.esriGeometryNull)
                                        {
                                            IWorkspace ws = dataset.Workspace;
                                            if (Utilities.DesktopUtilities != null)
                                            {
                                                Utilities.DesktopUtilities.RefreshFolder(ws.PathName);
                                            }
                                        }
                                    }
                                }
                                ((IGPParameterEdit)param).Value = gpValue;
                            }
                            if (param.Name == "out_feature_class")
                            {
                                // The output is described twice: as a FeatureClassName used
                                // afterwards to open the result, and as a data element packed into
                                // the parameter for the tool. Both point to temp_Dissolve in the
                                // input's workspace, so tempFC must be a non-null dataset, or this
                                // fails as GPM_DISSOLVE_CANT_SET_PARAMS.
                                IDataset theInputFC = tempFC as IDataset;
                                IWorkspace ipWS1 = theInputFC.Workspace;
                                IDatasetName dsname = output as IDatasetName; 
                                dsname.Name = "temp_Dissolve";
                                IDataset dataset1 = ipWS1 as IDataset;
                                dsname.WorkspaceName = dataset1.FullName as IWorkspaceName;
                                IGPValue outputDE = new DEFeatureClassClass();
                                outputDE.SetAsText(ipWS1.PathName + "\\" + "temp_Dissolve");
                                IGPUtilities gputil = new GPUtilitiesClass();
                                gputil.PackGPValue(outputDE, param);
                            }

                            // Each dissolve field becomes one member of a multivalue of field
                            // values; the IField object itself is cast to a GP value.
                            if (param.Name == "dissolve_field" && dissolveFields != null && dissolveFields.FieldCount > 0)
                            {
                                // Create a multivalue fields list;
                                IGPMultiValueType multivalueType = new GPMultiValueTypeClass();
                                multivalueType.MemberDataType = new FieldTypeClass();
                                IGPMultiValue fieldValues = ((IGPDataType)multivalueType).CreateValue("") as IGPMultiValue;
                                for (int fieldIndex = 0; fieldIndex < dissolveFields.FieldCount; fieldIndex++)
                                {
                                    IField curField = dissolveFields.get_Field(fieldIndex);
                                    fieldValues.AddValue((IGPValue)curField);
                                }
                                ((IGPParameterEdit)param).Value = (IGPValue)fieldValues;
                            }

                            // Statistics are a two-column value table, field then statistic name,
                            // with one row per field.
                            if (param.Name == "statistics_fields" && statisticsFields != null && statisticsFields.FieldCount > 0)
                            {
                                IGPValueTable pValueTable = new GPValueTableClass();
                                pValueTable.AddDataType(new FieldTypeClass());
                                pValueTable.AddDataType(new GPStringTypeClass());
                                for (int fieldIndex = 0; fieldIndex < statisticsFields.FieldCount; fieldIndex++)
                                {
                                    IArray valueArray = new ESRI.ArcGIS.esriSystem.ArrayClass();
                                    IField curField = statisticsFields.get_Field(fieldIndex);
                                    valueArray.Add((IGPValue)curField);
                                    IGPValue pGPValue = new GPStringClass();
                                    // SUM is used only when useFirst is false and the field is
                                    // numeric; other fields get FIRST. With useFirst false, an
                                    // integer count field gets SUM and a name field gets FIRST.
                                    if (useFirst || !DBUtilities.IsFieldNumeric(curField))
                                    {
                                        pGPValue.SetAsText("FIRST");
                                    }
                                    else
                                    {
                                        pGPValue.SetAsText("SUM");
                                    }

                                    valueArray.Add(pGPValue);
                                    pValueTable.AddRecord(valueArray);
                                }
                                ((IGPParameterEdit)param).Value = (IGPValue)pValueTable;
                            }
                        }
                    }
                    catch
                    {
                        // Any error while reading or filling parameters, including a parameter
                        // element that is not an IGPParameter, is reported as this single id.
                        throw new BAGPException(GPMessageIDs.GPM_DISSOLVE_CANT_SET_PARAMS);
                    }

                    // Validation runs with updateValues true, letting the tool update dependent
                    // parameter values; messages are inspected only above warning severity, and
                    // the first error description is thrown.
                    IGPMessages gpMessages = gpFunction.Validate(parameters, true, null);
                    if (gpMessages.MaxSeverity > esriGPMessageSeverity.esriGPMessageSeverityWarning)
                    {
                        for (int j = 0; j < gpMessages.Count; j++)
                        {
                            IGPMessage message = gpMessages.GetMessage(j);
                            if (message.IsError())
                            {
                                throw new BAGPUserInfoException(GPMessageIDs.GPM_DISSOLVE_ERROR, null, message.Description);
                            }
                        }
                    }

                    // A fresh message list is used for Execute so validation messages are not
                    // checked a second time.
                    gpMessages = new GPMessagesClass();

                    // perform Execute

                    try
                    {
                        gpFunction.Execute(parameters, null, null, gpMessages);
                    }
                    catch (Exception ex)
                    {
                        throw new BAException("Dissolve GP tool error: can't perform Execute{}", ex);
                    }

                    if (gpMessages.MaxSeverity > esriGPMessageSeverity.esriGPMessageSeverityWarning)
                    {
                        for (int j = 0; j < gpMessages.Count; j++)
                        {
                            IGPMessage message = gpMessages.GetMessage(j);
                            if (message.IsError())
                            {
                                throw new BAGPUserInfoException(GPMessageIDs.GPM_DISSOLVE_ERROR, null, message.Description);
                            }
                        }
                    }

                    // The result is opened through the name object set up for out_feature_class,
                    // not read back from the tool's output parameter.
                    resultFC = ((IName)output).Open() as IFeatureClass;
                }
                catch (Exception ex)
                {
                    // This catch also wraps the BAGPException and BAGPUserInfoException thrown
                    // above, so callers always see GPM_DISSOLVE_CANT_BUILD_GEOMETRY with the
                    // specific error as inner exception.
                    throw new BAGPException(GPMessageIDs.GPM_DISSOLVE_CANT_BUILD_GEOMETRY, ex);
                }
            }
            finally
            {
                if (gpFunction != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(gpFunction);
                }
            }
            return resultFC;
        }

        /// <summary>
        /// Gives each customer ID in custField its own marker colour through a unique-value
        /// renderer and installs it on the layer. With assignedIDs null the IDs are collected from
        /// every displayed feature; a given set is used as it is. Values not in the set, and all
        /// features when the set is empty, draw with the default customer symbol.
        /// </summary>
        public static void CreateSymbols(IGeoFeatureLayer custGFL, string custField, HashSet<string> assignedIDs) {
            // INIT Fields
            IFeatureClass custFC = custGFL.DisplayFeatureClass;
            // custField must exist when IDs are collected from features, since a missing field
            // gives index -1.
            int idFieldIndex = custFC.Fields.FindField(custField);

            IQueryFilter queryFilter = new QueryFilterClass();
            IFeatureCursor cursor = custGFL.SearchDisplayFeatures(queryFilter, true);

            // create a color ramp
            IColorRamp colorRamp = RendererUtilities.GetBAColorRamp("CustomersRamp");
            // A named ramp from the program's style is preferred; otherwise a seeded random ramp
            // over hues 30 to 240, saturation 5 to 90 and value 30 to 100 is used.
            if (colorRamp == null) {
                IRandomColorRamp randomColorRamp = new RandomColorRampClass();
                randomColorRamp.MinSaturation = 5;
                randomColorRamp.MaxSaturation = 90;
                randomColorRamp.MinValue = 30;
                randomColorRamp.MaxValue = 100;
                randomColorRamp.StartHue = 30;
                randomColorRamp.EndHue = 240;
                randomColorRamp.UseSeed = true;
                colorRamp = randomColorRamp;
            }

            IUniqueValueRenderer uvRenderer = new UniqueValueRendererClass();
            IMarkerSymbol customerSymbol = CreateCustomerSymbol();
            uvRenderer.FieldCount = 1;
            uvRenderer.set_Field(0, custField);
            uvRenderer.DefaultSymbol = customerSymbol as ISymbol;
            uvRenderer.UseDefaultSymbol = true;

            if (assignedIDs == null) {
                assignedIDs = new HashSet<string>();
                IFeature feature = cursor.NextFeature();
                while (feature != null) {
                    // Values are keyed by their ToString text and the HashSet drops duplicates, so
                    // N features with K distinct IDs give K entries.
                    string val = feature.get_Value(idFieldIndex).ToString();
                    assignedIDs.Add(val);
                    feature = cursor.NextFeature();
                }
            }

            IEnumColors colors = null;
            if (assignedIDs.Count != 0) {
                // The ramp is sized to the number of IDs so each ID gets one colour, taken in the
                // set's enumeration order.
                colorRamp.Size = assignedIDs.Count;
                bool ok;
                colorRamp.CreateRamp(out ok);

                colors = colorRamp.Colors;
                colors.Reset();

                foreach (string id in assignedIDs) {
                    // A new symbol is made for each value because its Color is set before it is
                    // handed to AddValue.
                    IMarkerSymbol copiedSymbol = CreateCustomerSymbol();
                    copiedSymbol.Color = colors.Next();
                    uvRenderer.AddValue(id, custField, copiedSymbol as ISymbol);
                }
            }

            uvRenderer.ColorScheme = "Custom";
            // Marks field 0 as a string field, matching the string keys added above.
            uvRenderer.set_FieldType(0, true);
            custGFL.Renderer = uvRenderer as IFeatureRenderer;
            custGFL.DisplayField = custField;
        }

        /// <summary>
        /// Returns the style's customer marker when present, else a 4-point circle marker.
        /// </summary>
        static private IMarkerSymbol CreateCustomerSymbol() {
            IMarkerSymbol customerSymbol = RendererUtilities.GetBASymbol("CustomerSymbol", "Marker Symbols") as IMarkerSymbol;
            if (customerSymbol == null) {
                ISimpleMarkerSymbol simMarkerSymbol = new SimpleMarkerSymbolClass();
                simMarkerSymbol.Style = esriSimpleMarkerStyle.esriSMSCircle;
                simMarkerSymbol.Size = 4;
                customerSymbol = simMarkerSymbol;
            }
            return customerSymbol;
        }

        /// <summary>
        /// Returns the ScratchWorkspace environment value as text, or an empty string when there is
        /// no environment manager or the lookup throws or finds nothing.
        /// </summary>
        public static string GetScratchWorkspacePath(IGPEnvironmentManager envManager) {
            if (envManager == null) {
                return string.Empty;
            }

            IGPEnvironment gpEnvironment = null;
            try {
                gpEnvironment = envManager.FindEnvironment("ScratchWorkspace");
            }
            catch {
            }
           
            if (gpEnvironment == null) {
                return string.Empty;
            }
            IGPValue gpValue = m_gpUtilities.UnpackGPValue(gpEnvironment);

            return gpValue.GetAsText();
        }

        /// <summary>
        /// Replaces %name% references in the value's text with the text of the GP environment of
        /// that name. Pairs of % are taken left to right from the original text, so in '%a%b%c%'
        /// the names a and c are looked up and b is left alone. Names that resolve to no
        /// environment stay in place; when looking up scratchFolder (any case) throws,
        /// scratchWorkspace is tried instead. Example: '%scratchWorkspace%\out.shp' with that
        /// environment set to 'X' gives 'X\out.shp'. A null value gives null; a null manager gives
        /// the text unchanged.
        /// </summary>
        public static string GetDecodedGPValue(IGPValue gpValue, IGPEnvironmentManager envManager) {
            if (gpValue == null) {
                return null;
            }
            if (envManager == null) {
                return gpValue.GetAsText();
            }

            string decodedValue = gpValue.GetAsText();
            string sourceValue = decodedValue;
            int startPos = -1;
            int endPos = -1;
            while (true) {
                startPos = sourceValue.IndexOf('%', endPos + 1);
                if (startPos == -1) {
                    break;
                }
                endPos = sourceValue.IndexOf('%', startPos + 1);
                if (endPos == -1) {
                    break;
                }
                startPos++;
                string envName = sourceValue.Substring(startPos, endPos - startPos);

                IGPEnvironment gpEnvironment = null;
                try {
                    gpEnvironment = envManager.FindEnvironment(envName);
                }
                catch {
                    if (string.Compare(envName, "scratchFolder", true) == 0) {
                        try {
                            gpEnvironment = envManager.FindEnvironment("scratchWorkspace");
                        }
                        catch {
                        }
                    }
                }
                if (gpEnvironment != null) {
                    IGPValue envValue = m_gpUtilities.UnpackGPValue(gpEnvironment);
                    string envText = envValue.GetAsText();
                    // Replace works on the decoded copy and replaces every occurrence, while
                    // scanning stays on the untouched source, so inserted text is never rescanned.
                    decodedValue = decodedValue.Replace("%" + envName + "%", envText);
                }
            }
            return decodedValue;
        }

        /// <summary>
        /// MDB and Excel workspace types return false; every other type returns true.
        /// </summary>
        public static bool IsBackgroundExecutionAllowedForWorkspaceType(WorkspaceTypeEx wsType) {
            return wsType != WorkspaceTypeEx.MDB && wsType != WorkspaceTypeEx.Excel;
        }

        public static bool IsX64 {
            get { return false; }
        }

        /// <summary>
        /// Reports only whether the 64-bit background geoprocessing key exists under
        /// HKEY_LOCAL_MACHINE; any registry error gives false.
        /// </summary>
        public static bool IsX64BackgroundProcessingInstalled(out string version, out string buildNumber) {
            version = "";
            buildNumber = "";
            try {
                RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\ESRI\\Desktop Background Geoprocessing (64-bit)");
                return key != null;
            }
            catch {
                return false;
            }
        }

        public static string DefaultPreambleOfSeparateMessageAboutGPWarnings {
            get { return res.localization.IDS_DEFAULT_PREAMBLE_OF_DIALOG_WITH_GP_WARNINGS; }
        }
    }



}
