using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.Search;

using BACommonInterfacesLib;
using BAInterfaces;
using dalraRa.BAInterfaces;
using BDSLib;
using BABusinessObjectsLib;
using BA9AlgorithmsLib;
using dalraRa.Common.DataAccess;
using dalraRa.Shared;
using dalraRa.BAOClient;
using dalraRa.ReportTemplates;

using Path = System.IO.Path;

namespace dalraRa.Common
{
	/// <summary>
	/// Every member is static; callers use the class directly, and the protected constructor below
	/// blocks direct instantiation while still allowing subclasses.
	/// </summary>
	public class Utilities
	{
		/// <summary>
		/// Public numeric limits read by callers; the ring radius bounds give an allowed range from
		/// 10 up to 25,000,000 in the units the caller checks against.
		/// </summary>
		public const double thresholdEpsilon = 0.000000000001;
		public const double minRingRadius = 10d;
		public const double maxRingRadius = 25000000d;

		protected Utilities() { }

		/// <summary>
		/// Runs once, before any static member is first used, and after the static field
		/// initializers below, so DISTANCE_UNITS and DISTANCE_UNITS_IDS already hold their values
		/// when InitializeStaticMembers reads them.
		/// </summary>
		static Utilities()
		{
            InitializeStaticMembers();
		}
		
		/// <summary>
		/// Public so ExecuteAtBAStarting can rebuild the lists after registry and dataset
		/// synchronization; each call creates new arrays and a new hashtable, so running it again
		/// never hits a duplicate-key error from Hashtable.Add.
		/// </summary>
		public static void InitializeStaticMembers()
		{
			// Any exception not handled by an inner try ends the whole method silently, so the
			// lists built after the failing step, and aoInit, keep null or whatever a previous
			// call left in them.
			try
			{
				IUnitConverter unitConverter = new UnitConverterClass();
				
				// Both collections are sized from DISTANCE_UNITS so index i lines up with
				// DISTANCE_UNITS[i] and DISTANCE_UNITS_IDS[i]; the two arrays must keep the same
				// length and order.
				DISTANCE_UNITS_WITH_NAMES = new ListItem[DISTANCE_UNITS.Length];
				DISTANCE_UNITS_SINGLE_NAMES = new System.Collections.Hashtable(DISTANCE_UNITS.Length);

				// Each unit has its own try, so a unit the converter cannot name gets a
				// placeholder item and the loop continues with the next unit.
				for (int i = 0; i < DISTANCE_UNITS.Length; i++)
				{
					esriUnits dstUnit = DISTANCE_UNITS[i];
					// The numeric enum value serves both as the ListItem value and as the
					// hashtable key, which is what GetMeasureUnitsId later compares against.
					int code = (int)dstUnit;
					
					try
					{
						//Get the plural (Miles instead of Mile, Feet instead of Foot, etc.)
						string name = unitConverter.EsriUnitsAsString(dstUnit,	//the unit
							esriCaseAppearance.esriCaseAppearanceUnchanged,		//case unchanged
							true);												//plural

						//Get the plural & lowercase (miles, feet, decimal degrees, etc.)
						string pluralLowerName = unitConverter.EsriUnitsAsString(dstUnit,	//the unit
							esriCaseAppearance.esriCaseAppearanceLower,						//lowercased
							true);															//plural

						// The third argument comes from DISTANCE_UNITS_IDS at the same index;
						// GetMeasureUnitsId returns this ID after matching on the numeric code,
						// and GetMeasureUnitsIdByAlias matches on the display name.
						ListItem item = new ListItem(name,						//the unit name
							pluralLowerName,									//the lowercased unit name
							DISTANCE_UNITS_IDS[i],								//the unit id
							code);												//numeric id (equal to ESRI unit)
						DISTANCE_UNITS_WITH_NAMES[i] = item;
						
						// The singular name is requested after the list item is stored; if this
						// call throws, the catch below overwrites the stored item at index i with
						// the placeholder and no singular name is added for this code.
						string singleName = unitConverter.EsriUnitsAsString(dstUnit,			//the unit
							esriCaseAppearance.esriCaseAppearanceLower,						//lowercased
							false);															//singular
						
						DISTANCE_UNITS_SINGLE_NAMES.Add(code, singleName);
					}
					catch
					{
						// The placeholder keeps the array free of null entries, so the copy into
						// DRIVE_TIME_UNITS and the lookups that read item.Value do not meet nulls,
						// and the numeric code stays correct for lookups by code.
						DISTANCE_UNITS_WITH_NAMES[i] = new ListItem("Unknown Units: " + code.ToString(),
							"unknown units", 
							"unknown units", 
							code	
							);
					}
				}

				// Localized minute labels used for the time entry in both drive-time lists.
				string minLc = res.localization.IDS_MINUTES;
				string minSgLc = res.localization.IDS_MINUTE_SINGLE_LOWERCASED;
				
				// One slot longer than the distance units: slot 0 holds the minutes item with
				// value 0 and each distance unit is shifted up by one, so with the seven units
				// above the array has eight items and Miles sits at index 1.
				DRIVE_TIME_UNITS = new ListItem[DISTANCE_UNITS.Length + 1];
				{
					DRIVE_TIME_UNITS[0] = new ListItem(minLc, //Minutes
						minSgLc, "Minutes", 0);
				}
				// Copies references from DISTANCE_UNITS_WITH_NAMES, so this step has to run after
				// that array is filled.
				for (int i = 0; i < DISTANCE_UNITS.Length; i++)
				{
					DRIVE_TIME_UNITS[i + 1] = DISTANCE_UNITS_WITH_NAMES[i];
				}

				// A one-item list for callers that allow only time-based drive units.
				DRIVE_TIME_UNITS_TIME_ONLY = new ListItem[1];
				{
					DRIVE_TIME_UNITS_TIME_ONLY[0] = new ListItem(minLc /*Minutes*/, 0);
				}

				IDEGdbUtilities igdbu = new DEGdbUtilitiesClass();
				// The field type list takes every value of the esriFieldType enum in the order
				// Enum.GetValues returns them, which is sorted by numeric value.
				System.Array arrField = Enum.GetValues(typeof(esriFieldType));
				FIELD_TYPES = new ListItem[arrField.Length];
				for(int i=0; i<arrField.Length; i++)
				{
					esriFieldType fType = (esriFieldType)arrField.GetValue(i);
					// A per-type try gives a type without a description the localized unknown-type
					// label while keeping its numeric value.
					try
					{
						FIELD_TYPES[i] = new ListItem(igdbu.GetFieldTypeDescription(fType), (int)fType);
					}
					catch
					{
						FIELD_TYPES[i] = new ListItem(res.localization.IDS_UNKNOWN_TYPE, (int)fType);
					}
				}

				// Values 0, 1 and 2 match the array positions, so a stored option value can be
				// used directly as an index.
				SUMMARIZATION_OPTIONS = new ListItem[3];
				SUMMARIZATION_OPTIONS[0] = new ListItem(RMW.GetStr("IDS_SUMMARIZATION_OPTION_INDIVIDUALFEATURES", typeof(Utilities)), 0);
				SUMMARIZATION_OPTIONS[1] = new ListItem(RMW.GetStr("IDS_SUMMARIZATION_OPTION_WHOLELAYER", typeof(Utilities)), 1);
				SUMMARIZATION_OPTIONS[2] = new ListItem(RMW.GetStr("IDS_SUMMARIZATION_OPTION_BOTH", typeof(Utilities)), 2);

				// The licensing object used by IsExtensionCheckedOut, CheckBAServerLicense,
				// IsServer, GetExtensionLicenseStatus and CheckNetworkAnalystExtension; these
				// depend on this line having been reached.
				aoInit = new AoInitializeClass();

                try
                {
                    // The desktop utilities object is created from a registered COM class; when
                    // the class is not registered, the catch leaves the field null and the methods
                    // that delegate to it either check for null or fail inside their own catch
                    // blocks.
                    Type t = Type.GetTypeFromCLSID(new Guid("06ACCD2D-ED34-4038-ACFD-95CFDB359F46"));
                    s_desktopUtilities = (IBADesktopUtilities)Activator.CreateInstance(t);
                }
                catch
                {
                    s_desktopUtilities = null;
                }
            }
			catch{}
		}

        /// <summary>
        /// Setters are private, so only InitializeStaticMembers assigns these lists; readers see
        /// null until it has run successfully.
        /// </summary>
        public static ListItem[] DISTANCE_UNITS_WITH_NAMES { get; private set; }
        /// <summary>
        /// Maps the int code of each distance unit to its singular lowercase name; units whose
        /// naming failed have no entry.
        /// </summary>
        public static System.Collections.Hashtable DISTANCE_UNITS_SINGLE_NAMES { get; private set; }
        public static ListItem[] FIELD_TYPES { get; private set; }
        public static ListItem[] DRIVE_TIME_UNITS { get; private set; }
        public static ListItem[] DRIVE_TIME_UNITS_TIME_ONLY { get; private set; }
        public static ListItem[] SUMMARIZATION_OPTIONS { get; private set; }

		/// <summary>
		/// Parallel to DISTANCE_UNITS_IDS by index; a unit added here needs its ID at the same
		/// position there, otherwise InitializeStaticMembers pairs names with the wrong IDs or
		/// indexes past the end of the ID array.
		/// </summary>
		public static readonly esriUnits[] DISTANCE_UNITS = new esriUnits[]
			{
				esriUnits.esriMiles,
				esriUnits.esriKilometers,
				esriUnits.esriFeet,
				esriUnits.esriYards,
				esriUnits.esriNauticalMiles,
				esriUnits.esriMeters,
				esriUnits.esriDecimalDegrees
			};

		/// <summary>
		/// Fixed, non-localized IDs that stay stable across UI languages, unlike the display names
		/// built from the unit converter.
		/// </summary>
		public static readonly string[] DISTANCE_UNITS_IDS = new string[]
			{
				"Miles",
				"Kilometers",
				"Feet",
				"Yards",
                "Nautical Miles",
                "Meters",
                "Decimal Degrees"
			};

		/// <summary>
		/// Public and mutable, so a change made by any caller applies to the whole process.
		/// </summary>
		public static double MaxWarningDriveDistanceRadius = 150000;
		public static double MaxWarningDriveTimeRadius = 120;

		public const string NONE_STR = "<none>";
		/// <summary>
		/// Read from WizardUtilities once during type initialization, so it keeps the value of the
		/// UI culture active at that moment.
		/// </summary>
		public static readonly string NONE_STRING_LOCALIZED = WizardUtilities.NoneStringLowercased;
		public static readonly string BARE_NONE_STRING_UPPERCASED = "NONE";

		public const string DEFAULT_SHAPE_FIELD_NAME = "Shape";
		public const string DEFAULT_COUNT_FIELD_NAME = "COUNT";
        public const string DEFAULT_WEIGHT_FIELD_NAME = "WEIGHT";

        public const string DEFAULT_LOG_FILE = "C:\\business_analyst.log";
		public const string REPORT_TEMPLATES_FOLDER_NAME = "Report Templates";
		public const string TEMPLATES_PATTERNS_FOLDER_NAME = "Template Patterns";
        public const string TG_FOLDER_NAME = "Target groups";
        public const string BA_FOLDER_NAME = "Business Analyst";

		/// <summary>
		/// Error codes shared by HandleOnlineException, which attaches them to the exceptions it
		/// throws, and HandleOnlineExceptionFromCom, which maps a COMException's ErrorCode back to
		/// a message; both sides must use the same values.
		/// </summary>
		private const int webExceptionCode = -2147220224;
		private const int missingBaoCredentialsExceptionCode = -2147220223;
		public const int baoResponseExceptionCode = -2147220222;
		public const int agoNotSignedInExceptionCode = -2147220221;
		public const int agoNotOrganizationalExceptionCode = -2147220220;

        /// <summary>
        /// Public field set by InitializeStaticMembers; the DesktopUtilities property returns the
        /// same object.
        /// </summary>
        public static IBADesktopUtilities s_desktopUtilities = null;

		/// <summary>
		/// Win32 import wrapped by the public GetShortPathName(string) overload below.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		internal static extern int GetShortPathName(string longName, StringBuilder shortName, int cch);
		
		protected static IAoInitialize aoInit = null;
		
		/// <summary>
		/// Dataset property names read by GetPredefinedTargetGroupsFolderName and
		/// GetPredefinedProfilesFolderName.
		/// </summary>
		protected const string TARGET_GROUPS_GL_PROPERTY = "TargetGroups";
		
		protected const string DEFAULT_PROFILES_GL_PROPERTY = "SegmentationProfilesDir";

		/// <summary>
		/// Created on first use by GetBDSReader(string) and reused afterwards; GetBDSHierarchy
		/// reads this field directly, after its own GetBDSReader(string) call has made sure it
		/// exists.
		/// </summary>
		private static BDSReaderProviderClass bdsReaderProvider = null;
		/// <summary>
		/// Opened once by GetDefaultMXDReader and kept for the process, so a later change to the
		/// configured document paths has no effect on it.
		/// </summary>
		private static IMapReader s_businessAnalystMapReader = null;

		/// <summary>
		/// Set once the indexing service has been started, so RunIndexingOfBAToolboxForArcGISSearch
		/// launches it at most once per process.
		/// </summary>
		private static bool s_wasBAToolboxIndexedForArcGISSearch = false;	  

		/// <summary>
		/// Set at the end of ExecuteAtBAStarting; if a startup step throws first, the flag stays
		/// false and the next call repeats every step.
		/// </summary>
		private static bool m_startUpTasksExecuted = false;
		private static IWGS84CirclesBuilder m_circlesBuilder = null;
        /// <summary>
        /// A single map object reused by ComputeGeoDistance, which overwrites its spatial reference
        /// and units on each call.
        /// </summary>
        private static IMap m_map = null;
        private static string s_baToolboxName = string.Empty;

        /// <summary>
        /// Null means the setting has not been read yet; after the first read of
        /// DontShowNaInReports the cached value is used for the rest of the process.
        /// </summary>
        private static bool? s_DontShowNaInReports = null;

		/// <summary>
		/// Caches for EsriProductInstalled and GetArcGISProduct, filled on first use.
		/// </summary>
		private static ESRI.ArcGIS.ProductCode? _esriProductInstalled = null;
		private static string _arcgisProduct = null;
		/// <summary>
		/// Filled once by FilePathsOfAllStandardBDSes and then reused, even if the current dataset
		/// changes later.
		/// </summary>
		private static string[] filePathsOfAllStandardBDSes;
		/// <summary>
		/// -1 means the serializer's default MaxJsonLength has not been read yet.
		/// </summary>
		private static int defaultMaxJsonLength = -1;
		private static JavaScriptSerializer jsonSerializer;

		#region Miscellaneous Utilities

		/// <summary>
		/// Returns the 8.3 form of a path or null; the API returns 0 on failure and, when the
		/// 255-character buffer is too small, the size it would need, so both cases give null; a
		/// result of 300, for example, means the buffer was too short.
		/// </summary>
		public static string GetShortPathName(string longPath)
		{
			StringBuilder shortPath = new StringBuilder(255);
			int result = GetShortPathName(longPath, shortPath, shortPath.Capacity);

			if (result <= 0 || result >= shortPath.Capacity)
			{
				return null;
			}

			return shortPath.ToString();
		}

		/// <summary>
		/// Formats the local time with the current culture's long date and long time patterns,
		/// joined by a comma.
		/// </summary>
		public static string GetCurrentDateTimeString()
		{
			DateTime currDateTime = DateTime.Now;
			return GetDateTimeString(currDateTime);
		}

		public static string GetDateTimeString(DateTime dt)
		{
			return dt.ToLongDateString() + ", " + dt.ToLongTimeString();
		}

		/// <summary>
		/// Looks the name up under the primary metadata prefix and then under the older fallback
		/// prefix; the property must hold an object array, whose first element is returned.
		/// </summary>
		public static object GetSinglePropertyFromMetadata(IPropertySet properties, string name)
		{
			try
			{
				object[] skeys = (object[])properties.GetProperty("Esri/BusinessAnalyst/" + name);

				// An empty array counts as missing, so the fallback prefix is tried in that case
				// too.
				if (skeys == null || skeys.Length == 0)
				{
					skeys = (object[])properties.GetProperty("Esri/BusinessAnalyst8/" + name);
				}

				// Any exception, such as a missing property or a value that is not an object
				// array, falls through to the null result below.
				if (skeys != null && skeys.Length > 0)
				{
					return skeys[0];
				}
			}
			catch{}

			return null;
		}
		
		/// <summary>
		/// Only feature layers can qualify; the decision is left to IsFeatureClassBDS.
		/// </summary>
		public static bool IsLayerBDS(ILayer layer)
		{
			IFeatureLayer FL = layer as IFeatureLayer;
			if (FL == null) return false;
			
			IFeatureClass FC = FL.FeatureClass;
			if (FC != null) 
			{
				bool result = IsFeatureClassBDS(FC);
				// The COM reference to the feature class obtained here is released right after the
				// check.
				if (Marshal.IsComObject(FC)) Marshal.ReleaseComObject(FC);
				return result;
			}

			return false;			
		}

		/// <summary>
		/// A feature class counts as BDS when its workspace factory's class ID string equals one
		/// fixed GUID string; the comparison is an exact, case-sensitive string match on
		/// IUID.Value.
		/// </summary>
		public static bool IsFeatureClassBDS(IFeatureClass FC)
		{
			if (FC == null) return false;
			
			IDataset ds = FC as IDataset;
			if (ds == null) return false;
			
			IWorkspace ws = ds.Workspace;
			if (ws == null) return false;
			
			IWorkspaceFactory wsf = ws.WorkspaceFactory;
			if (wsf == null) return false;

			bool result = ((IUID) wsf.GetClassID()).Value.Equals("{9E80DD48-E672-4978-A5A1-C03F9C9B29BC}");

			// The workspace and factory COM references taken in this method are released before
			// returning.
			if (Marshal.IsComObject(ws)) Marshal.ReleaseComObject(ws);
			if (Marshal.IsComObject(wsf)) Marshal.ReleaseComObject(wsf);

			return result;
		}

		/// <summary>
		/// Casts the cached provider's reader to IBDSReader2; a null reader stays null, but a
		/// reader without that interface raises InvalidCastException.
		/// </summary>
		public static IBDSReader2 CreateBDSReader(string path)
		{
			return (IBDSReader2)GetBDSReader(path);
		}

		/// <summary>
		/// Unlike the string overload, this one creates a fresh provider for each call instead of
		/// using the cached one.
		/// </summary>
		public static IBDSReader GetBDSReader(ILayer layer)
		{
			IBDSReader reader = null;

			// An empty path means the layer is not BDS, in which case the method returns null
			// without creating a provider.
			string pth = GetBDSPath(layer);
			if (pth != "")
			{
				IBDSReaderProvider provider = new BDSReaderProviderClass();
				reader = provider.GetBDSReader(pth);
			}

			return reader;
		}

		public static IBDSReader GetBDSReader(string BDSPath)
		{
			// Lazily creates the shared provider that GetBDSHierarchy also relies on.
			if (bdsReaderProvider == null)
				bdsReaderProvider = new BDSReaderProviderClass();

			return bdsReaderProvider.GetBDSReader(BDSPath);
		}

		/// <summary>
		/// Returns null for any feature class that is not BDS, otherwise asks BDSInfo for a reader
		/// bound to that class.
		/// </summary>
		public static IBDSReader GetBDSReader(IFeatureClass fc)
		{
			if (!IsFeatureClassBDS(fc))
			{
				return null;
			}

			IBDSInfo bdsInfo = new BDSInfoClass();
			return bdsInfo.GetBDSReader(fc);
		}

		/// <summary>
		/// Returns "" for a null or non-BDS layer and null when one of the needed interfaces is
		/// missing, so callers must handle both values.
		/// </summary>
		public static string GetBDSPath(ILayer layer)
		{
			string res = "";
			
			if (layer != null && IsLayerBDS(layer))
			{	
				IDataset dataset = layer as IDataset;
				if (dataset == null) return null;
				
				IWorkspace workspace = dataset.Workspace;
				if (workspace == null) return null;
				
				IFeatureLayer FL = layer as IFeatureLayer;
				if (FL == null) return null;
				
				IFeatureClass fc = FL.FeatureClass;
				if (fc == null) return null;

				// The BDS file name comes from the feature class alias with its extension set to
				// bds, in the workspace folder: alias Tracts in D:\Data gives D:\Data\Tracts.bds,
				// and alias Tracts.lyr gives the same file name.
				string lyrFName = fc.AliasName;
				string bdsFName = System.IO.Path.ChangeExtension(lyrFName, "bds");
				res = System.IO.Path.Combine(workspace.PathName, bdsFName);
			}
			
			return res;
		}

		/// <summary>
		/// Same path rule as the layer overload, applied to a feature class directly.
		/// </summary>
		public static string GetBDSPath(IFeatureClass fc)
		{
			string res = "";
			
			if (fc != null && IsFeatureClassBDS(fc))
			{
				IDataset dataset = fc as IDataset;
				if (dataset == null) return null;

				IWorkspace workspace = dataset.Workspace;

				string lyrFName = fc.AliasName;
				string bdsFName = System.IO.Path.ChangeExtension(lyrFName, "bds");
				res = System.IO.Path.Combine(
                    workspace.PathName,
                    bdsFName);
			}

			return res;
		}

		/// <summary>
		/// Uses a recycling cursor, which reuses one feature object across NextFeature calls, so
		/// callers must copy a shape they want to keep.
		/// </summary>
		public static IFeatureCursor GetFeatureCursor(IDataset dataset, bool useSelected, IQueryFilter QF)
		{
			return GetFeatureCursor(dataset, useSelected, QF, true);
		}
		/// <summary>
		/// Checks the object in a fixed order: its selection when useSelected is set and a
		/// selection set exists, then the display features of a geo feature layer, then a plain
		/// feature layer, then a feature class; anything else gives null.
		/// </summary>
		public static IFeatureCursor GetFeatureCursor(IDataset dataset, bool useSelected, IQueryFilter QF, bool isRecycling)
		{
			if (dataset == null) return null;

			// When the object has no selection interface or no selection set, useSelected is
			// ignored and the search falls through to all features.
			if (useSelected)
			{
				IFeatureSelection FS = dataset as IFeatureSelection;
				if (FS != null)
				{
					ISelectionSet sel = FS.SelectionSet;
					if (sel != null)
					{
						ICursor cur;
						sel.Search(QF, isRecycling, out cur);
						return cur as IFeatureCursor;
					}
				}
			}

			IGeoFeatureLayer GFL = dataset as IGeoFeatureLayer;
			if (GFL != null)
			{
				// Searches the layer's display feature class rather than the raw feature class.
				return GFL.SearchDisplayFeatures(QF, isRecycling);
			}

			IFeatureLayer FL = dataset as IFeatureLayer;
			if (FL != null)
			{
				return FL.Search(QF, isRecycling);
			}

			IFeatureClass FC = dataset as IFeatureClass;
			if (FC != null)
			{
				return FC.Search(QF, isRecycling);
			}

			return null;
		}

