/*
 * Object shapes for the service's JSON replies about the level tree and geography units. Branch
 * and Feature arrive loosely typed and are converted to typed arrays through
 * ObjectUtils.ObjectToTypedArray each time the matching ...AsArray property is read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using ESRI.ArcGIS.Geometry;
using BACommonInterfacesLib;

namespace dalraRa.Common
{
    public class BranchOfStdGeoLevel : IAssignableFromDictionary<BranchOfStdGeoLevel>
    {
        public string ID { get; set; }
        public string Caption { get; set; }
        public int Depth { get; set; }
        /// <summary>
        /// Copies the values present under "ID", "Caption" and "Depth" into this instance and
        /// leaves any absent value unchanged. It returns this instance, or null when the dictionary
        /// is null.
        /// </summary>
        public BranchOfStdGeoLevel FromDictionary(Dictionary<string, object> dict)
        {
            if (dict == null)
                return null;
            dict.TryDoForValue<string>("ID", v => ID = v);
            dict.TryDoForValue<string>("Caption", v => Caption = v);
            dict.TryDoForValue<int>("Depth", v => Depth = v);
            return this;
        }
    }

    public class StdGeoLevel
    {
        public string ID { get; set; }
        public string Caption { get; set; }
        public object Branch { get; set; }
        /// <summary>
        /// Recomputed on every read, and a new array is built each time.
        /// </summary>
        public BranchOfStdGeoLevel[] BranchesAsArray
        {
            get
            {
                return ObjectUtils.ObjectToTypedArray<BranchOfStdGeoLevel>(Branch).ToArray();
            }
        }

        /// <summary>
        /// -1 means not set, so the value is computed from the branches. 0 and 1 come from the
        /// setter and take precedence.
        /// </summary>
        int isWholeCountry_ = -1;
        public bool IsWholeCountry
        {
            get
            {
                if (isWholeCountry_ < 0)
                    return BranchesAsArray == null || BranchesAsArray.Length == 0 || (BranchesAsArray.Length == 1 && Caption == BranchesAsArray[0].Caption);
                return isWholeCountry_ == 1;
            }
            set
            {
                isWholeCountry_ = (value ? 1 : 0);
            }
        }
    }

    public class StdGeoLevelsHierarchy
    {
        public StdGeoLevel[] Level { get; set; }
    }
    public class StdGeoTreeResult
    {
        public StdGeoLevelsHierarchy StdGeoLevelsHierarchy { get; set; }
    }
    
    /// <summary>
    /// This class represents information about Standard Geographies levels of given dataset
    /// </summary>
    public class StdGeoTreeInfo
    {
        public StdGeoTreeResult[] results { get; set; }
    }
    public class StdGeoUnits
    {
        public object Feature { get; set; }
        public FeatureInfo[] FeaturesAsArray
        {
            get
            {
                // Converted anew on every read, like BranchesAsArray.
                return ObjectUtils.ObjectToTypedArray<FeatureInfo>(Feature).ToArray();
            }
        }
    }
    /// <summary>
    /// This class represents information about specific Standard Geography unit like "Germany"
    /// </summary>
    public class StdGeoUnitsInfo
    {
        public StdGeoUnits[] results { get; set; }
    }
}
