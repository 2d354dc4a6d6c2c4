// Geography hierarchies: the levels (block groups, tracts, ...) a demographic calculation
// apportions from, the base types that weight the apportioning, and the index settings.
namespace BDSLib
{
    public interface IBDSHierarchy
    {
        string Name { get; }
        string Alias { get; }
        string FileName { get; }
        IBDSLayerInfo BlocksLayer { get; }
        IBDSHierarchyDefaults2 Defaults { get; }
        int BaseTypeCount { get; }
        IBDSBaseType3 get_BaseType(int index);
        int FindGeographyLevel(string name);
        IBDSGeographyLevelInfo get_GeographyLevel(int index);
    }

    /// <summary>
    /// The hierarchy as the host passes it.
    /// </summary>
    public interface BDSHierarchy : IBDSHierarchy
    {
    }

    public interface IBDSHierarchyFactory
    {
        IBDSHierarchy OpenFromFile(string path);
    }

    /// <summary>
    /// A layer a hierarchy names: by dataset layer ID or by file next to the hierarchy.
    /// </summary>
    public interface IBDSLayerInfo
    {
        string Name { get; }
        string FileName { get; }
    }

    public interface IBDSGeographyLevelInfo
    {
        string FileName { get; }
    }

    public interface IBDSGeographyLevelInfo3 : IBDSGeographyLevelInfo
    {
        string OIDFieldInBlocksLayer { get; }
    }

    public interface IBDSBaseType3
    {
        string Name { get; }
        esriBaseTypeType BaseTypeType { get; }
        string BaseField { get; }
        string GLField { get; }
        string get_BaseFieldByGeographyLevel(string levelName);
        string get_GLFieldByGeographyLevel(string levelName);
        string get_WeightFieldByGeographyLevel(string levelName);
    }

    /// <summary>
    /// Whether a base type is taken from the blocks layer or from each geography level.
    /// </summary>
    public enum esriBaseTypeType
    {
        esriBaseTypeTypeBS,
        esriBaseTypeTypeGL,
    }

    /// <summary>
    /// The default calculation methods of a hierarchy, one per threshold.
    /// </summary>
    public interface IBDSHierarchyDefaults2
    {
        esriBAThresholdMeasureType ThresholdMeasureType { get; }
        int MethodCount { get; }
        IBDSCalculationMethodInfo get_Method(int index);
    }

    public interface IBDSCalculationMethodInfo
    {
        string CalculationType { get; }
        string LayerName { get; }
        string ThresholdArea { get; }
    }

    public enum esriBAThresholdMeasureType
    {
        esriBAThresholdMeasureTypeArea,
        esriBAThresholdMeasureTypeLinear,
    }

    /// <summary>
    /// What a demographic-calculation index of the hierarchy holds and where it is.
    /// </summary>
    public interface IBDSIndexingParameters
    {
        string DefaultIndexFileName { get; }
        long DiskSpaceRequired { get; }
        string FindExistingIndex();
        int IndexedBlockFieldCount { get; }
        IBDSIndexedBlockField get_IndexedBlockField(int index);
        int IndexedGeographyLevelCount { get; }
        string get_IndexedGeographyLevel(int index);
    }

    public interface IBDSIndexedBlockField
    {
        string Name { get; }
        string DiffFieldName { get; }
        string MultFieldName { get; }
        string BaseOIDFieldName { get; }
    }
}
