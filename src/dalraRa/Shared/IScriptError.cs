namespace dalraRa.Shared
{
    /// <summary>
    /// An error found in a script by a script service; the files read no member of it.
    /// </summary>
    public interface IScriptError
    {
    }
}
