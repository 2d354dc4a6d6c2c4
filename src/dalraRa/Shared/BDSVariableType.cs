using System;

namespace dalraRa.Shared
{

    /// <summary>Used by BDSVariableSummarization.cs, Variable.cs.</summary>
    public enum BDSVariableType
    {
        Summary,
        Average,
        Median,
        Category,
        Quantitative,
        Rate,
    }
}
