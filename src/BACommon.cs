/*
 * Holds the XML-serializable metadata for a territory folder and the sub-reports attached to it.
 * SubReport keeps its parameters in an ArcObjects property set, which XmlSerializer cannot write
 * directly, so they go through a nested wrapper that flattens them into name/value pairs on write
 * and builds a fresh property set on read. SubReportCollection is a typed list that also keeps a
 * hash index by folder name, updated from the CollectionBase hooks so list and index stay in step.
 * TerritoryMetadata reads and writes metadata.xml in a folder, storing layer paths inside that
 * folder as bare file names on disk and turning them back into absolute paths in memory.
 */
using System;
using ESRI.ArcGIS;
using System.IO;
using System.Xml.Serialization;
using ESRI.ArcGIS.esriSystem;
using System.Runtime.InteropServices;
using System.Collections;
using System.Windows.Forms;


namespace dalraRa.Common
{	
	[XmlRoot("SubReport")]
	[ComVisible(false)]
	public class SubReport
	{
		private SourceTypes m_sourceType;
		private bool m_generatedSuccessfully = false;
		
		/// <summary>
		/// Live parameter store, skipped by XmlSerializer through Parameters and written only
		/// through XMLParameters below.
		/// </summary>
		private IPropertySet m_propSet = new PropertySetClass(); 
		private string m_sourceName = "";
		private string m_folderName = "";
		private string m_project="";

		public SubReport()
		{
		}

		public SubReport(string folderName,  string sourceName, SourceTypes sourceType)
		{
			m_folderName = folderName;
			m_sourceName = sourceName;
			m_sourceType = sourceType;
		}

		[XmlIgnore]
		public IPropertySet Parameters
		{
			get
			{
				return m_propSet;
			}
			set
			{
				m_propSet = value;
			}
		}

		[XmlAttribute("sourceName")]
		public string SourceName
		{
			get
			{
				return m_sourceName;
			}
			set
			{
				m_sourceName = value;
			}
		}

		[XmlAttribute("sourceType")]
		public SourceTypes SourceType
		{
			get
			{
				return m_sourceType;
			}
			set
			{
				m_sourceType = value;
			}
		}

		
		[XmlAttribute("folderName")]
		public string FolderName
		{
			get
			{
				return m_folderName;
			}
			set
			{
				m_folderName = value;
			}
		}

		[XmlAttribute("project")]
		public string Project
		{
			get
			{
				return m_project;
			}
			set
			{
				m_project = value;
			}
		}
		
		

			

		[XmlAttribute("generatedSuccessfully")]
		public bool GeneratedSuccessfully
		{
			get
			{
				return m_generatedSuccessfully;
			}
			set
			{
				m_generatedSuccessfully = value;
			}
		}

		/// <summary>
		/// Serialization bridge for m_propSet: the serializer reads this on write and assigns it on
		/// read.
		/// </summary>
		[XmlElement("Parameters")]
		public PropertySetXMLWraper XMLParameters
		{
			get
			{
				// Builds a new snapshot on every get, so changes made to the returned wrapper do
				// not reach m_propSet.
				return new PropertySetXMLWraper(m_propSet);
			}
			set
			{
				// Replaces the whole property set rather than merging into the existing one.
				m_propSet = value.GetPropertySet();
			}
		}

		/// <summary>
		/// Wraper for serialization XML. IPropertySet does not support Add method and we need it for serialization.
		/// </summary>
		[ComVisible(false)]
			public class PropertySetXMLWraper
		{
			/// <summary>
			/// Holds PSPair items; the XmlElement mapping below writes each one as a Parameter
			/// element.
			/// </summary>
			private ArrayList m_psColl;
			public PropertySetXMLWraper()
			{
				m_psColl = new ArrayList();
			}

