/*
 * Builds, from the current dataset's standard-geography task, a map from each geography level ID
 * to its unit tables, whole-country flag and tree branches, and answers queries against that map.
 * GeoLevelIDToInfo builds it in two passes and caches it in a static field; WholeCountryLevelID
 * and GetBranchIDForGivenParentLevel both read through that property, so they return null whenever
 * no dataset is available or the build fails. Each branch is stored as a path of level IDs ending
 * with the level itself, and the branch lookup matches on the entry just before that last one.
 */
using BACommonInterfacesLib;
using System.Collections.Generic;
using System.Linq;

namespace dalraRa.Common
{
    public class GeoLevelBranchesInfo
    {
        private static string wholeCountryLevelID_;
        /// <summary>
        /// Public cache of the built map; nothing in this class clears it, so once filled it is
        /// reused by every later call while a dataset is available.
        /// </summary>
        public static Dictionary<string, GeoLevelInfo> geoLevelIDToInfo_;

        /// <summary>
        /// Returns the ID of the first branch of geoLevelID whose entry just above geoLevelID is
        /// parentGeoLevelID, or null when the level, its branches or a match is missing. Example: a
        /// branch with path ["A", "B", "L"] for level "L" matches parent "B" but not "A".
        /// </summary>
        public static string GetBranchIDForGivenParentLevel(string geoLevelID, string parentGeoLevelID)
        {
            GeoLevelInfo geoLevelInfo;
            Dictionary<string, GeoLevelInfo> geoLevelIDToInfo = GeoLevelIDToInfo;

            if (geoLevelIDToInfo == null || geoLevelIDToInfo.TryGetValue(geoLevelID, out geoLevelInfo) == false || geoLevelInfo == null || geoLevelInfo.Branches == null)
            {
                return null;
            }

            foreach (BranchInfo geoBranch in geoLevelInfo.Branches)
            {
                // A path of length 1 holds only the level itself, with no parent to compare, so it
                // is skipped.
                if (geoBranch.DepthInBranchToLevelID.Length > 1 &&
                    geoBranch.DepthInBranchToLevelID[geoBranch.DepthInBranchToLevelID.Length - 2] == parentGeoLevelID)
                {
                    return geoBranch.BranchID;
                }
            }

            return null;
        }

        public static string WholeCountryLevelID
        {
            get
            {
                // Only a found ID is cached; a null result is not stored, so a miss is searched
                // again on the next call.
                if (wholeCountryLevelID_ != null)
                {
                    return wholeCountryLevelID_;
                }

                Dictionary<string, GeoLevelInfo> geoLevelIDToInfo = GeoLevelIDToInfo;

                if (geoLevelIDToInfo == null)
                {
                    return null;
                }

                System.Func<GeoLevelInfo, bool> DoesLevelExistInGeoUnitsTablesSection = gli => geoLevelIDToInfo.Values.FirstOrDefault(gli2 => gli2.LevelID == gli.LevelID) != null;

                // Takes whichever whole-country level the dictionary enumerates first; a level is
                // present only if it had at least one unit table whose ID does not start with "_".
                GeoLevelInfo geoLevelInfo =
                    geoLevelIDToInfo.Values.Where(gli => gli.IsWholeCountryLevel && DoesLevelExistInGeoUnitsTablesSection(gli)).FirstOrDefault();

                wholeCountryLevelID_ = geoLevelInfo != null ? geoLevelInfo.LevelID : null;

                return wholeCountryLevelID_;
            }
        }

