/*
 * Holds string constants that act as parameter keys, in loose groups that share a name prefix such
 * as RANK_, FS_, IN_SEG_, IN_PCA_ or IN_MP_. The class is abstract and declares no constructor or
 * method, so it only serves as a container for these values and cannot be instantiated itself.
 * Nearly every member is a const, so its text is copied into each compiled caller, and a changed
 * value reaches other assemblies only after they are rebuilt. Several keys hold identical text, so
 * code that holds only the string cannot tell which constant it came from.
 */
namespace dalraRa.Common
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComVisible(false) keeps this type out of COM type libraries, even when its assembly is
    /// marked COM-visible; a derived class can still use the constants without the class-name
    /// prefix.
    /// </summary>
    [ComVisible(false)]
    public abstract class GPFunctionsParamNames
    {
        // Fields
        public const string ADD_ALL_BDS_FIELDS = "AddAllBDSFields";
        public const string AREA_DESC_FIELD = "AreaDescriptionField";
        public const string BDS_FEATURE_LAYER = "BDSFeatureClass";
        /// <summary>
        /// BDS_FEATURE_LAYER holds BDSFeatureClass, while this constant holds BdsFeatureLayerID,
        /// with different casing and wording; names and values here follow no single casing rule,
        /// so each string must be used exactly as written.
        /// </summary>
        public const string BDS_FEATURE_LAYER_ID = "BdsFeatureLayerID";
        public const string BOUNDARY_LAYERS = "Boundaries";
        public const string CREATE_THEMATIC_MAP = "CreateThematicMap";
        /// <summary>
        /// IN_THEMATIC_MAP_FIELD and IN_THEMATIC_FIELD_INDEX hold different strings,
        /// ThematicMapField and ThematicFieldIndex, so one cannot stand in for the other.
        /// </summary>
        public const string IN_THEMATIC_MAP_FIELD = "ThematicMapField";
        public const string IN_THEMATIC_FIELD_INDEX = "ThematicFieldIndex";
        /// <summary>
        /// The value is WeightField; IN_CUSTOMER_WEIGHT_FIELD and IN_CLUSTER_WEIGHT_FIELD_NAME
        /// below are separate keys with their own text.
        /// </summary>
        public const string MEASURE_FIELD = "WeightField";

        /// <summary>
        /// represents input field that will have in output percentages
        /// </summary>
        public const string RANK_FLD_PRC = "PercentageFieldName";

        /// <summary>
        /// use percentages
        /// </summary>
        public const string RANK_PERCETAGES = "UsePercentages";

        /// <summary>
        /// Determines numbers of ranked features on output
        /// </summary>
        public const string RANK_FEAT_NUM = "NumberOfOutputFeatures";

        /// <summary>
        /// Determines wheter use all features from inputLayer to ranking or only selected features
        /// </summary>
        public const string RANK_IS_USE_ALL_FEAT = "UseAllInputFeatures";

        /// <summary>
        /// The keys on either side share one summary but hold distinct strings, UseAllInputFeatures
        /// and UseSelectedFeaturesOnly; this key, IDsOfFeaturesForRanking, is a third, separate
        /// string.
        /// </summary>
        public const string RANK_SELECTED_FEAT = "IDsOfFeaturesForRanking";

        /// <summary>
        /// Determines wheter use all features from inputLayer to ranking or only selected features
        /// </summary>
        public const string RANK_USE_SELECTED_FEAT = "UseSelectedFeaturesOnly";

        /// <summary>
        /// Determines wheter add additional field to output, they are selected from MXDocument current layer
        /// </summary>
        public const string RANK_IN_ADD_FIELDS = "UseAdditionalFields";

        /// <summary>
        /// Last of the eight RANK_ constants; all eight hold distinct strings.
        /// </summary>
        public const string RANK_USE_SUMM_OF_RANK = "UseSummOfRank";

        public const string SHOW_BDS_SUMM = "ShowBDSSummarization";
        /// <summary>
        /// The four FS_ keys keep FS in their text as well, so FSRankFeatNum differs from
        /// NumberOfOutputFeatures held by RANK_FEAT_NUM.
        /// </summary>
        public const string FS_RANK_FEAT_NUM = "FSRankFeatNum";
        public const string FS_USE_MASTER_SITES_LAYER = "FSUseMasterSitesLayer";
        public const string FS_MASTER_SITES_LAYER = "FSMasterSitesLayer";
        public const string FS_FIELD_MAP = "FSFieldMap";

	    /// <summary>
	    /// Several values in this run are shortened, such as FldsCollection, FldPrecision and
	    /// FldType; since the key is this exact text, it must be kept letter for letter.
	    /// </summary>
	    public const string IN_ADDRESSES_COLLECTION = "AddressesCollection";
        public const string IN_ALL_ZIPS = "AllZIPs";
        public const string IN_FIELDS_COLLECTION = "FldsCollection";
        public const string IN_FIELD_PRECISION = "FldPrecision";
        public const string IN_FIELD_TYPE = "FldType";
        public const string IN_POINTS_FILTER = "PointsFilter";
        public const string IN_RINGS_COLLECTION = "RingsCollection";
        public const string IN_THRESHOLD_POP_FIELD = "ThresholdPopulationField";
        public const string OUT_OVERWRITE_EXISTING_FC = "OverwriteExistingFeatureClass";


        public const string IN_BUSINESS_LAYER = "BusinessLayer";

        /// <summary>
        /// These three keys carry a CS_ prefix inside their values although their C# names do not;
        /// the text, casing included, is the key and must stay as written.
        /// </summary>
        public const string IN_APPEND_SEGMENTATION_CODES = "CS_AppendsegmentationCodes";

        public const string IN_CREATE_CUSTOMER_PROFILE = "CS_CreateCustomerProfile";

        public const string IN_CUSTOMER_PROFILE_NAME = "CS_CustomerProfileName";

        public const string IN_CUTOFF_DISTANCE = "CutoffDistance";

        public const string IN_CUSTOMER_ID_FLD = "CustomerIDField";

        public const string IN_CUSTOMER_LAYER = "CustomerLayer";

        public const string IN_CUSTOMER_WEIGHT_FIELD = "CustomerWeightField";

        public const string IN_TABLE = "Table";

        public const string IN_DATASET = "Dataset";

        public const string IN_DISTANCE_CALCULATE_METHOD = "DistanceCalculateMethod";

        public const string IN_DISTANCE_FIELD = "DesireLinesDistanceField";

        /// <summary>
        /// Holds MeasureUnits, the same text as InternalParamNames.UNITS, so the two constants are
        /// interchangeable wherever only the string is compared.
        /// </summary>
        public const string IN_DISTANCE_UNIT = "MeasureUnits";

        public const string IN_FEATURE_LAYER = "InputFeatureLayer";

        public const string IN_FEATURE_POINT_LAYER = "InputPointLayer";
        
        public const string IN_HEADER1_FIELD = "Header1Field";

        public const string IN_HEADER2_FIELD = "Header2Field";

        public const string IN_ID_FIELD_NAME = "IDField";

        public const string IN_NAME = "Name";

        public const string IN_NAME_FIELD_NAME = "NameField";

        public const string IN_LAT_FIELD_NAME = "LatitudeField";

        public const string IN_WAY_TO_DEFINE_LINK_FIELD = "WayToDefineLinkField";

        public const string IN_LINK_FIELD_NAME = "LinkField";

        public const string IN_LOCATOR = "Locator";
        
        public const string IN_LON_FIELD_NAME = "LongitudeField";

        public const string IN_MATCH_FIELDS = "MatchFields";
       
        public const string IN_REPORT_TEMPLATES = "ReportTemplates";
        /// <summary>
        /// Declared among the report keys without an IN_ prefix; OUT_FOLDER_IMAGES below holds a
        /// separate string, OutputFolderImages.
        /// </summary>
        public const string OUT_FOLDER = "OutputFolder";

        public const string IN_STITCH_REPORTS = "StitchReports";

        public const string IN_REPORT_TITLE = "ReportTitle";

        public const string SUMMARIZATION_OPTIONS = "SummarizationOptions";

        public const string IN_STORE_NAME_FIELD = "StoreNameField";

        public const string IN_CREATE_REPORT = "CreateReport";

        public const string IN_HIDE_INACTIVE_TAS = "HideInactiveTAs";

        public const string IN_EXPORT_TO_IMAGES = "ExportToImages";

        public const string OUT_FOLDER_IMAGES = "OutputFolderImages";

        public const string IN_IMAGES_FORMAT = "ImagesFormat";

        public const string IN_IMAGES_FORMAT_RESOLUTION = "ImagesFormatResolution";

        public const string IN_REPORT_MAP_SERIES_HEADERS_AND_FIELDS = "ReportMapSeriesHeadersAndFields";

        public const string IN_REPORT_MAP_SERIES_LANDSCAPE_ORIENTATION = "ReportMapSeriesLandscapeOrientation";

        public const string IN_REPORT_STYLE = "ReportStyle";

        public const string IN_REPORT_FORMATS = "ReportFormats";
        
        public const string IN_GROUP_BY = "GroupBy";

        public const string IN_GROUP_BY_HEADER = "GroupByHeader";

        /// <summary>
        /// Uses an OUTPUT_ prefix rather than OUT_; its value ReportsOutputReportType is unrelated
        /// to OutputReportsList held by OUT_REPORTS_LIST.
        /// </summary>
        public const string OUTPUT_REPORT_TYPE = "ReportsOutputReportType";

        public const string OUT_REPORTS_LIST = "OutputReportsList";

        public const string IN_RINGID_FIELD = "RingIDField";

        public const string IN_STORE_LAYER = "StoreLayer";
        
        public const string IN_STOREID_FIELD = "StoreIDField";
       
        public const string IN_THRESHOLD_FEATURE_LAYER = "ThresholdFeatureLayer";

        public const string IN_USE_CENTROIDS = "UseCentroids";

        public const string IN_USE_SELECTED = "UseSelectedFeatures";

        public const string IN_USE_SELECTED_BOUNDARIES = "UseSelectedBoundaries";

        public const string IN_USE_SELECTED_CUSTOMERS = "UseSelectedCustomers";

        public const string IN_USE_SECOND_CUSTOMER_LAYER = "UseSecondCustomerLayer";

        public const string IN_SECOND_CUSTOMER_LAYER = "SecondCustomerLayer";

        /// <summary>
        /// The value reads UseSelectedCustomersSelectedLayer; callers need this constant itself,
        /// since its text cannot be rebuilt from the SecondCustomerLayer value of
        /// IN_SECOND_CUSTOMER_LAYER.
        /// </summary>
        public const string IN_USE_SELECTED_CUSTOMERS_SECOND_LAYER = "UseSelectedCustomersSelectedLayer";

        public const string IN_INSERT_MAP = "InsertMap";

        public const string IN_RINGS_TYPE = "RingsType";

        public const string IN_ANALYSIS_TYPE = "AnalysisType";

        public const string IN_BORDER_SHAPE = "BorderShape";

        public const string IN_DONUT = "Donut";

        public const string IN_REMOVE_OVERLAP = "RemoveOverlap";

        public const string IN_DT_USE_TIME_OF_DAY = "UseTimeOfDay";

        /// <summary>
        /// The DT_ part exists only in the constant names; the values UseTimeOfDay and TimeOfDay
        /// carry no prefix.
        /// </summary>
        public const string IN_DT_TIME_OF_DAY = "TimeOfDay";

        /// <summary>
        /// OUT_FEATURE_CLASS, OUT_FEATURE_LAYER and OUT_FEATURE_CLASS_PATH are three distinct keys;
        /// OUT_ESRI_AGF_FEATURE_CLASS further down is a fourth, in lowercase.
        /// </summary>
        public const string OUT_FEATURE_CLASS = "OutputFeatureClass";

	    public const string OUT_FEATURE_LAYER = "OutputFeatureLayer";

        public const string OUT_FEATURE_CLASS_PATH = "OutputFeatureClassPath";
        // Fields
        public const string USE_ORDINARY = "UseOrdinaryFS";
        /// <summary>
        /// This value is the value of USE_ORDINARY followed by Vals, so a test for strings starting
        /// with UseOrdinaryFS matches both; only a whole-string comparison tells them apart.
        /// </summary>
        public const string USE_ORDINARY_VAL = "UseOrdinaryFSVals";
        public const string USE_USER_DEF_BOUND = "UseUserDefinedBound";
        public const string USER_DEF_BOUND_VAL = "UserDefinedBoundVal";
        public const string USER_DEF_RADIUSES = "UserDefineRadiuses";
        public const string MASTER_SITE = "MasterSite";

        /// <summary>
        /// IN_SEG_LAYER and IN_SEG_BASE hold exactly the same text as IN_SEGMENTATION_LAYER and
        /// IN_SEGMENTATION_BASE further down, so each pair names one key and either constant yields
        /// it.
        /// </summary>
        public const string IN_SEG_LAYER = "SegmentationLayer";
        public const string IN_SEG_BASE = "SegmentationBase";
        public const string IN_SEG_ANALYSIS_TYPE = "SegmentationAnalysisType";
        public const string IN_SEG_ANALYSIS_RESULTFOLDER = "SegmentationAnalysisResultFolder";
        /// <summary>
        /// The value is SegmentaionClusters, as is; like DocminateCodeField further down, the key
        /// is this exact spelling and must be matched letter for letter.
        /// </summary>
        public const string IN_SEG_CLUSTERS = "SegmentaionClusters";
        /// <summary>
        /// The only value in the class that begins with a digit.
        /// </summary>
        public const string IN_SEG_4QUAD_CLUSTERS = "4QuadClusters";

        // address geocoder tool
        public const string IN_ESRI_AGF_TABLE = "in_table";
        /// <summary>
        /// These four values, in_table, address_locator, in_address_fields and out_feature_class,
        /// use lowercase words joined by underscores, unlike the PascalCase keys around them.
        /// </summary>
        public const string IN_ESRI_AGF_LOCATOR = "address_locator";
        public const string IN_ESRI_AGF_MATCH_FIELDS = "in_address_fields";
        public const string OUT_ESRI_AGF_FEATURE_CLASS = "out_feature_class";

        public const string IN_SELECTED_SUMMARIZATIONS = "SelectedSummarizations";
        public const string IN_SELECTED_DATA_COLLECTIONS = "SelectedDCs";
        public const string IN_MAIN_LAYER_FEATURE_CLASS = "InputMainLayerFeatureClass";
    	/// <summary>
    	/// InputClusterCodeFieldName here and ClusterCodeFieldName in IN_CLUSTER_CODE_FIELD below
    	/// are different strings despite the similar constant names.
    	/// </summary>
    	public const string IN_CLUSTER_CODE_FIELD_NAME = "InputClusterCodeFieldName";
    	public const string IN_CUSTOMER_COUNT_FIELD_NAME = "InputCustomerCountFieldName";
        public const string IN_CLUSTER_WEIGHT_FIELD_NAME = "InputClusterWeightFieldName";
        public const string IN_VOLUME_INFO_FIELD_NAME = "InputVolumeInfoFieldName";
        /// <summary>
        /// profile folder for profile output. It can be empty.
        /// </summary>
        [Obsolete("This param name is obsolete - use IN_PROFILE_FOLDER to specify where profile should be stored")]
        public const string IN_PROFILE_NAME = "InputProfileName";
        /// <summary>
        /// The replacement that the Obsolete message on IN_PROFILE_NAME points to; the two hold
        /// different text, InputProfileName and ProfileFolder, so switching constants changes the
        /// key itself. Uses of IN_PROFILE_NAME still compile, with a warning.
        /// </summary>
        public const string IN_PROFILE_FOLDER = "ProfileFolder";

        public const string IN_PROFILE_COMMENTS = "InputProfileComments";

        public const string IN_SEGMENTATION_BASE = "SegmentationBase";

        public const string IN_SUMMATION_METHOD = "AreaSummationMethod";

        public const string IN_SEGMENTATION_LAYER = "SegmentationLayer";

        public const string IN_DOMINATECODE_FIELD = "DocminateCodeField";

        public const string IN_CLUSTER_CODE_FIELD = "ClusterCodeFieldName";

        public const string IN_PROFILE_EACH_AREA = "CreateProfileForEachArea";

        public const string IN_NAMED_FIELD = "FieldNameValueToAddToItemName";

        public const string IN_BASE_PROFILE = "BaseProfile";

        public const string IN_TARGET_PROFILE = "TargetProfile";

        public const string IN_SEG_METHOD = "SegmentMethod";

    	public const string IN_INDEX_THRESHOLD = "IndexThreshold";
    	public const string IN_PENETRATION_THRESHOLD = "PenetrationThreshold";
    	public const string IN_TARGET_GROUP = "TargetGroup";
        public const string IN_CORE_TARGET = "CoreTarget";
        public const string IN_DEVELOPMENTAL_TARGET = "DevelopmentalTarget";

        public const string IN_SEG_CREATE_CUSTOMER_LAYER = "CreateCustomerLayerForSegmentationProfile";

        public const string IN_SEG_GEOCODED_CUSTOMER_FEATURE_CLASS = "GeocodedCustomerFeatureClass";

        public const string IN_SEG_USE_ZIP4_LOCATOR = "UseZip4Locator";

        /// <summary>
        /// The three IN_TG_ keys spell out TargetGroup within longer text, unlike IN_TARGET_GROUP,
        /// whose value is plain TargetGroup.
        /// </summary>
        public const string IN_TG_STRING_REPRESENTATION = "InputTargetGroupStringRepresentation";

        public const string IN_TG_FOLDER = "InputTargetGroupFolder";

        public const string IN_TG_COMMENTS = "InputTargetGroupComments";

        // Fields
        public const string WAY_TO_DEFINE_PARAMS = "WayToDefineParams";
        public const string PATH_TO_CALIBRATED_RESULT = "PathToCalibratedResult";

        /// <summary>
        /// Its text, DistanceCalculationMethod, differs only in word form from
        /// DistanceCalculateMethod held by IN_DISTANCE_CALCULATE_METHOD; they are separate keys and
        /// must not be swapped.
        /// </summary>
        public const string IN_TRAVEL_TIME_OPTIONS = "DistanceCalculationMethod";

        public const string IN_ATTRACTION_VARIABLES = "AttractionVariables";
        public const string IN_DISTANCE_COEFFICIENT = "DistanceCoefficient";
        // Fields
        public const string WAY_TO_DEFINE_STORE_LOCATION = "WayToDefineStoreLocation";
        public const string POTENTIAL_STORE_COORD_SYSTEM = "PotentialStoreCoordinateSystem";
        /// <summary>
        /// LATITUDE and LONGITUDE hold bare Latitude and Longitude, distinct from LatitudeField and
        /// LongitudeField held by IN_LAT_FIELD_NAME and IN_LON_FIELD_NAME.
        /// </summary>
        public const string LATITUDE = "Latitude";
        public const string LONGITUDE = "Longitude";
        public const string POTENTIAL_STORE_COORDS = "PotentialStoreCoordinates";
        public const string POTENTIAL_STORE_LAYER = "PotentialStoreLayer";
        public const string POTENTIAL_STORE_OID = "PotentialStoreOID";

        /// <summary>
        /// Defines grid size: "Small", "Medium", "Large"
        /// </summary>
        public const string GRID_SIZE = "GridSize";

        /// <summary>
        /// Defines field to symbolize resulting grid layer
        /// </summary>
        public const string GRID_SYMBOLIZATION_FIELD = "GridSymbolizationField";

        /// <summary>
        /// In case the demo from BDS feature class only!
        /// </summary>
        public const string EXTENT = "Extent";

        /// <summary>
        /// In case extent by input layer
        /// </summary>
        public const string IN_EXTENT_WAY = "ExtentWay";

        public const string IN_EXTENT_SOURCE_LAYER = "ExtentSourceLayer";

        public const string IN_DISSOLVE = "Dissolve";

        /// <summary>
        /// Holds InputBoundaryLayer, unrelated to Boundaries held by BOUNDARY_LAYERS near the top;
        /// the two are separate keys.
        /// </summary>
        public const string IN_BOUNDARY_LAYER = "InputBoundaryLayer";

        public const string IN_BOUNDARY_ID_FIELD_NAME = "InputBoundaryLayerIdFieldName";

        public const string IN_SUBGEOGRAPHY_LAYER = "InputSubgeographyLayer";

        public const string IN_SUBGEOGRAPHY_ID_FIELD_NAME = "InputSubgeographyLayerIdFieldName";

        public const string IN_SUBGEOGRAPHY_NAME_FIELD_NAME = "InputSubgeographyLayerNameFieldName";

        public const string IN_CALC_RATIOS_OPTION = "InputSubgeographyCalcRatiosOption";

        public const string IN_SPATIAL_RSHIP_OPTION = "InputSubgeographySpatialRshipOption";

        public const string IN_GEOGRAPHY_LEVEL_LAYER = "InputGeographyLevelLayer";

        public const string IN_DEMO_QUERY = "DemographicQueryWhereClause";

        public const string IN_GEOGRAPHY_LEVEL = "InputGeographyLevel";

        public const string IN_GEOGRAPHY_LEVEL_ID_FIELD = "InputGeographyLevelIdField";

        public const string IN_GEOGRAPHY_UNITS_TABLE = "InputGeographyUnitsTable";

        public const string IN_GEOGRAPHY_UNITS_ID_FIELD = "InputGeographyUnitsIdField";

        public const string IN_GEOGRAPHY_UNITS_STOREID_FIELD = "InputGeographyUnitsStoreIdField"; 
       
        public const string IN_APPEND_VISIBLE_FIELDS = "InputAppendVisibleFields";

        public const string IN_HANDLE_DUPLICATE_BEHAVIOR = "InputHandleDuplicateBehavior";

        public const string DECAY_AREA_CREATION_WAY = "DecayAreaCreationWay";

        public const string IN_FIELDS_FOR_REPORT = "SummarizePointsFields";

        public const string IN_USE_PICTURE_SYMBOL = "UsePictureSymbol";

        public const string IN_IMAGE_FILE_PATH = "ImagePath";

        public const string IN_PICTURE_SYMBOL_SIZE = "PictureSymbolSize";

        public const string IN_ONLINE_STD_LAYER_ID = "OnlineStdLayerID";

        public const string IN_DATA_SELECTION_WAY = "DataSelectionWay";

        public const string IN_USE_ONLINE_DATA = "UseOnlineData";

        public const string IN_PCA_TRADE_AREA_LAYER = "PCATradeAreaLayer";

        public const string IN_PCA_BDS_LAYER = "PCABdsLayer";

        public const string IN_PCA_TOLERANCE = "PCATolerance";

        public const string IN_PCA_CORRELATION = "PCACorrelation";

        public const string IN_PCA_EIGENVECTOR_NUMBER = "PCAEigenvectorNumber";

        public const string IN_FIELDS_LIST_NAME = "FieldsListName";

        /// <summary>
        /// Although named with IN_PCA_, its text EditClusters carries no PCA prefix, unlike most
        /// IN_PCA_ values.
        /// </summary>
        public const string IN_PCA_EDIT_CLUSTERS = "EditClusters";

        public const string IN_PCA_CREATE_FIELD_LIST = "PCA_CreateFieldsList";

        public const string IN_PCA_SAVE_CLUSTERS_XML_FILE = "PCA_SaveClustersToXmlFile";

        public const string IN_PCA_PATH_OF_CLUSTERS_XML_FILE = "PCA_FilePathOfClustersXmlFile";

        public const string IN_PCA_CREATE_STATISTICAL_REPORT = "PCA_CreateStatisticalReport";

	    public const string IN_PCA_STATISTICAL_REPORT_NAME = "PCA_StatisticalReportName";

	    public const string IN_PCA_STATISTICAL_REPORT_TITLE = "PCA_StatisticalReportTitle";

	    public const string IN_PCA_STATISTICAL_REPORT_FORMATS = "PCA_StatisticalReportFormats";

	    /// <summary>
	    /// Folder keys in this group drop the underscore after PCA, as in
	    /// PCAStatisticalReportFolder, while the matching name, title and format keys keep it, as
	    /// in PCA_StatisticalReportName.
	    /// </summary>
	    public const string IN_PCA_STATISTICAL_REPORT_FOLDER = "PCAStatisticalReportFolder";

	    public const string IN_PCA_CREATE_DEMOGRAPHIC_REPORT = "PCA_CreateDemographicReport";

	    public const string IN_PCA_DEMOGRAPHIC_REPORT_NAME = "PCA_DemographicReportName";

	    public const string IN_PCA_DEMOGRAPHIC_REPORT_TITLE = "PCA_DemographicReportTitle";

	    public const string IN_PCA_DEMOGRAPHIC_REPORT_FORMATS = "PCA_DemographicReportFormats";

	    public const string IN_PCA_DEMOGRAPHIC_REPORT_FOLDER = "PCADemographicReportFolder";

	    public const string IN_PCA_CREATE_DEMOGRAPHIC_REPORT_TEMPLATE = "PCA_CreateDemographicReportTemplate";

	    public const string IN_PCA_DEMOGRAPHIC_REPORT_TEMPLATE_NAME = "PCA_DemographicReportTemplateName";

	    public const string IN_PCA_DEMOGRAPHIC_REPORT_TEMPLATE_FOLDER = "PCADemographicReportTemplateFolder";

        public const string IN_PCA_COMPARISON_REPORT_FIRST_VCD_FILE_PATH = "PCA_ComparisonReport_FirstVcdPath";

        public const string IN_PCA_COMPARISON_REPORT_SECOND_VCD_FILE_PATH = "PCA_ComparisonReport_SecondVcdPath";

        public const string IN_PCA_COMPARISON_REPORT_NAME = "PCA_ComparisonReportName";

        public const string IN_PCA_COMPARISON_REPORT_TITLE = "PCA_ComparisonReportTitle";

        public const string IN_PCA_COMPARISON_REPORT_FORMATS = "PCA_ComparisonReportFormats";

        /// <summary>
        /// This folder key puts its underscore before Folder, PCAComparisonReport_Folder, a third
        /// pattern beside PCA_ and PCA…Folder.
        /// </summary>
        public const string IN_PCA_COMPARISON_REPORT_FOLDER = "PCAComparisonReport_Folder";

        // Fields
        public const string IN_FIELDS_TO_PROFILE = "InputFieldsToProfile";

        public const string IN_PROSPECTING_FILLING_OPTIONS = "InputProspectingFillingOptions";

        public const string OUT_DMQ_FILE_PATH = "OutputDMQFilePath";

        public const string IN_FILLING_VARIANCE = "InputFillingVariance";

        public const string IN_PREFER_GENERALIZED_GEOMETRIES = "PreferGeneralizedGeometries";

        public const string IN_TARGET_GEODATABASE = "TargetGeodatabase";

	    public const string IN_INTERSECTION_AREA_THRESHOLD = "IntersectionAreaThreshold";

	    // Fields
        public const string IN_MP_LAYER = "MarketPenetrationLayer";

        /// <summary>
        /// Each key in this group, IN_USE_SELECTED_MP_AREAS and OUT_MP_REPORT_DIR included, begins
        /// its text with MarketPenetration.
        /// </summary>
        public const string IN_MP_AREA_ID = "MarketPenetrationAreaID";

        public const string IN_MP_TMC_FIELD = "MarketPenetrationTMCField";

        public const string IN_MP_TMC_SUM = "MarketPenetrationTMCSummarization";

        public const string IN_MP_TMC_TYPE = "MarketPenetrationTMCType";

        public const string IN_USE_SELECTED_MP_AREAS = "MarketPenetrationUseSelectedMPAreas";

        public const string OUT_MP_REPORT_DIR = "MarketPenetrationReportDirectory";

	    /// <summary>
	    /// in_geography_level_id, in_analysis_extent and in_assign_type share the lowercase
	    /// underscore style of the IN_ESRI_AGF_ keys; IN_GEOGRAPHY_LEVEL_ID_FIELD above,
	    /// InputGeographyLevelIdField, is a different key.
	    /// </summary>
	    public const string IN_GEOGRAPHY_LEVEL_ID = "in_geography_level_id";

	    public const string IN_ANALYSIS_EXTENT = "in_analysis_extent";

        public const string PCA_FIELDS = "PCAFields";

	    public const string IN_ASSIGN_TYPE = "in_assign_type";

        /// <summary>
        /// Unlike the constants above, USE_STORE_LAYER and USE_CENTROID are static fields, so
        /// callers read their values at run time instead of compiling them in, and they cannot be
        /// used in attribute arguments or switch case labels.
        /// </summary>
        public static string USE_STORE_LAYER = "useStoreLayer";

        public static string USE_CENTROID = "useCentroid";
    }
}
