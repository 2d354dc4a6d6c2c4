using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using BAInterfaces;
using esriBA.Core;
using esriBA.Datasets;

namespace dalraRa.Common
{
	//====================================================================================

    public static class ProjectMetadataSerialization
    {
        #region Serialization to file
        //==========================================================
        /// <summary>
        /// Uses path to folder to create full name for file where metadata is stored.
        /// </summary>
        public static ProjectMetadata Deserialize(string folderPath)
        {
            if (folderPath == null || folderPath == "")
                throw new BAException("Invalid path to metadata folder");
            string path = System.IO.Path.Combine(folderPath, "metadata.xml");
            return DeserializeFromFile(path);
        }
        /// <summary>
        /// Deserializes ProjectMetadata object from specified xml file
        /// </summary>
        public static ProjectMetadata DeserializeFromFile(string xmlFileName)
        {
            // The default dataset name is a static value set before reading, so it applies to
            // every ProjectInfo created while this file is deserialized.
            ProjectMetadata.ProjectInfo.DefaultDatasetName = DatasetUtilities.CurrentDatasetID;
            try
            {
                // A pregenerated serializer class is used instead of building one at runtime from
                // the type.
                XmlSerializer ser = new Microsoft.Xml.Serialization.GeneratedAssembly.ProjectMetadataSerializer();
                TextReader tr = new StreamReader(xmlFileName);
                ProjectMetadata obj = ser.Deserialize(tr) as ProjectMetadata;
                obj.FolderPath = Path.GetDirectoryName(xmlFileName);
                tr.Close();
                return obj;
            }
            catch (BAException ex) { throw new BAException(ex.Message, ex); }
            catch (System.Exception ex) { throw new BAException("Can't load report metadata", ex); }
        }
        /// <summary>
        /// Serializes ProjectMetadata object to file in specified folder
        /// </summary>
        public static void Serialize(ProjectMetadata metadata, string folderPath)
        {
            try
            {
                XmlSerializer ser = new Microsoft.Xml.Serialization.GeneratedAssembly.ProjectMetadataSerializer();
                // The time stamp and file writing are handled by ProjectMetadata.Serialize, which
                // receives the serializer and the current time string.
                metadata.Serialize(ser, folderPath, Utilities.GetCurrentDateTimeString());
            }
            catch (BAException ex) { throw new BAException(ex.Message, ex); }
            catch (System.Exception ex) { throw new BAException("Can't save report metadata", ex); }
        }
        #endregion
    }

    /// <summary>
    /// BSG TargetGroupData object
    /// </summary>
    [ComVisible(false)]
    [System.Xml.Serialization.XmlRoot("TargetGroupData")]
    public class TargetGroupDataClass
    {
        private const string DEFAULT_DATA_FILENAME = "data.xml";
        //==========================================================
        #region Nested types: TargetInfo, ClusterInfo
        //==========================================================
        /// <summary>
        /// Nested type TargetInfo
        /// </summary>
        public class TargetInfo
        {
            [System.Xml.Serialization.XmlAttribute("name")]
            public string TargetName;
            [System.Xml.Serialization.XmlElement(typeof(ClusterInfo), ElementName = "Cluster")]
            public System.Collections.ArrayList Clusters = new System.Collections.ArrayList();
        }
        /// <summary>
        /// Nested type ClusterInfo
        /// </summary>
        public class ClusterInfo
        {
            [System.Xml.Serialization.XmlAttribute("code")]
            public string ClusterCode;
            [System.Xml.Serialization.XmlAttribute("name")]
            public string ClusterName;
        }
        #endregion
        //==========================================================
        #region Members
        //==========================================================
        [System.Xml.Serialization.XmlElement(typeof(TargetInfo), ElementName = "Target")]
        public System.Collections.ArrayList Targets = new System.Collections.ArrayList();

        [System.Xml.Serialization.XmlAttribute("SegmentationSystem")]
        public string SegmentationSystem = "";
        #endregion

