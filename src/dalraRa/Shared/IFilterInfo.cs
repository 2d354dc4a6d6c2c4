using System;

namespace dalraRa.Shared
{

    /// <summary>Used by FSFields.cs, Variable.cs.</summary>
    public interface IFilterInfo
    {
        string[] Keywords { get; }
    }
}
