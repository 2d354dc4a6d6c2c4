using BACommonInterfacesLib;

// Running the scripts of calculated summarizations.
namespace BDSLib
{
    /// <summary>
    /// Compiles named scripts and runs them against the values of a data provider.
    /// </summary>
    public interface IBAScriptProcessor
    {
        IBADataProvider DataProvider { get; set; }
        void BeginAddScript();
        void AddScript(string name, esriBAScriptLanguage language, string code);
        void EndAddScript();
        object ExecuteScript(string name);
    }

    public interface IBAScriptProcessor2
    {
        object ExecuteScript2(string name, int timeoutSeconds);
        object ExecuteScriptEx(string name, bool checkOnly);
    }

    /// <summary>
    /// The last error of a script processor, from compiling or running.
    /// </summary>
    public interface IBAScriptErrorInfo
    {
        bool ErrorInScript { get; }
        string ErrorDescription { get; }
    }

    /// <summary>
    /// The values a script reads by name.
    /// </summary>
    public interface IBADataProvider
    {
    }

    public interface IBAVBSSimpleDataProvider
    {
        void SetValue(string name, object value);
    }
}
