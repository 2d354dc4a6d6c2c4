/*
 * Resolves locator strings to ArcObjects ILocator instances through one shared BALocatorManager.
 * GetLocatorFromString remembers the last string that gave a locator. It caches locators loaded
 * from existing file paths in a dictionary. Any other string goes through a fallback chain: the
 * loaded document, a parsed name string, the AGO locator list matched by name, and finally the
 * first available locator. The default, dataset, segmentation and path helpers all end in this
 * resolution or in LocatorUtilities. They catch exceptions, log through Logger, and return null or
 * "" on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using dalraRa.BAInterfaces;
using ESRI.ArcGIS.Location;
using System.IO;
using System.Diagnostics;
using System.Collections.Concurrent;

namespace dalraRa.Common
{
	/// <summary>
	/// Summary desc for LocatorManagerProvider.
	/// </summary>
	[ClassInterfaceAttribute(ClassInterfaceType.None)]
    [Guid("422D2886-2637-4654-B31F-5614FCB7BC6F")]
	public class BALocatorManagerProvider : IBALocatorManagerProvider
	{		
		#region IBALocatorManagerProvider members
		/// <summary>
		/// Every call returns the same process-wide manager, so callers share its caches.
		/// </summary>
		public IBALocatorManager GetLocatorManager()
		{
            return BALocatorManager.Instance;
		}
		#endregion
	}

	/// <summary>
	/// Summary description for LocatorManager.
	/// </summary>
	[ClassInterfaceAttribute(ClassInterfaceType.None)]
	[Guid("F15125E1-5A92-463d-8CBD-DB4CE084A70D")]
	public sealed class BALocatorManager : IBALocatorManager2, IBALocatorManager
	{
		public static readonly BALocatorManager instance = new BALocatorManager();

		private ILocator m_cachedLocator;
		private ConcurrentDictionary<string,ILocator> _cachedLocators = new ConcurrentDictionary<string,ILocator>(); 
		private string m_lastLocString = "";

        private BALocatorManager() { }

        public static IBALocatorManager2 Instance { get { return instance; } }
        
        public ILocator GetLocatorFromString(string locatorString)
		{
			// Null or empty input returns null without touching either cache.
			if(string.IsNullOrEmpty(locatorString))
				return null;
            
			// Repeats of the last resolved string return the remembered locator at once. Only
			// non-null results are remembered, so a string that failed is looked up again on each
			// call.
			if(m_lastLocString == locatorString)
				return m_cachedLocator;

		    ILocator locator;
		    
            // For a string that names an existing file, the locator loaded from that path is
            // stored in the dictionary. Later calls with the same path reuse the stored result
            // instead of reopening it.
            if (System.IO.File.Exists(locatorString))
            {
                    if (!_cachedLocators.ContainsKey(locatorString))
                    {
                        _cachedLocators[locatorString] = LocatorUtilities.GetLocatorByPath(locatorString);
                    }

                    locator = _cachedLocators[locatorString];
            }
            else
            {
                locator = GetLocatorFromStringUncached(locatorString);
            }

			if(locator != null)
			{
				m_cachedLocator = locator;
				m_lastLocString = locatorString;
			}

			return locator;
		}

		//called when the string is not on disk name
		private ILocator GetLocatorFromStringUncached(string locatorString)
		{
			// Any exception anywhere in the chain makes this method return null.
			try
			{
				Logger.Trace("BALocatorManager.GetLocatorFromString [start]", "Locators", TraceLevel.Error);
				Logger.Indent();
				Logger.Trace("locatorString = '" + locatorString + "'", "Locators", TraceLevel.Error);

				// try to get locator from loaded document first
                var locator = GetLocatorFromDocument(locatorString);

				if ( locator != null )
				{
					Logger.Trace("Got locator from Docuemnt: " + locator.Name + " is not null", "Locators", TraceLevel.Error);
					Logger.Unindent();
					Logger.Trace("BALocatorManager.GetLocatorFromString [finish] - LOCATOR", "Locators", TraceLevel.Error);

					return locator;
				}

				// The name-string parser is given an upper-cased copy of the string.
				string upperCaseLocatorString = locatorString.ToUpper();

				IParseNameString parser = new LocatorManagerClass() as IParseNameString;
				if ( parser.CanParse(upperCaseLocatorString) )
				{
					IName locatorName = parser.Parse(upperCaseLocatorString);
					if ( locatorName != null )	
					{
						locator = locatorName.Open() as ILocator;
					}

					if ( locator != null )
					{
						return locator;
					}
				}

				// AGO 
			    Logger.Trace("GetAGOLocator() invocation [start]", "Locators", TraceLevel.Error);
				// If the AGO list cannot be created, the exception reaches the catch below. The
				// method then returns null, and the available-locators fallback is skipped.
				locator = GetAGOLocator(locatorString);
			    Logger.Trace("GetAGOLocator() invocation [finish]", "Locators", TraceLevel.Error);
				
				if ( locator == null )
				{
					Logger.Trace("GetAvailableLocators() invocation [start]", "Locators", TraceLevel.Info);

					// The last fallback takes the first available locator, so a string that
					// matches nothing can still yield some locator. GetLocatorFromString then
					// remembers that locator under the string.
					locator = LocatorUtilities.GetAvailableLocators().FirstOrDefault();
					
					Logger.Trace("GetAvailableLocators() invocation [finish]", "Locators", TraceLevel.Info);
				}

				if ( locator != null )
				{
					Logger.Trace("AGO Locator '" +  locator.Name + "' is not null", "Locators", TraceLevel.Error);
					Logger.Unindent();
					Logger.Trace("BALocatorManager.GetAGOLocator [finish] - LOCATOR", "Locators", TraceLevel.Error);
					return locator;
				}

				return null;
			}
			catch
			{}
			
			return null;
		}

        private ILocator GetAGOLocator(string locatorString)
		{
            // The list object is created from its ProgID and must enumerate ILocator.
            var agoListObject = Activator.CreateInstance(Type.GetTypeFromProgID("dalraRa.Locators.AGOLocatorsList"));

		    var availableLocators = agoListObject as IEnumerable<ILocator>;

		    foreach (var locator in availableLocators)
		    {
			    var locatorName = "";
			    // A locator whose Name cannot be read is logged and left with an empty name. Empty
			    // strings never reach this method, so that locator is skipped.
			    try
			    {
				    locatorName = locator.Name;
			    }
			    catch (Exception exc)
			    {
				    Logger.Trace(string.Format("{0}", exc.Message));
			    }
                if (locatorName != locatorString) continue;
                return locator;
            }

		    return null;
		}

		public ILocator GetDefaultLocator() 
		{
			Logger.Trace("BALocatorManager.GetDefaultLocator [start]", "Locators", TraceLevel.Error);
			Logger.Indent();
			try
			{
				// The default locator name goes through the same resolution and caches as any
				// other string.
				string locatorString = LocatorUtilities.GetDefaultLocatorName();
				Logger.Trace("locatorString = '" + locatorString + "'", "Locators", TraceLevel.Error);
				Logger.Unindent();
				Logger.Trace("BALocatorManager.GetDefaultLocator [finish] - GetLocatorFromString('" + locatorString + "')", "Locators", TraceLevel.Error);
				return GetLocatorFromString(locatorString);
			}
			catch
			{
				Logger.Unindent();
			}

			Logger.Unindent();
			Logger.Trace("BALocatorManager.GetDefaultLocator [finish] - NULL", "Locators", TraceLevel.Error);
			return null;
		}

		public ILocator GetLocatorByDataset(string datasetName)
		{
			Logger.Trace("BALocatorManager.GetLocatorByDataset [start]", "Locators", TraceLevel.Error);
			Logger.Indent();
			Logger.Trace("datasetName = '" + datasetName + "'", "Locators", TraceLevel.Error);

			try
			{
				IBA9PropertySet propertySet = BAPropertiesUtilities.GetDatasetProperties(datasetName);
				// If the dataset's "Locator" property is not a string, the 'as' cast gives null,
				// and GetLocatorFromString returns null for it.
				string locatorString = propertySet.GetProperty("Locator") as string;
				Logger.Unindent();
				Logger.Trace("BALocatorManager.GetLocatorByDataset [finish] - GetLocatorFromString('" + locatorString + "')", "Locators", TraceLevel.Error);
				return GetLocatorFromString(locatorString);
			}
			catch
			{
				Logger.Unindent();
			}

			Logger.Unindent();
			Logger.Trace("BALocatorManager.GetLocatorByDataset [finish] - NULL", "Locators", TraceLevel.Error);
			return null;
		}

		/// <summary>
		/// Combines the locator workspace path with the locator name and strips a trailing ".loc".
		/// For example, "C:\Data" with "Streets.loc" gives "C:\Data\Streets". A null locator or any
		/// failure gives "".
		/// </summary>
		public string GetLocatorPath(ILocator locator)
		{
			try
			{
				ILocatorDataset locatorDataset = (ILocatorDataset)locator;
				ILocatorName fullName = locatorDataset.FullName;
				ILocatorWorkspaceName workspaceName = fullName.LocatorWorkspaceName;
				string locatorPath = System.IO.Path.Combine(workspaceName.Path, fullName.Name);	

				// cut off trailing .loc on file geodatabases
				if(locatorPath.EndsWith(".loc"))
				{
					int pos = locatorPath.LastIndexOf(".loc");
					return locatorPath.Substring(0, pos);
				}
				else
					return locatorPath;
			}
			catch
			{
			}

			return "";
		}

		public string GetDefaultLocatorPath()
		{
			return GetLocatorPath(GetDefaultLocator());
		}

		public ILocator GetSegmentationLocator() 
		{
            return GetSegmentationLocatorByDataset(BAPropertiesUtilities.GetCurrDatasetID());
		}


		public ILocator GetSegmentationLocatorByDataset(string datasetName)
		{
			Logger.Trace("BALocatorManager.GetSegmentationLocatorByDataset [start]", "Locators", TraceLevel.Error);
			Logger.Indent();
			ILocator locator = null;

			try
			{
				// Any exception from LocatorUtilities gives a null locator.
				locator = LocatorUtilities.GetSegmentationLocator(datasetName, false);
			}
			catch
			{
				Logger.Unindent();
			}

			Logger.Unindent();
			Logger.Trace("BALocatorManager.GetSegmentationLocatorByDataset [finish]", "Locators", TraceLevel.Error);
			return locator;
		}

		public string GetSegmentationLocatorPath()
		{
			return GetLocatorPath(GetSegmentationLocator());
		}


		private ILocator GetLocatorFromDocument(string locatorString)
		{
			// With no desktop utilities available, the document step is skipped.
			if(Utilities.DesktopUtilities != null)
				return Utilities.DesktopUtilities.GetLocatorFromDocument(locatorString);
			else
				return null;
		}
	}
}
