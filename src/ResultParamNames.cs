/*
 * Defines one abstract holder of public constants: mostly string keys, grouped by #region per
 * wizard or feature area, plus two integer lengths in the Misc region. No code here runs; other
 * code refers to each constant by name and uses its text as the key. The C# compiler copies const
 * values into every referencing assembly at build time, so a changed value reaches other
 * assemblies only after they are rebuilt. Some constants in different regions hold identical text,
 * so each of those pairs names one key rather than two.
 */
using System;

namespace dalraRa.Common
{
    /// <summary>
    /// Being abstract, the class cannot be created with new. Every member is const, and so
    /// implicitly static, so callers write ResultParamNames.NAME and need no instance. A derived
    /// class can also use the names unqualified.
    /// </summary>
    public abstract class ResultParamNames
    {
        #region Common
        /// <summary>
        /// Holds the same text, "ManageAction", as SEG_TG_MANAGE_ACTION in the TargetGroups region,
        /// so the two constants address the same key and cannot be told apart by value.
        /// </summary>
        public const string MANAGE_ACTION = "ManageAction";
        /// <summary>
        /// Equal to SEG_TG_MANAGE_ITEMS. It differs from PRJ_MANAGE_ITEM, whose text is
        /// "ItemToManage", so project management uses its own key.
        /// </summary>
        public const string MANAGE_ITEMS = "ManageItems";
        /// <summary>
        /// The key text is "ItemName", not "Name", and SEG_TG_NAME holds the same text. Code that
        /// matches on the string finds either constant's entry.
        /// </summary>
        public const string NAME = "ItemName";
        /// <summary>
        /// Shares "ItemComments" with SEG_TG_COMMENTS. PRJ_COMMENTS, SEG_STUDIES_COMMENTS and
        /// OUTPUT_ANALYSIS_COMMENSTS each have different text and so are separate keys.
        /// </summary>
        public const string COMMENTS = "ItemComments";
        /// <summary>
        /// "MainWay" is distinct from PRJ_MAIN_WAY ("MainSAWay"), SEG_PROFILES_MAIN_WAY,
        /// SEG_TG_MAIN_WAY and CUSTOM_REPORTS_MAIN_WAY. Each of these is its own key despite the
        /// similar names.
        /// </summary>
        public const string MAIN_WAY = "MainWay";
        /// <summary>
        /// The constant name says item name, but the text is the shorter "DefaultName". Only the
        /// text matters when keys are compared.
        /// </summary>
        public const string DEFAULT_ITEM_NAME = "DefaultName";
        public const string DEFAULT_REPORT_NAME = "DefaultReportName";
        /// <summary>
        /// CATEGORY maps to "CurrentCategoryName" and SUBCATEGORY maps to "CurrentOptionName", so
        /// the constant names and key texts do not line up word for word.
        /// </summary>
        public const string CATEGORY = "CurrentCategoryName";
        public const string SUBCATEGORY = "CurrentOptionName";
        public const string BASE_DATASET = "BaseDataset";

        /// <summary>
        /// "ProjectName" differs from PRJ_NAME's text "PrjName", so the two are different keys even
        /// though both names mention a project name.
        /// </summary>
        public const string PROJECT_NAME = "ProjectName";

        // This value is set to an IBAStudyAreaProject interface
        public const string FOLDER = "Folder";

        // This value is set to an IBAItem or IBAOutputItem interface
        public const string ITEM = "Item";

        #endregion

        #region Summarization
        /// <summary>
        /// Every key in this region begins with "SO." with a dot. The dot is ordinary text inside
        /// the string and has no special meaning in C#.
        /// </summary>
        public const string SO_APPEND = "SO.AppendToLayer";
        public const string SO_OVERLAYLAYER = "SO.OverlayLayer";
        public const string SO_SELECTED_SUMMARIZATION = "SO.SelectedSummarization";
        /// <summary>
        /// Distinct from SELECTED_FEATURES_ONLY in the GravityModel region, whose text is
        /// "ContoursSelectedFeaturesOnly". The two similar constant names do not share a key.
        /// </summary>
        public const string SO_SELECTED_FEATURES_ONLY = "SO.SelectedFeatresOnly";
        #endregion

        #region BDS
        /// <summary>
        /// The keys from here to BDS_SHARE_GROUPS_LIST start with "BDS.", except
        /// BDS_RELATIVE_PATHS.
        /// </summary>
        public const string BDS_EDIT_EXISTING_BDS_FLAG = "BDS.EditExistingBDSFlag";
        public const string BDS_MAINLAYER = "BDS.MainLayer";
        public const string BDS_MAINLAYER_IDFIELD = "BDS.MainLayerIDField";
        public const string BDS_ADDITIONAL_LAYERS = "BDS.Additional";
        public const string BDS_ADDITIONAL_LAYERS_TO_SUMMARIZE = "BDS.AdditionalToSummarize";
        public const string BDS_ADDITIONAL_IDFIELDS = "BDS.AdditionalIDFieldNames";
        public const string BDS_FILE_NAME = "BDS.FileName";
        public const string BDS_CREATE_INDEX = "BDS.CreateINdex";
        public const string BDS_SELECTED_FIELDS = "BDS.SelectedFields";
        public const string BDS_FIELDS = "BDS.Fields";
        public const string BDS_SELECTED_FRS = "BDS.SelectedFieldRecords";
        public const string BDS_SELECTED_SRS = "BDS.SelectedSumRecords";
        public const string BDS_ALL_FRS = "BDS.AllFieldRecords";
        /// <summary>
        /// BDS_CALCFIELDS and BDS_RESULT_FIELDS sit beside BDS_FIELDS and BDS_SELECTED_FIELDS, and
        /// each has different text, so they are four separate keys.
        /// </summary>
        public const string BDS_CALCFIELDS = "BDS.CalcFields";
        public const string BDS_RESULT_FIELDS = "BDS.ResultFields";
        /// <summary>
        /// Unlike the rest of this region, the text "StoreRelativePaths" has no "BDS." prefix. A
        /// search over key text for "BDS." will not find it.
        /// </summary>
        public const string BDS_RELATIVE_PATHS = "StoreRelativePaths";
        public const string BDS_PUBLISH_BDS = "BDS.PublishBDS";
        public const string BDS_SHARE_ORGANIZATION = "BDS.ShareOrganization";
        public const string BDS_SHARE_GROUPS_LIST = "BDS.ShareGroupsList";

        #endregion

        #region SDC
        /// <summary>
        /// The keys in this region share the "SDC." prefix. Their names and texts line up apart
        /// from SDC_METADATA, whose text ends in "MetadataBackup".
        /// </summary>
        public const string SDC_CREATE_NEW_SDC = "SDC.CreateNewSDC";
        public const string SDC_USE_LOCAL_LAYER = "SDC.UseLocalLayer";
        public const string SDC_PUBLISHED_LAYER_URL = "SDC.PublishedLayerUrl";
        public const string SDC_MANAGE_EXISTING = "SDC.ManageExisting";
        public const string SDC_EXISTING_ID = "SDC.ExistingID";
        public const string SDC_METADATA = "SDC.MetadataBackup";
        public const string SDC_USER_ITEM_INFO = "SDC.UserItemInfo";

        #endregion

        #region Customers
        /// <summary>
        /// "CustomersLayer" differs by one letter from SEG_PROFILES_CUSTOMER_LAYER's
        /// "CustomerLayer". It also differs from CGSR_CUST_LAYER and SS_CUST_LAYER, so these are
        /// four separate keys.
        /// </summary>
        public const string CUST_LAYER = "CustomersLayer";
        /// <summary>
        /// Its text "UseSelectedCustomers" is separate from BOUNDARY_USE_SELECTED
        /// ("UseSelectedFeatures"), RANK_USE_SELECTED and the other per-area use-selected flags.
        /// </summary>
        public const string CUST_USE_SELECTED = "UseSelectedCustomers";
        public const string CUST_ASSIGN_FIELD = "AssignField";
        public const string CUST_CUTOFF = "CutoffCustomers";
        /// <summary>
        /// The constant name is spelled CUTTOFF while its text is "CutoffDistance", so code that
        /// searches for either spelling must allow for both.
        /// </summary>
        public const string CUST_CUTTOFFDISTANCE = "CutoffDistance";
        /// <summary>
        /// The name says hierarchy levels, but the text is "CustSelectedDepths". Lookups go by that
        /// text.
        /// </summary>
        public const string CUST_SELECTED_HIERARCHY_LEVELS = "CustSelectedDepths";
        #endregion

