namespace dalraRa.ReportTemplates
{
    /// <summary>
    /// What happens to the project's group layer in the map (persisted as "GroupLayerVariant");
    /// UPDATE_GLNAME_ACTPROJECT_CHANGED renames it when another project becomes active.
    /// </summary>
    public enum variantGL
    {
        UPDATE_GLNAME_ACTPROJECT_CHANGED,
    }
}