		/// <summary>
		/// Selects all fields and applies no extent, which yields a plain query filter.
		/// </summary>
		public static IQueryFilter CreateSAGeometryFilter(IFeatureClass inFC)
		{
			return CreateSAGeometryFilter(inFC, new string[] {"*"}, (IGeometry)null);
		}

		/// <summary>
		/// With an extent this builds a spatial intersects filter through ApplySAGeometryFilter,
		/// otherwise a plain query filter; field names then go into SubFields.
		/// </summary>
		public static IQueryFilter CreateSAGeometryFilter(IFeatureClass inFC, string[] fields, IGeometry extent)
		{
			IQueryFilter outQF = null;
			// The extent is projected in place into the feature class's spatial reference, so the
			// caller's geometry object is changed by this call.
			if (extent != null)
			{
				ISpatialFilter outSF = new SpatialFilterClass();
				ApplySAGeometryFilter(outSF, inFC, extent);
				outQF = outSF;
			}
			else
			{
				outQF = new QueryFilterClass();
			}

			// The first name replaces SubFields and later names are appended with AddField, so {
			// "ID", "NAME" } gives ID then NAME, while an empty array leaves SubFields at its
			// default.
			bool first = true;
			foreach(string field in fields)
			{
				if (first)
				{
					outQF.SubFields = field;
					first = false;
				}
				else
				{
					outQF.AddField(field);
				}
			}
			
			return outQF;
		}

		/// <summary>
		/// Checks against the extension's current analysis extent; a null extent means the check
		/// covers the whole layer.
		/// </summary>
		public static bool CheckBoundaryLayerWithCurrentExtentIntersection(IGeoFeatureLayer layer)
		{
			return CheckBoundaryLayerWithExtentIntersection(GetCurrentAnalysisExtent(), layer);
		}

		public static bool CheckBoundaryLayerWithCurrentExtentIntersection(IGeoFeatureLayer layer, bool useSelected)
		{
			return CheckBoundaryLayerWithExtentIntersection(GetCurrentAnalysisExtent(), layer, useSelected);
		}

		public static bool CheckBoundaryLayerWithExtentIntersection(IGeometry extent, IGeoFeatureLayer layer)
		{
			return CheckBoundaryLayerWithExtentIntersection(extent, layer, false);
		}

		/// <summary>
		/// Requests only the shape field and asks AnyFeatures, so the check stops at the first
		/// matching feature instead of reading rows.
		/// </summary>
		public static bool CheckBoundaryLayerWithExtentIntersection(IGeometry extent, IGeoFeatureLayer layer, bool useSelected)
		{
			if (layer == null) return false;
		
			IQueryFilter filter = null;

			// The spatial filter uses the display feature class's shape field and an intersects
			// relation with the given extent.
			if (extent != null)
			{
				filter = new SpatialFilterClass();
				filter.SubFields=layer.DisplayFeatureClass.ShapeFieldName;	
				((ISpatialFilter)filter).Geometry=extent;
				((ISpatialFilter)filter).GeometryField=layer.DisplayFeatureClass.ShapeFieldName;
				((ISpatialFilter)filter).SpatialRel=esriSpatialRelEnum.esriSpatialRelIntersects;
			}

			// Without an extent, the plain filter makes the check true whenever the layer or
			// selection has any feature at all.
			if (filter == null)
			{
				filter = new QueryFilterClass();
 				filter.SubFields=layer.DisplayFeatureClass.ShapeFieldName;	
 			}

			// With useSelected the selection's AnyFeatures is asked; otherwise the layer's
			// underlying feature class is queried.
			if (useSelected)
			{
				IFeatureSelection FS = layer as IFeatureSelection;
 				return FS.AnyFeatures(filter);
			}
			else
			{
				return layer.FeatureClass.AnyFeatures(filter);
			}
		}

		/// <summary>
		/// Passes a null extent, so the filter is left unchanged.
		/// </summary>
		public static void ApplySAGeometryFilter(ISpatialFilter spatialFilter, IFeatureClass inFeatureClass)
		{
			ApplySAGeometryFilter(spatialFilter, inFeatureClass, (IGeometry)null);
		}

		/// <summary>
		/// A null extent leaves the filter untouched; otherwise the extent is projected into the
		/// feature class's spatial reference and set as an intersects filter on the shape field.
		/// </summary>
		public static void ApplySAGeometryFilter(ISpatialFilter spatialFilter, IFeatureClass inFeatureClass, IGeometry extent)
		{
			if (spatialFilter == null || inFeatureClass == null) return;
			
			if (extent != null)
			{
				IGeoDataset geoDataset = inFeatureClass as IGeoDataset;
				if (geoDataset != null)
				{
					// Project changes the passed geometry itself, so callers that reuse the extent
					// see it in the new spatial reference.
					extent.Project(geoDataset.SpatialReference);
				}
				spatialFilter.Geometry = extent;
				spatialFilter.GeometryField = inFeatureClass.ShapeFieldName;
				spatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
			}
		}

		/// <summary>
		/// Resolves the extent from the geoprocessing environments through GetAnalysisExtent, which
		/// can return null and leave the filter unchanged.
		/// </summary>
		public static void ApplySAGeometryFilter(ISpatialFilter spatialFilter, IFeatureClass inFeatureClass, IGPEnvironmentManager envMng)
		{
			if (spatialFilter == null || inFeatureClass == null) return;

			IGeometry extent = Utilities.GetAnalysisExtent(envMng);
			ApplySAGeometryFilter(spatialFilter, inFeatureClass, extent);
		}

		/// <summary>
		/// Null or empty input gives an empty array; parts are not trimmed, so "A, B" yields "A"
		/// and " B".
		/// </summary>
		public static string[] SplitUsedFields(string usedFields)
		{
			if (usedFields == null || usedFields == string.Empty)
			{
				return new string[0];
			}
			
			return usedFields.Split(new char[] {','});
		}

		/// <summary>
		/// Reads the hWnd property through late binding on a fixed COM class; any failure gives 0,
		/// which the message box helpers treat as no parent window.
		/// </summary>
		public static int GetApplicationHWHD(object app)
		{
			int hwndIMApplication = 0;
			
			try
			{
				Type typeMapApplication = Type.GetTypeFromCLSID(new Guid("8e52b9a5-307b-11d2-94c9-080009eebecb"));
				hwndIMApplication = (int) typeMapApplication.InvokeMember("hWnd", BindingFlags.GetProperty, null, app, new string[]{});
			}
			catch {}

			return hwndIMApplication;
		}

		/// <summary>
		/// Uses the cached application object and returns 0 when none can be created.
		/// </summary>
		public static int GetApplicationHWHD()
		{
			object app = GetApplicationObject();
			if (app == null)
				return 0;
			return GetApplicationHWHD(app);
		}

		/// <summary>
		/// Reads the Document property of the cached application object; null when either step
		/// fails.
		/// </summary>
		public static object GetMxDocumentObject()
		{
			try
			{
				object app = GetApplicationObject();
				if (app == null)
					return null;
				return GetMxDocumentObject(app);
			}
			catch
			{
			}

			return null;
		}

		/// <summary>
		/// A null app is replaced by the cached application object; the Document property is read
		/// through late binding and failures give null.
		/// </summary>
		public static object GetMxDocumentObject(object app)
		{
			try
			{
				if (app == null)
					app = GetApplicationObject();

				Type typeMapApplication = Type.GetTypeFromCLSID(new Guid("8e52b9a5-307b-11d2-94c9-080009eebecb"));
				return typeMapApplication.InvokeMember("Document", 
					BindingFlags.GetProperty, 
					null, 
					app, 
					new string[]{});
			}
			catch{}

			return null;
		}

		public static IPageLayout GetDocumentPageLayout()
		{
			try
			{
				return GetDocumentPageLayout(null);
			}
			catch{}
			
			return null;
		}

		/// <summary>
		/// A null doc is resolved to the current document; the property is read through the desktop
		/// utilities object, and a missing object or property ends in the catch with null.
		/// </summary>
		public static IPageLayout GetDocumentPageLayout(object doc)
		{
			try
			{
				if (doc == null)
					doc = GetMxDocumentObject();
				
				// The desktop utilities object reads a document property by name; if that object
				// was never created, the call throws and the catch returns null.
				return (IPageLayout)DesktopUtilities.GetMxDocumentProperty(doc, "PageLayout");
			}
			catch
			{
			}
			
			return null;
		}

		public static IMap GetDocumentFocusMap()
		{
			try
			{
				return GetDocumentFocusMap(null);
			}
			catch{}
			
			return null;
		}

		/// <summary>
		/// Same pattern as GetDocumentPageLayout, reading the FocusMap property.
		/// </summary>
		public static IMap GetDocumentFocusMap(object doc)
		{
			try
			{
				if (doc == null)
					doc = GetMxDocumentObject();

				return (IMap)DesktopUtilities.GetMxDocumentProperty(doc, "FocusMap");
			}
			catch
			{
			}
			
			return null;
		}

		public static IActiveView GetDocumentActiveView()
		{
			try
			{
				return GetDocumentActiveView(null);
			}
			catch{}
			
			return null;
		}

		/// <summary>
		/// Same pattern, reading the ActiveView property.
		/// </summary>
		public static IActiveView GetDocumentActiveView(object doc)
		{
			try
			{
				if (doc == null)
					doc = GetMxDocumentObject();
			
				return (IActiveView)DesktopUtilities.GetMxDocumentProperty(doc, "ActiveView");
			}
			catch
			{
			}
			
			return null;
		}

		/// <summary>
		/// Sets the document's ActiveView through late binding; with no document available, or on
		/// any error, it returns without a change.
		/// </summary>
		public static void SetDocumentActiveView(object doc, IActiveView activeView)
		{
			try
			{
				if (doc == null)
					doc = GetMxDocumentObject();

				if (doc == null)
					return;

				// Trying to get a handle to the ActiveView member of 
				// the IMxDocument interface.
				Type docType = Type.GetTypeFromCLSID(new Guid("{0522A5F1-487C-11D0-98BD-00805F7CED21}"));
				docType.InvokeMember("ActiveView",
					BindingFlags.SetProperty,
					null,
					doc,
					new IActiveView[] { activeView });
			}
			catch
			{
			}
		}

		/// <summary>
		/// A given App is searched directly; a null App falls back to the cached application
		/// object.
		/// </summary>
		public static IExtension GetBAExtension(object App)
		{
			if (App != null)
				return FindExtension(App, "dalraRa.BAExtension.BAExtension");

			return GetBAExtension();
		}

		public static IExtension GetBAExtension()
		{
			return FindExtension("dalraRa.BAExtension.BAExtension");
		}

		public static IExtension FindExtension(string progID)
		{
			return FindExtension(GetApplicationObject(), progID);
		}

		/// <summary>
		/// Creates the application COM object once and caches it in the application field; while
		/// creation fails the field stays null and each later call tries again.
		/// </summary>
		public static object GetApplicationObject()
		{
			if (application == null)
			{
				try
				{
					Type typeApplication = Type.GetTypeFromCLSID(new Guid("e1740ec5-9513-11d2-a2df-0000f8774fb5"));
					application = Activator.CreateInstance(typeApplication);
				}
				catch
				{
				}
			}
			return application;
		}

		/// <summary>
		/// Looks the extension up through FindExtensionByCLSID with a UID whose Value is the given
		/// prog ID; a null app or any failure gives null.
		/// </summary>
		public static IExtension FindExtension(object app, string progID)
		{
			if (app == null)
				return null;

			try
			{
				UID uid = new UIDClass();

				uid.Value = progID;

				Type typeMapApplicationEx = Type.GetTypeFromCLSID(new Guid("8e52b9a5-307b-11d2-94c9-080009eebecb"));
				return (IExtension)typeMapApplicationEx.InvokeMember("FindExtensionByCLSID",
					BindingFlags.InvokeMethod,
					null,
					app,
					new UID[] { uid });
			}
			catch
			{
			}

			return null;
		}

		/// <summary>
		/// A new factory is created on each call; any failure, such as the repository library being
		/// unavailable, gives null.
		/// </summary>
		public static IBARepository GetRepository()
		{
			IBARepository repository = null;
			try
			{
				IBARepositoryFactory factory = new dalraRa.Repository.BARepositoryFactory();
				repository = factory.Repository;
			}
			catch { }

			return repository;
		}

		/// <summary>
		/// Converts IStringArray to an array of strings
		/// </summary>
		/// <param name="str_array">IStringArray instance</param>
		public static string[] CreateArrayFromStringArray(IStringArray str_array)
		{
			// A null array gives an empty result rather than null.
			if (str_array == null)
				return new string[] { };

			string[] msg_array = new string[str_array.Count];
			for (int i = 0; i < str_array.Count; i++)
				msg_array[i] = str_array.get_Element(i);
			return msg_array;
		}

		/// <summary>
		/// Reads the RepositoryFolder global property, stores a built-in default when it is empty
		/// so later reads return the same path, strips one trailing backslash and creates the
		/// folder when missing.
		/// </summary>
		public static string RepositoryFolderPath
		{
			get
            {
                string path = string.Empty;
                try
                {
                    IBA9PropertySet globalProps = new BAGlobalProperties();
                    path = globalProps.GetProperty("RepositoryFolder") as string;

                    // The default is written back into the global properties, so it becomes the
                    // stored setting from then on.
                    if (path == null || path == "")
                    {
                        path = "C:\\My Output Data";
                        globalProps.SetProperty("RepositoryFolder", path);
                    }

                    // remove trailing backslash
                    if (path.EndsWith("\\"))
                        path = path.Remove(path.Length - 1, 1);

                    // Errors are only logged, so the path returned is whatever was computed before
                    // the failure, possibly empty.
                    if (!Directory.Exists(path))
                        Directory.CreateDirectory(path);
                }
                catch (Exception e)
                {
                    Logger.Trace(e.ToString());
                }

                return path;
			}
		}

		/// <summary>
		/// Resolution order: the repository's templates folder, then Report
		/// Templates_&lt;datasetID&gt; under the repository folder, then the dataset's ReportsDir
		/// property, and last the install folder.
		/// </summary>
		public static string GetReportTemplatesFolderPath()
		{
			string templatesPath = string.Empty;
			if (!string.IsNullOrEmpty(DatasetUtilities.CurrentDatasetID))
			{
                // Without a current dataset ID none of the dataset-specific sources is tried and
                // the install folder fallback below is used.
                IBARepository repository = GetRepository();
                if (repository != null)
                    templatesPath = repository.ReportTemplatesFolder.Path;
                else
                {
                    // fall back in next priority
                    templatesPath = Path.Combine(RepositoryFolderPath, "Report Templates_" + DatasetUtilities.CurrentDatasetID);
                    // The dataset's ReportsDir property is used only when the per-dataset folder
                    // under the repository does not exist.
                    if (!Directory.Exists(templatesPath))
                    {
                        IBA9PropertySet datasetProperties = DatasetUtilities.GetDatasetProperties(DatasetUtilities.CurrentDatasetID);
                        templatesPath = (string)datasetProperties.GetProperty("ReportsDir");
                    }
                }
			}

            /*
             * Next code is for case when repository library is missed or empty
             */
            if (string.IsNullOrEmpty(templatesPath) ||
                !Directory.Exists(templatesPath) ||
                !Directory.EnumerateDirectories(templatesPath).Any())
            {
                // The install fallback is used when the path is empty, missing, or has no
                // subfolders; a folder holding only files counts as empty here.
                var installDir = Path.Combine(GlobalProperties.InstallDir, "Business Analyst\\Report Templates");

                var currentCulture = Thread.CurrentThread.CurrentUICulture;
                // Cultures are tried from most to least specific: for de-DE the candidates are
                // ...\de-DE, ...\deu and ...\de, and the first existing one wins.
                var orderedCultures = new[] { currentCulture.Name, currentCulture.ThreeLetterISOLanguageName, currentCulture.TwoLetterISOLanguageName };

                // When no localized subfolder exists, the base install folder is returned without
                // checking that it exists.
                templatesPath = orderedCultures
                    .Select(x => Path.Combine(installDir, x))
                    .Where(x => Directory.Exists(x))
                    .FirstOrDefault() ?? installDir;
            }

            return templatesPath;
        }

        /// <summary>
        /// Same as GetReportTemplatesFolderPath, but the only dataset source is the PatternsDir
        /// property and there is no repository step.
        /// </summary>
        public static string GetTemplatePatternsFolderPath()
        {
            string templatesPath = string.Empty;
            if (!string.IsNullOrEmpty(DatasetUtilities.CurrentDatasetID))
            {
                IBA9PropertySet datasetProperties = DatasetUtilities.GetDatasetProperties(DatasetUtilities.CurrentDatasetID);
                templatesPath = (string)datasetProperties.GetProperty("PatternsDir");
            }

            /*
             * Next code is for case when repository library is missed or empty
             */
            if (string.IsNullOrEmpty(templatesPath) ||
                !Directory.Exists(templatesPath) ||
                !Directory.EnumerateDirectories(templatesPath).Any())
            {
                var installDir = Path.Combine(GlobalProperties.InstallDir, "Business Analyst\\Template Patterns");

                var currentCulture = Thread.CurrentThread.CurrentUICulture;
                var orderedCultures = new[] { currentCulture.Name, currentCulture.ThreeLetterISOLanguageName, currentCulture.TwoLetterISOLanguageName };

                templatesPath = orderedCultures
                    .Select(x => Path.Combine(installDir, x))
                    .Where(x => Directory.Exists(x))
                    .FirstOrDefault() ?? installDir;
            }

            return templatesPath;
        }

		/// <summary>
		/// The BDSDataDir property holds the name of another dataset property, and that second
		/// property holds the folder: with BDSDataDir set to DemoDir, the result is the value of
		/// the DemoDir property.
		/// </summary>
		public static string GetStandardBDSFolderPath()
		{
			IBA9PropertySet datasetProps = DatasetUtilities.GetDatasetProperties(DatasetUtilities.CurrentDatasetID);

			string dataDirProp = string.Empty;
			// A missing property leaves the name empty, which sends the method to the folder scan
			// below.
			try {dataDirProp = datasetProps.GetProperty("BDSDataDir") as string;} catch {}

			string res = string.Empty;
			if (dataDirProp != null && dataDirProp != string.Empty)
			{
				res = datasetProps.GetProperty(dataDirProp) as string;
			}
			else
            {
                // Without that setting, the first demography data folder that holds at least one
                // .bds file is returned; "" when none does.
                foreach (var p in DatasetUtilities.DemographyDataDirs)
                {
                    if (Directory.GetFiles(p, "*.bds").Length > 0)
                    {
                        res = p;
                        break;
                    }
                }
            }

			return res;
		}