        #region Rings
        public const string USE_EXISTING_FIELD = "UseExistingField";
        public const string DISTANCE_FIELD = "DistanceField";
        /// <summary>
        /// "DistanceUnits" ends in s, while SA_DIST_UNIT is "DistanceUnit" and THRESHOLD_DIST_UNIT
        /// is "ThresholdDistanceUnit", so the three are distinct keys.
        /// </summary>
        public const string DISTANCE_UNITS = "DistanceUnits";
        public const string DISTANCE_CALCULATE_METHOD = "DistanceCalculateMethod";
        public const string USE_CUST_WEIGHT = "UseCustomerWeight";
        public const string CUST_WEIGHT_FIELD = "CustomerWeightField";
        public const string RING_COLLECTION = "RingsDefinition";
        /// <summary>
        /// The text "RingTypeIndex" differs from the constant name RING_TYPE. The value under this
        /// key is addressed by that text.
        /// </summary>
        public const string RING_TYPE = "RingTypeIndex";
        /// <summary>
        /// REMOVE_OVERLAP and DONUT are the only keys in this region whose text is the upper-case
        /// constant name itself. Their neighbours use mixed-case text.
        /// </summary>
        public const string REMOVE_OVERLAP = "REMOVE_OVERLAP";
        public const string DONUT = "DONUT";
        /// <summary>
        /// Holds "AnalysisType", the same text as SITEPROS_ANALYSISTYPE in the SiteProspecting
        /// region, so both constants refer to one key.
        /// </summary>
        public const string RING_ANALYSISTYPE = "AnalysisType";
        public const string RING_USE_CENTROIDS = "UseCentroids";
        public const string CREATE_TRAV = "CreateTraversed";
        public const string JOIN_ATTR = "JoinAttribute";
        #endregion

        #region DriveTimes
        public const string BORDER_SHAPE = "DriveTimeBorderShape";
        /// <summary>
        /// The text "Solver_ID" contains an underscore, unlike the other drive-time keys, which are
        /// single mixed-case words.
        /// </summary>
        public const string SOLVER_ID = "Solver_ID";
        public const string TRAVEL_MODE = "TravelMode";
        public const string TIME_OF_DAY_OPTIONS = "TimeOfDayOptions";
        #endregion

        #region MeanCentre
        public const string MEAN_MAKE_CLUSTERS = "MakeClusters";
        public const string MEAN_CLUSTERS_COUNT = "ClustersCount";
        /// <summary>
        /// The three MEAN_CONSTANT_MEAN_POINTS keys differ only in their endings: "LayerName",
        /// "LayerIdx" and "Layer". Each is a separate key.
        /// </summary>
        public const string MEAN_CONSTANT_MEAN_POINTS_LAYER_NAME = "ConstantMeanPointsLayerName";
        public const string MEAN_CONSTANT_MEAN_POINTS_LAYER_IDX = "ConstantMeanPointsLayerIdx";
        public const string MEAN_CONSTANT_MEAN_POINTS_LAYER = "ConstantMeanPointsLayer";
        #endregion

        #region Stores
        /// <summary>
        /// "StoresLayer" is separate from STORE_PROSPECTING_LAYER,
        /// MEASURE_CANNIBALIZATION_STORE_LAYER and NEW_STORE_LAYER.
        /// </summary>
        public const string STORE_LAYER = "StoresLayer";
        public const string STORE_IDFIELD = "StoresIDField";
        public const string STORE_NAMEFIELD = "StoresNameField";
        /// <summary>
        /// The name says using way, but the text is "StoresWay".
        /// </summary>
        public const string STORE_USINGWAY = "StoresWay";
        /// <summary>
        /// "StoresIDValue" differs from STORE_ID ("StoreID") in the GravityModel region and from
        /// STORE_IDFIELD ("StoresIDField").
        /// </summary>
        public const string STORE_SINGLEID = "StoresIDValue";
        #endregion

        #region GlobalDemographyProfiling
        /// <summary>
        /// THRESHOLD_LAYER, THRESHOLD_POPFIELD and THRESHOLD_METHOD all begin with "ThresholdLayer"
        /// in their text. THRESHOLD_DIST_UNIT begins with "ThresholdDistance".
        /// </summary>
        public const string THRESHOLD_LAYER = "ThresholdLayer";
        public const string THRESHOLD_POPFIELD = "ThresholdLayerPopulationField";
        public const string THRESHOLD_METHOD = "ThresholdLayerMethod";
        public const string THRESHOLD_DIST_UNIT = "ThresholdDistanceUnit";
        /// <summary>
        /// The CP_ prefix in the name has no match in the text "InputFieldsToProfile".
        /// </summary>
        public const string CP_FIELDS_TO_PROFILE = "InputFieldsToProfile";
        #endregion

        #region Boundaries
        /// <summary>
        /// "BoundaryShape" is distinct from BORDER_SHAPE's "DriveTimeBorderShape" and from
        /// SA_SHAPE's "SAShape".
        /// </summary>
        public const string IN_BOUNDARY_SHAPE = "BoundaryShape";
        #endregion

        #region TradeAreas
        /// <summary>
        /// "TradeAreaLayer" is the same text as TRADE_AREA_LAYER in the Assignment region, so both
        /// constants name one key.
        /// </summary>
        public const string TA_TRADEAREA_LAYER = "TradeAreaLayer";
        /// <summary>
        /// "TAStoreIDField" is separate from MEASURE_CANNIBALIZATION_TA_STORE_ID_FIELD and from
        /// BOUNDARY_STOREIDFIELD.
        /// </summary>
        public const string TA_STOREID_FIELD = "TAStoreIDField";
        public const string TA_CENTERS_LAYER = "CentersLayer";
        public const string TA_CENTERS_LAYER_NAME = "CentersLayerName";
        public const string TA_CENTERS_FIELD_NAME = "CentersFieldName";
        public const string TA_ATTRACTIVENESS_METHOD = "AttractivenessMethod";
        public const string TA_ATTRACTIVENESS_FLDNAME = "AttractivenessFieldName";
        public const string TA_BOUNDARY_VALUE = "BoundaryValue";
        public const string TA_MONITOR_ACTION = "MonitorTradeAreaAction";
        #endregion

        #region SiteProspecting
        /// <summary>
        /// "Longitude" and "Latitude" are bare words, separate from CSL_LONGITUDE_FIELD and
        /// CSL_LATITUDE_FIELD, whose texts start with "CS_".
        /// </summary>
        public const string SITEPROS_LONG = "Longitude";
        public const string SITEPROS_LAT = "Latitude";
        /// <summary>
        /// Same text as RING_ANALYSISTYPE, so a value stored under one constant is found under the
        /// other.
        /// </summary>
        public const string SITEPROS_ANALYSISTYPE = "AnalysisType";
        public const string SITEPROS_TA_ITEM = "TradeAreaItem";
        public const string SITEPROS_POINT = "Point";
        public const string SITEPROS_ADDRESS = "Address"; // Type of single site - Address/Point
        /// <summary>
        /// "SelectedAddresses" is separate from STORE_PROSPECTING_ADDRESS_FIELDS and from
        /// CSL_ADDRESSES_COLLECTION.
        /// </summary>
        public const string SITEPROS_SELECTED_ADDRESSES = "SelectedAddresses";
        #endregion
        #region StoreProspecting

        /// <summary>
        /// Each key in this region spells out the full "StoreProspecting" prefix in its text.
        /// </summary>
        public const string STORE_PROSPECTING_LAYER = "StoreProspectingLayer";
        public const string STORE_PROSPECTING_FIELD_NAME = "StoreProspectingFieldName";
        public const string STORE_PROSPECTING_SELECTED_FEATURES = "StoreProspectingSelectedFeatures";
        public const string STORE_PROSPECTING_TABLE_LOCATION_WAY = "StoreProspectingTableLocationWay";
        public const string STORE_PROSPECTING_ADDRESS_FIELDS = "StoreProspectingAddressFields";

        #endregion

        #region DistanceDecay

        /// <summary>
        /// Every key text in this region starts with "DistanceDecay".
        /// </summary>
        public const string DISTANCE_DECAY_AREA_CREATION_WAY = "DistanceDecayAreaCreationWay";
        public const string DISTANCE_DECAY_DATA_FIELD = "DistanceDecayDataField";

