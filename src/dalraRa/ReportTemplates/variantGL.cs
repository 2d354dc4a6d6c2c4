using System;

namespace dalraRa.ReportTemplates
{

    /// <summary>Used by Utilities.cs.</summary>
    public enum variantGL
    {
        UPDATE_GLNAME_ACTPROJECT_CHANGED,
    }
}
