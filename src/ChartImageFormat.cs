namespace dalraRa.Common
{
    /// <summary>
    /// Image format of exported charts (GlobalProperties.ChartImageFormat).
    /// </summary>
    public enum ChartImageFormat
    {
        Wmf,
        Bmp,
        Png,
    }
}
