/*
 * Serves localized text from an embedded resource table through static string properties, one per
 * key. The first read of any property creates one shared ResourceManager bound to this assembly
 * and base name, and later reads reuse it. Each getter passes its own key string and the shared
 * Culture value to GetString. The language of every returned string is therefore decided at read
 * time by that one static field, or by the calling thread's UI culture while the field stays null.
 * No looked-up string is stored in this class.
 */
namespace dalraRa.Common.res {
    #region Using Directives


    #endregion

    /// <summary>
    /// Strongly typed accessor over the embedded "dalraRa.Common.res.localization" resources. Each
    /// property maps one resource key to a static getter, so a key that is renamed or removed in
    /// the resource file needs its property changed here too. Callers then fail at compile time
    /// rather than at lookup.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class localization {
        
        /// <summary>
        /// Lazily filled holder for the shared manager. It stays null until the ResourceManager
        /// getter first runs. From then on every property reads through this same instance, so the
        /// resources for a culture are located and loaded by one object and not once per property.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture override for every lookup in this class. It starts null, and GetString treats a
        /// null culture as the calling thread's CurrentUICulture, so by default each thread gets
        /// text in its own UI language. Once the field is set, the choice applies process-wide to
        /// all properties because the field is static.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Every member is static, so no instance is needed to read a string. Because this
        /// constructor is internal, code outside this assembly cannot create one.
        /// </summary>
        internal localization() {
        }

