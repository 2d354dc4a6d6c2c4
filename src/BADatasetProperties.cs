using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using dalraRa.BAInterfaces;

namespace dalraRa.Common
{
	[ClassInterfaceAttribute(ClassInterfaceType.None)]
	[GuidAttribute("F318AC81-495D-4e18-A749-81F3D35E9AD2")]
	[ComVisible(true)]
	public class BADatasetProperties : IBA9PropertySet, IBADatasetProperties
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BADatasetProperties" /> class,
		/// </summary>
		public BADatasetProperties() 
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="BADatasetProperties" /> class,
        /// </summary>
        /// <param name="datasetID">The dataset id.</param>
        public BADatasetProperties(string datasetID)
		{
			m_datasetID = datasetID;
		}

		/// <summary>
		/// Gets or sets the dataset id
		/// </summary>
		public string DatasetID
		{
			get
			{
				return m_datasetID;
			}
			set
			{
				m_datasetID = value;
			}
		}

		/// <summary>
		/// Gets the property.
		/// </summary>
		/// <param name="paramName">Name of the param.</param>
		/// <returns></returns>
		public object GetProperty(string paramName)
		{
			// get the dataset id
			if ( m_datasetID == "" )
			{
				return null; // not initialized
			}

			// read
			object value = BARegistryUtilities.GetDatasetProperty(m_datasetID, paramName);
			if ( value == null )
			{
				// A missing value comes back as "" and never as null, so callers can cast or
				// compare without a null check.
				value = ""; // empty, not registered for the dataset?
			}	

			return value;
		}

		/// <summary>
		/// Sets the property.
		/// </summary>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="paramValue">The param value.</param>
		/// <returns></returns>
		public bool SetProperty(string paramName, object paramValue)
		{
			// get the dataset id
			if ( m_datasetID == "" )
			{
				return false; // not initialized
			}

			// write
			return BARegistryUtilities.SetDatasetProperty(m_datasetID, paramName, paramValue);
		}

		/// <summary>
		/// The backing dataset id property
		/// </summary>
		protected string m_datasetID = "";
	}
}
