namespace dalraRa.Common.Enumerators
{
    /// <summary>
    /// Standard geography levels of layer metadata. Only aliased by StdGeoLevelBoundaries.cs; no
    /// value is used.
    /// </summary>
    public enum esriBAMetadataStdGeographyLevel
    {
    }
}
