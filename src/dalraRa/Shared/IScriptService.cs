using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace dalraRa.Shared
{
    /// <summary>
    /// Checks scripts of one language; field values are written between GetValuePrefix and
    /// GetValueSuffix.
    /// </summary>
    public interface IScriptService
    {
        ScriptLanguage ScriptLanguage { get; }
        string GetValuePrefix { get; }
        string GetValueSuffix { get; }

        Task<IScriptError[]> ValidateScript(string code, HashSet<string> knownFields = null, CancellationToken? cancellationToken = null);
    }
}
