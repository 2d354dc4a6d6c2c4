namespace dalraRa.Shared
{
    /// <summary>
    /// Language of a calculation script.
    /// </summary>
    public enum ScriptLanguage
    {
        esriBASL_VBScript,
        esriBASL_Python,
    }
}
