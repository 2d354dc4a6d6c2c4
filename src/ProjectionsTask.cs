using System;
using BACommonInterfacesLib;
using ESRI.ArcGIS.Geometry;

namespace dalraRa.Common
{
	/// <summary>
	/// Class that reads projection information from the dataset definition file.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class ProjectionsTask
	{
		/// <summary>
		///  Class that defines projection information 
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		public class ProjectionInfo 
		{
			// default is decimal degrees
			internal string m_type = "";
			internal int m_ID = -1;
			internal string m_centralMeridian = "Center";
			internal string m_standardParallel1 = "Center";
			internal string m_standardParallel2 = "Center";
			internal double m_falseX;
			internal double m_falseY;
			internal double m_scaleFactor = 1000000;
			internal string m_displayName = "";

            /// <summary>
            /// Gets the Type of projection.
            /// </summary>
			public string Type
			{
				get { return m_type;}
			}

            /// <summary>
            /// Gets the ID of projection.
            /// </summary>
			public int ID
			{
				get {return m_ID;}
			}

            /// <summary>
            /// Gets the central meridian of projection.
            /// </summary>
			public string CentralMeridian
			{
				get {return m_centralMeridian;}
			}

            /// <summary>
            /// Gets the First standard parallels of projection.
            /// </summary>
			public string StandardParallel1
			{
				get {return m_standardParallel1;}
			}

            /// <summary>
            /// Gets the Second standard parallels of projection.
            /// </summary>
			public string StandardParallel2
			{
				get {return m_standardParallel2;}
			}

            /// <summary>
            /// Gets the False X of projection.
            /// </summary>
			public double FalseX
			{
				get {return m_falseX;}
			}

            /// <summary>
            /// Gets the False Y of projection.
            /// </summary>
			public double FalseY
			{
				get {return m_falseY;}
			}

            /// <summary>
            /// Gets the Scale factor of projection.
            /// </summary>
			public double ScaleFactor
			{
				get {return m_scaleFactor;}
			}

            /// <summary>
            /// Gets the Display Name of projection.
            /// </summary>
			public string DisplayName
			{
				get {return m_displayName;}
			}
		}

		/// <summary>
		/// Both instances stay at their field defaults (empty type, ID -1) when the constructor
		/// gets a null task, so callers see "no settings" rather than null.
		/// </summary>
		private ProjectionInfo m_defaultProj = new ProjectionInfo();
		private ProjectionInfo m_smallScaleProj = new ProjectionInfo();

		/// <summary>
		/// Class constructor that reads ProjectionsTask information from the dataset definition file.
		/// </summary>
		/// <param name="task">IDSTask object from dataset.</param>
		public ProjectionsTask(IDSTask task)
		{
			if (task == null)
				return;

			IDSArrayProperties taskArrayProperties = (IDSArrayProperties)task.ArrayProperties;

			// Each call replaces the field with a fresh ProjectionInfo, so a missing property name
			// yields defaults rather than keeping a previous value.
			ReadProjInfoFromDS(taskArrayProperties, "SmallScaleSRParams", out m_smallScaleProj);
			ReadProjInfoFromDS(taskArrayProperties, "DefaultSRParams", out m_defaultProj);

		}

		/// <summary>
		/// Only the first complex property of the named array is read; further entries are ignored.
		/// </summary>
		void ReadProjInfoFromDS(IDSArrayProperties arrayProps, string srParamsName, out ProjectionInfo projInfo)
        {
            // Initialize projection params members to default values
            projInfo = new ProjectionInfo();

            IDSArrayProperty defaultSRParamsProp = arrayProps.GetPropertyByName(srParamsName);
            if (defaultSRParamsProp != null)
            {
                IDSComplexProperty prop = defaultSRParamsProp.GetProperty(0);
                if (prop != null)
                {
                    // setting defaults for projection types
                    string val = prop.SimpleProperties.GetValueByName("Type");
                    if (val != null)
                        projInfo.m_type = val;

                    double defFalseX, defFalseY, defScale;
                    // The type must be set before the defaults are chosen, because projected and
                    // geographic systems get different false origins and scale factors.
                    if (projInfo.m_type == "Projected")
                    {
                        defFalseX = 0;
                        defFalseY = 0;
                        // Projected defaults: origin at 0,0 with 1,000,000,000 units per map unit.
                        defScale = Convert.ToDouble(1000000000);
                    }
                    else
                    {
                        // Geographic defaults: origin at -180,-90 so every longitude and latitude
                        // is non-negative, with 1,000,000 units per degree.
                        defFalseX = -180;
                        defFalseY = -90;
                        defScale = Convert.ToDouble(1000000);
                    }

                    // assignment from the file if the same properties are there
                    // ID
                    projInfo.m_ID = ParseID(prop.SimpleProperties.GetValueByName("ID"));

                    // properties that will only work for Projected system
                    val = prop.SimpleProperties.GetValueByName("CentralMeridian");
                    if (val != null)
                        projInfo.m_centralMeridian = val;

                    val = prop.SimpleProperties.GetValueByName("StandardParallel1");
                    if (val != null)
                        projInfo.m_standardParallel1 = val;

                    val = prop.SimpleProperties.GetValueByName("StandardParallel2");
                    if (val != null)
                        projInfo.m_standardParallel2 = val;

                    val = prop.SimpleProperties.GetValueByName("FalseX");
                    if (val == string.Empty)
                        val = null;
                    projInfo.m_falseX = val == null ? defFalseX : Convert.ToDouble(val, System.Globalization.CultureInfo.InvariantCulture);

                    val = prop.SimpleProperties.GetValueByName("FalseY");
                    if (val == string.Empty)
                        val = null;
                    projInfo.m_falseY = val == null ? defFalseY : Convert.ToDouble(val, System.Globalization.CultureInfo.InvariantCulture);
                    
                    val = prop.SimpleProperties.GetValueByName("ScaleFactor");
                    if (val == string.Empty)
                        val = null;
                    // The ScaleFactor read here replaces the field's own default of 1,000,000 in
                    // every case.
                    projInfo.m_scaleFactor = val == null ? defScale : Convert.ToDouble(val, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }

		#region public properties
		/// <summary>
		/// Gets the ProjectionInfo that was read from the dataset definition file for default projection.
		/// </summary>
		public ProjectionInfo DefaultProjectionInfo
		{
			get {return m_defaultProj;}
		}

		/// <summary>
		/// Gets the ProjectionInfo that was read from the dataset definition file for small scale projection.
		/// </summary>
		public ProjectionInfo SmallScaleProjectionInfo
		{
			get {return m_smallScaleProj;}
		}
		#endregion

		#region private methods
		/// <summary>
		/// Parses projection ID.
		/// </summary>
		/// <param name="IDString">ID to parse.</param>
		/// <returns></returns>
        int ParseID(string IDString)
        {
            if(IDString==null)
                return -1;   
            int dsParamID=-1;
            try
            {
                // Enum.Parse also accepts plain numeric strings, so a numeric ID parses at this
                // first step whatever its value.
                dsParamID = (int) Enum.Parse(typeof(esriSRProjCSType), IDString,true);
            } catch {}
            if(dsParamID == -1)
            {
                try
                {
                    dsParamID = (int) Enum.Parse(typeof(esriSRProjCS2Type), IDString, true);
                }
                catch {}
            }
            if(dsParamID == -1)
            {
                try
                {
                    dsParamID = (int) Enum.Parse(typeof(esriSRProjCS3Type), IDString, true);
                }
                catch {}
            }
            if(dsParamID == -1)
            {
                try
                {
                    dsParamID = (int) Enum.Parse(typeof(esriSRProjCS4Type), IDString, true);
                }
                catch {}
            }
            if(dsParamID == -1)
            {
                try
                {
                    dsParamID = (int) Enum.Parse(typeof(esriSRGeoCSType), IDString, true);
                }
                catch {}
            }
            if(dsParamID == -1)
            {
                try
                {
                    dsParamID = (int) Enum.Parse(typeof(esriSRGeoCS2Type), IDString, true);
                }
                catch {}
            }
            if(dsParamID == -1)
            {
                try
                {
                    dsParamID = (int) Enum.Parse(typeof(esriSRGeoCS3Type), IDString, true);
                }
                catch {}
            }
            return dsParamID;
		}
		#endregion private methods
	}  // ProjectionsTask
}