        /// <summary>
        /// Two keys carry the longer "DistanceDecayMarketPenetration" prefix. They are still
        /// separate from the keys in the MarketPenetration regions.
        /// </summary>
        public const string DISTANCE_DECAY_MARKET_PENETRATION_SOURCE_LAYER = "DistanceDecayMarketPenetrationSourceLayer";
        public const string DISTANCE_DECAY_MARKET_PENETRATION_CALCULATION_WAY = "DistanceDecayMarketPenetrationCalculationWay";
        public const string DISTANCE_DECAY_BASE_FIELDS = "DistanceDecayBaseFields";
        public const string DISTANCE_DECAY_RESULTANT_FIELDS = "DistanceDecayResultantFields";

        #endregion

        #region MarketPenetration

        /// <summary>
        /// The text is "TMCUsesFieldNotSummarization", and
        /// MARKET_PENETRATION_TMC_SUMMARIZATION_NAME is a separate key.
        /// </summary>
        public const string MARKET_PENETRATION_TMC_FIELD_NOT_SUMMARIZATION = "TMCUsesFieldNotSummarization";
        public const string MARKET_PENETRATION_TMC_FIELD_NAME = "TMCFieldName";
        /// <summary>
        /// The name says geography layer but the text is "GeographyLevel". That text differs from
        /// SS_GL_LAYER's "SSGeographyLevelLayer".
        /// </summary>
        public const string MARKET_PENETRATION_GEOGRAPHY_LAYER = "GeographyLevel";
        public const string MARKET_PENETRATION_TMC_SUMMARIZATION_NAME = "TMCSummarizationName";

        #endregion

	    #region Misc
        /// <summary>
        /// "AddLayerToMap" is separate from SEG_PROFILES_ADD_CUSTOMER_LAYER_TO_THE_MAP
        /// ("AddCustomerLayerToTheMap").
        /// </summary>
        public const string ADD_LAYER_TO_MAP = "AddLayerToMap";

        /// <summary>
        /// These two constants are int, not string keys. The second, 40, is twice the first, 20.
        /// Being const, both values are copied into callers at build time.
        /// </summary>
        public const int AREA_ID_FIELD_LENGTH = 20;
        public const int AREA_DESC_FIELD_LENGTH = 40;
        #endregion

        #region Reports

        /// <summary>
        /// "CustomReportsWay" is separate from MAIN_WAY and the other per-area way keys.
        /// </summary>
        public const string CUSTOM_REPORTS_MAIN_WAY = "CustomReportsWay";
        public const string REPORTS_TYPE = "ReportType";
        /// <summary>
        /// The short text "Boundaries" is distinct from SEG_PROFILES_BOUNDARY_NAME and from the
        /// other boundary keys below.
        /// </summary>
        public const string BOUNDARIES_COLLECTION = "Boundaries";
        public const string ONE_BOUNDARY_SELECTED = "OneBoundarySelected";
        public const string BOUNDARY_LAYER = "BoundaryLayer";
        public const string BOUNDARY_USE_SELECTED = "UseSelectedFeatures";
        /// <summary>
        /// "DataLayer" and REPORT_DATA_LAYER_PATH's "DataLayerPath" are separate keys.
        /// </summary>
        public const string REPORT_DATA_LAYER = "DataLayer";
        public const string REPORT_DATA_LAYER_PATH = "DataLayerPath";
        /// <summary>
        /// The five boundary-field keys that follow all start with "BoundaryLayer" in their text
        /// and differ only in what follows.
        /// </summary>
        public const string BOUNDARY_IDFIELD = "BoundaryLayerUniqueIDField";
        public const string BOUNDARY_STOREIDFIELD = "BoundaryLayerStoreIDField";
        public const string BOUNDARY_HEADER1_FIELD = "BoundaryLayerHeader1Field";
        public const string BOUNDARY_HEADER2_FIELD = "BoundaryLayerHeader2Field";
        public const string BOUNDARY_STORE_NAME_FIELD = "BoundaryLayerStoreNameField";
        public const string BOUNDARY_RINGIDFIELD = "BoundaryLayerRingIDField";
        public const string SELECTED_TEMPLATES = "SelectedReportTemplates";
        public const string REPORT_CREATION_ACTIONS = "ReportCreationActions";
        public const string REPORT_INSERT_MAP = "ReportInsertMap";
        public const string REPORT_EXPORT_PATH = "ReportExportPath";
        public const string REPORT_EXPORT_FORMAT = "ReportExportFormat";
        public const string REPORT_EXPORT_DATA_FORMAT = "ReportExportDataFormat";
        public const string SPECIAL_REPORT_TYPE = "SpecialReportType";
        public const string PRINTER_NAME = "PrinterName";
        /// <summary>
        /// PRINTER_COLLATE_COPIES and PRINTER_NUMBER_OF_COPIES drop the "Printer" word from their
        /// text: they are "CollateCopies" and "NumberOfCopies".
        /// </summary>
        public const string PRINTER_COLLATE_COPIES = "CollateCopies";
        public const string PRINTER_NUMBER_OF_COPIES = "NumberOfCopies";
        public const string WINDROSE_SECTORS_NUMBER = "WindRoseSectorsNumber";
        /// <summary>
        /// "CreateReports" is separate from RANK_CREATE_REPORT and from the PCA create-report keys.
        /// </summary>
        public const string REPORT_CREATE = "CreateReports";
        #endregion

        #region PCA ItemsExplorer
        public const string EDIT_CLUSTERS = "EditClusters";
        #endregion

        #region PCA actions without reports
        /// <summary>
        /// The PCA regions use a "PCA_" prefix with an underscore rather than the dot used in the
        /// SO, BDS and SDC regions.
        /// </summary>
        public const string PCA_CREATE_FIELD_LIST = "PCA_CreateFieldsList";
        public const string PCA_FIELD_LIST_NAME = "PCA_FieldsListName";
        public const string PCA_SAVE_CLUSTERS_TO_XML_FILE = "PCA_SaveClustersToXmlFile";
        public const string PCA_PATH_OF_CLUSTERS_XML_FILE = "PCA_FilePathOfClustersXmlFile";
        #endregion

        #region PCA Statistical Report
        /// <summary>
        /// The statistical, demographic and comparison report groups each have their own create,
        /// name, title, formats and view keys. No key text is shared between the groups.
        /// </summary>
        public const string PCA_CREATE_STATISTICAL_REPORT = "PCA_CreateStatisticalReport";
        public const string PCA_STATISTICAL_REPORT_NAME = "PCA_StatisticalReportName";
        public const string PCA_STATISTICAL_REPORT_TITLE = "PCA_StatisticalReportTitle";
        public const string PCA_STATISTICAL_REPORT_FORMATS = "PCA_StatisticalReportFormats";
        public const string PCA_VIEW_STATISTICAL_REPORT = "PCA_ViewStatisticalReport";
        #endregion

        #region PCA Demographic Report
        public const string PCA_CREATE_DEMOGRAPHIC_REPORT = "PCA_CreateDemographicReport";
        public const string PCA_DEMOGRAPHIC_REPORT_NAME = "PCA_DemographicReportName";
        public const string PCA_DEMOGRAPHIC_REPORT_TITLE = "PCA_DemographicReportTitle";
        public const string PCA_DEMOGRAPHIC_REPORT_FORMATS = "PCA_DemographicReportFormats";
        public const string PCA_VIEW_DEMOGRAPHIC_REPORT = "PCA_ViewDemographicReport";
        #endregion

        #region PCA Demographic Report Template
        /// <summary>
        /// The template group has only a create key and a name key. It has no title, formats or
        /// view keys.
        /// </summary>
        public const string PCA_CREATE_DEMOGRAPHIC_REPORT_TEMPLATE = "PCA_CreateDemographicReportTemplate";
        public const string PCA_DEMOGRAPHIC_REPORT_TEMPLATE_NAME = "PCA_DemographicReportTemplateName";
        #endregion

