namespace dalraRa.Shared
{
    /// <summary>
    /// Whether a field comes from the primary layer or an additional (analysis data) layer.
    /// </summary>
    public enum enumLayerType
    {
        ADDITIONAL,
        PRIMARY,
    }
}
