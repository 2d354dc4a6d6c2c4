// Stand-in for the sibling library that reads business data-set (.bds) files and geography
// hierarchies, which can't be had here. A data-set file is kept as XML of the classes below
// (Save writes it, the provider reads it back); a hierarchy file likewise. The values of a
// data-set feature class are read from the feature class itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using BACommonInterfacesLib;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace BDSLib
{
    /// <summary>
    /// Opens data-set files.
    /// </summary>
    public class BDSReaderProviderClass : IBDSReaderProvider, IBDSReaderProvider2
    {
        public IBDSReader GetBDSReader(string path)
        {
            return BDSReader.Load(path);
        }

        public IBDSReader GetBDSReader2(string path, bool readOnly)
        {
            return BDSReader.Load(path);
        }
    }

    /// <summary>
    /// A data-set file: kept as set, saved and loaded as XML.
    /// </summary>
    [XmlRoot("BDS")]
    public class BDSReader : IBDSReader, IBDSReader2, IBDSReader3, IBDSReader4
    {
        private static readonly XmlSerializer s_serializer = new XmlSerializer(typeof(BDSReader));
        private IBDSHierarchy m_hierarchy;

        public BDSTable MainLayer { get; set; } = new BDSTable();
        public BDSTables AdditionalTables { get; set; } = new BDSTables();
        public BDSFields CalculatedFields { get; set; } = new BDSFields();
        public BDSSummarizations Summarizations { get; set; } = new BDSSummarizations();
        public string StandardLayerDatasetID { get; set; }
        public string GeneralizedBDSName { get; set; }
        public esriBAScriptLanguage ScriptLanguage { get; set; }

        /// <summary>
        /// The hierarchy file the data set belongs to, relative to the data-set file or full.
        /// </summary>
        public string HierarchyFile { get; set; }

        [XmlIgnore]
        public string FilePath { get; set; }

        /// <summary>
        /// Throws FileNotFoundException for a missing file, as the host does.
        /// </summary>
        public static BDSReader Load(string path)
        {
            using (StreamReader reader = new StreamReader(path))
            {
                BDSReader bds = (BDSReader)s_serializer.Deserialize(reader);
                bds.FilePath = path;
                return bds;
            }
        }

        public void Save(string path)
        {
            using (StreamWriter writer = new StreamWriter(path))
            {
                s_serializer.Serialize(writer, this);
            }
            FilePath = path;
        }

        public IBDSHierarchy Hierarchy
        {
            get
            {
                if (m_hierarchy == null && !string.IsNullOrEmpty(HierarchyFile))
                {
                    string folder = Path.GetDirectoryName(FilePath ?? "") ?? "";
                    m_hierarchy = new BDSHierarchyFactoryClass().OpenFromFile(Path.Combine(folder, HierarchyFile));
                }
                return m_hierarchy;
            }
        }

        IBDSTable IBDSReader.MainLayer { get { return MainLayer; } }
        IBDSTables IBDSReader.AdditionalTables { get { return AdditionalTables; } }
        IBDSFields IBDSReader.CalculatedFields { get { return CalculatedFields; } }
        IBDSSummarizations IBDSReader4.Summarizations { get { return Summarizations; } }
    }

    public class BDSTable : IBDSTable
    {
        public BDSDataSourceInfo DataSourceInfo { get; set; } = new BDSDataSourceInfo();
        public BDSFields Fields { get; set; } = new BDSFields();

        IBDSFields IBDSTable.Fields { get { return Fields; } }
    }

    public class BDSTables : List<BDSTable>, IBDSTables
    {
        public IBDSTable GetTable(int index)
        {
            return this[index];
        }
    }

    public class BDSField : IBDSField
    {
        public string Name { get; set; }
        public string Alias { get; set; }
        public string Category { get; set; }
    }

    /// <summary>
    /// Fields by position; names match without regard to case.
    /// </summary>
    public class BDSFields : List<BDSField>, IBDSFields
    {
        public int FindField(string name)
        {
            return FindIndex(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public IBDSField GetField(int index)
        {
            return this[index];
        }

        /// <summary>
        /// Adds an empty field at the end and returns its position.
        /// </summary>
        public int AppendField()
        {
            Add(new BDSField());
            return Count - 1;
        }
    }

    /// <summary>
    /// The readers of a data-set feature class. Its file is the feature class's alias name with
    /// the .bds extension, in the workspace folder.
    /// </summary>
    public class BDSInfoClass : IBDSInfo
    {
        public IBDSReader GetBDSReader(IFeatureClass featureClass)
        {
            IWorkspace workspace = ((IDataset)featureClass).Workspace;
            return BDSReader.Load(Path.Combine(workspace.PathName, Path.ChangeExtension(featureClass.AliasName, "bds")));
        }

        public IBDSDataReader GetBDSDataReader(IFeatureClass featureClass)
        {
            return new BDSDataReader(featureClass);
        }

        /// <summary>
        /// No helper: the fast row count it offers is the engine's.
        /// </summary>
        public IBDSDatasetHelper GetBDSHelper(IFeatureClass featureClass)
        {
            return null;
        }

        /// <summary>
        /// No underlying layer: opening a data set's source is the engine's work.
        /// </summary>
        public IFeatureClass GetMainLayer(IFeatureClass featureClass)
        {
            return null;
        }
    }

    /// <summary>
    /// Reads field values of a feature class by object ID, the fields chosen by SetFields.
    /// </summary>
    public class BDSDataReader : IBDSDataReader
    {
        private readonly IFeatureClass m_featureClass;
        private int[] m_fields = new int[0];

        public BDSDataReader(IFeatureClass featureClass)
        {
            m_featureClass = featureClass;
        }

        public IFields AvailableFields
        {
            get { return m_featureClass.Fields; }
        }

        public int FindField(string name)
        {
            return m_featureClass.Fields.FindField(name);
        }

        public void SetFields(int[] fieldIndexes)
        {
            m_fields = fieldIndexes;
        }

        public object[] GetValues(int oid)
        {
            IGeometry shape;
            return Read(oid, false, out shape);
        }

        public object[] GetValues2(int oid, out IGeometry shape)
        {
            return Read(oid, true, out shape);
        }

        private object[] Read(int oid, bool withShape, out IGeometry shape)
        {
            IFeature feature = m_featureClass.GetFeature(oid);
            object[] values = new object[m_fields.Length];
            for (int i = 0; i < m_fields.Length; i++)
                values[i] = feature.get_Value(m_fields[i]);
            shape = withShape ? feature.ShapeCopy : null;
            return values;
        }
    }

    /// <summary>
    /// Opens hierarchy files.
    /// </summary>
    public class BDSHierarchyFactoryClass : IBDSHierarchyFactory
    {
        private static readonly XmlSerializer s_serializer = new XmlSerializer(typeof(BDSHierarchyFile));

        public IBDSHierarchy OpenFromFile(string path)
        {
            using (StreamReader reader = new StreamReader(path))
            {
                BDSHierarchyFile hierarchy = (BDSHierarchyFile)s_serializer.Deserialize(reader);
                hierarchy.FileName = path;
                return hierarchy;
            }
        }
    }

    /// <summary>
    /// A geography hierarchy with its index settings, as kept in its file.
    /// </summary>
    [XmlRoot("Hierarchy")]
    public class BDSHierarchyFile : BDSHierarchy, IBDSIndexingParameters
    {
        public string Name { get; set; }
        public string Alias { get; set; }

        [XmlIgnore]
        public string FileName { get; set; }

        public BDSLayerInfo BlocksLayer { get; set; } = new BDSLayerInfo();
        public BDSHierarchyDefaults Defaults { get; set; } = new BDSHierarchyDefaults();
        public List<BDSBaseType> BaseTypes { get; set; } = new List<BDSBaseType>();
        public List<BDSGeographyLevel> GeographyLevels { get; set; } = new List<BDSGeographyLevel>();
        public string DefaultIndexFileName { get; set; } = "";
        public long DiskSpaceRequired { get; set; }
        public List<BDSIndexedBlockField> IndexedBlockFields { get; set; } = new List<BDSIndexedBlockField>();
        public List<string> IndexedGeographyLevels { get; set; } = new List<string>();

        public int BaseTypeCount
        {
            get { return BaseTypes.Count; }
        }

        public IBDSBaseType3 get_BaseType(int index)
        {
            return BaseTypes[index];
        }

        /// <summary>
        /// Returns -1 for a name no level has; names match without regard to case.
        /// </summary>
        public int FindGeographyLevel(string name)
        {
            return GeographyLevels.FindIndex(l => string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public IBDSGeographyLevelInfo get_GeographyLevel(int index)
        {
            return GeographyLevels[index];
        }

        public int IndexedBlockFieldCount
        {
            get { return IndexedBlockFields.Count; }
        }

        public IBDSIndexedBlockField get_IndexedBlockField(int index)
        {
            return IndexedBlockFields[index];
        }

        public int IndexedGeographyLevelCount
        {
            get { return IndexedGeographyLevels.Count; }
        }

        public string get_IndexedGeographyLevel(int index)
        {
            return IndexedGeographyLevels[index];
        }

        /// <summary>
        /// The default index file when it is next to the hierarchy file, else "".
        /// </summary>
        public string FindExistingIndex()
        {
            if (string.IsNullOrEmpty(DefaultIndexFileName) || string.IsNullOrEmpty(FileName))
                return "";
            string path = Path.Combine(Path.GetDirectoryName(FileName), DefaultIndexFileName);
            return File.Exists(path) ? path : "";
        }

        IBDSLayerInfo IBDSHierarchy.BlocksLayer { get { return BlocksLayer; } }
        IBDSHierarchyDefaults2 IBDSHierarchy.Defaults { get { return Defaults; } }
    }

    public class BDSLayerInfo : IBDSLayerInfo
    {
        public string Name { get; set; }
        public string FileName { get; set; }
    }

    public class BDSGeographyLevel : IBDSGeographyLevelInfo3
    {
        public string Name { get; set; }
        public string FileName { get; set; }
        public string OIDFieldInBlocksLayer { get; set; }
    }

    public class BDSIndexedBlockField : IBDSIndexedBlockField
    {
        public string Name { get; set; }
        public string DiffFieldName { get; set; }
        public string MultFieldName { get; set; }
        public string BaseOIDFieldName { get; set; }
    }

    /// <summary>
    /// A base type: one field of the blocks layer, or fields per geography level.
    /// </summary>
    public class BDSBaseType : IBDSBaseType3
    {
        public string Name { get; set; }
        public esriBaseTypeType BaseTypeType { get; set; }
        public string BaseField { get; set; }
        public string GLField { get; set; }
        public List<BDSBaseTypeLevel> Levels { get; set; } = new List<BDSBaseTypeLevel>();

        public string get_BaseFieldByGeographyLevel(string levelName)
        {
            BDSBaseTypeLevel level = Find(levelName);
            return level == null ? "" : level.BaseField;
        }

        public string get_GLFieldByGeographyLevel(string levelName)
        {
            BDSBaseTypeLevel level = Find(levelName);
            return level == null ? "" : level.GLField;
        }

        public string get_WeightFieldByGeographyLevel(string levelName)
        {
            BDSBaseTypeLevel level = Find(levelName);
            return level == null ? "" : level.WeightField;
        }

        private BDSBaseTypeLevel Find(string levelName)
        {
            return Levels.Find(l => string.Equals(l.Level, levelName, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class BDSBaseTypeLevel
    {
        public string Level { get; set; }
        public string BaseField { get; set; }
        public string GLField { get; set; }
        public string WeightField { get; set; }
    }

    public class BDSHierarchyDefaults : IBDSHierarchyDefaults2
    {
        public esriBAThresholdMeasureType ThresholdMeasureType { get; set; }
        public List<BDSCalculationMethod> Methods { get; set; } = new List<BDSCalculationMethod>();

        public int MethodCount
        {
            get { return Methods.Count; }
        }

        public IBDSCalculationMethodInfo get_Method(int index)
        {
            return Methods[index];
        }
    }

    public class BDSCalculationMethod : IBDSCalculationMethodInfo
    {
        public string CalculationType { get; set; }
        public string LayerName { get; set; }
        public string ThresholdArea { get; set; }
    }
}
