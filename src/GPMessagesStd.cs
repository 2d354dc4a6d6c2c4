/*
 * Holds three fixed message IDs in the hundreds, which keeps them apart from the 80001–80315 range
 * used by GPMessageIDs.
 */
using ESRI.ArcGIS.Geoprocessing;

namespace dalraRa.Common
{
	/// <summary>
	/// Summary description for GPMessageStdIDs.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public abstract class GPMessageStdIDs
	{
		public const int GPM_OUT_OF_MEMORY = 426;
		public const int GPM_FIELD_DOES_NOT_EXIST_WITHIN_TABLE = 728;
		public const int GPM_NOT_A_MEMBER_OF = 800;		
	}
}
