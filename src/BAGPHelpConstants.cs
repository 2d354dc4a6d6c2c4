/*
 * Holds the integer help-topic identifiers for the geoprocessing toolboxes and their tools, plus
 * the help file name they go with. The values follow one visible scheme: a toolset entry ends in
 * 0000, and its tools share the toolset's leading digits and count up from 0001 in the last four
 * digits (for example, 15010000 for the analysis toolset and 15010001 to 15010009 for its tools).
 * The only exception is the driving-directions entry at the end, which uses a much smaller value
 * outside this scheme.
 */
namespace dalraRa.Common
{
  /// <summary>
  /// The class is abstract and has only constants, so it is never instantiated. Callers read the
  /// values through the class name, and each value is compiled into the caller as a literal, so a
  /// caller built against an older copy keeps the old number until it is rebuilt.
  /// </summary>
  public abstract class BAGPHelpConstants
  {
    /// <summary>
    /// Help file name used alongside the integer identifiers below. It is a bare file name with no
    /// folder, so whatever opens it has to supply the location.
    /// </summary>
    public const string GP_HELP_FILE = "ArcInfoMain.chm";
    
    //                    Toolboxes                        
    public const int IDH_BA9_TOOLBOX                      = 15000000;
    
    // Analysis Toolbox and Tools                         
    public const int IDH_BA9_ANALYSIS_TOOLSET             = 15010000;
    /// <summary>
    /// Analysis tools use the 1501 prefix. The lines are not in numeric order (0006 comes before
    /// 0004), and 0005 is not used here, so before adding a tool, scan the whole group for a free
    /// number instead of incrementing the last line.
    /// </summary>
    public const int IDH_BA9_TA_CUSTOMER_PROFILING        = 15010001;
    public const int IDH_BA9_TA_CUSTOMER_PROSPECTING      = 15010002;
    public const int IDH_BA9_A_DESIRE_LINES               = 15010003;
    public const int IDH_BA9_A_NEW_STORE                  = 15010006;
    public const int IDH_BA9_A_FIND_SIMILAR               = 15010004;
    /// <summary>
    /// The overlay tool and its online variant (0007 and 0009) are separate topics, so each needs
    /// its own value when one changes.
    /// </summary>
    public const int IDH_BA9_TA_SPATIAL_OVERLAY           = 15010007;
    public const int IDH_BA9_TA_PCA_CUSTOMER_PROSPECTING  = 15010008;
    public const int IDH_BA9_TA_SPATIAL_OVERLAY_ONLINE    = 15010009;
    
    // Customer Sites Toolbox and Tools                   
    public const int IDH_BA9_CUSTOMER_SETUP_TOOLSET       = 15020000;
    /// <summary>
    /// Customer site tools use the 1502 prefix. The values are listed out of order, and 0006 is not
    /// used in this group.
    /// </summary>
    public const int IDH_BA9_CSS_CS_TABLE                 = 15020008; 
    public const int IDH_BA9_CSS_CS_LAYER                 = 15020007;
    public const int IDH_BA9_CSS_CS_EMPTY                 = 15020010;
    public const int IDH_BA9_CSS_CS_ADDRESSES             = 15020005;
    public const int IDH_BA9_CSS_CS_XYDATA                = 15020009;
    /// <summary>
    /// The four ACS entries take the lowest numbers (0001 to 0004) in the customer group, even
    /// though they are listed after the CS entries.
    /// </summary>
    public const int IDH_BA9_CSS_ACS_CLOSEST_STORE        = 15020001;
    public const int IDH_BA9_CSS_ACS_EXISTING_ID          = 15020002;
    public const int IDH_BA9_CSS_ACS_TRADE_AREA           = 15020003;
    public const int IDH_BA9_CSS_ACS_SOLAP_DATA           = 15020004;
    
    // Store Sites Toolbox and Tools                      
    public const int IDH_BA9_STORE_SETUP_TOOLSET          = 15070000;
    /// <summary>
    /// Store site tools use the 1507 prefix, the same 1502 customer layout shifted to a separate
    /// range, with tools 0001 to 0006 in use. TABLE, LAYER, EMPTY, ADDRESSES and XYDATA each have a
    /// separate number here and in the customer group, so the two sets must not be swapped.
    /// </summary>
    public const int IDH_BA9_CSS_SS_TABLE                 = 15070004;
    public const int IDH_BA9_CSS_SS_LAYER                 = 15070003;
    public const int IDH_BA9_CSS_SS_EMPTY                 = 15070001;
    public const int IDH_BA9_CSS_SS_ADDRESSES             = 15070002;
    public const int IDH_BA9_CSS_SS_XYDATA                = 15070005;
    public const int IDH_BA9_CSS_SS_BUSINESS_SEARCH		    = 15070006;
    
