using System;
using System.Runtime.InteropServices;
using BABusinessObjectsLib;
using dalraRa.BAInterfaces;

namespace dalraRa.Common
{
	/// <summary>
	/// Class that represents Business Analyst global property set.
	/// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("DE92CF24-9489-4eba-AA40-11FF85FA31B4")]
    [ComVisible(true)]
	public class BAGlobalProperties : IBA9PropertySet, IBA9PropertySet1
    {
        /// <summary>
        /// Static, so every instance shares one scratch store; it stays null when the class cannot
        /// be created, and the registry is used instead.
        /// </summary>
        private static IScratchGlobalProperties s_scratchProperties;

        public BAGlobalProperties()
        {
            if(s_scratchProperties == null)
            {
                try
                {
                    s_scratchProperties = new ScratchGlobalPropertiesClass();  
                }
                catch { }
            }
        }

        private Boolean UseScratchProps
        {
            get
            {
                // Because we're in Desktop, we should always use the scratch Geodatabase
                // This will always be the same across the session.  This is the most effecient
                // way to get this value.  
                // NOTE: Never use "var" here because var causes JIT'ting to occur which could cause
                //       issues with loading ArcGIS 10 versions of BAReporting that don't reference
                //       BABusinessObjects.ScratchGlobalProperties
                try
                {
                    // Any failure while asking the scratch store counts as not in use, so reads
                    // and writes fall back to the registry.
                    return (null != s_scratchProperties) && (s_scratchProperties.UseIt);
                }
                catch
                {
                    return false;
                }
            }

        }

        #region IBAPropertySet members

        /// <summary>
		/// Gets the property.
		/// </summary>
		/// <param name="paramName">Name of the param.</param>
		/// <returns></returns>
		public object GetProperty(string paramName)
		{
			
            object value = null;
           
            if (UseScratchProps)
            {
                try
                {
                    value = (s_scratchProperties.GetProperty(paramName));
                }
                catch //IGP is definitely read only and can't be copied locally
                {
                    value = BARegistryUtilities.GetGlobalProperty(paramName);
                }
            }
            else
            {
                value = BARegistryUtilities.GetGlobalProperty(paramName);
            }

			if ( value == null )
			{
				value = ""; // empty
			}	

			return value;
		}

        public static bool GetBooleanValue(string name)
        {
            bool value;
            // Any value other than "true" in any letter case, including empty or missing, gives
            // false.
            return bool.TryParse((new BAGlobalProperties().GetProperty(name) ?? "").ToString().ToLower(), out value) ? value : false;
        }

        /// <summary>
		/// Sets the property.
		/// </summary>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="paramValue">The param value.</param>
		/// <returns></returns>
		public bool SetProperty(string paramName, object paramValue)
		{
            // Scratch Geodatabases are always the same through out the User's session
            // This is the most efficient way to retrieve this information
            // NOTE: Never use "var" to store this value because it causes the code to be
            //       JIT'd when this is called.  If that happens, this version of BAReporting
            //       won't load if ScratchGlobalProperties doesn't exist
			    
            if(UseScratchProps)
            {
                // The registry value is read only for its type: when it is stored as text, the new
                // value is converted to text, so the scratch store keeps the same type.
                object value = BARegistryUtilities.GetGlobalProperty(paramName);
                if ( value is string )
                {
                    // paramValue must not be null here, because ToString would throw.
                    paramValue = paramValue.ToString();
                }
                return s_scratchProperties.SetProperty(paramName, paramValue);
            }
            else
            {
                return BARegistryUtilities.SetGlobalProperty(paramName, paramValue);
            }

		}
		#endregion
		
		#region IBAPropertySet1 members
		public bool SetSubProperty(string subPropertyPath, string paramName, object paramValue)
		{   
            if(UseScratchProps)
            {
                object value = BARegistryUtilities.GetGlobalProperty(subPropertyPath, paramName);
                if ( value is string )
                {
                    paramValue = paramValue.ToString();
                }
                return s_scratchProperties.SetSubProperty(subPropertyPath, paramName, paramValue);
            }
            else
            {
                return BARegistryUtilities.SetGlobalProperty(subPropertyPath, paramName, paramValue);
            }

		}
	
		public object GetSubProperty(string subPropertyPath, string paramName)
		{
			object value = null;

            if(UseScratchProps)
            {
                try
                {
                    value = (s_scratchProperties.GetSubProperty(subPropertyPath, paramName));
                }
                catch //IGP is definitely read only and can't be copied locally
                {
                    value = BARegistryUtilities.GetGlobalProperty(subPropertyPath, paramName);
                }
            }
            else
            {
                value = BARegistryUtilities.GetGlobalProperty(subPropertyPath, paramName);
            }

			if ( value == null )
			{
				value = ""; // empty
			}	
			return value;
		}

		public bool DeleteSubProperty(string subPropertyPath)
		{              

            if(UseScratchProps)
            {
                return s_scratchProperties.DeleteSubProperty(subPropertyPath);
            }
            else
            {
                return BARegistryUtilities.DeleteGlobalSubKey(subPropertyPath);
            }


		}
		#endregion


        public const string UpdateSpatialReferenceProperty = "UpdateSpatialReference";

        public const string DisableNetworkBarriersLayer = "DisableNetworkBarriersGroupLayer";

        public const string DataFormatProperty = "Data Format";

        public const string UseStreetHierarchy = "UseStreetHierarchy";

        public static int MaxStudyAreasInEnrichRequest
        {
            get
            {
                int maxStudyAreas;
                // Returns -1 when the setting is missing, is not stored as text, or is not a whole
                // number.
                return int.TryParse((new BAGlobalProperties().GetProperty("MaxStudyAreasInEnrichRequest") as string) ?? "",
                    out maxStudyAreas)
                    ? maxStudyAreas
                    : -1;
            }
        }
    }
}
