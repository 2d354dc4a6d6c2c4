/*
 * Queries a remote reporting REST service for standard geography levels, the level tree, geography
 * units and features, and turns the JSON replies into objects through Json.Deserialize. Form data
 * always starts with "f=JSON" and carries a DatasetID, which falls back to
 * Utilities.DefaultOnlineDatasetID when none is given. The level tree, the usable-level list, the
 * level-ID mapping and per-level hierarchies are built on first use and kept in static fields.
 * GetHierarchies builds, for each branch of a level, the chain of levels from the whole-country
 * level down to that level. It fills the middle depths from a "branch|depth" cache seeded from the
 * dataset's "Online" task properties or found by further service queries.
 * _BranchIDWithDepthToLevel writes that cache back out in the same property layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BACommonInterfacesLib;
using System.Web.Script.Serialization;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using BABusinessObjects;
using dalraRa.BAOClient;


namespace dalraRa.Common
{
    public static class BAOUtilities
    {
        /// <summary>
        /// Holds the built list. Null means it was never built or the last build threw, so the next
        /// call tries again.
        /// </summary>
        static List<StandardGeographyLevelInfo> usableLevels_ = null;

        public static IEnumerable<StandardGeographyLevelInfo> GetUsableLevels()
        {
            try
            {
                //To programmers: We are going to do this step only once
                //because this is made as a central mechanism used by all Analysts to get all usable levels
                if (usableLevels_ == null)
                {
                    // The list is stored before it is filled. If the tree is missing or has no
                    // levels, an empty list is kept and never rebuilt. If a later step throws, the
                    // catch resets it to null.
                    usableLevels_ = new List<StandardGeographyLevelInfo>();
                    // The first read of StdGeoTree sends one request to the service. Later reads
                    // reuse the cached tree.
                    StdGeoTreeInfo stdGeoTree = StdGeoTree;
                    if (stdGeoTree != null && stdGeoTree.results.Length > 0 && stdGeoTree.results[0] != null
                        && stdGeoTree.results[0].StdGeoLevelsHierarchy != null && stdGeoTree.results[0].StdGeoLevelsHierarchy.Level != null)
                    {
                        StdGeoLevel[] lvls = stdGeoTree.results[0].StdGeoLevelsHierarchy.Level;
                        // If no level reports IsWholeCountry, the first level is marked as
                        // whole-country. The explicit setter overrides the value IsWholeCountry
                        // would otherwise compute, so exactly that level counts as the top from
                        // then on.
                        StdGeoLevel clvl = lvls.Where(l => l.IsWholeCountry).FirstOrDefault();
                        StdGeoLevel firstLvl = lvls.FirstOrDefault();
                        if (clvl == null && firstLvl != null)
                        {
                            //A rule that if no level named clvl that we consider first one as a top level and assign IsWholeCountry to true
                            firstLvl.IsWholeCountry = true;
                        }
                        // Levels are added in the order the tree returns them. Caption becomes
                        // Name, and the whole-country flag is copied at this moment.
                        foreach (StdGeoLevel lvl in lvls)
                        {
                            usableLevels_.Add(new StandardGeographyLevelInfo(new StandardGeographyLevel()
                            {
                                ID = lvl.ID,
                                Name = lvl.Caption
                            }, lvl.IsWholeCountry));
                        }
                    }
                }
            }
            catch
            {
                // Any failure makes this call return null. The null field also makes the next call
                // rebuild the list.
                usableLevels_ = null;
            }
            return usableLevels_;
        }

        /// <summary>
        /// This is an iterator, so no request is sent until enumeration starts. Each new
        /// enumeration sends the request again.
        /// </summary>
        public static IEnumerable<StandardGeographyLevel> BaseBAOGetStandardGeographies()
        {
            // The private GetResponse below appends the default DatasetID.
            string responseData = GetResponse("/rest/report/GetStandardGeographyLevels", "f=json");

            StandardGeographiesContainer container = Json.Deserialize<StandardGeographiesContainer>(responseData);

            foreach (StandardGeographyLevel result in container.Result)
            {
                yield return result;
            }
        }
        /// <summary>
        /// Matches a JSON reply whose "Result" member is an array of levels.
        /// </summary>
        class StandardGeographiesContainer
        {
            public List<StandardGeographyLevel> Result;
        }

        /// <summary>
        /// Built once from the dataset, keyed by the service level ID.
        /// </summary>
        static Dictionary<string, string> s_baoLevelIDToDesktopLevelID = null;//baoID to desktopID
        /// <summary>
        /// Reads the "BaoStdLevelIds_BAO_to_Desktop" complex property of the dataset's "Online"
        /// task. Each simple property's name is a service level ID and its value is the matching
        /// desktop ID. For a duplicated name, the first value wins. Failures are swallowed. A
        /// failure before the dictionary exists leaves the field null, so it is retried. A failure
        /// during the loop keeps the partly filled dictionary.
        /// </summary>
        static Dictionary<string, string> BaoIdToBADesktopIdOfStdGeoLevel
        {
            get
            {
                if (s_baoLevelIDToDesktopLevelID == null)
                {
                    try
                    {
                        IDSSimpleProperties sp = DatasetUtilities.CurrentDataset.Tasks.FindTaskByID("Online").ComplexProperties.GetPropertyByName("BaoStdLevelIds_BAO_to_Desktop").SimpleProperties;

                        s_baoLevelIDToDesktopLevelID = new Dictionary<string, string>();
                        for (int i = 0; i < sp.Count; i++)
                        {
                            string baoID = sp.PropertyName[i];
                            string desktopLevelID = sp.PropertyValue[i];
                            if (!s_baoLevelIDToDesktopLevelID.ContainsKey(baoID))
                            {
                                s_baoLevelIDToDesktopLevelID.Add(baoID, desktopLevelID);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                return s_baoLevelIDToDesktopLevelID;
            }
        }

        /// <summary>
        /// Returns null when the mapping could not be read or has no entry for the ID.
        /// </summary>
        static string GetBADesktopStdGeoLevelIdFromBaoId(string baoLevelID)
        {
            string res = null;

            if (BaoIdToBADesktopIdOfStdGeoLevel != null)
                BaoIdToBADesktopIdOfStdGeoLevel.TryGetValue(baoLevelID, out res);

            return res;
        }

        /// <summary>
        /// Fetches every feature of one level in the default dataset with no search filter. The
        /// features are returned only when the service answers with exactly one result group. Zero
        /// or several groups give null.
        /// </summary>
        public static IEnumerable<FeatureInfo> AllStdGeographyFeatures(string stdLvlID)
        {
            FeaturesSearchResponse stdGeographyCollection = BaseStdGeographiesByAttributes(stdLvlID, null, null);

            if (stdGeographyCollection.results.Length == 1)
            {
                return stdGeographyCollection.results[0].Feature;
            }

            return null;
        }


        /// <summary>
        /// Passing null selects the default online dataset.
        /// </summary>
        public static StdGeoTreeInfo GetStdGeoTree(string datasetID)
        {
            if (datasetID == null)
                datasetID = Utilities.DefaultOnlineDatasetID;
            string endPointUrl = "/rest/report/StdGeographiesTree";

            string baseData = "f=JSON";
            string response = Bao.GetResponse(endPointUrl, baseData + "&DatasetID=" + datasetID);
            var r = Json.Deserialize<StdGeoTreeInfo>(response);
            return r;
        }
        public static StdGeoUnitsInfo GetChildGeoUnitsOfGivenStdGeoLevel(string datasetID, string geoLevelBranchID, int depthInTheBranch
            , string searchStringForGeoLevelName, string searchStringForGeoLevelIDs)
        {
            /* Example of usage:
             * 1) Given
             * geoLevelBranchID = "Admin"
             * depthInTheBranch = 1
             * 
             *  we may get an answer: "d", "Germany"
             * 
             * 2) Given
             * geoLevelBranchID = "Admin"
             * depthInTheBranch = 1
             * searchStringForGeoLevelIDs = "d,"
             *  we may get an answer: "d", "Germany"
             *  because "d" is an ID of "Germany"
             * 3) Given
             * geoLevelBranchID = "Admin"
             * depthInTheBranch = 1
             * searchStringForGeoLevelName = "Ger,"
             *  we may get an answer: "d", "Germany"
             *  because "Ger" is in the begining of "Germany"
             */

            if (datasetID == null)
                datasetID = Utilities.DefaultOnlineDatasetID;
            string endPointUrl = "/rest/report/StdGeographiesFromTree";

            string baseData = "f=JSON";

            baseData = baseData + "&BranchID=" + geoLevelBranchID;
            // The depth is written as a decimal number.
            baseData = baseData + "&Depth=" + depthInTheBranch;
            // Search values are escaped and joined into the form data. The comma-list form is
            // shown in the example above.
            if (!string.IsNullOrEmpty(searchStringForGeoLevelName))
                baseData = baseData + "&Criterion=" + Uri.EscapeDataString(searchStringForGeoLevelName);
            if (!string.IsNullOrEmpty(searchStringForGeoLevelIDs))
                baseData = baseData + "&IDCriterion=" + Uri.EscapeDataString(searchStringForGeoLevelIDs);

            string response = Bao.GetResponse(endPointUrl, baseData + "&DatasetID=" + datasetID);
            var r = Json.Deserialize<StdGeoUnitsInfo>(response);
            return r;
        }
        /// <summary>
        /// Finds the branch that links the child level to the given parent level. It then locates
        /// that branch among the child level's branches in the cached tree and queries units one
        /// depth above the child. For example, a branch whose Depth is 3 is queried at depth 2,
        /// filtered by the parent-name search. The result is null if the tree is unavailable, the
        /// child level is not in it, or none of its branches has the wanted ID.
        /// </summary>
        public static StdGeoUnitsInfo GetChildGeoUnitsOfGivenStdGeoLevel(string childGeoLevelID, string searchStringForParentGeoUnitsNames
            , string parentLevelID)
        {
            if (StdGeoTree != null)
            {
                StdGeoUnitsInfo response = null;
                string geoLevelBranchID = GeoLevelBranchesInfo.GetBranchIDForGivenParentLevel(childGeoLevelID, parentLevelID);

                //1) Find the level in results[0].StdGeoLevelsHierarchy.Level with StdGeoLevel.ID== childGeoLevelID
                //2) And similarly check for the branch
                StdGeoLevel childGeoLevel = StdGeoTree.results[0].StdGeoLevelsHierarchy.Level.Where(lev => lev.ID == childGeoLevelID).FirstOrDefault();


                if (childGeoLevel != null)
                {
                    //3) Than according to what is found
                    //we call GetChildGeoUnitsOfGivenStdGeoLevel(datasetID,     branch.ID as geoLevelBranchID,     branch.Depth-1 as depthInTheBranch=     )

                    foreach (BranchOfStdGeoLevel branch in childGeoLevel.BranchesAsArray)
                    {
                        if (branch.ID == geoLevelBranchID)
                        {
                            // A null dataset selects the default. No ID criterion is sent, so only
                            // the name search filters the units.
                            response = GetChildGeoUnitsOfGivenStdGeoLevel(null, branch.ID, branch.Depth - 1, searchStringForParentGeoUnitsNames, null);
                            break;
                        }
                    }

                }
                return response;

            }
            return null;
        }

        /// <summary>
        /// Cached level tree. It stays null, and is fetched again on the next read, while the
        /// service returns nothing usable.
        /// </summary>
        static StdGeoTreeInfo stdGeoTree_ = null;
        public static StdGeoTreeInfo StdGeoTree
        {
            get
            {
                if (stdGeoTree_ == null)
                {
                    // An exception from the request is not caught here and reaches the caller.
                    stdGeoTree_ = GetStdGeoTree(null);
                }
                return stdGeoTree_;
            }
        }

        /// <summary>
        /// Lists units across levels whose names match the search string. The search string is
        /// escaped, and the DatasetID goes before it.
        /// </summary>
        public static StdGeoUnitsInfo GetStdGeoLevelsWithSpecificGeoUnits(string datasetID, string searchString)
        {
            if (datasetID == null)
                datasetID = Utilities.DefaultOnlineDatasetID;
            string endPointUrl = "/rest/report/StdGeographiesList";

            string baseData = "f=JSON";
            baseData = baseData + "&DatasetID=" + datasetID;
            if (!string.IsNullOrEmpty(searchString))
            {
                baseData = baseData + "&SearchString=" + Uri.EscapeDataString(searchString);
            }
            string response = Bao.GetResponse(endPointUrl, baseData);
            var r = Json.Deserialize<StdGeoUnitsInfo>(response);
            return r;
        }

        /// <summary>
        /// The level ID is sent as given and is not escaped. The search string is optional and
        /// escaped. A null dataset selects the default.
        /// </summary>
        public static FeaturesSearchResponse BaseStdGeographiesByAttributes(string stdLvlID, string searchString, string datasetID)
        {
            if (datasetID == null)
                datasetID = Utilities.DefaultOnlineDatasetID;

            string endPointUrl = "/rest/report/StdGeographiesByAttributes";

            string postData = "f=JSON&GeoLevelID=" + stdLvlID;

            if (!string.IsNullOrEmpty(searchString))
            {
                postData = postData + "&SearchString=" + Uri.EscapeDataString(searchString);
            }
            string response = Bao.GetResponse(endPointUrl, postData + "&DatasetID=" + datasetID);
            var r = Json.Deserialize<FeaturesSearchResponse>(response);

            return r;
        }


        /// <summary>
        /// Every call made through this helper targets the default online dataset.
        /// </summary>
        static string GetResponse(string endPointUrl, string postData)
        {
            return Bao.GetResponse(endPointUrl, postData + "&DatasetID=" + Utilities.DefaultOnlineDatasetID);
        }

        /// <summary>
        /// Returns the features of the given level that intersect the polygon. Features from all
        /// result groups are concatenated. A reply without results gives an empty list, not null.
        /// </summary>
        public static List<FeatureInfo> BaseStdGeographiesFromExtent(string stdLvlID, BAOPolygon extent)
        {
            string endPointUrl = "/rest/report/StdGeographiesFromExtent";

            var extentContract = new BAOReportCommon.BAOPolygonDataContract(extent);
            // The polygon goes through BAOPolygonDataContract and is embedded in the form data as
            // a JSON string.
            string postData = "f=JSON&AnalysisExtent=" + Json.Serialize(extentContract) + "&GeoLevelID=" + stdLvlID
                + "&SpatialRelationship=esriSpatialRelIntersects";

            string response = GetResponse(endPointUrl, postData);

            var r = Json.Deserialize<FeaturesInfosResult>(response);

            List<FeatureInfo> features = new List<FeatureInfo>();
            if (r.results != null)
            {
                foreach (FeaturesInfo fts in r.results)
                {
                    features.AddRange(fts.Feature);
                }
            }
            return features;
        }

        /// <summary>
        /// Rebuilds the "LevelsOfBranches" property text. First, GetHierarchies runs for every
        /// usable level so that every branch depth it resolves lands in
        /// cacheBrachIDWithDepthToLevel_. The whole-country ID is the last usable level flagged
        /// IsWholeCountry. Cache keys "branch|depth" are grouped into one array per branch, indexed
        /// by depth. Each branch line then lists the whole-country ID followed by the non-null IDs
        /// in depth order. For example, "Admin|1"="A" and "Admin|2"="B" give value "W, A, B" when W
        /// is the whole-country ID.
        /// </summary>
        static string _BranchIDWithDepthToLevel
        {
            get
            {
                string whCntryID = null;

                foreach (StandardGeographyLevelInfo lvlInfo in BAOUtilities.GetUsableLevels())
                {
                    //we do this only to init BranchIDWithDepthToLevel
                    var hierarchies = BAOUtilities.GetHierarchies(lvlInfo.Level.ID);
                    if (lvlInfo.IsWholeCountry)
                    {
                        whCntryID = lvlInfo.Level.ID;
                    }
                }
                var value = new Dictionary<string, string[]>();
                foreach (var kvp in BAOUtilities.cacheBrachIDWithDepthToLevel_)
                {
                    // A key without a '|' makes the index below throw. A non-numeric depth throws
                    // the explicit exception.
                    string[] splittedInfo = kvp.Key.Split(new[] { '|' });
                    string branchID = splittedInfo[0];
                    string depth_str = splittedInfo[1];
                    int depth;
                    if (!int.TryParse(depth_str, out depth)) 
                        throw new Exception("Bad format of keys in cacheBrachIDWithDepthToLevel_");
                    string[] specificDepthLevelsIDs;
                    if (!value.TryGetValue(branchID, out specificDepthLevelsIDs))
                    {
                        // Depths may come in any order. The array is created or grown to depth +
                        // 1, and depths that have no entry stay null.
                        specificDepthLevelsIDs = new string[depth + 1];
                        value.Add(branchID, specificDepthLevelsIDs);
                    }
                    else if(specificDepthLevelsIDs.Length <= depth)
                    {
                        System.Array.Resize(ref specificDepthLevelsIDs, depth + 1);
                        value[branchID] = specificDepthLevelsIDs;
                    }
                    specificDepthLevelsIDs[depth] = kvp.Value;
                }

                StringBuilder sb = new StringBuilder();
                sb.AppendLine(@"			<COMPLEX_PROPERTY name=""LevelsOfBranches"">");
                foreach (var kvp in value)
                {
                    // Nulls come from gaps and from lookups that found no level. They are dropped,
                    // so positions in the written list may not match the original depths.
                    var specificDepthLevelsIDs = kvp.Value.Where(lvlID => lvlID != null).ToArray();
                    // The written value is a comma-separated list, the form that
                    // InitBrachIDWithDepthToLevelsIDs splits when it reads the property back.
                    sb.AppendLine(@"				<SIMPLE_PROPERTY name=""" + kvp.Key + @""" value=""" + whCntryID + ", " + string.Join(", ", specificDepthLevelsIDs) + @"""/>");
                }
                sb.AppendLine(@"			</COMPLEX_PROPERTY>");

                return sb.ToString();
            }
        }
        /// <summary>
        /// Seeds the branch-depth cache from the "LevelsOfBranches" complex property of the
        /// "Online" task. The name is matched case-insensitively, and the method returns quietly if
        /// the property is absent. Each simple property names a branch, and its value lists level
        /// IDs from top to bottom. For example, "Admin" = "W, A, B" gives Admin|0=W, Admin|1=A and
        /// Admin|2=B. Existing keys are not overwritten. Exceptions are swallowed, and entries
        /// added before a failure stay.
        /// </summary>
        static void InitBrachIDWithDepthToLevelsIDs()
        {
            try
            {
                string propName = "LevelsOfBranches";
                bool hasProps = false;
                IDSComplexProperties cps = DatasetUtilities.CurrentDataset.Tasks.FindTaskByID("Online").ComplexProperties;
                if (cps != null)
                {
                    for (int i = 0; i < cps.Count; i++)
                    {
                        if (cps.get_Property(i).Name.ToUpper() == propName.ToUpper())
                        {
                            hasProps = true;
                            break;
                        }
                    }
                }
                if (!hasProps)
                    return;

                IDSSimpleProperties sps = DatasetUtilities.CurrentDataset.Tasks.FindTaskByID("Online").ComplexProperties.GetPropertyByName(propName).SimpleProperties;
                for (int i = 0; i < sps.Count; i++)
                {
                    string baseBranchID = sps.PropertyName[i];
                    string levelsFromUpperLevelsToLowerOnes = sps.PropertyValue[i];
                    // Empty entries are removed, so a depth counts only non-empty IDs. Each ID is
                    // trimmed.
                    string[] arr = levelsFromUpperLevelsToLowerOnes.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int depth = 0; depth < arr.Length; depth++)
                    {
                        string levelID = arr[depth].Trim();
                        string mapKey = baseBranchID + "|" + depth;
                        if (!cacheBrachIDWithDepthToLevel_.ContainsKey(mapKey))
                        {
                            cacheBrachIDWithDepthToLevel_.Add(mapKey, (levelID));
                        }
                    }
                }
            }
            catch
            {
            }
        }
        #region Hirarchies
        /// <summary>
        /// Set after the first seeding attempt whether it loaded anything or not, so the dataset is
        /// read only once.
        /// </summary>
        static bool wasReadBrachIDsToLevelIDsFromDatasetXML_ = false;
        /// <summary>
        /// Maps "branchID|depth" to a level ID. Entries come from the dataset property and from
        /// levels that GetHierarchies discovers. The value may be null when discovery found
        /// nothing.
        /// </summary>
        static Dictionary<string, string> cacheBrachIDWithDepthToLevel_ = new Dictionary<string, string>();

        /// <summary>
        /// Keyed only by the name of a sample parent unit, so two branches whose sample units share
        /// a name get the same level.
        /// </summary>
        static Dictionary<string, StdGeoLevel> cacheOfLevelStringAndIDToLevel_ = new Dictionary<string, StdGeoLevel>();

        /// <summary>
        /// Returns one HierarchyInfo per branch of the level, each holding Depth + 1 entries. Depth
        /// 0 is the whole-country usable level, the last depth is the requested level, and the
        /// depths between come from the cache or from discovery. An unknown or whole-country level
        /// gets an empty list. A failure returns null and is not cached, so the next call tries
        /// again. Successful results are cached per level ID.
        /// </summary>
        public static List<HierarchyInfo> GetHierarchies(string geographyLevelID)
        {
            List<HierarchyInfo> resultantHierarchies = null;

            if (!levelIDToHierarchies_.TryGetValue(geographyLevelID, out resultantHierarchies))
            {
                if (!wasReadBrachIDsToLevelIDsFromDatasetXML_)
                {
                    InitBrachIDWithDepthToLevelsIDs();
                    wasReadBrachIDsToLevelIDsFromDatasetXML_ = true; 
                }

                resultantHierarchies = new List<HierarchyInfo>();
                try
                {
                    StdGeoTreeInfo stdGeoTree = StdGeoTree;
                    if (stdGeoTree != null && stdGeoTree.results.Length > 0 && stdGeoTree.results[0] != null
                        && stdGeoTree.results[0].StdGeoLevelsHierarchy != null && stdGeoTree.results[0].StdGeoLevelsHierarchy.Level != null)
                    {
                        StdGeoLevel[] lvls = stdGeoTree.results[0].StdGeoLevelsHierarchy.Level;
                        StdGeoLevel lvl = lvls.Where(lvl2 => lvl2.ID == geographyLevelID).FirstOrDefault();
                        if (lvl != null && lvl.BranchesAsArray != null && !lvl.IsWholeCountry)
                        {
                            foreach (BranchOfStdGeoLevel branch in lvl.BranchesAsArray)
                            {
                                HierarchyInfo hierarchy = new HierarchyInfo() { Name = branch.Caption };
                                string parentLevelString = null, parentLevelID = null;
                                // When branch.Depth is 0, the single entry is the whole-country
                                // level, because the depth 0 case is checked first.
                                for (int depth = 0; depth <= branch.Depth; depth++)
                                {
                                    string levelIDForThisDepth = null;
                                    string levelHumanReadableName = null;
                                    if (depth == 0)
                                    {
                                        // If no usable level is whole-country, comLvl is null. The
                                        // resulting exception makes the whole call return null.
                                        StandardGeographyLevelInfo comLvl = GetUsableLevels().Where(lev => lev.IsWholeCountry).FirstOrDefault();
                                        levelIDForThisDepth = comLvl.Level.ID;
                                        levelHumanReadableName = comLvl.Level.Name;
                                    }
                                    else if (depth == branch.Depth)
                                    {
                                        levelIDForThisDepth = geographyLevelID;
                                        levelHumanReadableName = GetUsableLevels().Where(lev => lev.Level.ID == geographyLevelID).Select(lev => lev.Level.Name).FirstOrDefault();
                                    }
                                    else
                                    {
                                        string levelIDKey = branch.ID + "|" + depth;//Example Map["Admin|0"] = "Co"; Map["Admin|1"] = "d";
                                        if (cacheBrachIDWithDepthToLevel_.TryGetValue(levelIDKey, out levelIDForThisDepth))
                                        {
                                            StandardGeographyLevel foundLvl = GetUsableLevels().Where(lev => lev.Level.ID == levelIDForThisDepth).Select(lev => lev.Level).FirstOrDefault();
                                            if (foundLvl != null)
                                            {
                                                levelHumanReadableName = foundLvl.Name;
                                            }
                                        }
                                        else
                                        {
                                            // Discovery when the cache has no entry: the branch is
                                            // queried at depth - 1 and the first returned unit is
                                            // taken as a sample. Matching then looks for that
                                            // unit's ID among the features of candidate levels.
                                            var res = GetChildGeoUnitsOfGivenStdGeoLevel(null, branch.ID, depth - 1, null, null);
                                            // Assumes at least one result group.
                                            var units = res.results[0].FeaturesAsArray;
                                            if (units != null && units.Length > 0)
                                            {
                                                parentLevelString = units[0].FeatureName;
                                                parentLevelID = units[0].FeatureID;

                                                if (parentLevelString != null && parentLevelID != null)
                                                {
                                                    string searchString = parentLevelString + "," + parentLevelID;
                                                    StdGeoLevel lvlVal = null;
                                                    if (!cacheOfLevelStringAndIDToLevel_.TryGetValue(parentLevelString, out lvlVal))
                                                    {
                                                        // The trailing comma makes the search match names
                                                        // that begin with the sample name, as in the comma
                                                        // form shown at the top of the file.
                                                        var unitsWhichNamesBeginsWithSearchString = GetStdGeoLevelsWithSpecificGeoUnits(null, parentLevelString + ",");
                                                        bool foundLvl = false;
                                                        foreach (FeatureInfo ftr in unitsWhichNamesBeginsWithSearchString.results[0].FeaturesAsArray)
                                                        {
                                                            string lvlCntIDToFind = ftr.FeatureID;
                                                            // Each feature found is treated as a candidate level
                                                            // whose ID is its FeatureID. That level is searched
                                                            // by name, and the first candidate containing the
                                                            // sample's FeatureID is taken as the level for this
                                                            // depth. Its FeatureName is used as the readable
                                                            // name.
                                                            var levelSearchResponse = BaseStdGeographiesByAttributes(lvlCntIDToFind, parentLevelString + ",", null);
                                                            foreach (FeatureInfo f in levelSearchResponse.results[0].Feature)
                                                            {
                                                                if (f.FeatureID == parentLevelID)
                                                                {
                                                                    levelIDForThisDepth = lvlCntIDToFind;
                                                                    levelHumanReadableName = ftr.FeatureName;
                                                                    foundLvl = true;
                                                                    break;
                                                                }
                                                            }
                                                            if (foundLvl)
                                                                break;
                                                        }
                                                       
                                                        // Cached even when no candidate matched. In that
                                                        // case the ID is null, because the failed cache
                                                        // lookup set it to null, and later hits by name
                                                        // reuse that null.
                                                        lvlVal = new StdGeoLevel() { Caption = levelHumanReadableName, ID = levelIDForThisDepth };
                                                        cacheOfLevelStringAndIDToLevel_.Add(parentLevelString, lvlVal);
                                                    }
                                                    else
                                                    {


                                                        if (lvlVal != null)
                                                        {
                                                            levelHumanReadableName = lvlVal.Caption;
                                                            levelIDForThisDepth = lvlVal.ID;
                                                        }
                                                    }
                                                }
                                            }
                                            // The resolved ID is stored even when null, so later
                                            // calls skip discovery for this branch depth.
                                            if (!cacheBrachIDWithDepthToLevel_.ContainsKey(levelIDKey))
                                            {
                                                cacheBrachIDWithDepthToLevel_.Add(levelIDKey, (levelIDForThisDepth));
                                            }
                                        }
                                    }

                                    // Each entry records its branch and depth in addition to the
                                    // level ID and name.
                                    StandardGeographyLevel lvl2 = new StandardGeographyLevel()
                                    {
                                        BranchID = branch.ID, Depth = depth
                                        , ID = levelIDForThisDepth, Name = levelHumanReadableName
                                    };
                                    hierarchy.Hierarchy.Add(lvl2);
                                }
                                resultantHierarchies.Add(hierarchy);
                            }
                        }
                    }
                    // Recursive or earlier calls may already have stored this level, so only the
                    // first result is kept.
                    if (!levelIDToHierarchies_.ContainsKey(geographyLevelID))
                        levelIDToHierarchies_.Add(geographyLevelID, resultantHierarchies);
                }
                catch
                {
                    // Entries already added to the branch-depth and name caches before the failure
                    // stay in place.
                    resultantHierarchies = null;
                }
            }
            return resultantHierarchies;
        }
        /// <summary>
        /// Holds empty lists too, so unknown and whole-country levels are also answered from the
        /// cache.
        /// </summary>
        static Dictionary<string, List<HierarchyInfo>> levelIDToHierarchies_ = new Dictionary<string, List<HierarchyInfo>>();
        #endregion
    }
}
