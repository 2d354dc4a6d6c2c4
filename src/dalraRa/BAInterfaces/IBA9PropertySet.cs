using System;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by BADatasetProperties.cs, BAGlobalProperties.cs, BAOutputFormatTypes.cs, BAPersistentProperties.cs, BAPropertiesUtilities.cs, BAPropertySetWrap.cs, BAServiceAreaSolversFactory.cs, BaseGPFunction.cs, DatasetUtilities.cs, LocatorManager.cs, LocatorUtilities.cs, TAFieldsGenerator.cs, Utilities.cs, WizardUtilities.cs.</summary>
    public interface IBA9PropertySet
    {
        object GetProperty(string name);
        bool SetProperty(string name, object value);
    }
}
