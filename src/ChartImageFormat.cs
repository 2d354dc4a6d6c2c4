using System;

namespace dalraRa.Common
{

    /// <summary>Used by GlobalProperties.cs.</summary>
    public class ChartImageFormat
    {
        public ChartImageFormat Bmp { get; set; }
        public ChartImageFormat Png { get; set; }
        public ChartImageFormat Wmf { get; set; }
    }
}
