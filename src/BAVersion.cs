namespace dalraRa.Common
{
    /// <summary>
    /// Version of this library.
    /// </summary>
    public static class BAVersion
    {
        /// <summary>The assembly version, e.g. "10.2.0.0".</summary>
        public static string SoftVersion
        {
            get { return typeof(BAVersion).Assembly.GetName().Version.ToString(); }
        }
    }
}
