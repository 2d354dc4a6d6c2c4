namespace dalraRa.ReportTemplates
{
    /// <summary>
    /// A repository item made of several layers; MainLayerPath is the layer file of the first.
    /// </summary>
    public interface IBAMultiLayerItem
    {
        string MainLayerPath { get; }
    }
}
