/*
 * Pairs an object ID with its summary calculation result and exposes it through a COM-visible
 * interface, so callers can read named values without touching the summary directly.
 */
using dalraRa.Shared;
using BABusinessObjectsLib;
using System;
using System.Runtime.InteropServices;

namespace dalraRa.Common
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("45FBEEB6-5594-4A9B-B8EE-60F011BE68E3")]
    [ComVisible(true)]
    public class BADataCollectionCalcResult: IDataCollectionCalcResult
    {
        private IBADemoCalcSummary Result { get; set; }
        public BADataCollectionCalcResult(int objectID, IBADemoCalcSummary calcResult)
        {
            this.ObjectID = objectID;
            this.Result = calcResult;
        }

        public int ObjectID { get; set; }

        public double Value(string variableName)
        {
            // Looks up the value by variable name in the summary on each call.
            return Result.Value[variableName];
        }
    }
}
