using System;
using BACommonInterfacesLib;

namespace dalraRa.ReportTemplates
{

    /// <summary>Used by Utilities.cs.</summary>
    public interface IBARepository
    {
        IBAProject GetProject(string name);
        dynamic ReportTemplatesFolder { get; }
    }
}
