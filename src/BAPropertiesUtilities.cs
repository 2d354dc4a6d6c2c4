using ESRI.ArcGIS.esriSystem;
using System;
using System.Runtime.InteropServices;

//Called BAPropertiesUtilities, since this contains BA IPropertySet-related utilities. Cannot call it BAPropertySetUtilities,
//since there's such a class in BAGeoProcReporting.dll
namespace dalraRa.Common
{
    /// <summary>
    /// The private constructor together with abstract prevents any instance, so only the static
    /// members are usable.
    /// </summary>
    [ComVisible(false)]
    public abstract class BAPropertiesUtilities
    {
        private BAPropertiesUtilities()
        {
        }

        /// <summary>
        /// Get the BA Global IPropertySet.
        /// </summary>
        public static BAInterfaces.IBA9PropertySet GetBAGlobalProperties()
        {
            return new BAGlobalProperties();
        }

        /// <summary>
        /// Get the properties of the current dataset.
        /// </summary>
        public static BAInterfaces.IBA9PropertySet GetCurrentDatasetProperties()
        {
            string datasetID = GetCurrDatasetID();

            return new BADatasetProperties(datasetID);
        }

        /// <summary>
        /// Get the BA Persistent IPropertySet.
        /// </summary>
        public static BAInterfaces.IBA9PropertySet GetBAPersistentProperties()
        {
            return new BAPersistentProperties();
        }

        /// <summary>
        /// Get the current dataset ID.
        /// </summary>
        public static string GetCurrDatasetID()
        {
            BAInterfaces.IBA9PropertySet globals = GetBAGlobalProperties();

            string defDSetID = globals.GetProperty("Default Dataset ID") as string;

            return defDSetID;
        }

        /// <summary>
        /// Get the properties of the specified dataset.
        /// </summary>
        public static BAInterfaces.IBA9PropertySet GetDatasetProperties(string datasetName)
        {
            string[] validDatasetNames = DatasetUtilities.GetValidDatasets();

            bool bDatasetNameIsValid = false;
            foreach (string str in validDatasetNames)
            {
                if (string.Compare(str, datasetName, true) == 0)
                {
                    bDatasetNameIsValid = true;
                    break;
                }
            }

            if (bDatasetNameIsValid == false)
            {
                return null;
            }

            return new BADatasetProperties(datasetName);
        }

        /// <summary>
        /// Reads the snap tolerance properties from the BA global properties, storing defaults for missing or invalid values
        /// </summary>
        public static void GetSnapToleranceProperties(out double snapToleranceMin,
                                                       out double snapToleranceMax,
                                                       out ESRI.ArcGIS.esriSystem.esriUnits snapToleranceUnits)
        {
            BAInterfaces.IBA9PropertySet globalProperties = GetBAGlobalProperties();

            snapToleranceMin = 0.0;
            snapToleranceMax = 0.0;
            snapToleranceUnits = 0;

            // Any read or conversion failure leaves the remaining values at zero, so they fall
            // through to the defaults below. Values read before the failure are kept.
            try
            {
                snapToleranceMin = Convert.ToDouble(globalProperties.GetProperty("SnapToleranceMin"));
                snapToleranceMax = Convert.ToDouble(globalProperties.GetProperty("SnapToleranceMax"));
                snapToleranceUnits = (ESRI.ArcGIS.esriSystem.esriUnits)Convert.ToInt32(globalProperties.GetProperty("SnapToleranceUnits"));
            }
            catch { }

            // A zero or negative value counts as unset. The default is written back, so later
            // reads find a stored value.
            if (snapToleranceMin <= 0.0)
            {
                snapToleranceMin = 0.1;
                globalProperties.SetProperty("SnapToleranceMin", snapToleranceMin);
            }

            if (snapToleranceMax <= 0.0)
            {
                snapToleranceMax = 6.0;
                globalProperties.SetProperty("SnapToleranceMax", snapToleranceMax);
            }

            // Zero is not a valid esriUnits member here, so it means unset. Units are stored as an
            // integer string, unlike the two doubles.
            if (snapToleranceUnits == 0)
            {
                snapToleranceUnits = ESRI.ArcGIS.esriSystem.esriUnits.esriMiles;
                globalProperties.SetProperty("SnapToleranceUnits", ((int)snapToleranceUnits).ToString());
            }
        }