        #region PCA Comparison Report
        /// <summary>
        /// The two VCD path keys include "ComparisonReport_" with a second underscore. The other
        /// comparison keys, such as "PCA_ComparisonReportName", do not.
        /// </summary>
        public const string PCA_COMPARISON_REPORT_FIRST_VCD_PATH = "PCA_ComparisonReport_FirstVcdPath";
        public const string PCA_COMPARISON_REPORT_SECOND_VCD_PATH = "PCA_ComparisonReport_SecondVcdPath";
        public const string PCA_CREATE_COMPARISON_REPORT = "PCA_CreateComparisonReport";
        public const string PCA_COMPARISON_REPORT_NAME = "PCA_ComparisonReportName";
        public const string PCA_COMPARISON_REPORT_TITLE = "PCA_ComparisonReportTitle";
        public const string PCA_VIEW_COMPARISON_REPORT = "PCA_ViewComparisonReport";
        public const string PCA_COMPARISON_REPORT_FORMATS = "PCA_ComparisonReportFormats";
        #endregion

        #region MarkePenetration
        /// <summary>
        /// This is one of three regions for market penetration, along with MarketPenetration and
        /// Market Penetration. Their key texts do not overlap.
        /// </summary>
        public const string ADD_DISTANCE_BACK = "AddDistanceBack";
        public const string CREATE_NEW_FIELD = "CreateNewField";
        public const string NEW_DISTANCE_FIELD_NAME = "NewDistanceFieldName";
        /// <summary>
        /// "ReportName" and "ReportTitle" are separate from OUTPUT_REPORT_NAME, DEFAULT_REPORT_NAME
        /// and the PCA report name and title keys.
        /// </summary>
        public const string REPORT_NAME = "ReportName";
        public const string REPORT_TITLE = "ReportTitle";

        #endregion

        #region Symbolizing
        public const string TERRITORY_LEVEL = "TerritoryLevel";
        /// <summary>
        /// "IsTDLayer" is a separate key from TERRITORY_LEVEL.
        /// </summary>
        public const string IS_TDLAYER = "IsTDLayer";

        #endregion

        #region TerritorySettings
        public const string SUMMARIZATION_OPTIONS = "SummarizationOptions";
        public const string CREATE_MAP_SERIES = "CreateMapSeries";
        /// <summary>
        /// "IdFieldName" is separate from FIELD_NAME ("FieldName") and SUBGEO_OID_FIELD_NAME
        /// ("OIDFieldName").
        /// </summary>
        public const string ID_FIELD_NAME = "IdFieldName";
        #endregion

        #region MapSeriesWizard
        public const string HIDE_INACTIVE_TAS = "HideInactiveTAs";
        public const string FEATURES_TO_USE = "FeaturesToUse";
        /// <summary>
        /// "FeatureOID" is distinct from SUBGEO_POLYGONAL_FEATURE_OID and from FS_MASTER_FEAT_ID.
        /// </summary>
        public const string FEATURE_OID = "FeatureOID";
        public const string FIELD_NAME = "FieldName";
        public const string EXPORT_TO_IMAGES = "ExportToImages";
        public const string IMAGES_FOLDER = "ImagesFolder";
        /// <summary>
        /// IMAGE_FORMAT and IMAGE_FORMAT_RESOLUTION differ only by the "Resolution" ending of the
        /// second text.
        /// </summary>
        public const string IMAGE_FORMAT = "ImageFormat";
        public const string IMAGE_FORMAT_RESOLUTION = "ImageFormatResolution";
        #endregion

        #region ReportsPage
        public const string ENABLE_EDITING_NONCUSTOM_REPORTS = "EnableEditingNonCustomReports";
        #endregion

        #region MapSeriesPage
        public const string REPORT_MAP_SERIES_LANDSCAPE_ORIENTATION = "ReportMapSeriesOrientationPortrait";
        public const string REPORT_MAP_SERIES_HEADER_FIELDS = "ReportMapSeriesHeaderFields";
        /// <summary>
        /// The name ends in CHECKSTATE but the text ends in "Checked".
        /// </summary>
        public const string REPORT_MAP_SERIES_HEADER_FIELDS_CHECKSTATE = "ReportMapSeriesHeaderFieldsChecked";
        public const string REPORT_MAP_SERIES_HEADER_ALIASES = "ReportMapSeriesHeaderAliases";
        #endregion

        #region HarveyQualBalanceRation

        /// <summary>
        /// These keys pair a use-selected flag with each of the first and second keys.
        /// HQR_USE_SINGLE_CL and HQR_SINGLE_CL form a separate pair.
        /// </summary>
        public const string HQR_USE_SINGLE_CL = "UseSingleCL";
        public const string HQR_SINGLE_CL = "SingleCL";
        public const string HQR_FIRST_CL = "FirstCL";
        public const string HQR_FIRST_CL_USE_SELECTED = "FirstCLUseSelected";
        public const string HQR_SECOND_CL = "SecondCL";
        public const string HQR_SECOND_CL_USE_SELECTED = "SecondCLUseSelected";
        /// <summary>
        /// "BusinessLayer" is distinct from LOCATOR_BUSINESS_LAYER's "LocatorBusinessLayer".
        /// </summary>
        public const string BUSINESS_LAYER = "BusinessLayer";
        #endregion

        #region PatternReports

        /// <summary>
        /// The pattern texts use underscores, such as "Selected_Pattern" and "Template_Groups",
        /// while PATTERN_PARENT_PAGES and PATTERN_BACK_TO_EDITOR use mixed case with no underscore.
        /// </summary>
        public const string PATTERN_ITEM = "Selected_Pattern";
        public const string PATTERN_BDS = "Selected_BDS";
        public const string PATTERN_FIELDS = "Selected_Fields";
        public const string PATTERN_GROUPS = "Template_Groups";
        public const string PATTERN_FOLDER = "Template_Folder";
        public const string PATTERN_FORMATTING = "Template_Formatting";
        public const string PATTERN_LOGO_PATH = "Logo_Path";
        public const string PATTERN_PARENT_PAGES = "ParentPages";
        /// <summary>
        /// The name says back to editor and the text says "ReturnToEditor". Matching goes by the
        /// text.
        /// </summary>
        public const string PATTERN_BACK_TO_EDITOR = "ReturnToEditor";

        #endregion

        #region Ranking

        /// <summary>
        /// Every ranking key starts with "Rank" in its text.
        /// </summary>
        public const string RANK_LAYER = "RankLayer";
        public const string RANK_USE_SELECTED = "RankUseSelected";
        public const string RANK_LAYER_FIELD = "RankLayerField";
        public const string RANK_NAME_FIELD = "RankNameField";
        /// <summary>
        /// The name says use percentages but the text is "RankPercentages". RANK_PERCENTAGES_FIELD
        /// adds "Field" and is a separate key.
        /// </summary>
        public const string RANK_USE_PERCENTAGES = "RankPercentages";
        public const string RANK_PERCENTAGES_FIELD = "RankPercentagesField";
        
        /// <summary>
        /// The text "RankUseLimitFeatures" has "Use" in it, though the name does not. It sits
        /// beside RANK_NUM_FEATURES ("RankNumFeatures").
        /// </summary>
        public const string RANK_LIMIT_FEATURES = "RankUseLimitFeatures";
        public const string RANK_NUM_FEATURES = "RankNumFeatures";
        public const string RANK_SELECTED_FEATURES = "RankSelectedFeatures";
        public const string RANK_CREATE_REPORT = "RankCreateReport";
        public const string RANK_IS_USE_ALL_FEAT = "RankIsUseAllFeat";
        public const string RANK_IS_ADDITIONAL_FIELDS = "RankIsAdditionalFields";
        public const string RANK_ADDITIONAL_FIELDS = "RankAdditionalFields";
        public const string RANK_USE_SUMM_OF_RANK = "RankUseSumOfRank";
        public const string RANK_UPDATE_FEATURES = "RankUpdateFeatures";
        public const string RANK_XML_SELECTED = "RankXmlSelected";
        #endregion

        #region BSV
        /// <summary>
        /// The BSV region's key texts all start with "Locator", not with the region name.
        /// </summary>
        public const string LOCATOR_BUSINESS_LAYER = "LocatorBusinessLayer";
        public const string LOCATOR_BUSINESS_LOC_SELECTOR = "LocatorBusinessLocationSelectior";
        public const string LOCATOR_REPORT_FIELDS = "LocatorReportFields";
        /// <summary>
        /// The text ends in "PortraitOrientation".
        /// </summary>
        public const string LOCATOR_REPORT_PORTRAIT = "LocatorReportPortraitOrientation";
        #endregion

