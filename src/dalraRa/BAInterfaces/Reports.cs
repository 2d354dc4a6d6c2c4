/*
 * Declares the model of report metadata: a finished report's info, images, tables, join tables,
 * sub-items and its editable creation time, modification time and comments; a template's header,
 * data and static tables, map, cloud, text objects, variables, properties, parameters, field
 * mappings and calculated summarizations; and enums for orientation, table type, template type and
 * version. Many of the info types declare no members here and are reached through the collections'
 * indexers or get_item.
 */
using BDSLib;
using ESRI.ArcGIS.esriSystem;

namespace dalraRa.BAInterfaces
{
    /// <summary>
    /// Metadata of a report made from a template: tables, images, sub-items and times.
    /// </summary>
    public interface IReportMetadata
    {
        IReportInfo Report { get; }
        IImageInfos Images { get; }
        IReportTableInfos Tables { get; }
        IReportTableInfos JoinTableInfos { get; }
        ISupportedTypeInfos SubItemInfos { get; }
        string CreationTime { get; set; }
        string LastModificationTime { get; set; }
        string Comments { get; set; }
    }

    public interface IReportInfo
    {
    }

    public interface IReportInfo2 : IReportInfo
    {
    }

    public interface IImageInfo
    {
    }

    public interface IImageInfo2 : IImageInfo
    {
        /// <summary>
        /// Only the second image interface exposes the object name, so a caller holding an
        /// IImageInfo must cast to reach it.
        /// </summary>
        string ImageObjectName { get; }
    }

    public interface IImageInfos
    {
        IImageInfo this[int index] { get; }
    }

    public interface IImageInfos2 : IImageInfos
    {
        /// <summary>
        /// Hides the base indexer, which has the same signature. A call through an IImageInfos2
        /// reference uses this one, and an implementation may supply the two separately.
        /// </summary>
        new IImageInfo this[int index] { get; }
    }

    public interface ISupportedTypeInfo
    {
    }

    public interface ISupportedTypeInfos
    {
        ISupportedTypeInfo this[int index] { get; }
    }

    /// <summary>
    /// Metadata of a report template.
    /// </summary>
    public interface IReportTemplateMetadata
    {
        IReportTemplateInfo TemplateInfo { get; }
        IReportTableInfos HeaderTableInfos { get; }
        IReportTableInfos DataTableInfos { get; }
        IReportTableInfos StaticTableInfos { get; }
        IReportMapInfo MapInfo { get; }
        IReportCloudInfo CloudInfo { get; }
        ITextObjectInfos TextObjectInfos { get; }
        IReportVariableInfos ReportVariableInfos { get; }
        IMetadataProperties Properties { get; }
        IPropertySet Parameters { get; }
        IStringArray FieldsMapTo { get; }
        BDSSummarizations CalculatedSummarizations { get; }
        IReportTableInfo GetDataTableByProgName(string sProgName);
        IReportTableInfo GetHeaderTableByProgName(string sProgName);
        IReportTemplateInfo GetTempateByOrientation(bool portrait);
    }

    /// <summary>
    /// The template metadata with the template's static images.
    /// </summary>
    public interface IReportTemplateMetadata2
    {
        /// <summary>
        /// This interface does not derive from IReportTemplateMetadata. It repeats every member of
        /// it and adds StaticImages, so an object that implements only one of the two cannot be
        /// passed as the other.
        /// </summary>
        IReportTemplateInfo TemplateInfo { get; }
        IReportTableInfos HeaderTableInfos { get; }
        IReportTableInfos DataTableInfos { get; }
        IReportTableInfos StaticTableInfos { get; }
        IImageInfos StaticImages { get; }
        IReportMapInfo MapInfo { get; }
        IReportCloudInfo CloudInfo { get; }
        ITextObjectInfos TextObjectInfos { get; }
        IReportVariableInfos ReportVariableInfos { get; }
        IMetadataProperties Properties { get; }
        IPropertySet Parameters { get; }
        IStringArray FieldsMapTo { get; }
        BDSSummarizations CalculatedSummarizations { get; }
        IReportTableInfo GetDataTableByProgName(string sProgName);
        IReportTableInfo GetHeaderTableByProgName(string sProgName);
        IReportTemplateInfo GetTempateByOrientation(bool portrait);
    }

    public interface IReportTemplateInfo
    {
        string Title { get; }
        string FileName { get; }
        esriBAReportOrientation Orientation { get; set; }
    }

    public interface IReportTableInfo
    {
        string Name { get; set; }
        string FileName { get; set; }
        IReportFieldInfos Fields { get; }
        IReportFieldInfo GetFieldByProgName(string progName);
    }

    public interface IReportTableInfos
    {
        int Count { get; }
        IReportTableInfo this[int index] { get; }
        /// <summary>
        /// The method form of element access, declared beside the indexer, so an implementation
        /// must provide both.
        /// </summary>
        IReportTableInfo get_item(int index);
    }

    public interface IReportFieldInfo
    {
    }

    public interface IReportFieldInfos
    {
        IReportFieldInfo get_item(int index);
    }

    public interface IReportMapInfo
    {
        IGroupInfo Group { get; }
    }

    public interface IReportMapInfo2
    {
    }

    public interface IGroupInfo
    {
    }

    public interface IReportCloudInfo
    {
    }

    /// <summary>
    /// Declares no members. The XML-backed MetadataProperties class implements it, so a caller
    /// holding this interface must cast before it can call GetPropertyValueByName.
    /// </summary>
    public interface IMetadataProperties
    {
    }

    public interface ITextObjectInfo
    {
    }

    public interface ITextObjectInfos
    {
        ITextObjectInfo get_item(int index);
    }

    public interface IReportVariableInfo
    {
    }

    public interface IReportVariableInfos
    {
        IReportVariableInfo get_item(int index);
    }

    /// <summary>
    /// The values are numbered from 0 in declaration order, so esriBAPortrait is the value of an
    /// unset field and esriBANone is 2.
    /// </summary>
    public enum esriBAReportOrientation
    {
        esriBAPortrait,
        esriBALandscape,
        esriBANone,
    }

    public enum esriBAReportTableType
    {
        esriBAReportTableTypeTotal,
        esriBAReportTableTypeSimple,
        esriBAReportTableTypeRegionTotal,
        esriBAReportTableTypeIndependet,
        esriBAReportTableTypeNone,
    }

    public enum esriBAReportTemplateType
    {
        esriBAReportTemplateTypeTable,
        esriBAReportTemplateTypeCrystal,
    }

    /// <summary>
    /// esriBAReportVersionNone comes last with the value 3, so a numeric comparison puts it above
    /// every real version.
    /// </summary>
    public enum esriBAReportTemplateVersion
    {
        esriBAReportVersionBA91,
        esriBAReportVersionBA92,
        esriBAReportVersionBA931,
        esriBAReportVersionNone,
    }
}
