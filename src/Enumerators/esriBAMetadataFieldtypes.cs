namespace dalraRa.Common.Enumerators
{
    /// <summary>
    /// Field types of layer metadata. Only aliased by StdGeoLevelBoundaries.cs; no value is used.
    /// </summary>
    public enum esriBAMetadataFieldtypes
    {
    }
}
