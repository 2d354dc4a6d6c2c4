using System;
using BDSLib;
using ESRI.ArcGIS.esriSystem;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by ReportTemplateMetadata.cs.</summary>
    public interface IReportTemplateMetadata2
    {
        BDSSummarizations CalculatedSummarizations { get; }
        IReportCloudInfo CloudInfo { get; }
        IReportTableInfos DataTableInfos { get; }
        IStringArray FieldsMapTo { get; }
        IReportTableInfo GetDataTableByProgName(string name);
        IReportTableInfo GetHeaderTableByProgName(string name);
        IReportTemplateInfo GetTempateByOrientation(bool flag);
        IReportTableInfos HeaderTableInfos { get; }
        IReportMapInfo MapInfo { get; }
        IPropertySet Parameters { get; }
        IMetadataProperties Properties { get; }
        IReportVariableInfos ReportVariableInfos { get; }
        IImageInfos StaticImages { get; }
        IReportTableInfos StaticTableInfos { get; }
        IReportTemplateInfo TemplateInfo { get; }
        ITextObjectInfos TextObjectInfos { get; }
    }
}