        /// <summary>
        /// The manager is built on first demand, so the resource lookup setup is deferred until a
        /// property is actually read. Any caller in the assembly may also use this manager directly
        /// with a key that has no property below.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The null test marks first use. The first call finds null and builds the manager,
                // and every later call skips straight to the return with the cached instance.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the embedded resource's manifest name without the
                    // culture part and the .resources suffix. A mismatch does not fail here: the
                    // first GetString call throws MissingManifestResourceException instead. The
                    // assembly passed is the one holding this class, and satellite assemblies for
                    // other cultures are probed relative to it.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("dalraRa.Common.res.localization", typeof(localization).Assembly);
                    resourceMan = temp;
                }
                // Every getter below calls through here, so all lookups share this one manager and
                // whatever resource sets it has already loaded.
                return resourceMan;
            }
        }

        /// <summary>
        /// The accessor has no checks on read or write. Assigning null restores per-thread UI
        /// culture lookups. Assigning a culture changes what every property returns on its next
        /// read, but strings that callers already hold are not updated.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                // The assignment takes effect at once for all threads because there is a single
                // static field. If a whole screen must share one language, set it before any of
                // that screen's text is read.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Each getter is the same single step: ask the shared manager for its key under
        /// resourceCulture. GetString walks the fallback chain and returns the first match found.
        /// For example, with a culture of fr-CA it tries fr-CA, then its neutral parent fr, then
        /// the neutral resources in this assembly. If no level holds the key, it returns null, and
        /// that null reaches the caller as is.
        /// </summary>
        internal static string IDS__DATASET_IS_DAMAGED_DO {
            get {
                // The key literal is matched case-sensitively, because the manager's IgnoreCase is
                // left at its default of false. The literal must therefore match the resource
                // file's entry exactly in both case and spelling.
                return ResourceManager.GetString("IDS__DATASET_IS_DAMAGED_DO", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys are independent. Sharing a prefix with the property above links nothing at lookup
        /// time, and each value is fetched on its own.
        /// </summary>
        internal static string IDS__DATASET_IS_STILL {
            get {
                return ResourceManager.GetString("IDS__DATASET_IS_STILL", resourceCulture);
            }
        }
        
        /// <summary>
        /// A missing key gives null, not an exception. A caller that passes the result straight to
        /// string.Format as the format argument would then get an ArgumentNullException there, far
        /// from this lookup.
        /// </summary>
        internal static string IDS_ACCESS_TO_GEOENRICHMENT_ERROR {
            get {
                return ResourceManager.GetString("IDS_ACCESS_TO_GEOENRICHMENT_ERROR", resourceCulture);
            }
        }
        
        internal static string IDS_AGO_GLOBAL_FACTS_ITEM_NAME {
            get {
                return ResourceManager.GetString("IDS_AGO_GLOBAL_FACTS_ITEM_NAME", resourceCulture);
            }
        }
        
        internal static string IDS_AGO_STDGEO_GLOBAL_ERROR {
            get {
                return ResourceManager.GetString("IDS_AGO_STDGEO_GLOBAL_ERROR", resourceCulture);
            }
        }
        
        internal static string IDS_AGOSERVICEAREASOLVERALGORITHMALIAS {
            get {
                return ResourceManager.GetString("IDS_AGOSERVICEAREASOLVERALGORITHMALIAS", resourceCulture);
            }
        }
        
        internal static string IDS_AGOSERVICEAREASOLVERDESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_AGOSERVICEAREASOLVERDESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each read repeats the lookup, because nothing is stored here. A caller that reads the
        /// property inside a loop pays for the manager's lookup every time. A value copied into a
        /// local will not follow a later change to Culture.
        /// </summary>
        internal static string IDS_ANALYSIS_EXISTS {
            get {
                return ResourceManager.GetString("IDS_ANALYSIS_EXISTS", resourceCulture);
            }
        }
        
        internal static string IDS_BA_MESSAGE_BOX_TITLE {
            get {
                return ResourceManager.GetString("IDS_BA_MESSAGE_BOX_TITLE", resourceCulture);
            }
        }
        
        internal static string IDS_BA_TOOLS {
            get {
                return ResourceManager.GetString("IDS_BA_TOOLS", resourceCulture);
            }
        }
        
        internal static string IDS_BA_UPDATE_TITLE {
            get {
                return ResourceManager.GetString("IDS_BA_UPDATE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// GetString expects the stored entry to be a string. If the resource file holds some other
        /// object type under this key, the read throws InvalidOperationException instead of
        /// returning text.
        /// </summary>
        internal static string IDS_BAO_CONNECTION_ERROR {
            get {
                return ResourceManager.GetString("IDS_BAO_CONNECTION_ERROR", resourceCulture);
            }
        }
        
        internal static string IDS_BS_GP_ERR_GEO_LOCATION_REQUIRED {
            get {
                return ResourceManager.GetString("IDS_BS_GP_ERR_GEO_LOCATION_REQUIRED", resourceCulture);
            }
        }
        
        internal static string IDS_BS_GP_ERR_POLYGONAL_LAYER_IS_REQUIRED {
            get {
                return ResourceManager.GetString("IDS_BS_GP_ERR_POLYGONAL_LAYER_IS_REQUIRED", resourceCulture);
            }
        }
        
        internal static string IDS_BUILD_INDEX_BUILDING {
            get {
                return ResourceManager.GetString("IDS_BUILD_INDEX_BUILDING", resourceCulture);
            }
        }
        
        internal static string IDS_BUILD_INDEX_FINISHING {
            get {
                return ResourceManager.GetString("IDS_BUILD_INDEX_FINISHING", resourceCulture);
            }
        }
        
        internal static string IDS_BUILD_INDEX_PREPARING {
            get {
                return ResourceManager.GetString("IDS_BUILD_INDEX_PREPARING", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal, not the property name, is what the manager looks up. For example, renaming
        /// this property to another identifier still returns the same text, because the argument
        /// stays "IDS_CANCEL". Changing only the literal makes the read return null unless the
        /// resource file has a matching entry.
        /// </summary>
        internal static string IDS_CANCEL {
            get {
                return ResourceManager.GetString("IDS_CANCEL", resourceCulture);
            }
        }
        
        /// <summary>
        /// Digits and doubled underscores in a key carry no meaning for the manager. The literal is
        /// matched whole, with no parsing or substitution here, and any placeholders inside the
        /// stored text are left for the caller to fill.
        /// </summary>
        internal static string IDS_CANNOT_DELETE_0__IT {
            get {
                return ResourceManager.GetString("IDS_CANNOT_DELETE_0__IT", resourceCulture);
            }
        }
        
        internal static string IDS_CANNOT_DELETE_0__MAY {
            get {
                return ResourceManager.GetString("IDS_CANNOT_DELETE_0__MAY", resourceCulture);
            }
        }
        
        internal static string IDS_CANNOT_REPLACE_DEFERED {
            get {
                return ResourceManager.GetString("IDS_CANNOT_REPLACE_DEFERED", resourceCulture);
            }
        }
        
        internal static string IDS_CANT_BUILD_INDEX_ADDITIONALS {
            get {
                return ResourceManager.GetString("IDS_CANT_BUILD_INDEX_ADDITIONALS", resourceCulture);
            }
        }
        
        internal static string IDS_CANT_BUILD_INDEX_CALCFIELDS {
            get {
                return ResourceManager.GetString("IDS_CANT_BUILD_INDEX_CALCFIELDS", resourceCulture);
            }
        }
        
        internal static string IDS_CANT_BUILD_INDEX_GL {
            get {
                return ResourceManager.GetString("IDS_CANT_BUILD_INDEX_GL", resourceCulture);
            }
        }
        
        internal static string IDS_CANT_BUILD_INDEX_NONSDC {
            get {
                return ResourceManager.GetString("IDS_CANT_BUILD_INDEX_NONSDC", resourceCulture);
            }
        }
        
        internal static string IDS_CANT_BUILD_NOT_ENOUGH_SPACE {
            get {
                return ResourceManager.GetString("IDS_CANT_BUILD_NOT_ENOUGH_SPACE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing digits are part of each key, so these four are unrelated entries to the
        /// manager. There is no ordering or fallback between them: a missing
        /// IDS_CANT_REPLACE_EXISTING3 returns null and does not borrow the text of
        /// IDS_CANT_REPLACE_EXISTING2.
        /// </summary>
        internal static string IDS_CANT_REPLACE_EXISTING {
            get {
                return ResourceManager.GetString("IDS_CANT_REPLACE_EXISTING", resourceCulture);
            }
        }
        
        internal static string IDS_CANT_REPLACE_EXISTING2 {
            get {
                return ResourceManager.GetString("IDS_CANT_REPLACE_EXISTING2", resourceCulture);
            }
        }
        
        internal static string IDS_CANT_REPLACE_EXISTING3 {
            get {
                return ResourceManager.GetString("IDS_CANT_REPLACE_EXISTING3", resourceCulture);
            }
        }
        
        internal static string IDS_CANT_REPLACE_EXISTING4 {
            get {
                return ResourceManager.GetString("IDS_CANT_REPLACE_EXISTING4", resourceCulture);
            }
        }
        
        /// <summary>
        /// Fallback works per key and not per file. Suppose Culture is de-AT and only a neutral de
        /// satellite has this entry: the de-AT level misses, the de level supplies the text, and
        /// the neutral table is never consulted for this key.
        /// </summary>
        internal static string IDS_CATEGORYNAME_ANALYSES {
            get {
                return ResourceManager.GetString("IDS_CATEGORYNAME_ANALYSES", resourceCulture);
            }
        }
        
        internal static string IDS_CATEGORYNAME_CUSTOMDATA {
            get {
                return ResourceManager.GetString("IDS_CATEGORYNAME_CUSTOMDATA", resourceCulture);
            }
        }
        
        internal static string IDS_CATEGORYNAME_CUSTOMERS {
            get {
                return ResourceManager.GetString("IDS_CATEGORYNAME_CUSTOMERS", resourceCulture);
            }
        }
        
        internal static string IDS_CATEGORYNAME_MODELCALIBRATIONS {
            get {
                return ResourceManager.GetString("IDS_CATEGORYNAME_MODELCALIBRATIONS", resourceCulture);
            }
        }
        
        internal static string IDS_CATEGORYNAME_MODELRESULTS {
            get {
                return ResourceManager.GetString("IDS_CATEGORYNAME_MODELRESULTS", resourceCulture);
            }
        }
        
        internal static string IDS_CATEGORYNAME_NETWORKBARRIERS {
            get {
                return ResourceManager.GetString("IDS_CATEGORYNAME_NETWORKBARRIERS", resourceCulture);
            }
        }
        
        internal static string IDS_CATEGORYNAME_REPORTS {
            get {
                return ResourceManager.GetString("IDS_CATEGORYNAME_REPORTS", resourceCulture);
            }
        }
        
        internal static string IDS_CATEGORYNAME_REPORTTEMPLATES {
            get {
                return ResourceManager.GetString("IDS_CATEGORYNAME_REPORTTEMPLATES", resourceCulture);
            }
        }
        
        internal static string IDS_CATEGORYNAME_SEGMENTATIONANALYSES {
            get {
                return ResourceManager.GetString("IDS_CATEGORYNAME_SEGMENTATIONANALYSES", resourceCulture);
            }
        }
        
        internal static string IDS_CATEGORYNAME_SEGMENTATIONPROFILES {
            get {
                return ResourceManager.GetString("IDS_CATEGORYNAME_SEGMENTATIONPROFILES", resourceCulture);
            }
        }
        
        internal static string IDS_CATEGORYNAME_SEGMENTATIONTARGETGROUPS {
            get {
                return ResourceManager.GetString("IDS_CATEGORYNAME_SEGMENTATIONTARGETGROUPS", resourceCulture);
            }
        }
        
        internal static string IDS_CATEGORYNAME_SMARTVARIABLES {
            get {
                return ResourceManager.GetString("IDS_CATEGORYNAME_SMARTVARIABLES", resourceCulture);
            }
        }
        
        internal static string IDS_CATEGORYNAME_STORES {
            get {
                return ResourceManager.GetString("IDS_CATEGORYNAME_STORES", resourceCulture);
            }
        }
        
        internal static string IDS_CATEGORYNAME_STUDYAREAS {
            get {
                return ResourceManager.GetString("IDS_CATEGORYNAME_STUDYAREAS", resourceCulture);
            }
        }
        
        internal static string IDS_CATEGORYNAME_TERRITORIES {
            get {
                return ResourceManager.GetString("IDS_CATEGORYNAME_TERRITORIES", resourceCulture);
            }
        }
        
        internal static string IDS_CATEGORYNAME_TRADEAREAS {
            get {
                return ResourceManager.GetString("IDS_CATEGORYNAME_TRADEAREAS", resourceCulture);
            }
        }
        
        internal static string IDS_CHOOSE_ANOTHER_NAME {
            get {
                return ResourceManager.GetString("IDS_CHOOSE_ANOTHER_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        /// Removing an entry from the resource file while keeping its property still compiles.
        /// Callers then receive null at run time, so compile-time safety holds only when both sides
        /// are changed together.
        /// </summary>
        internal static string IDS_CREDITS_CALCULATION {
            get {
                return ResourceManager.GetString("IDS_CREDITS_CALCULATION", resourceCulture);
            }
        }
        
        internal static string IDS_CREDITS_ENRICH_VARIABLES_COUNT {
            get {
                return ResourceManager.GetString("IDS_CREDITS_ENRICH_VARIABLES_COUNT", resourceCulture);
            }
        }
        
        internal static string IDS_CREDITS_RESULT {
            get {
                return ResourceManager.GetString("IDS_CREDITS_RESULT", resourceCulture);
            }
        }
        
        internal static string IDS_CREDITS_SERVICE_AREAS_COUNT {
            get {
                return ResourceManager.GetString("IDS_CREDITS_SERVICE_AREAS_COUNT", resourceCulture);
            }
        }
        
        internal static string IDS_CUSTOMER {
            get {
                return ResourceManager.GetString("IDS_CUSTOMER", resourceCulture);
            }
        }
        
        /// <summary>
        /// The manager hands back the stored text unchanged. This getter does no trimming, escaping
        /// or formatting, so whatever pattern the resource holds reaches the caller verbatim.
        /// </summary>
        internal static string IDS_DATA_COLLECTION_NAME_PATTERN {
            get {
                return ResourceManager.GetString("IDS_DATA_COLLECTION_NAME_PATTERN", resourceCulture);
            }
        }
        
        internal static string IDS_DAYS {
            get {
                return ResourceManager.GetString("IDS_DAYS", resourceCulture);
            }
        }
        
        internal static string IDS_DEFAULT_PREAMBLE_OF_DIALOG_WITH_GP_WARNINGS {
            get {
                return ResourceManager.GetString("IDS_DEFAULT_PREAMBLE_OF_DIALOG_WITH_GP_WARNINGS", resourceCulture);
            }
        }
        
        internal static string IDS_DEFAULT_PROJECT {
            get {
                return ResourceManager.GetString("IDS_DEFAULT_PROJECT", resourceCulture);
            }
        }
        
        internal static string IDS_DEFERED_EXISTS {
            get {
                return ResourceManager.GetString("IDS_DEFERED_EXISTS", resourceCulture);
            }
        }
        
        internal static string IDS_DEFINE_HUFF_MODEL {
            get {
                return ResourceManager.GetString("IDS_DEFINE_HUFF_MODEL", resourceCulture);
            }
        }
        
        internal static string IDS_DEFINE_POTENTIAL_STORE {
            get {
                return ResourceManager.GetString("IDS_DEFINE_POTENTIAL_STORE", resourceCulture);
            }
        }
        
        internal static string IDS_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string IDS_DETAILS_BUTTON_CAPTION_ON_ERR_DLG {
            get {
                return ResourceManager.GetString("IDS_DETAILS_BUTTON_CAPTION_ON_ERR_DLG", resourceCulture);
            }
        }
        
        /// <summary>
        /// A short key is looked up exactly like a long one. Its length has no effect on how the
        /// manager finds it or on the fallback chain it walks.
        /// </summary>
        internal static string IDS_E {
            get {
                return ResourceManager.GetString("IDS_E", resourceCulture);
            }
        }
        
        internal static string IDS_ENVELOPE {
            get {
                return ResourceManager.GetString("IDS_ENVELOPE", resourceCulture);
            }
        }
        
        internal static string IDS_ERR_CANNOT_FIND_FIELD_IN_FC {
            get {
                return ResourceManager.GetString("IDS_ERR_CANNOT_FIND_FIELD_IN_FC", resourceCulture);
            }
        }
        
        internal static string IDS_ERR_DESIRED_DATASET {
            get {
                return ResourceManager.GetString("IDS_ERR_DESIRED_DATASET", resourceCulture);
            }
        }
        
        internal static string IDS_ERR_FIELD_DOES_NOT_EXIST {
            get {
                return ResourceManager.GetString("IDS_ERR_FIELD_DOES_NOT_EXIST", resourceCulture);
            }
        }
        
        internal static string IDS_ERR_FIELD_IS_NOT_NUMERIC {
            get {
                return ResourceManager.GetString("IDS_ERR_FIELD_IS_NOT_NUMERIC", resourceCulture);
            }
        }
        
        internal static string IDS_ERR_INVALID_SYMBOL {
            get {
                return ResourceManager.GetString("IDS_ERR_INVALID_SYMBOL", resourceCulture);
            }
        }
        
        internal static string IDS_ERROR_ON_LINE {
            get {
                return ResourceManager.GetString("IDS_ERROR_ON_LINE", resourceCulture);
            }
        }
        
        internal static string IDS_EXECUTING {
            get {
                return ResourceManager.GetString("IDS_EXECUTING", resourceCulture);
            }
        }
        
        internal static string IDS_EXISTING_HUFF_MODEL {
            get {
                return ResourceManager.GetString("IDS_EXISTING_HUFF_MODEL", resourceCulture);
            }
        }
        
        internal static string IDS_FEET {
            get {
                return ResourceManager.GetString("IDS_FEET", resourceCulture);
            }
        }
        
        internal static string IDS_FILE_DIALOG_FILTER_BDS {
            get {
                return ResourceManager.GetString("IDS_FILE_DIALOG_FILTER_BDS", resourceCulture);
            }
        }
        
        /// <summary>
        /// If Culture is set to CultureInfo.InvariantCulture, no satellite is searched. The lookup
        /// reads the neutral resources embedded in this assembly directly, so the result is the
        /// same on every machine.
        /// </summary>
        internal static string IDS_FORMATTYPE_FILEGDB {
            get {
                return ResourceManager.GetString("IDS_FORMATTYPE_FILEGDB", resourceCulture);
            }
        }
        
        internal static string IDS_FORMATTYPE_PERSONALGDB {
            get {
                return ResourceManager.GetString("IDS_FORMATTYPE_PERSONALGDB", resourceCulture);
            }
        }
        
        internal static string IDS_FORMATTYPE_SHAPEFILE {
            get {
                return ResourceManager.GetString("IDS_FORMATTYPE_SHAPEFILE", resourceCulture);
            }
        }
        
        internal static string IDS_FRIDAY {
            get {
                return ResourceManager.GetString("IDS_FRIDAY", resourceCulture);
            }
        }
        
        internal static string IDS_FSERVICE_VALIDATE_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("IDS_FSERVICE_VALIDATE_ALREADY_EXISTS", resourceCulture);
            }
        }
        
        internal static string IDS_FSERVICE_VALIDATE_EMPTY {
            get {
                return ResourceManager.GetString("IDS_FSERVICE_VALIDATE_EMPTY", resourceCulture);
            }
        }
        
        internal static string IDS_FSERVICE_VALIDATE_INVALID_CHARS {
            get {
                return ResourceManager.GetString("IDS_FSERVICE_VALIDATE_INVALID_CHARS", resourceCulture);
            }
        }
        
        internal static string IDS_FSERVICE_VALIDATE_NAME_NOT_ALLOWED {
            get {
                return ResourceManager.GetString("IDS_FSERVICE_VALIDATE_NAME_NOT_ALLOWED", resourceCulture);
            }
        }
        
        internal static string IDS_FSERVICE_VALIDATE_TOO_LONG {
            get {
                return ResourceManager.GetString("IDS_FSERVICE_VALIDATE_TOO_LONG", resourceCulture);
            }
        }
        
        internal static string IDS_FULLY_CUSROM_BDS_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("IDS_FULLY_CUSROM_BDS_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        internal static string IDS_GE_ALL_FEATURES_FAILED_TO_PROCESS {
            get {
                return ResourceManager.GetString("IDS_GE_ALL_FEATURES_FAILED_TO_PROCESS", resourceCulture);
            }
        }
        
        internal static string IDS_GE_FAILED_FEATURES_DUE_TO_DISCONNECTION {
            get {
                return ResourceManager.GetString("IDS_GE_FAILED_FEATURES_DUE_TO_DISCONNECTION", resourceCulture);
            }
        }
        
        internal static string IDS_GE_FAILED_SINGLE_FEATURE_PROCESSING_BY_GE {
            get {
                return ResourceManager.GetString("IDS_GE_FAILED_SINGLE_FEATURE_PROCESSING_BY_GE", resourceCulture);
            }
        }
        
        internal static string IDS_GE_NUMBER_OF_FAILED_FEATURES {
            get {
                return ResourceManager.GetString("IDS_GE_NUMBER_OF_FAILED_FEATURES", resourceCulture);
            }
        }
        
        internal static string IDS_GE_QUERY_SIZE_FOR_FEATURE_EXCEEDS_THE_LIMIT {
            get {
                return ResourceManager.GetString("IDS_GE_QUERY_SIZE_FOR_FEATURE_EXCEEDS_THE_LIMIT", resourceCulture);
            }
        }
        
        internal static string IDS_GE_SKIPPING_EXCESS_WARNINGS {
            get {
                return ResourceManager.GetString("IDS_GE_SKIPPING_EXCESS_WARNINGS", resourceCulture);
            }
        }
        
        /// <summary>
        /// A missing satellite assembly for the requested culture raises no error. The lookup falls
        /// back to a parent culture, and it throws MissingManifestResourceException only when the
        /// neutral resources themselves cannot be found.
        /// </summary>
        internal static string IDS_GP_CANT_GET_ERROR_DESC {
            get {
                return ResourceManager.GetString("IDS_GP_CANT_GET_ERROR_DESC", resourceCulture);
            }
        }
        
        internal static string IDS_GP_CATEGORY_ANALYSIS {
            get {
                return ResourceManager.GetString("IDS_GP_CATEGORY_ANALYSIS", resourceCulture);
            }
        }
        
        internal static string IDS_GP_CATEGORY_BUSINESS_SEARCH {
            get {
                return ResourceManager.GetString("IDS_GP_CATEGORY_BUSINESS_SEARCH", resourceCulture);
            }
        }
        
        internal static string IDS_GP_CATEGORY_CS {
            get {
                return ResourceManager.GetString("IDS_GP_CATEGORY_CS", resourceCulture);
            }
        }
        
        internal static string IDS_GP_CATEGORY_MODELING {
            get {
                return ResourceManager.GetString("IDS_GP_CATEGORY_MODELING", resourceCulture);
            }
        }
        
        internal static string IDS_GP_CATEGORY_OTHER {
            get {
                return ResourceManager.GetString("IDS_GP_CATEGORY_OTHER", resourceCulture);
            }
        }
        
        internal static string IDS_GP_CATEGORY_REPORTS {
            get {
                return ResourceManager.GetString("IDS_GP_CATEGORY_REPORTS", resourceCulture);
            }
        }
        
        internal static string IDS_GP_CATEGORY_SA {
            get {
                return ResourceManager.GetString("IDS_GP_CATEGORY_SA", resourceCulture);
            }
        }
        
        internal static string IDS_GP_CATEGORY_SP {
            get {
                return ResourceManager.GetString("IDS_GP_CATEGORY_SP", resourceCulture);
            }
        }
        
        internal static string IDS_GP_CATEGORY_SS {
            get {
                return ResourceManager.GetString("IDS_GP_CATEGORY_SS", resourceCulture);
            }
        }
        
        internal static string IDS_GP_CATEGORY_TA {
            get {
                return ResourceManager.GetString("IDS_GP_CATEGORY_TA", resourceCulture);
            }
        }
        
        internal static string IDS_GP_CATEGORY_TM {
            get {
                return ResourceManager.GetString("IDS_GP_CATEGORY_TM", resourceCulture);
            }
        }
        
        /// <summary>
        /// These properties are internal and static, so they can be read only from this assembly or
        /// from one it grants internal access to, and without any instance of localization.
        /// </summary>
        internal static string IDS_HELP {
            get {
                return ResourceManager.GetString("IDS_HELP", resourceCulture);
            }
        }
        
        internal static string IDS_HOURS {
            get {
                return ResourceManager.GetString("IDS_HOURS", resourceCulture);
            }
        }
        
        internal static string IDS_INITIALIZING {
            get {
                return ResourceManager.GetString("IDS_INITIALIZING", resourceCulture);
            }
        }
        
        internal static string IDS_IT_MIGHT_BE_USED_IN {
            get {
                return ResourceManager.GetString("IDS_IT_MIGHT_BE_USED_IN", resourceCulture);
            }
        }
        
        internal static string IDS_KILOMETERS {
            get {
                return ResourceManager.GetString("IDS_KILOMETERS", resourceCulture);
            }
        }
        
        internal static string IDS_LA_POSTPROCESSING {
            get {
                return ResourceManager.GetString("IDS_LA_POSTPROCESSING", resourceCulture);
            }
        }
        
        internal static string IDS_LA_PREPROCESSING {
            get {
                return ResourceManager.GetString("IDS_LA_PREPROCESSING", resourceCulture);
            }
        }
        
        internal static string IDS_LA_PROCESSING {
            get {
                return ResourceManager.GetString("IDS_LA_PROCESSING", resourceCulture);
            }
        }
        
        /// <summary>
        /// Adding a string takes two matching edits: an entry in the resource file, and a property
        /// here of this same shape whose literal equals the new key. The order of properties in
        /// this class has no effect on lookup.
        /// </summary>
        internal static string IDS_LATITUDE {
            get {
                return ResourceManager.GetString("IDS_LATITUDE", resourceCulture);
            }
        }
        
        internal static string IDS_LINE {
            get {
                return ResourceManager.GetString("IDS_LINE", resourceCulture);
            }
        }
        
        internal static string IDS_LONGITUDE {
            get {
                return ResourceManager.GetString("IDS_LONGITUDE", resourceCulture);
            }
        }
        
        internal static string IDS_METERS {
            get {
                return ResourceManager.GetString("IDS_METERS", resourceCulture);
            }
        }
        
        internal static string IDS_MILES {
            get {
                return ResourceManager.GetString("IDS_MILES", resourceCulture);
            }
        }
        
        internal static string IDS_MINUTE_SINGLE_LOWERCASED {
            get {
                return ResourceManager.GetString("IDS_MINUTE_SINGLE_LOWERCASED", resourceCulture);
            }
        }
        
        internal static string IDS_MINUTES {
            get {
                return ResourceManager.GetString("IDS_MINUTES", resourceCulture);
            }
        }
        
        internal static string IDS_MISSING_BAO_CREDENTIALS {
            get {
                return ResourceManager.GetString("IDS_MISSING_BAO_CREDENTIALS", resourceCulture);
            }
        }
        
        internal static string IDS_MISSING_BAO_CREDENTIALS_NON_ORG {
            get {
                return ResourceManager.GetString("IDS_MISSING_BAO_CREDENTIALS_NON_ORG", resourceCulture);
            }
        }
        
        internal static string IDS_MONDAY {
            get {
                return ResourceManager.GetString("IDS_MONDAY", resourceCulture);
            }
        }
        
        internal static string IDS_N {
            get {
                return ResourceManager.GetString("IDS_N", resourceCulture);
            }
        }
        
        internal static string IDS_NAUTICALMILES {
            get {
                return ResourceManager.GetString("IDS_NAUTICALMILES", resourceCulture);
            }
        }
        
        internal static string IDS_NE {
            get {
                return ResourceManager.GetString("IDS_NE", resourceCulture);
            }
        }
        
        internal static string IDS_NO {
            get {
                return ResourceManager.GetString("IDS_NO", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each of these names maps to its own separate entry, and each literal must match its
        /// resource key character for character. Editing the spelling of a literal here without
        /// editing the resource file makes that read return null.
        /// </summary>
        internal static string IDS_NONE_STRING_CAPITALIZAED {
            get {
                return ResourceManager.GetString("IDS_NONE_STRING_CAPITALIZAED", resourceCulture);
            }
        }
        
        internal static string IDS_NONE_STRING_LOWERCASED {
            get {
                return ResourceManager.GetString("IDS_NONE_STRING_LOWERCASED", resourceCulture);
            }
        }
        
        internal static string IDS_NOT_ORGANIZATIONAL_ACCOUNT {
            get {
                return ResourceManager.GetString("IDS_NOT_ORGANIZATIONAL_ACCOUNT", resourceCulture);
            }
        }
        
        internal static string IDS_NW {
            get {
                return ResourceManager.GetString("IDS_NW", resourceCulture);
            }
        }
        
        internal static string IDS_OK {
            get {
                return ResourceManager.GetString("IDS_OK", resourceCulture);
            }
        }
        
        internal static string IDS_OLD_FASHIONED_HIERARCHY {
            get {
                return ResourceManager.GetString("IDS_OLD_FASHIONED_HIERARCHY", resourceCulture);
            }
        }
        
        internal static string IDS_ONLINE_JOB_FAILED_WITH_MESSAGES {
            get {
                return ResourceManager.GetString("IDS_ONLINE_JOB_FAILED_WITH_MESSAGES", resourceCulture);
            }
        }
        
        internal static string IDS_OUTPUT_0_ALREADY {
            get {
                return ResourceManager.GetString("IDS_OUTPUT_0_ALREADY", resourceCulture);
            }
        }
        
        internal static string IDS_PLURAL_CUSTOMER {
            get {
                return ResourceManager.GetString("IDS_PLURAL_CUSTOMER", resourceCulture);
            }
        }
        
        internal static string IDS_PLURAL_STORE {
            get {
                return ResourceManager.GetString("IDS_PLURAL_STORE", resourceCulture);
            }
        }
        
        internal static string IDS_POTENTIAL_STORE {
            get {
                return ResourceManager.GetString("IDS_POTENTIAL_STORE", resourceCulture);
            }
        }
        
        internal static string IDS_POTENTIAL_STORE_OBJECT {
            get {
                return ResourceManager.GetString("IDS_POTENTIAL_STORE_OBJECT", resourceCulture);
            }
        }
        
        internal static string IDS_PROCESSING {
            get {
                return ResourceManager.GetString("IDS_PROCESSING", resourceCulture);
            }
        }
        
        internal static string IDS_REMOTE_SERVICE_ERROR {
            get {
                return ResourceManager.GetString("IDS_REMOTE_SERVICE_ERROR", resourceCulture);
            }
        }
        
        internal static string IDS_REPARE_GEOCODING {
            get {
                return ResourceManager.GetString("IDS_REPARE_GEOCODING", resourceCulture);
            }
        }
        
        /// <summary>
        /// A null result is passed through unchanged. Code that concatenates it gets an empty
        /// contribution, while code that calls a method on it gets a NullReferenceException.
        /// </summary>
        internal static string IDS_RUNTIME_ERROR_PATTERN {
            get {
                return ResourceManager.GetString("IDS_RUNTIME_ERROR_PATTERN", resourceCulture);
            }
        }
        
        internal static string IDS_S {
            get {
                return ResourceManager.GetString("IDS_S", resourceCulture);
            }
        }
        
        internal static string IDS_SATURDAY {
            get {
                return ResourceManager.GetString("IDS_SATURDAY", resourceCulture);
            }
        }
        
        internal static string IDS_SCRIPT_IS_EMPTY {
            get {
                return ResourceManager.GetString("IDS_SCRIPT_IS_EMPTY", resourceCulture);
            }
        }
        
        internal static string IDS_SE {
            get {
                return ResourceManager.GetString("IDS_SE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The culture is read from the static field at the moment of each call. If Culture changes
        /// in the middle of an operation, strings read before the change and strings read after it
        /// can come from different languages.
        /// </summary>
        internal static string IDS_SEARCHINGFORDUPLICATES {
            get {
                return ResourceManager.GetString("IDS_SEARCHINGFORDUPLICATES", resourceCulture);
            }
        }
        
        internal static string IDS_SECONDS {
            get {
                return ResourceManager.GetString("IDS_SECONDS", resourceCulture);
            }
        }
        
        internal static string IDS_SELECT {
            get {
                return ResourceManager.GetString("IDS_SELECT", resourceCulture);
            }
        }
        
        internal static string IDS_SITE {
            get {
                return ResourceManager.GetString("IDS_SITE", resourceCulture);
            }
        }
        
        internal static string IDS_SITES_TO {
            get {
                return ResourceManager.GetString("IDS_SITES_TO", resourceCulture);
            }
        }
        
        internal static string IDS_SMART_VARIABLES_EXISTS {
            get {
                return ResourceManager.GetString("IDS_SMART_VARIABLES_EXISTS", resourceCulture);
            }
        }
        
        internal static string IDS_SOURCE {
            get {
                return ResourceManager.GetString("IDS_SOURCE", resourceCulture);
            }
        }
        
        internal static string IDS_STORE {
            get {
                return ResourceManager.GetString("IDS_STORE", resourceCulture);
            }
        }
        
        internal static string IDS_SUMMARIZATION_OPTION_BOTH {
            get {
                return ResourceManager.GetString("IDS_SUMMARIZATION_OPTION_BOTH", resourceCulture);
            }
        }
        
        internal static string IDS_SUMMARIZATION_OPTION_INDIVIDUALFEATURES {
            get {
                return ResourceManager.GetString("IDS_SUMMARIZATION_OPTION_INDIVIDUALFEATURES", resourceCulture);
            }
        }
        
        internal static string IDS_SUMMARIZATION_OPTION_WHOLELAYER {
            get {
                return ResourceManager.GetString("IDS_SUMMARIZATION_OPTION_WHOLELAYER", resourceCulture);
            }
        }
        
        internal static string IDS_SUNDAY {
            get {
                return ResourceManager.GetString("IDS_SUNDAY", resourceCulture);
            }
        }
        
        internal static string IDS_SW {
            get {
                return ResourceManager.GetString("IDS_SW", resourceCulture);
            }
        }
        
        internal static string IDS_TAB_IN_USE {
            get {
                return ResourceManager.GetString("IDS_TAB_IN_USE", resourceCulture);
            }
        }
        
        internal static string IDS_THE_BATCHED_TASK_WAS {
            get {
                return ResourceManager.GetString("IDS_THE_BATCHED_TASK_WAS", resourceCulture);
            }
        }
        
        /// <summary>
        /// These three are separate entries. Nothing here chooses among them or derives one from
        /// another, so picking the right one is entirely up to the caller.
        /// </summary>
        internal static string IDS_THE_GEOCODING_SERVICE {
            get {
                return ResourceManager.GetString("IDS_THE_GEOCODING_SERVICE", resourceCulture);
            }
        }
        
        internal static string IDS_THE_GEOCODING_SERVICE2 {
            get {
                return ResourceManager.GetString("IDS_THE_GEOCODING_SERVICE2", resourceCulture);
            }
        }
        
        internal static string IDS_THE_GEOCODING_SERVICE3 {
            get {
                return ResourceManager.GetString("IDS_THE_GEOCODING_SERVICE3", resourceCulture);
            }
        }
        
        internal static string IDS_THE_TASK_WAS_PLACED_IN {
            get {
                return ResourceManager.GetString("IDS_THE_TASK_WAS_PLACED_IN", resourceCulture);
            }
        }
        
        internal static string IDS_THRESHOLD_ALL {
            get {
                return ResourceManager.GetString("IDS_THRESHOLD_ALL", resourceCulture);
            }
        }
        
        internal static string IDS_THRESHOLD_LARGER {
            get {
                return ResourceManager.GetString("IDS_THRESHOLD_LARGER", resourceCulture);
            }
        }
        
        internal static string IDS_THURSDAY {
            get {
                return ResourceManager.GetString("IDS_THURSDAY", resourceCulture);
            }
        }
        
        /// <summary>
        /// The manager searches the same chain of culture levels on each read, so this value is
        /// always whichever translation is found first for the culture in effect at that moment.
        /// </summary>
        internal static string IDS_TODAY {
            get {
                return ResourceManager.GetString("IDS_TODAY", resourceCulture);
            }
        }
        
        internal static string IDS_TRADE_AREA_EXISTS {
            get {
                return ResourceManager.GetString("IDS_TRADE_AREA_EXISTS", resourceCulture);
            }
        }
        
        internal static string IDS_TUESDAY {
            get {
                return ResourceManager.GetString("IDS_TUESDAY", resourceCulture);
            }
        }
        
        internal static string IDS_UNABLE_TO_ADD_FIELD {
            get {
                return ResourceManager.GetString("IDS_UNABLE_TO_ADD_FIELD", resourceCulture);
            }
        }
        
        internal static string IDS_UNABLE_TO_GEOCODE {
            get {
                return ResourceManager.GetString("IDS_UNABLE_TO_GEOCODE", resourceCulture);
            }
        }
        
        internal static string IDS_UNKNOWN_FIELD_NAMES {
            get {
                return ResourceManager.GetString("IDS_UNKNOWN_FIELD_NAMES", resourceCulture);
            }
        }
        
        internal static string IDS_UNKNOWN_TYPE {
            get {
                return ResourceManager.GetString("IDS_UNKNOWN_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        /// A missing translation for one key at a specific culture does not affect its neighbours.
        /// Each key finds its own level in the fallback chain independently.
        /// </summary>
        internal static string IDS_USER_CANCEL {
            get {
                return ResourceManager.GetString("IDS_USER_CANCEL", resourceCulture);
            }
        }
        
        internal static string IDS_VALIDATING_PARAMETERS {
            get {
                return ResourceManager.GetString("IDS_VALIDATING_PARAMETERS", resourceCulture);
            }
        }
        
        internal static string IDS_W {
            get {
                return ResourceManager.GetString("IDS_W", resourceCulture);
            }
        }
        
        /// <summary>
        /// Long key names need no special handling. The literal is passed whole to the manager and
        /// compared against the resource file's key as a plain string.
        /// </summary>
        internal static string IDS_WAITING_ONLINE_JOB_RESULTS_INTERRUPTED_BECAUSE_OF_TIMEOUT {
            get {
                return ResourceManager.GetString("IDS_WAITING_ONLINE_JOB_RESULTS_INTERRUPTED_BECAUSE_OF_TIMEOUT", resourceCulture);
            }
        }
        
        internal static string IDS_WEDNESDAY {
            get {
                return ResourceManager.GetString("IDS_WEDNESDAY", resourceCulture);
            }
        }
        
        internal static string IDS_YARDS {
            get {
                return ResourceManager.GetString("IDS_YARDS", resourceCulture);
            }
        }
        
        /// <summary>
        /// IDS_YES and IDS_NO are looked up separately, so a partly translated satellite can supply
        /// one while the other falls back to a parent culture. A dialog built from both can then
        /// show mixed languages.
        /// </summary>
        internal static string IDS_YES {
            get {
                return ResourceManager.GetString("IDS_YES", resourceCulture);
            }
        }
        
        /// <summary>
        /// This last getter follows the same pattern as all the others: the shared manager, its own
        /// literal key, and resourceCulture, with null returned if no culture level holds the
        /// entry.
        /// </summary>
        internal static string IDS_YOU_CAN_VIEW_EDIT_AND {
            get {
                return ResourceManager.GetString("IDS_YOU_CAN_VIEW_EDIT_AND", resourceCulture);
            }
        }
    }
}
