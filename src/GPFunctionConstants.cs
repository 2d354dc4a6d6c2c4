namespace dalraRa.Common
{
  //Contains the parameters for the general GP tools
  public abstract class GPFunctionConstants
  {
    //Spatial document
    public const int DONUT = 1;
    /// <summary>
    /// These values are powers of two, so callers may combine them as bit flags, for example DONUT
    /// | NON_OVERLAPPING = 5.
    /// </summary>
    public const int OVERLAPPING = 2;
    public const int NON_OVERLAPPING = 4;

    //used for the overlap process on the TA modeling wizard, ring, drive time and drive dist tools
    //these are the repeating strings in those functions
    public const string ALL_SITES = "All_Sites";
    /// <summary>
    /// These strings are passed to tools as option values, so changing any text breaks callers that
    /// compare against the old value.
    /// </summary>
    public const string SELECTED_SITES = "Selected_Sites";
    public const string SINGLE_SITE = "Single_Site";

    //used for customer profiling function
    public const string ALL_OR_SINGLE_OR_SELECTED = "All_Or_Single_Or_Selected";
    public const string BY_ID_OR_BY_NAME = "ByID_Or_ByName";

    //used for sla profiling but also used in the TA modeling wiz
    public const string ALL = "ALL";
    /// <summary>
    /// These are separate from ALL_SITES and its neighbours above; the two sets are not
    /// interchangeable.
    /// </summary>
    public const string SINGLE = "SINGLE";
    public const string SELECTED = "SELECTED";

    public const string GROUPBYFIELD = "GROUP_BY_FIELD";

    //for site options page specifically.. Customer Setup Site Option Page
    public const string BY_ID = "ID";    
    public const string BY_NAME = "NAME";
    public const string MANUALLY = "MANUALLY";
    public const string USE_CALIBRATED_RESULT = "USE_CALIBRATED_RESULT";
    public const string BY_COORDINATES = "BY_COORDINATES";
    public const string FROM_LAYER = "FROM_LAYER";

    //for TA Modelling specifically...    
    public const string USE_CENTROID = "USE_CENTROID";
    public const string USE_STORE_LAYER = "USE_STORE_LAYER";
    /// <summary>
    /// The constant name and its value differ, so always match on the value, THIESSEN_POLYGONS.
    /// </summary>
    public const string USE_THIESSEN_POLYGONS = "THIESSEN_POLYGONS";
    public const string USE_GRID = "GRID";
    /// <summary>
    /// The value is USE_AREA_OF_TA, not a string derived from the constant name.
    /// </summary>
    public const string WEIGHT_BY_AREA = "USE_AREA_OF_TA";
    public const string WEIGHT_BY_FIELD = "USE_WEIGHT_FIELD";
    public const string EQUAL_WEIGHTS = "EQUAL_WEIGHTS";
    /// <summary>
    /// Despite the name, this value means a limit by distance, while LIMIT_TO_NEAREST limits by the
    /// number of locations.
    /// </summary>
    public const string LIMIT_TO_CLOSEST = "LIMIT_WITHIN_DISTANCE";
    public const string LIMIT_TO_NEAREST = "LIMIT_TO_NEAREST_LOCATIONS";
    public const string USE_SELECTED = "USE_SELECTED";
    public const string STRAIGHT_LINE_DISTANCE = "STRAIGHT_LINE_DISTANCE";
    public const string DRIVE_DISTANCE = "DRIVE_DISTANCE";
    public const string DRIVE_TIME = "DRIVE_TIME";
    public const string USE_FIRST_FEATURE = "USE_FIRST_FEATURE";

    public const string SUMMARIZE_FIELDS = "SUMMARIZE_FIELDS";
    public const string REPORT_PER_BOUNDARY = "REPORT_PER_BOUNDARY";
    public const string STITCH_REPORTS = "STITCH_REPORTS";

    public const string SINGLE_REPORT = "SINGLE_REPORT";
    public const string STITCHED_BY_BOUNDARY = "STITCHED_BY_BOUNDARY";
    public const string USE_EXISTING = "USE_EXISTING";
    public const string CREATE_NEW = "CREATE_NEW";

    /// <summary>
    /// Only one ratio option applies at a time: none, area, or all.
    /// </summary>
    public const string CALC_RATIOS_NONE = "CALC_RATIOS_NONE";
    public const string CALC_RATIOS_AREA = "CALC_RATIOS_AREA";
    public const string CALC_RATIOS_ALL = "CALC_RATIOS_ALL";

    /// <summary>
    /// Each value picks the rule that decides whether a feature counts as inside a boundary.
    /// </summary>
    public const string SPATIAL_RSHIP_INTERSECT = "SPATIAL_RSHIP_INTERSECT";
    public const string SPATIAL_RSHIP_CENTROIDWITHIN = "SPATIAL_RSHIP_CENTROIDWITHIN";
    public const string SPATIAL_RSHIP_FULLYWITHIN = "SPATIAL_RSHIP_FULLYWITHIN";
  }
}
