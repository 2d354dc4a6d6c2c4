using System;
using System.Collections.Generic;
using BADataAccessInterfacesLib;
using ESRI.ArcGIS.Geometry;

namespace dalraRa.Common.DataAccess
{
    /// <summary>
    /// Provides predefined list of folder type names.
    /// </summary>
    public static class FolderTypes
    {
        /// <summary>
        /// Name of the folder which contains analyses.
        /// </summary>
        public const string Analyses = "Analyses";
        /// <summary>
        /// Name of the folder which contains custom data.
        /// </summary>
        public const string CustomData = "Custom Data";
        /// <summary>
        /// Name of the folder which contains customer layers.
        /// </summary>
        public const string CustomerLayers = "Customer Layers";
        /// <summary>
        /// Name of the folder which contains model calibrations.
        /// </summary>
        public const string ModelCalibrations = "ModelCalibration";
        /// <summary>
        /// Name of the folder which contains model results.
        /// </summary>
        public const string ModelResults = "ModelResults";
        /// <summary>
        /// Name of the folder which contains network barriers.
        /// </summary>
        public const string NetworkBarriers = "Network Barriers";
        /// <summary>
        /// Name of the folder which contains reports.
        /// </summary>
        public const string Reports = "Reports";
        /// <summary>
        /// Name of the folder which contains report templates.
        /// </summary>
        public const string ReportTemplates = "Report Templates";
        /// <summary>
        /// Name of the folder which contains segmentation analyses.
        /// </summary>
        public const string SegAnalyses = "Segmentation Analysis";
        /// <summary>
        /// Name of the folder which contains segmentation profiles.
        /// </summary>
        public const string SegProfiles = "Profiles";
        /// <summary>
        /// Name of the folder which contains segmentation studies.
        /// </summary>
        public const string SegStudies = "Segmentation Studies";
        /// <summary>
        /// Name of the folder which contains target groups.
        /// </summary>
        public const string SegTGs = "Target Groups";
        /// <summary>
        /// Name of the folder which contains smart variables.
        /// </summary>
        public const string SmartVariables = "Smart variables";
        /// <summary>
        /// Name of the folder which contains store layers.
        /// </summary>
        public const string StoreLayers = "Store Layers";
        /// <summary>
        /// Name of the folder which contains study areas.
        /// </summary>
        public const string StudyAreas = "Study Areas";
        /// <summary>
        /// Name of the folder which contains territories.
        /// </summary>
        public const string Territories = "Territories";
        /// <summary>
        /// Name of the folder which contains trade areas.
        /// </summary>
        public const string TradeAreas = "Trade Areas";

        #region Private fields

        /// <summary>
        /// The type initializer fills this map once and nothing writes to it later, so concurrent
        /// reads need no locking.
        /// </summary>
        private static Dictionary<string, string> _displayNames = new Dictionary<string, string>();

        #endregion

        /// <summary>
        /// Add throws on a duplicate key, so the type initializer fails if two type constants ever
        /// share the same text.
        /// </summary>
        static FolderTypes()
        {
            // SegStudies has no entry here, so its display name falls back to its type name.
            _displayNames.Add(ModelCalibrations, RMW.GetStr("IDS_CATEGORYNAME_MODELCALIBRATIONS", typeof(FolderTypes)));
            _displayNames.Add(Reports, RMW.GetStr("IDS_CATEGORYNAME_REPORTS", typeof(FolderTypes)));
            _displayNames.Add(ReportTemplates, RMW.GetStr("IDS_CATEGORYNAME_REPORTTEMPLATES", typeof(FolderTypes)));
            _displayNames.Add(SegProfiles, RMW.GetStr("IDS_CATEGORYNAME_SEGMENTATIONPROFILES", typeof(FolderTypes)));
            _displayNames.Add(SegTGs, RMW.GetStr("IDS_CATEGORYNAME_SEGMENTATIONTARGETGROUPS", typeof(FolderTypes)));
            _displayNames.Add(SmartVariables, RMW.GetStr("IDS_CATEGORYNAME_SMARTVARIABLES", typeof(FolderTypes)));
            _displayNames.Add(TradeAreas, RMW.GetStr("IDS_CATEGORYNAME_TRADEAREAS", typeof(FolderTypes)));

            _displayNames.Add(Analyses, RMW.GetStr("IDS_CATEGORYNAME_ANALYSES", typeof(FolderTypes)));
            _displayNames.Add(CustomData, RMW.GetStr("IDS_CATEGORYNAME_CUSTOMDATA", typeof(FolderTypes)));
            _displayNames.Add(CustomerLayers, RMW.GetStr("IDS_CATEGORYNAME_CUSTOMERS", typeof(FolderTypes)));
            _displayNames.Add(ModelResults, RMW.GetStr("IDS_CATEGORYNAME_MODELRESULTS", typeof(FolderTypes)));
            _displayNames.Add(NetworkBarriers, RMW.GetStr("IDS_CATEGORYNAME_NETWORKBARRIERS", typeof(FolderTypes)));
            _displayNames.Add(SegAnalyses, RMW.GetStr("IDS_CATEGORYNAME_SEGMENTATIONANALYSES", typeof(FolderTypes)));
            _displayNames.Add(StoreLayers, RMW.GetStr("IDS_CATEGORYNAME_STORES", typeof(FolderTypes)));
            _displayNames.Add(StudyAreas, RMW.GetStr("IDS_CATEGORYNAME_STUDYAREAS", typeof(FolderTypes)));
            _displayNames.Add(Territories, RMW.GetStr("IDS_CATEGORYNAME_TERRITORIES", typeof(FolderTypes)));
        }