    //Model Toolbox and Tools
    public const int IDH_BA9_MODELLING_TOOLSET            = 15030000;
    /// <summary>
    /// Modelling tools use the 1503 prefix. Only 0001, 0003, 0004 and 0005 are used, so a new tool
    /// here could take 0002 or 0006.
    /// </summary>
    public const int IDH_BA9_TA_GRAVITY_MODEL             = 15030005;
    public const int IDH_BA9_TA_HUFF_MODEL_CALIBRATION_BY_SURVEY = 15030004;
    public const int IDH_BA9_TA_HUFF_MODEL                = 15030001;
    public const int IDH_BA9_TA_HUFF_MODEL_CALIBRATION_BY_REALDATA = 15030003;
    
    //Reports Toolbox and Tools
    public const int IDH_BA9_REPORTS_TOOLSET              = 15040000;
    /// <summary>
    /// Report tools use the 1504 prefix and fill 0001 to 0015 with no gaps, so the next free value
    /// is 0016 even though the lines are not sorted.
    /// </summary>
    public const int IDH_BA9_REPORTS_QUICK                = 15040005;
    public const int IDH_BA9_REPORTS_BATCH                = 15040001;
    public const int IDH_BA9_REPORTS_WIND_ROSE            = 15040006;
    public const int IDH_BA9_REPORTS_AVERAGE_DT           = 15040007;
    public const int IDH_BA9_REPORTS_SUMMARIZE_POINTS     = 15040008;
    public const int IDH_BA9_REPORTS_MARKET_RANKING       = 15040004;
    public const int IDH_BA9_REPORTS_CUSTOMER_GEO_SUMMARY = 15040002;
    public const int IDH_BA9_REPORTS_LOCATOR              = 15040003;
    public const int IDH_BA9_REPORTS_DISTANCE_DECAY       = 15040009;
    public const int IDH_BA9_REPORTS_EXPORT_REPORTS       = 15040010;
    public const int IDH_BA9_REPORTS_MAP_LAYOUT           = 15040011;
    public const int IDH_BA9_REPORTS_HIGHEST_QUALITY      = 15040014;
    public const int IDH_BA9_REPORTS_MAP_SERIES           = 15040013;
    public const int IDH_BA9_REPORTS_BUSINESS             = 15040015;
    public const int IDH_BA9_REPORTS_BENCHMARK            = 15040012;
    
    //Segmentation and Profiling Analysis Toolbox and Tools
    public const int IDH_BA9_SEGMENTATION_ANALYSIS_TOOLSET        = 15050000;
    /// <summary>
    /// Segmentation analysis entries use the 1505 prefix and fill 0001 to 0014. The mixed naming
    /// (REPORTS_, CHARTS, MAP) does not change the numbering.
    /// </summary>
    public const int IDH_BA9_SEGMENTATION_REPORTS_CORE_DEVELOPMENT= 15050004;
    public const int IDH_BA9_SEGMENTATION_REPORTS_DEMOGRAPHIC_PROFILE = 15050005;
    public const int IDH_BA9_SEGMENTATION_REPORTS_TAPESTRY_PROFILE = 15050002;
    public const int IDH_BA9_SEGMENTATION_REPORTS_TAPESTRY_VOLUME = 15050014;
    public const int IDH_BA9_SEGMENTATION_REPORTS_GAME_PLAN_CHART = 15050006;
    public const int IDH_BA9_SEGMENTATION_REPORTS_GAME_PLAN_MAP   = 15050003;
    public const int IDH_BA9_SEGMENTATION_REPORTS_GAP_ANALYSIS    = 15050007;
    public const int IDH_BA9_SEGMENTATION_REPORTS_MARKET_POTENTIAL= 15050012;
    public const int IDH_BA9_SEGMENTATION_REPORTS_MARKET_POTENTIAL_VOLUME = 15050013;
    public const int IDH_BA9_SEGMENTATION_REPORTS_LEVEL_SUMMARY   = 15050009;
    public const int IDH_BA9_SEGMENTATION_REPORTS_MRI             = 15050011;
    public const int IDH_BA9_SEGMENTATION_CHARTS                  = 15050008;
    public const int IDH_BA9_SEGMENTATION_PENETRATION_MAP         = 15050001;
    public const int IDH_BA9_SEGMENTATION_TARGET_MAP              = 15050010;    
    
