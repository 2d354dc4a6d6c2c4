/*
 * Checks whether the layers a dataset lists as needing a license are all present and licensed, and
 * caches that verdict for the default dataset. Reading ResultOfDefaultCheck runs
 * PerformDefaultCheck once. That method reads a registry flag and, unless the flag turns checking
 * off, calls Check on the current dataset. The outcome is kept in a shared static field until it
 * is set again. Check reads layer IDs from the dataset's LicensedLayers task and sorts each one
 * into missing or unlicensed. The class also maps workspace type IDs to WorkspaceTypeEx values and
 * pairs a layer ID with a workspace type.
 */
using BAAlgorithms;
using BACommonInterfacesLib;
using BADatasetsManagerLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalraRa.Common
{
    public class LicenseCheckerForRequiredLayers
    {
        public enum CheckResult
        {
            Succeeded,
            Failed,
            NotChecked,
            UnknownError
        }

        public const string RegistryValueNameOfFlagToEnableCheck = "DisableExtensionIfRequiredLayersNotLicensed";
        /// <summary>
        /// Shared cache of the default check. NotChecked means the next read of
        /// ResultOfDefaultCheck recomputes it. The field can be written directly as well as through
        /// the setter.
        /// </summary>
        public static CheckResult resultOfDefaultCheck_ = CheckResult.NotChecked;
        
        public static CheckResult ResultOfDefaultCheck
        {
            get
            {
                // PerformDefaultCheck never returns NotChecked, so after the first read the stored
                // value stays until it is set back to NotChecked.
                if (resultOfDefaultCheck_ == CheckResult.NotChecked)
                    resultOfDefaultCheck_ = PerformDefaultCheck();
                return resultOfDefaultCheck_;
            }
            set
            {
                resultOfDefaultCheck_ = value;
            }
        }

        public static bool IsDefaultCheckSucceeded 
        { 
            get 
            { 
                // Only Failed counts as failure, so UnknownError still reports success here.
                return ResultOfDefaultCheck != CheckResult.Failed; 
            } 
        }

        public static CheckResult PerformDefaultCheck()
        {
            RegistryRoots root = BARegistryUtilities.BA_REG_ROOT_GLOBAL_PROPERTIES;
            string keyPath = BARegistryUtilities.BA_KEY_PATH + "\\" + BARegistryUtilities.BA_GLOBAL_PROPERTIES_KEY_NAME;
            object value = null;

            // If both reads throw, value stays null, and a null value turns the check on.
            try
            {
                value = BARegistryUtilities.GetValue(root, keyPath, RegistryValueNameOfFlagToEnableCheck);
            }
            catch
            {
                RegistryRoots root2 = BARegistryUtilities.BA_REG_ROOT_GLOBAL_PROPERTIES;
                try
                {
                    value = BARegistryUtilities.GetValue(root2, keyPath, RegistryValueNameOfFlagToEnableCheck);
                }
                catch
                {
                }
            }

            // The check runs when the value is absent or is the string "true" in any case, e.g.
            // "True". Any other string, or a non-string value such as a number, skips the check
            // and reports Succeeded.
            bool doCheck = (value == null || value is string && ((string)value).ToLower() == "true");
            if (doCheck)
            {
                IEnumerable<string> nonLicensedLayersNames, missingLayersNames;
                // Only the overall result is kept; the name lists are discarded.
                return Check(out nonLicensedLayersNames, out missingLayersNames);
            }
            else
                return CheckResult.Succeeded;
        }

        public static CheckResult Check(out IEnumerable<string> nonLicensedLayersOut, out IEnumerable<string> missingLayersOut, IDSDataset dataset = null)
        {
            CheckResult result = CheckResult.Succeeded;

            List<string> nonLicensedLayers = new List<string>();
            List<string> missingLayers = new List<string>();
            // The out lists are assigned before the try so callers always get non-null lists, even
            // on UnknownError. After an exception they may hold a partial result.
            nonLicensedLayersOut = nonLicensedLayers;
            missingLayersOut = missingLayers;            

            try
            {
                if (dataset == null)
                    dataset = DatasetUtilities.CurrentDataset;

                // With no dataset passed and no current dataset, nothing is checked and the result
                // is Succeeded with empty lists.
                if (dataset != null)
                {
                    IDSSimpleProperties layerIDs = null;

                    // Layer IDs come from the path LayersList, then Layers, then its simple
                    // properties. If any step is absent, layerIDs stays null and the dataset
                    // passes.
                    IDSTask task = dataset.Tasks.FindTaskByType("LicensedLayers");
                            
                    if (task != null)
                    {
                        IDSArrayProperty arrayProp = task.ArrayProperties.GetPropertyByName("LayersList");
                        if (arrayProp != null)
                        {
                            IDSComplexProperty compProp = arrayProp.GetPropertyByName("Layers");
                            if (compProp != null)
                                layerIDs = compProp.SimpleProperties;
                        }
                    }
                    
                    if (layerIDs != null)
                    {
                        for (int i = 0; i < layerIDs.Count; i++)
                        {
                            string layerID = layerIDs.get_PropertyValue(i);

                            // The unlicensed list holds layer names, the missing list holds IDs.
                            // Example: if A is found but unlicensed and B is not found, the lists
                            // are [A's name] and ["B"], and the result is Failed.
                            IDSLayer layer = dataset.Layers.FindLayerByID(layerID); 

                            if (layer != null)
                            {
                                bool isLicensed = DatasetUtilities.IsLicensedDataset(layer, dataset, new LicenseCheckerClass());
                                if (!isLicensed)
                                    nonLicensedLayers.Add(layer.LayerName);
                            }                            
                            else
                            {
                                missingLayers.Add(layerID);
                            }
                        }
                    }
                }
            }
            catch 
            {
                // Any exception while reading the dataset or checking a license yields
                // UnknownError.
                return CheckResult.UnknownError;
            }

            if (nonLicensedLayers.Any() || missingLayers.Any())
                result = CheckResult.Failed;

            return result;
        }

        public static WorkspaceTypeEx GetWorkspaceTypeFromDatasetID(string worspaceTypeDatasetID)
        {
            // Both sides are lowercased, so matching is case-insensitive; e.g. "gdbWorkspace"
            // gives FGDB. Unmatched IDs give Unknown, and a null ID throws.
            string str = worspaceTypeDatasetID.ToLower();

            if (str == "SDCWorkspace".ToLower())
                return WorkspaceTypeEx.SDC;

            if (str == "BDSWorkspace".ToLower())
                return WorkspaceTypeEx.BDS;
            
            if (str == "GDBWorkspace".ToLower())
                return WorkspaceTypeEx.FGDB;
            
            if (str == "ShapefileWorkspace".ToLower())
                return WorkspaceTypeEx.Shapefile;

            if (str == "AccessWorkspace".ToLower())
                return WorkspaceTypeEx.MDB;
            
            return WorkspaceTypeEx.Unknown;
        }

        public struct CheckedLayerInfo
        {
            public string LayerID;
            public WorkspaceTypeEx WorkspaceType;

            //to ensure that WorkspaceType is always specified
            private CheckedLayerInfo(string layerID) : this(layerID, WorkspaceTypeEx.Any)
            {
            }

            /// <summary>
            /// Both fields must be supplied; the private constructor only fills in Any as the
            /// workspace type.
            /// </summary>
            public CheckedLayerInfo(string layerID, WorkspaceTypeEx workspaceType)
            {
                LayerID = layerID;
                WorkspaceType = workspaceType;
            }
        }
    }
}