        public TargetGroupDataClass()
        {
        }
        /// <summary>
        /// Returns array of target names
        /// </summary>
        /// <returns>Array of strings</returns>
        public string[] GetTargetNames()
        {
            string[] names = new string[Targets.Count];
            for (int i=0; i<Targets.Count; i++)
            {
                names[i] = ((TargetInfo)Targets[i]).TargetName;
            }
            return names;
        }
        /// <summary>
        /// Returns array of cluster codes for specified target group
        /// </summary>
        /// <returns>Array of strings</returns>
        public string[] GetTargetClusters(string targetName)
        {
            // Returns null when no target has this name or when the matching target has no
            // clusters; if several targets match, the last one with clusters wins.
            string[] clusters = null;
            for (int i=0; i<Targets.Count; i++)
            {
                TargetInfo ti = (TargetInfo)Targets[i];
                if (ti.TargetName == targetName)
                    if (ti.Clusters.Count > 0)
                    {
                        clusters = new string[ti.Clusters.Count];
                        for (int j=0; j<ti.Clusters.Count; j++)
                        {
                            clusters[j] = ((ClusterInfo)ti.Clusters[j]).ClusterCode;
                        }
                    }
            }
            return clusters;
        }
        #region Serialization to file
        //==========================================================
        /// <summary>
        /// Uses path to folder to create full name for file where metadata is stored.
        /// </summary>
        public static TargetGroupDataClass Deserialize(string folderPath)
        {
            if (folderPath == null || folderPath == "")
                throw new BAException("Invalid path to metadata folder");
            string path = System.IO.Path.Combine(folderPath, DEFAULT_DATA_FILENAME);
            return DeserializeFromFile(path);
        }
        /// <summary>
        /// Deserializes TargetGroupData object from specified xml file
        /// </summary>
        public static TargetGroupDataClass DeserializeFromFile(string xmlFileName)
        {
            try
            {
                System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(TargetGroupDataClass));
                TextReader tr = new StreamReader(xmlFileName);
                TargetGroupDataClass obj = ser.Deserialize(tr) as TargetGroupDataClass;
                tr.Close();
                return obj;
            }
            catch (BAException ex) { throw new BAException(ex.Message, ex); }
            catch (System.Exception ex) { throw new BAException("Can't load target group data", ex); }
        }
        /// <summary>
        /// Uses path to folder to create full name for file to store metadata.
        /// </summary>
        public void Serialize(string folderPath)
        {
                if (folderPath == null || folderPath == "")
                    throw new BAException("Invalid path to metadata folder");
                string path = System.IO.Path.Combine(folderPath, DEFAULT_DATA_FILENAME);
                SerializeToFile(path);
        }
        /// <summary>
        /// Serializes TargetGroupData object to specified xml file
        /// </summary>
        public void SerializeToFile(string xmlFileName)
        {
            try
            {
                System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(this.GetType());
                TextWriter tw = new StreamWriter(xmlFileName);
                ser.Serialize(tw, this);
                tw.Close();
            }
            catch (BAException ex) { throw new BAException(ex.Message, ex); }
            catch (System.Exception ex) { throw new BAException("Can't save target group data", ex); }
        }
        #endregion
        #region Persistence: string representation
        /// <summary>
        /// Converts Target Group object into string representation
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The result has the form "name=code,code; name=code", for example "A=01,02; B=07".
            // The constructor that takes a string reads this same format back.
            if (Targets.Count == 0) return ""; // empty
            string strRes = "";
            foreach (TargetInfo ti in Targets)
            {
                if (strRes != "") strRes += "; ";
                strRes += ti.TargetName + "=";
                bool first = true;
                foreach(ClusterInfo cli in ti.Clusters)
                {
                    if (!first) strRes +=","; else first=false;
                    strRes += cli.ClusterCode;
                }
            }
            return strRes;
        }
        /// <summary>
        /// Constructs Target Group object from string representation
        /// </summary>
        /// <param name="strState">Object string value</param>
        public TargetGroupDataClass(string strState)
        {
            if (strState == null || strState == "") return; // empty object

            string strErrInvalidData = "Invalid Target Group string representation";
            string[] targets = strState.Split(';');
            if (targets.Length == 0) throw new BAException(strErrInvalidData);
            // Capacity is only a size hint; empty segments are skipped, so fewer targets may be
            // added.
            Targets.Capacity = targets.Length;
            foreach (string strTarget in targets)
            {
                // An empty segment comes from a trailing ';' or from ";;" and is skipped rather
                // than rejected.
                if (strTarget == "") continue;
                string[] parts = strTarget.Split('=');
                // Exactly one '=' is required, so a target name or cluster code that contains '='
                // cannot be read back.
                if (parts.Length != 2)
                {
                    throw new BAException(strErrInvalidData);
                }
                // deal with first part, it contains target name
                string strTargetName = parts[0];
                strTargetName = strTargetName.Trim();
                // A name made only of spaces is rejected, but spaces around cluster codes are
                // kept, for example "A= 01" yields the code " 01".
                if (strTargetName == "") throw new BAException(strErrInvalidData);
                TargetGroupDataClass.TargetInfo ti = new TargetGroupDataClass.TargetInfo();
                ti.TargetName = strTargetName;

                // deal with second part; it contains list of clusters separated by comma
                string[] ClustersList = parts[1].Split(',');
                foreach (string cli in ClustersList)
                {
                    if (cli == "") continue;
                    // construct cluster info object from cluster [code]
                    TargetGroupDataClass.ClusterInfo ci = new TargetGroupDataClass.ClusterInfo();
                    // The string form carries only cluster codes, so names are left empty.
                    ci.ClusterName = "";
                    ci.ClusterCode = cli;
                    ti.Clusters.Add(ci);
                }
                Targets.Add(ti);
            }
        }
        #endregion
    }

    //====================================================================================
    /// <summary>
    /// Metadata for segmentation study
    /// </summary>
	[System.Xml.Serialization.XmlRoot("SegStudyMetadata")]
    [ComVisible(false)]
	public class SegStudyMetadata : SessionParameters
	{
        public const string DEFAULT_METADATA_FILENAME = "metadata.xml";
		public const string DEFAULT_REPORT_FILENAME = "SegStudy";

		/// <summary>
		/// Path to folder containing metadata file
		/// </summary>
		private string m_folderPath;
		/// <summary>
		/// Destination file name
		/// </summary>
		private string m_fileName;
        /// <summary>
        /// Gets/sets destination file name
        /// </summary>
		[System.Xml.Serialization.XmlAttribute("fileName")]
		public string FileName 
		{
			get {return m_fileName;}
			set {m_fileName = value;}
		}
		/// <summary>
		/// Source name for metadata
		/// </summary>
		private string m_sourceName = "";
		/// <summary>
		/// Gets/sets source name for study metadata
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("sourceName")]
		public string SourceName 
		{
			get
			{
				// An empty source name is filled from the last segment of the folder path and
				// cached. A study never loaded or saved has no folder yet, so its name is taken
				// again once Serialize has set the folder.
				if (!string.IsNullOrEmpty(m_sourceName))
					return m_sourceName;
				else
				{
					m_sourceName = Path.GetFileName(m_folderPath);
					return m_sourceName;
				}
			}
			set {m_sourceName = value;}
		}
		/// <summary>
		/// Collection of segmentation subreports
		/// </summary>
		private SubReportCollection m_subReports = new SubReportCollection();
        /// <summary>
        /// Gets/sets collection of subreports
        /// </summary>
        [System.Xml.Serialization.XmlArray("SubReports")]
        public SubReportCollection SubReports
        {
            get { return m_subReports; }
            set { m_subReports = value; }
        }

		/// <summary>
		/// Possibility generate report contents during publishing to website
		/// </summary>
		private bool m_generateContents = true;
        /// <summary>
        /// Gets/sets whether to generate report contents during publishing to website
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("GenerateContents")]
        public bool GenerateContents
        {
            get { return m_generateContents; }
            set { m_generateContents = value; }
        }

		/// <summary>
		/// Signals that study was generated successfully
		/// </summary>
		private bool m_generated = false; 
        /// <summary>
        /// Gets/sets whether study was generated successfully
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Generated")]
        public bool Generated
        {
            get { return m_generated; }
            set { m_generated = value; }
        }

        /// <summary>
        /// Gets path to folder containing metadata file
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string FolderPath
        {
            get { return m_folderPath; }
        }

		public SegStudyMetadata()
		{
			// This default applies only when the XML has no fileName attribute; otherwise
			// deserialization overwrites it.
			m_fileName = "SegStudy.pdf"; // default value
		}
        /// <summary>
        /// Eliminates all file links from tables. Only file name is left.
        /// Usually used before publishing or before serialization 
        /// </summary>
        public void RefreshTableLinks()
        {
            SetSubReportsTables(this);
        }

        #region Serialization to file
        //==========================================================
        /// <summary>
        /// Uses path to folder to create full name for file where metadata is stored.
        /// </summary>
        public static SegStudyMetadata Deserialize(string folderPath)
        {
            try
            {
                if (folderPath == null || folderPath == "")
                    throw new BAException("Invalid path to metadata folder");
                string path = System.IO.Path.Combine(folderPath, DEFAULT_METADATA_FILENAME);
                System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(SegStudyMetadata));
                TextReader tr = new StreamReader(path);
                SegStudyMetadata obj = ser.Deserialize(tr) as SegStudyMetadata;
                // The folder is taken as passed in, not from the file path, since the file name is
                // always metadata.xml.
                obj.m_folderPath = folderPath;
                tr.Close();
                return obj;
            }
            catch (BAException ex)
            {
                throw new BAException(ex.Message, ex);
            }
            catch (System.Exception ex)
            {
                throw new BAException("Can't load segmentation study metadata", ex);
            }
        }
        /// <summary>
        /// Uses path to folder to create full name for file to store metadata.
        /// Uses 'metadata.xml' file.
        /// Path is also set upon successful serialization.
        /// </summary>
        public void Serialize(string folderPath)
        {
            try
            {
                if (folderPath == null || folderPath == "")
                    throw new BAException("Invalid path to metadata folder");
                // The time is built from the current culture's long date and long time formats,
                // unlike ReportMetadata, which uses the shared utility string.
                LastModificationTime = System.DateTime.Now.ToLongDateString() + ", " +
                    System.DateTime.Now.ToLongTimeString();
                if (CreationTime == string.Empty)
                    CreationTime = LastModificationTime;

                string path = System.IO.Path.Combine(folderPath, DEFAULT_METADATA_FILENAME);
                System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(this.GetType());
                TextWriter tw = new StreamWriter(path);
                ser.Serialize(tw, this);
                // Set only after a successful write, so SourceName and the subreport paths depend
                // on the last save or load.
                m_folderPath = folderPath;
                tw.Close();
            }
            catch (BAException ex)
            {
                throw new BAException(ex.Message, ex);
            }
            catch (System.Exception ex)
            {
                throw new BAException("Can't save segmentation study metadata", ex);
            }
        }
        #endregion
        /// <summary>
        /// Add parent path to file name to be sure that tables names are fully qualified ones
        /// </summary>
        public static void SetSubReportsTables(SegStudyMetadata meta)
        {
            foreach(SubReport subRepMeta in meta.SubReports)
            {
                // Only subreports generated successfully are loaded; their folders are resolved
                // relative to this study's folder, so FolderPath must already be set.
                if (subRepMeta.GeneratedSuccessfully)
                {
                    ReportMetadata repMeta = ReportMetadata.Deserialize(
                        System.IO.Path.Combine(meta.FolderPath, subRepMeta.FolderName));
					SetReportTables(repMeta);
                }
            }
        }
        /// <summary>
        /// Add parent path to file name to be sure that tables names are fully qualified ones
        /// </summary>
        public static void SetReportTables(ReportMetadata repMeta)
        {
        }
	}
}
