using System;

namespace dalraRa.BA
{

    /// <summary>Used by ReportTemplateMetadata.cs.</summary>
    public enum CalcTypeEnum
    {
        DB,
    }
}
