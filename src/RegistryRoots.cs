namespace dalraRa.Common
{
    /// <summary>
    /// Registry hive (and view) that BARegistryUtilities.GetValue/SetValue read or write.
    /// </summary>
    public enum RegistryRoots
    {
        CURRENT_USER,
        LOCAL_MACHINE,
        /// <summary>The 64-bit view of the local machine hive, whatever the process bitness.</summary>
        LOCAL_MACHINE_x64,
    }
}
