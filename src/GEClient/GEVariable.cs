using System;

namespace dalraRa.Common.GEClient
{

    /// <summary>Used by GEClient/Entities.cs.</summary>
    public class GEVariable
    {
    }
}
