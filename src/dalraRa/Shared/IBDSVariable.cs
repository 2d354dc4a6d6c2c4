using System;

namespace dalraRa.Shared
{

    /// <summary>Used by BDSVariableSummarization.cs, Variable.cs.</summary>
    public interface IBDSVariable
    {
        string Alias { get; }
        string Category { get; }
        string Name { get; }
        BDSVariableType Type { get; }
    }
}
