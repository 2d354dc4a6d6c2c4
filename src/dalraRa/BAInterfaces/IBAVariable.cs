using System;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by Variable.cs.</summary>
    public interface IBAVariable
    {
    }
}
