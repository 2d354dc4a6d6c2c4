using System;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by BAComponentProcess.cs.</summary>
    public interface IBAComponentProcess
    {
    }
}
