using System;

namespace dalraRa.ReportTemplates
{

    /// <summary>Used by Utilities.cs.</summary>
    public interface IBAMultiLayerItem
    {
        string MainLayerPath { get; }
    }
}
