namespace dalraRa.BA
{
    /// <summary>
    /// How the value of a report field is obtained; DB reads it from the data.
    /// </summary>
    public enum CalcTypeEnum
    {
        DB,
    }
}
