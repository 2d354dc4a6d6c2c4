namespace esriBA.Core
{

    /// <summary>The kinds of extra items a report carries.</summary>
    public enum esriBAExtType
    {
        /// <summary>The type of a sub-item none was set on; written to the report metadata XML.</summary>
        esriBAExtTypeUnknown = 0,
    }
}
