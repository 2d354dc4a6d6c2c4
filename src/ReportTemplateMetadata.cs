/*
 * Holds the metadata of one report template. XmlSerializer reads it from metadata.xml in the
 * template folder, and the same metadata is exposed to COM callers through two parallel
 * interfaces. A Deserialize overload fills the object and records the folder path and template
 * name. ReportFields and CalculatedSummarizations later load more files from that folder on first
 * access and cache them. For a report run, CreateReportTables (or its data and header parts)
 * builds the tables described by the table lists in a report folder, and writes one row into each
 * header table from the field Values. CloseTables then releases the COM table objects held by each
 * ReportTableInfo. The nested collection classes wrap the same lists this object serializes, so
 * edits made through the interfaces change the metadata itself.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;

using dalraRa.ReportingCoreBase;
using dalraRa.Shared;
using dalraRa.BA;
using dalraRa.Common;
using dalraRa.DBUtilitiesLib;

namespace dalraRa.Common
{
    /// <summary>
    /// Класс хранит описание метаданных шаблона отчета
    /// </summary>
    [Guid("7EB58951-D867-4d21-998A-8CD49D58DAE1")]
    [ComVisible(true)]
    [XmlRoot("ReportTemplateMetadata")]
    public class ReportTemplateMetadata : SessionParameters, BAInterfaces.IReportTemplateMetadata2, BAInterfaces.IReportTemplateMetadata
    {
        #region [public] Declaration

        /// <summary>
        /// Имя метафайла по умолчанию
        /// </summary>
        public const string DEFAULT_METADATA_FILENAME = @"metadata.xml";

        /// <summary>
        /// Имя файла описания сумм калькулятора
        /// </summary>
        public const string TEMPLATE_BDSSUMMS_FILENAME = "calc_summs.bds";
        #endregion

        #region [private] Declaration

        /// <summary>
        /// Список информации о шаблонах
        /// </summary>
        private System.Collections.ArrayList m_templateInfos = new System.Collections.ArrayList();

        /// <summary>
        /// Информация о подложке карты
        /// </summary>
        private ReportMapInfo m_mapInfo = new ReportMapInfo();

        /// <summary>
        /// Дополнительные параметры
        /// </summary>
        private MetadataProperties m_properties = new MetadataProperties();

        /// <summary>
        /// Информация об объекте облака
        /// </summary>
        private ReportCloudInfo m_cloudInfo = new ReportCloudInfo();

        /// <summary>
        /// Список описаний заголовочных таблиц
        /// </summary>
        private ArrayList m_headerTables = new ArrayList();

        /// <summary>
        /// Список описаний таблиц с данными сегментов
        /// </summary>
        private ArrayList m_dataTables = new ArrayList();

        /// <summary>
        /// Список описаний статических таблиц
        /// </summary>
        private ArrayList m_staticTables = new ArrayList();

        /// <summary>
        /// Список текстовых объектов
        /// </summary>
        private TextObjectInfoCollection m_textObjects = new TextObjectInfoCollection();

        /// <summary>
        /// Список переменных шаблона
        /// </summary>
        private ReportVariableInfoCollection m_reportVariableInfos = new ReportVariableInfoCollection();

        /// <summary>
        /// Список статических рисунков
        /// </summary>
        private ArrayList m_staticImages = new ArrayList();

        /// <summary>
        /// Written as a child element named ExcelMacros; when the value is null, XmlSerializer
        /// writes no element and the property stays null on read. ExcelMacrosFunctionName below
        /// follows the same rule.
        /// </summary>
        [XmlElement("ExcelMacros")]
        public string ExcelMacros
        {
            get { return m_ExcelMacros; }
            set { m_ExcelMacros = value; }
        }

        [XmlElement("ExcelMacrosFunctionName")]
        public string ExcelMacrosFunctionName
        {
            get { return m_ExcelMacrosFunctionName; }
            set { m_ExcelMacrosFunctionName = value; }
        }


        /// <summary>
        /// Backing fields for the two Excel macro properties above; nothing else in this class
        /// reads or writes them.
        /// </summary>
        string m_ExcelMacros;
        string m_ExcelMacrosFunctionName;



        #endregion

        #region [public] Properties

        /// <summary>
        /// Список описаний шаблонов
        /// </summary>
        [XmlElement(typeof(ReportTemplateInfo), ElementName = "Template")]
        public ArrayList TemplateInfos
        {
            // Each <Template> element becomes one ReportTemplateInfo in this list. The setter lets
            // the list be replaced outright. TemplateInfo and GetTempateByOrientation read
            // whichever list is current, and TemplateInfo takes its first entry.
            get { return m_templateInfos; }
            set { m_templateInfos = value; }
        }

        /// <summary>
        /// Список описаний заголовочных таблиц
        /// </summary>
        [XmlElement(typeof(ReportTableInfo), ElementName = "HeaderTable")]
        public ArrayList HeaderTableInfos
        {
            // Header tables and data tables use the same ReportTableInfo type and differ only in
            // their element name. Header tables get one row of constant Values in
            // CreateHeaderTables, while data tables are created empty by CreateDataTables.
            get { return m_headerTables; }
            set { m_headerTables = value; }
        }

        /// <summary>
        /// Список описаний таблиц с данными сегментов
        /// </summary>
        [XmlElement(typeof(ReportTableInfo), ElementName = "DataTable")]
        public ArrayList DataTableInfos
        {
            get { return m_dataTables; }
            set { m_dataTables = value; }
        }

        /// <summary>
        /// Список описаний статических таблиц
        /// </summary>
        [XmlElement(typeof(ReportTableInfo), ElementName = "StaticTable")]
        public ArrayList StaticTableInfos
        {
            // Static table descriptions are only stored and exposed through the interfaces. No
            // method here creates or closes their tables.
            get { return m_staticTables; }
            set { m_staticTables = value; }
        }

        /// <summary>
        /// Описание подложки карты
        /// </summary>
        [XmlElement("MapInfo")]
        public ReportMapInfo MapInfo
        {
            // The map backdrop description is serialized as one MapInfo element. It starts as an
            // empty ReportMapInfo, so it is non-null unless a caller or the file sets it to null.
            get { return m_mapInfo; }
            set { m_mapInfo = value; }
        }

        
        /// <summary>
        /// Дополнительные параметры
        /// </summary>
        [XmlElement("Properties")]
        public MetadataProperties Properties
        {
            get { return m_properties; }
            set { m_properties = value; }
        }

        /// <summary>
        /// Описание объекта облака
        /// </summary>
        [XmlElement("CloudInfo")]
        public ReportCloudInfo CloudInfo
        {
            get { return m_cloudInfo; }
            set { m_cloudInfo = value; }
        }

        /// <summary>
        /// Список текстовых объектов шаблона
        /// </summary>
        [XmlArray("TextObjects")]
        [XmlArrayItem("TextObject")]
        public TextObjectInfoCollection TextObjects
        {
            get { return m_textObjects; }
            set { m_textObjects = value; }
        }

        /// <summary>
        /// Список переменных шаблона
        /// </summary>
        [XmlArray("ReportVariables")]
        [XmlArrayItem("ReportVariable")]
        public ReportVariableInfoCollection ReportVariables
        {
            get { return m_reportVariableInfos; }
            set { m_reportVariableInfos = value; }
        }

        /// <summary>
        /// Описание статических рисунков
        /// </summary>
        [XmlArray("StaticImages")]
        [XmlArrayItem(typeof(ReportMetadata.ImageInfo), ElementName = "StaticImage")]
        public ArrayList StaticImages
        {
            get { return m_staticImages; }
            set { m_staticImages = value; }
        }

        /// <summary>
        /// Each read builds a new ReportMetadata.ImageInfos around the current StaticImages list,
        /// for callers of the second interface.
        /// </summary>
        BAInterfaces.IImageInfos BAInterfaces.IReportTemplateMetadata2.StaticImages
        {
            get { return new ReportMetadata.ImageInfos(StaticImages); }
        }


        /// <summary>
        /// Get-only list. XmlSerializer can still fill it on read by adding to the existing
        /// instance, which is why the backing field is created with the object rather than left
        /// null.
        /// </summary>
        public List<StyledReportObject> StyledObjects => m_styledObjects;

        #endregion

        /// <summary>
        /// Список обьектов со специальными (расчётными) полями.
        /// </summary>
        public List<SpecialField> SpecialFields => m_specialFields;

        /// <summary>
        /// Both lists are created with the object and never replaced, so StyledObjects and
        /// SpecialFields are never null.
        /// </summary>
        private List<StyledReportObject> m_styledObjects = new List<StyledReportObject>();
        private List<SpecialField> m_specialFields = new List<SpecialField>();


        /// <summary>
        /// Описание шаблона
        /// </summary>
        [XmlIgnore]
        public string TemplateName
        {
            // Not written to XML. The Deserialize overloads set it from the last segment of the
            // template folder path, for example "Demographics" for "C:\Templates\Demographics".
            get { return m_templateName; }
            set { m_templateName = value; }
        }

        [XmlIgnore]
        public ReportTemplateInfo TemplateInfo
        {
            get
            {
                // Returns the first template description, or null when the list is null or empty.
                // The `as` cast also yields null when the first entry is not a ReportTemplateInfo.
                switch (TemplateInfos != null && TemplateInfos.Count > 0)
                {
                    case true:
                        return TemplateInfos[0] as ReportTemplateInfo;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Список полей, котрые удается сопоставить (проверяется только имя и точность)
        /// Может быть использован для UI приложения с тем чтобы удвалить из описания калькулятора ненужные
        /// столбцы, которые не будут учитиываться при заполнении таблиц сегментов
        /// </summary>
        [XmlIgnore]
        public string[] FieldsMapTo
        {
            get
            {
                // Walks every field of every data table and keeps the non-empty MapTo names.
                // Header and static tables are not scanned.
                var query =
                    from table in DataTableInfos.Cast<ReportTableInfo>()
                    from field in table.Fields.Cast<ReportTableInfo.FieldInfo>()
                    where (!string.IsNullOrEmpty(field.MapTo))
                    select field.MapTo;

                // Duplicates are removed with BDSSummarizationCollection.NameComparer, so two
                // fields mapped to "POP" produce one entry. The array follows HashSet order, not
                // field order, and a fresh array is built on each read.
                var set = new HashSet<string>(BDSSummarizationCollection.NameComparer);
                set.UnionWith(query);
                return set.ToArray();
            }
        }

        /// <summary>
        /// Путь к папке метафайла
        /// </summary>
        [XmlIgnore]
        public string FolderPath
        {
            // Read-only. The Deserialize overloads set it, and it stays null on an object built
            // directly or read with a null folder.
            get { return m_folderPath; }
        }

        public TemplateObjects ReportFields
        {
            get
            {
                // The && binds tighter than ||. The result is null unless a first template exists,
                // its type is table, and its version is BA92 or BA931; every other template type
                // or version gets null.
                if (TemplateInfo == null ||
                    TemplateInfo.Type != BAInterfaces.esriBAReportTemplateType.esriBAReportTemplateTypeTable ||
                    TemplateInfo.Version != BAInterfaces.esriBAReportTemplateVersion.esriBAReportVersionBA92 &&
                    TemplateInfo.Version != BAInterfaces.esriBAReportTemplateVersion.esriBAReportVersionBA931)
                    return null;
                // Loaded once from the template folder and cached. Later reads return the same
                // TemplateObjects without touching the disk, even if the folder changes.
                if (m_ReportFields == null)
                    m_ReportFields = TemplateObjects.Deserialize(m_folderPath);
                return m_ReportFields;
            }
        }

        public BDSLib.IBDSSummarizations CalculatedSummarizations
        {
            get
            {
                // Loaded lazily from calc_summs.bds in the template folder. Only a successful load
                // is cached, so a missing file or a null reader is checked again on the next read.
                // The folder path must already be set by a Deserialize overload, because
                // Path.Combine rejects a null argument.
                if (m_CalcSumms == null)
                {
                    string templateBdsPath = System.IO.Path.Combine(m_folderPath, TEMPLATE_BDSSUMMS_FILENAME);
                    // A template without a summarization file gets null here rather than an error.
                    if (!System.IO.File.Exists(templateBdsPath))
                        return null;
                    BDSLib.IBDSReaderProvider2 provider = new BDSLib.BDSReaderProviderClass();
                    BDSLib.IBDSReader bdsReader = provider.GetBDSReader2(templateBdsPath, true);
                    // The provider may return no reader for the file; the result is then null and
                    // nothing is cached.
                    if (bdsReader == null)
                        return null;
                    m_CalcSumms = bdsReader.Summarizations;
                }
                return m_CalcSumms;
            }
        }


        /// <summary>
        /// m_templateName and m_folderPath are filled by Deserialize. m_ReportFields and
        /// m_CalcSumms are the lazy caches behind ReportFields and CalculatedSummarizations.
        /// </summary>
        string m_templateName; //base name path
        string m_folderPath;
        TemplateObjects m_ReportFields;
        BDSLib.IBDSSummarizations m_CalcSumms;

        #region Methods

        /// <summary>
        /// Проверить, требуется ли ИД Региона для этого шаблона
        /// </summary>
        public bool IsStoreNameFieldRequired()
        {
            // The result stays false unless the lookup succeeds and returns the exact text "True".
            // Any exception from Properties, including a missing AddStoreName entry, leaves the
            // default.
            bool needStoreNameField = false;

            try
            {
                string AddStoreName = Properties.GetPropertyValueByName("AddStoreName");
                // A case-sensitive compare, so "true" or "TRUE" counts as false.
                needStoreNameField = (AddStoreName == "True");
                
            }
            catch (Exception)
            {
                //using default value of false
            }
            return needStoreNameField;

        }

        /// <summary>
        /// Создать все, используемые отчетами, таблицы
        /// </summary>
        /// <param name="reportFolderPath">Папка отчета</param>
        /// <param name="outFiles">Список созданных файлов (таблиц)</param>
        public void CreateReportTables(string reportFolderPath, out List<object> outFiles)
        {
            // Data tables are created first and their list starts the output. Header table paths
            // are appended after them, so the combined list holds all data tables in
            // DataTableInfos order, then all header tables.
            CreateDataTables(reportFolderPath, out outFiles);

            List<object> headerFileNames;

            CreateHeaderTables(reportFolderPath, out headerFileNames);

            // This merges the two lists into the one returned to the caller. headerFileNames is
            // discarded afterwards.
            outFiles.AddRange(headerFileNames);
        }

        /// <summary>
        /// Создать таблицы сегментов
        /// </summary>
        /// <param name="reportFolderPath">Папка отчета</param>
        /// <param name="outFiles">Список созданных файлов (таблиц)</param>
        public void CreateDataTables(string reportFolderPath, out List<object> outFiles)
        {
            // A fresh list is returned on each call, and for an empty DataTableInfos it is empty.
            // An entry that is not a ReportTableInfo becomes null after the `as` cast, and the
            // call on it throws.
            outFiles = new List<object>();

            foreach (object tableInfoObject in DataTableInfos)
            {
                ReportTableInfo tableInfo = tableInfoObject as ReportTableInfo;
                // CreateITable may rewrite FileName to the created file's path. The name is
                // therefore read after creation, so the list holds that path and not the name from
                // metadata.xml.
                tableInfo.CreateITable(reportFolderPath);
                outFiles.Add(tableInfo.FileName);
            }
        }

        /// <summary>
        /// Закрыть все таблицы
        /// </summary>
        public void CloseTables()
        {

            // Releases the COM table held by each data and header table description. Static tables
            // are skipped because nothing here creates them. A later CreateITable can open them
            // again.
            foreach (object tableInfoObject in DataTableInfos)
            {
                ReportTableInfo tableInfo = tableInfoObject as ReportTableInfo;
                tableInfo.CloseITable();
            }
            foreach (object headerTableInfoObject in HeaderTableInfos)
            {
                ReportTableInfo headerTableInfo = headerTableInfoObject as ReportTableInfo;
                headerTableInfo.CloseITable();
            }
        }
        /// <summary>
        /// Создать таблицы со значениями переменных внутри отчетов
        /// </summary>
        /// <param name="reportFolderPath">Папка отчета</param>
        /// <param name="outFiles">Список созданных файлов (таблиц)</param>
        public void CreateHeaderTables(string reportFolderPath, out List<object> outFiles)
        {
            // For each header table, this creates the table in the report folder, then inserts at
            // most one row built from the field Values. Each FieldIndex used below is set by
            // CreateITable, so creation must come first.
            outFiles = new List<object>();
            foreach (object tableInfoObject in HeaderTableInfos)
            {
                ReportTableInfo tableInfo = tableInfoObject as ReportTableInfo;
                tableInfo.CreateITable(reportFolderPath);
                // Unlike the data table list, the header list combines the folder with FileName.
                // When CreateITable has made FileName rooted, Path.Combine returns it unchanged.
                outFiles.Add(System.IO.Path.Combine(reportFolderPath, tableInfo.FileName));
                ICursor fHeaderCursor = null;

                try
                {
                    Logger.Indent();
                    Logger.Trace("Table " + tableInfo.Name);

                    // An insert cursor without buffering (false). It is released in the finally
                    // block, so every table leaves no open cursor even when a field write throws.
                    fHeaderCursor = tableInfo.ITable.Insert(false);
                    Logger.Trace("(fHeaderCursor==null) = " + (fHeaderCursor == null));
                    IRowBuffer buffer = tableInfo.ITable.CreateRowBuffer();
                    bool insert = false;
                    Logger.Indent();
                    // A field with a null or empty Value is left unset in the buffer. Only fields
                    // that carry a constant from the metadata are written.
                    foreach (object fieldObject in tableInfo.Fields)
                    {
                        ReportTableInfo.FieldInfo field = fieldObject as ReportTableInfo.FieldInfo;
                        string v = field.Value;
                        // For example, with fields Title="Site A" and Date="" only Title is
                        // written and the row is inserted. If all Values are empty, no row is
                        // inserted and the table stays empty.
                        if (v != null && v != "")
                        {
                            buffer.set_Value(field.FieldIndex, v);
                            insert = true;
                            Logger.Trace(string.Format("'{0}' = '{1}'", field.Name, field.Value));
                        }
                    }
                    Logger.Unindent();
                    // The insert flag makes the table get a row only when at least one field had a
                    // value.
                    if (insert)
                    {
                        fHeaderCursor.InsertRow(buffer);
                        Logger.Trace("InsertRow - ok");
                    }
                    else
                        Logger.Trace("don't InsertRow");
                }
                finally
                {
                    Logger.Unindent();
                    // Release the cursor only if Insert returned one and it is a COM object. The
                    // table itself stays open until CloseTables.
                    if (fHeaderCursor != null)
                    {
                        if (Marshal.IsComObject(fHeaderCursor)) Marshal.ReleaseComObject(fHeaderCursor);
                    }
                }
            }
        }

        /// <summary>
        /// Получить описание заголовочной таблицы по ее прог.имени
        /// </summary>
        public ReportTableInfo GetHeaderTableByProgName(string progname)
        {
            // A linear search by exact, case-sensitive ProgName that returns the first match. It
            // gives null when no header table matches.
            foreach (object tableInfoObject in HeaderTableInfos)
            {
                ReportTableInfo tableInfo = tableInfoObject as ReportTableInfo;
                if (tableInfo.ProgName == progname)
                    return tableInfo;
            }
            return null;
        }

        /// <summary>
        /// Получить описание таблицы сегментов по ее прог.имени
        /// </summary>
        public ReportTableInfo GetDataTableByProgName(string progname)
        {
            // Same search over the data tables: the first exact ProgName match, or null.
            foreach (object tableInfoObject in DataTableInfos)
            {
                ReportTableInfo tableInfo = tableInfoObject as ReportTableInfo;
                if (tableInfo.ProgName == progname)
                    return tableInfo;
            }
            return null;
        }

        /// <summary>
        /// Получить описание Вида шаблона по его ориентации
        /// </summary>
        /// <param name="portrait">True - Портрет, False - Ландехафт</param>
        public ReportTemplateInfo GetTempateByOrientation(bool portrait)
        {
            // Returns the first template whose Orientation string matches "Portrait" (for true) or
            // "Landscape" (for false) exactly. The typed foreach casts each entry, so a
            // non-ReportTemplateInfo entry throws InvalidCastException.
            foreach (ReportTemplateInfo tempInfo in TemplateInfos)
            {
                if (portrait && tempInfo.Orientation == "Portrait")
                    return tempInfo;
                else if (!portrait && tempInfo.Orientation == "Landscape")
                    return tempInfo;
            }
            // No match falls back to the first template, or null when there is none. So a request
            // for Landscape on a template list with only Portrait entries returns the Portrait
            // one.
            return TemplateInfo;
        }


        #endregion

        /// <summary>
        /// десериализация из папки с метафайлом
        /// </summary>
        /// <param name="folderPath">Путь к папки, содержащей файл metadata.xml</param>
        /// <returns>Объект класса ReportTemplateMetadata, содержащей все метаданные шаблона</returns>
        public static ReportTemplateMetadata Deserialize(string folderPath)
        {
            try
            {
                // A null or empty folder is rejected with BAException. A missing metadata.xml is
                // not an error and returns null.
                if (folderPath == null || folderPath == "")
                {
                    throw new BAException("Invalid path to metadata folder");
                }

                string xmlPath = Path.Combine(folderPath, DEFAULT_METADATA_FILENAME);

                // For "C:\Templates\Demographics" the file read is
                // "C:\Templates\Demographics\metadata.xml".
                if (File.Exists(xmlPath))
                {
                    // The stream overload closes the file when it finishes, because its reader is
                    // created with CloseInput.
                    ReportTemplateMetadata obj = ReportTemplateMetadata.Deserialize(File.OpenRead(xmlPath));

                    obj.m_folderPath = folderPath;

                    // An empty inherited Comments value falls back to the first template's Title.
                    // A null Comments is left as it is.
                    if (obj.Comments == "")
                        obj.Comments = obj.TemplateInfo.Title;

                    // With a trailing separator, as in "C:\Templates\Demographics\",
                    // Path.GetFileName returns an empty template name.
                    obj.TemplateName = Path.GetFileName(folderPath);

                    return obj;
                }
                else
                {
                    return null;
                }

            }
            catch (BAException exp)
            {
                // A BAException is wrapped again with the same message. Any other exception, such
                // as an XML format error, is wrapped with "Can't load template metadata", so
                // callers only ever see BAException from this method.
                throw new BAException(exp.Message, exp);
            }
            catch (Exception exp)
            {
                throw new BAException("Can't load template metadata", exp);
            }
        }

        /// <summary>
        /// Десериализация из папки с метафайлом, указанной в files
        /// </summary>
        /// <param name="files">экземпляр FileBasedFileContainer, из которого загружается файл</param>
        /// <returns></returns>
        public static ReportTemplateMetadata Deserialize(FileBasedFileContainer files)
        {
            // The container supplies the stream and the directory. No existence check or Comments
            // fallback is done here, unlike the path overload, and exceptions are not wrapped.
            ReportTemplateMetadata obj = ReportTemplateMetadata.Deserialize(files.OpenRead(DEFAULT_METADATA_FILENAME));
            obj.m_folderPath = files.Directory;
            obj.m_templateName = Path.GetFileName(files.Directory);
            return obj;
        }

        public static ReportTemplateMetadata Deserialize(XmlReader reader, string folderPath)
        {
            // The reader stays owned by the caller and is not closed here. The template name is
            // set only when a folder is given, so a null folder leaves FolderPath and TemplateName
            // null.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ReportTemplateMetadata));
            ReportTemplateMetadata obj = (ReportTemplateMetadata)xmlSerializer.Deserialize(reader);
            obj.m_folderPath = folderPath;
            // Skipping this for a null folder avoids Path.GetFileName's null result overwriting
            // m_templateName with null a second time; either way it stays null.
            if (folderPath != null)
                obj.m_templateName = Path.GetFileName(folderPath);
            return obj;

        }

        private static ReportTemplateMetadata Deserialize(Stream stream)
        {
            ReportTemplateMetadata obj;
            var xmlSerializer = new XmlSerializer(typeof(ReportTemplateMetadata));
            // CloseInput makes disposing the reader also close the stream passed in, so callers
            // hand the stream over and must not reuse it.
            var xmlSettings = new XmlReaderSettings() { CloseInput = true };
            using (XmlReader reader = XmlReader.Create(stream, xmlSettings))
            {
                obj = (ReportTemplateMetadata)xmlSerializer.Deserialize(reader);
            }
            return obj;
        }

        /// <summary>
        /// Сериализация
        /// </summary>
        /// <param name="folderPath">Путь к папке, в  которой сохранять файл metadata.xml</param>
        public void Serialize(string folderPath)
        {
            try
            {

                if (folderPath == null || folderPath == "")
                {
                    throw new BAException("Invalid path to metadata folder");
                }

                // metadata.xml is written to the given folder. StreamWriter overwrites an existing
                // file, and the folder must already exist.
                string xmlPath = Path.Combine(folderPath, DEFAULT_METADATA_FILENAME);

                // The runtime type is used, so a derived instance is written with its own members.
                // Members marked XmlIgnore, such as TemplateName, FolderPath and TemplateInfo, are
                // not saved.
                XmlSerializer serializer = new XmlSerializer(this.GetType());

                // The writer is closed after a successful write. Errors are wrapped like in
                // Deserialize, with "Can't save template metadata" for non-BA exceptions.
                TextWriter writer = new StreamWriter(xmlPath);

                serializer.Serialize(writer, this);
                writer.Close();
            }
            catch (BAException exp)
            {
                throw new BAException(exp.Message, exp);
            }
            catch (Exception exp)
            {
                throw new BAException("Can't save template metadata", exp);
            }
        }

        /// <summary>
        /// Сохраняет объект описания суммы калькулятора (calc_summs.bds) в папке шаблона
        /// </summary>
        /// <param name="folderPath">Папка, в которой сохранить файл</param>
        /// <param name="bdsReader">Сумма калькулятора, которую необходимо сохранить</param>
        public void SaveSummarizationsFile(string folderPath, BDSLib.IBDSReader bdsReader)
        {
            // A null reader is ignored. Otherwise the summarizations are saved as calc_summs.bds
            // in the given folder, which is the file CalculatedSummarizations loads. A value that
            // getter has already cached is not reloaded.
            if (bdsReader == null)
                return;
            bdsReader.Save(Path.Combine(folderPath, TEMPLATE_BDSSUMMS_FILENAME));
        }

        #region Interface implementation


        BDSLib.BDSSummarizations BAInterfaces.IReportTemplateMetadata.CalculatedSummarizations
        {
            // The `as` cast turns a summarizations object of another implementation into null for
            // interface callers. The IReportTemplateMetadata2 version below behaves the same.
            get { return CalculatedSummarizations as BDSLib.BDSSummarizations; }
        }

        BDSLib.BDSSummarizations BAInterfaces.IReportTemplateMetadata2.CalculatedSummarizations
        {
            get { return CalculatedSummarizations as BDSLib.BDSSummarizations; }
        }

        BAInterfaces.IReportCloudInfo BAInterfaces.IReportTemplateMetadata.CloudInfo
        {
            get { return CloudInfo; }
        }

        BAInterfaces.IReportCloudInfo BAInterfaces.IReportTemplateMetadata2.CloudInfo
        {
            get { return CloudInfo; }
        }

        /// <summary>
        /// COM-friendly overload: runs the list-based CreateDataTables and copies its names into a
        /// new StrArrayClass. OfType&lt;string&gt; skips null and non-string entries.
        /// </summary>
        public IStringArray CreateDataTables(string sReportFolderPath)
        {
            List<object> outFiles;
            CreateDataTables(sReportFolderPath, out outFiles);
            IStringArray arr = new StrArrayClass();
            // Only strings reach the COM array; a table with a null FileName adds no entry.
            foreach (string s in outFiles.OfType<string>())
            {
                arr.Add(s);
            }
            return arr;
        }

        public IStringArray CreateHeaderTables(string sReportFolderPath)
        {
            List<object> outFiles;
            CreateHeaderTables(sReportFolderPath, out outFiles);
            IStringArray arr = new StrArrayClass();
            foreach (string s in outFiles.OfType<string>())
            {
                arr.Add(s);
            }
            return arr;
        }

        /// <summary>
        /// Same conversion for the combined list, keeping the data-first, header-second order of
        /// CreateReportTables.
        /// </summary>
        public IStringArray CreateReportTables(string sReportFolderPath)
        {
            List<object> outFiles;
            CreateReportTables(sReportFolderPath, out outFiles);
            IStringArray arr = new StrArrayClass();
            foreach (string s in outFiles.OfType<string>())
            {
                arr.Add(s);
            }
            return arr;
        }

        BAInterfaces.IReportTableInfo BAInterfaces.IReportTemplateMetadata.GetDataTableByProgName(string sProgName)
        {
            return GetDataTableByProgName(sProgName);
        }

        BAInterfaces.IReportTableInfo BAInterfaces.IReportTemplateMetadata2.GetDataTableByProgName(string sProgName)
        {
            return GetDataTableByProgName(sProgName);
        }

        BAInterfaces.IReportTableInfo BAInterfaces.IReportTemplateMetadata.GetHeaderTableByProgName(string sProgName)
        {
            return GetHeaderTableByProgName(sProgName);
        }

        BAInterfaces.IReportTableInfo BAInterfaces.IReportTemplateMetadata2.GetHeaderTableByProgName(string sProgName)
        {
            return GetHeaderTableByProgName(sProgName);
        }

        BAInterfaces.IReportTemplateInfo BAInterfaces.IReportTemplateMetadata.GetTempateByOrientation(bool sProgName)
        {
            return GetTempateByOrientation(sProgName);
        }

        BAInterfaces.IReportTemplateInfo BAInterfaces.IReportTemplateMetadata2.GetTempateByOrientation(bool sProgName)
        {
            return GetTempateByOrientation(sProgName);
        }

        BAInterfaces.IReportTableInfos BAInterfaces.IReportTemplateMetadata.DataTableInfos
        {
            // Each read wraps the live DataTableInfos list without copying. Add or Remove through
            // the returned interface changes this metadata and what Serialize writes.
            get { return new ReportTableInfoCollection(DataTableInfos); }
        }

        BAInterfaces.IReportTableInfos BAInterfaces.IReportTemplateMetadata2.DataTableInfos
        {
            get { return new ReportTableInfoCollection(DataTableInfos); }
        }

        BAInterfaces.IReportTableInfos BAInterfaces.IReportTemplateMetadata.HeaderTableInfos
        {
            get { return new ReportTableInfoCollection(HeaderTableInfos); }
        }

        BAInterfaces.IReportTableInfos BAInterfaces.IReportTemplateMetadata2.HeaderTableInfos
        {
            get { return new ReportTableInfoCollection(HeaderTableInfos); }
        }

        BAInterfaces.IReportTableInfos BAInterfaces.IReportTemplateMetadata.StaticTableInfos
        {
            get { return new ReportTableInfoCollection(StaticTableInfos); }
        }

        BAInterfaces.IReportTableInfos BAInterfaces.IReportTemplateMetadata2.StaticTableInfos
        {
            get { return new ReportTableInfoCollection(StaticTableInfos); }
        }

        BAInterfaces.IReportMapInfo BAInterfaces.IReportTemplateMetadata.MapInfo
        {
            get { return MapInfo; }
        }

        BAInterfaces.IReportMapInfo BAInterfaces.IReportTemplateMetadata2.MapInfo
        {
            get { return MapInfo; }
        }

        IStringArray BAInterfaces.IReportTemplateMetadata.FieldsMapTo
        {
            get
            {
                IStringArray retVal = new StrArrayClass();
                // Builds a new StrArrayClass from a fresh FieldsMapTo result on each read.
                foreach (string s in FieldsMapTo)
                {
                    retVal.Add(s);
                }
                return retVal;
            }
        }

        IStringArray BAInterfaces.IReportTemplateMetadata2.FieldsMapTo
        {
            get
            {
                // The second interface reuses the first interface's implementation through a cast
                // on this object.
                return ((BAInterfaces.IReportTemplateMetadata)this).FieldsMapTo;
            }
        }

        BAInterfaces.IReportTemplateInfo BAInterfaces.IReportTemplateMetadata.TemplateInfo
        {
            get { return TemplateInfo; }
        }

        BAInterfaces.IReportTemplateInfo BAInterfaces.IReportTemplateMetadata2.TemplateInfo
        {
            get { return TemplateInfo; }
        }

        BAInterfaces.ITextObjectInfos BAInterfaces.IReportTemplateMetadata.TextObjectInfos
        {
            // A new wrapper over the live text object collection. Items added through it go
            // through TextObjectInfoCollection's lookup checks.
            get { return new TextObjectInfos(m_textObjects); }
        }

        BAInterfaces.ITextObjectInfos BAInterfaces.IReportTemplateMetadata2.TextObjectInfos
        {
            get { return new TextObjectInfos(m_textObjects); }
        }

        BAInterfaces.IReportVariableInfos BAInterfaces.IReportTemplateMetadata.ReportVariableInfos
        {
            get { return new ReportVariableInfos(m_reportVariableInfos); }
        }

        BAInterfaces.IReportVariableInfos BAInterfaces.IReportTemplateMetadata2.ReportVariableInfos
        {
            get { return new ReportVariableInfos(m_reportVariableInfos); }
        }

        BAInterfaces.IMetadataProperties BAInterfaces.IReportTemplateMetadata.Properties
        {
            get { return Properties; }
        }

        BAInterfaces.IMetadataProperties BAInterfaces.IReportTemplateMetadata2.Properties
        {
            get { return Properties; }
        }

        IPropertySet BAInterfaces.IReportTemplateMetadata2.Parameters
        {
            // Both interfaces expose the Parameters property set inherited from SessionParameters.
            get { return base.Parameters; }
        }

        IPropertySet BAInterfaces.IReportTemplateMetadata.Parameters
        {
            get { return base.Parameters; }
        }

        #endregion


        #region Nested type: ReportTemplateInfo

        /// <summary>
        /// Класс хранит описание шаблона отчета
        /// </summary>
        public class ReportTemplateInfo : BAInterfaces.IReportTemplateInfo
        {

            #region Properties

            /// <summary>
            /// Версия шаблона в виде строки
            /// </summary>
            [XmlAttribute("version")]
            public string VersionStr
            {
                get
                {
                    // Maps the version enum to its attribute text. None and any unlisted value are
                    // written as "Unknown".
                    switch (m_version)
                    {
                        case BAInterfaces.esriBAReportTemplateVersion.esriBAReportVersionBA91:
                            return "BA91";
                        case BAInterfaces.esriBAReportTemplateVersion.esriBAReportVersionBA92:
                            return "BA92";
                        case BAInterfaces.esriBAReportTemplateVersion.esriBAReportVersionBA931:
                            return "BA931";
                        case BAInterfaces.esriBAReportTemplateVersion.esriBAReportVersionNone:
                        default:
                            return "Unknown";
                    }
                }
                set
                {
                    // Exact, case-sensitive match. Any other text, including "Unknown" or "ba92",
                    // sets None, so an unrecognised version in the file is saved back as
                    // "Unknown". When the attribute is absent, the field keeps its BA91 default.
                    switch (value)
                    {
                        case "BA91":
                            m_version = BAInterfaces.esriBAReportTemplateVersion.esriBAReportVersionBA91;
                            break;
                        case "BA92":
                            m_version = BAInterfaces.esriBAReportTemplateVersion.esriBAReportVersionBA92;
                            break;
                        case "BA931":
                            m_version = BAInterfaces.esriBAReportTemplateVersion.esriBAReportVersionBA931;
                            break;
                        default:
                            m_version = BAInterfaces.esriBAReportTemplateVersion.esriBAReportVersionNone;
                            break;
                    }
                }
            }


            [XmlIgnore]
            public BAInterfaces.esriBAReportTemplateVersion Version
            {
                get { return m_version; }
                set { m_version = value; }
            }


            /// <summary>
            /// Тип шаблона
            /// </summary>
            [XmlAttribute("type")]
            public BAInterfaces.esriBAReportTemplateType Type
            {
                // Written as the enum member name. XmlSerializer fails to read a name it does not
                // recognise.
                get { return m_type; }
                set { m_type = value; }
            }

            /// <summary>
            /// Количество значений, которое будет использоваться в кал. показателей
            /// </summary>
            [XmlAttribute("values_cnt")]
            public int ValuesCount
            {
                get { return m_valuesCount; }
                set { m_valuesCount = value; }
            }

            /// <summary>
            /// Ориентация шаблона
            /// </summary>
            [XmlAttribute("orientation")]
            public string Orientation
            {
                get { return m_orientation; }
                set { m_orientation = value; }
            }

            /// <summary>
            /// Имя файла шаблона
            /// </summary>
            [XmlAttribute("filename")]
            public string FileName
            {
                get { return m_filename; }
                set { m_filename = value; }
            }

            /// <summary>
            /// Заголовок шаблона
            /// </summary>
            [XmlAttribute("title")]
            public string Title
            {
                get { return m_title; }
                set { m_title = value; }
            }

            /// <summary>
            /// Категория шаблона, которую будет отображать приложение
            /// </summary>
            [XmlAttribute("category")]
            public string Category
            {
                get { return m_category; }
                set { m_category = value; }
            }

            /// <summary>
            /// ProgID компонента, отвечающего за обработку шаблона
            /// </summary>
            [XmlAttribute("componentProgID")]
            public string ComponentProgID
            {
                get { return m_progID; }
                set
                {
                    // A null is stored as an empty string, so ComponentProgID never returns null.
                    m_progID = value;
                    if (m_progID == null)
                        m_progID = "";
                }
            }

            /// <summary>
            /// Имя файла с логотипом
            /// </summary>
            [XmlAttribute("logoFile")]
            public string LogoFileName
            {
                get { return m_logoFile; }
                set { m_logoFile = value; }
            }

            /// <summary>
            /// Спользует ли шаблон краткие наименования сегментов
            /// </summary>
            [XmlAttribute("SegDataSensitive")]
            public bool SegDataSensitive
            {
                get { return m_segDataSensitive; }
                set { m_segDataSensitive = value; }
            }

            /// <summary>
            /// Признак использования шаблоном диаграмм
            /// </summary>
            [XmlAttribute("hasCharts")]
            [DefaultValue(false)]
            public bool HasCharts
            {
                // With DefaultValue(false), XmlSerializer omits the attribute when the flag is
                // false; an absent attribute reads back as false. IsSpecial, DesignOnly and
                // MultiRingReport work the same way.
                get { return m_hasCharts; }
                set { m_hasCharts = value; }
            }

            /// <summary>
            /// Признак того, что шаблон специальный и не открывается методами описанными для обычных шаблонов
            /// </summary>
            [XmlAttribute("isSpecial")]
            [DefaultValue(false)]
            public bool IsSpecial
            {
                get { return m_isSpecial; }
                set { m_isSpecial = value; }
            }

            /// <summary>
            /// Имя файла BDS
            /// </summary>
            [XmlAttribute("bdsFileName")]
            public string BdsFileName
            {
                get { return m_bdsFileName; }
                set { m_bdsFileName = value; }
            }

            [XmlAttribute("multiRingReport")]
            [DefaultValue(false)]
            public bool MultiRingReport { get; set; }

            #endregion

            #region [private] Declaration

            /// <summary>
            /// These defaults apply to any attribute missing from the file: version BA91, type
            /// Crystal, Portrait orientation and file name "ReportTemplate.rpt".
            /// </summary>
            private BAInterfaces.esriBAReportTemplateVersion m_version = BAInterfaces.esriBAReportTemplateVersion.esriBAReportVersionBA91;
            private BAInterfaces.esriBAReportTemplateType m_type = BAInterfaces.esriBAReportTemplateType.esriBAReportTemplateTypeCrystal;
            private int m_valuesCount;
            private string m_orientation = "Portrait";
            private string m_filename = "ReportTemplate.rpt";
            private string m_title;
            private string m_category;
            private string m_progID = "";
            private string m_logoFile = "";
            private bool m_segDataSensitive;
            private bool m_hasCharts;
            private bool m_isSpecial;
            private string m_bdsFileName;
            private bool m_designOnly;

            #endregion

            BAInterfaces.esriBAReportOrientation BAInterfaces.IReportTemplateInfo.Orientation
            {
                get
                {
                    // Exact, case-sensitive match on the stored string. Any other orientation text
                    // is reported as esriBANone.
                    switch (Orientation)
                    {
                        case "Portrait":
                            return BAInterfaces.esriBAReportOrientation.esriBAPortrait;
                        case "Landscape":
                            return BAInterfaces.esriBAReportOrientation.esriBALandscape;
                    }
                    return BAInterfaces.esriBAReportOrientation.esriBANone;
                }
                set
                {
                    // Setting esriBANone or any other value leaves the stored orientation
                    // unchanged.
                    switch (value)
                    {
                        case BAInterfaces.esriBAReportOrientation.esriBAPortrait:
                            Orientation = "Portrait";
                            break;
                        case BAInterfaces.esriBAReportOrientation.esriBALandscape:
                            Orientation = "Landscape";
                            break;
                    }
                }
            }

            [XmlAttribute("designOnly")]
            [DefaultValue(false)]
            public bool DesignOnly
            {
                get { return m_designOnly; }
                set { m_designOnly = value; }
            }
        }

        #endregion

        #region Nested type: ReportMapInfo

        /// <summary>
        /// Класс хранит описание подложки отчета-карты
        /// </summary>
        public class ReportMapInfo : BAInterfaces.IReportMapInfo,  BAInterfaces.IReportMapInfo2
        {
            private string m_name;
            private bool m_insert;
            /// <summary>
            /// Created with the map info, so Group is non-null unless the file or a caller sets it
            /// to null.
            /// </summary>
            private GroupInfo m_groupInfo = new GroupInfo();
            private int m_width;
            private int m_height;

            /// <summary>
            /// Имя подложки
            /// </summary>
            [XmlAttribute("OLEObjName")]
            public string Name
            {
                get { return m_name; }
                set { m_name = value; }
            }

            /// <summary>
            /// Признак вставки подложки
            /// </summary>
            [XmlAttribute("insert")]
            public bool Insert
            {
                get { return m_insert; }
                set { m_insert = value; }
            }

            /// <summary>
            /// Информация о группе
            /// </summary>
            [XmlElement("GroupInfo")]
            public GroupInfo Group
            {
                get { return m_groupInfo; }
                set { m_groupInfo = value; }
            }

            /// <summary>
            /// Ширина
            /// </summary>
            [XmlAttribute("width")]
            public int Width
            {
                get { return m_width; }
                set { m_width = value; }
            }

            /// <summary>
            /// Высота
            /// </summary>
            [XmlAttribute("height")]
            public int Height
            {
                get { return m_height; }
                set
                {
                    m_height = value;
                }
            }

            /// <summary>
            /// The first interface exposes the group read-only; the public property keeps its
            /// setter for serialization.
            /// </summary>
            BAInterfaces.IGroupInfo BAInterfaces.IReportMapInfo.Group
            {
                get { return Group; }
            }

            /// <summary>
            /// Класс описывает информацию о группировке, необходимую для создания подложки
            /// </summary>
            public class GroupInfo : BAInterfaces.IGroupInfo
            {
                private string m_fieledName;
                private bool m_insert;

                /// <summary>
                /// Имя поля по которому был проведен группинг
                /// </summary>
                [XmlAttribute("fieldName")]
                public string FieldName
                {
                    get { return m_fieledName; }
                    set { m_fieledName = value; }
                }

                /// <summary>
                /// Признак аыполнения группинга
                /// </summary>
                [XmlAttribute("insert")]
                public bool Insert
                {
                    get { return m_insert; }
                    set { m_insert = value; }
                }
            }
        }

        #endregion

        #region Nested type: ReportCloudInfo

        /// <summary>
        /// Класс хранит описание облака отчета
        /// </summary>
        public class ReportCloudInfo : BAInterfaces.IReportCloudInfo
        {
            private string m_name;
            private bool m_insert;

            /// <summary>
            /// Имя объекта облака
            /// </summary>
            [XmlAttribute("OLEObjName")]
            public string Name
            {
                get { return m_name; }
                set { m_name = value; }
            }

            /// <summary>
            /// Признак вставки обека
            /// </summary>
            [XmlAttribute("insert")]
            public bool Insert
            {
                get { return m_insert; }
                set { m_insert = value; }
            }
        }

        #endregion

        #region Nested type: ReportTableInfo

        /// <summary>
        /// Класс хранит описание таблицы
        /// </summary>
        public class ReportTableInfo : BAInterfaces.IReportTableInfo
        {
            #region [private] Declaration

            private string m_name;
            private string m_progname;
            private string m_filename;
            private BAInterfaces.esriBAReportTableType m_type;
            private System.Collections.ArrayList m_fields = new System.Collections.ArrayList();
            private BAInterfaces.IReportFieldInfos m_fieldInfos;
            /// <summary>
            /// Set by CreateITable and released by CloseITable. It is null before creation and
            /// after closing, and callers of ITable must check for that.
            /// </summary>
            private ITable m_itable;

            #endregion

            #region Properties

            /// <summary>
            /// Имя таблицы
            /// </summary>
            [XmlAttribute("name")]
            public string Name
            {
                get { return m_name; }
                set { m_name = value; }
            }

            /// <summary>
            /// Прог. имя таблицы
            /// </summary>
            [XmlAttribute("progname")]
            public string ProgName
            {
                get { return m_progname; }
                set { m_progname = value; }
            }

            /// <summary>
            /// Физическое имя таблицы в файле отчета
            /// </summary>
            [XmlAttribute("filename")]
            public string FileName
            {
                get { return m_filename; }
                set { m_filename = value; }
            }

            /// <summary>
            /// Тип файла таблицы
            /// </summary>
            [XmlIgnore]
            public BAInterfaces.esriBAReportTableType Type
            {
                get { return m_type; }
                set { m_type = value; }
            }

            /// <summary>
            /// Тип файла таблицы в виде строки
            /// </summary>
            [XmlAttribute("type")]
            [DefaultValue("Simple")]
            public string TypeStr
            {
                get
                {
                    // Maps the table type enum to its attribute text. None and unlisted values
                    // read as "Unknown".
                    switch (m_type)
                    {
                        case BAInterfaces.esriBAReportTableType.esriBAReportTableTypeTotal:
                            return "ReportTotals";
                        case BAInterfaces.esriBAReportTableType.esriBAReportTableTypeSimple:
                            return "Simple";
                        case BAInterfaces.esriBAReportTableType.esriBAReportTableTypeRegionTotal:
                            return "StoreTotals";
                        case BAInterfaces.esriBAReportTableType.esriBAReportTableTypeIndependet:
                            return "Independent";
                        case BAInterfaces.esriBAReportTableType.esriBAReportTableTypeNone:
                        default:
                            return "Unknown";
                    }
                }
                set
                {
                    // Unrecognised text leaves m_type unchanged. With DefaultValue("Simple"), a
                    // Simple table is saved without the attribute. When reading a file without it,
                    // the setter is not called and m_type keeps the enum's default value.
                    switch (value)
                    {
                        case "ReportTotals":
                            m_type = BAInterfaces.esriBAReportTableType.esriBAReportTableTypeTotal;
                            break;
                        case "Simple":
                            m_type = BAInterfaces.esriBAReportTableType.esriBAReportTableTypeSimple;
                            break;
                        case "StoreTotals":
                            m_type = BAInterfaces.esriBAReportTableType.esriBAReportTableTypeRegionTotal;
                            break;
                        case "Independent":
                            m_type = BAInterfaces.esriBAReportTableType.esriBAReportTableTypeIndependet;
                            break;
                    }
                }
            }

            /// <summary>
            /// Список описания полей таблицы
            /// </summary>
            [XmlElement(typeof(FieldInfo), ElementName = "Field")]
            public ArrayList Fields
            {
                get { return m_fields; }
                set
                {
                    // Replacing the list also re-points m_fieldInfos, so the interface view and
                    // this property keep sharing one list.
                    m_fields = value;
                    m_fieldInfos = new FieldInfos(m_fields);
                }
            }

            /// <summary>
            /// ESRI-объект таблицы (доступ чтение)
            /// </summary>
            [XmlIgnore]
            public ITable ITable
            {
                get { return m_itable; }
            }

            #endregion

            /// <summary>
            /// Конструктор без параметров
            /// </summary>
            public ReportTableInfo()
            {
                // The interface wrapper shares m_fields from the start. Adding a field through
                // either view shows up in the other.
                m_fieldInfos = new FieldInfos(m_fields);
            }

            public static bool IsMDBPath(string path)
            {
                // Lower-cased with the invariant culture, then checked for ".mdb\" after the first
                // character. "C:\Rep\T.MDB\Seg" gives true; "T.mdb" without a table part gives
                // false. A null path throws.
                bool rez = path.ToLower(CultureInfo.InvariantCulture).IndexOf(".mdb\\") > 0;
                return rez;
            }

            public static void GetTableNameAndShortTableFileName(string longtableFilename, out string tableFilename, out string tablePhysicalName)
            {
                const string mdbExtension = ".mdb";

                tableFilename = longtableFilename;
                tablePhysicalName = "";
                // Unlike IsMDBPath, the first ".mdb" anywhere counts, with no trailing separator
                // required.
                int pos = tableFilename.ToLower(CultureInfo.InvariantCulture).IndexOf(mdbExtension);
                if (pos >= 0)
                {
                    // For "C:\Rep\Data.mdb\Seg1", the file becomes "C:\Rep\Data.mdb", passed
                    // through Utilities.GetShortPathName. The physical name "Seg1" is taken from
                    // the original long name.
                    tableFilename = tableFilename.Substring(0, pos + mdbExtension.Length);
                    tableFilename = Utilities.GetShortPathName(tableFilename);
                    tablePhysicalName = Path.GetFileNameWithoutExtension(longtableFilename);
                }
                else
                {
                    tableFilename = Utilities.GetShortPathName(tableFilename);
                    // Outside a personal geodatabase, the whole path goes through GetShortPathName
                    // and the physical name is that result's file name without extension.
                    tablePhysicalName = Path.GetFileNameWithoutExtension(tableFilename);
                }

            }

            public static string GetMDBFileName(string path)
            {
                // For "C:\Rep\Data.mdb\Seg1" this returns "Data.mdb\Seg1", the database file name
                // plus the table name. Paths that IsMDBPath rejects give an empty string.
                if (IsMDBPath(path))
                {
                    string filename = Path.GetFileName(path);
                    string shdir = Path.GetFileName(Path.GetDirectoryName(path));
                    return Path.Combine(shdir, filename);
                }
                return "";
            }

            /// <summary>
            /// Освободить системные ресурсы
            /// </summary>
            public void CloseITable()
            {
                // Safe to call repeatedly: after the first release the field is null and later
                // calls do nothing.
                if (m_itable != null)
                {
                    if (Marshal.IsComObject(m_itable)) Marshal.ReleaseComObject(m_itable);
                    m_itable = null;
                }
            }

            /// <summary>
            /// Создать ESRI-таблицу
            /// </summary>
            /// <param name="path">Папка, в которой создать таблицу</param>
            public void CreateITable(string path)
            {
                CreateITable(path, null);
            }

            /// <summary>
            /// Создать ESRI-таблицу
            /// </summary>
            /// <param name="path">Папка, в которой создать таблицу</param>
            /// <param name="standardFields">стандартные поля таблицы (ID, Shape и т.д.), которые необходимо включить в таблицу</param>
            public void CreateITable(string path, IField[] standardFields)
            {
                try
                {
                    //создание таблицы

                    IFieldsEdit fields = new FieldsClass();

                    DBUtilities.WorkspaceType t;
                    string tablePath;

                    // The workspace kind is chosen from FileName, checked in order: ".mdb\", then
                    // ".gdb\", then ".dbf", then ".xls". For "Tpl.mdb\Seg" with path "C:\Out",
                    // tablePath is "C:\Out\Tpl.mdb".
                    if (FileName.IndexOf(".mdb\\", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // построение пути к файлу pgd
                        t = DBUtilities.WorkspaceType.PersonalGeodatabase;
                        //  папка отчета, в ней шаблон отчета .mdb и внутри него - таблица
                        tablePath = Path.Combine(path, Path.GetFileName(Path.GetDirectoryName(FileName)));
                    }
                    else if (FileName.IndexOf(".gdb\\", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // построение пути к файлу gdb
                        t = DBUtilities.WorkspaceType.FileBasedGeodatabase;
                        //  папка отчета, в ней шаблон .gdb и внутри него - таблица
                        tablePath = Path.Combine(path, Path.GetFileName(Path.GetDirectoryName(FileName)));
                    }
                    else if (FileName.IndexOf(".dbf", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // построение пути к файлу dBase
                        t = DBUtilities.WorkspaceType.Shapefile;
                        //  папка отчета, в ней шаблон .dbf
                        tablePath = path;
                    }
                    else if (FileName.IndexOf(".xls", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             FileName.IndexOf(".xlsx", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // папка отчета, в ней шаблон .xls
                        t = DBUtilities.WorkspaceType.ExcelFile;
                        // A name containing ".xlsx" also contains ".xls", so both extensions reach
                        // this branch. The workspace path here is the workbook file inside the
                        // report folder.
                        tablePath = Path.Combine(path, Path.GetFileName(FileName));
                    }
                    else
                    {
                        // папка отчета, в ней шаблон .shp
                        t = DBUtilities.WorkspaceType.Shapefile;
                        // Any other name, for example a plain table name without extension, is
                        // treated as a shapefile workspace in the report folder itself.
                        tablePath = path;
                    }

                    // Добавление служебных полей

                    if (standardFields != null)
                        foreach (IField field in standardFields)
                            fields.AddField(field.Clone());

                    // добавление полей, описанных  в FieldInfo
                    foreach (object fieldInfoObject in Fields)
                    {
                        FieldInfo fieldInfo = fieldInfoObject as FieldInfo;
                        fields.AddField(fieldInfo.GetEsriField());
                    }

                    // если тип файла - шейп или XLS, должно быть отдельное поле для OBJECTID или Shape
                    if (t != DBUtilities.WorkspaceType.PersonalGeodatabase &&
                        t != DBUtilities.WorkspaceType.FileBasedGeodatabase)
                    {
                        // Only file-based workspaces (dBase, shapefile-style and Excel) get an
                        // explicit ObjectID field. Both geodatabase kinds are left without one
                        // here.
                        IFieldEdit idField = new FieldClass() as IFieldEdit;
                        idField.Name = "ObjectID";
                        idField.Type = esriFieldType.esriFieldTypeOID;
                        fields.AddField(idField);
                    }

                    // The workspace is opened or created by DBUtilities for the chosen kind. A
                    // result that is not an IFeatureWorkspace becomes null, and the first use of
                    // it throws, which is wrapped as "Can't create table".
                    IFeatureWorkspace fWorkspace =
                        DBUtilities.CreateWorkspaceBase(tablePath, t) as IFeatureWorkspace;

                    IFieldChecker fChecker = new FieldCheckerClass();

                    fChecker.ValidateWorkspace = fWorkspace as IWorkspace;

                    IEnumFieldError outErrors;
                    IFields validFields;
                    // The field checker may adjust field definitions to suit the target workspace.
                    // validFields keeps the same order as fields, which the index lookup after
                    // CreateTable relies on.
                    fChecker.Validate(fields, out outErrors, out validFields);

                    string validTableName;
                    // The table name comes from Name, not FileName, and is adjusted by the checker
                    // for the target workspace.
                    fChecker.ValidateTableName(Name, out validTableName);

                    // проверка существования таблицы - на случай если этот шаблон будет вызван
                    // без последующего закрытия приложения
                    IDataset ds = null;
                    // OpenTable throws when no such table exists, and that exception is only
                    // traced, so a first run goes on to CreateTable. An existing table of the same
                    // name is deleted first, so its name can be reused.
                    try
                    {
                        ds = fWorkspace.OpenTable(validTableName) as IDataset;
                        ds?.Delete();
                    }
                    catch (Exception exp)
                    {
                        Logger.Trace(exp.ToString());
                    }


                    // Создать таблицу
                    m_itable = fWorkspace.CreateTable(validTableName, validFields, null, null, "");

                    // проиндексировать поля по списку Fields
                    // Each field's FieldIndex is looked up by the validated name, because the
                    // field checker may have renamed it. The name is first found in the
                    // unvalidated list, whose order matches validFields, and the validated name at
                    // that position is then found in the created table. A field renamed from "a b"
                    // to "a_b", for example, is still found.
                    foreach (FieldInfo fieldInfoObject in Fields)
                        fieldInfoObject.FieldIndex = m_itable.Fields.FindField(validFields.get_Field(fields.FindField(fieldInfoObject.Name)).Name);
                    // Шейп-файл
                    switch (t)
                    {
                        case DBUtilities.WorkspaceType.Shapefile:
                            // For a shapefile workspace, FileName becomes the full path of the
                            // created dBase file, for example "C:\Out\Seg.dbf". This rewritten
                            // name is what CreateDataTables reports.
                            FileName = Path.Combine(tablePath, validTableName + ".dbf");
                            break;
                        case DBUtilities.WorkspaceType.PersonalGeodatabase:
                            FileName = Path.Combine(tablePath, validTableName);
                            break;
                        case DBUtilities.WorkspaceType.FileBasedGeodatabase:
                            // For a file geodatabase, FileName keeps its value from metadata.xml.
                            break;
                        case DBUtilities.WorkspaceType.ExcelFile:
                            FileName = Path.Combine(tablePath, validTableName + ".xls");
                            break;
                    }
                }
                catch (BAException exp)
                {
                    // Errors at any step, including a null FileName or a failed validation,
                    // surface as BAException. m_itable may then be null or refer to a table
                    // created before the failure.
                    throw new BAException(exp.Message, exp);
                }
                catch (Exception exp)
                {
                    throw new BAException("Can't create table", exp);
                }
            }

            /// <summary>
            /// Получить описание поля по его прог.имени
            /// </summary>
            /// <param name="progname">прог.имя поля</param>
            /// <returns>найденное описание</returns>
            public FieldInfo GetFieldByProgName(string progname)
            {
                // A case-sensitive linear search that returns the first field with the given
                // ProgName, or null.
                foreach (object fieldInfoObject in Fields)
                {
                    FieldInfo fieldInfo = fieldInfoObject as FieldInfo;
                    if (fieldInfo.ProgName == progname)
                        return fieldInfo;
                }
                return null;
            }

            #region Implement BAInterfaces

            string BAInterfaces.IReportTableInfo.FileName
            {
                get { return FileName; }
                set { FileName = value; }
            }

            BAInterfaces.IReportFieldInfos BAInterfaces.IReportTableInfo.Fields
            {
                // Returns the shared wrapper built in the constructor or the Fields setter, not a
                // new one per call.
                get { return m_fieldInfos; }
            }

            BAInterfaces.IReportFieldInfo BAInterfaces.IReportTableInfo.GetFieldByProgName(string progName)
            {
                return GetFieldByProgName(progName);
            }

            #endregion

            #region Nested type: FieldInfo

            /// <summary>
            /// Класс хранит описание поля
            /// </summary>
            public class FieldInfo : BAInterfaces.IReportFieldInfo, ICloneable
            {
                #region [private] Declaration

                private string m_name;
                private string m_alias;
                private string m_progname;
                private string m_value;
                private string m_mapto;
                private CalcTypeEnum calcType;

                /// <summary>
                /// Defaults for attributes missing from the file: a Double field of precision 10
                /// and scale 3, with length 20 used if the type is String.
                /// </summary>
                private esriFieldType m_type = esriFieldType.esriFieldTypeDouble;
                /// <summary>
                /// Stays -1 until CreateITable finds the created column. CreateHeaderTables writes
                /// by this index, so it must run after table creation.
                /// </summary>
                private int m_fieldIndex = -1;
                private int m_precision = 10;
                private int m_scale = 3;
                private int m_length = 20;
                private bool m_groupHeader = false;

                

                #endregion

                #region Properties

                /// <summary>
                /// Имя поля
                /// </summary>
                [XmlAttribute("name")]
                public string Name
                {
                    get { return m_name; }
                    set { m_name = value; }
                }

                /// <summary>
                /// Алиас поля 
                /// </summary>
                [XmlAttribute("alias")]
                public string Alias
                {
                    get { return m_alias; }
                    set { m_alias = value; }
                }

                /// <summary>
                /// Прог. имя поля
                /// </summary>
                [XmlAttribute("progname")]
                public string ProgName
                {
                    get { return m_progname; }
                    set { m_progname = value; }
                }

                /// <summary>
                /// Тип поля в виде строки 
                /// </summary>
                [XmlAttribute("type")]
                public string TypeAsText
                {
                    get { return Enum.GetName(typeof(esriFieldType), Type); }
                    set
                    {
                        try
                        {
                            // Enum.Parse is case-sensitive here and takes member names or numeric
                            // text. A bad value is swallowed and the field keeps its previous
                            // type, Double by default.
                            Type = (esriFieldType)Enum.Parse(typeof(esriFieldType), value);
                        }
                        catch
                        {
                        }
                    }
                }

                /// <summary>
                /// Значение поля
                /// </summary>
                [XmlAttribute("value")]
                public string Value
                {
                    get { return m_value; }
                    set { m_value = value; }
                }

                /// <summary>
                /// Сопоставляемое имя поля
                /// </summary>
                [XmlAttribute("mapto")]
                public string MapTo
                {
                    get { return m_mapto; }
                    set { m_mapto = value; }
                }

                /// <summary>
                /// Точность (количество знаков в строке до запятой) для поля Double в виде строки
                /// </summary>
                [XmlAttribute("precision")]
                public string PrecisionAsText
                {
                    // Written only for Double fields; other types write an empty attribute.
                    // ScaleAsText and LengthAsText follow the same pattern, with Length written
                    // only for String fields.
                    get { return Type == esriFieldType.esriFieldTypeDouble ? Precision.ToString() : ""; }
                    // int.TryParse stores 0 on failure. An empty or non-numeric text, such as the
                    // empty value saved for a non-Double field, therefore sets Precision to 0.
                    // GetEsriField reads Precision only for Double fields.
                    set { int.TryParse(value, out m_precision); }
                }

                /// <summary>
                /// Масштаб (количество знаков в строке после запятой) для поля Double в виде строки
                /// </summary>
                [XmlAttribute("scale")]
                public string ScaleAsText
                {
                    get { return Type == esriFieldType.esriFieldTypeDouble ? Scale.ToString() : ""; }
                    set { int.TryParse(value, out m_scale); }
                }

                /// <summary>
                /// Длина поля для полей типа Char в виде строки
                /// </summary>
                [XmlAttribute("length")]
                public string LengthAsText
                {
                    get { return Type == esriFieldType.esriFieldTypeString ? Length.ToString() : ""; }
                    set { int.TryParse(value, out m_length); }
                }

                /// <summary>
                /// Признак того, что данное поле можно использовать для вывода в группах внутри таблиц
                /// </summary>
                [XmlAttribute("groupHeader")]
                public string GroupHeaderAsText
                {
                    // A false flag returns null, so XmlSerializer omits the attribute; true is
                    // written as "True".
                    get { return m_groupHeader ? m_groupHeader.ToString() : null; }
                    set
                    {
                        try
                        {
                            // bool.Parse ignores case, so "true" and "True" both work. Any other
                            // text is swallowed and the flag stays unchanged.
                            m_groupHeader = bool.Parse(value);
                        }
                        catch
                        {
                        }
                    }
                }


                /// <summary>
                /// Omitted from the XML when it equals DB, and read back as the field's default
                /// when absent.
                /// </summary>
                [XmlAttribute("calcType")]
                [DefaultValue(CalcTypeEnum.DB)]
                public CalcTypeEnum CalcType
                {
                    get { return calcType; }
                    set { calcType = value; }
                }

                /// <summary>
                /// Тип поля
                /// </summary>
                [XmlIgnore]
                public esriFieldType Type
                {
                    get { return m_type; }
                    set { m_type = value; }
                }

                /// <summary>
                /// Индекс поля
                /// </summary>
                [XmlIgnore]
                public int FieldIndex
                {
                    get { return m_fieldIndex; }
                    set { m_fieldIndex = value; }
                }

                /// <summary>
                /// Точность (количество знаков в строке до запятой) для поля Double
                /// </summary>
                [XmlIgnore]
                public int Precision
                {
                    get { return m_precision; }
                    set { m_precision = value; }
                }

                /// <summary>
                /// Масштаб (количество знаков в строке после запятой) для поля Double
                /// </summary>
                [XmlIgnore]
                public int Scale
                {
                    get { return m_scale; }
                    set { m_scale = value; }
                }

                /// <summary>
                /// Длина поля для полей типа Char
                /// </summary>
                [XmlIgnore]
                public int Length
                {
                    get { return m_length; }
                    set { m_length = value; }
                }

                /// <summary>
                /// Признак того, что данное поле можно использовать для вывода в группах внутри таблиц
                /// </summary>
                [XmlIgnore]
                public bool GroupHeader
                {
                    get { return m_groupHeader; }
                    set { m_groupHeader = value; }
                }

                #endregion

                /// <summary>
                /// Сформировать ESRI объект поля на основе свойств
                /// </summary>
                /// <returns>IField объект</returns>
                public IField GetEsriField()
                {
                    try
                    {
                        IFieldEdit fieldedit = new FieldClass();

                        fieldedit.Name = Name;
                        
                        // A null or empty alias falls back to the field name, so the created
                        // column always has an alias.
                        if (Alias == null || Alias == String.Empty)
                        {
                            fieldedit.AliasName = Name;
                        }
                        else
                        {
                            fieldedit.AliasName = Alias;
                        }
                        
                        fieldedit.Type = Type;

                        // Precision and Scale are applied only to Double fields and Length only to
                        // String fields. Other types get no size settings.
                        switch (Type)
                        {
                            case esriFieldType.esriFieldTypeDouble:
                                fieldedit.Precision = Precision;
                                fieldedit.Scale = Scale;
                                break;
                            case esriFieldType.esriFieldTypeString:
                                fieldedit.Length = Length;
                                break;
                        }

                        return fieldedit;
                    }
                    catch (BAException exp)
                    {
                        throw new BAException(exp.Message, exp);
                    }
                    catch (Exception exp)
                    {
                        throw new BAException("Can't create field", exp);
                    }
                }

                public object Clone()
                {
                    // A shallow copy. Every field is a string, an enum, an int or a bool, so the
                    // copy shares nothing that can change. It keeps the FieldIndex of the field it
                    // was copied from.
                    return this.MemberwiseClone();
                }
            }

            #endregion
        }
        #endregion

        #region Nested type: FieldInfos

        /// <summary>
        /// Коллекция описаний полей
        /// </summary>
        public class FieldInfos : BAInterfaces.IReportFieldInfos
        {
            public FieldInfos(ArrayList fieldInfos)
            {
                // Wraps the given list without copying it; every operation acts on the table's own
                // field list.
                m_array = fieldInfos;
            }

            public void Add(BAInterfaces.IReportFieldInfo pVal)
            {
                // Any IReportFieldInfo is accepted. An entry that is not a FieldInfo is later
                // skipped by the `as` casts in ReportTableInfo, and CreateITable throws on it.
                m_array.Add(pVal);
            }

            public BAInterfaces.IReportFieldInfo CreateItem()
            {
                // Creates a detached field with default settings; the caller must Add it to put it
                // in the table.
                return new ReportTableInfo.FieldInfo();
            }

            public int Count
            {
                get { return m_array.Count; }
            }

            public void Remove(int idx)
            {
                m_array.RemoveAt(idx);
            }

            public void RemoveAll()
            {
                m_array.Clear();
            }

            public BAInterfaces.IReportFieldInfo this[int idx]
            {
                get
                {
                    // An index out of range returns null instead of throwing, and so does an entry
                    // that is not an IReportFieldInfo.
                    try
                    {
                        return m_array[idx] as BAInterfaces.IReportFieldInfo;
                    }
                    catch{}
                    return null;
                }
            }

            BAInterfaces.IReportFieldInfo BAInterfaces.IReportFieldInfos.get_item(int idx)
            {
                return this[idx];
            }


            private ArrayList m_array;
        }

        #endregion

        #region Nested type: ReportTableInfoCollection

        /// <summary>
        /// Коллекция описаний таблиц
        /// </summary>
        public class ReportTableInfoCollection : BAInterfaces.IReportTableInfos
        {
            public ReportTableInfoCollection(ArrayList tableInfos)
            {
                m_array = tableInfos;
            }

            public void Add(BAInterfaces.IReportTableInfo pVal)
            {
                m_array.Add(pVal);
            }

            public BAInterfaces.IReportTableInfo CreateItem()
            {
                // Creates a detached table description; Add puts it into the wrapped list.
                return new ReportTableInfo();
            }

            public int Count
            {
                get { return m_array.Count; }
            }

            public void Remove(int idx)
            {
                m_array.RemoveAt(idx);
            }

            public void RemoveAll()
            {
                m_array.Clear();
            }

            public BAInterfaces.IReportTableInfo GetItem(int idx)
            {
                // Unlike the indexer below, GetItem lets an out-of-range index throw.
                return m_array[idx] as BAInterfaces.IReportTableInfo;
            }

            public BAInterfaces.IReportTableInfo this[int idx]
            {
                get
                {
                    try
                    {
                        return m_array[idx] as BAInterfaces.IReportTableInfo;
                    }
                    catch{}
                    return null;
                }
            }

            BAInterfaces.IReportTableInfo BAInterfaces.IReportTableInfos.get_item(int idx)
            {
                return this[idx];
            }


            private ArrayList m_array;
        }

        #endregion

        #region Nested type: TextObjectInfo

        /// <summary>
        /// Класс хранит описание текстового объекта шаблона
        /// </summary>
        public class TextObjectInfo : BAInterfaces.ITextObjectInfo
        {
            private string m_progname;
            private string m_name = "";
            private string m_text = "";

            /// <summary>
            /// Конструктор
            /// </summary>
            public TextObjectInfo()
            {
            }

            /// <summary>
            /// Имя объекта
            /// </summary>
            [XmlAttribute("name")]
            public string Name
            {
                get { return m_name; }
                set { m_name = value; }
            }

            /// <summary>
            /// Прог. имя объекта
            /// </summary>
            [XmlAttribute("progname")]
            public string ProgName
            {
                get { return m_progname; }
                set { m_progname = value; }
            }

            /// <summary>
            /// Текст
            /// </summary>
            [XmlElement("Text")]
            public string Text
            {
                get { return m_text; }
                set { m_text = value; }
            }
        }

        #endregion

        #region Nested type: TextObjectInfos

        /// <summary>
        /// Класс коллекции текстовых объектов
        /// </summary>
        public class TextObjectInfos : BAInterfaces.ITextObjectInfos
        {
            /// <summary>
            /// Конструктор
            /// </summary>
            public TextObjectInfos(TextObjectInfoCollection fieldInfos)
            {
                // Holds the live collection, so the interface view and the metadata share items
                // and lookups.
                m_array = fieldInfos;
            }

            public void Add(BAInterfaces.ITextObjectInfo pVal)
            {
                // An item that is not a TextObjectInfo becomes null after the `as` cast and is
                // rejected with ArgumentException by the collection's OnValidate.
                m_array.Add(pVal as TextObjectInfo);
            }

            public BAInterfaces.ITextObjectInfo CreateItem()
            {
                return new TextObjectInfo();
            }

            public int Count
            {
                get { return m_array.Count; }
            }

            public void Remove(int idx)
            {
                m_array.RemoveAt(idx);
            }

            public void RemoveAll()
            {
                m_array.Clear();
            }

            public BAInterfaces.ITextObjectInfo GetByName(string name)
            {
                // Looks up the name index. It returns null for an unknown name, and for a
                // duplicated name it returns the item added last.
                return m_array.GetByName(name);
            }

            public BAInterfaces.ITextObjectInfo this[int idx]
            {
                get
                {
                    try
                    {
                        return m_array[idx];
                    }
                    catch{}
                    return null;
                }
            }

            BAInterfaces.ITextObjectInfo BAInterfaces.ITextObjectInfos.get_item(int idx)
            {
                return this[idx];
            }


            private TextObjectInfoCollection m_array;
        }

        #endregion

        #region Nested type: TextObjectInfoCollection

        /// <summary>
        /// Класс коллекции текстовых объектов
        /// </summary>
        public class TextObjectInfoCollection : CollectionBase
        {
            public TextObjectInfo this[int index]
            {
                get { return (TextObjectInfo)List[index]; }
                set { List[index] = value; }
            }

            public TextObjectInfo this[string progName]
            {
                // Looks up the ProgName index rather than scanning the list; an unknown ProgName
                // returns null.
                get { return (TextObjectInfo)m_byProgName[progName]; }
            }

            public int Add(TextObjectInfo value)
            {
                return List.Add(value);
            }

            public int IndexOf(TextObjectInfo value)
            {
                return List.IndexOf(value);
            }

            public void Insert(int index, TextObjectInfo value)
            {
                List.Insert(index, value);
            }

            public void Remove(TextObjectInfo value)
            {
                List.Remove(value);
            }

            public bool Contains(TextObjectInfo value)
            {
                return List.Contains(value);
            }

            public bool Contains(string progName)
            {
                return m_byProgName.Contains(progName);
            }

            public TextObjectInfo GetByName(string name)
            {
                // Looks up the Name index kept in step with the list by the On* overrides.
                return (TextObjectInfo)m_byName[name];
            }

            protected override void OnInsert(int index, Object value)
            {
                if (!(value is TextObjectInfo))
                    throw new ArgumentException(
                     "value must be of type TextObjectInfo.", "value");

                string progName = ((TextObjectInfo)value).ProgName;
                string name = ((TextObjectInfo)value).Name;
                // The keys are read when the item is inserted. Changing an item's ProgName or Name
                // afterwards does not update either index.
                try
                {
                    // Indexer assignment replaces an existing key, so a duplicate ProgName or Name
                    // keeps both items in the list and points the index at the newer one. A null
                    // ProgName throws ArgumentNullException, an ArgumentException, which is
                    // rethrown and stops the insert.
                    m_byProgName[progName] = value;
                    m_byName[name] = value;
                }
                catch (ArgumentException exp)
                {
                    throw new ArgumentException("TextObjectInfo metadata with ProgName " + progName + "already exist.", exp);
                }
            }

            protected override void OnRemove(int index, Object value)
            {
                if (!(value is TextObjectInfo))
                    throw new ArgumentException(
                     "value must be of type TextObjectInfo.", "value");

                string progName = ((TextObjectInfo)value).ProgName;
                string name = ((TextObjectInfo)value).Name;
                // If two items shared a key, removing either of them drops that key from the
                // index.
                m_byProgName.Remove(progName);
                m_byName.Remove(name);

            }

            protected override void OnSet(int index, Object oldValue, Object newValue)
            {
                if (!(newValue is TextObjectInfo))
                    throw new ArgumentException(
                     "newValue must be of type TextObjectInfo.", "newValue");

                string progName = ((TextObjectInfo)oldValue).ProgName;
                string name = ((TextObjectInfo)oldValue).Name;
                m_byProgName.Remove(progName);
                m_byName.Remove(name);
                progName = ((TextObjectInfo)newValue).ProgName;
                name = ((TextObjectInfo)newValue).Name;
                try
                {
                    // Here Add is used, so a new key already held by another item throws and the
                    // list slot is not replaced.
                    m_byProgName.Add(progName, newValue);
                    m_byName.Add(name, newValue);
                }
                catch (ArgumentException exp)
                {
                    throw new ArgumentException("TextObjectInfo metadata with ProgName " + progName + "already exist.", exp);
                }
            }

            protected override void OnClearComplete()
            {
                // Runs after Clear empties the list, so both indexes end up empty with it.
                m_byProgName.Clear();
                m_byName.Clear();
            }

            protected override void OnValidate(Object value)
            {
                // Rejects null and any other type before insert or set, so the lists hold only
                // TextObjectInfo items.
                if (!(value is TextObjectInfo))
                    throw new ArgumentException("value must be of type TextObjectInfo.");
            }


            /// <summary>
            /// Name and ProgName indexes over the list items, kept up to date by the insert,
            /// remove, set and clear overrides.
            /// </summary>
            private Hashtable m_byProgName = new Hashtable();
            private Hashtable m_byName = new Hashtable();


        }

        #endregion

        #region Nested type: ReportVariableInfo

        /// <summary>
        /// Класс хранит описание переменной шаблона
        /// </summary>
        public class ReportVariableInfo : BAInterfaces.IReportVariableInfo
        {
            private string m_progname;
            private string m_name = "";
            private string m_text = "";

            /// <summary>
            /// Конструктор
            /// </summary>
            public ReportVariableInfo()
            {
            }

            /// <summary>
            /// Имя объекта
            /// </summary>
            [XmlAttribute("name")]
            public string Name
            {
                get { return m_name; }
                set { m_name = value; }
            }

            /// <summary>
            /// Прог. имя объекта
            /// </summary>
            [XmlAttribute("progname")]
            public string ProgName
            {
                get { return m_progname; }
                set { m_progname = value; }
            }

            /// <summary>
            /// Текст
            /// </summary>
            [XmlElement("Text")]
            public string Text
            {
                get { return m_text; }
                set { m_text = value; }
            }
        }

        #endregion

        #region Nested type: ReportVariableInfos

        /// <summary>
        /// Класс коллекции переменных шаблона
        /// </summary>
        public class ReportVariableInfos : BAInterfaces.IReportVariableInfos
        {
            /// <summary>
            /// Конструктор
            /// </summary>
            public ReportVariableInfos(ReportVariableInfoCollection fieldInfos)
            {
                // Wraps the live variable collection; changes through this view change the
                // template's ReportVariables.
                m_array = fieldInfos;
            }

            public void Add(BAInterfaces.IReportVariableInfo pVal)
            {
                // A non-ReportVariableInfo becomes null and is rejected by OnValidate with
                // ArgumentException.
                m_array.Add(pVal as ReportVariableInfo);
            }

            public BAInterfaces.IReportVariableInfo CreateItem()
            {
                return new ReportVariableInfo();
            }

            public int Count
            {
                get { return m_array.Count; }
            }

            public void Remove(int idx)
            {
                m_array.RemoveAt(idx);
            }

            public void RemoveAll()
            {
                m_array.Clear();
            }

            public BAInterfaces.IReportVariableInfo GetByName(string name)
            {
                return m_array.GetByName(name);
            }

            public BAInterfaces.IReportVariableInfo this[int idx]
            {
                get
                {
                    try
                    {
                        return m_array[idx];
                    }
                    catch{}
                    return null;
                }
            }

            BAInterfaces.IReportVariableInfo BAInterfaces.IReportVariableInfos.get_item(int idx)
            {
                return this[idx];
            }


            private ReportVariableInfoCollection m_array;
        }

        #endregion

        #region Nested type: ReportVariableInfoCollection

        /// <summary>
        /// Класс коллекции переменных шаблона
        /// </summary>
        public class ReportVariableInfoCollection : CollectionBase
        {
            public ReportVariableInfo this[int index]
            {
                get { return (ReportVariableInfo)List[index]; }
                set { List[index] = value; }
            }

            public ReportVariableInfo this[string progName]
            {
                get { return (ReportVariableInfo)m_byProgName[progName]; }
            }

            public int Add(ReportVariableInfo value)
            {
                return List.Add(value);
            }

            public int IndexOf(ReportVariableInfo value)
            {
                return List.IndexOf(value);
            }

            public void Insert(int index, ReportVariableInfo value)
            {
                List.Insert(index, value);
            }

            public void Remove(ReportVariableInfo value)
            {
                List.Remove(value);
            }

            public bool Contains(ReportVariableInfo value)
            {
                return List.Contains(value);
            }

            public bool Contains(string progName)
            {
                return m_byProgName.Contains(progName);
            }

            public ReportVariableInfo GetByName(string name)
            {
                return (ReportVariableInfo)m_byName[name];
            }

            protected override void OnInsert(int index, Object value)
            {
                if (!(value is ReportVariableInfo))
                    throw new ArgumentException(
                     "value must be of type ReportVariableInfo.", "value");

                string progName = ((ReportVariableInfo)value).ProgName;
                string name = ((ReportVariableInfo)value).Name;
                try
                {
                    // As with text objects, a duplicate key replaces the index entry, while a null
                    // ProgName throws and stops the insert.
                    m_byProgName[progName] = value;
                    m_byName[name] = value;
                }
                catch (ArgumentException exp)
                {
                    throw new ArgumentException("ReportVariableInfo metadata with ProgName " + progName + "already exist.", exp);
                }
            }

            protected override void OnRemove(int index, Object value)
            {
                if (!(value is ReportVariableInfo))
                    throw new ArgumentException(
                     "value must be of type ReportVariableInfo.", "value");

                string progName = ((ReportVariableInfo)value).ProgName;
                string name = ((ReportVariableInfo)value).Name;
                m_byProgName.Remove(progName);
                m_byName.Remove(name);

            }

            protected override void OnSet(int index, Object oldValue, Object newValue)
            {
                if (!(newValue is ReportVariableInfo))
                    throw new ArgumentException(
                     "newValue must be of type ReportVariableInfo.", "newValue");

                string progName = ((ReportVariableInfo)oldValue).ProgName;
                string name = ((ReportVariableInfo)oldValue).Name;
                m_byProgName.Remove(progName);
                m_byName.Remove(name);
                progName = ((ReportVariableInfo)newValue).ProgName;
                name = ((ReportVariableInfo)newValue).Name;
                try
                {
                    // Add throws when the new ProgName or Name is already held by another
                    // variable.
                    m_byProgName.Add(progName, newValue);
                    m_byName.Add(name, newValue);
                }
                catch (ArgumentException exp)
                {
                    throw new ArgumentException("ReportVariableInfo metadata with ProgName " + progName + "already exist.", exp);
                }
            }

            protected override void OnClearComplete()
            {
                m_byProgName.Clear();
                m_byName.Clear();
            }

            protected override void OnValidate(Object value)
            {
                if (!(value is ReportVariableInfo))
                    throw new ArgumentException("value must be of type ReportVariableInfo.");
            }


            private Hashtable m_byProgName = new Hashtable();
            private Hashtable m_byName = new Hashtable();
        }
        #endregion

        public class StyledReportObject
        {
            /// <summary>
            /// Without a name given, each attribute is written under its property name, ObjectName
            /// and OverrideStyle.
            /// </summary>
            [XmlAttribute]
            public string ObjectName { get; set; }

            [XmlAttribute]
            public string OverrideStyle { get; set; }
        }

        /// <summary>
        /// Класс описывает специальное расчётное поле, которое будет выводиться в виде конечного значения в отчёте.
        /// Описывается самостоятельно в metadata.xml.
        /// </summary>
        public class SpecialField
        {
            [XmlAttribute("name")]
            public string Name { get; set; }

            /// <summary>
            /// With DefaultValue(0), a zero width is not written, and a missing attribute reads
            /// back as 0.
            /// </summary>
            [XmlAttribute]
            [DefaultValue(0)]
            public int CellWidth { get; set; }
        }
    }
}
