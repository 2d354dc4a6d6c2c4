namespace dalraRa.Common
{
    /// <summary>
    /// Shows the overall progress of a task (in percent) with the current message.
    /// </summary>
    public delegate void DisplayProgressCallback(double percents, string message);
}
