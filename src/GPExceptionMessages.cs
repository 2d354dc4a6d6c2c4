/*
 * Gives geoprocessing messages fixed integer IDs through an abstract class made only of public
 * const int fields, so callers can name a message instead of writing its number. Values start at
 * 80001 and rise in the order they are declared, with some numbers skipped, up to 80315. Nothing
 * here maps an ID to text; each member only carries a number. Because the fields are const, each
 * value is copied into calling code at compile time, so a changed number reaches only code that is
 * rebuilt.
 */
using ESRI.ArcGIS.Geoprocessing;
using esriBA.BusinessAnalyst;
using BAShared;

namespace dalraRa.Common
{
	/// <summary>
	/// Summary description for GPMessageIDs.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public abstract class GPMessageIDs
	{
		/// <summary>
		/// This is the lowest ID in the class, and 80001 through 80086 follow it with no gap.
		/// </summary>
		public const int GPM_UNKNOWN_ERROR = 80001;
		public const int GPM_COM_ERROR = 80002;
		/// <summary>
		/// Several similar requirements have their own values: 80003 here, 80165 for
		/// GPM_MUST_GENERATE_REPORT_FILE_OR_OUTPUT_FC, 80192 for GPM_NEED_REPORT_OR_FC and 80289
		/// for GPM_MUST_GENERATE_REPORT_FILE_OR_TABLE, so a check for one of these IDs does not
		/// match the others.
		/// </summary>
		public const int GPM_MUST_GENERATE_REPORT_FILE_OR_IMAGES = 80003;
		public const int GPM_FAILED_TO_INIT = 80004;
		public const int GPM_CANT_CREATE_RENDERER_AND_LAYER = 80005;
		public const int GPM_CANT_CREATE_RENDERER = 80006;
		public const int GPM_FAILED_TO_SAVE_LAYER = 80007;
		public const int GPM_MUST_BE_POSITIVE= 80008;
		public const int GPM_MUST_BE_NON_NEGATIVE = 80009;
		public const int GPM_MUST_BE_BETWEEN_0_AND_100 = 80010;
		public const int GPM_FAILED_TO_ADD_NEW_FIELD = 80011;
		public const int GPM_CANT_CREATE_OUTPUT_FC = 80012;
		public const int GPM_FEATURE_LAYER_IS_NOT_BDS = 80013;
		public const int GPM_CANT_FIND_CURRENT_DATASET = 80014;
		public const int GPM_TDLAER_INVALID = 80015;
		public const int GPM_TDLAER_INVALID_AND_INVALID_GEOMETRY = 80016;
		public const int GPM_OUTPUT_DIRECTORY_STR_EMPTY = 80017;
		public const int GPM_OUTPUT_DIRECTORY_STR_INVALID_CHARS= 80018;
		public const int GPM_OUTPUT_DIRECTORY_STR_INCOMPLETE = 80019;
		public const int GPM_BAD_PATH = 80020;
		public const int GPM_NO_STORES_IN_EXTENT = 80021;
		public const int GPM_EXECUTION_FAILED = 80022;
		public const int GPM_CANT_SAVE_METADATA = 80023;
		public const int GPM_IS_A_DUPLICATE_VALUE = 80024;
		public const int GPM_CANT_CREATE_LAYER_FIELDS_LIMIT = 80025;
		/// <summary>
		/// GPM_FILE_DOESNT_EXIST (80026) and GPM_FILE_DOES_NOT_EXISTS (80303) are separate IDs with
		/// different values.
		/// </summary>
		public const int GPM_FILE_DOESNT_EXIST = 80026;
		public const int GPM_CANT_FIND_REPORT_TEMPLATE = 80027;
		/// <summary>
		/// GPM_FIELDALREADYEXISTSMSG (80028) is a different ID from
		/// GPM_STOREID_FIELD_ALREADY_EXISTS (80111).
		/// </summary>
		public const int GPM_FIELDALREADYEXISTSMSG= 80028;
		public const int GPM_BAD_MAKE_CLUSTERS = 80029;
		public const int GPM_SITES_HAVE_DIFFERENT_SHAPES = 80030;
		public const int GPM_CANNOT_READ_FMP = 80031;
		public const int GPM_ERR_NO_OUTPUT = 80032;
		public const int GPM_ERR_CUST_TAP_PROFILE_DATASET = 80033;
		public const int GPM_GPERRORINPUTDATAFILECORRUPT = 80034;
		public const int GPM_ERR_CUST_TAP_PROFILE_DATASET_SHORT_NAME = 80035;
		public const int GPM_GPERRORTOOMANYVARSFS = 80036;
		/// <summary>
		/// GPM_FIELDDOESNOTEXISTMSG (80037), GPM_0_DOES_NOT_EXIST_WITHIN_TABLE (80058) and
		/// GPMessageStdIDs.GPM_FIELD_DOES_NOT_EXIST_WITHIN_TABLE (728) are three distinct numbers,
		/// so code that handles one of them does not handle the other two.
		/// </summary>
		public const int GPM_FIELDDOESNOTEXISTMSG = 80037;
		public const int GPM_GPERRORWHILEINITDL = 80038;
		public const int GPM_ANY_CUSTOMERS_NOT_FOUND = 80039;
		public const int GPM_GPERRORWHILEEXECUTINGDL = 80040;
		public const int GPM_SOME_CUSTOMERS_NOT_FOUND = 80041;
		public const int GPM_GPDISTANCEMUSTBEPOSITIVE = 80042;
		public const int GPM_GPERRORINITSO = 80043;
		public const int GPM_BADFIELDS = 80044;
		public const int GPM_CANT_CHANGE_EXISTING_FIELDS_IN_GEODATABASE = 80045;
		public const int GPM_CANT_DELETE_FIELD_IN_OUT_FC= 80046;
		public const int GPM_FAILED_TO_GET_FEATURE = 80047;
		public const int GPM_NOT_SQL_BASED_LAYER = 80048;
		public const int GPM_LICENSE_IS_NOT_AVAILABLE = 80049;
		public const int GPM_LICANSE_MISSING_FOR_OPERATION = 80050;
		public const int GPM_FEATURE_LAYER_HAVE_NO_SPATIAL_INDEX = 80051;
		public const int GPM_TDLAER_INVALID_LEVEL_NAME = 80052;
		public const int GPM_INVALID_GEOMETRY_TYPE = 80053;
		/// <summary>
		/// GPM_ONLY_N_FIELDS_WILL_BE_USED_FOR_OUT (80054) and
		/// GPM_ONLY_10_FIELDS_WILL_BE_USED_FOR_OUT (80180) hold different values.
		/// </summary>
		public const int GPM_ONLY_N_FIELDS_WILL_BE_USED_FOR_OUT = 80054;
		public const int GPM_FOLDER_DOESNT_EXIST = 80055;
		public const int GPM_FILE_ALREADY_EXIST = 80056;
		public const int GPM_FOLDER_ALREADY_EXIST = 80057;
		public const int GPM_0_DOES_NOT_EXIST_WITHIN_TABLE = 80058;
		public const int GPM_FEATURECLASS_HAS_NO_OID = 80059;
		public const int GPM_ENVELOPE_CANT_BE_EMPTY = 80060;
		public const int GPM_CALIBRATION_DATA_CORRUPT = 80061;
		public const int GPM_FAILED_TO_EXECUTE_0_INVALID_PARAMS = 80062;
		public const int GPM_0_PARAMETER_IS_NOT = 80063;
		public const int GPM_INVALID_VALUE_FOR = 80064;
		public const int GPM_0_IS_EMPTY = 80065;
		public const int GPM_0_INVALID_GEOMETRY = 80066;
		public const int GPM_DISTANCE_COEFFICIENT_IS_ZERO = 80067;
		public const int GPM_POTENTIAL_STORE_VALUE_IS_ZERO = 80068;
		public const int GPM_VARIABLE_0_HAS_ZERO_COEFFICIENT = 80069;
		public const int GPM_EMPTY_HEARED_NAME = 80070;
		public const int GPM_DISSOLVE_CANT_BUILD_GEOMETRY = 80071;
		/// <summary>
		/// GPM_DRIVETIME_VAL_LARGE_WARNING (80072) is kept apart from GPM_DRIVETIME_VAL_TOO_LARGE
		/// (80261).
		/// </summary>
		public const int GPM_DRIVETIME_VAL_LARGE_WARNING = 80072;
		public const int GPM_DISSOLVE_CANT_SET_PARAMS = 80073;
		public const int GPM_DISSOLVE_ERROR = 80074;
		public const int GPM_EPC_SOME_FEATURES_HAVE_ZERO_WEIGHT_OF_AREA = 80075;
		public const int GPM_DISSOLVE_CANT_GET_RESULT_FEATURE = 80076;
		public const int GPM_DISSOLVE_CANT_OPEN_GEOMETRY = 80077;
		/// <summary>
		/// GPM_ENTER_NAME_OF (80078) and GPM_ENTER_NAME_OF_OUTPUT_FEATURE_LAYER (80083) are
		/// separate IDs.
		/// </summary>
		public const int GPM_ENTER_NAME_OF = 80078;
		public const int GPM_INPUT_PARAMETER_IS_NOT_FC = 80079;
		public const int GPM_FEATURE_LAYER_IS_INVALID = 80080;
		public const int GPM_EPC_SOME_PAIRS_OF_FEATURES_HAVE_EQUAL_COORDINATES =80081;
		public const int GPM_THRESHOLD_RADIUS_IS_MORE_THAN_MAX_RADIUS = 80082;
		public const int GPM_ENTER_NAME_OF_OUTPUT_FEATURE_LAYER = 80083;		
		public const int GPM_CANT_CREATE_SHAPEFILE_ALREADY_EXIST = 80084;
		public const int GPM_FUNCTION_SUPPORTS_SHAPEFILE_AND_PERSONAL_GEODATABASE = 80085;
		public const int GPM_OUT_FC_DATASET_EXISTS = 80086;
		/// <summary>
		/// The sequence jumps from 80086 to 80090, so 80087 through 80089 are not assigned in this
		/// class.
		/// </summary>
		public const int GPM_SELECT_ANOTHER_STORE_ID_FIELD = 80090;
		public const int GPM_CANNOT_READ_DMQ = 80091;
		public const int GPM_CANNOT_WRITE_DMQ = 80092;
		public const int GPM_CP_MISSING_FIELDS = 80093;
		public const int GPM_CP_NO_RECORDS = 80094;
		public const int GPM_COULDNT_LOCATE_SHAPE = 80095;
		public const int GPM_FAILED_TO_GET_SEL_CUST = 80096;
		public const int GPM_DEMOQUERYDEF_OBJECT_NOT_SELECTED = 80097;
		public const int GPM_SELECT_OUTPUT_DMQ_FILE = 80098;
		public const int GPM_SPECIFY_FILE = 80099;
		public const int GPM_CUSTOMER_LAYERS_ARE_THE_SAME = 80100;
		public const int GPM_CUSTOMER_LAYER_MUST_HAVE_SELECTION = 80101;
		public const int GPM_BAD_TEMPLATE_MISSING_FIELDS = 80102;
		public const int GPM_BAD_CUST_PROFILES_FIELDS = 80103;
		public const int GPM_CUSTOM_DEMO_QUERY_FILE = 80104;
		public const int GPM_BAD_DEMO_QUERY_NO_AVARAGE = 80105;
		public const int GPM_CANT_CREATE_OUTPUT_FIELD = 80106;		
		/// <summary>
		/// 80107 is skipped between GPM_CANT_CREATE_OUTPUT_FIELD and this ID.
		/// </summary>
		public const int GPM_GPLOCATORINVALID = 80108;
		public const int GPM_GPNOADDRESSES = 80109;
		public const int GPM_CANT_FIND_STOREID_FIELD = 80110;
		public const int GPM_STOREID_FIELD_ALREADY_EXISTS = 80111;
		public const int GPM_ERR_RESULT_IS_TOO_LARGE = 80112;
		public const int GPM_MATCHERROR = 80113;
		/// <summary>
		/// GPM_REQUREDFIELDISMISSING (80114) and GPM_MISSING_REQUIRED_FIELD (80218) are distinct
		/// values.
		/// </summary>
		public const int GPM_REQUREDFIELDISMISSING = 80114;		
		public const int GPM_FAILED_TO_OPEN_TABLE = 80115;
		public const int GPM_ARCGIS_REG_NOT_SET_PROPERLY = 80116;
		public const int GPM_FAILED_TO_BUILD_ROUTE = 80117;
		public const int GPM_FAILED_TO_CREATE_NL_FOR_NACLASS = 80118;
		public const int GPM_CANT_FIND_BA_EXTENSION = 80119;
		public const int GPM_FINDROUTE_CORRUPT_LAYERS_INFO = 80120;
		public const int GPM_FINDROUTE_UNABLE_TO_FIND_DATASET = 80121;
		public const int GPM_NO_NETWORK_ANALYST_EXTENSION =80122;
		public const int GPM_ERROR_WHEN_SOLVING = 80123;
		/// <summary>
		/// 80124 is skipped here.
		/// </summary>
		public const int GPM_CANT_SET_FIELD_WHILE_FEATURE_BUFFER_SAVE = 80125;
		public const int GPM_EMPTY_INPUT_GEOGRAPHY_LEVEL_LAYER = 80126;
		public const int GPM_EMPTY_INPUT_GEOGRAPHY_LEVEL_UNITS_TABLE = 80127;
		public const int GPM_OPTION_TO_APPEND_FIELDS =80128;
		public const int GPM_NO_CUSTOM_SUMMARIZATION_TASK = 80129;
		public const int GPM_INVALID_CUSTOM_SUMMARIZATION_TASK = 80130;	
		public const int GPM_NO_RATIOS_IN_CURRENT_DATASET = 80131;
		public const int GPM_CANT_OPEN_ADDITIONAL_FC_FOR_RATIOS = 80132;
		public const int GPM_NO_DESCRIPTION_OF_ADDITIONAL_LAYER = 80133;
		public const int GPM_MISS_FIELD_IN_ADDITIONAL_LAYER = 80134;
		public const int GPM_NO_FEATURES_IN_OUTPUT =80135;
		/// <summary>
		/// 80136 is skipped here.
		/// </summary>
		public const int GPM_GEOM_ENGINE_ERROR = 80137;
		public const int GPM_EMPTY_INPUT_BOUNDARY_FC = 80138;
		public const int GPM_EMPTY_INPUT_SUBGEOGRAPHY = 80139;
		/// <summary>
		/// 80140 through 80142 are skipped here.
		/// </summary>
		public const int GPM_NO_POLYGONS_IN_THE_AREA = 80143;
		public const int GPM_ZERO_DISTANCE_COEFFICIENT = 80144;
		public const int GPM_ZERO_ATTRACTIVENESS = 80145;
		public const int GPM_FAILED_TO_SAVE_OUTFEATURELAYER = 80146;
		public const int GPM_INTERSECTION_IS_EMPTY = 80147;
		public const int GPM_MEASURE_ERR_SELECT_LAYER = 80148;
		public const int GPM_MEASURE_ERR_SELECT_AREAID = 80149;
		public const int GPM_MEASURE_ERR_SAME_FIELDS = 80150;
		public const int GPM_EMPTY_TRADE_AREA_1 =80151;
		public const int GPM_EMPTY_TRADE_AREA_2 = 80152;
		public const int GPM_NO_INTERSECTED_FEATURES = 80153;
		public const int GPM_NO_COMPETITIVE_STORES_IN_EXTENT = 80154;
		public const int GPM_NO_BLOCKGROUPS_IN_EXTENT = 80155;
		public const int GPM_CANT_BUILD_GRID_EMPTY_EXTENT = 80156;
		public const int GPM_FAILED_TO_BUILD_GRID = 80157;
		public const int GPM_INVALID_ACTIVE_ANALYSE_EXTENT = 80158;
		/// <summary>
		/// 80159 is skipped here.
		/// </summary>
		public const int GPM_DATASET_DOESNT_EXIST = 80160;
		public const int GPM_CANT_GET_DATALAYER_DATA = 80161;
		public const int GPM_PLEASE_SPECIFY_PATH_TO_TEMPLATES = 80162;
		public const int GPM_NO_BOUNDAIES_IN_EXTENT = 80163;
		public const int GPM_IS_AN_INVALID_VALUE = 80164;
		public const int GPM_MUST_GENERATE_REPORT_FILE_OR_OUTPUT_FC = 80165;
		/// <summary>
		/// 80166 and 80167 are skipped here.
		/// </summary>
		public const int GPM_NO_BOUNDARY_LAYER = 80168;
		/// <summary>
		/// 80169 is skipped here.
		/// </summary>
		public const int GPM_REPORT_CUST_GEO_SUMM_CORRUPT_LAYERS_INFO = 80170;
		public const int GPM_REPORT_METADATA_CORRUPT = 80171;
		public const int GPM_EMPTY_ALL_FIELDS_VALUES = 80172;
		public const int GPM_WRONG_DATA_IN_BUSINESS = 80173;
		public const int GPM_CANT_FIND_ANY_CUSTOMERS = 80174;
		public const int GPM_CANT_FIND_SELECTED = 80175;
		/// <summary>
		/// 80176 is skipped here.
		/// </summary>
		public const int GPM_FIELDS_MUST_BE_FILLED = 80177;
		/// <summary>
		/// 80178 is skipped here.
		/// </summary>
		public const int GPM_MAP_LAYOUT_ERR_IMG = 80179;
		public const int GPM_ONLY_10_FIELDS_WILL_BE_USED_FOR_OUT = 80180;
		public const int GPM_INVALID_REPORTS_LIST =80181;
		public const int GPM_SUMM_PTS_REPORT_INVALID_HEADER = 80182;
		public const int GPM_CANT_LOCATE_FIELD_IN_POINT_LAYER =80183;
		public const int GPM_CANT_FIND_WIND_ROSE_TMPLATE = 80184;		
		public const int GPM_SEGMENTATION_TASK_NOT_FOUND= 80185;  
		public const int GPM_DATASET_HAS_EMPTY_ATTR_TABLE = 80186; 
		/// <summary>
		/// GPM_CANNOT_OBTAIN_SEGMENTATION_TASK (80187) and GPM_CANT_OBTAIN_SEGMENTATION_TASK
		/// (80220) differ in value, so the two names are not interchangeable.
		/// </summary>
		public const int GPM_CANNOT_OBTAIN_SEGMENTATION_TASK = 80187;
		public const int GPM_UNABLE_OPEN_SEGMENTATION_LAYER = 80188;
		public const int GPM_SEGM_CHART_ERR_CANNOT_LOAD_PROFILE = 80189;
		public const int GPM_ONLY_1_ITEM_CAN_BE_SELECTED = 80190;
		public const int GPM_ONLY_4_ITEMS_CAN_BE_SELECTED = 80191;
		public const int GPM_NEED_REPORT_OR_FC = 80192;
		public const int GPM_SPECIFY_CLUSTERS_AT_LEAST_1_QUADRANT = 80193;
		public const int GPM_NO_SEL_FEATURES_IN_EXTENT = 80194; 
		public const int GPM_NO_FEATURES_IN_EXTENT = 80195;  
		/// <summary>
		/// Four profile-creation IDs each have their own number: GPM_CANT_CREATE_PROFILE 80196,
		/// GPM_CANT_CREATE_SEG_PROFILE 80202, GPM_UNABLE_TO_CREATE_PROFILE 80219 and
		/// GPM_CANT_CREATE_SEGMENTATION_PROFILE 80224.
		/// </summary>
		public const int GPM_CANT_CREATE_PROFILE = 80196;
		public const int GPM_DEMOGRAPHY_DATA_CORRUPT = 80197;
		public const int GPM_DUPLICATED_VALUES_IN_SEL_FIELD = 80198;
		public const int GPM_CLUSTER_OCCURED_TWICE = 80199;
		public const int GPM_CORRECT_CLUSTER_IDS_NOT_FOUND = 80200;
		public const int GPM_WARNING_INPUT_TABLE_HAS_INCORRECT_DATA = 80201;
		public const int GPM_CANT_CREATE_SEG_PROFILE = 80202;
		public const int GPM_CANNOT_OBTAIN_TASKS_FROM_DATASET = 80203;
		public const int GPM_INCORRECT_TAPESTRY_CODE_FIELD_NAME = 80204; 
		public const int GPM_ERR_DOMCODE_FIELD_NOT_INTEGER = 80205;
		public const int GPM_EMPTY_INPUT_LAYER = 80206;
		public const int GPM_EMPTY_MAIN_LAYER = 80207;
		public const int GPM_NO_INTERSECT_CUST_AND_MAIN_LAYER = 80208; 
		public const int GPM_CANT_OPEN_GEOCODING_LAYER_TABLE_0 = 80209; 
		public const int GPM_GEOGRAPHY_LEVELS_INCORRECT_MEMBER = 80210;
		public const int GPM_NO_ID_FIELD_IN_GEOCODING_LAYER = 80211;
		public const int GPM_NO_DOM_CODE_FIELD_IN_GEOCODING_LAYER = 80212; 
		public const int GPM_SEG_PROF_BY_TABLE_TASK_NOT_FOUND = 80213;
		public const int GPM_SEG_PROF_BY_TABLE_CANT_GET_GEO_LEVEL_DESCRIPTORS = 80214;
		public const int GPM_NO_SEG_GEO_LEVELS_IN_DATASET = 80215;
		/// <summary>
		/// 80216 and 80217 are skipped here.
		/// </summary>
		public const int GPM_MISSING_REQUIRED_FIELD = 80218;
		public const int GPM_UNABLE_TO_CREATE_PROFILE = 80219;
		public const int GPM_CANT_OBTAIN_SEGMENTATION_TASK = 80220;
		public const int GPM_CANT_INIT_GEOCODER = 80221;
		public const int GPM_NO_ADDRESS_MATCHES = 80222;
		public const int GPM_CANT_GEOCODE_INPUT_TABLE = 80223;
		public const int GPM_CANT_CREATE_SEGMENTATION_PROFILE = 80224;
		public const int GPM_NO_CLUSTER_DATA_PROFILE_NOT_CREATED = 80225;
		public const int GPM_CANT_LOAD_BASE_PROFILE = 80226;
		public const int GPM_BASE_PROFILE_FILE_NOT_FOUND = 80227;
		public const int GPM_BASE_PROFILE_FILE_EMPTY_STRING = 80228;
		public const int GPM_CANT_LOAD_TARGET_PROFILE = 80229;
		public const int GPM_TARGET_PROFILE_FILE_NOT_FOUND = 80230;
		public const int GPM_TARGET_PROFILE_FILE_EMPTY_STRING = 80231;
		/// <summary>
		/// 80232 is skipped here.
		/// </summary>
		public const int GPM_NULL_GP_VALUE = 80233;
		public const int GPM_INCORRECT_TARGET_GROUP = 80234;
		public const int GPM_NO_TARGETS_SPECIFIED = 80235;
		public const int GPM_ALL_TARGETS_EMPTY = 80236;
		public const int GPM_EMPTY_TARGETS_ENCOUNTERED = 80237;
		public const int GPM_PARAMETER_CANT_BE_EMPTY  = 80238;		
		/// <summary>
		/// 80239 and 80240 are skipped here.
		/// </summary>
		public const int GPM_ERR_LYR_NOT_CONTAINS_FIELDS = 80241;
		public const int GPM_CANT_OPEN_0_FROM_CURRENT_DATASET = 80242;
		public const int GPM_ERR_CANT_FIND_FIELD = 80243;
		public const int GPM_DATASET_DOESNT_CONTAIN_BASES = 80244;
		public const int GPM_SEG_MARKET_POTANTIAL_WARING_BASES = 80245;
		public const int GPM_ERR_CUST_TABLE_EMPTY  = 80246;
		public const int GPM_ERR_CANT_FIND_FIELD_0_0 = 80247;
		public const int GPM_ERR_READ_CUST_TABLE = 80248;
		public const int GPM_ERR_LOCATE_SURVEY_DB = 80249;
		public const int GPM_MRI_GROUPS_COUNT   = 80250;
		public const int GPM_MRI_GROUPS_DUPLICATE  = 80251;
		public const int GPM_ERR_TOTAL_TARGET_IS_0 = 80252;
		public const int GPM_ERR_TOTAL_BASE_IS_0  = 80253;
		public const int GPM_ERR_TARGET_GROUP_NOT_SPECIFIED  = 80254;
		/// <summary>
		/// 80255 is skipped here.
		/// </summary>
		public const int GPM_FAILED_TO_BUILD_RINGS = 80256;
		public const int GPM_SUMMARY_TYPE_IS_NOT_SUM  = 80257;
		public const int GPM_CANT_SAVE_TRAVERSED_STREETS_LAYER   = 80258;
		/// <summary>
		/// The drive-time checks NOT_NUMBER, TOO_LARGE and TOO_SMALL take 80260 to 80262, and the
		/// ring checks use the same order at 80265 to 80267.
		/// </summary>
		public const int GPM_DRIVETIME_UNABLE_TO_FIND_DATASET = 80259;
		public const int GPM_DRIVETIME_VAL_NOT_NUMBER  = 80260;
		public const int GPM_DRIVETIME_VAL_TOO_LARGE = 80261;
		public const int GPM_DRIVETIME_VAL_TOO_SMALL = 80262;
		public const int GPM_EPC_DISTANCE_VAR_IS_ZERO =80263;
		public const int GPM_EPC_VAR_NAME_IS_ZERO = 80264;
		public const int GPM_RING_VAL_NOT_NUMBER = 80265;
		public const int GPM_RING_VAL_TOO_LARGE = 80266;
		public const int GPM_RING_VAL_TOO_SMALL  = 80267;
		public const int GPM_TDDR_CANT_CREATE_RING_INVALID_FIELD  = 80268;
		public const int GPM_USE_ONLY_LAYERS_FROM_MAP = 80269;
		public const int GPM_SET_AT_LEAST_ONE_FIELD = 80270;
		public const int GPM_SET_AT_LEAST_TWO_FIELDS =80271;
		public const int GPM_EXCEL_EXCEPTION = 80272;
		public const int GPM_MACROS_SECURITY_EXCEPTION = 80273;
		public const int GPM_ERR_WHILE_CALCULATE_VALUES = 80274;
		public const int GPM_CANT_CREATE_REPORT_FIELDS = 80275;
		public const int GPM_CANT_LOAD_INDEX_BASE_VALUES = 80276;
		public const int GPM_CANT_CHANGE_REPORT_TITLE = 80277;
		/// <summary>
		/// 80278 and 80279 are skipped here.
		/// </summary>
		public const int GPM_REPORT_ERR_CREATE_TABLES = 80280;
		/// <summary>
		/// 80281 is skipped here.
		/// </summary>
		public const int GPM_REPORT_ERR_CREATE_IMAGES = 80282;
		public const int GPM_REPORT_ERR_SETUP_IMAGES  = 80283;
		public const int GPM_CANT_SAVE_REPORT = 80284;
		public const int GPM_MACROS_FILE_DOESNT_EXIST =80285;
		public const int GPM_CANT_EXPORT_TO_HTML =80286;
		public const int GPM_CANT_OPEN_EXPORTED_REPORT = 80287;
		public const int GPM_ERR_CHECK_IF_CR_REPORT_EXISTS =80288;
		public const int GPM_MUST_GENERATE_REPORT_FILE_OR_TABLE = 80289;
		public const int GPM_MRI_DB_DOESNT_CONTAIN_GROUP  = 80290;
		public const int GPM_CUSTOM_FIELDS_LIST_EXISTS = 80291;
		public const int GPM_ANY_STRING = 80292;
		public const int GPM_NO_POINTS_SNAPPED  = 80293;
		public const int GPM_NO_BOUNDARY_CHECK_GEOGRAPHIC_LICENSE = 80294;
		/// <summary>
		/// 80295 is skipped here.
		/// </summary>
		public const int GPM_TRAVERSED_STREETS_NOT_SUPPORTED_WITH_HIERARCHY = 80296;
		public const int GPM_TARGET_FGDB_IS_ALREADY_EXISTS = 80297;
		public const int GPM_INCORRECT_ACRONIM = 80298;
		public const int GPM_INVALID_GEOLEVEL = 80299;
		public const int GPM_DUPLICATE_ACRONYMS = 80300;
		public const int GPM_FOLDER_NOT_EMPTY_AND_EXISTING_CONTENT_WILL_BE_LOST = 80301;
		public const int GPM_FOLDER_NOT_EMPTY_AND_EXISTING_FILES_WILL_BE_OVERWRITTEN = 80302;
		public const int GPM_FILE_DOES_NOT_EXISTS = 80303;
		public const int GPM_FILE_DOES_NOT_HAVE_BDS_FIELDS = 80304;
		public const int GPM_COVERAGE_AREA_DOESNOT_CONTAIN_REQUIRED_THRESHOLD_MINIMUM_VALUE = 80305;
		public const int GPM_DRIVE_TIME_CANNOT_BE_USED_FOR_ONLINE_DATA = 80306;
		public const int GPM_TOOL_CANNOT_USE_GLOBAL = 80307;
		public const int GPM_NOT_SIGNED_INTO_ONLINE_ACCOUNT = 80308;
		public const int GPM_INCORRECT_SUMMARIZATION_BASETYPE = 80309;
		public const int GPM_NONTRAVERSABLE_POINTS = 80310;
		public const int GPM_MASTER_SITE_NOT_IN_EXTENT = 80311;
		
		/// <summary>
		/// Numbering resumes at 80312, directly after 80311 above the blank line.
		/// </summary>
		public const int GPM_ALGORITHMS_UNAVAILABLE = 80312;
		public const int GPM_FAILED_TRAVEL_MODE_TIME = 80313;
		public const int GPM_FAILED_TRAVEL_MODE_DISTANCE = 80314;
		/// <summary>
		/// This is the highest ID. The compiler does not reject two const fields with the same
		/// value, so any new ID has to be checked by hand against every value here and in
		/// GPMessageStdIDs.
		/// </summary>
		public const int GPM_INVALID_ASSIGNMENT = 80315;

	
	}
}
