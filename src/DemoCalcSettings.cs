/*
 * Assembles the DemoCalc settings for one hierarchy, or the standard set, into a property set.
 * GetPropertySet reads the stored BA DemoCalc properties and falls back to the hierarchy's
 * defaults for measure type and thresholds. When session scratch settings exist and are switched
 * on, they override selection mode, squared units, threshold count and other cascading tolerance
 * entries. The result is one reused property set holding the selection mode, the point-in-polygon
 * flag and a nested CascadingTolerance set.
 */
namespace dalraRa.Common
{
    using ESRI.ArcGIS.esriSystem;
    using System;
    using System.Runtime.InteropServices;
    using BAInterfaces;
    using BAShared;
    using System.Diagnostics;
    using System.Linq;
    using ESRI.ArcGIS.Geodatabase;
    using BDSLib;
    using BACommonInterfacesLib;
    using BAReportTemplatesLib;
    using BABusinessObjectsLib;

    using System.Security.Cryptography;
    using System.Xml.Serialization;

    /// <summary>
    /// Summary description for DemoCalcSettings.
    /// </summary>
    [ComVisible(true)]
    [Guid("B9D5BFF0-0B1E-4717-95C7-07F19DFDD110")]
    [ClassInterface(ClassInterfaceType.None)]
    public class DemoCalcSettings : IDemoCalcSettingsInitializer
    {
        #region Static members

        /// <summary>
        /// The session's scratch settings; when present and switched on, they override the stored
        /// settings.
        /// </summary>
        private BABusinessObjectsLib.IScratchDemoCalcSettings s_scratchDCSettings;
        #endregion
        #region Public Consts

        public const string DEMO_CALC_SETTINGS_PROP = "DemoCalcSettings";
        public const string CASCADING_TOLERANCE_PROP = "CascadingTolerance";

        public const string METHOD_SELECTION_MODE_PROP_NAME = "MethodSelectionMode";
        public const string FORCE_AO_POINT_IN_POLYGON_PROP_NAME = "ForceAOPointInPolygon";
        public const string SQUARED_MEASURE_UNITS_PROP_NAME = "SquaredMeasureUnit";
        public const string MEASURE_TYPE_PROP_NAME = "MeasureType";
        public const string THRESHOLD_COUNT_PROP_NAME = "ThresholdsCount";
        public const string THRESHOLD_AREA_PROP_NAME = "ThresholdArea";
        public const string THRESHOLD_PROP_NAME = "Threshold";
        public const string METHOD_PROP_NAME = "CalcMethod";
        public const string DEMO_LAYER_PROP_NAME = "DemoDataLayer";
        public const string THRESHOLD_MEASURE_TYPE = "MeasureType";

        public const string SELECTION_MODE_BLOCK_APPORTION_ALWAYS = "BlockApportionAlways";
        public const string SELECTION_MODE_CENTROIDS_IN_POLYGON_ALWAYS = "CentroidsInPolygonAlways";
        public const string SELECTION_MODE_HYBRID = "Hybrid";

        public const string BLOCK_APPORTION_METHOD = "BlockApportion";
        public const string CENTROIDS_IN_POLYGON_METHOD = "CentroidsInPolygon";

        public const string BLOCK_GROUPS_LAYER = "BlockGroups";
        public const string TRACTS = "Tracts";
        public const string COUNTIES = "Counties";

        #endregion

        #region Private Members
        /// <summary>
        /// Returned by every GetPropertySet call; each call rewrites its three top-level keys and
        /// replaces the nested CascadingTolerance set with a fresh one.
        /// </summary>
        private IPropertySet m_propSet = new PropertySetClass();

        #endregion
        #region Constructors
        public DemoCalcSettings()
        {
            try
            {
                // Creating the scratch settings may fail; the error is swallowed and the field
                // stays null, so GetPropertySet then uses stored settings only.
                if (s_scratchDCSettings == null)
                {
                    try
                    {
                        s_scratchDCSettings = new BABusinessObjectsLib.ScratchDemoCalcSettingsClass();
                    }
                    catch { }

                }

            }
            catch (Exception ex)
            {
                throw new BAException("Couldn't take DemoCalc settings from BA dataset", ex);
            }
        }
        #endregion Constructors

        public IPropertySet GetPropertySet()
        {
            // A null hierarchy selects the Standard settings.
            return GetPropertySet(null);
        }

        public IPropertySet GetPropertySet(BDSLib.BDSHierarchy hierarchy)
        {
            return GetPropertySet((IBDSHierarchy)hierarchy);
        }