        /// <summary>
        /// Gets a display name for the folder type. Folder displays names are localized whereas
        /// folder types are not.
        /// </summary>
        /// <param name="folderType">Folder type.</param>
        /// <returns>Localized folder name.</returns>
        public static string GetDisplayName(string folderType)
        {
            // Unknown types are returned unchanged rather than raising an error; a null folderType
            // makes ContainsKey throw.
            if (!_displayNames.ContainsKey(folderType))
                return folderType;
            return _displayNames[folderType];
        }

        /// <summary>
        /// Converts the obsolete string folder type to an enumeration equivalent.
        /// </summary>
        /// <param name="type">String folder type.</param>
        /// <returns>Enumeration equivalent of the specified folder type.</returns>
        public static esriFolderType Convert(string type)
        {
            // ModelCalibrations, NetworkBarriers, SmartVariables and Territories have no case here
            // and throw.
            switch (type)
            {
                case Analyses:
                    return esriFolderType.esriFolderModelAnalyses;
                case CustomData:
                    // The "Custom Data" folder maps to the lookup tables folder type.
                    return esriFolderType.esriFolderLookupTables;
                case CustomerLayers:
                    return esriFolderType.esriFolderCustomerLayers;
                case ModelResults:
                    return esriFolderType.esriFolderModelResults;
                case Reports:
                    return esriFolderType.esriFolderReports;
                case ReportTemplates:
                    return esriFolderType.esriFolderReportTemplates;
                case SegAnalyses:
                    return esriFolderType.esriFolderSegmentationAnalysis;
                case SegProfiles:
                    return esriFolderType.esriFolderSegmentationProfile;
                case SegStudies:
                    return esriFolderType.esriFolderSegmentationStudy;
                case SegTGs:
                    return esriFolderType.esriFolderSegmentation_TG;
                case StoreLayers:
                    return esriFolderType.esriFolderStoreLayers;
                case StudyAreas:
                    return esriFolderType.esriFolderStudyAreas;
                case TradeAreas:
                    return esriFolderType.esriFolderTradeAreas;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The wrapper must exist before Initialize runs, because Initialize builds paths from the
        /// parent folder.
        /// </summary>
        internal static FolderItem CreateItemWrapper(Folder folder, IFolderItem dataAccessItem)
        {
            FolderItem item = CreateItemWrapper(folder);
            item.Initialize(dataAccessItem);
            return item;
        }

        internal static FolderItem CreateItemWrapper(Folder folder, string name)
        {
            FolderItem item = CreateItemWrapper(folder);
            item.Initialize(name);
            return item;
        }

        private static FolderItem CreateItemWrapper(Folder folder)
        {
            // Only the Reports and TradeAreas types yield a wrapper; every other type reaches the
            // throw below.
            switch (folder.Type)
            {
                case Analyses:
                    break;
                case CustomData:
                    break;
                case CustomerLayers:
                    break;
                case ModelResults:
                    break;
                case ModelCalibrations:
                    break;
                case FolderTypes.ReportTemplates:
                    break;
                case Reports:
                    return new ReportItem(folder);
                case SegAnalyses:
                    break;
                case SegProfiles:
                    break;
                case SegStudies:
                    break;
                case SegTGs:
                    break;
                case StoreLayers:
                    break;
                case StudyAreas:
                    break;
                case TradeAreas:
                    return new TradeAreaItem(folder);
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only trade areas have a default feature class name; every other type throws.
        /// </summary>
        internal static string GetDefaultFeatureClassName(string type)
        {
            switch (type)
            {
                case Analyses:
                    break;
                case CustomData:
                    break;
                case CustomerLayers:
                    break;
                case ModelResults:
                    break;
                case ModelCalibrations:
                    break;
                case FolderTypes.ReportTemplates:
                    break;
                case Reports:
                    break;
                case SegAnalyses:
                    break;
                case SegProfiles:
                    break;
                case SegStudies:
                    break;
                case SegTGs:
                    break;
                case StoreLayers:
                    break;
                case StudyAreas:
                    break;
                case TradeAreas:
                    return "TradeArea";
            }
            throw new NotImplementedException();
        }

    }
}
