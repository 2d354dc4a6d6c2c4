/*
 * Holds the metadata of one generated report (general info, images, data and join tables, sub-item
 * types, exported files, subtitle and version) and stores it as XML in a metadata.xml file inside
 * the report folder. Loading and saving both record the folder of the file in FolderPath, which is
 * not written to the XML. A report can also be built from template metadata, which copies the
 * title, the file name and the table list. The IReportMetadata members hand out wrapper
 * collections that hold the same lists as the public properties, so changes made through the COM
 * interface change this object.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

using BAInterfaces;
using dalraRa.BAInterfaces;
using esriBA.Core;
using esriBA.Datasets;
using esriBA.Extensions;
using ESRI.ArcGIS.esriSystem;

using ESRI.ArcGIS.Geodatabase;

namespace dalraRa.Common
{
	//====================================================================================
	/// <summary>
	/// Summary description for ReportMetadata.
	/// </summary>
	[GuidAttribute("B9C9DF81-5822-4939-9AB8-E195E7CF6AE4")]
	[ComVisible(true)]
	[System.Xml.Serialization.XmlRoot("ReportMetadata")]
	public class ReportMetadata : SessionParameters, BAInterfaces.IReportMetadata
	{
		/// <summary>
		/// File name joined to a folder path by both Deserialize and Serialize.
		/// </summary>
		public const string DEFAULT_METADATA_FILENAME = "metadata.xml";
		/// <summary>
		/// Format pattern with one placeholder; for example string.Format with 3 gives "join3".
		/// </summary>
		public const string JOIN_TABLE_NAME_PATTERN = "join{0}";
		/// <summary>
		/// Set only by the template constructor; being private it is not serialized, so it stays
		/// null on an object read from XML.
		/// </summary>
		private IReportTemplateMetadata m_templateMeta;
		/// <summary>
		/// Set by the template constructor, by the FolderPath setter, and by every load or save to
		/// the directory of the XML file; it is kept out of the XML.
		/// </summary>
		private string m_folderPath;
		//==========================================================
        #region Nested types: ReportInfo, ImageInfo
		//==========================================================
		/// <summary>
		/// Returns report general information 
		/// </summary>
		public class ReportInfo : BAInterfaces.IReportInfo2
		{
            private string m_title;
            private string m_TemplateName;
            /// <summary>
            /// Stays "Report.rpt" when the XML has no filename attribute and no template supplied a
            /// name.
            /// </summary>
            private string m_filename = "Report.rpt";

		    [System.Xml.Serialization.XmlAttribute("filename")]
			public string FileName
			{
				get {return m_filename;}
				set {m_filename=value;}
			}
            [System.Xml.Serialization.XmlAttribute("title")]
            public string Title
			{
				get {return m_title;}
				set {m_title=value;}
			}
            [System.Xml.Serialization.XmlAttribute("TemplateName")]
            public string TemplateName
            {
                get { return m_TemplateName; }
                set { m_TemplateName = value; }
            }
            /// <summary>
            /// With DefaultValue(false) the serializer omits the attribute when the value is false,
            /// and an absent attribute reads back as false.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute]
            [System.ComponentModel.DefaultValue(false)]
            public bool Stitched { get; set; }

            [System.Xml.Serialization.XmlAttribute]
            [System.ComponentModel.DefaultValue(false)]
            public bool FromOnline { get; set; }

            /// <summary>
            /// Forwards to FileName, so both names read and write the same field; XmlIgnore keeps a
            /// second copy of the attribute out of the XML.
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public string Filename
            {
                get { return FileName; }
                set { FileName = value; }
            }
		}
		//==========================================================
		/// <summary>
		/// Returns image information
		/// </summary>
		public class ImageInfo : BAInterfaces.IImageInfo2
		{
            private string m_filename;
            private string m_suppressCondition;
            private string m_imageObjectName;
            /// <summary>
            /// Int attributes are written even when zero; a missing attribute leaves the value at 0
            /// after loading.
            /// </summary>
            private int m_imageWidth;
            private int m_imageHeight;

            [System.Xml.Serialization.XmlAttribute("filename")]
			public string FileName
			{
				get {return m_filename;}
				set {m_filename=value;}
			}
            /// <summary>
            /// Written as a child element rather than an attribute; a null condition produces no
            /// element.
            /// </summary>
            [System.Xml.Serialization.XmlElement("SuppressCondition")]
			public string SuppressCondition
			{
				get {return m_suppressCondition;}
				set {m_suppressCondition=value;}
			}

            [System.Xml.Serialization.XmlAttribute("Name")]
			public string ImageObjectName
			{
				get {return m_imageObjectName;}
				set {m_imageObjectName=value;}
			}
			
            [System.Xml.Serialization.XmlAttribute("Width")]
			public int Width
			{
				get {return m_imageWidth;}
				set {m_imageWidth=value;}
			}
			[System.Xml.Serialization.XmlAttribute("Height")]
			public int Height
			{
				get {return m_imageHeight;}
				set {m_imageHeight=value;}
			}
            /// <summary>
            /// Runtime-only data; it is never written, so it is null on every image read from XML.
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public IStream BitmapStream { get; set; }
		}
		// IImageInfo
		//==========================================================
		/// <summary>
		/// Responsible for operating with the ImageInfo type objects  
		/// </summary>
		public class ImageInfos : BAInterfaces.IImageInfos2
		{
			/// <summary>
			/// The list passed to the constructor, not a copy; Add and Remove change the owner's
			/// list, such as ReportMetadata.Images.
			/// </summary>
			private System.Collections.ArrayList m_array;

			public ImageInfos(System.Collections.ArrayList imageInfos)
			{
				m_array = imageInfos;
			}
			/// <summary>
			/// No type check is done here; GetByName later casts each element to IImageInfo2 in its
			/// loop.
			/// </summary>
			public void Add(BAInterfaces.IImageInfo pVal)
			{
				m_array.Add(pVal);
			}
			/// <summary>
			/// Returns a new, empty ImageInfo that is not yet in the list; the caller must pass it
			/// to Add.
			/// </summary>
			public IImageInfo CreateItem()
			{
				return new ReportMetadata.ImageInfo();
			}
			public int Count
			{
				get {return m_array.Count;}
			}
            /// <summary>
            /// Returns null instead of throwing when the index is out of range or the element does
            /// not cast to IImageInfo.
            /// </summary>
            public BAInterfaces.IImageInfo this[int idx]
			{
			    get
			    {
			        try
                    {
                        return (BAInterfaces.IImageInfo)m_array[idx];
                    }
                    catch
                    {
                    }
			        return null;
			    }
			}
			public void Remove(int idx)
			{
				m_array.RemoveAt(idx);
			}
			public void RemoveAll()
			{
				m_array.Clear();
			}
            /// <summary>
            /// Unlike the indexer, a bad index throws ArgumentOutOfRangeException; only an element
            /// of the wrong type gives null, through the as cast.
            /// </summary>
            public BAInterfaces.IImageInfo GetItem(int idx)
			{
				return m_array[idx] as BAInterfaces.IImageInfo;
			}
            /// <summary>
            /// Linear, case-sensitive search that returns the first image whose object name
            /// matches, or null if none does.
            /// </summary>
            public BAInterfaces.IImageInfo GetByName(string name)
            {
                foreach (IImageInfo2 ii in m_array)
                {
                    if (ii.ImageObjectName == name)
                        return ii;
                }
                return null;
            }
            #region IImageInfos Members

            /// <summary>
            /// Both explicit interface indexers forward to the public indexer, so they also return
            /// null on failure.
            /// </summary>
            IImageInfo BAInterfaces.IImageInfos2.this[int a]
            {
                get { return this[a]; }
            }

            #endregion
            #region IImageInfos members Members

            IImageInfo BAInterfaces.IImageInfos.this[int a]
            {
                get { return this[a]; }
            }

            #endregion
        }
        //==========================================================
        /// <summary>
        /// Supported Sub-Item information
        /// </summary>
        public class SupportedTypeInfo : ISupportedTypeInfo
        {
            private string m_fileName;
            private esriBAExtType m_type;

            /// <summary>
            /// The parameterless constructor lets XmlSerializer create items while loading.
            /// </summary>
            public SupportedTypeInfo() {}

            public SupportedTypeInfo(string fileName, esriBAExtType type)
            {
                m_fileName = fileName;
                m_type = type;
            }

            [System.Xml.Serialization.XmlElement(typeof(string), ElementName = "FileName")]
            public string FileName
            {
                get { return m_fileName; }
                set { m_fileName = value; }
            }

            /// <summary>
            /// XmlSerializer writes the enum as the text of its member name, not as a number.
            /// </summary>
            [System.Xml.Serialization.XmlElement(ElementName = "Type")]
            public esriBAExtType Type
            {
                get { return m_type; }
                set { m_type = value; }
            }

            [System.Xml.Serialization.XmlIgnore]
            public string Filename
            {
                get { return FileName; }
                set { FileName = value; }
            }
        }

        /// <summary>
        /// Responsible for operating with the SupportedTypeInfo type objects  
        /// </summary>
        public class SupportedTypeInfos : ISupportedTypeInfos
        {
            /// <summary>
            /// The same list as ReportMetadata.SubItemInfos, shared rather than copied.
            /// </summary>
            private System.Collections.Generic.List<SupportedTypeInfo> m_array;

            public SupportedTypeInfos(
                System.Collections.Generic.List<SupportedTypeInfo> stInfos)
            {
                m_array = stInfos;
            }
            /// <summary>
            /// The as cast turns any other ISupportedTypeInfo implementation into a null entry in
            /// the list.
            /// </summary>
            public void Add(ISupportedTypeInfo pVal)
            {
                m_array.Add(pVal as SupportedTypeInfo);
            }
            public ISupportedTypeInfo CreateItem()
            {
                return new ReportMetadata.SupportedTypeInfo();
            }
            public int Count
            {
                get { return m_array.Count; }
            }
            /// <summary>
            /// Catches an out-of-range index and returns null; GetItem below lets the exception
            /// through instead.
            /// </summary>
            public BAInterfaces.ISupportedTypeInfo this[int idx]
            {
                get
                {
                    try
                    {
                        return m_array[idx];
                    }
                    catch
                    {
                    }
                    return null;
                }
            }
            ISupportedTypeInfo ISupportedTypeInfos.this[int a]
            {
                get { return this[a]; }
            }
            public void Remove(int idx)
            {
                m_array.RemoveAt(idx);
            }
            public void RemoveAll()
            {
                m_array.Clear();
            }
            public BAInterfaces.ISupportedTypeInfo GetItem(int idx)
            {
                return m_array[idx];
            }
        }

        /// <summary>
        /// Information about a report exported to a file
        /// </summary>
        public struct ExportedReport
        {
            [System.Xml.Serialization.XmlAttribute("format")]
            public string Format { get; set; }

            [System.Xml.Serialization.XmlAttribute("file")]
            public string FileName { get; set; }

            [System.Xml.Serialization.XmlAttribute("style")]
            public string Style { get; set; }
        }
        #endregion
        //==========================================================
        #region Constructor
        //==========================================================
		public ReportMetadata()
		{
		}

        /// <summary>
        /// Field initializers run before this body, so Report already holds a ReportInfo when its
        /// title and file name are set. A null templateMeta throws at the first access.
        /// </summary>
        public ReportMetadata(IReportTemplateMetadata templateMeta, string folderPath)
        {
            m_templateMeta = templateMeta;
            Report.Title = templateMeta.TemplateInfo.Title;
            Report.FileName = templateMeta.TemplateInfo.FileName;
            m_folderPath = folderPath;

            // Replaces Tables with copies of the template's header and data tables.
            SetTables(templateMeta);
        }
        #endregion
        //==========================================================
        #region Public Members
        //==========================================================
        /// <summary>
        /// Returns/Sets report general information
        /// </summary>
        [System.Xml.Serialization.XmlElement("Report")]
        public ReportInfo Report
        {
            get { return m_reportInfo; }
            set { m_reportInfo = value; }
        }

        /// <summary>
        /// Initialized together with the other fields, before any constructor body runs, so Report
        /// is never null unless it is set to null.
        /// </summary>
        private ReportInfo m_reportInfo = new ReportInfo();

        /// <summary>
        /// Returns/Sets images used by report
        /// </summary>
        [System.Xml.Serialization.XmlElement(typeof(ImageInfo), ElementName = "Image")]
        public System.Collections.ArrayList Images
        {
            get { return m_images; }
            set { m_images = value; }
        }
        /// <summary>
        /// Only ImageInfo items can be written, because the XmlElement mapping names just that
        /// type; items appear directly as Image elements with no wrapper.
        /// </summary>
        private System.Collections.ArrayList m_images = new System.Collections.ArrayList();

        /// <summary>
        /// Returns/Sets data tables used by report
        /// </summary>
        [System.Xml.Serialization.XmlElement(typeof(ReportTemplateMetadata.ReportTableInfo), ElementName = "Table")]
        public System.Collections.ArrayList Tables
        {
            get { return m_tables; }
            set { m_tables = value; }
        }
        /// <summary>
        /// Tables and JoinTableInfos hold the same item type but are written as separate "Table"
        /// and "JoinTable" element lists.
        /// </summary>
        private System.Collections.ArrayList m_tables = new System.Collections.ArrayList();


        /// <summary>
        /// Returns join table info, used by report
        /// </summary>
        [System.Xml.Serialization.XmlElement(typeof(ReportTemplateMetadata.ReportTableInfo), ElementName = "JoinTable")]
        public System.Collections.ArrayList JoinTableInfos
        {
            get { return m_joinTables; }
            set { m_joinTables = value; }
        }
        private System.Collections.ArrayList m_joinTables = new System.Collections.ArrayList();

        /// <summary>
        /// Returns/Sets supported sub-item information
        /// </summary>
        [System.Xml.Serialization.XmlElement(typeof(SupportedTypeInfo), ElementName = "SubItemsInfo")]
        public System.Collections.Generic.List<SupportedTypeInfo> SubItemInfos
        {
            get { return m_subItemsInfo; }
            set { m_subItemsInfo = value; }
        }
        private System.Collections.Generic.List<SupportedTypeInfo> m_subItemsInfo =
            new System.Collections.Generic.List<SupportedTypeInfo>();

        /// <summary>
        /// String containing run-time generated subtitle for report
        /// </summary>
        [System.Xml.Serialization.XmlElement(typeof(string), ElementName = "SubTitle")]
        public string SubTitle
        {
            get { return m_subTitle; }
            set { m_subTitle = value; }      
        }
        /// <summary>
        /// An empty default means a new report writes an empty SubTitle element instead of none.
        /// </summary>
        private string m_subTitle = "";

        [System.Xml.Serialization.XmlElement(typeof(string), ElementName = "Version")]
        public string Version
        {
            get { return m_version; }
            set { m_version = value; }
        }
        private string m_version = "";

        /// <summary>
        /// Get-only, yet XmlSerializer still fills it on load by adding to the existing list;
        /// entries are structs, so changing a fetched entry does not change the list.
        /// </summary>
        public System.Collections.Generic.List<ExportedReport> ExportedReports
        {
            get { return m_exportedReports; }
        }
        /// <summary>
        /// Initial capacity of one; the list grows when more exports are added.
        /// </summary>
        private System.Collections.Generic.List<ExportedReport> m_exportedReports =
            new System.Collections.Generic.List<ExportedReport>(1);

        [System.Xml.Serialization.XmlIgnore]
	    public string FolderPath
	    {
	        get { return m_folderPath; }
	        set { m_folderPath = value; }
	    }

        /// <summary>
        /// Clears Tables, then appends header tables followed by data tables, copying only Name and
        /// FileName into new objects. For example, 2 header and 3 data tables give 5 entries,
        /// header tables first.
        /// </summary>
        public void SetTables(IReportTemplateMetadata templateMeta)
        {
            Tables.Clear();

            IReportTableInfos tis = templateMeta.HeaderTableInfos;
            for (int i = 0; i < tis.Count; i++)
            {
                IReportTableInfo ti = tis[i];
                IReportTableInfo ii = new ReportTemplateMetadata.ReportTableInfo();
                ii.Name = ti.Name;
                ii.FileName = ti.FileName;
                Tables.Add(ii);
            }
            tis = templateMeta.DataTableInfos;
            for (int i = 0; i < tis.Count; i++)
            {
                IReportTableInfo ti = tis[i];
                IReportTableInfo ii = new ReportTemplateMetadata.ReportTableInfo();
                ii.Name = ti.Name;
                ii.FileName = ti.FileName;
                Tables.Add(ii);
            }
        }


        /// <summary>
        /// Returns list of all mdb and gdb tables from Folder Path
        /// </summary>
        private System.Collections.ArrayList GetAllTables()
        {
            // Collects tables from each .mdb file directly in FolderPath (subfolders are not
            // searched), then from FolderPath opened as a file geodatabase.
            System.Collections.ArrayList tables = new System.Collections.ArrayList();

            // FolderPath must be set first; Directory.GetFiles throws on a null path.
            string folderPath = FolderPath; // path to main folder for table search
            // Mdb tables
            string[] mdbFiles = Directory.GetFiles(folderPath, "*.mdb");
            BACommonInterfacesLib.IBAWorkspaceFactoryProvider wsp = new BABusinessObjectsLib.BAWorkspaceFactoryProviderClass();
            IWorkspaceFactory pWorkspaceFactory = wsp.GetWorkspaceFactory(BACommonInterfacesLib.esriBAWorkspaceFactoryTypes.esriBAMDBWorkspaceFactory);
            foreach (string fil in mdbFiles)
            {
                IWorkspace pWorkspace = pWorkspaceFactory.OpenFromFile(fil, 0);
                IEnumDatasetName pEnumDatasetName = pWorkspace.get_DatasetNames(esriDatasetType.esriDTTable);
                IDatasetName pDatasetName = pEnumDatasetName.Next();
                while (pDatasetName != null)
                {
                    ReportTemplateMetadata.ReportTableInfo ti = new ReportTemplateMetadata.ReportTableInfo();
                    ti.Name = pDatasetName.Name;
                    ti.FileName = System.IO.Path.GetFileName(fil);
                    // For table T in sales.mdb this gives Name "T" and FileName "sales.mdb\T".
                    ti.FileName = ti.FileName + "\\" + pDatasetName.Name;
                    tables.Add(ti);
                    pDatasetName = pEnumDatasetName.Next();
                }
            }

            // File GDB tables
            IWorkspaceFactory pWorkspaceFactory2 = wsp.GetWorkspaceFactory(BACommonInterfacesLib.esriBAWorkspaceFactoryTypes.esriBAFileGDBWorkspaceFactory);
            IWorkspace pWorkspace2 = pWorkspaceFactory2.OpenFromFile(folderPath, 0); // FolderPath
            IEnumDatasetName pEnumDatasetName2 = pWorkspace2.get_DatasetNames(esriDatasetType.esriDTTable);
            IDatasetName pDatasetName2 = pEnumDatasetName2.Next();
            while (pDatasetName2 != null)
            {
                ReportTemplateMetadata.ReportTableInfo ti = new ReportTemplateMetadata.ReportTableInfo();
                ti.Name = pDatasetName2.Name;
                // Geodatabase tables get the table name plus ".dbf" as FileName; for table T this
                // is "T.dbf".
                ti.FileName = pDatasetName2.Name + ".dbf";
                tables.Add(ti);
                pDatasetName2 = pEnumDatasetName2.Next();
            }

            return tables;
        }

        public void RefreshTableLinksAndTitle()
        {
        }

        #endregion
        //==========================================================
        #region Serialization to file
        //==========================================================
        /// <summary>
        /// Uses path to folder to create full name for file where metadata is stored.
        /// </summary>
        public static ReportMetadata Deserialize(string folderPath)
        {
            // Null or empty folders are rejected before Path.Combine is called.
            if (folderPath == null || folderPath == "")
                throw new BAException("Invalid path to metadata folder");
            string path = System.IO.Path.Combine(folderPath, DEFAULT_METADATA_FILENAME);
            return DeserializeFromFile(path);
        }
        /// <summary>
        /// Deserializes ReportMetadata object from specified xml file
        /// </summary>
        public static ReportMetadata DeserializeFromFile(string xmlFileName)
        {
            try
            {
                System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(ReportMetadata));
                TextReader tr = new StreamReader(xmlFileName);
                ReportMetadata obj = ser.Deserialize(tr) as ReportMetadata;
                // Records the file's directory, e.g. "reports\r1\metadata.xml" gives "reports\r1",
                // so later table lookups can resolve against it.
                obj.m_folderPath = Path.GetDirectoryName(xmlFileName);
                tr.Close();
                return obj;
            }
            catch (BAException ex) { throw new BAException(ex.Message, ex); }
            catch (System.Exception ex) { throw new BAException("Can't load report metadata", ex); }
        }
        /// <summary>
        /// Uses path to folder to create full name for file to store metadata.
        /// </summary>
        public void Serialize(string folderPath)
        {
                if (folderPath == null || folderPath == "")
                    throw new BAException("Invalid path to metadata folder");
                // Creates the folder if needed, so saving to a new report folder does not fail on
                // a missing directory.
                if (!System.IO.Directory.Exists(folderPath))
                    System.IO.Directory.CreateDirectory(folderPath);
                string path = System.IO.Path.Combine(folderPath, DEFAULT_METADATA_FILENAME);
                SerializeToFile(path);
        }
        /// <summary>
        /// Serializes ReportMetadata object to specified xml file
        /// </summary>
        public void SerializeToFile(string xmlFileName)
        {
            // Timestamps change before the write is tried, so they stay updated in memory even if
            // the write fails.
            LastModificationTime = Utilities.GetCurrentDateTimeString();
            // Only an empty CreationTime is filled, so the first save sets it equal to
            // LastModificationTime and later saves leave it unchanged.
            if (CreationTime == string.Empty)
                CreationTime = LastModificationTime;

            try
            {
                System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(this.GetType());
                TextWriter tw = new StreamWriter(xmlFileName);
                ser.Serialize(tw, this);
                // The folder path is updated only after Serialize has returned without an
                // exception.
                m_folderPath = Path.GetDirectoryName(xmlFileName);
                tw.Close();
            }
            catch (BAException ex) { throw new BAException(ex.Message, ex); }
            catch (System.Exception ex) { throw new BAException("Can't save report metadata", ex); }
        }
        #endregion

        #region IReportMetadata Members

        /// <summary>
        /// Every access creates a new wrapper around the same list, so an image added through it
        /// shows up in Images.
        /// </summary>
        IImageInfos BAInterfaces.IReportMetadata.Images
        {
            get { return new ImageInfos(Images); }
        }

        IReportTableInfos BAInterfaces.IReportMetadata.JoinTableInfos
        {
            // Join tables and data tables are both exposed through the same
            // ReportTableInfoCollection wrapper type, each around its own list.
            get { return new ReportTemplateMetadata.ReportTableInfoCollection(JoinTableInfos); }
        }

        ISupportedTypeInfos BAInterfaces.IReportMetadata.SubItemInfos
        {
            get { return new SupportedTypeInfos(SubItemInfos); }
        }

        IReportTableInfos BAInterfaces.IReportMetadata.Tables
        {
            get { return new ReportTemplateMetadata.ReportTableInfoCollection(Tables); }
        }
        /// <summary>
        /// Returns the same ReportInfo object, so changes through the interface go into the saved
        /// metadata.
        /// </summary>
        IReportInfo BAInterfaces.IReportMetadata.Report
        {
            get { return Report; }
        }

        /// <summary>
        /// These explicit members forward to the CreationTime, LastModificationTime and Comments
        /// members inherited from SessionParameters.
        /// </summary>
        string BAInterfaces.IReportMetadata.CreationTime
        {
            get
            {
                return CreationTime;
            }
            set
            {
                CreationTime = value;
            }
        }

        string BAInterfaces.IReportMetadata.LastModificationTime
        {
            get
            {
                return LastModificationTime;
            }
            set
            {
                LastModificationTime = value;
            }
        }

        string BAInterfaces.IReportMetadata.Comments
        {
            get
            {
                return Comments;
            }
            set
            {
                Comments = value;
            }
        }

        #endregion
    }
}
