/*
 * Gives COM clients one shared IDisabledUIElements: code assigns the static Instance, and every
 * DisabledUIElementsInfo object returns that value from DisabledElements, null until assigned.
 */
namespace dalraRa.Common
{
    using BAInterfaces;
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using System.Configuration.Assemblies;
    using BABusinessObjects;
    using BACommonInterfacesLib;

    [ClassInterface(ClassInterfaceType.None)]
    [Guid("BC10171D-D99D-49df-9358-9087BB004F52")]
    [ComVisible(true)]
    public class DisabledUIElementsInfo : IDisabledUIElementsInfo
    {
        public static IDisabledUIElements Instance { get; set; }

        public IDisabledUIElements DisabledElements { get { return Instance; } }
    }
}
