using System;

namespace BABusinessObjects
{

    /// <summary>Used by DisabledUIElementsInfo.cs.</summary>
    public interface IDisabledUIElements
    {
    }
    /// <summary>Used by DisabledUIElementsInfo.cs.</summary>
    public interface IDisabledUIElementsInfo
    {
    }
}
