using System;
using BACommonInterfacesLib;

namespace BADatasetsManagerLib
{

    /// <summary>Used by DatasetUtilities.cs.</summary>
    public class DSManagerFactoryClass
    {
    }
}