        /// <summary>
        /// Returns the Time of Day Properties for the current dataset.
        /// It gets the property from the registry and performs some sanity checks.
        /// </summary>
        /// <param name="timeOfDayOptions">The time of day option.</param>
        public static bool TryGetTimeOfDayOptions(out TimeOfDayOptions timeOfDayOptions)
        {
            string useTimeOfDayStr = BARegistryUtilities.GetDatasetProperty("TimeOfDay") as string;

            // A missing or empty property means time of day is not configured. In that case the
            // options are null and the result is false.
            if (string.IsNullOrEmpty(useTimeOfDayStr))
            {
                timeOfDayOptions = null;
                return false;
            }

            // On a parse failure the out value is whatever TryParseDateTimePropertyValue produced,
            // and false is returned.
            if (!TimeOfDayOptions.TryParseDateTimePropertyValue(BARegistryUtilities.GetDatasetProperty("TimeOfDay").ToString(), out timeOfDayOptions))
            {
                return false;
            }

            bool useTimeOfDay = false;
            // A missing UseTimeOfDay value converts to an empty string and fails to parse.
            if (!Boolean.TryParse(Convert.ToString(BARegistryUtilities.GetDatasetProperty("UseTimeOfDay")), out useTimeOfDay)) //data on registry is corrupted
            {
                return false;
            }

            //even if the registry says that we must use Time of Day, check to make sure that time of days are supported on the network
            useTimeOfDay = useTimeOfDay && Utilities.IsTimeOfDayAvailable(NWDataset.Instance().NetworkDataset);

            timeOfDayOptions.UseTimeOfDay = useTimeOfDay;

            return true;
        }

        //this function returns an object
        //that reads data from BARegistryUtilities and can be passed
        //to BADemoCalc.dll where BADemoCalc will access it
        //as a BAInterfaces.IBA9PropertySet1 object
        public static BAInterfaces.IBA9PropertySet1 GetDemoCalcSettings()
        {
            return new DemoCalcSettingsPropertySet();
        }

        /// <summary>
        /// Every path is redirected under the current dataset's subkey. Reads fall back to the
        /// global value at the same path, and then to an empty string, so they never return null.
        /// Writes and deletes touch only the dataset copy.
        /// </summary>
        private class DemoCalcSettingsPropertySet : BAInterfaces.IBA9PropertySet1
        {
            public bool DeleteSubProperty(string subPropertyPath)
            {
                return BARegistryUtilities.DeleteDatasetsSubKey(FabricateDatasetID(subPropertyPath));
            }

            public object GetSubProperty(string subPropertyPath, string paramName)
            {
                object result = BARegistryUtilities.GetDatasetProperty(FabricateDatasetID(subPropertyPath), paramName);

                if (result == null)
                {
                    result = BARegistryUtilities.GetGlobalProperty(subPropertyPath, paramName);
                }

                if (result == null)
                {
                    result = "";
                }

                return result;
            }

            public bool SetSubProperty(string subPropertyPath, string paramName, object paramValue)
            {
                return BARegistryUtilities.SetDatasetProperty(FabricateDatasetID(subPropertyPath), paramName, paramValue);
            }

            //this method assumes that any client calling it expects just sub property path
            //and doesn't know in which dataset exactly the sub property is specified
            //for example client can ask for path "TradeAreaAlgorithms\Regression\ClosedFormula"
            //and suppose that this might be a path in any dataset so this method
            //will complete it to something like
            //"<CurrentDatasetID>\TradeAreaAlgorithms\Regression\ClosedFormula"
            private string FabricateDatasetID(string subPropertyPath)
            {
                // The current dataset ID is read on every call, so a dataset switch takes effect
                // immediately.
                return BAPropertiesUtilities.GetCurrDatasetID() + "\\" + subPropertyPath;
            }
        }
    }
}
