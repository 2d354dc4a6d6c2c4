/*
 * Builds a COM-visible collection of per-feature calculation results, keyed by OID, from a
 * sequence of results, wrapping each one in a BADataCollectionCalcResult. The constructor fills
 * the dictionary once and checks the cancel tracker after every item; after that, callers read
 * results by position or by OID.
 */
using dalraRa.Shared;
using ESRI.ArcGIS.esriSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace dalraRa.Common
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("6D8E8D62-1B1E-4913-8CDD-3590EFF68EAF")]
    [ComVisible(true)]
    public class BADataCollectionCalcResults : IDataCollectionCalcResults
    {
        private Dictionary<int, IDataCollectionCalcResult> dcresults = null;
        private Dictionary<int, IDataCollectionCalcResult> PrepareCollection(IEnumerable<DemocalcResult> results, ITrackCancel tracker)
        {
            var dResults = new Dictionary<int, IDataCollectionCalcResult>();
            foreach (var r in results)
            {
                // Dictionary.Add throws ArgumentException if two results share a feature OID.
                dResults.Add(r.Feature.OID, new BADataCollectionCalcResult(r.Feature.OID, r.Summary));
                // A null tracker means no cancel checks; when Continue returns false, building
                // stops with a COMException carrying E_ABORT.
                if (tracker != null && !tracker.Continue())
                    throw new System.Runtime.InteropServices.COMException("", E_ABORT);
            }

            return dResults;
        }

        int E_ABORT = -2147467260;

        public BADataCollectionCalcResults(IEnumerable<DemocalcResult> results, ITrackCancel tracker)
        {
            this.dcresults = PrepareCollection(results, tracker);
        }

        public int Count
        {
            get { return this.dcresults.Values.Count(); }
        }

        public IDataCollectionCalcResult GetResult(int index)
        {
            // Position follows the dictionary's enumeration order, and an index outside 0 to
            // Count-1 makes ElementAt throw.
            return this.dcresults.Values.ElementAt(index);
        }

        public IDataCollectionCalcResult GetResultByOID(int OID)
        {
            IDataCollectionCalcResult retVal = null;
            // An unknown OID leaves retVal null, so the method returns null rather than throwing.
            this.dcresults.TryGetValue(OID, out retVal);
            return retVal;
        }
    }
}
