// Stand-in for the GIS host's geodatabase engine, which can't be had here: a plain in-memory
// geodatabase. Every workspace factory opens the workspace held under a path (the same path gives
// the same workspace within the process); tables and feature classes keep their rows in memory,
// cursors walk them in object-ID order. Nothing is read from or written to disk.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geodatabase
{
    /// <summary>
    /// A workspace factory of the in-memory geodatabase, known by its class ID. Create makes a new
    /// workspace under parent\name and fails if there is one; Open and OpenFromFile open the one
    /// under the path, making it if there is none.
    /// </summary>
    public abstract class MemoryWorkspaceFactory : IWorkspaceFactory
    {
        private readonly string _classId;

        protected MemoryWorkspaceFactory(string classId, esriWorkspaceType workspaceType)
        {
            _classId = classId;
            WorkspaceType = workspaceType;
        }

        public esriWorkspaceType WorkspaceType { get; private set; }

        public UID GetClassID()
        {
            return new UID { Value = _classId };
        }

        /// <summary>
        /// Nothing is written to disk, and connectionProperties and hWnd are ignored; the host's
        /// factory creates the workspace in its data store and returns its name.
        /// </summary>
        public virtual IWorkspaceName Create(string parentDirectory, string name, IPropertySet connectionProperties, int hWnd)
        {
            string path = MemoryWorkspace.Combine(parentDirectory, name);
            MemoryWorkspace.Create(path, this);
            return new WorkspaceNameClass { PathName = path, WorkspaceFactory = this };
        }

        /// <summary>The path is the "DATABASE" property.</summary>
        public IWorkspace Open(IPropertySet connectionProperties, int hWnd)
        {
            return OpenFromFile(Convert.ToString(connectionProperties.GetProperty("DATABASE"), CultureInfo.InvariantCulture), hWnd);
        }

        /// <summary>
        /// A path with no workspace gets a new empty one here, whereas the host's OpenFromFile
        /// fails when nothing is at the path; hWnd is ignored.
        /// </summary>
        public IWorkspace OpenFromFile(string fileName, int hWnd)
        {
            return MemoryWorkspace.Open(fileName, this);
        }
    }

    /// <summary>A workspace of the in-memory geodatabase.</summary>
    internal sealed class MemoryWorkspace : IWorkspace, IFeatureWorkspace, IFeatureWorkspaceManage, IDataset, IWorkspaceExtensionManager
    {
        private static readonly Dictionary<string, MemoryWorkspace> ByPath = new Dictionary<string, MemoryWorkspace>(StringComparer.OrdinalIgnoreCase);
        private readonly List<MemoryTable> _tables = new List<MemoryTable>();
        private readonly MemoryWorkspaceFactory _factory;

        private MemoryWorkspace(string path, MemoryWorkspaceFactory factory)
        {
            PathName = path;
            _factory = factory;
            BrowseName = Name;
        }

        public static string Combine(string parentDirectory, string name)
        {
            return string.IsNullOrEmpty(parentDirectory) ? name : parentDirectory.TrimEnd('\\', '/') + "\\" + name;
        }

        private static string Key(string path)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentException("A workspace path is required.");
            return path.Replace('/', '\\').TrimEnd('\\');
        }

        public static MemoryWorkspace Create(string path, MemoryWorkspaceFactory factory)
        {
            lock (ByPath)
            {
                if (ByPath.ContainsKey(Key(path)))
                    throw new COMException("The workspace " + path + " already exists.");
                return ByPath[Key(path)] = new MemoryWorkspace(path, factory);
            }
        }

        public static MemoryWorkspace Open(string path, IWorkspaceFactory factory)
        {
            lock (ByPath)
            {
                MemoryWorkspace workspace;
                if (!ByPath.TryGetValue(Key(path), out workspace))
                    ByPath[Key(path)] = workspace = new MemoryWorkspace(path, (MemoryWorkspaceFactory)factory);
                return workspace;
            }
        }

        public string PathName { get; private set; }
        public esriWorkspaceType Type { get { return _factory.WorkspaceType; } }
        public IWorkspaceFactory WorkspaceFactory { get { return _factory; } }
        public bool IsDirectory() { return Type == esriWorkspaceType.esriFileSystemWorkspace; }

        public string Name { get { return PathName.Substring(PathName.LastIndexOfAny(new[] { '\\', '/' }) + 1); } }
        public string BrowseName { get; set; }
        public IName FullName { get { return new WorkspaceNameClass { PathName = PathName, WorkspaceFactory = _factory }; } }
        public IWorkspace Workspace { get { return this; } }
        /// <summary>No properties are kept.</summary>
        public IPropertySet PropertySet { get { return new PropertySetClass() as IPropertySet; } }
        public bool CanDelete() { return true; }

        /// <summary>Drops the workspace and its tables; opening the path again gives an empty one.</summary>
        public void Delete()
        {
            // Only the process-wide entry and the table list are dropped; the host's Delete
            // removes the workspace and its data from its store.
            lock (ByPath)
                ByPath.Remove(Key(PathName));
            _tables.Clear();
        }

        private IEnumerable<MemoryTable> OfType(esriDatasetType type)
        {
            switch (type)
            {
                case esriDatasetType.esriDTAny: return _tables.ToList();
                case esriDatasetType.esriDTFeatureClass: return _tables.Where(t => t is MemoryFeatureClass).ToList();
                case esriDatasetType.esriDTTable: return _tables.Where(t => !(t is MemoryFeatureClass)).ToList();
                default: return Enumerable.Empty<MemoryTable>();
            }
        }

        public IEnumDataset get_Datasets(esriDatasetType type)
        {
            return new EnumDataset(OfType(type));
        }

        public IEnumDatasetName get_DatasetNames(esriDatasetType type)
        {
            return new EnumDatasetName(OfType(type).Select(t => (IDatasetName)t.FullName));
        }

        /// <summary>
        /// clsid, extClsid, featureType and configKeyword are ignored here; the host uses them to
        /// choose the class's behaviour, its feature type and its storage settings.
        /// </summary>
        public IFeatureClass CreateFeatureClass(string name, IFields fields, UID clsid, UID extClsid, esriFeatureType featureType, string shapeFieldName, string configKeyword)
        {
            return (IFeatureClass)Add(new MemoryFeatureClass(this, name, fields, shapeFieldName));
        }

        public ITable CreateTable(string name, IFields fields, UID clsid, UID extClsid, string configKeyword)
        {
            return Add(new MemoryTable(this, name, fields));
        }

        private MemoryTable Add(MemoryTable table)
        {
            if (Find(table.Name) != null)
                throw new COMException("A table named " + table.Name + " already exists in " + PathName + ".");
            _tables.Add(table);
            return table;
        }

        private MemoryTable Find(string name)
        {
            return _tables.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public IFeatureClass OpenFeatureClass(string name)
        {
            var table = Find(name) as MemoryFeatureClass;
            if (table == null)
                throw new COMException("No feature class named " + name + " in " + PathName + ".");
            return table;
        }

        public ITable OpenTable(string name)
        {
            var table = Find(name);
            if (table == null)
                throw new COMException("No table named " + name + " in " + PathName + ".");
            return table;
        }

        public void DeleteByName(IDatasetName name)
        {
            OpenTable(name.Name);
            _tables.Remove(Find(name.Name));
        }

        internal void Remove(MemoryTable table)
        {
            _tables.Remove(table);
        }

        /// <summary>The network datasets of the workspace folder (Geodatabase.Network.cs); no other extension.</summary>
        public object FindExtension(UID extensionClsid)
        {
            return extensionClsid != null && extensionClsid.Value == NetworkDatasets.ExtensionID ? new NetworkDatasets(this) : null;
        }
    }

    /// <summary>
    /// A table of the in-memory geodatabase: its fields are copies of those it was created with,
    /// its rows are kept by object ID. Searches ignore SubFields (rows carry every field) and
    /// recycling (each row is its own object).
    /// </summary>
    internal class MemoryTable : ITable, IDataset, ISchemaLock, IDatasetEdit, IIndexes, IMetadata
    {
        private XmlPropertySetClass _metadata = new XmlPropertySetClass();

        /// <summary>A copy of the table's metadata; setting it keeps a copy of the XML property set given.</summary>
        public IPropertySet Metadata
        {
            get { return (IPropertySet)_metadata.Clone(); }
            set { _metadata = (XmlPropertySetClass)((XmlPropertySetClass)value).Clone(); }
        }

        private readonly SortedDictionary<int, object[]> _rows = new SortedDictionary<int, object[]>();
        private readonly List<IIndex> _indexes = new List<IIndex>();
        private readonly FieldsClass _fields = new FieldsClass();
        private int _nextOid = 1;

        public MemoryTable(MemoryWorkspace workspace, string name, IFields fields)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("A table name is required.");
            Workspace = workspace;
            Name = name;
            BrowseName = name;
            OidIndex = -1;
            for (int i = 0; i < fields.FieldCount; i++)
            {
                var copy = FieldClass.CopyOf(fields.get_Field(i));
                if (copy.Type == esriFieldType.esriFieldTypeOID)
                {
                    // As the host does: the object ID is set by the table only.
                    copy.Editable = false;
                    OidIndex = i;
                }
                if (copy.Type == esriFieldType.esriFieldTypeString && copy.Length <= 0)
                    copy.Length = DefaultTextLength;
                _fields.AddField(copy);
            }
        }

        /// <summary>The length a text field gets when none is given.</summary>
        public const int DefaultTextLength = 255;

        internal int OidIndex { get; private set; }

        public string Name { get; private set; }
        public string BrowseName { get; set; }
        public IWorkspace Workspace { get; private set; }
        public IFields Fields { get { return _fields; } }
        public bool HasOID { get { return OidIndex >= 0; } }
        public string OIDFieldName { get { return HasOID ? _fields.get_Field(OidIndex).Name : ""; } }
        public IIndexes Indexes { get { return this; } }
        /// <summary>No properties are kept.</summary>
        public IPropertySet PropertySet { get { return new PropertySetClass() as IPropertySet; } }

        public IName FullName
        {
            get
            {
                var workspaceName = (IWorkspaceName)((IDataset)Workspace).FullName;
                if (this is IFeatureClass)
                    return new FeatureClassNameClass { Name = Name, WorkspaceName = workspaceName };
                return new TableName { Name = Name, WorkspaceName = workspaceName };
            }
        }

        public int FindField(string name) { return _fields.FindField(name); }

        /// <summary>Adds a copy of the field at the end; the rows get null in it.</summary>
        internal void AppendField(IField field)
        {
            if (FindField(field.Name) >= 0)
                throw new COMException("A field named " + field.Name + " already exists in " + Name + ".");
            _fields.AddField(FieldClass.CopyOf(field));
            foreach (int oid in _rows.Keys.ToList())
                _rows[oid] = _rows[oid].Concat(new object[] { DBNull.Value }).ToArray();
        }

        public bool CanDelete() { return true; }
        public void Delete() { ((MemoryWorkspace)Workspace).Remove(this); }
        /// <summary>
        /// Does nothing, so no lock is ever taken or refused, whereas the host grants the lock or
        /// fails when another holder has a conflicting one.
        /// </summary>
        public void ChangeSchemaLock(esriSchemaLock schemaLock) { }
        /// <summary>
        /// Always false here; the host reports whether an edit session is open on the table's
        /// workspace.
        /// </summary>
        public bool IsBeingEdited() { return false; }

        /// <summary>
        /// The index is only recorded: nothing is built and IsUnique is not checked against the
        /// rows, whereas the host builds the index from the table's data.
        /// </summary>
        public void AddIndex(IIndex index) { _indexes.Add(index); }

        public IEnumIndex FindIndexesByFieldName(string fieldName)
        {
            return new EnumIndex(_indexes.Where(i => i.Fields != null && i.Fields.FindField(fieldName) >= 0));
        }

        public IRowBuffer CreateRowBuffer() { return NewRow(); }

        /// <summary>Adds an empty row at once, as the host does; Store writes its values.</summary>
        public IRow CreateRow() { return AddRow(NewRow()); }

        internal MemoryRow NewRow()
        {
            var values = Enumerable.Repeat((object)DBNull.Value, _fields.FieldCount).ToArray();
            return new MemoryRow(this, -1, values);
        }

        internal MemoryRow AddRow(MemoryRow buffer)
        {
            var row = new MemoryRow(this, _nextOid++, (object[])buffer.Values.Clone());
            Store(row);
            return row;
        }

        internal void Store(MemoryRow row)
        {
            if (row.OID < 0)
                throw new InvalidOperationException("A row buffer is stored by inserting it.");
            if (OidIndex >= 0)
                row.Values[OidIndex] = row.OID;
            _rows[row.OID] = (object[])row.Values.Clone();
        }

        internal void DeleteRow(int oid) { _rows.Remove(oid); }

        internal MemoryRow Fetch(int oid)
        {
            object[] values;
            if (!_rows.TryGetValue(oid, out values))
                return null;
            return new MemoryRow(this, oid, (object[])values.Clone());
        }

        public IRow GetRow(int oid)
        {
            var row = Fetch(oid);
            if (row == null)
                throw new COMException("No row with object ID " + oid + " in " + Name + ".");
            return row;
        }

        public int RowCount(IQueryFilter filter) { return Matching(filter).Count(); }

        internal IEnumerable<int> Matching(IQueryFilter filter)
        {
            var test = Compile(filter == null ? null : filter.WhereClause);
            return _rows.Where(r => test(r.Value) && Meets(r.Value, filter as ISpatialFilter)).Select(r => r.Key).ToList();
        }

        /// <summary>A table has no shapes: its rows pass any filter geometry.</summary>
        internal virtual bool Meets(object[] values, ISpatialFilter filter) { return true; }

        ICursor ITable.Search(IQueryFilter filter, bool recycling) { return new MemoryCursor(this, Matching(filter)); }
        /// <summary>
        /// useBuffering is ignored: InsertRow adds each row to the table at once and Flush does
        /// nothing, whereas the host may hold buffered rows until Flush or the cursor's release.
        /// </summary>
        ICursor ITable.Insert(bool useBuffering) { return new MemoryCursor(this, Enumerable.Empty<int>()); }

        /// <summary>
        /// Makes the test of a where clause. Honoured: comparisons joined by AND, each
        /// FIELD op value (op one of = &lt;&gt; != &lt; &gt; &lt;= &gt;=) or FIELD IN (value, ...);
        /// a value is a number or 'text'; a field name may be in "quotes" or [brackets]. A null
        /// value matches no comparison. Not parsed (the search fails): OR, NOT, LIKE, BETWEEN,
        /// IS NULL, parentheses for grouping, functions and arithmetic.
        /// </summary>
        private Func<object[], bool> Compile(string where)
        {
            if (string.IsNullOrWhiteSpace(where))
                return values => true;
            var tokens = Regex.Matches(where, @"\s*('(?:[^']|'')*'|""[^""]*""|\[[^\]]*\]|-?\d+(?:\.\d+)?(?:[eE][-+]?\d+)?|<>|!=|<=|>=|[=<>(),]|\w+)\s*")
                .Cast<Match>().ToList();
            if (tokens.Sum(t => t.Length) != where.Length)
                throw new ArgumentException("The where clause can't be parsed: " + where);
            var items = tokens.Select(t => t.Groups[1].Value).ToList();
            var tests = new List<Func<object[], bool>>();
            int at = 0;
            Func<string> next = () => at < items.Count ? items[at++] : "";
            while (true)
            {
                string name = next().Trim('"', '[', ']');
                int field = FindField(name);
                string op = next().ToUpperInvariant();
                if (field < 0 || op == "")
                    throw new ArgumentException("The where clause can't be parsed: " + where);
                var literals = new List<object>();
                if (op == "IN")
                {
                    if (next() != "(")
                        throw new ArgumentException("The where clause can't be parsed: " + where);
                    for (string sep = ","; sep == ","; sep = next())
                        literals.Add(Literal(next(), where));
                    if (items[at - 1] != ")")
                        throw new ArgumentException("The where clause can't be parsed: " + where);
                    op = "=";
                }
                else
                {
                    literals.Add(Literal(next(), where));
                }
                if (!new[] { "=", "<>", "!=", "<", ">", "<=", ">=" }.Contains(op))
                    throw new ArgumentException("The where clause can't be parsed: " + where);
                string comparison = op;
                tests.Add(values => literals.Any(l => Compare(values[field], l, comparison)));
                string joiner = next().ToUpperInvariant();
                if (joiner == "")
                    break;
                if (joiner != "AND")
                    throw new ArgumentException("The where clause can't be parsed: " + where);
            }
            return values => tests.All(t => t(values));
        }

        private static object Literal(string token, string where)
        {
            if (token.StartsWith("'"))
                return token.Substring(1, token.Length - 2).Replace("''", "'");
            double number;
            if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number;
            throw new ArgumentException("The where clause can't be parsed: " + where);
        }

        private static bool Compare(object value, object literal, string op)
        {
            if (value == null || value is DBNull)
                return false;
            int order;
            if (literal is double && value is IConvertible && !(value is string))
                order = Convert.ToDouble(value, CultureInfo.InvariantCulture).CompareTo((double)literal);
            else
                order = string.CompareOrdinal(Convert.ToString(value, CultureInfo.InvariantCulture), Convert.ToString(literal, CultureInfo.InvariantCulture));
            switch (op)
            {
                case "=": return order == 0;
                case "<": return order < 0;
                case ">": return order > 0;
                case "<=": return order <= 0;
                case ">=": return order >= 0;
                default: return order != 0;
            }
        }

        private sealed class TableName : IDatasetName, IName
        {
            public string Name { get; set; }
            public IWorkspaceName WorkspaceName { get; set; }

            public object Open() { return ((IFeatureWorkspace)((IName)WorkspaceName).Open()).OpenTable(Name); }
            public string ToUpper() { return (Name ?? "").ToUpper(); }
        }
    }

    /// <summary>
    /// A feature class of the in-memory geodatabase: a table whose shape field holds the geometry.
    /// It gets an index on the shape field when made. A spatial filter's geometry keeps the rows
    /// whose shape's envelope meets its envelope; finer geometry relations are the host's engine.
    /// </summary>
    internal sealed class MemoryFeatureClass : MemoryTable, IFeatureClass, IGeoDataset, IFeatureClassLoad
    {
        public MemoryFeatureClass(MemoryWorkspace workspace, string name, IFields fields, string shapeFieldName)
            : base(workspace, name, fields)
        {
            int shape = string.IsNullOrEmpty(shapeFieldName) ? -1 : FindField(shapeFieldName);
            if (shape < 0)
                throw new ArgumentException("The feature class needs the shape field " + shapeFieldName + ".");
            ShapeIndex = shape;
            var indexFields = new FieldsClass();
            indexFields.AddField(Fields.get_Field(shape));
            AddIndex(new IndexClass { Name = "FDO_" + shapeFieldName, Fields = indexFields, IsAscending = true });
        }

        internal int ShapeIndex { get; private set; }

        public string AliasName { get { return Name; } }
        public string ShapeFieldName { get { return Fields.get_Field(ShapeIndex).Name; } }
        public IFeatureDataset FeatureDataset { get { return null; } }
        /// <summary>
        /// Only a flag here, with no effect on storing rows; in the host, load-only mode suspends
        /// index and extent upkeep while rows are loaded.
        /// </summary>
        public bool LoadOnlyMode { get; set; }

        private IGeometryDef Definition { get { return Fields.get_Field(ShapeIndex).GeometryDef; } }
        public esriGeometryType ShapeType { get { return Definition != null ? Definition.GeometryType : esriGeometryType.esriGeometryNull; } }
        public ISpatialReference SpatialReference { get { return Definition != null ? Definition.SpatialReference : null; } }

        internal override bool Meets(object[] values, ISpatialFilter filter)
        {
            if (filter == null || filter.Geometry == null)
                return true;
            double[] a = Bounds(values[ShapeIndex] as IGeometry), b = Bounds(filter.Geometry);
            return a != null && b != null && a[0] <= b[2] && b[0] <= a[2] && a[1] <= b[3] && b[1] <= a[3];
        }

        /// <summary>XMin, YMin, XMax and YMax of an envelope, a point or the vertices of a point collection; null when empty.</summary>
        private static double[] Bounds(IGeometry geometry)
        {
            var envelope = geometry as IEnvelope;
            if (envelope != null)
                return envelope.IsEmpty ? null : new[] { envelope.XMin, envelope.YMin, envelope.XMax, envelope.YMax };
            var collection = geometry as IPointCollection;
            var points = geometry is IPoint ? new[] { (IPoint)geometry }
                : collection != null ? Enumerable.Range(0, collection.PointCount).Select(collection.get_Point).ToArray() : new IPoint[0];
            return points.Length == 0 ? null : new[] { points.Min(p => p.X), points.Min(p => p.Y), points.Max(p => p.X), points.Max(p => p.Y) };
        }

        public IFeatureBuffer CreateFeatureBuffer() { return NewRow(); }
        public IFeature CreateFeature() { return AddRow(NewRow()); }
        public int FeatureCount(IQueryFilter filter) { return RowCount(filter); }
        public IFeature GetFeature(int oid) { return (IFeature)GetRow(oid); }

        /// <summary>The features of the given object IDs, in that order; missing ones are skipped.</summary>
        public IFeatureCursor GetFeatures(int[] oids, bool recycling)
        {
            return new MemoryCursor(this, oids.ToList());
        }

        public IFeatureCursor Search(IQueryFilter filter, bool recycling) { return new MemoryCursor(this, Matching(filter)); }
        public IFeatureCursor Update(IQueryFilter filter, bool recycling) { return new MemoryCursor(this, Matching(filter)); }
        public IFeatureCursor Insert(bool useBuffering) { return new MemoryCursor(this, Enumerable.Empty<int>()); }

        /// <summary>A set of the object IDs the filter matches, or none with esriSelectionOptionEmpty.</summary>
        public ISelectionSet Select(IQueryFilter filter, esriSelectionType selectionType, esriSelectionOption selectionOption, IWorkspace selectionContainer)
        {
            return new MemorySelectionSet(this, selectionOption == esriSelectionOption.esriSelectionOptionEmpty ? Enumerable.Empty<int>() : Matching(filter));
        }
    }

    /// <summary>Object IDs of rows of an in-memory table; searches walk them in object-ID order.</summary>
    internal sealed class MemorySelectionSet : ISelectionSet
    {
        private readonly MemoryTable _table;
        private readonly SortedSet<int> _oids;

        public MemorySelectionSet(MemoryTable table, IEnumerable<int> oids)
        {
            _table = table;
            _oids = new SortedSet<int>(oids);
        }

        public int Count { get { return _oids.Count; } }

        /// <summary>Adds count object IDs read on from oidList, the first of an array, as the host reads them.</summary>
        public unsafe void AddList(int count, ref int oidList)
        {
            fixed (int* first = &oidList)
                for (int i = 0; i < count; i++)
                    _oids.Add(first[i]);
        }

        public void Search(IQueryFilter queryFilter, bool recycling, out ICursor cursor)
        {
            cursor = new MemoryCursor(_table, _table.Matching(queryFilter).Where(_oids.Contains));
        }

        public ISelectionSet Select(IQueryFilter queryFilter, esriSelectionType selType, esriSelectionOption selOption, IWorkspace selectionContainer)
        {
            return new MemorySelectionSet(_table, selOption == esriSelectionOption.esriSelectionOptionEmpty ? Enumerable.Empty<int>() : _table.Matching(queryFilter).Where(_oids.Contains));
        }
    }

    /// <summary>A row, feature or buffer of an in-memory table; Store writes it back.</summary>
    internal sealed class MemoryRow : IRow, IFeature, IRowBuffer, IFeatureBuffer
    {
        private readonly MemoryTable _table;

        public MemoryRow(MemoryTable table, int oid, object[] values)
        {
            _table = table;
            OID = oid;
            Values = values;
        }

        internal object[] Values { get; private set; }

        public int OID { get; private set; }
        public bool HasOID { get { return _table.HasOID; } }
        public ITable Table { get { return _table; } }
        public IFeatureClass Class { get { return _table as IFeatureClass; } }
        public IFields Fields { get { return _table.Fields; } }
        public IReadOnlyList<object> Value { get { return Values; } }

        public object get_Value(int index) { return Values[index]; }

        /// <summary>Converts the value to the field's type, as the host does; null becomes DBNull.</summary>
        public void set_Value(int index, object value)
        {
            var field = _table.Fields.get_Field(index);
            if (!field.Editable)
                throw new COMException("The field " + field.Name + " is not editable.");
            Values[index] = value == null || value is DBNull ? DBNull.Value : ToFieldType(field.Type, value);
        }

        // Declared with a string value by IRowBuffer in esriSystem.cs today; see the report.
        public void set_Value(int index, string value) { set_Value(index, (object)value); }

        private static object ToFieldType(esriFieldType type, object value)
        {
            var c = CultureInfo.InvariantCulture;
            switch (type)
            {
                case esriFieldType.esriFieldTypeSmallInteger: return Convert.ToInt16(value, c);
                case esriFieldType.esriFieldTypeInteger: return Convert.ToInt32(value, c);
                case esriFieldType.esriFieldTypeSingle: return Convert.ToSingle(value, c);
                case esriFieldType.esriFieldTypeDouble: return Convert.ToDouble(value, c);
                case esriFieldType.esriFieldTypeDate: return Convert.ToDateTime(value, c);
                case esriFieldType.esriFieldTypeString:
                case esriFieldType.esriFieldTypeGUID:
                case esriFieldType.esriFieldTypeGlobalID:
                case esriFieldType.esriFieldTypeXML: return Convert.ToString(value, c);
                default: return value;
            }
        }

        private int ShapeIndex
        {
            get
            {
                var fc = _table as MemoryFeatureClass;
                if (fc == null)
                    throw new InvalidOperationException(_table.Name + " is not a feature class.");
                return fc.ShapeIndex;
            }
        }

        public IGeometry Shape
        {
            get { return Values[ShapeIndex] as IGeometry; }
            set { Values[ShapeIndex] = (object)value ?? DBNull.Value; }
        }

        /// <summary>A copy of the shape where the geometry can be copied.</summary>
        public IGeometry ShapeCopy
        {
            get { return Shape is IClone ? (IGeometry)((IClone)Shape).Clone() : Shape; }
        }

        public void Store() { _table.Store(this); }
        public void Delete() { _table.DeleteRow(OID); }
    }

    /// <summary>
    /// A search, update or insert cursor of an in-memory table. It walks the object IDs it was
    /// given, skipping rows deleted meanwhile; inserts go straight into the table.
    /// </summary>
    internal sealed class MemoryCursor : ICursor, IFeatureCursor
    {
        private readonly MemoryTable _table;
        private readonly IEnumerator<int> _oids;
        private MemoryRow _current;

        public MemoryCursor(MemoryTable table, IEnumerable<int> oids)
        {
            _table = table;
            _oids = oids.GetEnumerator();
        }

        public IFields Fields { get { return _table.Fields; } }
        public int FindField(string name) { return _table.FindField(name); }

        public IRow NextRow()
        {
            _current = null;
            while (_current == null && _oids.MoveNext())
                _current = _table.Fetch(_oids.Current);
            return _current;
        }

        public IFeature NextFeature() { return (IFeature)NextRow(); }

        public object InsertRow(IRowBuffer buffer) { return _table.AddRow((MemoryRow)buffer).OID; }
        public object InsertFeature(IFeatureBuffer buffer) { return _table.AddRow((MemoryRow)buffer).OID; }

        public void UpdateRow(IRow row) { _table.Store((MemoryRow)row); }
        public void UpdateFeature(IFeature feature) { _table.Store((MemoryRow)feature); }

        public void DeleteRow()
        {
            if (_current == null)
                throw new InvalidOperationException("The cursor has no current row.");
            _table.DeleteRow(_current.OID);
        }

        public void DeleteFeature() { DeleteRow(); }

        public void Flush() { }
    }
}