        public IPropertySet GetPropertySet(BDSLib.IBDSHierarchy hierarchy)
        {
            bool useScratchDCSettingsToInit = false;

            if (s_scratchDCSettings != null)
                useScratchDCSettingsToInit = s_scratchDCSettings.UseIt;

            // The aspect picks the stored key: Standard gives DemoCalcSettings\Standard and a
            // hierarchy named USA gives DemoCalcSettings\USA, while an empty hierarchy name leaves
            // just DemoCalcSettings.
            string demoCalcAspect = "";
            if (hierarchy != null)
                demoCalcAspect = hierarchy.Name;
            else
                demoCalcAspect = "Standard";

            BAInterfaces.IBA9PropertySet1 props = BAPropertiesUtilities.GetDemoCalcSettings();

            string settingsKey = DEMO_CALC_SETTINGS_PROP;
            if (demoCalcAspect != "")
                settingsKey += "\\" + demoCalcAspect;

            // cascading selection mode
            string SelectionMode = (string)props.GetSubProperty(DEMO_CALC_SETTINGS_PROP, METHOD_SELECTION_MODE_PROP_NAME);

            if (useScratchDCSettingsToInit)
            {
                string ss = s_scratchDCSettings.MethodSelectionMode;
                if (!string.IsNullOrEmpty(ss))
                    SelectionMode = ss;
            }

            m_propSet.SetProperty(METHOD_SELECTION_MODE_PROP_NAME, SelectionMode);

            // Force AO point in polygon
            string ForceAOPointInPolygon = (string)props.GetSubProperty(DEMO_CALC_SETTINGS_PROP, FORCE_AO_POINT_IN_POLYGON_PROP_NAME);
            m_propSet.SetProperty(FORCE_AO_POINT_IN_POLYGON_PROP_NAME, ForceAOPointInPolygon);

            // CascadingTolerance properties
            IPropertySet cascadingProps = new PropertySetClass();
            // For the Standard aspect this is DemoCalcSettings\Standard\CascadingTolerance.
            string cascadingTolerancePropName = settingsKey + "\\" + CASCADING_TOLERANCE_PROP;

            // squared view units
            string SquaredMeasureUnit = (string)props.GetSubProperty(cascadingTolerancePropName, SQUARED_MEASURE_UNITS_PROP_NAME);

            if (useScratchDCSettingsToInit)
            {
                try
                {
                    string sm = (string)s_scratchDCSettings.GetCascadingToleraceProperty(SQUARED_MEASURE_UNITS_PROP_NAME);
                    if (!string.IsNullOrEmpty(sm))
                        SquaredMeasureUnit = sm;
                }
                catch { };

            }

            BDSLib.IBDSHierarchyDefaults2 hierarchyDefaults = (hierarchy != null) ? (hierarchy.Defaults as BDSLib.IBDSHierarchyDefaults2) : null;
            esriUnits squaredViewUnits = esriUnits.esriMiles;

            // A missing or unparseable unit name is logged and leaves the default esriMiles.
            try
            {
                squaredViewUnits = (esriUnits)(Enum.Parse(typeof(esriUnits), SquaredMeasureUnit));
            }
            catch (Exception ex)
            {
                Logger.Trace(ex.ToString());
            }
            cascadingProps.SetProperty(SQUARED_MEASURE_UNITS_PROP_NAME, squaredViewUnits);

            // area / linear
            string analysisMode = "Area";
            try
            {
                analysisMode = (string)props.GetSubProperty(cascadingTolerancePropName, THRESHOLD_MEASURE_TYPE);
                // An empty stored measure type falls back to the hierarchy default: Linear only
                // when the defaults say linear, Area otherwise or when there is no hierarchy. An
                // exception while reading the stored value leaves Area.
                if (string.IsNullOrEmpty(analysisMode))
                {
                    try
                    {
                        if (hierarchyDefaults != null && hierarchyDefaults.ThresholdMeasureType == esriBAThresholdMeasureType.esriBAThresholdMeasureTypeLinear)
                            analysisMode = "Linear";
                        else
                            analysisMode = "Area";
                    }
                    catch
                    {
                        analysisMode = "Area";
                    }
                }
            }
            catch { }


            cascadingProps.SetProperty(MEASURE_TYPE_PROP_NAME, analysisMode);

            // thresholds
            bool thresholdsFromHierarchy = false;
            int thresholdCount = 0;

            try
            {
                object thresholdsCount = props.GetSubProperty(cascadingTolerancePropName, THRESHOLD_COUNT_PROP_NAME);

                // The count may be stored as an int or as text. Text that doesn't parse switches
                // to the hierarchy's method count and to reading thresholds from its methods; a
                // null stored value throws on ToString, and the outer catch leaves the count at 0.
                if (thresholdsCount is int)
                    thresholdCount = (int)thresholdsCount;
                else
                {
                    string sThresholdsCount = thresholdsCount.ToString();
                    if (!int.TryParse(sThresholdsCount, out thresholdCount))
                    {
                        try
                        {
                            thresholdCount = hierarchyDefaults.MethodCount;
                            thresholdsFromHierarchy = true;
                        }
                        catch
                        {
                            thresholdCount = 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Trace(ex.ToString());
            }
            cascadingProps.SetProperty(THRESHOLD_COUNT_PROP_NAME, thresholdCount);

            // Keys carry the index as a suffix: for j = 0 they are Threshold0 or ThresholdArea0,
            // CalcMethod0 and DemoDataLayer0.
            for (int j = 0; j < thresholdCount; j++)
            {
                if (!thresholdsFromHierarchy)
                {
                    string threshold = (string)props.GetSubProperty(cascadingTolerancePropName, THRESHOLD_PROP_NAME + j);
                    // A stored Threshold takes precedence; ThresholdArea is read only when it is
                    // empty.
                    if (threshold != null && threshold != string.Empty)
                        cascadingProps.SetProperty(THRESHOLD_PROP_NAME + j, threshold);
                    else
                    {
                        string thresholdArea = (string)props.GetSubProperty(cascadingTolerancePropName, THRESHOLD_AREA_PROP_NAME + j);
                        cascadingProps.SetProperty(THRESHOLD_AREA_PROP_NAME + j, thresholdArea);
                    }

                    string calcMethod = (string)props.GetSubProperty(cascadingTolerancePropName, METHOD_PROP_NAME + j);
                    cascadingProps.SetProperty(METHOD_PROP_NAME + j, calcMethod);

                    string demoDataLayer = (string)props.GetSubProperty(cascadingTolerancePropName, DEMO_LAYER_PROP_NAME + j);
                    cascadingProps.SetProperty(DEMO_LAYER_PROP_NAME + j, demoDataLayer);
                }
                else
                {
                    IBDSCalculationMethodInfo mi = hierarchyDefaults.get_Method(j);
                    string threshold = mi.ThresholdArea;
                    string calcMethod = mi.CalculationType;
                    string demoDataLayerName = mi.LayerName;
                    // Hierarchy thresholds go under Threshold in Linear mode and under
                    // ThresholdArea in Area mode.
                    if (analysisMode == "Linear")
                        cascadingProps.SetProperty(THRESHOLD_PROP_NAME + j, threshold);
                    else
                        cascadingProps.SetProperty(THRESHOLD_AREA_PROP_NAME + j, threshold);
                    cascadingProps.SetProperty(METHOD_PROP_NAME + j, calcMethod);

                    cascadingProps.SetProperty(DEMO_LAYER_PROP_NAME + j, demoDataLayerName);
                }
            }

            if (useScratchDCSettingsToInit)
            {
                thresholdCount = s_scratchDCSettings.ThresholdsCount;
                // A negative scratch count leaves the count computed above; the scratch entries
                // copied below add to or overwrite the per-index keys written for that count.
                if (thresholdCount >= 0)
                {
                    cascadingProps.SetProperty(THRESHOLD_COUNT_PROP_NAME, thresholdCount);
                }

                object propsKeys, propsValues;

                s_scratchDCSettings.GetAllCascadingToleraceProperties(out propsKeys, out propsValues);

                string[] propsKeys1 = (string[])propsKeys;
                object[] propsValues1 = (object[])propsValues;

                for (int i = 0; i < propsKeys1.Length; i++)
                {
                    // SquaredMeasureUnit is skipped because it was already merged above and stored
                    // as a parsed esriUnits value.
                    if (propsKeys1[i] != SQUARED_MEASURE_UNITS_PROP_NAME)
                    {
                        cascadingProps.SetProperty(propsKeys1[i], propsValues1[i]);
                    }
                }



            }


            m_propSet.SetProperty(CASCADING_TOLERANCE_PROP, cascadingProps);

            return m_propSet;
        }

        #region Data layer item

        /// <summary>
        /// Summary description for DataLayerItem.
        /// </summary>
        [ComVisible(false)]
        public class DataLayerItem
        {
            #region Public Members
            public string DisplayName;
            public string DSLayerID;
            #endregion
            /// <summary>
            /// Formatting the item as text yields its DisplayName.
            /// </summary>
            public override string ToString()
            {
                return this.DisplayName;
            }
        }


        #endregion
    }
}