			public PropertySetXMLWraper(IPropertySet parameters)
			{
				m_psColl = new ArrayList();
				object names;
				object values;
				// GetAllProperties returns two parallel arrays, so names[i] belongs with
				// values[i]; an empty property set gives zero pairs.
				parameters.GetAllProperties(out names, out values);
				object[] nameArray = (object[])names;
				object[] valueArray = (object[])values;
				for (int index = 0; index < nameArray.Length; index++)
					m_psColl.Add(new PSPair(nameArray[index].ToString(), valueArray[index]));
					
			}
			[XmlElement(typeof(PSPair),ElementName = "Parameter")]
				public ArrayList Properties
			{
				get
				{
					return m_psColl;
				}
				set
				{
					m_psColl = value;
				}
			}
			/// <summary>
			/// Rebuilds a property set by setting each stored pair in list order; an empty list
			/// gives an empty set.
			/// </summary>
			public IPropertySet GetPropertySet()
			{
				IPropertySet ps = new PropertySetClass();
				for(int i=0;i<m_psColl.Count;i++)
				{
					PSPair el = (PSPair)m_psColl[i];
					ps.SetProperty(el.Name,el.Value);
				}
				return ps;
			}

			public class PSPair
			{
				private string m_name = "";
				private object m_value = null;
				public PSPair()
				{
				}
				public PSPair(string paramName,object val)
				{
					m_name = paramName;
					m_value = val;
				}
				[XmlAttribute("name")]
				public string Name
				{
					get
					{
						return m_name;
					}
					set
					{
						m_name = value;
					}
				}
				[XmlElement("Value")]
				public object Value
				{
					get
					{
						return m_value;
					}
					set
					{
						m_value = value;
					}
				}
			}
		}		
	}


	[ComVisible(false)]
		public class SubReportCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Index from FolderName to SubReport, filled and emptied only by the On* hooks below so it
		/// mirrors the list. It is keyed by the FolderName seen at insertion, so changing
		/// FolderName on an item already in the collection does not move its key.
		/// </summary>
		private Hashtable m_byFolderName = new Hashtable();
		public SubReportCollection()
		{
		}

