namespace dalraRa.Common
{
    /// <summary>Where a sub-report (SubReport in BACommon.cs) comes from; written to the study metadata XML.</summary>
    public enum SourceTypes
    {
        /// <summary>A sub-report none was set on.</summary>
        Unknown = 0,
    }
}
