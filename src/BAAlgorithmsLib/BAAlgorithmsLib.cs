using System;

namespace BAAlgorithmsLib
{

    /// <summary>Used by GPFunctionUtilities.cs.</summary>
    public class Constants
    {
        public static string DEF_MDB_EXTENSION { get; set; }
    }
}