		public SubReport this[int index]
		{
			get
			{
				return (SubReport)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public SubReport this[string folderName]
		{
			get
			{
				// Hashtable returns null for a missing key, so an unknown folder name yields null
				// rather than an exception.
				return (SubReport)m_byFolderName[folderName];
			}
		}

		public int Add(SubReport value)
		{
			return List.Add(value);
		}
		
		public int IndexOf(SubReport value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, SubReport value)
		{
			List.Insert(index,value);
		}

		public void Remove(SubReport value)
		{	
			List.Remove(value);
		}
		
		public bool Contains(SubReport value)
		{
			return List.Contains(value);
		}

		public bool Contains(string folderName)
		{
			return m_byFolderName.Contains(folderName); 
		}

		/// <summary>
		/// Runs before CollectionBase stores the item, so throwing here leaves both the list and
		/// the index unchanged.
		/// </summary>
		protected override void OnInsert(int index, Object value)
		{   
			if (!(value is SubReport)) 
			{
				 throw new ArgumentException("value must be of type SubReport.", "value");
			}

			string folderName = ((SubReport)value).FolderName;
			try
			{
				// Hashtable.Add throws on a key already present, which is what enforces one
				// SubReport per FolderName across the collection.
				m_byFolderName.Add(folderName,value);
			}
			catch (ArgumentException Ex)
			{
				throw new ArgumentException("SubReport metadata with FolderName " + folderName + "already exist.", Ex);
			}
		}
		
		protected override void OnRemove(int index, Object value)
		{  
			if (!(value is SubReport)) 
			{
				throw new ArgumentException("value must be of type SubReport.", "value");
			}
			string folderName = ((SubReport)value).FolderName;
			m_byFolderName.Remove(folderName);

		}
		
		/// <summary>
		/// Called when an item is replaced through the int indexer.
		/// </summary>
		protected override void OnSet(int index, Object oldValue, Object newValue)
		{
			if (!(newValue is SubReport)) 
			{
				throw new ArgumentException("newValue must be of type SubReport.", "newValue");
			}
			// The old key is removed before the new one is added, so replacing an item with one
			// that has the same FolderName succeeds instead of clashing with itself.
			string folderName = ((SubReport)oldValue).FolderName;
			m_byFolderName.Remove(folderName);
			
			folderName = ((SubReport)newValue).FolderName;
			try
			{
				m_byFolderName.Add(folderName, newValue);
			}
			catch (ArgumentException Ex)
			{
				throw new ArgumentException("SubReport metadata with FolderName " + folderName + "already exist.", Ex);
			}
		}
		
		/// <summary>
		/// Clear bypasses OnRemove for each item, so the index has to be emptied here.
		/// </summary>
		protected override void OnClearComplete()
		{
			m_byFolderName.Clear();
		}

		protected override void OnValidate(Object value)
		{
			if (!(value is SubReport))
				throw new ArgumentException("value must be of type SubReport."); 
		}
	}


	[XmlRoot("TerritoryMetadata")]
	[ComVisible(false)]
	public class TerritoryMetadata:SessionParameters
	{
		public const string DEFAULT_METADATA_FILENAME = "metadata.xml";
		/// <summary>
		/// Public field serialized as the MainLayer attribute; the MainLayer property wraps it and
		/// is itself ignored by the serializer.
		/// </summary>
		[XmlAttribute("MainLayer")]
		public string m_mainLayer = null; // path to layer
		/// <summary>
		/// Each string is written as a separate AdditionalLayer element.
		/// </summary>
		[XmlElement(typeof(string), ElementName = "AdditionalLayer")]
		public ArrayList m_addLayers = new ArrayList();	// additional layers

		#region Constructors
		public TerritoryMetadata()
		{
		}

		/// <summary>
		/// A bare layer name such as "roads.lyr" with folder "D:\t1" becomes "D:\t1\roads.lyr"; a
		/// name that already has a directory is kept as given.
		/// </summary>
		public TerritoryMetadata(string folder, string MainLayerName)
		{
			MainLayer = MainLayerName;
			SetAbsolutePaths(this, folder);
		}
		#endregion

		#region Properties
		[XmlIgnore]
		public string MainLayer
		{
			get 
			{
				return m_mainLayer;
			}
			set 
			{
				m_mainLayer = value;
			}
		}
		[XmlIgnore]
		public int AdditionalLayersCount
		{
			get
			{
				if (m_addLayers != null)
					return m_addLayers.Count;
				else
					return 0;
			}
		}
		#endregion
		
		#region Methods
		/// <summary>
		/// Returns "" for a null list or an index at or past Count; a negative index is not checked
		/// and reaches ArrayList, which throws.
		/// </summary>
		public string get_AdditionalLayer(int index)
		{
			if (m_addLayers==null)
				return "";
			if (index < m_addLayers.Count)
			{
				return (string)m_addLayers[index];
			}
			else
				return "";
		}

		/// <summary>
		/// Overwrites an existing slot or, for any index at or past Count, appends: with Count 2,
		/// index 5 stores the path at position 2.
		/// </summary>
		public void set_AdditionalLayer(int index, string newPath)
		{
			if (m_addLayers==null)
				m_addLayers = new ArrayList();

			if (index < m_addLayers.Count)
			{
				m_addLayers[index] = newPath;
			}
			else
			{
				//Add in end
				m_addLayers.Add(newPath);
			}
		}

		public void set_AdditionalLayer(string newPath)
		{
			if (m_addLayers==null)
				m_addLayers = new ArrayList();

			m_addLayers.Add(newPath);
		}


		/// <summary>
		/// Deserialize metadata from metadata.xml file in folderPath folder.
		/// </summary>
		/// <param name="folderPath">Path to folder wich contains metadata.xml file. It should be absolute path without trailing separator.</param>
		public static TerritoryMetadata Deserialize(string folderPath)
		{
			string file = null;
			TextReader reader = null;

			// BAException and all other failures leave as BAException, with the original kept as
			// the inner exception.
			try
			{
				if (folderPath == null || folderPath == "")
					throw new BAException("Invalid path to metadata folder = " + folderPath);
				
				file = Path.Combine(folderPath, DEFAULT_METADATA_FILENAME);

				XmlSerializer serializer = new XmlSerializer(typeof(TerritoryMetadata));
				
				reader = new StreamReader(file);
				TerritoryMetadata terrMeta = serializer.Deserialize(reader) as TerritoryMetadata;	
				
				// The list is restored before paths are resolved, so callers always get a non-null
				// m_addLayers even when the file has no AdditionalLayer elements.
				RestoreEmptySections(terrMeta);
				// Bare file names read from disk are resolved against the folder the file was
				// loaded from.
				SetAbsolutePaths(terrMeta, folderPath);

				return terrMeta;
			}
			catch(BAException Ex)
			{
				throw new BAException(Ex.Message, Ex);
			}
			catch(Exception Ex)
			{
				throw new BAException("Can't load TerritoryMetadata, file =  " + file, Ex);
			}
			finally
			{
				if (reader != null)
					reader.Close();
			}

		}

		/// <summary>
		/// Serialize metadata to metadata.xml file 
		/// </summary>
		/// <param name="folderPath">path to folder in which to store metadata.xml file</param>
		public void Serialize(string folderPath)
		{
			Serialize(folderPath, folderPath);
		}
		/// <summary>
		/// Serialize metadata to metadata.xml file in newPath folder.
		/// </summary>
		/// <param name="oldPath">Old path to folder wich contains metadata.xml file. It should be absolute path without trailing separator.</param>
		/// <param name="newPath">New path to folder in which to store metadata.xml file</param>
		public  void Serialize(string oldPath, string newPath)
		{
			//Setting modification time
			LastModificationTime = DateTime.Now.ToLongDateString() + ", " + DateTime.Now.ToLongTimeString();
			//Setting creation time
			if (CreationTime == String.Empty)
				CreationTime = LastModificationTime;
			
			// LastModificationTime and CreationTime are culture-formatted long date and time
			// strings; CreationTime is only filled when still empty.
			string file = null;
			TextWriter writer = null;
			try
			{
				if (newPath == null || newPath == "")
					throw new BAException("Invalid path to metadata folder, path = " + newPath);
				
				// Layer paths whose directory equals oldPath exactly are cut down to file names.
				// With oldPath "C:\t1", "C:\t1\roads.lyr" becomes "roads.lyr" while
				// "C:\other\a.lyr" stays absolute; a trailing separator or a different spelling of
				// oldPath blocks the match.
				SetRelativePaths(oldPath);
				DeleteEmptySections();

				file = Path.Combine(newPath, DEFAULT_METADATA_FILENAME);

				XmlSerializer serializer = new XmlSerializer(this.GetType());
				// StreamWriter overwrites an existing metadata.xml in newPath.
				writer = new StreamWriter(file);
				serializer.Serialize(writer, this);

				// Undoes the pre-write changes on this object. Names that were made relative
				// against oldPath now resolve against newPath, so saving to a new folder treats
				// those layers as living beside the new metadata file.
				RestoreEmptySections(this);
				SetAbsolutePaths(this, newPath);
			}
			catch(BAException Ex)
			{
				throw new BAException(Ex.Message, Ex);
			}
			catch(Exception Ex)
			{
				throw new BAException("Can't save Territory metadata, path = " + file, Ex);
			}
			finally
			{
				if (writer != null)
					writer.Close();
			}
		}

		#region Private Methods
		/// <summary>
		/// Sets an empty list to null before writing; RestoreEmptySections puts an empty list back
		/// afterwards.
		/// </summary>
		private void DeleteEmptySections()
		{
			if (m_addLayers != null && m_addLayers.Count == 0)
				m_addLayers = null;
		}

		private static void RestoreEmptySections(TerritoryMetadata data)
		{
			if (data.m_addLayers == null)
				data.m_addLayers = new ArrayList();
		}

		private void SetRelativePaths(string oldPath)
		{
			if (m_mainLayer != null && Path.GetDirectoryName(m_mainLayer) == oldPath)
				m_mainLayer = Path.GetFileName(m_mainLayer);

			if (m_addLayers == null)
				return;
			
			int count = m_addLayers.Count;
			for(int i=0; i<count; i++)
			{
				if (m_addLayers[i] != null)
					if (Path.GetDirectoryName((string)(m_addLayers[i])) == oldPath)
						m_addLayers[i] = Path.GetFileName((string)m_addLayers[i]);
			}
		}

		private static void SetAbsolutePaths(TerritoryMetadata data, string newPath)
		{
			// Path.GetDirectoryName returns "" only for a bare name, so paths that already have a
			// directory are never rewritten.
			if (data.m_mainLayer != null && Path.GetDirectoryName(data.m_mainLayer)=="")
				data.m_mainLayer = Path.Combine(newPath, data.m_mainLayer);

			if (data.m_addLayers == null)
				return;

			for(int i = 0; i < data.m_addLayers.Count; i++)
			{
				if (data.m_addLayers[i] != null)
					if (Path.GetDirectoryName((string)(data.m_addLayers[i]))=="")
						data.m_addLayers[i] = Path.Combine(newPath, (string)data.m_addLayers[i]);
			}
		}

		#endregion
	
	#endregion
	}


}