        #region CGSR
        /// <summary>
        /// The CGSR and SSSR regions each have their own customer-layer and use-selected keys,
        /// prefixed "CGSR" and "SS", so neither shares a key with CUST_LAYER.
        /// </summary>
        public const string CGSR_CUST_LAYER = "CGSRCustLayer";
        public const string CGSR_CUST_USE_SELECTED = "CGSRCustUseSelected";
        #endregion

        #region SSSR
        public const string SS_CUST_LAYER = "SSCustLayer";
        public const string SS_CUST_USE_SELECTED = "SSCustUseSelected";
        public const string SS_CUST_LAYER_DESCR = "SSCustLayerDescr";
        public const string SS_GL_LAYER = "SSGeographyLevelLayer";
        /// <summary>
        /// Base and target profiles each have a value key and a "Descr" key, which makes four
        /// separate texts.
        /// </summary>
        public const string SS_BASE_PROFILE = "SSBaseProfile";
        public const string SS_TARGET_PROFILE = "SSTargetProfile";
        public const string SS_BASE_PROFILE_DESCR = "SSBaseProfileDescr";
        public const string SS_TARGET_PROFILE_DESCR = "SSTargetProfileDescr";        
        /// <summary>
        /// "SSProfilesBase" is separate from SS_BASE_PROFILE ("SSBaseProfile") despite the similar
        /// words.
        /// </summary>
        public const string SS_PROFILES_BASE = "SSProfilesBase";
        public const string SS_ADD_GROUP = "SSAdditionalGroup";
        public const string SS_ALL_ZIPS = "SSAllZIPs";
        public const string SS_CREATE_THEMATIC_MAP = "SSCreateThematicMap";
        public const string SS_THEMATIC_FIELD = "SSThematicField";

        /// <summary>
        /// SS_THEMATIC_FIELD_INDEX adds "Index" to SS_THEMATIC_FIELD's text, so the two are
        /// separate keys.
        /// </summary>
        public const string SS_THEMATIC_FIELD_INDEX = "SSThematicFieldIndex";
        /// <summary>
        /// SS_INDEX_THRESHOLD and SS_PERCENT_THRESHOLD are distinct from the SEG_STUDIES thresholds
        /// and from DRA_THRESHOLD_VALUE.
        /// </summary>
        public const string SS_INDEX_THRESHOLD = "SSIndexThreshold";
        public const string SS_PERCENT_THRESHOLD = "SSPercentThreshold";
        public const string SS_SORT_SEGMENTS = "SSSortSegments";
        public const string SS_SORT_FIELD = "SSSortField";
        public const string SS_SORT_WAY = "SSSortWay";
        public const string SS_VOLUME_TYPE = "SSVolumeType";
        #endregion


        #region output
        /// <summary>
        /// The output keys all begin with "Output" in their text.
        /// </summary>
        public const string OUTPUT_TO_REPORT = "OutputToReport";
        public const string OUTPUT_REPORT_NAME = "OutputReportName";
        public const string OUTPUT_REPORT_TITLE = "OutputReportTitle";
        /// <summary>
        /// "OutputUseCrystal" is a separate key from OUTPUT_TO_REPORT.
        /// </summary>
        public const string OUTPUT_USE_CRYSTAL = "OutputUseCrystal";
        public const string OUTPUT_TO_ANALYSIS = "OutputToAnalisys";
        public const string OUTPUT_ANALYSIS_NAME = "OutputAnalisysName";
        /// <summary>
        /// The name's COMMENSTS and the text's "Analisys" are spelled as they stand, and code must
        /// use these exact spellings to match.
        /// </summary>
        public const string OUTPUT_ANALYSIS_COMMENSTS = "OutputAnalisysComments";
        #endregion

        #region SA
        /// <summary>
        /// Only SA_SUBTASK_ID and SA_SHAPE carry an "SA" prefix in their text. The others, such as
        /// "RingRadius" and "ZipCodes", are bare.
        /// </summary>
        public const string SA_SUBTASK_ID = "SASubTaskID";
        public const string SA_REGION_COLLECTION = "RegionCollection";
        public const string SA_ZIPCODES = "ZipCodes";
        public const string SA_RINGCENTER = "RingCenter";
        public const string SA_RINGRADIUS = "RingRadius";
        /// <summary>
        /// "DistanceUnit" has no trailing s and differs from DISTANCE_UNITS in the Rings region.
        /// </summary>
        public const string SA_DIST_UNIT = "DistanceUnit";
        public const string SA_MATCH_FIELDS = "MatchFields";
        /// <summary>
        /// "MatchPropertySet" and SA_MATCH_FIELDS's "MatchFields" are separate keys.
        /// </summary>
        public const string SA_MATCH_PROPSET = "MatchPropertySet";
        public const string SA_FROM_MAP = "FromMap";
        public const string SA_SHAPE = "SAShape";
        /// <summary>
        /// The text "CreateNewProjectForNewSA" is longer than the constant name.
        /// </summary>
        public const string SA_CREATE_NEW_PROJ = "CreateNewProjectForNewSA";
        #endregion

        #region BlockExtension

        /// <summary>
        /// Unlike most keys, several of these texts contain spaces, such as "FORCE DEFER" and
        /// "Deferred Task Name". B_DEFER's text "DeferTask" has none.
        /// </summary>
        public const string B_DEFER = "DeferTask";
        public const string B_FORCE_DEFER = "FORCE DEFER";
        public const string B_MAKE_RENAME_WIZARD = "Make Rename Wizard";
        public const string B_RENAME_PAGE_NAME = "Rename Page Name";
        public const string B_DEFERRED_TASK_NAME = "Deferred Task Name";
        /// <summary>
        /// "Existing Deferred Task Name" and B_DEFERRED_TASK_NAME differ only by the leading
        /// "Existing ".
        /// </summary>
        public const string B_EXISTING_DEFERRED_TASK_NAME = "Existing Deferred Task Name";

        #endregion

        #region ProjectManagement
        public const string PRJ_MAIN_WAY = "MainSAWay";
        public const string PRJ_NAME = "PrjName";
        public const string PRJ_COMMENTS = "PrjComments";
        /// <summary>
        /// "SelectedManagementAction" is separate from MANAGE_ACTION's "ManageAction", so project
        /// management does not share that key.
        /// </summary>
        public const string PRJ_MANAGE_ACTION = "SelectedManagementAction";
        public const string PRJ_MANAGE_ITEM = "ItemToManage";
        #endregion

        #region Assignment
        /// <summary>
        /// The name says way but the text is "AssignPageSelected".
        /// </summary>
        public const string ASSIGN_WAY = "AssignPageSelected";
        /// <summary>
        /// Same text as TA_TRADEAREA_LAYER, so one key is named by two constants.
        /// </summary>
        public const string TRADE_AREA_LAYER = "TradeAreaLayer";
        public const string TRADE_AREA_ID_FIELD = "TradeAreaLayerIDField";

        /// <summary>
        /// Only the first two SOLAP texts start with "AssignSolap". The rest, such as
        /// "UseCriterion" and "SalesCriterion", have no prefix.
        /// </summary>
        public const string ASSIGN_SOLAP_DIM_NAME = "AssignSolapDimName";
        public const string ASSIGN_SOLAP_METADATA_READER = "AssignSolapMetadataReader";
        public const string ASSIGN_SOLAP_MULTIPLE_ASSIGNMENTS = "UseMultipleAssignments";
        public const string ASSIGN_SOLAP_USE_CRITERION = "UseCriterion";
        public const string ASSIGN_SOLAP_SINGLE_SALES_FIELD = "SingleSalesField";
        public const string ASSIGN_SOLAP_CRITERION = "SalesCriterion";
        #endregion

