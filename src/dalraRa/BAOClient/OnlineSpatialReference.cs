using System;

namespace dalraRa.BAOClient
{

    /// <summary>Used by BAOnlineTools/DesireLines/ODMatrixOnline.cs, BAOnlineTools/DesireLines/OD_Matrix_Online_Results.cs.</summary>
    public class OnlineSpatialReference
    {
        public OnlineSpatialReference(object value) { }
    }
}
