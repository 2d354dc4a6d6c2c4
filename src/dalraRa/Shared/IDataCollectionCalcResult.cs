using System;

namespace dalraRa.Shared
{

    /// <summary>Used by BADataCollectionCalcResult.cs, BADataCollectionCalcResults.cs.</summary>
    public interface IDataCollectionCalcResult
    {
    }
}