        #region CSLayer
        /// <summary>
        /// The two collection texts are upper case with underscores, such as
        /// "CS_ADDRESSES_COLLECTION". The other CS_ texts are mixed case after the prefix.
        /// </summary>
        public const string CSL_ADDRESSES_COLLECTION = "CS_ADDRESSES_COLLECTION";
        public const string CSL_FIELDS_COLLECTION = "CS_FIELDS_COLLECTION";
        public const string CSL_NAME_FIELD = "CS_NameField";
        public const string CSL_ID_FIELD = "CS_IDField";
        public const string CSL_LINK_FIELD = "CS_LinkField";
        public const string CSL_CREATE_NEW_ID_FIELD = "CS_CreateNewIDField";
        public const string CSL_APPEND_SEGMENTATION_CODES = "CS_AppendsegmentationCodes";
        public const string CSL_CREATE_CUSTOMER_PROFILE = "CS_CreateCustomerProfile";
        public const string CSL_CUSTOMER_PROFILE_NAME = "CS_CustomerProfileName";
        /// <summary>
        /// CSL_CREATION_BASE_DATASET_TYPE, CSL_BASE_DATASET_PATH and CSL_BASE_DATASET_LOCATION_TYPE
        /// are three separate keys, and all differ from BASE_DATASET ("BaseDataset").
        /// </summary>
        public const string CSL_CREATION_BASE_DATASET_TYPE = "CS_CreationBaseDatasetType";
        public const string CSL_BASE_DATASET_PATH = "CS_BaseDatasetPath";

        public const string CSL_BASE_DATASET_LOCATION_TYPE = "CS_BaseDatasetLocationType";
        public const string CSL_LONGITUDE_FIELD = "CS_LongitudeField";
        public const string CSL_LATITUDE_FIELD = "CS_LatitudeField";
        /// <summary>
        /// CSL_USE_PICTURE_SYMBOL, CSL_IMAGE_FILE_PATH and CSL_PICTURE_SYMBOL_SIZE are separate
        /// keys with the "CS_" prefix.
        /// </summary>
        public const string CSL_USE_PICTURE_SYMBOL = "CS_UsePictureSymbol";
        public const string CSL_IMAGE_FILE_PATH = "CS_ImageFilePath";
        public const string CSL_PICTURE_SYMBOL_SIZE = "CS_PictureSymbolSize";
        #endregion

        #region Geoprocessing
        /// <summary>
        /// The geoprocessing keys use a "G_" prefix in their text.
        /// </summary>
        public const string G_LOCATOR = "G_Locator";
        public const string G_ADDRESS_ALIASES = "G_AddressAliases";
        #endregion

        #region SegmentationProfiles

        /// <summary>
        /// Most texts here start with "SegmentationProfiles". Those from 474 to 476 use the
        /// singular "SegmentationProfile", and those from 497 to 499 have no prefix.
        /// </summary>
        public const string SEG_PROFILES_MAIN_WAY = "SegmentationProfilesMainWay";
        public const string SEG_PROFILES_COMPONENT_NAME = "SegmentationProfileComponentName";
        public const string SEG_PROFILES_WAS_MODIFIED = "SegmentationProfileWasModified";
        public const string SEG_PROFILES_MODIFIED_DATA = "SegmentationProfileModifiedData";
        public const string SEG_PROFILES_CUST_DATASOURCE = "SegmentationProfilesCustomersDataSource";
        public const string SEG_PROFILES_CUST_LAYER = "SegmentationProfilesCustomersLayer";
        public const string SEG_PROFILES_GEOCODE_LAYER = "SegmentationProfilesGeocodeLayer";
        public const string SEG_PROFILES_CLUSTER_CODED_LAYER = "SegmentationProfilesClusterCodedLayer";
        public const string SEG_PROFILES_CLUSTER_CODE_FIELD = "SegmentationProfilesClusterCodeField";
        public const string SEG_PROFILES_USE_VOLUME_INFO = "SegmentationProfilesUseVolumeInfo";
        public const string SEG_PROFILES_VOLUME_INFO_FIELD = "SegmentationProfilesVolumeInfoField";
        public const string SEG_PROFILES_CUSTOMER_COUNT_FIELD = "SegmentationProfilesCustomerCountField";
        public const string SEG_PROFILES_BASE_NAME = "SegmentationProfilesBaseName";
        /// <summary>
        /// The import keys (datasource, XML path, dataset, survey set and bases) each have their
        /// own text.
        /// </summary>
        public const string SEG_PROFILES_IMPORT_PROFILE_DATASOURCE = "SegmentationProfilesImportProfileDatasource";
        public const string SEG_PROFILES_IMPORT_XML_PROFILE_PATH = "SegmentationProfilesImportXmlProfilePath";
        public const string SEG_PROFILES_IMPORT_PROFILE_DATASET = "SegmentationProfilesImportProfileDataset";
        public const string SEG_PROFILES_IMPORT_SURVEY_PROFILES_SET = "SegmentationProfilesImportSurveyProfilesSet";
        public const string SEG_PROFILES_IMPORT_PROFILE_BASES = "SegmentationProfilesImportProfileBases";
        public const string SEG_PROFILES_SUMMATION_BOUNDARY_LAYER = "SegmentationProfilesSummationBoundaryLayer";
        public const string SEG_PROFILES_SUMMATION_PROFILE_BASE = "SegmentationProfilesSummationProfileBase";
        public const string SEG_PROFILES_SUMMATION_SELECTED_FEATURES = "SegmentationProfilesSummationSelectedFeatures";
        /// <summary>
        /// The text ends "ForEachAreas", while the name ends FOR_EACH_AREA.
        /// </summary>
        public const string SEG_PROFILES_FOR_EACH_AREA = "SegmentationProfilesForEachAreas";
        public const string SEG_PROFILES_NAME_FIELD = "SegmentationProfilesNameField";
        public const string SEG_PROFILES_BOUNDARY_NAME = "SegmentationProfilesBoundaryName";
        public const string SEG_PROFILES_ADD_CUSTOMER_LAYER_TO_THE_MAP = "AddCustomerLayerToTheMap";
        /// <summary>
        /// "CustomerLayer" is one letter short of CUST_LAYER's "CustomersLayer", so the two are
        /// separate keys.
        /// </summary>
        public const string SEG_PROFILES_CUSTOMER_LAYER = "CustomerLayer";
        public const string SEG_PROFILES_VIEW_CUSTOMER_PROFILE = "ViewCustomerProfile";
        #endregion

        #region TargetGroups
        /// <summary>
        /// TargetGroups mixes its own "TargetGroup" keys with four texts (504 to 508) identical to
        /// MANAGE_ACTION, MANAGE_ITEMS, NAME and COMMENTS in the Common region.
        /// </summary>
        public const string SEG_TG_MAIN_WAY = "TargetGroupsMainWay";
        public const string SEG_TG_MANAGE_ACTION = "ManageAction";
        public const string SEG_TG_MANAGE_ITEMS = "ManageItems";
        public const string SEG_TG_COMPONENT_NAME = "TargetGroupComponentName";
        public const string SEG_TG_NAME = "ItemName";
        public const string SEG_TG_COMMENTS = "ItemComments";
        public const string SEG_TG_STRING_REPRESENTATION = "TargetGroupStringRepresentation";
        /// <summary>
        /// The bare texts "UseExistingChart" and "ExistingChartName" have no TargetGroup prefix.
        /// </summary>
        public const string SEG_TG_USE_EXISTING_CHART = "UseExistingChart";
        public const string SEG_TG_CHART_XML_DATA = "TargetGroupChartXmlData";
        public const string SEG_TG_EXISTING_CHART_NAME = "ExistingChartName";
        public const string SEG_TG_DATA = "TargetGroupData";
        #endregion

        #region SegmentationAnalyses

        /// <summary>
        /// All texts in this region begin with "SegAnalysis", whether the constant name says
        /// SEG_ANALYSES or SEG_ANALYSIS.
        /// </summary>
        public const string SEG_ANALYSES_SELECTEDCLUSTERS = "SegAnalysisSelectedClusters";
        /// <summary>
        /// The name says output type, but the text is "SegAnalysisMapOutput".
        /// </summary>
        public const string SEG_ANALYSES_OUTPUTTYPE = "SegAnalysisMapOutput";
        public const string SEG_ANALYSES_SEGLAYER = "SegAnalysisSegmentationLayer";
        public const string SEG_ANALYSES_SEGBASE = "SegAnalysisSegmentationBase";

        /// <summary>
        /// The text includes an apostrophe and underscores, "SegAnalysisExistingChart's_XML_file",
        /// and it must be matched exactly.
        /// </summary>
        public const string SEG_ANALYSES_EXISTING_CHARTS_XML = "SegAnalysisExistingChart's_XML_file";
        public const string SEG_ANALYSES_TARGET_GROUP = "SegAnalysisTargetGroup";

        /// <summary>
        /// The profile keys use an underscore before "Base" and "Target" in their text, unlike
        /// SEG_ANALYSIS_CHARTS_BASE_PROFILE.
        /// </summary>
        public const string SEG_ANALYSES_PROFILE_BASE = "SegAnalysisProfile_Base";
        public const string SEG_ANALYSES_PROFILE_TARGET = "SegAnalysisProfile_Target";

