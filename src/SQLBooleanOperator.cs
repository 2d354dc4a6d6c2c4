using System;

namespace dalraRa.Common
{

    /// <summary>Used by FiltersForSummarizations.cs.</summary>
    public enum SQLBooleanOperator
    {
        AND,
        OR,
    }
}