		/// <summary>
		/// Only "true" or "false", in any case, parse; anything else, or a missing property, gives
		/// false.
		/// </summary>
		public static bool IsBA9UpdateSR()
		{
			try
			{
				IBA9PropertySet globalProps = BAPropertiesUtilities.GetBAGlobalProperties();
				bool updateSR = bool.Parse((string)globalProps.GetProperty("UpdateSpatialReference"));

				return updateSR;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Returns "" on failure and null when the property is missing or not a string.
		/// </summary>
		public static string GetDefaultBAMxdPath()
		{
			IBA9PropertySet datasetProps = DatasetUtilities.GetDatasetProperties(DatasetUtilities.CurrentDatasetID);
			string defBAMxPath = string.Empty;
			try {defBAMxPath = datasetProps.GetProperty("BusinessAnalystMxdPath") as string;} catch {}
			return defBAMxPath;
		}

		public static string GetDefaultBaseMxdPath()
		{
			IBA9PropertySet datasetProps = DatasetUtilities.GetDatasetProperties(DatasetUtilities.CurrentDatasetID);
			string defBareMxPath = string.Empty;
			try {defBareMxPath = datasetProps.GetProperty("DefaultBaseMapDocument") as string;} catch {}
			return defBareMxPath;
		}

		/// <summary>
		/// Prefers the base map document and falls back to the BA document; a reader is cached only
		/// after a successful open, so while neither file exists every call checks again.
		/// </summary>
		public static IMapReader GetDefaultMXDReader()
		{
			if (s_businessAnalystMapReader == null)
			{
				string defBareMxPath = GetDefaultBaseMxdPath();
				if (!File.Exists(defBareMxPath))
				{
					defBareMxPath = GetDefaultBAMxdPath();
				}

				if (File.Exists(defBareMxPath))
				{
					s_businessAnalystMapReader = new MapReaderClass();
					s_businessAnalystMapReader.Open(defBareMxPath);
				}
			}
			return s_businessAnalystMapReader;
		}

		/// <summary>
		/// Only the first map of the cached default document is returned; null when there is no
		/// reader or no map.
		/// </summary>
		public static IMap GetMapFromDefaultMXD()
		{
			IMap map = null;
			IMapReader reader = GetDefaultMXDReader();
			if (reader != null)
			{
				if (reader.MapCount > 0)
				{
					map = reader.get_Map(0);
				}
			}
			return map;
		}

		/// <summary>
		/// Any failure reading the global properties gives null rather than an exception.
		/// </summary>
		public static object GetGlobalProperty(string propName)
		{
			try
			{
				IBA9PropertySet globalProps = BAPropertiesUtilities.GetBAGlobalProperties();
				return globalProps.GetProperty(propName);
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Parses the UseStreetHierarchy global property; a missing or unparseable value gives
		/// false.
		/// </summary>
		public static bool UseStreetsHierarchy()
		{
			try
			{
				return bool.Parse((string)GetGlobalProperty("UseStreetHierarchy"));
			}
			catch
			{
			}

			return false;
		}

		/// <summary>
		/// Street hierarchy can be used only when a network dataset is loaded and at least one of
		/// its attributes has the hierarchy usage type.
		/// </summary>
		public static bool CanUseStreetsHierarchy()
		{
			if (!StreetMapDataIsAvailable())
				return false;

			INetworkDataset ND = NWDataset.Instance().NetworkDataset;
			bool hasHierarchyAttribute = false;
			try
			{
				int numAttribute = ND.AttributeCount;
				// Stops at the first hierarchy attribute; an exception while reading attributes
				// counts as no hierarchy.
				for (int i = 0; i < numAttribute; i++)
				{
					INetworkAttribute NA = ND.get_Attribute(i);
					if (NA.UsageType == esriNetworkAttributeUsageType.esriNAUTHierarchy)
					{
						hasHierarchyAttribute = true;
						break;
					}
				}
			}
			catch
			{
				hasHierarchyAttribute = false;
			}
			return hasHierarchyAttribute;
		}

		/// <summary>
		/// True unless the network dataset is null or reading it throws.
		/// </summary>
		public static bool StreetMapDataIsAvailable()
		{
			bool result = true;
			try
			{
				if (NWDataset.Instance().NetworkDataset == null)
				{
					result = false;
				}
			}
			catch
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Reads UseStreetHierarchy from the algorithm's simple properties; a missing or
		/// unparseable value gives false.
		/// </summary>
		public static bool GetUseStreetHierarchy(IDSComplexProperty algorithmProperty)
		{
			string useStre = algorithmProperty.SimpleProperties.GetValueByName("UseStreetHierarchy");

			bool temp;
			if (bool.TryParse(useStre, out temp))
			{
				return temp;
			}

			return false;
		}

		public static IDSTask GetBusinessesTask()
		{
			try
			{
				// Follows the current dataset, then the task ExtractCDData2, then its sub-task by
				// type; a missing link at any step throws, which the catch turns into null.
				return DatasetUtilities.CurrentDataset.Tasks.FindTaskByID("ExtractCDData2")
					.SubTasks.FindTaskByType("ExtractData.Businesses");
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// The setting has the form Letters&lt;N&gt;, and because Letters is seven characters long,
		/// Substring(7) is N: Letters5 gives 5, Letters or LettersX gives 4, and any other or
		/// missing value gives -1.
		/// </summary>
		public static int GetFilterMinLengthForKeywords()
		{
			try
			{
				string property = (string)GetGlobalProperty("SearchTagProcessingMethod");
				if (property.StartsWith("Letters"))
				{
					try
					{
						return int.Parse(property.Substring(7));
					}
					catch
					{
						return 4;
					}
				}
				else
				{
					return -1;
				}
			}
			catch
			{
				return -1;
			}
		}

        /// <summary>
        /// Converts a boxed value to double and reports success; null input and text that does not
        /// parse give false with the output set to 0.
        /// </summary>
        public static bool ObjectToDouble(object variantVal, out double retDouble)
        {
			retDouble = 0;

			if (variantVal == null)
			{
				return false;
			}
            
			Type fType = variantVal.GetType();

			// The check asks whether a boxed value of the candidate type fits the runtime type of
			// variantVal, which holds when both are the same type, so the unboxing cast that
			// follows matches it.
			if (fType.IsInstanceOfType(default(double)))
			{
				retDouble = (double)variantVal;
			}
			else if (fType.IsInstanceOfType(default(float)))
			{
				retDouble = (float)variantVal;
			}
			else if (fType.IsInstanceOfType(default(int)))
			{
				retDouble = (int)variantVal;
			}
			else if (fType.IsInstanceOfType(default(short)))
			{
				retDouble = (short)variantVal;
			}
			else
			{
				// Other boxed types, such as a string or a decimal, are parsed from their text.
				string val = variantVal.ToString();
				double value = 0;

				if ( double.TryParse(val, out value) )
				{
					retDouble = value;
				}
				else
				{
					return false;
				}
			}

			return true;
        }

		/// <summary>
		/// Starts the desktop indexing service on the BA toolbox folder so the tools show up in
		/// ArcGIS search; 64-bit processes, missing install folders or a missing service executable
		/// end the call without indexing.
		/// </summary>
		public static void RunIndexingOfBAToolboxForArcGISSearch()
		{
            // Only 32 bit builds 
            if (IntPtr.Size == 8)
                return;

			if (s_wasBAToolboxIndexedForArcGISSearch)
				return;

			string desktopInstallDir = Utilities.ArcGISDesktopInstallDir;
			if ((string.IsNullOrWhiteSpace(desktopInstallDir)) || (!Directory.Exists(desktopInstallDir)))
				return;

			// The indexing service is expected in the bin folder of the desktop install.
			FileInfo fia = new FileInfo(Path.Combine(desktopInstallDir, "bin", "DesktopIndexingService.exe"));
			if (fia.Exists)
			{
				string toolboxPath = Path.Combine(desktopInstallDir, Utilities.BA_FOLDER_NAME, "ArcToolbox", "Toolboxes");
				if (Directory.Exists(toolboxPath))
				{
					IIndexingConfiguration2 ic = new IndexingConfigurationClass() as IIndexingConfiguration2;
					// The saved indexing configuration is loaded first, so the check below sees
					// the paths already registered.
					ic.LoadConfigFile();

					// make sure the toolbox path is in there
					HashSet<string> savedPaths = new HashSet<string>(ic.Paths.AsEnumerable());
					// The toolbox path is added only when missing, so repeated runs do not
					// register it twice.
					if (!savedPaths.Contains(toolboxPath))
					{
						// add to end of config for saving purposes
						ic.Paths.Add(toolboxPath);
						// Called only after a new path was added, leaving an already complete
						// configuration untouched.
						ic.ResetConfigFile();
					}

					// this one actually does the indexing
					Process.Start(fia.FullName, "TRUE");

					// Set only after the process was started; when the toolbox folder is missing
					// the flag stays false and a later call tries again.
					s_wasBAToolboxIndexedForArcGISSearch = true;
				}
			}
		}

		/// <summary>
		/// Runs the startup sequence once per process; the registry synchronization steps come
		/// first so the settings read afterwards reflect the updated registry.
		/// </summary>
		public static void ExecuteAtBAStarting()
		{
			if (m_startUpTasksExecuted) 
				return;

			BARegistryUtilities.UpdateRegistryFromUpdates();
			BARegistryUtilities.CopyDefaultParametersIfNeeded();
			BARegistryUtilities.ChangeCurrentDatasetAtStartupIfNeeded();
			BARegistryUtilities.SynchronizeDatasets();
			BARegistryUtilities.SynchronizeHierarchySettings();
			// Moves street routing UI settings between datasets when the default dataset has
			// changed.
			CopyRSSettings();
			
			// Rebuilds the static lists after registry synchronization; they use the thread's UI
			// culture at this point, since InitUICulture runs a few steps later.
			Utilities.InitializeStaticMembers();

			// Copies predefined target groups and profiles into project folders when a
			// segmentation task exists.
			UpdatePredefinedSegmentationItems();

			// set threads culture dependent on desktop version
            dalraRa.Shared.SharedUtilities.InitUICulture();

			// Holds the two-letter language of the last indexing run; empty means indexing has not
			// run yet.
			string loadedData = GlobalProperties.BAToolboxIndexLanguage;

			// only run on first user run (IsCurrentUserFirstRun) or BAToolboxIndexLanguage does not match current settings
			if ((Utilities.IsCurrentUserFirstRun) || 
				(string.IsNullOrEmpty(loadedData)) ||
				(string.Compare(loadedData, Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName, true) != 0))
			{
				RunIndexingOfBAToolboxForArcGISSearch();

				// store info below
				GlobalProperties.BAToolboxIndexLanguage = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
			}

			// Only reached when every step above succeeded.
			m_startUpTasksExecuted = true;
		}

		/// <summary>
		/// The BA license is found when either the premium or the standard extension is checked
		/// out, or when the server license probe succeeds; any exception gives false.
		/// </summary>
		public static bool IsBAExtensionLicenseCheckedOut()
		{
			try
			{		
				if (IsExtensionCheckedOut(esriLicenseExtensionCode.esriLicenseExtensionCodeBusinessPremium))
				{
					return true;
				}
				
				if (IsExtensionCheckedOut(esriLicenseExtensionCode.esriLicenseExtensionCodeBusinessStandard))
				{
					return true;
				}

				if (CheckBAServerLicense())
					return true;

				return false;
			}
			catch { }

			return false;
		}

		/// <summary>
		/// Probes the server product's standard extension license and holds nothing afterwards: a
		/// successful checkout is checked straight back in.
		/// </summary>
		private static bool CheckBAServerLicense()
		{
            // 64 bit
            if (!System.Environment.Is64BitProcess)
                return false;

            // Works only in 64-bit processes; failure, not licensed and unavailable all mean no
            // license.
            esriLicenseStatus licStat = aoInit.IsExtensionCodeAvailable(esriLicenseProductCode.esriLicenseProductCodeArcServer, esriLicenseExtensionCode.esriLicenseExtensionCodeBusinessStandard);
            if (licStat == esriLicenseStatus.esriLicenseFailure ||
                licStat == esriLicenseStatus.esriLicenseNotLicensed ||
                licStat == esriLicenseStatus.esriLicenseUnavailable)
                return false;  // not available

            // When the checkout fails, an extension already checked out elsewhere in the process
            // still counts as licensed.
            licStat = aoInit.CheckOutExtension(esriLicenseExtensionCode.esriLicenseExtensionCodeBusinessStandard);
            if (licStat == esriLicenseStatus.esriLicenseFailure ||
                licStat == esriLicenseStatus.esriLicenseNotLicensed ||
                licStat == esriLicenseStatus.esriLicenseUnavailable)
            {
                bool temp = aoInit.IsExtensionCheckedOut(esriLicenseExtensionCode.esriLicenseExtensionCodeBusinessStandard);
                if (temp == false)
                {
                    return false;
                }
            }
            else
            {
                // Returns the license at once, so this method only tests availability.
                aoInit.CheckInExtension(esriLicenseExtensionCode.esriLicenseExtensionCodeBusinessStandard);
            }

            return true;
		}

		/// <summary>
		/// Adds a field through the Add Field geoprocessing tool: the field type is mapped to the
		/// tool's keyword, the tool's parameters are filled by name, validated and executed, and
		/// the first error message is thrown as BAUserInfoException.
		/// </summary>
		public static void AddFieldToFeatureClass(IGPValue inClass, string distanceFieldName, esriFieldType type, int precision, int scale) //inClass Is a GP Value, not a GPString
		{
			try
			{
				//create the field type string for the specified type
				string strType = "";

				// Maps the field type to the tool's type keyword; types without a mapping, such as
				// GUID or geometry, fall to DOUBLE in the default case.
				switch (type)
				{
					case esriFieldType.esriFieldTypeBlob:
						strType = "BLOB";
						break;
					case esriFieldType.esriFieldTypeDate:
						strType = "DATE";
						break;
					case esriFieldType.esriFieldTypeDouble:
						strType = "DOUBLE";
						break;
					case esriFieldType.esriFieldTypeInteger:
						strType = "LONG";
						break;
					case esriFieldType.esriFieldTypeSingle:
						strType = "FLOAT";
						break;
					case esriFieldType.esriFieldTypeString:
						strType = "TEXT";
						break;
					case esriFieldType.esriFieldTypeSmallInteger:
						strType = "SHORT";
						break;
					default:
						//it should be double
						strType = "DOUBLE";
						break;
				}
				//create a new instance of the gp add field function
				IGPFunction addFunc = new GPAddFieldClass() as IGPFunction;
				//check if that works
				if (addFunc != null)
				{
					//get the parameter info
					IArray aParamInf = addFunc.ParameterInfo;
					//fill all the parameters
					for (int i = 0; i < aParamInf.Count; i++)
					{
						// Parameters are matched by internal name; any parameter not named here
						// keeps the tool's default value.
						IGPParameter gpParam = aParamInf.get_Element(i) as IGPParameter;
						if (gpParam.Name == "in_table")   //give it the input class
						{
							((IGPParameterEdit)gpParam).Value = inClass;
						}
						if (gpParam.Name == "field_name") //give it the distance field Name
						{
							gpParam.Value.SetAsText(distanceFieldName);
						}
						if (gpParam.Name == "field_type")  //give it the correct Field Type
						{
							gpParam.Value.SetAsText(strType);
						}
						if (gpParam.Name == "field_precision")	//also specify the precision
						{
							gpParam.Value.SetAsText(precision.ToString());
						}
						if (gpParam.Name == "field_scale")	//also specify the scale
						{
							gpParam.Value.SetAsText(scale.ToString());
						}
					}

					//validate the parameters (checks datatype)
					IGPMessages gpMessages2 = addFunc.Validate(aParamInf, true, null);

					// Severities above warning are errors; the first message that reports IsError
					// becomes the exception text.
					if ((int)gpMessages2.MaxSeverity > (int)esriGPMessageSeverity.esriGPMessageSeverityWarning)
					{
						//we have errors in the validation
						for (int i = 0; i < gpMessages2.Count; i++)
						{
							IGPMessage gMsg = gpMessages2.GetMessage(i);
							if (gMsg.IsError())
							{
								//must have encountered errors
								throw new BAUserInfoException(gMsg.Description);   
							}
						}
					}

					//execute the function now, passing updated param list
					IGPMessages messages = new GPMessagesClass();
					// Runs the tool with no cancel tracker and no environment manager, using the
					// validated parameter array.
					addFunc.Execute(aParamInf, null, null, messages);

					//process the results
					if ((int)messages.MaxSeverity > (int)esriGPMessageSeverity.esriGPMessageSeverityWarning)
					{
						for (int i = 0; i < messages.Count; i++)
						{
							IGPMessage gMsg = messages.GetMessage(i);
							if (gMsg.IsError())
							{
								//must have encountered errors
								throw new BAUserInfoException(gMsg.Description);
							}
						}
					}
				}
			}
			catch(BAUserInfoException)
			{
				// Exceptions this method threw itself pass through unchanged, while any other
				// failure is logged and replaced with a localized add-field error.
				throw;
			}
			catch (Exception e)
			{
				Logger.Trace(e.ToString());
				string strErrMsg = RMW.GetStr("IDS_UNABLE_TO_ADD_FIELD", typeof(Utilities));
				throw new BAUserInfoException(strErrMsg);
			}
		}

		/// <summary>
		/// Non-throwing form: returns null when the extension cannot be found.
		/// </summary>
		public static IGeometry GetAnalysisExtentFromBAExtensiont2()
		{
			return GetAnalysisExtentFromBAExtension(false);
		}

		/// <summary>
		/// By default a missing extension raises BAException; with throwException false it gives
		/// null instead.
		/// </summary>
		public static IGeometry GetAnalysisExtentFromBAExtension(bool throwException = true)
		{
			IBAExtension baExt = GetBAExtension() as IBAExtension;
			if (baExt == null)
			{
				if (throwException)
					throw new BAException("BA Extension was not found");

				return null;
			}
			return baExt.AnalysisExtent;
		}

		/// <summary>
		/// Looks in the local environments first, when there are any, and then in the global ones;
		/// a failure in either lookup gives null.
		/// </summary>
		public static IGPEnvironment getEnvironment(IGPEnvironmentManager environmentManager, String name)
		{
			IGPUtilities3 aoUtility = new GPUtilitiesClass();
			IGPEnvironment matchingEnvironment = null;
			try
			{
				if (environmentManager.GetLocalEnvironments().Count > 0)
				{
					matchingEnvironment = aoUtility.GetEnvironment(environmentManager.GetLocalEnvironments(), name);
				}

				// If not, try global environments in a Tool Dialog
				if (matchingEnvironment == null)
				{
					matchingEnvironment = aoUtility.GetEnvironment(environmentManager.GetEnvironments(), name);
				}
			}
			catch (Exception)
			{
			}

			return matchingEnvironment;
		}

		/// <summary>
		/// Resolves the analysis extent as a polygon from the geoprocessing environments, in a
		/// fixed order of sources, and falls back to the extension's extent when the document has
		/// suitable layers.
		/// </summary>
		public static IGeometry GetAnalysisExtent(IGPEnvironmentManager envMng)
		{
			IGeometry outPolygon = null;
			if (envMng != null)
			{
				// UseAnalysisExtent defaults to true, so a missing or unreadable environment still
				// lets the extent sources below be tried.
				bool bl = true;
				try
				{
					IGPEnvironment useAnExtEnv = envMng.FindEnvironment("UseAnalysisExtent");
					IGPBoolean useAnExtBool = useAnExtEnv.Value as IGPBoolean;
					bl = useAnExtBool.Value;
				}
				catch
				{
				}

				// An explicit false returns null right away, skipping every other source including
				// the document fallback.
				if (bl == false) return null;

				try
				{
					// First source: the BAAnalysisExtent envelope, turned into a polygon.
					IGPEnvironment anExtEnv = envMng.FindEnvironment("BAAnalysisExtent");
					IGPEnvelope anExtEnvelope = anExtEnv.Value as IGPEnvelope;

					IPolygon envPolygon = GeomUtilities.BuildPolygon(anExtEnvelope.Extent);
					outPolygon = envPolygon;
				}
				catch (Exception e)
				{
					Logger.Trace(e.ToString());
				}

				// Second source, tried only when the first gave nothing: the named study area of
				// the active project, whose main layer file is opened and whose first feature's
				// shape is copied.
				if (outPolygon == null)
				{
					try
					{
						IGPEnvironment aoiEnv = envMng.FindEnvironment("BAStudyAreaName");
						string aoiName = aoiEnv.Value.GetAsText();
						IBAProject baProj = Utilities.GetActiveProject();
						IBAStudyAreaItem saItem = baProj.StudyAreasFolder.GetItem(aoiName, "") as IBAStudyAreaItem;
						IFeatureLayer aoiLayer = DBUtilities.OpenLayerFile(((IBAMultiLayerItem)saItem).MainLayerPath, true) as IFeatureLayer;
						IFeatureCursor FC = aoiLayer.FeatureClass.Search(new QueryFilterClass(), true);
						outPolygon = FC.NextFeature().ShapeCopy;
					}
					catch (Exception e)
					{
						Logger.Trace(e.ToString());
					}
				}

				// The root environment manager's BAAnalysisExtentPolygon is read last and, when it
				// succeeds, replaces whatever the two earlier sources produced.
				try
				{
					// Walks the Parent chain to the topmost manager, because this environment is
					// read from there and not from the tool's own manager.
					IGPEnvironmentManager childEnvMng = envMng;
					while (childEnvMng.Parent != null)
						childEnvMng = childEnvMng.Parent;

					IGPEnvironment childAnExtEnv = childEnvMng.FindEnvironment("BAAnalysisExtentPolygon");
					IGPPolygon anExtPolygon = childAnExtEnv.Value as IGPPolygon;

					IPolygon envPolygon = GeomUtilities.BuildPolygon(anExtPolygon);
					outPolygon = envPolygon;
				}
				catch (Exception e)
				{
					Logger.Trace(e.ToString());
				}

				// Last environment source: the standard extent setting, used only when nothing
				// above produced a polygon.
				if (outPolygon == null)
				{
					IGPEnvironment extent = getEnvironment(envMng, "extent");
					IGPExtent ext = null;

					if (extent != null)
						ext = extent.Value as IGPExtent;

					esriGPExtentEnum extEn;
					IEnvelope inputEnvelope = ext.GetExtent(out extEn);

					if (inputEnvelope != null)
					{
						// An envelope without a spatial reference gets the default one before it
						// is turned into a polygon.
						if (inputEnvelope.SpatialReference == null)
						{
							inputEnvelope.SpatialReference = SRUtilities.CreateDefaultSR();
						}
						IPolygon envPolygon = GeomUtilities.BuildPolygon(inputEnvelope);
						outPolygon = envPolygon;
					}
				}
			}

			// Reached with no environment manager or when every environment source failed; the
			// extent then comes from the document's focus map.
			if (outPolygon == null)
			{
				//Get extent from map document
				IMap pMap = GetDocumentFocusMap();
				if (pMap != null)
				{
					IEnumLayer BALayers = null;
                    UID uid;
                    try
					{
                        uid = new UIDClass();
						uid.Value = "{E156D7E5-22AF-11D3-9F99-00C04F6BC78E}";
						BALayers = pMap.get_Layers(uid, true);
						BALayers.Reset();
					}
					catch
					{
					}

					// A map without any layer matching the UID filter has nothing to analyse, so
					// the result is null.
					if ((BALayers == null) || (BALayers.Next() == null))
					{
						//No feature layers so nothing to do
						return null;
					}

					// With matching layers present, a missing extension is treated as an error
					// rather than as no extent.
					IBAExtension baExt = GetBAExtension() as IBAExtension;
					if (baExt == null)
					{
						throw new BAException("Can't find BA9 extension!");
					}

					outPolygon = GetAnalysisExtentFromBAExtension(true);
				}
			}

			return outPolygon;
		}

		/// <summary>
		/// Passes null, so the extension is looked up through the cached application object.
		/// </summary>
		public static IBAProject GetActiveProject()
		{
			return GetActiveProject(null);
		}

		/// <summary>
		/// The extension's active project is preferred; without an extension the project is looked
		/// up by name in the repository, and null is returned when there is no repository.
		/// </summary>
		public static IBAProject GetActiveProject(object application)
		{
			IBAExtension baExt = GetBAExtension(application) as IBAExtension;
			if (baExt == null)
			{
				IBARepository repository = GetRepository();
				if (repository == null)
					return null;

				// The project name comes from GetActiveProject(out, out), which reads the settings
				// through the class-level application field.
				return repository.GetProject(GetProjectProperty(null));
			}
			return baExt.ActiveProject;
		}

		/// <summary>
		/// Returns the active project name from the same settings GetActiveProject(out, out) reads.
		/// </summary>
		public static string GetProjectProperty()
		{
			object application = GetApplicationObject();
			return GetProjectProperty(application);
		}

		/// <summary>
		/// Picks the workspace and project names from one of two stores, chosen by
		/// UseMXDProjectSetting: persistent extension properties or global properties, each with a
		/// default name when empty.
		/// </summary>
		public static void GetActiveProject(out string workspace, out string project)
		{
            project = "";
            workspace = "";

            try
            {
                // In this mode GetPersistProperty writes the defaults into the persistent
                // properties when they are missing, so the first read also stores them.
                if (GlobalProperties.UseMXDProjectSetting)
                {
                    workspace = (string)GetPersistProperty(application, "Repository_ActiveWorkspace", "Default Workspace");
                    project = (string)GetPersistProperty(application, "Repository_ActiveProject", Repository2.DefaultProjectName);
                }
                else
                {
                    workspace = string.IsNullOrEmpty(GlobalProperties.ActiveWorkspace) ? "Default Workspace" : GlobalProperties.ActiveWorkspace;
                    project = string.IsNullOrEmpty(GlobalProperties.ActiveProject) ? Repository2.DefaultProjectName : GlobalProperties.ActiveProject;
                }
            }
            catch
            {
                // On any failure both names fall back to their defaults and the default project is
                // stored as active.
                workspace = "Default Workspace";
                project = Repository2.DefaultProjectName;
				SetProjectProperty(application, project);
			}
		}

		public static string GetProjectProperty(object application)
		{
			string workspace;
			string project;
			GetActiveProject(out workspace, out project);
			return project;
		}

		/// <summary>
		/// Stores the active project and then refreshes the group layer name, the project explorer
		/// and the server repository; an exception at any step skips the steps after it.
		/// </summary>
		public static void SetProjectProperty(object application, string prjName)
		{
			try
			{
                // Document mode stores only the persistent property; global mode also updates the
                // recent projects list.
                if(GlobalProperties.UseMXDProjectSetting)
                {
                    SetPersistProperty(application, "Repository_ActiveProject", prjName); // to be compatible
                }
                else
                {
                    GlobalProperties.ActiveProject = prjName;

                    //add the project to the list of recent projects

                    var recentProjects = new List<string>(GetRecentProjects());

                    // Remove drops the first existing entry and Insert puts the name at the front,
                    // so [A, B, C] with B chosen becomes [B, A, C]; the list is fully read before
                    // SetRecentProjects writes the registry.
                    recentProjects.Remove(prjName);
                    recentProjects.Insert(0, prjName);

                    SetRecentProjects(recentProjects);
                }

                //Update group layer if needed
				variantGL variant = (variantGL)GetPersistProperty(application, "GroupLayerVariant", 3);
				if (variant == variantGL.UPDATE_GLNAME_ACTPROJECT_CHANGED)
				{
					RenameProjectGroupLayer(application, prjName);
				}

                //Update project explorer for new project
				IProjectExplorer projectExplorer = GetProjectExplorer();
				if (projectExplorer != null)
				{
					projectExplorer.SwitchToActiveProject();
				}

            	// The server repository is notified only when it is enabled.
            	if (GlobalProperties.ServerRepository)
            		Repository2.OnActiveProjectChanged();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Lazy iterator: the registry key is opened when enumeration starts and closed when it
		/// finishes, and nothing is read until the caller enumerates.
		/// </summary>
		public static IEnumerable<string> GetRecentProjects()
		{
            var baseKeyPath = BARegistryUtilities.BA_KEY_PATH + @"\Projects\RecentProjects";

			using (RegistryKey regProjectsKey = Registry.CurrentUser.OpenSubKey(baseKeyPath))
			{
				if (regProjectsKey != null)
				{
					// Value names are visited in sorted order, so Project1 to Project5 come back
					// in rank order.
					foreach (var subKeyName in regProjectsKey.GetValueNames().OrderBy(n => n))
					{
						// Only names starting with PROJECT in any case and ending in an integer up
						// to 5 count; empty values are skipped.
						if (subKeyName.Substring(0, 7).ToUpper() == "PROJECT")
						{
							string index = subKeyName.Substring(7);
							int i;

                            if (int.TryParse(index, out i))
                            {
                                if (i <= 5)
                                {
                                    var proValue = regProjectsKey.GetValue(subKeyName);
                                    if (!string.IsNullOrEmpty(proValue.ToString()))
                                    {
                                        yield return proValue.ToString();
                                    }
                                }
                            }
						}
					}
                }
			}
		}

        /// <summary>
        /// Writes up to five names as Project1 to Project5 in the given order and deletes the
        /// remaining slots, so stale entries from a longer earlier list disappear.
        /// </summary>
        public static void SetRecentProjects(IEnumerable<string> projects)
        {
            string regPath = BARegistryUtilities.BA_KEY_PATH + @"\Projects\RecentProjects";

            using (var regKey = Registry.CurrentUser.CreateSubKey(regPath))
            {
                int i = 0;
                foreach (var s in projects)
                {
                    // Values are written as Project1..Project5 with a one-based counter;
                    // GetRecentProjects reads the same names back in name order.
                    regKey.SetValue("Project" + (++i), s);
                    if (i == 5)
                        break;
                }
                // With three projects, Project4 and Project5 are deleted; DeleteValue with false
                // ignores slots that are already missing.
                while (i < 5)
                    regKey.DeleteValue("Project" + (++i), false);
            }
        }

		/// <summary>
		/// Renames the project group layer only when adding to a group layer is enabled and the
		/// variant follows project changes; the new name is then stored as the group layer name.
		/// </summary>
		public static void RenameProjectGroupLayer(object application, string newName)
		{
			try
			{
				string addToGroupLayer = GetPersistProperty(application, "AddToGroupLayer", "true") as string;
				if (addToGroupLayer == "true")
				{
					variantGL variant = (variantGL)GetPersistProperty(application, "GroupLayerVariant", 3);
					if (variant == variantGL.UPDATE_GLNAME_ACTPROJECT_CHANGED)
					{
						// The old name is the stored group layer name, which defaults to the
						// current project name when nothing was stored.
						string oldName = GetPersistProperty(application, "GroupLayerName", 
							GetProjectProperty(application)) as string;
						RenameGroupLayer(application, oldName, newName);
						SetPersistProperty(application, "GroupLayerName", newName);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Finds the first layer of the given UID type named oldName in the focus map and renames
		/// it, then refreshes the document contents through late binding.
		/// </summary>
		public static void RenameGroupLayer(object application, string oldName, string newName)
		{
			try
			{
				UID uid = new UIDClass();
				uid.Value = "{EDAD6644-1810-11D1-86AE-0000F8751720}";

				ILayer layer = null;
				IEnumLayer layers = null;
				object applicationActive = GetMxDocumentObject(application);
				IMap pMap = GetDocumentFocusMap(applicationActive);
				try
				{
					layers = pMap.get_Layers(uid, true);
					layers.Reset();

					layer = layers.Next();
				}
				catch
				{
					// When enumerating the layers fails and group layers are enabled, a new layer
					// with the new name is added and the search continues on the fetched list.
					if (GetPersistProperty(application, "AddToGroupLayer", "true") as string == "true")
					{
						layer = new GroupLayerClass();
						layer.Name = newName;
						pMap.AddLayer(layer);
						layers = pMap.get_Layers(uid, true);
					}
				}

				//look for the group layer with the old name
				while (layer != null)
				{
					// Stops at the first layer with the old name; when none matches, layer ends as
					// null and nothing is renamed.
					if (layer.Name == oldName)
					{
						break;
					}
					else
					{
						layer = layers.Next();
					}
				}

				// Skips the rename and the contents refresh when the layer already has the new
				// name.
				if (layer != null && layer.Name != newName)
				{
					layer.Name = newName;
					Type typeDocument = Type.GetTypeFromCLSID(new Guid("{0522A5F1-487C-11D0-98BD-00805F7CED21}"));
					typeDocument.InvokeMember("UpdateContents",
						 BindingFlags.InvokeMethod,
						 null,
						 applicationActive,
						 new string[] { });
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Returns the project explorer of the dockable BA window; any failure, including a missing
		/// desktop utilities object, gives null.
		/// </summary>
		public static IProjectExplorer GetProjectExplorer()
		{
			try
			{
				if (DesktopUtilities.DockableBAWindowObject != null && DesktopUtilities != null)
				{
					IBAWindow2 baWindow = DesktopUtilities.GetDockableWindowUserData(DesktopUtilities.DockableBAWindowObject) as IBAWindow2;
					return baWindow.ProjectExplorer as IProjectExplorer;
				}
				return null;
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// Turns web errors, remote service responses and missing credentials into a
		/// BAOnlineException with a localized message and a matching code, after logging the
		/// endpoint and the data sent.
		/// </summary>
		internal static void HandleOnlineException(Exception e, string endPoint, string postData)
		{
			string message;
			int errorCode;
			string response = null;

			if (e is System.Net.WebException)
			{
				message = RMW.GetStr("IDS_BAO_CONNECTION_ERROR", typeof(Utilities));
				errorCode = webExceptionCode;
			}
			else if (e is BaoResponseException)
			{
				message = e.Message;
				errorCode = baoResponseExceptionCode;
				response = ((BaoResponseException)e).ResponseString;
			}
			else if (e is MissingBaoCredentialsException)
			{
				// Users signed in without an organizational account get the non-organizational
				// credentials message; both conditions are evaluated because the & operator does
				// not short-circuit.
				if (AGOUtilities.SignedIn & !AGOUtilities.SignedInWithOrganizationalLevel2Account)
					message = RMW.GetStr("IDS_MISSING_BAO_CREDENTIALS_NON_ORG", typeof(Utilities));
				else
					message = RMW.GetStr("IDS_MISSING_BAO_CREDENTIALS", typeof(Utilities));
				errorCode = missingBaoCredentialsExceptionCode;
			}
			else
			{
				// Other exception types return without throwing, leaving the caller to handle
				// them.
				return;
			}

			// The response text is logged only for service responses and is null otherwise.
			Logger.Trace("BAOnline Exception: " + e.ToString() + "\n\tEndpoint: " + endPoint + "\n\tPostData: " + postData + "\n\tResponce: " + response,
				"BAOClient", TraceLevel.Verbose);
			throw new BAOnlineException(message, e, errorCode);
		}

		/// <summary>
		/// Maps a COMException's error code to a user message and throws BAUserInfoException; codes
		/// without a message return without throwing.
		/// </summary>
		public static void HandleOnlineExceptionFromCom(COMException e)
		{
			string message = null;
			switch (e.ErrorCode)
			{
				case missingBaoCredentialsExceptionCode:
					message = RMW.GetStrAsIs("IDS_MISSING_BAO_CREDENTIALS", typeof(Utilities));
					break;
				case baoResponseExceptionCode:
					{
						// The details start at the last newline, which is kept: "Request
						// failed\nQuota exceeded" yields "\nQuota exceeded" inside the localized
						// format.
						int lastLineIdx = e.Message.LastIndexOf('\n');
						if (lastLineIdx < 0)
						{
							message = null;
						}
						else
						{
							string format = res.localization.IDS_REMOTE_SERVICE_ERROR;
							string details = e.Message.Substring(lastLineIdx);
							message = string.Format(format, details);
						}
					}
					break;
				case webExceptionCode:
					message = RMW.GetStr("IDS_BAO_CONNECTION_ERROR", typeof(Utilities));
					break;
			}

			// A service response without any newline sets no message and therefore does not throw.
			if (message != null)
				throw new BAUserInfoException(message, e);
		}

		public static IBADesktopUtilities DesktopUtilities
		{
			get
			{
				return s_desktopUtilities;
			}
		}

        /// <summary>
        /// Cached host application object shared by GetApplicationObject, GetActiveProject(out,
        /// out) and SetProjectProperty calls made from there.
        /// </summary>
        private static object application = null;
		
		/// <summary>
		/// Reads a persistent extension property, storing and returning the default when it is
		/// missing or null; with no extension the default is returned without being stored.
		/// </summary>
		public static object GetPersistProperty(object application, string propName, object defaultValue)
		{
			object mProp = null;
			try
			{
				IBA9Properties baExtProperties;
				if (application != null)
					baExtProperties = GetBAExtension(application) as IBA9Properties;
				else
					baExtProperties = GetBAExtension() as IBA9Properties;
				
				IBA9PropertySet persistProps;
				if (baExtProperties != null)
					persistProps = baExtProperties.PersistentProperties;
				else
					return defaultValue;

				// A lookup that throws is treated as missing: the default is written and returned.
				try
				{
					mProp = persistProps.GetProperty(propName);
				}
				catch
				{
					persistProps.SetProperty(propName, defaultValue);
					mProp = defaultValue;
				}
				// A stored null is also replaced with the default, so "GroupLayerVariant" missing
				// or null becomes 3 in the store.
				if (mProp == null)
				{
					persistProps.SetProperty(propName, defaultValue);
					mProp = defaultValue;
				}
			}
			catch
			{
			}
			return mProp;
		}

		/// <summary>
		/// Finds the extension through the given or cached application object and writes the
		/// property into its persistent set.
		/// </summary>
		public static void SetPersistProperty(object application, string propName, object propValue)
		{
			try
			{
				IBA9Properties baExtProperties;
				if (application != null)
					baExtProperties = GetBAExtension(application) as IBA9Properties;
				else
					baExtProperties = GetBAExtension() as IBA9Properties;

				// When no extension is found, baExtProperties is null and the call throws; the catch
				// below ignores it, so the value is not saved.
				IBA9PropertySet persistProps = baExtProperties.PersistentProperties;
				persistProps.SetProperty(propName, propValue);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reads the DefaultOnlineDatasetID global property, returning "" when it is missing, not a
		/// string, or unreadable.
		/// </summary>
		public static string DefaultOnlineDatasetID
		{
			get
			{
				string defaultOnlineDatasetID = "";
				try
				{
					IBA9PropertySet globalProps = BAPropertiesUtilities.GetBAGlobalProperties();
					defaultOnlineDatasetID = (string)globalProps.GetProperty("DefaultOnlineDatasetID");
				}
				catch
				{
					defaultOnlineDatasetID = "";
				}

				return defaultOnlineDatasetID;
			}

			// The setter does not catch, so a failure to reach the global properties reaches the
			// caller.
			set
			{
				IBA9PropertySet globalProps = BAPropertiesUtilities.GetBAGlobalProperties();
				globalProps.SetProperty("DefaultOnlineDatasetID", value);
			}
		}

        /// <summary>
        /// Chosen on first read and cached; a later change to UseLocalizedToolboxName or the UI
        /// culture does not affect the cached name.
        /// </summary>
        public static string BAToolboxName
		{
			get
			{
				// An empty cached value counts as unset, so an empty localized string is looked up
				// again on each read.
				if (string.IsNullOrEmpty(s_baToolboxName))
				{
					if (GlobalProperties.UseLocalizedToolboxName)
					{
						s_baToolboxName = res.localization.IDS_BA_TOOLS;
					}
					else
					{
						s_baToolboxName = "Business Analyst Tools";
					}
				}
				return s_baToolboxName;
			}
		}

        /// <summary>
        /// The supporting toolbox file sits in the same folder as the main toolbox, named from
        /// BASupportingToolboxName plus .tbx.
        /// </summary>
        public static string BASupportingToolboxPath
        {
            get
            {
                return Path.Combine(Utilities.BAToolboxFolderPath, BASupportingToolboxName + ".tbx");
            }
        }

        public static string BASupportingToolboxName
        {
            get
            {
                return "Business Analyst Python Tools";
            }
        }

		public static string BAToolboxPath
		{
			get
			{
				string toolboxName = BAToolboxName + ".tbx";
				return Path.Combine(Utilities.BAToolboxFolderPath, toolboxName);
			}
		}

		/// <summary>
		/// The toolbox folder under the install directory, swapped for a localized subfolder when
		/// one exists for the UI culture.
		/// </summary>
		public static string BAToolboxFolderPath
		{
			get
			{
				return dalraRa.Shared.SharedUtilities.GetLocalizedDirectory(
					Path.Combine(GlobalProperties.InstallDir, string.Format("{0}\\ArcToolbox\\Toolboxes", BA_FOLDER_NAME)));
			}
		}

		/// <summary>
		/// True when every requested summarization exists in the BDS; the name REGION_ID is
		/// skipped, an empty list gives true, and a non-BDS class gives false.
		/// </summary>
		public static bool BDSContainsAllSummarizationFields(IFeatureClass bdsFC, IEnumerable summNames)
		{
			IBDSReader bdsReader = GetBDSReader(bdsFC);
			if (bdsReader == null)
				return false;

			IBDSSummarizations summarizations = (IBDSSummarizations)bdsReader.Summarizations;
			foreach (string summName in summNames)
			{
				// Skipped because this name is not looked up as a BDS summarization here.
				if (summName == "REGION_ID") // special BA summarization name
					continue;

				int summIdx = summarizations.FindSummarization(summName);
				if (summIdx < 0)
					return false;

				IBDSSummarization summ = summarizations.GetSum(summIdx);
				// An INDEX summarization is valid only when the summarization named in its
				// FieldName also exists and passes this same check; POP_IDX with FieldName POP
				// therefore requires POP.
				if (summ.SummaryType == "INDEX")
				{
					string indexName = summ.FieldName;
					if (summarizations.FindSummarization(indexName) >= 0)
					{
						if (BDSContainsAllSummarizationFields(bdsFC, new string[] { indexName }))
							continue;
					}

					return false;
				}
			}

			return true;
		}
		
		/// <summary>
		/// Returns the requested layer's feature class when it has all the summarizations;
		/// otherwise the first compatible layer listed for it that does, or null.
		/// </summary>
		public static IFeatureClass GetStandardBdsOrCompatible(IDataQuery dataQuery, string layerID, string datasetID, IEnumerable summNames)
		{
			IFeatureClass bdsFC = dataQuery.get_FeatureClass(layerID, datasetID);
			if (BDSContainsAllSummarizationFields(bdsFC, summNames))
				return bdsFC;

			try
			{
				IDSTask dsTask = DatasetUtilities.GetStandardGeographyTask();
				// Compatible layers come from the standard geography task's CompatibleDataLayers
				// array, whose entries are keyed by LayerID.
				IDSArrayProperty compLayersArrProp = dsTask.ArrayProperties.GetPropertyByName("CompatibleDataLayers");
				if (compLayersArrProp != null)
				{
					IDSArrayProperty compLayersByIDArr = null;
					for (int i = 0; i < compLayersArrProp.Count; i++)
					{
						IDSComplexProperty compLayersByIDComp = compLayersArrProp.GetProperty(i);
						// Layer IDs are compared ignoring case, and only the first matching entry
						// is used.
						if (string.Equals(compLayersByIDComp.SimpleProperties.GetValueByName("LayerID"), layerID, StringComparison.InvariantCultureIgnoreCase))
						{
							compLayersByIDArr = compLayersByIDComp.ArrayProperties.GetPropertyByName("CompatibleLayers");
							break;
						}
					}

					if (compLayersByIDArr != null)
					{
						// Candidates are tried in the order listed, and the first one that has
						// every summarization wins.
						for (int i = 0; i < compLayersByIDArr.Count; i++)
						{
							string layerWithCompID = compLayersByIDArr.GetProperty(i).Name;
							IFeatureClass compFC = dataQuery.get_FeatureClass(layerWithCompID, datasetID);
							if (BDSContainsAllSummarizationFields(compFC, summNames))
								return compFC;
						}
					}
				}
			}
			catch
			{
				Logger.Trace(string.Format("Cannot find compatible layer for layer {0}, dataset {1}", layerID, datasetID));
			}

			return null;
		}

        /// <summary>
        /// Read from the global properties once and cached for the process.
        /// </summary>
        public static bool DontShowNaInReports
        {
            get
            {
                if (!s_DontShowNaInReports.HasValue)
                {
                    string val = "";
                    try
                    {
                        IBA9PropertySet globalProps = BAPropertiesUtilities.GetBAGlobalProperties();
                        val = (string)globalProps.GetProperty("DontShowNaInReports");
                    }
                    catch
                    {
                        val = "";
                    }
                    // Only "true", in any case, enables the setting; a missing value gives false.
                    s_DontShowNaInReports = string.Compare(val, "true", true) == 0;
                }
                return s_DontShowNaInReports.Value;
            }
        }

		/// <summary>
		/// Determines the ArcGIS product once and caches it: the active runtime when available,
		/// otherwise a guess from the current process's executable name.
		/// </summary>
		internal static ESRI.ArcGIS.ProductCode EsriProductInstalled
		{
			get
			{
				if (_esriProductInstalled.HasValue)
					return _esriProductInstalled.Value;

				try
				{
					// When the runtime manager has no active runtime or throws, the cache stays
					// empty and the process name is used instead.
					_esriProductInstalled = ESRI.ArcGIS.RuntimeManager.ActiveRuntime.Product;
				}
				catch
				{
				}

				if (_esriProductInstalled.HasValue)
					return _esriProductInstalled.Value;

				// If the executable name cannot be read, the arcmap default makes the guess
				// Desktop.
				string processName = "arcmap";
				try
				{
					string fileName = Process.GetCurrentProcess().MainModule.FileName;
					processName = Path.GetFileNameWithoutExtension(fileName).ToLower();
				}
				catch
				{
				}

				// The lowercase name without extension picks the product: ArcSOC.exe gives arcsoc,
				// which maps to Server.
				switch (processName)
				{
					case "arcmap":
					case "arccatalog":
					case "runtimelocalserver":
					case "geoetlmodule":
					case "databuilder":
						_esriProductInstalled = ESRI.ArcGIS.ProductCode.Desktop;
						break;
					case "java":
					case "arcgis":
					case "arcsoc":
						_esriProductInstalled = ESRI.ArcGIS.ProductCode.Server;
						break;
					// A 32-bit Python process maps to Desktop; a 64-bit one maps to Server only
					// when the server install folder from the registry exists, otherwise to
					// Desktop.
					case "python":
						if (IntPtr.Size == 4)
						{
							_esriProductInstalled = ESRI.ArcGIS.ProductCode.Desktop;
							break;
						}
						string serverInstallDir = BARegistryUtilities.GetValue(RegistryRoots.LOCAL_MACHINE_x64, "Software\\ESRI\\ArcGIS_SXS_Server", "InstallDir") as string;
						if (Directory.Exists(serverInstallDir))
						{
							_esriProductInstalled = ESRI.ArcGIS.ProductCode.Server;
							break;
						}
						_esriProductInstalled = ESRI.ArcGIS.ProductCode.Desktop;
						break;
					// Any other process name maps to Engine.
					default:
						_esriProductInstalled = ESRI.ArcGIS.ProductCode.Engine;
						break;
				}

				return _esriProductInstalled.Value;
			}
		}

		/// <summary>
		/// Product prefix plus short version, cached after the first call: version 10.8.1 on
		/// Desktop gives Desktop10.8.
		/// </summary>
		public static string GetArcGISProduct()
		{
			if (!string.IsNullOrEmpty(_arcgisProduct))
				return _arcgisProduct;

			switch (EsriProductInstalled)
			{
				case ESRI.ArcGIS.ProductCode.Desktop:
					_arcgisProduct = "Desktop" + ArcGISVersion_Short;
					break;
				case ESRI.ArcGIS.ProductCode.Server:
					_arcgisProduct = "Server" + ArcGISVersion_Short;
					break;
				default:
					_arcgisProduct = "Engine" + ArcGISVersion_Short;
					break;
			}

			return _arcgisProduct;
		}

		/// <summary>
		/// Serializes the value with XmlSerializer into memory and returns the text.
		/// </summary>
		public static string SerializeToXml<T>(T o)
		{
			// XmlSerializer needs a public type with a parameterless constructor, so T must meet
			// those rules.
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			MemoryStream stream = new MemoryStream();
			serializer.Serialize(stream, o);
			// The serializer writes UTF-8, so the text is read back as UTF-8.
			string xml = Encoding.UTF8.GetString(stream.ToArray());
			return xml;
		}

		/// <summary>
		/// Null or empty text gives default(T) rather than an exception.
		/// </summary>
		public static T DeserializeFromXml<T>(string xml)
		{
			T result = default(T);
			if (!string.IsNullOrEmpty(xml))
			{
				MemoryStream stream = new MemoryStream();
				// Deserialization uses the same UTF-8 encoding as SerializeToXml so the two stay
				// symmetric.
				stream.Write(Encoding.UTF8.GetBytes(xml), 0, Encoding.UTF8.GetByteCount(xml));
				stream.Position = 0;
				XmlSerializer serializer = new XmlSerializer(typeof(T));
				result = (T)serializer.Deserialize(stream);
			}
			return result;
		}

		#endregion Miscellaneous Utilities

		#region Layer Utilities

		/// <summary>
		/// Removes every copy of the layer, as judged by DBUtilities.IsSameLayer, from the group
		/// layer and its nested groups; for a group layer, each of its children is removed first.
		/// </summary>
		public static void RemoveLayerFromGroupLayer(ILayer layer, IGroupLayer groupLayer)
		{
			if (layer == null || groupLayer == null)
				return;

			if (layer is GroupLayer)
			{
				ICompositeLayer comp = layer as ICompositeLayer;
				for (int i = 0; i < comp.Count; i++)
				{
					RemoveLayerFromGroupLayer(comp.get_Layer(i), groupLayer);
				}
			}

			ICompositeLayer comp2 = groupLayer as ICompositeLayer;
			// Scans the direct children, recursing into each nested group before comparing the
			// child itself.
			for (int i = 0; i < comp2.Count; i++)
			{
				ILayer currentLayer = comp2.get_Layer(i);
				if (currentLayer is GroupLayer)
				{
					RemoveLayerFromGroupLayer(layer, currentLayer as IGroupLayer);
				}
				if (DBUtilities.IsSameLayer(layer, currentLayer))
				{
					groupLayer.Delete(currentLayer);
				}
			}
		}

		public static void AddLayerToDocument(ILayer layer, bool zoomToLayer)
		{
			AddLayerToDocument(layer, GetMxDocumentObject(), zoomToLayer);
		}

		public static void AddLayerToDocument(string layerFile, object document, bool zoomToLayer)
		{
			ILayer layer = DBUtilities.OpenLayerFile(layerFile, true);
			AddLayerToDocument(layer, document, zoomToLayer);
		}

		/// <summary>
		/// Delegates to the desktop utilities object and does nothing when that object was not
		/// created.
		/// </summary>
		public static void AddLayerToDocument(ILayer layer, object document, bool zoomToLayer)
        {
            if (DesktopUtilities != null)
                DesktopUtilities.AddLayerToDocument(layer, document, zoomToLayer);
        }

        /// <summary>
        /// Builds a marker symbol colored with the first color of the stores ramp, or of a random
        /// ramp when none is defined; any failure gives null.
        /// </summary>
        public static IMarkerSymbol CreateStoreSymbol()
		{
			try
			{
				IColorRamp cr = RendererUtilities.GetBAColorRamp("StoresRamp");

				if (cr == null)
				{
					// The fallback ramp covers every hue with saturation and value between 20 and
					// 100.
					IRandomColorRamp random = new RandomColorRampClass();
					random.MinSaturation = 20;
					random.MaxSaturation = 100;
					random.MinValue = 20;
					random.MaxValue = 100;
					random.StartHue = 0;
					random.EndHue = 360;
					cr = random;
				}

				// A ramp size of 1 makes CreateRamp produce exactly the one color read at index 0.
				cr.Size = 1;

				bool inited;
				cr.CreateRamp(out inited);
				IColor c = cr.get_Color(0);
				IMarkerSymbol marker = RendererUtilities.GetBASymbol("StoreSymbol", "Marker Symbols") as IMarkerSymbol;

                // Without a style symbol, a two-layer character marker is built; only the first
                // layer gets the ramp color and the second keeps its default.
                if (marker == null)
				{
					// make a default
                    IMultiLayerMarkerSymbol ms = new MultiLayerMarkerSymbolClass();

					ICharacterMarkerSymbol cms = new CharacterMarkerSymbolClass();
					cms.CharacterIndex = 35;
					cms.Size = 18;
                    cms.Color = c;
					ms.AddLayer(cms);

					cms = new CharacterMarkerSymbolClass();
					cms.CharacterIndex = 42;
					cms.Size = 18;
					ms.AddLayer(cms);

					marker = ms;
				}
				else if (marker is IMultiLayerMarkerSymbol)
                {
                    // For a multilayer style symbol only the first layer is recolored, leaving the
                    // others as the style defines them.
                    IMultiLayerMarkerSymbol ms = marker as IMultiLayerMarkerSymbol;

					IMarkerSymbol ms2 = ms .get_Layer(0);

					ms2.Color = c;
				}
				else if (marker is ISimpleMarkerSymbol)
				{
					( marker as ISimpleMarkerSymbol ).Color = c;
				}

				return marker;
			}
			catch
			{
			}

			return null;
		}

		/// <summary>
		/// Same two-layer layout, with a caller-chosen character for the first layer, which is
		/// always red.
		/// </summary>
		public static IMarkerSymbol CreateStoreSymbol(int charIndex)
		{
			try
			{
				IMultiLayerMarkerSymbol ms = new MultiLayerMarkerSymbolClass();

				ICharacterMarkerSymbol cms = new CharacterMarkerSymbolClass();
				cms.CharacterIndex = charIndex;
				cms.Size = 18;
				cms.Color = (IColor)RendererUtilities.GetRGBColor(255, 0, 0);
				ms.AddLayer(cms);

				cms = new CharacterMarkerSymbolClass();
				cms.CharacterIndex = 42;
				cms.Size = 18;
				ms.AddLayer(cms);

				return ms;
			}
			catch
			{
			}

			return null;
		}
		#endregion Layer Utilities

		#region BDS utilities

		/// <summary>
		/// Finds the hierarchy level that the demographic calculation settings use and opens its
		/// feature class from the BDS workspace; null when any step is missing.
		/// </summary>
		public static IFeatureClass GetFirstLayerInHierarchy(IFeatureClass bdsFC)
		{
			if (bdsFC == null)
				return null;

			if (!IsFeatureClassBDS(bdsFC))
				return null;
			
			IBDSReader2 bdsReader = GetBDSReader(bdsFC) as IBDSReader2;
			IBDSHierarchy hierarchy = bdsReader.Hierarchy;
			
			if (hierarchy == null)
				return null;
			
			DemoCalcSettings settings = new DemoCalcSettings();
			IPropertySet settingsProperties = settings.GetPropertySet(hierarchy);

			if (settingsProperties == null)
				return null;

			IPropertySet subSettingsProperties = null;
			// Get Hierarchy level settings
			string tolLayer = "";
			try
			{
				subSettingsProperties = settingsProperties.GetProperty("CascadingTolerance") as IPropertySet;
				if (subSettingsProperties == null)
					return null;
				
				// The selection mode decides which demographic data layer setting names the level.
				string methodSelectionMode = settingsProperties.GetProperty("MethodSelectionMode").ToString();
				if (methodSelectionMode.Equals(string.Empty) || methodSelectionMode.Equals(null))
					return null;

				string calcMethod = string.Empty;
				// Only the two Always modes map to a calculation method; any other mode uses
				// DemoDataLayer0.
				switch (methodSelectionMode)
				{
					case "BlockApportionAlways":
						calcMethod = "BlockApportion";
						break;
					case "CentroidsInPolygonAlways":
						calcMethod = "CentroidsInPolygon";
						break;
				}
				
				if (calcMethod.Equals(string.Empty))
				{
					tolLayer = subSettingsProperties.GetProperty("DemoDataLayer0").ToString();
				}
				else
				{
					// Scans CalcMethod0 to CalcMethod4 for the chosen method and takes the
					// DemoDataLayer with the same index: with CentroidsInPolygonAlways and
					// CalcMethod2 set to CentroidsInPolygon, DemoDataLayer2 is used.
					for (int j = 0; j < 5; j++)
					{
						try
						{
							string settingsSubNode = subSettingsProperties.GetProperty("CalcMethod" + j).ToString();
							if (calcMethod.Equals(settingsSubNode))
							{
								tolLayer = subSettingsProperties.GetProperty("DemoDataLayer" + j).ToString();
								break;
							}
						}
						catch{}
					}
				}
			}
			catch{}

			// Find geog level in hierarchy
			int levelIndex = hierarchy.FindGeographyLevel(tolLayer);
			// A level name that is not in the hierarchy gives null.
			if (levelIndex == -1) 
				return null;

			IBDSGeographyLevelInfo levelInfo = hierarchy.get_GeographyLevel(levelIndex);
			string multiLayerFile = levelInfo.FileName;
			
			// Open layer
			try
			{
				IDataset ds = bdsFC as IDataset;
				IWorkspace workspace = ds.Workspace;
				// The level's file is opened from the same workspace as the BDS feature class.
				IFeatureClass fl = (workspace as IFeatureWorkspace).OpenFeatureClass(multiLayerFile);

				return fl;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Returns the calculation settings stored for the hierarchy of the feature class's BDS.
		/// </summary>
		public static IPropertySet GetDemoCalcSettings(IFeatureClass fc)
		{
			if (fc == null)
				return null;

			IBDSReader2 bdsReader = GetBDSReader(fc) as IBDSReader2;
			IBDSHierarchy hierarchy = bdsReader.Hierarchy;
			DemoCalcSettings settings = new DemoCalcSettings();
			IPropertySet settingsProperties = settings.GetPropertySet(hierarchy);
			return settingsProperties;
		}
		#endregion

		#region Field Utilities

		/// <summary>
		/// Picks the field used for feature names, trying in order: the BDS name field, the
		/// metadata name field, AREA_DESC, the layer's display field, the first string field, the
		/// first numeric field, and finally "".
		/// </summary>
		public static string GetNameFieldName(IFeatureLayer layer)
		{
			string fieldForNames = "";
			int index = -1;

			// Get fields
			IFeatureClass fc = layer.FeatureClass;
			if (fc == null)
				throw new BAException("Invalid Layer");
			IFields fields = fc.Fields;

			// First check to see if the layer originated workspace is BDS
			if (IsLayerBDS(layer))
			{
				// Try to get the name field from the bds reader
				try
				{
					IBDSReader reader = GetBDSReader(layer);
					IBDSTable table = reader.MainLayer;
					IBDSDataSourceInfo dataSourceInfo = table.DataSourceInfo;
					fieldForNames = dataSourceInfo.NameFieldName;
				}
				catch { }

				// First check if main name field is OK
				try
				{
					// A candidate is accepted only when FindField finds it; a lookup that throws
					// counts as not found.
					index = fields.FindField(fieldForNames);
				}
				catch { }
				if (index != -1)
					return fieldForNames;
			}

			// Try to get the name field from the table metadata
			try
			{
				// Metadata is read for both BDS and other layers, after the BDS candidate has
				// failed.
				MetadataValues mdv = new MetadataValues(layer);
				fieldForNames = mdv.NameField;
			}
			catch { }

			// First check if main name field is OK
			try
			{
				index = fields.FindField(fieldForNames);
			}
			catch { }
			if (index != -1)
				return fieldForNames;

			// Next most common name for names field for boundary BDS
			fieldForNames = "";
			// The common boundary name field is tried after metadata.
			fieldForNames = "AREA_DESC";
			try
			{
				index = fields.FindField(fieldForNames);
			}
			catch { }
			if (index != -1)
				return fieldForNames;

			// Try for validate name field
			fieldForNames = "";
			fieldForNames = layer.DisplayField;
			try
			{
				index = fields.FindField(fieldForNames);
			}
			catch { }
			if (index != -1)
				return fieldForNames;

			// Try and find a text string attribute that may 
			// contain the name field
			for (int i = 0; i < fields.FieldCount; i++)
			{
				// Takes the first text field, whatever its name.
				if (fields.get_Field(i).Type == esriFieldType.esriFieldTypeString)
				{
					index = i;
					break;
				}
			}
			if (index != -1)
			{
				fieldForNames = fields.get_Field(index).Name;
				return fieldForNames;
			}

			// As  last resort, try and find a numeric attribute that may 
			// contain the name field
			if (index == -1)
			{
				// Last resort before giving up: the first numeric field.
				for (int i = 0; i < fields.FieldCount; i++)
				{
                    if (FieldTypeIsNumeric(fields.get_Field(i).Type))
					{
						index = i;
						break;
					}
				}
			}
			if (index != -1)
			{
				fieldForNames = fields.get_Field(index).Name;
				return fieldForNames;
			}

			// couldn't find anything
			return "";
		}

		/// <summary>
		/// A null layer throws BAException; otherwise the ID field is resolved from the layer's
		/// feature class.
		/// </summary>
		public static string GetIDFieldName(IFeatureLayer layer)
		{
			if (layer == null)
				throw new BAException("Invalid Argument");

			IFeatureClass fc = layer.FeatureClass;
			return GetIDFieldName(fc);
		}

		/// <summary>
		/// Picks the ID field in order: the BDS ID field, the metadata ID field, ID, a field whose
		/// name contains ID, and finally the OID field.
		/// </summary>
		public static string GetIDFieldName(IFeatureClass fc)
		{
			string fieldForNames = "";
			int index = -1;

			// Get fields
			if (fc == null)
				throw new BAException("Invalid Layer");
			IFields fields = fc.Fields;

			// First check to see if the layer originated workspace is BDS
			if (IsFeatureClassBDS(fc))
			{
				// Try to get the ID field from the bds reader
				try
				{
					IBDSReader reader = GetBDSReader(fc);
					IBDSTable table = reader.MainLayer;
					IBDSDataSourceInfo dataSourceInfo = table.DataSourceInfo;
					fieldForNames = dataSourceInfo.IDFieldName;
				}
				catch { }

				// First check if main ID field is OK
				try
				{
					index = fields.FindField(fieldForNames);
				}
				catch { }
				if (index != -1)
					return fieldForNames;
			}

			// Try to get the ID field from the table metadata
			fieldForNames = "";
			// The index is reset so the BDS attempt above cannot leave a stale match behind.
			index = -1;
			try
			{
				MetadataValues mdv = new MetadataValues(fc);
				fieldForNames = mdv.IDField;
			}
			catch { }

			try
			{
				index = fields.FindField(fieldForNames);
			}
			catch { }
			if (index != -1)
				return fieldForNames;

			// Next most common ID field name for boundary BDS
			fieldForNames = "";
			index = -1;
			fieldForNames = "ID";
			try
			{
				index = fields.FindField(fieldForNames);
			}
			catch { }

			if (index != -1)
				return fieldForNames;

			// The name match is case-sensitive; with fields OBJECTID of type OID, Shape and GEOID
			// of type string, OBJECTID is skipped for its OID type and GEOID is returned.
			string fName = "ID";

			// As last resort, try and find any field whose name contains the substring ID
			// and which is not a blob, geometry, OID or raster field

			for (int i = 0; i < fields.FieldCount; i++)
			{
				IField field = fields.get_Field(i);
				string fieldName = field.Name;

				if (fieldName.IndexOf(fName) > -1  // name contains "ID"
					&&
					field.Type != esriFieldType.esriFieldTypeBlob
					&&
					field.Type != esriFieldType.esriFieldTypeGeometry
					&&
					field.Type != esriFieldType.esriFieldTypeOID
					&&
					field.Type != esriFieldType.esriFieldTypeRaster
					)
				{
					index = i;
					fieldForNames = fieldName;
					return fieldForNames;
				}
			}

			fieldForNames = "";
			index = -1;
			// When nothing else fits, the object ID field is returned, so a feature class always
			// yields a name here.
			fieldForNames = fc.OIDFieldName;

			return fieldForNames;
		}

		/// <summary>
		/// Computes the distance between two points with the shared map object configured with the
		/// given spatial reference, input map units and output distance units.
		/// </summary>
		public static double ComputeGeoDistance(IPoint pt1, IPoint pt2, ISpatialReference SR, esriUnits inUnit, esriUnits outUnit)
		{
			if (m_map == null)
			{
				m_map = new MapClass();
			}
			
			// The map's settings are overwritten on each call, so the result depends only on the
			// arguments.
			m_map.SpatialReference = SR;
			
			m_map.MapUnits = inUnit;
			
			m_map.DistanceUnits = outUnit;
			
			return m_map.ComputeDistance(pt1, pt2);
		}

		/// <summary>
		/// Null when the field is not found.
		/// </summary>
		public static IField GetField(IFeatureClass fc, string name)
		{
			int idx = fc.Fields.FindField(name);
			if (idx != -1)
                return fc.Fields.get_Field(idx);

			return null;
		}

		public static IField GetField(ITableFields fc, string name)
		{
		    int idx = fc.FindField(name);
		    if (idx != -1)
		        return fc.get_Field(idx);

		    return null;
		}

		public static string GetFieldAliasFromBDS(IFeatureClass fc, string name)
		{
			IBDSReader reader = GetBDSReader(fc);
			return GetFieldAliasFromBDS(reader, name);
		}

		/// <summary>
		/// Looks in the BDS main layer first, then in each additional table in order; when no table
		/// has the field, the name itself is returned as its alias.
		/// </summary>
		public static string GetFieldAliasFromBDS(IBDSReader reader, string name)
		{
			int idx = ((IBDSFields)reader.MainLayer.Fields).FindField(name);
			if (idx != -1)
                return ((IBDSField)((IBDSFields)reader.MainLayer.Fields).GetField(idx)).Alias;

			IBDSTables additionalTables = (IBDSTables)reader.AdditionalTables;
			for (int i = 0; i < additionalTables.Count; i++)
			{
				idx = ((IBDSFields)additionalTables.GetTable(i).Fields).FindField(name);
				if (idx != -1)
					return ((IBDSField)((IBDSFields)additionalTables.GetTable(i).Fields).GetField(idx)).Alias;
			}

			return name;
		}

		/// <summary>
		/// Returns a copy of the first feature's shape; ShapeCopy is needed because the recycling
		/// cursor reuses its feature object.
		/// </summary>
		public static IGeometry GetBoundaryShape(IFeatureLayer fl)
		{
			if (fl == null) return null;
			IFeatureClass fc = fl.FeatureClass;
			IFeatureCursor cur = fc.Search(new QueryFilterClass(), true);
			return cur.NextFeature().ShapeCopy;
		}

		/// <summary>
		/// Finds a field to use as the demographic ID: ID when present, otherwise the first string
		/// field, otherwise the first field that is not blob, geometry, global ID, GUID or raster;
		/// -1 when none fits or fields is null.
		/// </summary>
		public static int FindDemoIDField(IFields fields)
		{
			if (fields == null) return -1;

			int idx = fields.FindField("ID");
			if(idx != -1) return idx;
			
			for(int i=0; i<fields.FieldCount; i++)
			{
				IField field = fields.get_Field(i);
				if(field.Type == esriFieldType.esriFieldTypeString)
				{
					idx = i;
					break;
				}
			}
			
			if(idx != -1) return idx;
			
			for(int i=0; i<fields.FieldCount; i++)
			{
				IField field = fields.get_Field(i);
				if (field.Type != esriFieldType.esriFieldTypeBlob &&
					field.Type != esriFieldType.esriFieldTypeGeometry &&
					field.Type != esriFieldType.esriFieldTypeGlobalID &&
					field.Type != esriFieldType.esriFieldTypeGUID &&
					field.Type != esriFieldType.esriFieldTypeRaster
					)
				{
					idx = i;
					break;
				}
			}
			
			return idx;
		}

		/// <summary>
		/// Double, integer, single and small integer count as numeric.
		/// </summary>
		public static bool FieldTypeIsNumeric(esriFieldType type)
		{
            return (type == esriFieldType.esriFieldTypeDouble) |
                (type == esriFieldType.esriFieldTypeInteger) |
                (type == esriFieldType.esriFieldTypeSingle) |
                (type == esriFieldType.esriFieldTypeSmallInteger);
		}

		/// <summary>
		/// Same check on the enum member names given as text.
		/// </summary>
		public static bool FieldTypeIsNumeric(string type)
		{
            return (type == "esriFieldTypeDouble") |
                (type == "esriFieldTypeInteger") |
                (type == "esriFieldTypeSingle") |
                (type == "esriFieldTypeSmallInteger");
		}
		#endregion

		#region Check-Out Network Analyst Extension

		/// <summary>
		/// Throws a user-facing error when the Network Analyst extension is not checked out.
		/// </summary>
		public static void CheckNetworkAnalystExtension()
		{
			if (!aoInit.IsExtensionCheckedOut(esriLicenseExtensionCode.esriLicenseExtensionCodeNetwork))
			{
				throw new BAUserInfoException("You need Network Analyst Extension switched on.");
			}
		}
		#endregion Check-Out Network Analyst Extension

		#region Standard Dataset Categories

		/// <summary>
		/// Reads the predefined profiles folder from the current dataset; throws when there are no
		/// dataset properties.
		/// </summary>
		public static string GetPredefinedProfilesFolderName()
		{
			IBA9PropertySet datasetProps = BAPropertiesUtilities.GetCurrentDatasetProperties();
			if (datasetProps == null)
				throw new BAException("Can't get BA Dataset Properties");

			return (string)datasetProps.GetProperty(DEFAULT_PROFILES_GL_PROPERTY);
		}

		/// <summary>
		/// Reads ReportsDir from the extension's dataset properties or, without an extension, from
		/// the registry; any failure gives "".
		/// </summary>
		public static string GetPredefinedReportTemplatesFolderName(string datasetID)
		{
			try
			{
				string buffer = "";

				IBAExtension _ext = (IBAExtension)Utilities.GetBAExtension();
				if (_ext != null)
				{
					IBA9PropertySet datasetProps = ((IBA9Properties)_ext).get_DatasetProperties(datasetID);
					buffer = (string)datasetProps.GetProperty("ReportsDir");
				}
				else
				{
					buffer = BARegistryUtilities.GetDatasetProperty(datasetID, "ReportsDir") as string;
                    if (buffer == null)
						buffer = "";
					// Only the registry path is checked for existence, and a missing folder
					// becomes "".
					if (buffer != "" && !Directory.Exists(buffer))
						buffer = "";
				}

				return buffer;
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Uses the extension's current dataset, so it throws when there is no extension.
		/// </summary>
		public static string GetPredefinedReportTemplatesFolderName()
		{
			IBAExtension _ext = (IBAExtension)Utilities.GetBAExtension();
			return GetPredefinedReportTemplatesFolderName(_ext.CurrentDataset.ID);
		}

		/// <summary>
		/// Same pattern as the report templates lookup, reading PatternsDir for the current
		/// dataset.
		/// </summary>
		public static string GetTemplatePatternsFolderName()
		{
			try
			{
				string buffer = "";

				IBAExtension _ext = (IBAExtension)Utilities.GetBAExtension();
				if (_ext != null)
				{
					IBA9PropertySet datasetProps = ((IBA9Properties)_ext).get_DatasetProperties(_ext.CurrentDataset.ID);
					buffer = (string)datasetProps.GetProperty("PatternsDir");
				}
				else
				{
					buffer = BARegistryUtilities.GetDatasetProperty("PatternsDir") as string;

					if (buffer == null)
						buffer = "";
					if (buffer != "" && !Directory.Exists(buffer))
						buffer = "";
				}

				return buffer;
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Same pattern, reading SegStudiesTemplatesDir.
		/// </summary>
		public static string GetSegStudiesTemplatesFolderName()
		{
			try
			{
				string buffer = "";

				IBAExtension _ext = (IBAExtension)Utilities.GetBAExtension();
				if (_ext != null)
				{
					IBA9PropertySet datasetProps = ((IBA9Properties)_ext).get_DatasetProperties(_ext.CurrentDataset.ID);
					buffer = (string)datasetProps.GetProperty("SegStudiesTemplatesDir");
				}
				else
				{
					buffer = BARegistryUtilities.GetDatasetProperty("SegStudiesTemplatesDir") as string;

					if (buffer == null)
						buffer = "";
					if (buffer != "" && !Directory.Exists(buffer))
						buffer = "";
				}

				return buffer;
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Same pattern, reading SegReportTemplatesDir.
		/// </summary>
		public static string GetSegRepTemplatesFolderName()
		{
			try
			{
				string buffer = "";

				IBAExtension _ext = (IBAExtension)Utilities.GetBAExtension();
				if (_ext != null)
				{
					IBA9PropertySet datasetProps = ((IBA9Properties)_ext).get_DatasetProperties(_ext.CurrentDataset.ID);
					buffer = (string)datasetProps.GetProperty("SegReportTemplatesDir");
				}
				else
				{
					buffer = BARegistryUtilities.GetDatasetProperty("SegReportTemplatesDir") as string;

					if (buffer == null)
						buffer = "";
					if (buffer != "" && !Directory.Exists(buffer))
						buffer = "";
				}

				return buffer;
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Removes every property from the set, working from a name list taken before any removal.
		/// </summary>
		public static void ClearPropertySet(IPropertySet propertySet)
		{
			object properyNames;
			object values;
            propertySet.GetAllProperties(out properyNames, out values);

            object[] propertyNameList = (object[])properyNames;
            object[] propertyValueList = (object[])values;

			for (int i = 0; i < propertyNameList.Length; i++)
			{
				propertySet.RemoveProperty((string)propertyNameList[i]);
			}
		}

		/// <summary>
		/// Reads the predefined target groups folder from the current dataset; throws when there
		/// are no dataset properties.
		/// </summary>
		public static string GetPredefinedTargetGroupsFolderName()
		{
			IBA9PropertySet datasetProps = BAPropertiesUtilities.GetCurrentDatasetProperties();
			if (datasetProps == null)
				throw new BAException("Can't get BA Dataset Properties");

			return (string)datasetProps.GetProperty(TARGET_GROUPS_GL_PROPERTY);
		}

        /// <summary>
        /// For each valid dataset, makes sure Report Templates_&lt;id&gt; exists under the
        /// repository folder and fills it from the predefined templates: dataset USA gives
        /// &lt;repository&gt;\Report Templates_USA.
        /// </summary>
        public static void CopyReportTemplatesIfNeeded()
        {
            var datasets = DatasetUtilities.GetValidDatasets();

            foreach (var id in datasets)
            {
                var rt = Path.Combine(RepositoryFolderPath, "Report Templates_" + id);

                if (!Directory.Exists(rt))
                {
                    IOUtilities.CreateFoldersChain(rt);
                }

                PrepareReportTemplatesFolder(rt, id);
            }
        }

        /// <summary>
        /// Looks up the dataset's predefined templates folder and copies from it.
        /// </summary>
        public static void PrepareReportTemplatesFolder(string folderPath, string datasetID)
        {
            var predefinedFolder = GetPredefinedReportTemplatesFolderName(datasetID);
            CopyReportTemplates(folderPath, predefinedFolder, datasetID);
        }

        /// <summary>
        /// Merges predefined templates into the folder: without a config.xml, each predefined
        /// subfolder is copied whole when new or file by file when it already exists; with a
        /// config.xml, each listed folder is merged in turn.
        /// </summary>
        public static void CopyReportTemplates(string folderPath, string predefinedFolder, string datasetID)
        {
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            // Names of the existing subfolders are collected, so folders already present are
            // merged instead of copied whole.
            var rp_Folders = Directory.GetDirectories(folderPath);
            var rp_Ht = new Hashtable(rp_Folders.Length);

            foreach (var folderP in rp_Folders)
            {
                rp_Ht.Add(Path.GetFileName(folderP), null);
            }

            var configXmlFilePath = Path.Combine(predefinedFolder, "config.xml");

            if( !File.Exists(configXmlFilePath) )
            {
                var predefinedFolders = Directory.GetDirectories(predefinedFolder);

                foreach (var predefinedFolderToCopy in predefinedFolders)
                {
                    var folderToCopy = Path.GetFileName(predefinedFolderToCopy);

                    // Only the top-level files of an existing subfolder are merged; nested folders
                    // inside it are not visited.
                    if (rp_Ht.Contains(folderToCopy))
                    {
                        //copy only new files
                        var pfilesToCopy = Directory.GetFiles(predefinedFolderToCopy);
                        var pDestFolderP = Path.Combine(folderPath, folderToCopy);
                        foreach (var pfileToCopyP in pfilesToCopy)
                        {
                            var pFile = new FileInfo(pfileToCopyP);
                            if (pFile.Exists)
                            {
                                var pFilenameToCopy = Path.GetFileName(pfileToCopyP);
                                var pNewfilePath = Path.Combine(pDestFolderP, pFilenameToCopy);

                                var nFile = new FileInfo(pNewfilePath);
                                // A missing file is copied; an existing one is replaced only when
                                // it is older than the predefined file.
                                if (!nFile.Exists)
                                {
                                    //new file doesn't exist, simply copy it
                                    try { File.Copy(pfileToCopyP, pNewfilePath, true); }
                                    catch { }
                                }
                                else
                                {
                                    if (nFile.LastWriteTime.CompareTo(pFile.LastWriteTime) < 0)
                                    {
                                        //new file is older than predefined, copy updated file
                                        try
                                        {
                                            // The read-only bit of the target is kept, cleared so
                                            // the overwrite can succeed, and put back afterwards;
                                            // a failure skips just this file.
                                            var attr = nFile.Attributes & FileAttributes.ReadOnly;
                                            nFile.Attributes &= ~FileAttributes.ReadOnly;
                                            File.Copy(pfileToCopyP, pNewfilePath, true);
                                            nFile.Attributes |= attr;
                                        }
                                        catch { }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        //copy whole folder
                        IOUtilities.DirectoryCopy(predefinedFolderToCopy, Path.Combine(folderPath, folderToCopy));
                    }
                }
                // Without a config file the copy ends here.
                return;
            }

            // The config file lists the folders to copy, each relative to the config file's own
            // folder.
            CopyReportTemplatesWithConfigFile(folderPath, configXmlFilePath, datasetID);
        }

        private static void CopyReportTemplatesWithConfigFile(string folderPath, string configFilePath, string datasetID)
        {
            XmlDocument xDoc = new XmlDocument();
            // A null resolver keeps the loader from resolving any external resources the file
            // refers to.
            xDoc.XmlResolver = null;
            xDoc.Load(configFilePath);
            XmlElement root = xDoc.DocumentElement;

            // Only Folder elements directly under the root are read; each one's path attribute is
            // resolved and merged into the same destination, so several folders combine into one.
            XmlNodeList themes = root.SelectNodes("Folder");
            var basePath = Path.GetDirectoryName(configFilePath);

            foreach (XmlNode theme in themes)
            {
                var path = Path.Combine(basePath, theme.Attributes["path"].Value);
                CopyReportTemplates(folderPath, path, datasetID);
            }
        }

        /// <summary>
        /// Makes sure every project folder under the repository's Projects folder has a
        /// Segmentation\Profiles folder filled with the predefined profiles.
        /// </summary>
        public static void CopyProfilesIfNeeded()
        {
            var projectsFolder = Path.Combine(RepositoryFolderPath, "Projects");
            var prjFolders = Directory.Exists(projectsFolder) ? Directory.GetDirectories(projectsFolder) : null;

            // With no project folders at all, a folder for the active project is created so the
            // defaults still have a place.
            if (prjFolders == null || prjFolders.Length == 0)
            {
                var activeProject = GetProjectProperty();
                var dfProjectFolder = Path.Combine(projectsFolder, activeProject);
                IOUtilities.CreateFoldersChain(dfProjectFolder);

                prjFolders = new string[] { dfProjectFolder };
            }

            foreach (var prjFolder in prjFolders)
            {
                // try to find Segmentation\Profiles path
                var profilesPath = Path.Combine(Path.Combine(prjFolder, "Segmentation"), "Profiles");

                if (!Directory.Exists(profilesPath))
                {
                    IOUtilities.CreateFoldersChain(profilesPath);
                }

                CopyDefaultProfiles(profilesPath);
            }
        }

        /// <summary>
        /// Copies each predefined profile folder unless the project already has a folder of that
        /// name whose metadata names the current segmentation system.
        /// </summary>
        public static void CopyDefaultProfiles(string path)
        {
            var fld = Directory.GetDirectories(path);

            var ht = new HashSet<string>();

            // hash previously added datasets
            foreach (var folder in fld)
            {
                ht.Add(Path.GetFileName(folder));
            }

            // An empty or null predefined folder setting means nothing is copied.
            var predefinedFolder = GetPredefinedProfilesFolderName();
            if (predefinedFolder != null && predefinedFolder != string.Empty)
            {
                // copy predefined profiles
                var fldPredef = Directory.GetDirectories(predefinedFolder);

                foreach (var fldPredefP in fldPredef)
                {
                    var fldPredefName = Path.GetFileName(fldPredefP);
                    if (ht.Contains(fldPredefName))
                    {
                        // the project contains profiles with equal name already
                        try
                        {
                            // try to read metadata to check if this is the same data provider
                            var sameSegSys = SegProfileMetadataClass.Deserialize(Path.Combine(path, fldPredefName));
                            // A folder with the same name but a different, empty or unreadable
                            // segmentation system is copied again.
                            if (!string.IsNullOrEmpty(sameSegSys.SegmentationSystem) &&
                                sameSegSys.SegmentationSystem == SegmentationTask.SegmentationSystem)
                            {
                                continue;
                            }
                        }
                        catch
                        {
                        }
                    }

                    IOUtilities.DirectoryCopy(fldPredefP, Path.Combine(path, fldPredefName), false);
                }
            }
        }

        /// <summary>
        /// Same as CopyProfilesIfNeeded, for Segmentation plus the target groups folder name.
        /// </summary>
        public static void CopyTargetGroupsIfNeeded()
        {
            var projectsFolder = Path.Combine(RepositoryFolderPath, "Projects");
            var prjFolders = Directory.Exists(projectsFolder) ? Directory.GetDirectories(projectsFolder) : null;

            if (prjFolders == null || prjFolders.Length == 0)
            {
                var activeProject = GetProjectProperty();
                var dfProjectFolder = Path.Combine(projectsFolder, activeProject);
                IOUtilities.CreateFoldersChain(dfProjectFolder);

                prjFolders = new string[] { dfProjectFolder };
            }

            foreach (var prjFolder in prjFolders)
            {
                // try to find Segmentation\Target groups path
                var tgPath = Path.Combine(Path.Combine(prjFolder, "Segmentation"), TG_FOLDER_NAME);

                if (!Directory.Exists(tgPath))
                {
                    IOUtilities.CreateFoldersChain(tgPath);
                }

                PrepareTargetGroupsFolder(tgPath);
            }
        }

        /// <summary>
        /// Does nothing unless the current dataset has a segmentation task; target groups are
        /// copied before profiles.
        /// </summary>
        public static void UpdatePredefinedSegmentationItems()
        {
            if (SegmentationTask.CurrentDSTask == null)
            {
                return;
            }
			
			CopyTargetGroupsIfNeeded();
            CopyProfilesIfNeeded();
        }

        /// <summary>
        /// Same rule as CopyDefaultProfiles, using target group metadata to decide whether an
        /// existing folder is kept.
        /// </summary>
        public static void PrepareTargetGroupsFolder(string folderPath) 
        {
            var fld = Directory.GetDirectories(folderPath);

            var ht = new Hashtable(fld.Length);

            // hash previously added datasets
            foreach (var folder in fld)
            {
                ht.Add(Path.GetFileName(folder), null);
            }

            var predefinedFolder = GetPredefinedTargetGroupsFolderName();
            if (predefinedFolder != null && predefinedFolder != string.Empty)
            {
                // copy predefined target groups
                var fldPredef = Directory.GetDirectories(predefinedFolder);

                foreach (var fldPredefP in fldPredef)
                {
                    var fldPredefName = Path.GetFileName(fldPredefP);
					// A same-named folder is kept only when its metadata names the current
					// segmentation system; otherwise it is copied again.
					if (ht.Contains(fldPredefName))
					{
						// the project contains target groups with equal name already
						try
						{
							// try to read metadata to check if this is the same data provider
							var sameSegSys = TargetGroupMetadataClass.Deserialize(Path.Combine(folderPath, fldPredefName));
							if (!string.IsNullOrEmpty(sameSegSys.SegmentationSystem) &&
								sameSegSys.SegmentationSystem == SegmentationTask.SegmentationSystem)
							{
								continue;
							}
						}
						catch
						{
						}
					}

                     IOUtilities.DirectoryCopy(fldPredefP, Path.Combine(folderPath, fldPredefName), false);
                }
            }
        }

        /// <summary>
        /// Each call creates a new subfolder in the active project's temporary folder; without a
        /// project it returns the TEMP environment variable, which can be null.
        /// </summary>
        public static string GetTemporaryFolder()
        {
            string resultPath = string.Empty;
            IBAProject proj = GetActiveProject();
            if (proj != null)
            {
                resultPath = proj.TemporaryFolder.CreateTemporarySubFolder();
                IOUtilities.CreateFoldersChain(resultPath);
            }
            else
                resultPath = Environment.GetEnvironmentVariable("TEMP");
            return resultPath;
        }

        /// <summary>
        /// Only "true", in any case, enables background execution; any error gives false.
        /// </summary>
        public static bool IsEnabledBackgroundExecuting()
        {
            bool _enabled = false;
            try
            {
                IBA9PropertySet globalProps = BAPropertiesUtilities.GetBAGlobalProperties();
                _enabled = string.Compare(globalProps.GetProperty("EnableBackgroundExecuting") as string, "true", true) == 0;
            }
            catch
            {
                _enabled = false;
            }
            return _enabled;
        }

        #endregion Standard Dataset Categories

        /// <summary>
        /// Returns the folders below rootPath that have no subfolders, never rootPath itself: for
        /// root\A, root\B\C and root\B\D the result is A, C, D.
        /// </summary>
        public static List<string> GetLeafSubFolders(string rootPath)
        {
            var res = new List<string>();

            var childFolders = new List<string>();

            var emptyFolders = new List<string>();

            // Leaves directly under rootPath are listed before the leaves found inside deeper
            // folders.
            foreach (var f in Directory.GetDirectories(rootPath))
            {
                if (Directory.GetDirectories(f).Any())
                {
                    childFolders.Add(f);
                }
                else
                {
                    emptyFolders.Add(f);
                }
            }

            foreach (var f in emptyFolders)
            {
                res.Add(f);
            }

            // Each folder with children is searched depth-first in turn.
            foreach (var f in childFolders)
            {
                foreach (var cf in GetLeafSubFolders(f))
                {
                    res.Add(cf);
                }
            }

            return res;
        }

		/// <summary>
		/// Counts selected features when requested and supported, otherwise every row of the
		/// feature class; returns 0 without a layer or feature class.
		/// </summary>
		public static int GetUsingFeaturesCount(IFeatureLayer featureLayer, bool selectedFeaturesOnly)
		{
			if (featureLayer == null || featureLayer.FeatureClass == null)
				return 0;

			if (selectedFeaturesOnly)
			{
				IFeatureSelection selection = featureLayer as IFeatureSelection;
				if (selection != null)
					return selection.SelectionSet.Count;
			}

			// A null filter counts every row of the feature class, ignoring any layer definition.
			return featureLayer.FeatureClass.FeatureCount(null);
		}

		/// <summary>
		/// Builds a fingerprint from polygon perimeters: each length is scaled to 11 significant
		/// digits and the results are XORed, so feature order does not matter and two equal lengths
		/// cancel out.
		/// </summary>
		public static ulong GetFCFingerprints(IFeatureClass fc)
		{
			if (fc.ShapeType != esriGeometryType.esriGeometryPolygon)
				throw new BAException("Not a polygon feature class");

			try
			{
				IQueryFilter filter = new QueryFilterClass();
				// Only the shape field is fetched, since only perimeters are needed.
				filter.SubFields = fc.ShapeFieldName;
				IFeatureCursor cursor = fc.Search(filter, true);
				IFeature feature = cursor.NextFeature();
				ulong fingerprints = 0;
				while (feature != null)
				{
					IPolycurve curve = feature.Shape as IPolycurve;
					if (curve != null)
					{
						double length = curve.Length;
						if (length > 0)
						{
							// The cast truncates toward zero: a length of 1234.5 gives log 3.09
							// and order 3, while 0.5 gives log -0.30 and order 0.
							int order = (int)Math.Log10(length);
							// 1234.5 scaled by 10^7 gives 12,345,000,000, and 0.5 scaled by 10^10
							// gives 5,000,000,000.
							ulong value = (ulong)(length * Math.Pow(10, 10 - order));
							// XOR makes the result independent of the order of features.
							fingerprints ^= value;
						}
					}
					feature = cursor.NextFeature();
				}

				Marshal.ReleaseComObject(cursor);
				Marshal.ReleaseComObject(filter);
				return fingerprints;
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Returns the standard geography level metadata unless a stored fingerprint exists and
		/// differs from the one recomputed now, which gives null.
		/// </summary>
		public static MetadataValues.StdGeoLevelsMd GetStdGeoMetadata(IFeatureClass FC)
		{
			MetadataValues mdValues = new MetadataValues(FC);
			MetadataValues.StdGeoLevelsMd stdGeoMd = mdValues.StdGeoLevelMetadata;
			if (stdGeoMd != null)
			{
				ulong fingerprints = GetFCFingerprints(FC);
				// A stored fingerprint of 0 means none was recorded, so the check passes; the &
				// operator means the fingerprint is computed in every case.
				if (mdValues.Fingerprints != 0 & fingerprints != mdValues.Fingerprints)
					return null;
			}

			return mdValues.StdGeoLevelMetadata;
		}

		/// <summary>
		/// For a BDS the data reader's available fields are returned when there is a reader;
		/// otherwise the class's own fields.
		/// </summary>
		public static IFields GetAvailableFields(IFeatureClass fc)
		{
			if (fc == null)
				return null;

			if (IsFeatureClassBDS(fc))
			{
				IBDSInfo bdsInfo = new BDSInfoClass();
				IBDSDataReader dataReader = bdsInfo.GetBDSDataReader(fc);
				if (dataReader != null)
					return dataReader.AvailableFields;

				return fc.Fields;
			}

			return fc.Fields;
		}

		/// <summary>
		/// A desktop value of 0 means unset and becomes 15; any other value is returned unchanged.
		/// </summary>
		public static int GetDriveTimeUnits(int desktopValue)
		{
			if (desktopValue != 0)
				return desktopValue;

			return 15;
		}

		/// <summary>
		/// Searches the main layer and then each additional table, in order; null when the field is
		/// not found.
		/// </summary>
		public static string GetBDSFieldCategory(string name, IBDSReader bdsReader)
		{
			string category = GetCategoryFromBDSTable(name, bdsReader.MainLayer);
			if (category != null)
				return category;

			IBDSTables tables = bdsReader.AdditionalTables;
			for (int i = 0; i < tables.Count; i++)
			{
				category = GetCategoryFromBDSTable(name, tables.GetTable(i));
				if (category != null)
					return category;
			}

			return null;
		}

		private static string GetCategoryFromBDSTable(string name, IBDSTable bdsTable)
		{
			IBDSFields fields = bdsTable.Fields;
			int idx = fields.FindField(name);
			if (idx == -1)
				return null;

			return ((IBDSField)fields.GetField(idx)).Category;
		}

		/// <summary>
		/// With generalized data enabled, the reader is swapped for the generalized BDS in the same
		/// folder when that file exists.
		/// </summary>
		public static IBDSHierarchy GetBDSHierarchy(string bdsPath)
		{
			IBDSReader2 reader = GetBDSReader(bdsPath) as IBDSReader2;
			// The cached provider used below was created by the GetBDSReader(string) call on the
			// line above.
			if (GlobalProperties.UseGeneralizedData)
			{
				string generalizedPath = Path.Combine(Path.GetDirectoryName(bdsPath), reader.GeneralizedBDSName);
				if (File.Exists(generalizedPath))
					reader = bdsReaderProvider.GetBDSReader(generalizedPath) as IBDSReader2;
			}

			if (reader == null)
				return null;

			return reader.Hierarchy;
		}

		/// <summary>
		/// Without a current dataset the hierarchy comes from the given BDS layer or class; with
		/// one, from the dataset's default hierarchy file.
		/// </summary>
		public static IBDSHierarchy GetDefaultBDSHierarchy(IDataset bdsDatasetOrLayer)
		{
			IBDSHierarchy hierarchy = null;
			IDSDataset dataset = DatasetUtilities.CurrentDataset;
			if (dataset == null)
			{
				// Only a layer or feature class that is BDS qualifies; anything else leaves the
				// result null.
				if (bdsDatasetOrLayer != null &&
					(bdsDatasetOrLayer is ILayer && IsLayerBDS((ILayer)bdsDatasetOrLayer) ||
					 bdsDatasetOrLayer is IFeatureClass && IsFeatureClassBDS((IFeatureClass)bdsDatasetOrLayer)))
				{
					string bdsPath = DBUtilities.GetDatasetFilePath(bdsDatasetOrLayer);
					hierarchy = GetBDSHierarchy(bdsPath);
				}
			}
			else
			{
				// An empty default hierarchy path gives null.
				string defaultHierarchy = dataset.DefaultHierarchy;
				if (defaultHierarchy != "")
				{
					IBDSHierarchyFactory factory = new BDSHierarchyFactoryClass();
					hierarchy = factory.OpenFromFile(defaultHierarchy);
				}
			}

			return hierarchy;
		}

		/// <summary>
		/// Lazy: yields each .bds file in the demography folders whose standard layer ID belongs to
		/// the current dataset, skipping empty folder entries.
		/// </summary>
		public static IEnumerable<string> GetAllStandardBDSes()
		{
			foreach (string dataDir in DatasetUtilities.DemographyDataDirs)
			{
				if (string.IsNullOrEmpty(dataDir))
					continue;

				string[] bdsFiles = Directory.GetFiles(dataDir, "*.bds");
				if (bdsFiles == null || bdsFiles.Length == 0)
					continue;

				foreach (string bdsFile in bdsFiles)
				{
					IBDSReader reader = Utilities.GetBDSReader(bdsFile);
					string layerID = reader.StandardLayerDatasetID;
					if (DatasetUtilities.CurrentDataset.Layers.FindLayerByID(layerID) != null)
						yield return bdsFile;
				}
			}
		}

		/// <summary>
		/// Cached on first read, so later changes to the dataset or its folders are not reflected.
		/// </summary>
		public static string[] FilePathsOfAllStandardBDSes
		{
			get
			{
				if (filePathsOfAllStandardBDSes == null)
					filePathsOfAllStandardBDSes = GetAllStandardBDSes().ToArray();

				return filePathsOfAllStandardBDSes;
			}
		}

		/// <summary>
		/// Returns the configured default BDS path when it is empty or exists; otherwise looks for
		/// the same file name in each demography folder and returns the first match, or null.
		/// </summary>
		public static string GetDefaultBDSLayerPath()
		{
			string bdsPath = BARegistryUtilities.GetDatasetProperty("DefaultBDSLayerPath") as string;
			if (string.IsNullOrEmpty(bdsPath) || File.Exists(bdsPath))
				return bdsPath;

			// A moved file is found by name: E:\old\blocks.bds becomes <demography
			// folder>\blocks.bds when that file exists.
			string fileName = Path.GetFileName(bdsPath);
			return DatasetUtilities.DemographyDataDirs
				.Select(demographyDataDir => Path.Combine(demographyDataDir, fileName))
				.Where(x => File.Exists(x))
				.FirstOrDefault();
		}

		public static IBDSHierarchy GetStandardData()
		{
			return GetBDSHierarchy(GetDefaultBDSLayerPath());
		}

		/// <summary>
		/// Without the address coder task, the option depends on the default dataset ID matching
		/// one fixed literal; with the task, its property must be "true" in any case.
		/// </summary>
		public static bool IsAddressCoderOptionEnabled
		{
			get
			{
				IDSTask task = DatasetUtilities.CurrentDataset.Tasks.FindTaskByID("AddressCoderProperties");
				if (task == null)
					return GetGlobalProperty("Default Dataset ID") as string == "USA_ESRI";

				if (string.Compare(task.SimpleProperties.GetValueByName("AddressCoderOptionEnabled"), "true", true) != 0)
					return false;

				return true;
			}
		}

		/// <summary>
		/// True only when the Datafile Format property equals a boxed int 1; a value of another
		/// type, such as a string "1", does not match.
		/// </summary>
		public static bool IsCompressedFGDBDataset(IDataset ds)
		{
			try
			{
				object format = ds.PropertySet.GetProperty("Datafile Format");
				if (object.Equals(format, 1))
					return true;
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Moves street routing UI settings: when NewDatasetID is set, the current registry values
		/// are saved into the old default dataset and the new dataset's stored values are written
		/// to the registry.
		/// </summary>
		private static void CopyRSSettings()
		{
			try
			{
				// Without NewDatasetID the current default dataset counts as new and there is no
				// old one, so settings are only loaded into the registry.
				object newDatasetID = BARegistryUtilities.GetGlobalProperty("NewDatasetID");
				object oldDatasetID = null;
				if (newDatasetID == null)
					newDatasetID = BARegistryUtilities.GetGlobalProperty("Default Dataset ID");
				else
					oldDatasetID = BARegistryUtilities.GetGlobalProperty("Default Dataset ID");

				IBA9PropertySet oldDatasetProps = oldDatasetID is string ? BAPropertiesUtilities.GetDatasetProperties(oldDatasetID.ToString()) : null;
				IBA9PropertySet newDatasetProps = newDatasetID is string ? BAPropertiesUtilities.GetDatasetProperties(newDatasetID.ToString()) : null;

				using (RegistryKey rsKey = Registry.CurrentUser.CreateSubKey("Software\\ESRI\\Streetmap\\Routing\\UI Settings\\"))
				{
					string[] settingNames = new string[] { "LastRSLocation", "LastUsedRS", "LastUsedRS_BA" };
					foreach (string settingName in settingNames)
					{
						object regValue = rsKey.GetValue(settingName);
						// Registry values are saved into the old dataset before the new dataset's
						// values overwrite them.
						if (regValue != null && oldDatasetProps != null)
							oldDatasetProps.SetProperty(settingName, regValue.ToString());

						if (newDatasetProps != null)
						{
							object propValue = newDatasetProps.GetProperty(settingName);
							if (propValue != null)
								rsKey.SetValue(settingName, propValue.ToString());
						}
					}
				}
			}
			catch (Exception e)
			{
				Logger.Trace("RS Settings error: " + e.ToString(), "dalraRa.BAExtension", TraceLevel.Error);
			}
		}

		/// <summary>
		/// Prepares a locator function for network analysis: network dataset, snap tolerance,
		/// optional ODM settings, road settings and an optional external solver.
		/// </summary>
		public static void InitNetwork(ILocatorAnalysisParameters function)
		{
			function.Network = NWDataset.Instance().NetworkDataset;
			DatasetUtilities.GetBADataQuery();
			IBA9PropertySet globalProps = BAPropertiesUtilities.GetBAGlobalProperties();

			double snapTolerance = 0;
			double maxSnapTolerance = 9660;
			esriUnits snapToleranceUnits = esriUnits.esriUnknownUnits;
			// The out call replaces the initial snap tolerance values.
			BAPropertiesUtilities.GetSnapToleranceProperties(out snapTolerance, out maxSnapTolerance, out snapToleranceUnits);
			function.MaxSnapTolerance = maxSnapTolerance;
			function.SnapTolerance = snapTolerance;
			function.SnapToleranceUnits = (int)snapToleranceUnits;

			try
			{
				// Each ODM value is set only when stored as a boxed int; otherwise the function
				// keeps its own value.
				function.ODMRingSize = (int)globalProps.GetProperty("ODMRingSize");
			}
			catch
			{
			}

			try
			{
				function.ODMSegmentsCount = (int)globalProps.GetProperty("ODMSegmentsCount");
			}
			catch
			{
			}

			// Road settings are passed through GPFunctionUtilities rather than this class's
			// PassDriveTimeRoadsSettings.
			GPFunctionUtilities.PassDriveTimeRoadsSettings((IDriveTimeRoadsSettings)function);

			// An external solver is attached only when one is registered and can be created.
			IExternalODMatrixSolver externalSolver = GetExternalODMatrixSolver();
			if (externalSolver != null)
				function.ExternalRouteSolver = externalSolver;
		}

		/// <summary>
		/// Creates the solver from the CLSID in the global properties; an empty setting, an
		/// unregistered class or an object without the interface gives null.
		/// </summary>
		public static IExternalODMatrixSolver GetExternalODMatrixSolver()
		{
			IExternalODMatrixSolver solver = null;
			try
			{
				string clsid = (string)BARegistryUtilities.GetGlobalProperty("ODMatrixSolverCLSID");
				if (!string.IsNullOrEmpty(clsid))
				{
					Type type = Type.GetTypeFromCLSID(new Guid(clsid));
					solver = Activator.CreateInstance(type) as IExternalODMatrixSolver;
				}
			}
			catch
			{
				solver = null;
			}
			return solver;
		}

		/// <summary>
		/// Applies the street network's restrictions and either time of day or custom road speeds
		/// to the function; any error stops the remaining steps silently.
		/// </summary>
		public static void PassDriveTimeRoadsSettings(IDriveTimeRoadsSettings func)
		{
			try
			{
				IBA9PropertySet datasetProps = BAPropertiesUtilities.GetCurrentDatasetProperties();
				IBA9PropertySet globalProps = BAPropertiesUtilities.GetBAGlobalProperties();
				// The dataset's StreetsNetwork property is used when a dataset is available,
				// otherwise the global one.
				string streetsNetwork = (DatasetUtilities.IsDatasetAvailable ? datasetProps : globalProps).GetProperty("StreetsNetwork").ToString();

				DriveTimeSettings settings = new DriveTimeSettings(streetsNetwork);
				settings.LoadSettings();

				for (int i = 0; i < settings.RestrictionsCount; i++)
				{
					BANetworkRestriction restriction = settings.GetRestriction(i);
					func.EnableRestriction(restriction.Name, restriction.Value);
				}

				func.DirectionTowardsFacility = GlobalProperties.DirectionTowardsFacility;
				// Time of day is switched off first, so it stays off unless the stored options
				// enable it.
				func.UseTimeOfDay = false;

				TimeOfDayOptions timeOfDayOptions;
				// Time of day and custom road speeds are exclusive: speeds are applied only when
				// time of day is not used.
				if (BAPropertiesUtilities.TryGetTimeOfDayOptions(out timeOfDayOptions) && timeOfDayOptions.UseTimeOfDay)
				{
					func.UseTimeOfDay = timeOfDayOptions.UseTimeOfDay;
					func.TimeOfDay = timeOfDayOptions.DateAndTime;
				}
				else
				{
					string[] roadTypes;
					double[] speeds;
					settings.DecodeSpeedValues(settings.ReadSpeedValues(), out roadTypes, out speeds);
					if (roadTypes != null && speeds != null)
						func.SetRoadSpeeds(roadTypes, speeds);
				}
			}
			catch
			{
			}
		}

		public static string DefaultProjectName
		{
			get
			{
				return res.localization.IDS_DEFAULT_PROJECT;
			}
		}

		/// <summary>
		/// Linear search by exact name; -1 when not found.
		/// </summary>
		public static int FindSummarizationIdx(IBADemoCalcSummary summ, string summName)
		{
			for (int i = 0; i < summ.SummarizationsCount; i++)
			{
				if (summ.get_SummarizationName(i) == summName)
					return i;
			}
			return -1;
		}

		public static void InitUICulture()
		{
			dalraRa.Shared.SharedUtilities.InitUICulture();
		}

		public static string ThisAssemblyFileVersion
		{
			get
			{
				// Reports the version of the assembly that calls this getter, which may not be
				// this one.
				return FileVersionInfo.GetVersionInfo(Assembly.GetCallingAssembly().Location).FileVersion;
			}
		}

		/// <summary>
		/// Returns the first existing subfolder for the UI culture's full name, then its
		/// three-letter and two-letter language names, or the base folder itself.
		/// </summary>
		public static string GetLocalizedDirectory(string baseDirectory)
		{
			var currentCulture = Thread.CurrentThread.CurrentUICulture;
			var orderedCultures = new[] { currentCulture.Name, currentCulture.ThreeLetterISOLanguageName, currentCulture.TwoLetterISOLanguageName };

			string localizedDirectory = orderedCultures
				.Select(x => Path.Combine(baseDirectory, x))
				.Where(x => Directory.Exists(x))
				.FirstOrDefault();

			return localizedDirectory ?? baseDirectory;
		}

		/// <summary>
		/// Read from the current dataset when one is available, otherwise from the global
		/// properties; the setter writes to the same store.
		/// </summary>
		public static esriBAScriptLanguage DefaultScriptLanguage
		{
			get
			{
				if (DatasetUtilities.IsDatasetAvailable)
					return GetDefaultScriptLanguageFromCurrentDataset();

				return GetDefaultScriptLanguageFromGlobalProperties();
			}
			set
			{
				IBA9PropertySet props = DatasetUtilities.IsDatasetAvailable
					? BAPropertiesUtilities.GetCurrentDatasetProperties()
					: BAPropertiesUtilities.GetBAGlobalProperties();
				string language = EsriBAScriptLanguageToString(value);
				props.SetProperty("DefaultScriptLanguage", language);
			}
		}

		/// <summary>
		/// Python maps to "python" and every other value to "vb".
		/// </summary>
		public static string EsriBAScriptLanguageToString(esriBAScriptLanguage value)
		{
			if (value == esriBAScriptLanguage.esriBAScriptLanguagePython)
				return "python";

			return "vb";
		}

		private static esriBAScriptLanguage GetDefaultScriptLanguageFromGlobalProperties()
		{
			if (GlobalProperties.DefaultScriptLanguage.Equals("python", StringComparison.OrdinalIgnoreCase))
				return esriBAScriptLanguage.esriBAScriptLanguagePython;

			return esriBAScriptLanguage.esriBAScriptLanguageVBScript;
		}

		/// <summary>
		/// A non-empty dataset value decides the language, with python in any case giving Python
		/// and anything else VBScript; an empty value defers to the default BDS.
		/// </summary>
		private static esriBAScriptLanguage GetDefaultScriptLanguageFromCurrentDataset()
		{
			IBA9PropertySet datasetProps = BAPropertiesUtilities.GetCurrentDatasetProperties();
			string language = datasetProps.GetProperty("DefaultScriptLanguage") as string;
			if (!string.IsNullOrEmpty(language))
			{
				if (!language.Equals("python", StringComparison.OrdinalIgnoreCase))
					return esriBAScriptLanguage.esriBAScriptLanguageVBScript;

				return esriBAScriptLanguage.esriBAScriptLanguagePython;
			}

			return GetDefaultScriptLanguageFromDefaultBDS(datasetProps);
		}

		/// <summary>
		/// The default BDS's script language is used when its reader supports IBDSReader4;
		/// otherwise VBScript.
		/// </summary>
		private static esriBAScriptLanguage GetDefaultScriptLanguageFromDefaultBDS(IBA9PropertySet datasetProps)
		{
			string bdsPath = GetDefaultBDSLayerPath();
			IBDSReader4 reader = GetBDSReader(bdsPath) as IBDSReader4;
			if (reader != null)
				return reader.ScriptLanguage;

			return esriBAScriptLanguage.esriBAScriptLanguageVBScript;
		}

		/// <summary>
		/// Mirrors each direct child horizontally inside the parent: with a width of 400, a child
		/// at Left 10 and Width 100 moves to Left 290, and a second call restores it.
		/// </summary>
		public static void Mirroring(System.Windows.Forms.Control control)
		{
			int count = control.Controls.Count;
			for (int i = 0; i < count; i++)
			{
				System.Windows.Forms.Control child = control.Controls[i];
				child.Left = control.Width - (child.Left + child.Width);
			}
		}

		/// <summary>
		/// Every language other than Python maps to VBScript, in both directions.
		/// </summary>
		public static ScriptLanguage BABOScriptLan2ReportingScriptLan(esriBAScriptLanguage scriptLng)
		{
			if (scriptLng != esriBAScriptLanguage.esriBAScriptLanguagePython)
				return ScriptLanguage.VBScript;

			return ScriptLanguage.Python;
		}

		public static esriBAScriptLanguage ReportingScriptLan2BABOScriptLan(ScriptLanguage scriptLng)
		{
			if (scriptLng != ScriptLanguage.Python)
				return esriBAScriptLanguage.esriBAScriptLanguageVBScript;

			return esriBAScriptLanguage.esriBAScriptLanguagePython;
		}

		/// <summary>
		/// Builds an intersects filter for the extent, or a plain filter when the extent is null;
		/// the extent is projected in place into the feature class's spatial reference.
		/// </summary>
		public static IQueryFilter GetExtentFilter(IFeatureClass featureClass, IGeometry extent)
		{
			IQueryFilter filter;
			if (extent != null)
			{
				extent.Project(((IGeoDataset)featureClass).SpatialReference);
				ISpatialFilter spatialFilter = new SpatialFilterClass();
				spatialFilter.GeometryField = featureClass.ShapeFieldName;
				spatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
				spatialFilter.Geometry = extent;
				filter = spatialFilter;
			}
			else
			{
				filter = new QueryFilterClass();
			}
			return filter;
		}

		/// <summary>
		/// Uses the extension's analysis extent, or no extent when the extension is missing.
		/// </summary>
		public static IQueryFilter GetExtentFilter(IFeatureClass featureClass)
		{
			IGeometry extent = GetAnalysisExtentFromBAExtension(false);
			return GetExtentFilter(featureClass, extent);
		}

		/// <summary>
		/// Counts features that intersect the analysis extent, among the selection when useSelected
		/// is set, otherwise in the display feature class.
		/// </summary>
		public static int GetFeatureCount(IFeatureLayer FL, bool useSelected)
		{
			IGeoFeatureLayer geoLayer = (IGeoFeatureLayer)FL;
			int count = 0;
			if (FL != null)
			{
				IQueryFilter filter = GetExtentFilter(geoLayer.DisplayFeatureClass);
				if (useSelected)
				{
					// Selecting from the selection set with the filter gives the selected features
					// inside the extent as an ID set, whose Count is the result.
					ISelectionSet selection = (FL as IFeatureSelection).SelectionSet.Select(filter,
						esriSelectionType.esriSelectionTypeIDSet,
						esriSelectionOption.esriSelectionOptionNormal,
						(FL.FeatureClass as IDataset).Workspace);
					count = selection.Count;
				}
				else
				{
					count = geoLayer.DisplayFeatureClass.FeatureCount(filter);
				}
			}
			return count;
		}

		/// <summary>
		/// Lazy: getItem is called again for each index on every enumeration.
		/// </summary>
		public static IEnumerable<T> MakeSequence<T>(Func<int, T> getItem, int itemsCount)
		{
			for (int i = 0; i < itemsCount; i++)
				yield return getItem(i);
		}

		/// <summary>
		/// Chains the sequences in order without copying them.
		/// </summary>
		public static IEnumerable<T> Concat<T>(params IEnumerable<T>[] items)
		{
			return items.SelectMany(x => x);
		}

		/// <summary>
		/// Matches on the numeric value, including the minutes entry at value 0, so an esriUnits
		/// value whose code is 0 returns the minutes ID; throws ArgumentException when nothing
		/// matches.
		/// </summary>
		public static string GetMeasureUnitsId(esriUnits measureUnit)
		{
			foreach (ListItem item in DRIVE_TIME_UNITS)
			{
				if (item.Value == (int)measureUnit)
					return item.ID;
			}
			throw new ArgumentException("Unknown measurement unit");
		}

		/// <summary>
		/// Matches on the display name; GetMeasureUnitsAliasById below is the reverse lookup by ID.
		/// </summary>
		public static string GetMeasureUnitsIdByAlias(string unitsAlias)
		{
			return DRIVE_TIME_UNITS.FirstOrDefault(x => x.Name == unitsAlias).ID;
		}

		public static string GetMeasureUnitsAliasById(string unitsID)
		{
			return DRIVE_TIME_UNITS.FirstOrDefault(x => x.ID == unitsID).Name;
		}

		/// <summary>
		/// True when the product the licensing object was initialized with is ArcGIS Server.
		/// </summary>
		public static bool IsServer()
		{
			esriLicenseProductCode productCode = aoInit.InitializedProduct();
			return productCode == esriLicenseProductCode.esriLicenseProductCodeArcServer;
		}

        /// <summary>
        /// Clears the file's attributes so a read-only file can be deleted; returns false only for
        /// access denied, while other errors, such as a missing file, propagate.
        /// </summary>
        public static bool TryDeleteFile(string filePath)
        {
            if (filePath == null)
                throw new ArgumentException("filePath");

            try
            {
                File.SetAttributes(filePath, FileAttributes.Normal);
                File.Delete(filePath);
                return true;
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
        }

		/// <summary>
		/// Creates the report editor connection factory from its registered COM class.
		/// </summary>
		public static IReportEditorConnectionFactory GetDataConnectionFactory()
		{
			Type type = Type.GetTypeFromCLSID(new Guid("60B909C1-618E-4C6F-A06A-532E11FC11D9"));
			object instance = Activator.CreateInstance(type);

			return (IReportEditorConnectionFactory)instance;
		}

		/// <summary>
		/// Created once, with MaxJsonLength set to five times the serializer's default, which is 5
		/// × 2,097,152 = 10,485,760 characters.
		/// </summary>
		private static JavaScriptSerializer JsonSerializer
		{
			get
			{
				if (jsonSerializer == null)
				{
					if (defaultMaxJsonLength < 0)
					{
						JavaScriptSerializer defaultSerializer = new JavaScriptSerializer();
						defaultMaxJsonLength = defaultSerializer.MaxJsonLength;
					}
					jsonSerializer = new JavaScriptSerializer() { MaxJsonLength = 5 * defaultMaxJsonLength };
				}
				return jsonSerializer;
			}
		}

		public static string SerializeToJson(object o)
		{
			return JsonSerializer.Serialize(o);
		}

		public static T DeserializeFromJson<T>(string jsonStr)
		{
			return JsonSerializer.Deserialize<T>(jsonStr);
		}

		/// <summary>
		/// Assigning the layer to a new info object is the whole effect; the object is released
		/// even when the assignment throws.
		/// </summary>
		public static void UpdateTerritoryDesignHostLayer(ILayer layer)
		{
			IBATDLayerInfo layerInfo = null;
			try
			{
				layerInfo = new BATDLayerInfoClass() { Layer = layer };
			}
			finally
			{
				if (layerInfo != null)
					Marshal.ReleaseComObject(layerInfo);
			}
		}

		/// <summary>
		/// False on any failure; the info object is released in every case.
		/// </summary>
		public static bool isTerritoryDesignLayer(ILayer layer)
		{
			bool isTerritoryLayer = false;
			IBATDLayerInfo layerInfo = null;
			try
			{
				try
				{
					layerInfo = new BATDLayerInfoClass() { Layer = layer };
					isTerritoryLayer = layerInfo.IsTerritoryLayer;
				}
				catch
				{
				}
			}
			finally
			{
				if (layerInfo != null)
					Marshal.ReleaseComObject(layerInfo);
			}
			return isTerritoryLayer;
		}

		/// <summary>
		/// DSPath is written only for territory layers, so otherwise the caller's value is left as
		/// it was.
		/// </summary>
		public static bool isTerritoryDesignLayer(ILayer layer, ref string DSPath)
		{
			bool isTerritoryLayer = false;
			IBATDLayerInfo layerInfo = null;
			try
			{
				try
				{
					layerInfo = new BATDLayerInfoClass() { Layer = layer };
					isTerritoryLayer = layerInfo.IsTerritoryLayer;
				}
				catch
				{
				}

				if (isTerritoryLayer)
					DSPath = layerInfo.Datasource;
			}
			finally
			{
				if (layerInfo != null)
					Marshal.ReleaseComObject(layerInfo);
			}
			return isTerritoryLayer;
		}

		/// <summary>
		/// The territory extension of the layer, or null; the info object is released, but the
		/// returned extension stays usable.
		/// </summary>
		public static Interop.TerritoryDesign.ITDLayer GetTerritoryLayerExtension(ILayer layer)
		{
			Interop.TerritoryDesign.ITDLayer territoryLayer = null;
			IBATDLayerInfo layerInfo = null;
			try
			{
				try
				{
					layerInfo = new BATDLayerInfoClass() { Layer = layer };
					if (layerInfo.IsTerritoryLayer)
						territoryLayer = layerInfo.TerritoryExtension;
				}
				catch
				{
				}
			}
			finally
			{
				if (layerInfo != null)
					Marshal.ReleaseComObject(layerInfo);
			}
			return territoryLayer;
		}

		/// <summary>
		/// Throws ArgumentException for a layer that is not a territory layer; an empty name keeps
		/// the layer's current name.
		/// </summary>
		public static void SaveTerritoryDesignLayer(ILayer layer, string name = "")
		{
			IBATDLayerInfo layerInfo = null;
			try
			{
				layerInfo = new BATDLayerInfoClass() { Layer = layer };
				if (!layerInfo.IsTerritoryLayer)
					throw new ArgumentException();

				if (name.Length > 0)
					layer.Name = name;

				layerInfo.Save();
			}
			finally
			{
				if (layerInfo != null)
					Marshal.ReleaseComObject(layerInfo);
			}
		}

		/// <summary>
		/// Reads RealVersion from the ArcGIS registry key, trimmed; "" when the key or value is
		/// missing or reading fails.
		/// </summary>
		public static string ArcGISVersion
		{
			get
			{
				try
				{
					RegistryKey rkESRIKey = null;
					// A 64-bit process whose product is Desktop reads the Wow6432Node view; every
					// other case reads the native key.
					if ((IntPtr.Size == 8) && (EsriProductInstalled == ESRI.ArcGIS.ProductCode.Desktop))
					{ //BG64 
						rkESRIKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\ESRI\ArcGIS");
					}
					else
					{ //BG32
						rkESRIKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ESRI\ArcGIS");
					}
					if (rkESRIKey != null)
						return ((string)rkESRIKey.GetValue("RealVersion", "")).Trim();
				}
				catch
				{
				}
				return "";
			}
		}

		/// <summary>
		/// Reads BuildNumber from the Desktop key for the short version; "" on any failure.
		/// </summary>
		public static string ArcGISBuildNumber
		{
			get
			{
				try
				{
					RegistryKey rkESRIKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ESRI\Desktop" + ArcGISVersion_Short);
					return (rkESRIKey != null) ? ((string)rkESRIKey.GetValue("BuildNumber", "")).Trim(): "";
				}
				catch
				{ }

				return "";
			}
		}

		public static string ArcGISVersion_Short
		{
			//10.0.0.1234 -> 10.0
			get
			{
				// An empty version gives "", because splitting it yields one empty part.
				return string.Join(".", ArcGISVersion.Split('.').Take(2));
			}
		}

		/// <summary>
		/// The Desktop install folder from the registry key for the short version; null when
		/// missing.
		/// </summary>
		public static string ArcGISDesktopInstallDir
		{
			get
			{
				return BARegistryUtilities.GetValue(RegistryRoots.LOCAL_MACHINE, @"SOFTWARE\ESRI\Desktop" + ArcGISVersion_Short, "InstallDir") as string;
			}
		}

		/// <summary>
		/// True when the 64-bit background geoprocessing core library exists in the bin64 folder of
		/// the install.
		/// </summary>
		public static bool IsArcGISBG64Installed()
		{
			string installDir = ArcGISDesktopInstallDir;
			string AfCoreFile = Path.Combine(installDir, "bin64", "AfCore.dll");
			return File.Exists(AfCoreFile);
		}

		/// <summary>
		/// True when the BA configuration file exists under the bin64 configuration folder.
		/// </summary>
		public static bool IsBABG64Installed()
		{
			string installDir = ArcGISDesktopInstallDir;
			string BACommonConfigFile = Path.Combine(
				installDir,
				"bin64",
				"Configuration",
				"CATID",
				"BACommon.ecfg"
			);
			return File.Exists(BACommonConfigFile);
		}

        public static bool IsCurrentUserFirstRun
        {
            get
            {
                return BARegistryUtilities.IsCurrentUserFirstRun;
            }
        }

		public static string BAVersion
		{
			get
			{
                return dalraRa.Common.BAVersion.SoftVersion;
			}
		}

    	/// <summary>
    	/// Compares dotted versions part by part as integers, giving -1, 0 or 1, or -2 when a
    	/// version is empty or a part is not a number.
    	/// </summary>
    	public static int CompareVersions(string version1, string version2)
		{
			if (string.IsNullOrEmpty(version1) || string.IsNullOrEmpty(version2))
				return -2;

			// Empty parts are dropped, so "10..1" compares like "10.1".
			string[] ver1 = version1.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
			string[] ver2 = version2.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
			// Only the shared parts are compared: "10.1" against "10.0.5" gives 1 at the second
			// part.
			for (int i = 0; i < Math.Min(ver1.Length, ver2.Length); i++)
			{
				int ver1Int = -1;
				int ver2Int = -1;

				if (int.TryParse(ver1[i], out ver1Int) && int.TryParse(ver2[i], out ver2Int))
				{
					if (ver1Int < ver2Int)
						return -1;

					if (ver1Int > ver2Int)
						return 1;
				}
				else
				{
					return -2;
				}
			}

			// Equal shared parts mean the longer version is greater, so "10.1" against "10.1.0"
			// gives -1.
			return ver1.Length.CompareTo(ver2.Length);
		}

		/// <summary>
		/// Returns the first layer of the UID type whose name matches ignoring case, searching
		/// nested layers; null for an empty map or no match.
		/// </summary>
		public static ILayer FindLayerInMapByName(string strName, IMap pMap)
		{
			if (pMap.LayerCount > 0)
			{
				UID uid = new UIDClass();
				uid.Value = "{34C20002-4D3C-11D0-92D8-00805F7C28B0}";
				IEnumLayer pEnumLayer = pMap.get_Layers(uid, true);
				ILayer lyr = null;
				while ((lyr = pEnumLayer.Next()) != null)
				{
					if (lyr.Name.ToUpper() == strName.ToUpper()) return lyr;
				}
			}
			return null;
		}

        /// <summary>
        /// Follows nested variables until reaching a value that is not a variable.
        /// </summary>
        public static IGPValue UnwrapGPValue(IGPValue val)
        {
            while (val is IGPVariable) val = ((IGPVariable)val).Value;
            return val;
        }

        /// <summary>
        /// Sets the value inside the innermost variable rather than replacing the parameter's
        /// value, so the parameter keeps its variable binding.
        /// </summary>
        public static void SetGPValue(IGPParameter param, IGPValue val)
        {
			if (param.Value is IGPVariable)
			{
				IGPVariable variable = param.Value as IGPVariable;
				// The loop stops at the innermost variable, whose value is set.
				while (variable.Value is IGPVariable)
					variable = variable.Value as IGPVariable;

				variable.Value = val;
			}
			else
			{
				((IGPParameterEdit)param).Value = val;
			}
		}

        /// <summary>
        /// Puts ";" after every entry, including the last: { "a", "b" } gives "a;b;".
        /// </summary>
        public static string ArrayToString(string[] array)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string entry in array)
                sb.Append(entry.ToString()).Append(";");
            return sb.ToString();
        }

        public static string CollectionToString(System.Collections.IList list)
        {
            StringBuilder sb = new StringBuilder();
            foreach (object entry in list)
                sb.Append(entry.ToString()).Append(";");
            return sb.ToString();
        }

        /// <summary>
        /// "" gives null rather than an empty array, and empty parts are dropped: "a;;b;" with ';'
        /// gives "a", "b", so output of ArrayToString reads back without a trailing empty entry.
        /// </summary>
        public static string[] StringToArray(string text, char separator)
        {
            if (text == "") return null;
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            string[] ss = text.Split(separator);
            foreach (string s in ss) if (s != "") list.Add(s);
            string[] res = new string[list.Count];
            list.CopyTo(res);
            return res;
        }

        /// <summary>
        /// Same split as StringToArray, but "" gives an empty list instead of null.
        /// </summary>
        public static System.Collections.IList StringToCollection(string text, char separator)
        {
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            string[] ss = text.Split(separator);
            foreach (string s in ss) if (s != "") list.Add(s);
            return list;
        }

        /// <summary>
        /// A semicolon wins; a comma counts only when the current culture does not use it as the
        /// decimal separator, so "1,5" gives "," under en-US and "" under de-DE.
        /// </summary>
        public static string GetSeparatedNumericListDelimiter(string list)
        {
            if (list == "") return "";
            try
            {
                if (list.IndexOf(";") >= 0) return ";";
                System.Globalization.NumberFormatInfo numberFormatInfo = System.Globalization.NumberFormatInfo.CurrentInfo;
                if (numberFormatInfo.NumberDecimalSeparator != "," && list.IndexOf(",") >= 0) return ",";
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Clones through IClone; null when the object does not support it.
        /// </summary>
        public static object Clone(object src)
        {
            IClone srcClone = src as IClone;
            if (srcClone != null) return srcClone.Clone();
            return null;
        }

        /// <summary>
        /// Unlike Clone, the cast throws when the field does not support IClone.
        /// </summary>
        public static IField CloneField(IField field)
        {
            return (IField)((IClone)field).Clone();
        }

        /// <summary>
        /// The extension's analysis extent, looked up through the given application, or null
        /// without an extension.
        /// </summary>
        public static IGeometry GetCurrentAnalysisExtent(object application)
        {
            IBAExtension baExt = GetBAExtension(application) as IBAExtension;
            if (baExt != null)
            {
                return baExt.AnalysisExtent;
            }
            return null;
        }

        public static IGeometry GetCurrentAnalysisExtent()
        {
            IBAExtension baExt = GetBAExtension() as IBAExtension;
            if (baExt != null)
            {
                return baExt.AnalysisExtent;
            }
            return null;
        }

        /// <summary>
        /// Selects all fields; the extent comes from the geoprocessing environments.
        /// </summary>
        public static IQueryFilter CreateSAGeometryFilter(IFeatureClass inFC, IGPEnvironmentManager envMng)
        {
            return CreateSAGeometryFilter(inFC, new string[] { "*" }, envMng);
        }

        /// <summary>
        /// The extent is resolved through GetAnalysisExtent, and a null extent gives a plain query
        /// filter.
        /// </summary>
        public static IQueryFilter CreateSAGeometryFilter(IFeatureClass inFC, string[] fields, IGPEnvironmentManager envMng)
        {
            IBAExtension baExt = (IBAExtension)GetBAExtension();

            IGeometry extent = GetAnalysisExtent(envMng);

            return CreateSAGeometryFilter(inFC, fields, extent);
        }

        public static IQueryFilter CreateSAGeometryFilter(IFeatureClass inFC, string[] fields)
        {
            return CreateSAGeometryFilter(inFC, fields, (IGeometry)null);
        }

        /// <summary>
        /// Integer types get precision 6 and floating types precision 9 with scale 5; other types
        /// get only name, alias and type.
        /// </summary>
        public static IField CreateField(string name, string aliasName, esriFieldType fieldType)
        {
            if (fieldType == esriFieldType.esriFieldTypeInteger || fieldType == esriFieldType.esriFieldTypeSmallInteger) 
            {
                return CreateNumericField(name, aliasName, fieldType, 6);
            } 
            else if (fieldType == esriFieldType.esriFieldTypeDouble || fieldType == esriFieldType.esriFieldTypeSingle) 
            {
                return CreateNumericField(name, aliasName, fieldType, 9, 5);
            } 
            IFieldEdit outField = new FieldClass();
            outField.Name_2 = name;
			outField.AliasName_2 = aliasName;
			outField.Type_2 = fieldType;

			return outField;
        }

        /// <summary>
        /// Sets precision only; the overloads below also set scale and then length.
        /// </summary>
        public static IField CreateNumericField(string name, string aliasName, esriFieldType fieldType, int precision)
        {
            IFieldEdit outField = new FieldClass();
            outField.Name_2 = name;
			outField.AliasName_2 = aliasName;
			outField.Type_2 = fieldType;
			outField.Precision_2 = precision;
			return outField;
        }

        public static IField CreateNumericField(string name, string aliasName, esriFieldType fieldType, int precision, int scale)
        {
            IFieldEdit outField = new FieldClass();
            outField.Name_2 = name;
			outField.AliasName_2 = aliasName;
			outField.Type_2 = fieldType;
			outField.Precision_2 = precision;
			outField.Scale_2 = scale;

			return outField;
        }

        public static IField CreateNumericField(string name, string aliasName, esriFieldType fieldType, int precision, int scale, int length)
        {
			IFieldEdit outField = new FieldClass();
			outField.Name_2 = name;
			outField.AliasName_2 = aliasName;
			outField.Type_2 = fieldType;
			outField.Precision_2 = precision;
			outField.Scale_2 = scale;
			outField.Length_2 = length;

			return outField;
        }

        /// <summary>
        /// False when the check throws, for example when the licensing object was not created.
        /// </summary>
        public static bool IsExtensionCheckedOut(esriLicenseExtensionCode extensionCode)
        {
            try
            {
                bool co = aoInit.IsExtensionCheckedOut(extensionCode);

                return co;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Asks whether the extension can be used with the product the licensing object was
        /// initialized with.
        /// </summary>
        public static esriLicenseStatus GetExtensionLicenseStatus(esriLicenseExtensionCode extensionCode)
        {
            esriLicenseProductCode productCode = aoInit.InitializedProduct();

            //Check if the specified extension is available. This takes into account avaibility from
            //both local and online licenses.
            return aoInit.IsExtensionCodeAvailable(productCode, extensionCode);
        }

        /// <summary>
        /// Gives the same result as IsSegmentationExtensionLicenseCheckedOut.
        /// </summary>
        public static bool IsSegmentationExtensionEnabled(object application)
        {
			return IsSegmentationExtensionLicenseCheckedOut();
        }

        /// <summary>
        /// Segmentation needs the premium extension or a successful server license probe; the
        /// standard extension alone is not enough.
        /// </summary>
        public static bool IsSegmentationExtensionLicenseCheckedOut()
        {
            if (IsExtensionCheckedOut(esriLicenseExtensionCode.esriLicenseExtensionCodeBusinessPremium))
            {
                return true;
            }

            // Next check if the Service is running, if so use it
            if (CheckBAServerLicense())
                return true;

            return false;
        }

		public static bool IsTimeOfDayApplicable(IServiceAreaSolver solver, INetworkDataset networkDataset)
		{
			// the network supports TOD
			// and the solver supports TOD

			return
				IsTimeOfDayAvailable(networkDataset)
				&&
				(solver is IBAServiceAreaSolver5
				 ||
				 solver is ISupportsTimeOfDay);
		}

		/// <summary>
		/// Time of day needs a network dataset, an ArcGIS version of at least 10.1 and historical
		/// traffic data in the network's data element.
		/// </summary>
		public static bool IsTimeOfDayAvailable(INetworkDataset networkDataset)
		{
            if (networkDataset == null)
            {
                return false;
            }

            // An unreadable version makes CompareVersions return -2, which also counts as too old.
            if(Utilities.CompareVersions(Utilities.ArcGISVersion, "10.1") < 0)
            {
                return false;
            }

			IDENetworkDataset2 deNetworkDataset = (networkDataset as IDatasetComponent).DataElement as IDENetworkDataset2;
			if (deNetworkDataset != null && deNetworkDataset.TrafficData is IHistoricalTrafficData)
			{
				return true;
			}
			return false; 
		}

        /// <summary>
        /// Displays error message box with specified message
        /// </summary>
        /// <param name="message">Message.</param>
        /// <returns>WM_COMMAND value (OK, Yes, No, IGNORE, etc)</returns>
        public static int ShowErrorMessage(string message)
        {
            return ShowMessage(message, 16);
        }

        /// <summary>
        /// Displays error message box with specified message
        /// </summary>
        /// <param name="app">Main application object (e.g. ArcMap).</param>
        /// <param name="message">Message.</param>
        /// <returns>WM_COMMAND value (OK, Yes, No, IGNORE, etc)</returns>
        public static int ShowErrorMessage(object app, string message)
        {
            return ShowMessage(app, message, 16);
        }

        /// <summary>
        /// wm style message box
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="message"></param>
        /// <returns>message box results</returns>
        public static int ShowErrorMessage(IntPtr parent, string message)
        {
            return ShowMessage(parent, message, 16);
        }

        /// <summary>
        /// A non-null app supplies the parent window; otherwise the parent stays zero and the
        /// overload below looks it up.
        /// </summary>
        public static int ShowMessage(object app, string message, int type)
        {
            IntPtr parent = IntPtr.Zero;
            if (app != null)
            {
                parent = new IntPtr(Utilities.GetApplicationHWHD(app));
            }
            return ShowMessage(parent, message, type);
        }

        /// <summary>
        /// A zero parent is replaced with the host window when one can be found; the text is passed
        /// through RMW.ReplaceCustAndStoreToAlias and shown with the BA title.
        /// </summary>
        public static int ShowMessage(IntPtr parent, string message, int type)
        {
            if (parent == IntPtr.Zero)
            {
                try
                {
                    parent = new IntPtr(Utilities.GetApplicationHWHD());
                }
                catch
                {
                }
            }

            return Win32.MessageBox(parent, RMW.ReplaceCustAndStoreToAlias(message), WizardUtilities.BAMessageBoxTitle, type);
        }

        public static int ShowMessage(string message, int type)
        {
            return ShowMessage(IntPtr.Zero, message, type);
        }

		/// <summary>
		/// Displays specified message without Caption and Icon
		/// </summary>
		/// <param name="message">Message.</param>
		/// <returns>WM_COMMAND value (OK, Yes, No, IGNORE, etc)</returns>
		public static int ShowMessage( string message)
		{
            return ShowMessage(message, 0);
		}
		
		#region PolygonCircles

		/// <summary>
		/// spatial reference of pCenter must be WGS84
		/// </summary>
		/// <param name="pPnt"></param>
		/// <param name="dDistance"></param>
		/// <returns></returns>
		public static IPolygon CreateAngularUnitsCircle(IPoint pPnt, double dDistance)
		{
			// The point is cloned so projecting it to WGS84 leaves the caller's point unchanged.
			IClone clonablePoint = pPnt as IClone;
			
			IPoint WGS84Pt = clonablePoint.Clone() as IPoint;

			ISpatialReference WGS84SR = SRUtilities.CreateWGS84SR();
			
			WGS84Pt.Project(WGS84SR);
			
			ITopologicalOperator pTopo = WGS84Pt as ITopologicalOperator;

			// The buffer is made in WGS84, whose units are degrees, so a distance of 0.5 gives a
			// circle half a degree across in radius.
			IPolygon newPoly = pTopo.Buffer(dDistance) as IPolygon;
			// The polygon is projected back into the original point's spatial reference and then
			// simplified.
			newPoly.Project(pPnt.SpatialReference);
			
			pTopo = newPoly as ITopologicalOperator;
			pTopo.Simplify();
			
			return newPoly;
		}

        /// <summary>
        /// Uses a builder created on first use and shared across calls.
        /// </summary>
        public static IPolygon CreateCircle(IPoint pCenter, double dRadius)
        {
            if (m_circlesBuilder == null)
            {
                m_circlesBuilder = new WGS84CirclesBuilderClass();
            }

            return m_circlesBuilder.BuildCircleWOCaching(pCenter, dRadius);
        }
		#endregion PolygonCircles
	}
}