        public const string SEG_ANALYSES_4QUAD_CLUSTERS = "SegAnalysisMap_4QuadClusters";
        public const string SEG_ANALYSIS_CHARTS_TITLE = "SegAnalysisChartsTitle";
        public const string SEG_ANALYSIS_CHARTS_BASE_PROFILE = "SegAnalysisChartsBaseProfile";
        public const string SEG_ANALYSIS_CHARTS_PROFILES = "SegAnalysisChartsProfiles";
        public const string SEG_ANALYSIS_CHARTS_TG = "SegAnalysisChartsTG";
        public const string SEG_ANALYSIS_CHARTS_Y = "SegAnalysisChartsY";
        public const string SEG_ANALYSIS_CHARTS_INDEX_CENTER = "SegAnalysisChartsIndexCenter";
        public const string SEG_ANALYSIS_CHARTS_PRC_CENTER = "SegAnalysisChartsPrcCenter";
        public const string SEG_ANALYSIS_CHARTS_PREFERENCES = "SegAnalysisChartsPreferences";
        public const string SEG_ANALYSIS_SEG_METHOD = "SegAnalysisSegMethod";
        public const string SEG_ANALYSIS_CORE_TARGET = "SegAnalysisCoreTarget";
        public const string SEG_ANALYSIS_DEVELOPMENTAL_TARGET = "SegAnalysisDevelopmantalTarget";

        #endregion

        #region SegmentationStudies

        /// <summary>
        /// The constant names say STUDIES while every text uses the singular "SegmentationStudy".
        /// </summary>
        public const string SEG_STUDIES_SOURCE_ITEM = "SegmentationStudySourceItem";
        public const string SEG_STUDIES_NAME = "SegmentationStudyName";
        public const string SEG_STUDIES_ITEM_OUTPUT_FOLDER = "SegmentationStudyItemOutputFolder";
        public const string SEG_STUDIES_COMMENTS = "SegmentationStudyComments";
        public const string SEG_STUDIES_PRINT_BOOK = "SegmentationStudyPrintBook";
        public const string SEG_STUDIES_TEMPLATE = "SegmentationStudyTemplate";
        /// <summary>
        /// Both thresholds here are separate from SS_INDEX_THRESHOLD and SS_PERCENT_THRESHOLD in
        /// the SSSR region.
        /// </summary>
        public const string SEG_STUDIES_PENETRATON_THRESHOLD = "SegmentationStudyPenetrationThreshold";
        public const string SEG_STUDIES_INDEX_THRESHOLD = "SegmentationStudyIndexThreshold";

        #endregion

        #region DataDrivenAnalysis
        /// <summary>
        /// The texts begin with "DRA", matching the constant prefix.
        /// </summary>
        public const string DRA_MAIN_LAYER = "DRAMainLayer";
        public const string DRA_THRESHOLD_FIELD = "DRAThresholdField";
        public const string DRA_THRESHOLD_VALUE = "DRAThresholdValue";

        /// <summary>
        /// "DRARingRadius" is distinct from SA_RINGRADIUS ("RingRadius") and RADIUS ("Radius").
        /// </summary>
        public const string DRA_RING_RADIUS = "DRARingRadius";
        public const string DRA_SELECTED_FIELDS = "DRASelectedFields";
        #endregion

        #region ThematicMapping
        /// <summary>
        /// Every key in this region starts with "ThematicMapping" in its text.
        /// </summary>
        public const string THEMATIC_MAPPING_LAYER = "ThematicMappingLayer";
        public const string THEMATIC_MAPPING_LAYER_GEOMETRY_TYPE = "ThematicMappingLayerGeometryType";
        /// <summary>
        /// The chart type, color field and size field keys are each tied to point layers through
        /// "Point" in their text.
        /// </summary>
        public const string THEMATIC_MAPPING_POINT_CHART_TYPE = "ThematicMappingPointChartType";
        public const string THEMATIC_MAPPING_POINT_COLOR_FIELD = "ThematicMappingPointColorField";
        public const string THEMATIC_MAPPING_POINT_SIZE_FIELD = "ThematicMappingPointSizeField";
        public const string THEMATIC_MAPPING_FEATURES_FILTER_WAY = "ThematicMappingFeaturesFilterWay";
        public const string THEMATIC_MAPPING_SELECTED_FIELDS = "ThematicMappingSelectedFields";
        public const string THEMATIC_MAPPING_COLOR_SCHEME = "ThematicMappingColorScheme";
        public const string THEMATIC_MAPPING_CLASSIFICATION_SCHEME = "ThematicMappingClassificationScheme";
        public const string THEMATIC_MAPPING_NORMALIZATION_FIELD = "ThematicMappingNormalizationField";
        public const string THEMATIC_MAPPING_COLOR = "ThematicMappingColor";
        /// <summary>
        /// The dot-density field and dot-size keys are separate from the point chart keys above.
        /// </summary>
        public const string THEMATIC_MAPPING_DOT_DENSITY_FIELD = "ThematicMappingDotDensityField";
        public const string THEMATIC_MAPPING_DOT_SIZE = "ThematicMappingDotSize";
        #endregion

        #region MeasureCannibalization
        /// <summary>
        /// This region holds two parallel sets: keys with no suffix and the same keys ending in
        /// "2".
        /// </summary>
        public const string MEASURE_CANNIBALIZATION_TRADE_AREA = "MeasureCannibalizationTradeArea";
        public const string MEASURE_CANNIBALIZATION_TRADE_AREA_ID = "MeasureCannibalizationTradeAreaID";
        public const string MEASURE_CANNIBALIZATION_TRADE_AREA_NAME = "MeasureCannibalizationTradeAreaName";
        public const string MEASURE_CANNIBALIZATION_USE_SELECTED = "MeasureCannibalizationUseSelected";
        public const string MEASURE_CANNIBALIZATION_TRADE_AREA2 = "MeasureCannibalizationTradeArea2";
        public const string MEASURE_CANNIBALIZATION_TRADE_AREA_ID2 = "MeasureCannibalizationTradeAreaID2";
        public const string MEASURE_CANNIBALIZATION_TRADE_AREA_NAME2 = "MeasureCannibalizationTradeAreaName2";
        public const string MEASURE_CANNIBALIZATION_USE_SELECTED2 = "MeasureCannibalizationUseSelected2";
        /// <summary>
        /// The store layer and store ID field keys are separate from STORE_LAYER and STORE_IDFIELD
        /// in the Stores region.
        /// </summary>
        public const string MEASURE_CANNIBALIZATION_STORE_LAYER = "MeasureCannibalizationStoreLayer";
        public const string MEASURE_CANNIBALIZATION_STORE_ID_FIELD = "MeasureCannibalizationStoreIDField";
        public const string MEASURE_CANNIBALIZATION_TA_STORE_ID_FIELD = "MeasureCannibalizationTAStoreIDField";
        public const string MEASURE_CANNIBALIZATION_USE_STORELAYER = "MeasureCannibalizationUseStoreLayer";

        #endregion

        #region FindSimilar

        /// <summary>
        /// All texts start with "FindSimilar".
        /// </summary>
        public const string FS_USE_PCA_BRANCH = "FindSimilarUsingPCABranch";
        public const string FS_SELECTED_FIELDS = "FindSimilarFields";
        public const string FS_SITES_LAYER = "FindSimilarSitesLayer";
        /// <summary>
        /// "FindSimilarBDSID" is distinct from the BDS region keys, which use the "BDS." prefix.
        /// </summary>
        public const string FS_BDS_ID = "FindSimilarBDSID";
        // For Master Site branch
        public const string FS_MASTER_LAYER = "FindSimilarMSLayer";
        public const string FS_MASTER_FEAT_ID = "FindSimilarMasterSiteFeatureID";
        // General for both of algorithm ways
        public const string FS_SITES_RADIUSES = "FindSimilarSitesRadiuses";
        public const string FS_UNITS = "FindSimilarUnits";
        // For EigenBoundaries branch
        public const string FS_USE_PCA_OR_ORD = "FindSimilarUsingPCAOrOrdinaryWay";
        /// <summary>
        /// FS_DEF_EIGEN_BOUND and FS_DEF_EIGEN_BOUND_VAL differ only by the "Value" ending of the
        /// second text.
        /// </summary>
        public const string FS_DEF_EIGEN_BOUND  = "FindSimilarUserDefBounds";
        public const string FS_DEF_EIGEN_BOUND_VAL = "FindSimilarUserDefBoundsValue";
        public const string FS_OUT_FEAT_NUM = "FindSimilarOutputFeaturesNum";
        public const string FS_FIELDS_MAP = "FindSimilarFieldsMap";

