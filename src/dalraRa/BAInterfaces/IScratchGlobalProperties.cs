using System;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by BAGlobalProperties.cs.</summary>
    public interface IScratchGlobalProperties
    {
        bool DeleteSubProperty(string name);
        object GetProperty(string name);
        object GetSubProperty(string name, string name2);
        bool SetProperty(string name, object value);
        bool SetSubProperty(string name, string name2, object value);
        bool UseIt { get; }
    }
}