    //Segmentation Profiles Toolbox tools
    public const int IDH_BA9_SEGMENTATION_PROFILES_TOOLSET        = 15060000;
    /// <summary>
    /// Segmentation profile tools use the 1506 prefix. The values run from 0001 to 0007 with 0002
    /// not used.
    /// </summary>
    public const int IDH_BA9_SEGMENTATION_CREATE_AREA_SUMMATION           = 15060001;
    public const int IDH_BA9_SEGMENTATION_CREATE_BY_IMPORT_FROM_TABLE     = 15060007;
    public const int IDH_BA9_SEGMENTATION_CREATE_FROM_CLUSTER_CODED_TABLE = 15060005;
    public const int IDH_BA9_SEGMENTATION_CREATE_BY_CUSTOMER_LAYER        = 15060003;
    public const int IDH_BA9_SEGMENTATION_CREATE_BY_TABLE_GEOCODING       = 15060006;
    public const int IDH_BA9_SEGMENTATION_CREATE_TG_FROM_LIST             = 15060004;    
    
    //Thematic mapping tools
    public const int IDH_BA9_THEMATIC_NON_NUMERIC  = 15080001;
    /// <summary>
    /// Thematic mapping uses the 1508 prefix with tools 0001 to 0006. Unlike the other groups, this
    /// class has no toolset entry ending in 0000 for it.
    /// </summary>
    public const int IDH_BA9_THEMATIC_NUMERIC      = 15080002;
    public const int IDH_BA9_THEMATIC_CHARTS       = 15080003;
    public const int IDH_BA9_THEMATIC_DOT_DENSITY  = 15080004;
    public const int IDH_BA9_THEMATIC_POINT        = 15080005;
    public const int IDH_BA9_THEMATIC_LINE_THICKNESS= 15080006;
    
    //Trade Area Modeling Toolbox and Tools
    public const int IDH_BA9_TRADE_AREA_TOOLSET             = 15090000;
    /// <summary>
    /// Trade area tools use the 1509 prefix and fill 0001 to 0017. The 0001 entry
    /// (EQUAL_PROBABILITY_CONTOURS) sits near the end of the list, and the rest follow in order.
    /// </summary>
    public const int IDH_BA9_TA_CUSTOMER_DERIVED            = 15090002;
    public const int IDH_BA9_TA_DATA_DRIVEN_RINGS           = 15090003;
    public const int IDH_BA9_TA_DRIVE_TIME                  = 15090004;
    public const int IDH_BA9_TA_MEASURE_CANABALIZATION      = 15090005;
    public const int IDH_BA9_TA_MONITOR_TA_CHANGES          = 15090006;
    public const int IDH_BA9_TA_REMOVE_OVERLAPPING          = 15090007;
    public const int IDH_BA9_TA_SIMPLE_RING                 = 15090008;
    public const int IDH_BA9_TA_THIESSEN_POLYGONS           = 15090009;
    public const int IDH_BA9_TA_THRESHOLD_DATA_DRIVEN       = 15090010;
    public const int IDH_BA9_TA_THRESHOLD_STATIC            = 15090011;
    public const int IDH_BA9_TA_CREATE_FROM_GEOGRAPHY_LEVEL = 15090012;
    public const int IDH_BA9_TA_CREATE_FROM_SUBGEOGRAPHY_LEVEL = 15090013;
    public const int IDH_BA9_TA_DISSOLVE_BY_ATTRIBUTE_RANGE    = 15090014;
    public const int IDH_BA9_TA_GRID                           = 15090015;
    public const int IDH_BA9_TA_EQUAL_PROBABILITY_CONTOURS     = 15090001;
    public const int IDH_BA9_TA_MARKET_PENETRATION             = 15090016;
    /// <summary>
    /// This is the highest value in the trade area group, so a new trade area tool would start at
    /// 15090018.
    /// </summary>
    public const int IDH_BA9_TA_CREATE_FROM_ONLINE_STD_GEO_LEVELS = 15090017;
    
    // Driving directions toolbox
    public const int IDH_BA9_FIND_ROUTE               = 70001;
  }
}