        #endregion

        #region SubGeography

        /// <summary>
        /// These texts have no SubGeography prefix, such as "SelectedLayerID" and "OIDFieldName".
        /// </summary>
        public const string SUBGEO_SELECTED_LAYER_ID = "SelectedLayerID";
        public const string SUBGEO_OID_FIELD_NAME = "OIDFieldName";
        public const string SUBGEO_POLYGONAL_FEATURE_OID = "PolygonalFeatureOID";

        public const string SUBGEO_MPA_LAYER = "MPALayer";
        public const string SUBGEO_BOUNDARY_FEATURE_LAYER = "BoundaryFeatureLayer";

        /// <summary>
        /// The MPA ID and name field keys sit beside SUBGEO_MPA_LAYER as three separate texts.
        /// </summary>
        public const string SUBGEO_MPA_ID_FIELD_NAME = "MPAIDFieldName";
        public const string SUBGEO_MPA_NAME_FIELD_NAME = "MPANameFieldName";
        public const string SUBGEO_CALC_RATIOS_OPTION = "CalcRatiosOption";
        public const string SUBGEO_SPATIAL_RELATIONSHIP = "SpatialRelationship";

        #endregion

        #region Benchmarking
        /// <summary>
        /// Most texts start with "Benchmark". BM_ENABLE_BENCHMARKING ("BenchmarkingEnable") and
        /// BM_SKIPPING_TA_FIELDS_SELECTION ("SkippingTAFieldsSelection") do not follow that
        /// pattern.
        /// </summary>
        public const string BM_SELECTED_TA_FIELDS = "BenchmarkTAFields";
        public const string BM_TRADEAREAS_COLLECTION = "BenchmarkTACollections";
        public const string BM_ENABLE_BENCHMARKING = "BenchmarkingEnable";


        public const string BM_USE_WAY = "BenchmarkUseWay";
        public const string       BM_USE_TA = "BenchmarkUseTradeArea"; 
        public const string BM_GENERATE_EXCEL = "BenchmarkGenerateExcel";
        public const string BM_GENERATE_DATABASETABLE = "BenchmarkGenerateDB";
        public const string BM_LAYOUT_WAY = "BenchmarkLayoutWay";
        public const string BM_ADD_LAYERNAME_FIELD = "BenchmarkAddLayerNameField";
        /// <summary>
        /// BM_SORT_TA, BM_SORT_TA_DESCEND and BM_FIELD_FOR_SORT are three separate keys.
        /// </summary>
        public const string BM_SORT_TA = "BenchmarkSortTA";
        public const string BM_SORT_TA_DESCEND = "BenchmarkSortTADescend";
        public const string BM_FIELD_FOR_SORT = "BenchmarkTAFieldForSort";
        public const string BM_EXCLUDE_TA = "BenchmarkExcludeTA";
        public const string BM_SKIPPING_TA_FIELDS_SELECTION = "SkippingTAFieldsSelection";
        #endregion

        #region GridSymbolization
        /// <summary>
        /// The grid texts all start with "Grid".
        /// </summary>
        public const string GRID_CELL_SIZE = "GridCellSize";
        public const string GRID_CELL_UNIT = "GridCellUnit";
        public const string GRID_BDS_LAYER = "GridBDSLayer";
        public const string GRID_SYMBOLIZATION_FIELD = "GridSymbolizationField";
        public const string GRID_ADD_ALL_VISIBLE_BDS_FIELDS = "GridAdAllVisibleBDSFields";
        /// <summary>
        /// GRID_SELECTED_LAYER and GRID_EXTENT_LAYER are separate keys from GRID_BDS_LAYER.
        /// </summary>
        public const string GRID_BOUNDARY_SELECTION_WAY = "GridBoundarySelectionWay";
        public const string GRID_SELECTED_LAYER = "GridSelectedLayer";
        public const string GRID_EXTENT_LAYER = "GridExtentLayer";
        #endregion

        #region GravityModel

        /// <summary>
        /// Several GravityModel texts are short general words, such as "StoreName", "StoreID",
        /// "Radius" and "Exponent". They share no text with the per-area keys elsewhere.
        /// </summary>
        public const string STORE_NAME = "StoreName";
        public const string STORE_ID = "StoreID";
        public const string AREA_DESCRIPTION = "AreaDescription";
        /// <summary>
        /// The text contains a space: "Drawn Polygon".
        /// </summary>
        public const string DRAWN_POLYGON = "Drawn Polygon";
        public const string SALES_POTENTIAL_LAYER = "SalesPotentialLayer";
        public const string SALES_POTENTIAL_FIELD = "SalesPotentialField";
        public const string COMPETITORS_LAYER = "CompetitorsLayer";
        public const string COMPETITORS_ATTRACTIVENESS_FIELD = "CompetitorsAttractivenessField";
        /// <summary>
        /// The text has a space before "Method": "NewStoreSelection Method".
        /// </summary>
        public const string NEW_STORE_SELECTION_METHOD = "NewStoreSelection Method";
        public const string NEW_STORE_POINT = "NewStorePoint";
        public const string NEW_STORE_LAYER = "NewStoreLayer";
        public const string NEW_STORE_ATTRACTIVENESS_FIELD = "NewStoreAttractivenessField";
        public const string ATTRACTIVENESS = "Attractiveness";
        public const string SPATIAL_REFERENCE = "SpatialReference";
        public const string EXPONENT = "Exponent";
        public const string RADIUS = "Radius";
        public const string CONTOURS_LAYER = "ContoursLayer";
        public const string CONTOURS_FIELD = "ContoursField";
        /// <summary>
        /// The name is general, but the text "ContoursSelectedFeaturesOnly" ties it to contours. It
        /// is separate from SO_SELECTED_FEATURES_ONLY.
        /// </summary>
        public const string SELECTED_FEATURES_ONLY = "ContoursSelectedFeaturesOnly";
        public const string CONTOURS_DEFINITION = "ContoursDefinition";
        public const string CONTOURS_TYPE = "ContoursType";
        public const string GRAVITY_MODEL_CREATE_CONTOURS = "GravityModelCreateContours";
        #endregion

        #region Market Penetration

        /// <summary>
        /// This is the third market-penetration region. Its texts start with "MarketPenetration",
        /// unlike the "TMC" texts in the MarketPenetration region.
        /// </summary>
        public const string MARKET_PENETRATION_USE_STORE_ID_FIELD = "MarketPenetrationUseStoreIdField";
        public const string MARKET_PENETRATION_STORE_ID_CUSTOMERS = "MarketPenetrationStoreIdCustomers";
        public const string MARKET_PENETRATION_STORE_ID_AREAS = "MarketPenetrationStoreIdAreas";

        #endregion

        #region Data Driven Experiments

        public const string DATA_DRIVEN_EXP = "DataDrivenExp";
        /// <summary>
        /// "MeanStoreIDField" is separate from STORE_IDFIELD and the other store ID field keys.
        /// </summary>
        public const string MEAN_ST_ID_FIELD = "MeanStoreIDField";

        #endregion

        #region BatchRunner

        /// <summary>
        /// "RepSingleFile" and "IsBoundarySingle" are separate keys from ONE_BOUNDARY_SELECTED.
        /// </summary>
        public const string REP_SINGLE_FILE = "RepSingleFile";
        public const string IS_BOUNDARY_SINGLE = "IsBoundarySingle";

        #region Template params
		/// <summary>
		/// This region is nested inside the BatchRunner region. #region only groups code in the
		/// editor and does not change the key.
		/// </summary>
		public const string USE_ONLINE_DATA = "UseOnlineData";
        #endregion

        #endregion

        /// <summary>
        /// This constant sits outside every region. Its text "DataSourceType" is separate from
        /// SEG_PROFILES_CUST_DATASOURCE and CSL_CREATION_BASE_DATASET_TYPE.
        /// </summary>
        public const string DATASOURCE_TYPE = "DataSourceType";


    }
}
