using System;

namespace dalraRa.Shared
{

    /// <summary>Used by ScriptServiceDesktop.cs.</summary>
    public interface IScriptError
    {
    }
}
