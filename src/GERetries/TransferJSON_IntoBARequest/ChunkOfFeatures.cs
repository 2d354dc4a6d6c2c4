using System;

namespace dalraRa.Common.GERetries.TransferJSON_IntoBARequest
{

    /// <summary>Used by GERetries/Logger.cs.</summary>
    public class ChunkOfFeatures
    {
    }
}
