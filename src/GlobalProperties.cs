/*
 * Exposes application settings as static typed properties over one lazily created
 * BAGlobalProperties store, turning missing or unparsable text into per-property defaults. Every
 * setter goes through setValue, which writes the store, then the registry through
 * BARegistryUtilities, then raises a change notification for that property name. Callers that want
 * to react to a change register an IWeakEventListener for a property name with AddListener and
 * detach it with RemoveListener. Reads never write, and only values changed through these setters
 * produce notifications.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace dalraRa.Common
{
    public static class GlobalProperties
    {
        /// <summary>
        /// Single shared event source for every property; listeners are filtered by property name
        /// inside PropertyChangedEventManager, not by separate objects.
        /// </summary>
        static readonly NotifyPropertyChanged notify = new NotifyPropertyChanged();
        class NotifyPropertyChanged : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// With no subscribers the event is null, so raising is a no-op rather than a
            /// NullReferenceException.
            /// </summary>
            public void RaiseEvent(string propertyName)
            {
                if(PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        /// <summary>
        /// Goes through the weak event manager, so this static class does not keep the listener
        /// alive; pass the same property name to RemoveListener to detach it.
        /// </summary>
        public static void AddListener( string propertyName, IWeakEventListener listener )
        {
            PropertyChangedEventManager.AddListener( notify, listener, propertyName);
        }
        public static void RemoveListener( string propertyName, IWeakEventListener listener )
        {
            PropertyChangedEventManager.RemoveListener( notify, listener, propertyName);
        }

        const string ActiveProjectProperty = "ActiveProject";
        public static string ActiveProject
        {
            get
            {
                return getValue(ActiveProjectProperty);
            }
            set
            {
                setValue(ActiveProjectProperty, value);
            }
        }

        public static string ActiveWorkspace
        {
            get { return getValue("ActiveWorkspace"); }

        }

        const string AlternativeAliasSetProp = "AlternativeAliasSet";

        public static int ChartImageDpi
        {
            get
            {
                return getValue<int>( "ChartImageDpi", 300 );
            }
        }

        public static ChartImageFormat ChartImageFormat
        {
            get
            {
                // A missing value becomes "" so ToUpperInvariant cannot throw; for example "png"
                // matches PNG and returns Png, while "", "gif" or null all fall through to Wmf.
                var val = getValue("ChartImageFormat") ?? "";
                switch( val.ToUpperInvariant() )
                {
                    case "BMP":
                        return ChartImageFormat.Bmp;

                    case "PNG":
                        return ChartImageFormat.Png;

                    default:
                        return ChartImageFormat.Wmf;
                }
            }
        }

        public static string DatasetID
        {
            get { return getValue("Default Dataset ID");}
            set { setValue("Default Dataset ID",value); }
        }

        public static string DefaultReportStyle
        {
            get { return getValue("DefaultReportStyle"); }
        }

        public static bool EnableBAServerIntegration
        {
            get
            {
                // Negated comparison: only text equal to "False" in any case disables this, so a
                // missing value or any other text yields true, unlike getBoolValue-based
                // properties, which default to false.
                return !compareValue("EnableBAServerIntegration", bool.FalseString);
            }
        }

        public static bool EnableEditingSpecialReports
        {
            get
            {
                return getBoolValue( "EnableEditingSpecialReports" );
            }
        }

        public static string HelpBindingsFile
        {
            get { return getValue("HelpBindingsFile"); }
        }
        public static bool EnableScenarios
        {
            get { return getBoolValue("EnableScenarios"); }
        }

        public static int GPDissolveLimit
        {
            get { return getValue<int>("GPDissolveLimit", 40000); }
        }

        public static string HmDebugFile
        {
            get { return getValue("HmDebugFile"); }
        }

        public static string InstallDir
        {
            get
            {
                // A null or empty stored value falls back to the registry default; a non-string
                // default becomes null through the as cast.
                var val = getValue("InstallDir");
                return (string.IsNullOrEmpty(val)) ?
                    BARegistryUtilities.GetDefaultGlobalProperty("InstallDir") as string : val;
            }
        }

        [Obsolete]
        public static bool OnlineCCMUseOldAPI
        {
            get { return getBoolValue( "OnlineCCMUseOldAPI" );}
        }

        public static int OnlineLocatorLimit
        {
            get { return getValue<int>("OnlineLocatorLimit",1000); }
        }

        public static string OnlineReportsCustomLogoPath
        {
            get
            {
                // Ignores the store and returns null on every call.
                return null;
            }
        }

        public static int OnlineReportsFeatureLimit
        {
            get { return getValue<int>("OnlineReportsFeatureLimit",100); }
        }

        public static bool OnlineTasksUseAltURL
        {
            get { return getBoolValue("OnlineTasksUseAltURL");}
        }

        public static bool OnlineTasksAltURLRequiresToken
        {
            get { return getBoolValue("OnlineTasksAltURLRequiresToken");}
        }

        public static string OnlineTasksURL
        {
            get { return getValue("OnlineTasksURL"); }
        }

        public static string OnlineGeoenrichmentTasksURL
        {
            get { return getValue("OnlineGeoenrichmentTasksURL"); }
        }

        public static string OnlineTasksLogonURL
        {
            get { return getValue("OnlineTasksLogonURL");}
        }

        public static string RepositoryFolder
        {
            get { return getValue("RepositoryFolder"); }
        }

        public static string SearchProvider
        {
            get
            {
                return getValue("SearchProvider");
            }
            set
            {
                setValue("SearchProvider", value);
            }
        }

        public static string DefaultGeoenrichmentCountry
        {
            get
            {
                return getValue("DefaultGeoenrichmentCountry");
            }
            set
            {
                setValue("DefaultGeoenrichmentCountry", value);
            }
        }

        public static string HierarchyForGeoEnrichmentCountry
        {
            get
            {
                return getValue("HierarchyForGeoEnrichmentCountry");
            }
            set
            {
                setValue("HierarchyForGeoEnrichmentCountry", value);
            }
        }

        public static bool DisplayCreditsConsumption
        {
            get
            {
                try
                {
                    // bool.Parse throws on null or text other than true/false in any case, and the
                    // catch turns that into true, so the setting defaults to on.
                    return bool.Parse(getValue("DisplayCreditsConsumption"));
                }
                catch { return true; }
            }
            set
            {
                // The bool is passed boxed as an object, not as text.
                setValue("DisplayCreditsConsumption", value);
            }
        }

        public static bool PreferOnlineData
        {
            get 
            {
                var value = getValue("PreferOnlineData");

                bool result;
                // Same default of true as DisplayCreditsConsumption, but TryParse avoids an
                // exception; TryParse(null) returns false, which also leads to true.
                if (bool.TryParse(value, out result))
                    return result;
                else
                    return true;
            }
            set 
            { 
                setValue("PreferOnlineData", value); 
            }
        }

        public static bool ServerRepository
        {
            get { return getBoolValue("ServerRepository"); }
        }

        public static string ServerRepositoryFGDBRoot
        {
            get { return getValue("ServerRepositoryFGDBRoot"); }
        }

        public static string ServerRepositoryFileBasedRoot
        {
            // Falls back to this fixed path only when the stored value is null or empty; a stored
            // non-string value would fail the cast to string.
            get { return getValue<string>("ServerRepositoryFileBasedRoot","c:\\Business Analyst Repository"); }
        }

        public static string ServerRepositorySDEInit
        {
            get { return getValue("ServerRepositorySDEInit"); }
        }

        public static RepositoryType ServerRepositoryType
        {
            get
            {
                try
                {
                    // Case-insensitive name match; a null value or an unknown name throws inside
                    // Enum.Parse and is caught, giving FileBased.
                    return (RepositoryType)Enum.Parse(typeof(RepositoryType), getValue("ServerRepositoryType"), true);
                }
                catch { return RepositoryType.FileBased; }
            }
        }

        public static bool UseMXDProjectSetting
        {
            get { return getBoolValue("UseMXDProjectSetting");}
        }

        public static string UserName
        {
            get { return getValue("UserName"); }
        }

        public static bool UseGeneralizedData
        {
            get { return getBoolValue("UseGeneralizedData"); }
        }

        public static bool DirectionTowardsFacility
        {
            get
            {
                return getBoolValue("DirectionTowardsFacility");
            }
            set
            {
                setValue("DirectionTowardsFacility", value);
            }
        }

        public static string AlternativeAliasSet
        {
            get { return getValue(AlternativeAliasSetProp); }
            set { setValue(AlternativeAliasSetProp, value); }
        }

        private static BAGlobalProperties baGlobProps;
        const string DefaultScriptLanguageProp = "DefaultScriptLanguage";
        public static string DefaultScriptLanguage
        {
            // Generic overload with T inferred as string, so "python" is returned for a missing or
            // empty value.
            get { return getValue(DefaultScriptLanguageProp, "python"); }
            set { setValue(DefaultScriptLanguageProp, value); }
        }

        const string DataLicenseCreationTimeProp = "DataLicenseCreationTime";
        public static string DataLicenseCreationTime
        {
            // Default is the empty string, so callers cannot tell an unset value from one stored
            // as empty.
            get { return getValue(DataLicenseCreationTimeProp, ""); }
            set { setValue(DataLicenseCreationTimeProp, value); }
        }

        static BAGlobalProperties BAGlobProps
        {
            // Created on first access and cached in baGlobProps; later reads reuse that instance.
            get { return baGlobProps ?? (baGlobProps = new BAGlobalProperties()); }
        }


        private static bool compareValue(string propertyName, string value)
        {
            // Ordinal, case-insensitive comparison; a null stored value never equals a non-null
            // expected value, so a missing setting compares false.
            return string.Equals(getValue(propertyName), value, StringComparison.OrdinalIgnoreCase);
        }

        static string getValue(string propertyName)
        {
            // The as cast yields null for any stored object that is not a string, so callers treat
            // that the same as a missing value.
            return BAGlobProps.GetProperty(propertyName) as string;
        }


        private static bool getBoolValue( string propertyName)
        {
            // True only for text equal to "True" in any case; null, empty, "1" or "yes" all give
            // false.
            return compareValue(propertyName, bool.TrueString);
        }

        /// <summary>
        /// Null or empty string returns defaultValue; otherwise the stored object is cast, not
        /// converted, so it must already be a T (for an int, a boxed int, not the text "300"), or
        /// the cast throws InvalidCastException.
        /// </summary>
        static T getValue<T>(string propertyName, T defaultValue)
        {
            var value = BAGlobProps.GetProperty(propertyName);
            if (value == null || value.Equals(string.Empty))
                return defaultValue;
            return (T)value;
        }

        /// <summary>
        /// Order matters: both stores are written before the event is raised, so handlers run after
        /// the new value has been handed to BAGlobProps and the registry.
        /// </summary>
        static void setValue(string propertyName, object value)
        {
            BAGlobProps.SetProperty(propertyName, value);
            BARegistryUtilities.SetGlobalProperty(propertyName, value);
            notify.RaiseEvent(propertyName);
        }



        public static bool UseLocalizedToolboxName
        {
            get { return getBoolValue("UseLocalizedToolboxName"); }
        }

        public static string ScaleDependenciesFolder
        {
            get { return getValue("ScaleDependenciesFolder"); }
        }

        public static string BAToolboxIndexLanguage
        {
            get { return getValue("BAToolboxIndexLanguage"); }
            set { setValue("BAToolboxIndexLanguage", value); }
        }

        /// <summary>
        /// Read and written as a bool like the other flags; the getter is true only when the stored
        /// text is "True" in any case.
        /// </summary>
        public static bool DoNotShowBGGPWarning
        {
            get { return getBoolValue("DoNotShowBGGPWarning"); }
            set { setValue("DoNotShowBGGPWarning", value); }
        }

        public static bool EnableLegacyBAServerDataExchange
        {
            get { return getBoolValue("EnableLegacyBAServerDataExchange"); }
            // The setter also raises the change notification, so listeners registered under this
            // name are called.
            set { setValue("EnableLegacyBAServerDataExchange", value); }
        }

    }
}
