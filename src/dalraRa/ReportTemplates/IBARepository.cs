using BACommonInterfacesLib;

namespace dalraRa.ReportTemplates
{
    /// <summary>
    /// The projects repository of the installation.
    /// </summary>
    public interface IBARepository
    {
        IBAProject GetProject(string name);

        IBAFolder ReportTemplatesFolder { get; }
    }
}
