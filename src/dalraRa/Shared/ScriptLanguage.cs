namespace dalraRa.Shared
{
    /// <summary>
    /// Language of a calculation script. The files spell each language two ways; both name the
    /// same value.
    /// </summary>
    public enum ScriptLanguage
    {
        esriBASL_VBScript = 0,
        VBScript = 0,
        esriBASL_Python = 1,
        Python = 1,
    }
}
