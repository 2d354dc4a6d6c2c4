using System;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by BAGlobalProperties.cs, BAPropertiesUtilities.cs, DemoCalcSettings.cs.</summary>
    public interface IBA9PropertySet1
    {
        object GetSubProperty(string name, string name2);
    }
}
