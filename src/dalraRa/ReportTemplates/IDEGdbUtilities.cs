using System;
using ESRI.ArcGIS.Geodatabase;

namespace dalraRa.ReportTemplates
{

    /// <summary>Used by Utilities.cs.</summary>
    public interface IDEGdbUtilities
    {
        string GetFieldTypeDescription(esriFieldType esriFieldType);
    }
}
