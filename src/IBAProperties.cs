using System;

namespace dalraRa.Common
{

    /// <summary>Used by BAPropertySetWrap.cs.</summary>
    public interface IBAProperties
    {
    }
}