        public static Dictionary<string, GeoLevelInfo> GeoLevelIDToInfo
        {
            get
            {
                // The availability check comes before the cache, so a cached map is still hidden
                // while no dataset is available.
                if (DatasetUtilities.IsDatasetAvailable == false)
                {
                    return null;
                }
                if (geoLevelIDToInfo_ != null)
                {
                    return geoLevelIDToInfo_;
                }

                // The dictionary is built locally and stored in the cache field only once the
                // build is complete. If the task lookup below fails, this call returns null and
                // nothing is cached.
                Dictionary<string, GeoLevelInfo> geoLevelIDToInfo = new Dictionary<string, GeoLevelInfo>();

                IDSDataset datasetTasks = DatasetUtilities.GetDataset(DatasetUtilities.CurrentDatasetID);
                IDSTask task = datasetTasks.Tasks.FindTaskByID("GeographyLevelCategory");
                // A missing category task leaves task null, so the check below returns null.
                task = task != null ? task.SubTasks.FindTaskByID("GeographyLevelCategory.StandartGeographyTA") : null;
                if (task == null)
                {
                    return null;
                }

                // First pass: each unit table whose ID does not start with "_" registers its level
                // and records, keyed by table ID, the level it is sorted by; a level with only "_"
                // tables gets no entry at all.
                IDSArrayProperty geoUnitTablesArrProp = task.ArrayProperties.GetPropertyByName("GeographyUnitTables");
                for (int geoUnitTableIndex = 0; geoUnitTableIndex < geoUnitTablesArrProp.Count; ++geoUnitTableIndex)
                {
                    IDSComplexProperty geoUnitTableCompProp = geoUnitTablesArrProp.GetProperty(geoUnitTableIndex);
                    string geoLevelID = geoUnitTableCompProp.SimpleProperties.GetValueByName("LevelID");
                    string parentGeoLevelID = geoUnitTableCompProp.SimpleProperties.GetValueByName("SortedByLevelID");
                    string geoUnitTableID = geoUnitTableCompProp.SimpleProperties.GetValueByName("GeographyUnitTableID");

                    if (geoUnitTableID.StartsWith("_") == false)
                    {
                        GeoLevelInfo geoLevelInfo;

                        if (geoLevelIDToInfo.TryGetValue(geoLevelID, out geoLevelInfo) == false)
                        {
                            //add level to dictionary
                            geoLevelInfo = new GeoLevelInfo
                            {
                                LevelID = geoLevelID
                            };
                            geoLevelIDToInfo.Add(geoLevelID, geoLevelInfo);
                        }

                        if (geoLevelInfo != null)
                        {
                            // When one table ID appears twice for a level, the first parent level
                            // is kept.
                            if (geoLevelInfo.GeoUnitTableIDToParentLevelID.ContainsKey(geoUnitTableID) == false)
                            {
                                geoLevelInfo.GeoUnitTableIDToParentLevelID.Add(geoUnitTableID, parentGeoLevelID);
                            }
                        }
                    }
                }

                // Second pass: layer rows only fill in levels created by the first pass, so a
                // layer whose level had no qualifying unit table is skipped.
                IDSArrayProperty geoLayersArrProp = task.ArrayProperties.GetPropertyByName("GeographyLevelLayers");
                for (int layerIndex = 0; layerIndex < geoLayersArrProp.Count; ++layerIndex)
                {
                    IDSComplexProperty geoLayerCompProp = geoLayersArrProp.GetProperty(layerIndex);
                    string geoLevelID = geoLayerCompProp.SimpleProperties.GetValueByName("LevelID");

                    GeoLevelInfo geoLevelInfo = null;

                    if (geoLevelIDToInfo.TryGetValue(geoLevelID, out geoLevelInfo) && geoLevelInfo != null)
                    {
                        bool isWholeCountryLevel;

                        // An absent or unparsable IsWholeCountry value leaves the flag as it was:
                        // false by default, or the value set by an earlier layer row for the same
                        // level.
                        if (bool.TryParse(geoLayerCompProp.SimpleProperties.GetValueByName("IsWholeCountry"), out isWholeCountryLevel) == true)
                        {
                            geoLevelInfo.IsWholeCountryLevel = isWholeCountryLevel;
                        }

                        List<BranchInfo> branchInfoList = new List<BranchInfo>();

                        IDSArrayProperty geoBranchArrProp = geoLayerCompProp.ArrayProperties.GetPropertyByName("GeographyTreeBranches");
                        for (int branchIndex = 0; branchIndex < geoBranchArrProp.Count; ++branchIndex)
                        {
                            List<string> depthInBranchToLevelID = new List<string>();
                            BranchInfo branchInfo = new BranchInfo();

                            IDSComplexProperty geoBranchCompProp = geoBranchArrProp.GetProperty(branchIndex);
                            branchInfo.BranchID = geoBranchCompProp.SimpleProperties.GetValueByName("BranchID");

                            IDSComplexProperty subBranchCompProp = null;
                            // Only the first child at each depth is followed, so each branch is
                            // read as a single chain from its top node downwards.
                            if (geoBranchCompProp.ComplexProperties != null && geoBranchCompProp.ComplexProperties.Count > 0)
                            {
                                subBranchCompProp = geoBranchCompProp.ComplexProperties.GetProperty(0);
                            }
                            else
                            {
                                subBranchCompProp = null;
                            }

                            while (subBranchCompProp != null)
                            {
                                // Each node names a unit table, and the level that table is sorted
                                // by becomes the next path entry.
                                string geoUnitTableID = subBranchCompProp.SimpleProperties.GetValueByName("GeographyUnitTableID");
                                string parentGeoLevelID = null;

                                foreach (GeoLevelInfo tmpGLI in geoLevelIDToInfo.Values)
                                {
                                    // TryGetValue sets parentGeoLevelID to null on each miss, so a
                                    // table ID unknown to every level adds a null entry to the
                                    // path.
                                    if (tmpGLI.GeoUnitTableIDToParentLevelID.TryGetValue(geoUnitTableID, out parentGeoLevelID) == true)
                                    {
                                        break;
                                    }
                                }

                                depthInBranchToLevelID.Add(parentGeoLevelID);

                                if (subBranchCompProp.ComplexProperties != null && subBranchCompProp.ComplexProperties.Count > 0)
                                {
                                    subBranchCompProp = subBranchCompProp.ComplexProperties.GetProperty(0);
                                }
                                else
                                {
                                    subBranchCompProp = null;
                                }
                            }

                            // The level itself closes the path, so the entry before it is the
                            // parent that GetBranchIDForGivenParentLevel compares. Example: chain
                            // nodes for tables sorted by "A" and then "B", under level "L", give
                            // ["A", "B", "L"].
                            depthInBranchToLevelID.Add(geoLevelID);
                            branchInfo.DepthInBranchToLevelID = depthInBranchToLevelID.ToArray();
                            branchInfoList.Add(branchInfo);
                        }
                        // A later layer row for the same level replaces the branches built from an
                        // earlier one.
                        geoLevelInfo.Branches = branchInfoList.ToArray();
                    }
                }

                geoLevelIDToInfo_ = geoLevelIDToInfo;
                return geoLevelIDToInfo_;
            }
        }
    }

    /// <summary>
    /// Per-level result: GeoUnitTableIDToParentLevelID maps each qualifying unit table of the level
    /// to the level it is sorted by, and Branches stays null until a layer row for the level is
    /// read.
    /// </summary>
    public class GeoLevelInfo
    {
        public string LevelID;
        public bool IsWholeCountryLevel;
        public Dictionary<string, string> GeoUnitTableIDToParentLevelID = new Dictionary<string, string>();
        public BranchInfo[] Branches;
    }

    public class BranchInfo
    {
        public string BranchID;
        /// <summary>
        /// Level IDs from the top of the branch down, with the owning level last; entries may be
        /// null.
        /// </summary>
        public string[] DepthInBranchToLevelID;
    }
}
