using System;

namespace Interop.TerritoryDesign
{

    /// <summary>Used by Utilities.cs.</summary>
    public interface ITDLayer
    {
    }
}
