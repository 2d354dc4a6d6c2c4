// Stand-in for the GIS host's root ESRI.ArcGIS namespace (the runtime the process is bound to),
// which can't be had here.
namespace ESRI.ArcGIS
{
    public enum ProductCode
    {
        Engine,
        Desktop,
        Server,
    }

    /// <summary>The host runtime a process is bound to.</summary>
    public abstract class RuntimeInfo
    {
        public abstract ProductCode Product { get; }
    }

    public static class RuntimeManager
    {
        /// <summary>No host runtime is bound in this process, so this is null.</summary>
        public static RuntimeInfo ActiveRuntime
        {
            get { return null; }
        }
    }
}
