/*
 * Decides which drive-time (service area) algorithms are offered and which one is the default. It
 * draws on solver components registered on the machine, the current dataset's
 * "BAServiceAreaSolvers" task, whether street data is available, and the ArcGIS Online sign-in
 * state. Registered solvers are found once through a COM component category and cached in a static
 * dictionary keyed by SolverID. The dataset-driven paths use GetSolver to drop algorithms that
 * have no registered implementation. GetAllAlgorithms wraps each choice as a
 * ServiceAreaDefaultAlgorithm, a ServiceAreaDatasetAlgorithm or the online algorithm, and
 * DefaultAlgorithm and DefaultSolverID work through a chain of fallbacks to pick the default.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Resources;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

using ESRI.ArcGIS.Geodatabase;

using ESRI.ArcGIS.esriSystem;
using BACommonInterfacesLib;
using BAInterfaces;
using dalraRa.BAInterfaces;
using dalraRa.LoggingTables;
using dalraRa.DataAccessLayer;

namespace dalraRa.Common
{
    [ComVisible(false)] // for FxCop
    public class BAServiceAreaSolversFactory
    {
        /// <summary>
        /// Fallback default name for when a dataset with street data is present but nothing better
        /// resolves; DefaultAlgorithm and GetDefaultAlgorithmForTask both fall back to it.
        /// </summary>
        private static string DEFAULT_ALGORITHM_NAME_IS_STREETMAPDATA_AVAILABLE = "Standard Drive Times (Fastest)";

        /// <summary>
        /// Lazily built cache of registered solvers keyed by SolverID; null means not yet
        /// populated, so Solvers and GetSolver call PopulateSolversDict on first access.
        /// </summary>
        private static Dictionary<string, IServiceAreaSolverInfo> s_soverId2SolverInfo = null;

        /// <summary>
        /// With no argument, the hierarchy capability is read from Utilities. Any() stops after the
        /// first algorithm GetAllAlgorithms yields, so true means at least one drive-time algorithm
        /// fits the current data and sign-in state.
        /// </summary>
        public static bool CanBuildDriveTime(bool? canUseHierarchy = null)
        {
            if (!canUseHierarchy.HasValue)
                canUseHierarchy = Utilities.CanUseStreetsHierarchy();

            return GetAllAlgorithms(canUseHierarchy.Value).Any();
        }

        /// <summary>
        /// Iterator method: nothing below runs until the result is enumerated, and the sign-in
        /// state is read at that moment. Only one branch runs. Online-only mode yields just the
        /// online algorithm. Street data without a dataset lists registered solvers. A dataset with
        /// street data lists its task entries, plus the online algorithm when signed in. Otherwise
        /// only a signed-in user gets the online algorithm, and everyone else gets an empty
        /// sequence.
        /// </summary>
        public static IEnumerable<ServiceAreaAlgorithm> GetAllAlgorithms(bool canUseHierarchy, bool showOnlineOnlyIfSignedIn = false)
        {
            var signedInWithSoldToAccount = AGOUtilities.SignedInWithOrganizationalLevel2Account;

            if (showOnlineOnlyIfSignedIn && DatasetUtilities.UseOnlineData)
            {
                yield return new GEClient.AgoServiceAreaAlgorithm();
                yield break;
            }

            if (!DatasetUtilities.IsDatasetAvailable && Utilities.StreetMapDataIsAvailable())
            {
                // Created once so its SolverID can be compared with each registered solver, and
                // yielded in place of a default wrapper when that solver comes up.
                var arcgisOnlineDriveTimeSolver = new GEClient.AgoServiceAreaAlgorithm();
                // StreetMap solver is obsolete since we now have a dataset for StreetMap data
                foreach (var solverInfo in Solvers)
                {
                    // Skips the online solver unless signed in with an organizational account, and
                    // skips any solver whose ID is "StreetMap" in any letter case.
                    if ((solverInfo.SolverID == arcgisOnlineDriveTimeSolver.SolverID && signedInWithSoldToAccount == false) || string.Compare(solverInfo.SolverID, "StreetMap", true) == 0)
                        continue;
                    yield return solverInfo.SolverID == arcgisOnlineDriveTimeSolver.SolverID ? arcgisOnlineDriveTimeSolver : new ServiceAreaDefaultAlgorithm(solverInfo);
                }
            }
            else if (DatasetUtilities.IsDatasetAvailable && Utilities.StreetMapDataIsAvailable())
            {
                var solversTask = GetSolversTask();

                IDSArrayProperty algorithmsArray = null;

                // Only the assignment sits in the try because C# forbids yield return inside a try
                // block that has a catch. A null task from GetSolversTask also throws here, and
                // like a missing array it ends with an empty result.
                try
                {
                    algorithmsArray = solversTask.ArrayProperties.GetPropertyByName("ServiceAreaAlgorithms");
                }
                catch
                {
                    algorithmsArray = null;
                }

                if (algorithmsArray == null)
                    yield break;

                for (var a = 0; a < algorithmsArray.Count; a++)
                {
                    var alg = algorithmsArray.GetProperty(a);

                    // Without hierarchy support, entries that ask for the street hierarchy are
                    // left out.
                    if (!canUseHierarchy)
                    {
                        if (Utilities.GetUseStreetHierarchy(alg))
                            continue;
                    }

                    var solverID = alg.SimpleProperties.GetValueByName("Solver");

                    // Entries naming a solver with no registered implementation are dropped, so
                    // each yielded dataset algorithm has a solver GetSolver can return.
                    if (GetSolver(solverID) == null)
                        continue;

                    yield return new ServiceAreaDatasetAlgorithm(alg);
                }

                if (!signedInWithSoldToAccount)
                    yield break;

                // even if we do have streets data, if we're signed in with an orgID account we also provide arcgis online as option
                yield return new GEClient.AgoServiceAreaAlgorithm();
            }
            else if (signedInWithSoldToAccount)
            {
                yield return new GEClient.AgoServiceAreaAlgorithm();
            }
        }

        /// <summary>
        /// Returns the cached dictionary's live value collection, not a copy.
        /// </summary>
        public static IEnumerable<IServiceAreaSolverInfo> Solvers
        {
            get
            {
                if (s_soverId2SolverInfo == null)
                {
                    PopulateSolversDict();
                }
                return s_soverId2SolverInfo.Values;
            }
        }

        /// <summary>
        /// Returns null both for an unknown ID and for a registered object that does not also
        /// implement IServiceAreaSolver. A null solverID makes TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        public static IServiceAreaSolver GetSolver(string solverID)
        {
            if (s_soverId2SolverInfo == null)
            {
                PopulateSolversDict();
            }
            IServiceAreaSolverInfo solverInfo;
            return s_soverId2SolverInfo.TryGetValue(solverID, out solverInfo) ? solverInfo as IServiceAreaSolver : null;
        }

        /// <summary>
        /// Resolution order: in online mode it returns the online name at once. Otherwise it tries
        /// the saved global property, then the default picked from the dataset's solver task if a
        /// dataset is loaded, and last a fixed name chosen by dataset and street data availability.
        /// Example: with no saved setting, street data present and no task entry flagged Default,
        /// the first task entry with a registered solver wins.
        /// </summary>
        public static string DefaultAlgorithm
        {
            get
            {
                if (DatasetUtilities.UseOnlineData)
                    return "ArcGisOnlineDriveTimeEngineAlgorithm";

                string defAlgName = string.Empty;

                // A missing property set or property value ends in the catch and counts as no
                // saved choice.
                try
                {
                    IBA9PropertySet oProp = BAPropertiesUtilities.GetBAGlobalProperties();
                    defAlgName = oProp.GetProperty("CurrentDriveTimeAlgorithmMethod").ToString();
                }
                catch
                {
                    defAlgName = string.Empty;
                }

                if (string.IsNullOrEmpty(defAlgName) && DatasetUtilities.IsDatasetAvailable)
                {
                    var solversTask = GetSolversTask();

                    if (solversTask != null)
                    {
                        // GetDefaultAlgorithmForTask applies its own fixed fallbacks, so this path
                        // always leaves a non-empty name.
                        if (Utilities.StreetMapDataIsAvailable())
                        {
                            defAlgName = GetDefaultAlgorithmForTask(solversTask);
                        }
                        else
                        {
                            // see if the dataset felt obligated to give us a default solver when there's no street data
                            try
                            {
                                string defaultSolverID = solversTask.SimpleProperties.GetValueByName("DefaultSolverWhenStreetDataIsNotAvailable");
                                if (GetSolver(defaultSolverID) != null)
                                {
                                    IDSArrayProperties dsArrProps = solversTask.ArrayProperties;
                                    IDSArrayProperty solverList_ArrProp = dsArrProps.GetPropertyByName("ServiceAreaAlgorithms");

                                    // use the last solver that matches the one the dataset suggested as the default one
                                    for (int i = 0; i < solverList_ArrProp.Count; i++)
                                    {
                                        IDSComplexProperty dssolver = solverList_ArrProp.GetProperty(i);
                                        // Unlike GetDefaultAlgorithmForTask, which stops at its
                                        // first match, this loop runs to the end.
                                        if (defaultSolverID == dssolver.SimpleProperties.GetValueByName("Solver"))
                                            defAlgName = dssolver.Name;
                                    }
                                }
                            }
                            catch
                            {
                                // no loop back on this. We just want the function to return whatever we get from here
                            }
                        }
                    }
                }

                // Still empty when no dataset or no solver task was found, or when a dataset
                // without street data suggested nothing usable. Example: dataset present, street
                // data absent, no suggestion gives the online name below.
                if (string.IsNullOrEmpty(defAlgName))
                {
                    if (DatasetUtilities.IsDatasetAvailable && Utilities.StreetMapDataIsAvailable())
                        defAlgName = DEFAULT_ALGORITHM_NAME_IS_STREETMAPDATA_AVAILABLE;
                    else
                        defAlgName = "ArcGisOnlineDriveTimeEngineAlgorithm";
                }

                return defAlgName;
            }
        }

        /// <summary>
        /// Maps the default algorithm name to a solver ID by searching GetAllAlgorithms for an
        /// algorithm with that Name. Returns an empty string when no listed algorithm has that name
        /// or its SolverID is not registered.
        /// </summary>
        public static string DefaultSolverID
        {
            get
            {
                var algorithmID = DefaultAlgorithm;
                var algorithm = GetAllAlgorithms(Utilities.CanUseStreetsHierarchy()).FirstOrDefault(x => x.Name == algorithmID);
                var solver = algorithm != null ? GetSolver(algorithm.SolverID) : null;
                var solverID = string.Empty;
                if (solver != null)
                    solverID = (solver as IServiceAreaSolverInfo).SolverID;
                return solverID;
            }
        }

        /// <summary>
        /// Replaces the cache with a fresh dictionary and fills it from each object the ArcObjects
        /// category factory creates for the category ID below; CreateNext returns null once the
        /// category is exhausted. Objects not implementing IServiceAreaSolverInfo are skipped, and
        /// a second object with the same SolverID makes Add throw.
        /// </summary>
        private static void PopulateSolversDict()
        {
            s_soverId2SolverInfo = new Dictionary<string, IServiceAreaSolverInfo>();

            UID uID = new UIDClass();
            uID.Value = "{284ACAAB-2B4D-4B20-B2E1-0CF199860C92}";

            ICategoryFactory categoryFactory = new CategoryFactoryClass();
            categoryFactory.CategoryID = uID;
            var obj = categoryFactory.CreateNext();
            while (obj != null)
            {
                var solverInfo = obj as IServiceAreaSolverInfo;
                if (solverInfo != null)
                    s_soverId2SolverInfo.Add(solverInfo.SolverID, solverInfo);
                obj = categoryFactory.CreateNext();
            }
        }

        /// <summary>
        /// Picks the first entry flagged Default "true" (any letter case) whose solver is
        /// registered. Failing that it takes the first entry with a registered solver, and failing
        /// that a fixed name based on street data. An exception while reading one entry skips only
        /// that entry. Example: entry A (not default, solver registered) and entry B (default,
        /// solver missing) give A from the second pass.
        /// </summary>
        private static string GetDefaultAlgorithmForTask(IDSTask task)
        {
            var defaultAlgorithmName = string.Empty;

            IDSArrayProperties dsArrProps = task.ArrayProperties;

            IDSArrayProperty solverList_ArrProp = dsArrProps.GetPropertyByName("ServiceAreaAlgorithms");

            for (int i = 0; i < solverList_ArrProp.Count; i++)
            {
                IDSComplexProperty dssolver = solverList_ArrProp.GetProperty(i);
                try
                {
                    string solverIsDefault = dssolver.SimpleProperties.GetValueByName("Default");

                    if (0 == string.Compare(solverIsDefault, "true", true))
                    {
                        // Is this solver viable? (do we have a DLL implementation for it?)
                        string solver = dssolver.SimpleProperties.GetValueByName("Solver");
                        if (GetSolver(solver) != null)
                        {
                            defaultAlgorithmName = dssolver.Name;
                            break;
                        }
                    }
                }
                catch
                {
                }
            }

            if (string.IsNullOrEmpty(defaultAlgorithmName))
            {
                for (int i = 0; i < solverList_ArrProp.Count; i++)
                {
                    IDSComplexProperty dssolver = solverList_ArrProp.GetProperty(i);
                    try
                    {
                        // Is this solver viable? (do we have a DLL implementation for it?)
                        string solver = dssolver.SimpleProperties.GetValueByName("Solver");
                        if (GetSolver(solver) != null)
                        {
                            defaultAlgorithmName = dssolver.Name;
                            break;
                        }
                    }
                    catch
                    {
                    }
                }
            }

            if (string.IsNullOrEmpty(defaultAlgorithmName))
            {
                if (Utilities.StreetMapDataIsAvailable())
                    defaultAlgorithmName = DEFAULT_ALGORITHM_NAME_IS_STREETMAPDATA_AVAILABLE;
                else
                    defaultAlgorithmName = "ArcGisOnlineDriveTimeEngineAlgorithm";
            }

            return defaultAlgorithmName;
        }

        /// <summary>
        /// Any exception while opening the current dataset or its tasks yields null, which callers
        /// treat as having no solver task.
        /// </summary>
        private static IDSTask GetSolversTask()
        {
            IDSTask solversTask = null;
            try
            {
                IDSDataset dataset = DatasetUtilities.GetDataset(DatasetUtilities.CurrentDatasetID);
                IDSTasks tasks = dataset.Tasks;

                solversTask = tasks.FindTaskByID("BAServiceAreaSolvers");
            }
            catch
            {
                return null;
            }

            return solversTask;
        }
    }

    /// <summary>
    /// Common shape of an offered drive-time algorithm: Name is what DefaultAlgorithm and
    /// DefaultSolverID match on, and SolverID links it to a registered solver.
    /// </summary>
    public abstract class ServiceAreaAlgorithm
    {
        public abstract string Name { get; }

        public abstract string Alias { get; }

        public abstract string SolverID { get; }

        public abstract bool Default { get; }

        public abstract bool UseStreetHierarchy { get; }

        public abstract bool SupportsTraversedStreets { get; }
    }

    /// <summary>
    /// Wraps a registered solver when no dataset task lists algorithms. Alias repeats the solver
    /// name, Default is false, and UseStreetHierarchy re-reads the global capability on each
    /// access.
    /// </summary>
    public class ServiceAreaDefaultAlgorithm : ServiceAreaAlgorithm
    {
        private IServiceAreaSolverInfo _solverInfo;

        public ServiceAreaDefaultAlgorithm(IServiceAreaSolverInfo solverInfo)
        {
            _solverInfo = solverInfo;
        }

        public override string Name
        {
            get
            {
                return _solverInfo.Name;
            }
        }

        public override string Alias
        {
            get
            {
                return _solverInfo.Name;
            }
        }

        public override string SolverID
        {
            get
            {
                return _solverInfo.SolverID;
            }
        }

        public override bool Default
        {
            get
            {
                return false;
            }
        }

        public override bool UseStreetHierarchy
        {
            get
            {
                return Utilities.CanUseStreetsHierarchy();
            }
        }

        public override bool SupportsTraversedStreets
        {
            get
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Wraps one entry of the dataset task's ServiceAreaAlgorithms array; each property re-reads
    /// the entry when accessed.
    /// </summary>
    public class ServiceAreaDatasetAlgorithm : ServiceAreaAlgorithm
    {
        private IDSComplexProperty m_dsProperty;

        public ServiceAreaDatasetAlgorithm(IDSComplexProperty dsProperty)
        {
            m_dsProperty = dsProperty;
        }

        public override string Name
        {
            get
            {
                return m_dsProperty.Name;
            }
        }

        public override string Alias
        {
            get
            {
                return GetPropertyValue(m_dsProperty, "Alias");
            }
        }

        public override string SolverID
        {
            get
            {
                return GetPropertyValue(m_dsProperty, "Solver");
            }
        }

        public override bool Default
        {
            get
            {
                return GetPropertyBooleanValue(m_dsProperty, "Default", false);
            }
        }

        public override bool UseStreetHierarchy
        {
            get
            {
                return GetPropertyBooleanValue(m_dsProperty, "UseStreetHierarchy", false);
            }
        }

        /// <summary>
        /// A missing property or failed read gives an empty string rather than an exception.
        /// </summary>
        private string GetPropertyValue(IDSComplexProperty dsProperty, string propName)
        {
            try
            {
                return dsProperty.SimpleProperties.GetValueByName(propName);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// An empty value gives defaultValue. Otherwise bool.Parse accepts "true" or "false" in any
        /// letter case, and anything else, such as "yes", also falls back to defaultValue.
        /// </summary>
        private bool GetPropertyBooleanValue(IDSComplexProperty dsProperty, string propName, bool defaultValue)
        {
            var value = GetPropertyValue(dsProperty, propName);
            try
            {
                return string.IsNullOrEmpty(value) ? defaultValue : bool.Parse(value);
            }
            catch
            {
                return defaultValue;
            }
        }

        public override bool SupportsTraversedStreets
        {
            get { return true; }
        }
    }
}
