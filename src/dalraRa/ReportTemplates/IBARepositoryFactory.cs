namespace dalraRa.ReportTemplates
{
    /// <summary>
    /// Gives the repository; a COM class registered under the ProgID
    /// "dalraRa.Repository.BARepositoryFactory" implements it.
    /// </summary>
    public interface IBARepositoryFactory
    {
        IBARepository Repository { get; }
    }
}
