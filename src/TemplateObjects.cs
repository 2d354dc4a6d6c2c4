/*
 * Keeps a report template's header cells and value cells in two lists, and saves them to an XML
 * file in a folder or loads them back. AddHeader and AddValue also record each name in a private
 * index. Header and Value look cells up by name. Deserialize fills the lists through the Headers
 * and Values properties, so the name index stays empty on loaded objects.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ixviRia;
using ixviRia.Report;

namespace dalraRa.Common
{
    #region class TemplateObjects
    [XmlRoot("TemplateObjects")]
    public class TemplateObjects
    {
        public const string DEFAULT_METADATA_FILENAME = "objects.xml";

        #region Objects
        private ArrayList m_headers = new ArrayList();
        private ArrayList m_values = new ArrayList();
        private HeaderCell m_titleFormatting = null;

        /// <summary>
        /// Maps each added cell's name to its position in whichever list received it. Headers and
        /// values share this one table, so a header and a value with the same name collide.
        /// </summary>
        private Hashtable m_idx = new Hashtable();
        #endregion

        #region Constructors
        public TemplateObjects()
        {
        }
        #endregion

        #region Properties
        [XmlElement("Header", typeof(HeaderCell))]
        public ArrayList Headers
        {
            get { return m_headers; }
        }

        /// <summary>
        /// Scans the list and returns the first header with a matching name, or null if none
        /// matches. It does not use the name index, so it also finds headers loaded from XML.
        /// </summary>
        public HeaderCell Header(string Name)
        {
            foreach (HeaderCell cell in m_headers) if (cell.Name == Name) return cell;
            return null;
        }

        [XmlElement("Value", typeof(ValueCell))]
        public ArrayList Values
        {
            get { return m_values; }
        }
        [XmlElement("TitleFormatting", typeof(HeaderCell))]
        public HeaderCell TitleFormatting
        {
            get
            {
                return m_titleFormatting;
            }

            set
            {
                m_titleFormatting = value;
            }
        }

        public ValueCell Value(string Name)
        {
            foreach (ValueCell cell in m_values) if (cell.Name == Name) return cell;
            return null;
        }
        #endregion

        #region Methods
        /// <summary>
        /// TitleFormatting is not reset here.
        /// </summary>
        public void Clear()
        {
            m_idx.Clear();
            m_headers.Clear();
            m_values.Clear();
        }

        public void AddHeader(HeaderCell pHeaderCell)
        {
            if (pHeaderCell == null) return;
            // ArrayList.Add returns the new position, for example 0 for the first header. The cell
            // is appended before its name is indexed. If the name is null or already indexed,
            // Hashtable.Add throws after the list already holds the cell.
            m_idx.Add(pHeaderCell.Name, m_headers.Add(pHeaderCell));
        }

        public void AddValue(ValueCell pValueCell)
        {
            if (pValueCell == null) return;
            m_idx.Add(pValueCell.Name, m_values.Add(pValueCell));
        }

        #region Static Methods
        public void Serialize(string folderPath)
        {
            Serialize(folderPath, DEFAULT_METADATA_FILENAME);
        }
        public void Serialize(string folderPath, string fileName)
        {
            try
            {
                // An empty folder path is rejected before any file is opened, and the first catch
                // rewraps that BAException. Any I/O or serializer error instead becomes the
                // generic save message.
                if (folderPath == null || folderPath == "")
                    throw new BAException("Invalid path to metadata folder");
                string metaFilePath = System.IO.Path.Combine(folderPath, fileName);
                XmlSerializer serializer = new XmlSerializer(this.GetType());
                TextWriter writer = new StreamWriter(metaFilePath);
                serializer.Serialize(writer, this);
                writer.Close();
            }
            catch (BAException ex)
            {
                throw new BAException(ex.Message, ex);
            }
            catch (Exception ex)
            {
                throw new BAException("Can't save template metadata", ex);
            }
        }

        public static TemplateObjects Deserialize(string folderPath)
        {
            return Deserialize(folderPath, DEFAULT_METADATA_FILENAME);
        }
        public static TemplateObjects Deserialize(string folderPath, string fileName)
        {
            string metaFilePath = System.IO.Path.Combine(folderPath, fileName);
            // A missing file gives null rather than an exception. Read and format errors propagate
            // unwrapped.
            if (!File.Exists(metaFilePath)) return null;
            XmlTextReader reader = new XmlTextReader(metaFilePath);
            // With no resolver, the reader does not fetch external DTDs or entities that the file
            // refers to.
            reader.XmlResolver = null;
            XmlSerializer deserializer = new XmlSerializer(typeof(TemplateObjects));
            TemplateObjects result = deserializer.Deserialize(reader) as TemplateObjects;
            reader.Close();

            return result;
        }
        #endregion

        #endregion
    }
    #endregion
}
