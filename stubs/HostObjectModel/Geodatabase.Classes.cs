// Stand-in for the GIS host's ESRI.ArcGIS.Geodatabase namespace, which can't be had here: the
// classes the library creates with `new` (fields, filters, names, field checker, indexes,
// geoprocessing messages and data types, histogram, locator manager), each a plain working class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Location;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geodatabase
{
    /// <summary>A field definition: keeps what is set on it. As a geoprocessing value its text is its name.</summary>
    public class FieldClass : IFieldEdit, IClone, IGPValue
    {
        private string _alias;

        public FieldClass()
        {
            Name = "";
            Editable = true;
            IsNullable = true;
        }

        public string Name { get; set; }
        public string AliasName { get { return string.IsNullOrEmpty(_alias) ? Name : _alias; } set { _alias = value; } }
        public esriFieldType Type { get; set; }
        public int Length { get; set; }
        public int Precision { get; set; }
        public int Scale { get; set; }
        public bool Editable { get; set; }
        public bool IsNullable { get; set; }
        public bool Required { get; set; }
        public bool DomainFixed { get; set; }
        public IGeometryDef GeometryDef { get; set; }

        public string Name_2 { get { return Name; } set { Name = value; } }
        public string AliasName_2 { get { return AliasName; } set { AliasName = value; } }
        public esriFieldType Type_2 { get { return Type; } set { Type = value; } }
        public int Length_2 { get { return Length; } set { Length = value; } }
        public int Precision_2 { get { return Precision; } set { Precision = value; } }
        public int Scale_2 { get { return Scale; } set { Scale = value; } }
        public bool Editable_2 { get { return Editable; } set { Editable = value; } }
        public bool IsNullable_2 { get { return IsNullable; } set { IsNullable = value; } }
        public bool Required_2 { get { return Required; } set { Required = value; } }
        public bool DomainFixed_2 { get { return DomainFixed; } set { DomainFixed = value; } }
        public IGeometryDef GeometryDef_2 { get { return GeometryDef; } set { GeometryDef = value; } }

        /// <summary>A copy; the geometry definition is shared.</summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        internal static FieldClass CopyOf(IField field)
        {
            var own = field as FieldClass;
            if (own != null)
                return (FieldClass)own.Clone();
            return new FieldClass
            {
                Name = field.Name, AliasName = field.AliasName, Type = field.Type, Length = field.Length,
                Scale = field.Scale, Editable = field.Editable, GeometryDef = field.GeometryDef,
            };
        }

        public string GetAsText() { return Name; }
        public bool IsEmpty() { return string.IsNullOrEmpty(Name); }
        public IGPMessage SetAsText(string text) { Name = text; return new GPMessageClass(); }
    }

    /// <summary>An ordered list of fields; names are found case-insensitively.</summary>
    public class FieldsClass : IFieldsEdit, IClone
    {
        private readonly List<IField> _fields = new List<IField>();

        public IReadOnlyList<IField> Field { get { return _fields; } }
        public int FieldCount { get { return _fields.Count; } }

        public IField get_Field(int index) { return _fields[index]; }

        public int FindField(string name)
        {
            return _fields.FindIndex(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public void AddField(IField field)
        {
            if (field == null)
                throw new ArgumentNullException("field");
            if (FindField(field.Name) >= 0)
                throw new ArgumentException("A field named " + field.Name + " already exists.");
            _fields.Add(field);
        }

        /// <summary>A copy holding copies of the fields.</summary>
        public object Clone()
        {
            var copy = new FieldsClass();
            foreach (var f in _fields)
                copy._fields.Add(FieldClass.CopyOf(f));
            return copy;
        }
    }

    /// <summary>Which rows and fields a search reads. See MemoryTable for the where clauses honoured.</summary>
    public class QueryFilter : IQueryFilter, IClone
    {
        public QueryFilter()
        {
            SubFields = "*";
            WhereClause = "";
        }

        public string SubFields { get; set; }
        public string WhereClause { get; set; }

        /// <summary>Adds a name to SubFields; an empty or "*" list becomes that one name.</summary>
        public void AddField(string name)
        {
            if (string.IsNullOrWhiteSpace(SubFields) || SubFields.Trim() == "*")
                SubFields = name;
            else if (!SubFields.Split(',').Any(n => string.Equals(n.Trim(), name, StringComparison.OrdinalIgnoreCase)))
                SubFields += "," + name;
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }

    public class QueryFilterClass : QueryFilter
    {
    }

    /// <summary>Checks field and table names for a workspace: names get letters, digits and underscores only, start with a letter, and are unique.</summary>
    public class FieldCheckerClass : IFieldChecker
    {
        private const int MaxNameLength = 64;

        public IWorkspace ValidateWorkspace { get; set; }

        public void Validate(IFields fields, out IEnumFieldError errors, out IFields fixedFields)
        {
            var result = new FieldsClass();
            var found = new List<IFieldError>();
            for (int i = 0; i < fields.FieldCount; i++)
            {
                var field = fields.get_Field(i);
                var copy = FieldClass.CopyOf(field);
                esriFieldNameErrorType error;
                string name = FixName(field.Name, out error);
                string unique = name;
                for (int n = 1; result.FindField(unique) >= 0; n++)
                    unique = name + "_" + n;
                if (unique != name)
                    error = esriFieldNameErrorType.esriDuplicatedFieldName;
                copy.Name = unique;
                if (error != esriFieldNameErrorType.esriNoFieldError)
                    found.Add(new NameError(error, i));
                result.AddField(copy);
            }
            errors = new EnumFieldError(found);
            fixedFields = result;
        }

        public void ValidateTableName(string tableName, out string fixedName)
        {
            esriFieldNameErrorType error;
            fixedName = FixName(tableName, out error);
        }

        private static string FixName(string name, out esriFieldNameErrorType error)
        {
            error = esriFieldNameErrorType.esriNoFieldError;
            var chars = (name ?? "").Select(c => char.IsLetterOrDigit(c) || c == '_' ? c : '_').ToArray();
            string fixedName = new string(chars);
            if (fixedName != name)
                error = esriFieldNameErrorType.esriInvalidCharacter;
            if (fixedName.Length == 0 || !char.IsLetter(fixedName[0]))
            {
                fixedName = "F" + fixedName;
                error = esriFieldNameErrorType.esriInvalidCharacter;
            }
            if (fixedName.Length > MaxNameLength)
            {
                fixedName = fixedName.Substring(0, MaxNameLength);
                error = esriFieldNameErrorType.esriInvalidFieldNameLength;
            }
            return fixedName;
        }

        private sealed class NameError : IFieldError
        {
            public NameError(esriFieldNameErrorType error, int index)
            {
                FieldError = error;
                FieldIndex = index;
            }

            public esriFieldNameErrorType FieldError { get; private set; }
            public int FieldIndex { get; private set; }
        }
    }

    /// <summary>An attribute index definition. The in-memory tables keep indexes but need none to search.</summary>
    public class IndexClass : IIndex, IIndexEdit
    {
        public IFields Fields { get; set; }
        public bool IsAscending { get; set; }
        public bool IsUnique { get; set; }
        public string Name { get; set; }
    }

    /// <summary>Names a workspace by its path; opening it opens the in-memory workspace held under that path.</summary>
    public class WorkspaceNameClass : IWorkspaceName, IName
    {
        public string PathName { get; set; }
        public IWorkspaceFactory WorkspaceFactory { get; set; }

        public object Open()
        {
            return MemoryWorkspace.Open(PathName, WorkspaceFactory ?? new FileGDBWorkspaceFactoryClass());
        }

        // Declared by IName in esriSystem.cs today; see the report.
        public string ToUpper() { return (PathName ?? "").ToUpper(); }
    }

    /// <summary>Names a feature class in a workspace; opening it opens that class.</summary>
    public class FeatureClassNameClass : IFeatureClassName, IDatasetName, IName
    {
        public string Name { get; set; }
        public IWorkspaceName WorkspaceName { get; set; }

        public object Open()
        {
            var workspace = (IFeatureWorkspace)((IName)WorkspaceName).Open();
            return workspace.OpenFeatureClass(Name);
        }

        // Declared by IName in esriSystem.cs today; see the report.
        public string ToUpper() { return (Name ?? "").ToUpper(); }
    }

    /// <summary>One geoprocessing message.</summary>
    public class GPMessageClass : IGPMessage
    {
        public GPMessageClass()
        {
            Description = "";
        }

        public GPMessageClass(esriGPMessageType type, string description)
        {
            Type = type;
            Description = description ?? "";
        }

        public esriGPMessageType Type { get; set; }
        public string Description { get; set; }

        public bool IsAbort() { return Type == esriGPMessageType.esriGPMessageTypeAbort; }
        public bool IsError() { return Type == esriGPMessageType.esriGPMessageTypeError; }
        public bool IsWarning() { return Type == esriGPMessageType.esriGPMessageTypeWarning; }
    }

    /// <summary>An ordered list of geoprocessing messages.</summary>
    public class GPMessages : IGPMessages
    {
        private readonly List<IGPMessage> _messages = new List<IGPMessage>();

        public int Count { get { return _messages.Count; } }

        public esriGPMessageSeverity MaxSeverity
        {
            get
            {
                if (_messages.Any(m => m.IsError() || m.IsAbort()))
                    return esriGPMessageSeverity.esriGPMessageSeverityError;
                if (_messages.Any(m => m.IsWarning()))
                    return esriGPMessageSeverity.esriGPMessageSeverityWarning;
                return esriGPMessageSeverity.esriGPMessageSeverityInformative;
            }
        }

        public void Add(IGPMessage message) { _messages.Add(message); }

        public void AddMessage(string text)
        {
            _messages.Add(new GPMessageClass(esriGPMessageType.esriGPMessageTypeInformative, text));
        }

        public IGPMessage GetMessage(int index) { return _messages[index]; }

        /// <summary>Starts over with <paramref name="count"/> empty messages, one per parameter.</summary>
        public void InitializeMessages(int count)
        {
            _messages.Clear();
            for (int i = 0; i < count; i++)
                _messages.Add(new GPMessageClass());
        }

        public void Replace(int index, IGPMessage message) { _messages[index] = message; }
    }

    public class GPMessagesClass : GPMessages
    {
    }

    /// <summary>A list of geoprocessing values of one member type; its text is the members' texts joined by ";".</summary>
    internal sealed class GPMultiValue : IGPMultiValue, IGPValue
    {
        private readonly List<IGPValue> _values = new List<IGPValue>();
        private readonly IGPDataType _memberType;

        public GPMultiValue(IGPDataType memberType)
        {
            _memberType = memberType;
        }

        public IEnumGPValue Values { get { return new EnumGPValue(_values); } }

        public void AddValue(IGPValue value) { _values.Add(value); }

        public string GetAsText() { return string.Join(";", _values.Select(v => v.GetAsText())); }
        public bool IsEmpty() { return _values.Count == 0; }

        public IGPMessage SetAsText(string text)
        {
            _values.Clear();
            foreach (var part in (text ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                _values.Add(_memberType != null ? _memberType.CreateValue(part) : null);
            return new GPMessageClass();
        }
    }

    /// <summary>The data type of a list of values of one member type.</summary>
    public class GPMultiValueType : IGPMultiValueType, IGPDataType
    {
        public IGPDataType MemberDataType { get; set; }

        public IGPValue CreateValue(string text)
        {
            var value = new GPMultiValue(MemberDataType);
            value.SetAsText(text ?? "");
            return value;
        }

        /// <summary>Accepts any list whose members the member type accepts.</summary>
        public IGPMessage ValidateValue(IGPValue value, IGPDomain domain)
        {
            var multi = value as IGPMultiValue;
            if (multi == null)
                return new GPMessageClass(esriGPMessageType.esriGPMessageTypeError, "The value is not a list.");
            var values = multi.Values;
            for (var member = values.Next(); member != null; member = values.Next())
            {
                var message = MemberDataType != null ? MemberDataType.ValidateValue(member, domain) : null;
                if (message != null && message.IsError())
                    return message;
            }
            return new GPMessageClass();
        }
    }

    public class GPMultiValueTypeClass : GPMultiValueType
    {
    }

    /// <summary>The data type of a field-name value; its values are fields named by the text.</summary>
    public class FieldTypeClass : IGPDataType
    {
        public IGPValue CreateValue(string text)
        {
            return new FieldClass { Name = text ?? "" };
        }

        public IGPMessage ValidateValue(IGPValue value, IGPDomain domain)
        {
            if (value == null || value.IsEmpty())
                return new GPMessageClass(esriGPMessageType.esriGPMessageTypeError, "A field name is required.");
            return new GPMessageClass();
        }
    }

    /// <summary>Counts the distinct numeric values of a table field.</summary>
    public class BasicTableHistogramClass : ITableHistogram, IBasicHistogram
    {
        public ITable Table { get; set; }
        public string Field { get; set; }

        /// <summary>Gives the distinct values ascending (double[]) and how often each occurs (int[]); nulls are skipped.</summary>
        public void GetHistogram(out object values, out object frequencies)
        {
            var counts = new SortedDictionary<double, int>();
            int index = Table.FindField(Field);
            if (index < 0)
                throw new ArgumentException("No field named " + Field + ".");
            var cursor = Table.Search(null, false);
            for (var row = cursor.NextRow(); row != null; row = cursor.NextRow())
            {
                var v = row.get_Value(index);
                if (v == null || v is DBNull)
                    continue;
                double d = Convert.ToDouble(v, CultureInfo.InvariantCulture);
                int n;
                counts.TryGetValue(d, out n);
                counts[d] = n + 1;
            }
            values = counts.Keys.ToArray();
            frequencies = counts.Values.ToArray();
        }
    }

    /// <summary>
    /// Finds locators by path. A locator here is its name and folder; its locator file lists the
    /// addresses it knows with their coordinates.
    /// </summary>
    public class LocatorManagerClass : ILocatorManager, IParseNameString
    {
        public ILocatorWorkspace GetLocatorWorkspaceFromPath(string path)
        {
            return new LocatorWorkspace(path);
        }

        /// <summary>A locator string is a path to a .loc file.</summary>
        public bool CanParse(string name)
        {
            return name != null && name.EndsWith(".LOC", StringComparison.OrdinalIgnoreCase);
        }

        public IName Parse(string name)
        {
            return new LocatorName(Path.GetDirectoryName(name), Path.GetFileNameWithoutExtension(name));
        }

        private sealed class LocatorWorkspace : ILocatorWorkspace
        {
            private readonly string _path;

            public LocatorWorkspace(string path) { _path = path; }

            /// <summary>Fails, as the host does, when there is no locator file of that name in the folder.</summary>
            public ILocator GetLocator(string name)
            {
                if (!File.Exists(Path.Combine(_path ?? "", name + ".loc")))
                    throw new FileNotFoundException("No locator " + name + " in " + _path + ".");
                return new Locator(new LocatorName(_path, name));
            }
        }

        private sealed class LocatorName : ILocatorName, ILocatorWorkspaceName, IName
        {
            public LocatorName(string path, string name)
            {
                Path = path;
                Name = name;
            }

            public string Path { get; private set; }
            public string Name { get; private set; }
            public ILocatorWorkspaceName LocatorWorkspaceName { get { return this; } }

            public object Open() { return new LocatorWorkspace(Path).GetLocator(Name); }
            public string ToUpper() { return Name.ToUpper(); }
        }

        /// <summary>
        /// Takes a whole address in one field. Its locator file lists the addresses it knows, one a
        /// line: the address, x and y, separated by tabs.
        /// </summary>
        private sealed class Locator : ILocator, ILocatorDataset, IAddressInputs, IAddressGeocoding
        {
            private readonly LocatorName _name;

            public Locator(LocatorName name) { _name = name; }

            public string Name { get { return _name.Name; } }
            public ILocatorName FullName { get { return _name; } }
            /// <summary>The host's locator dialogs are not here.</summary>
            public ILocatorUI UserInterface { get { return null; } }

            public IFields AddressFields
            {
                get { return Fields(new FieldClass { Name = "Address", Type = esriFieldType.esriFieldTypeString, Length = 100 }); }
            }

            /// <summary>Shape, Status and Score, in this order.</summary>
            public IFields MatchFields
            {
                get
                {
                    var shape = new FieldClass { Name = "Shape", Type = esriFieldType.esriFieldTypeGeometry };
                    shape.GeometryDef = new GeometryDefClass { GeometryType_2 = esriGeometryType.esriGeometryPoint };
                    return Fields(shape, new FieldClass { Name = "Status", Type = esriFieldType.esriFieldTypeString, Length = 1 },
                        new FieldClass { Name = "Score", Type = esriFieldType.esriFieldTypeDouble });
                }
            }

            /// <summary>The locator file was there when the locator was opened.</summary>
            public void Validate() { }

            /// <summary>
            /// addressFieldNames names the table's address field; a row whose address the locator
            /// file lists (case aside) gets status M, score 100 and the listed point, any other
            /// status U, score 0 and no shape. outputFieldNames names the output's match fields in
            /// MatchFields order; fieldsToCopy maps output field names to table field names.
            /// </summary>
            public void MatchTable(ITable addressTable, string addressFieldNames, string whereClause, IFeatureClass outputFeatureClass,
                string outputFieldNames, IPropertySet fieldsToCopy, ITrackCancel cancelTracker)
            {
                var places = File.ReadAllLines(Path.Combine(_name.Path, _name.Name + ".loc")).Select(line => line.Split('\t'))
                    .Where(place => place.Length == 3).GroupBy(place => place[0], StringComparer.OrdinalIgnoreCase)
                    .ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);
                int addressField = addressTable.FindField(addressFieldNames);
                string[] matchNames = outputFieldNames.Split(',');
                object names = new string[0], sources = new object[0];
                if (fieldsToCopy != null)
                    fieldsToCopy.GetAllProperties(out names, out sources);
                ICursor cursor = addressTable.Search(new QueryFilterClass { WhereClause = whereClause ?? "" }, false);
                for (IRow row = cursor.NextRow(); row != null && (cancelTracker == null || cancelTracker.Continue()); row = cursor.NextRow())
                {
                    IFeature feature = outputFeatureClass.CreateFeature();
                    string[] place;
                    places.TryGetValue(Convert.ToString(row.get_Value(addressField), CultureInfo.InvariantCulture), out place);
                    if (place != null)
                        feature.Shape = new PointClass { X = double.Parse(place[1], CultureInfo.InvariantCulture), Y = double.Parse(place[2], CultureInfo.InvariantCulture) };
                    feature.set_Value(outputFeatureClass.FindField(matchNames[1]), place != null ? "M" : "U");
                    feature.set_Value(outputFeatureClass.FindField(matchNames[2]), place != null ? 100.0 : 0.0);
                    for (int i = 0; i < ((string[])names).Length; i++)
                        feature.set_Value(outputFeatureClass.FindField(((string[])names)[i]),
                            row.get_Value(addressTable.FindField((string)((object[])sources)[i])));
                    feature.Store();
                }
            }

            private static IFields Fields(params IField[] fields)
            {
                var result = new FieldsClass();
                foreach (var field in fields)
                    result.AddField(field);
                return result;
            }
        }
    }

    /// <summary>Hands out the in-memory workspace factory.</summary>
    public static class WorkspaceFactories
    {
        public static IWorkspaceFactory InMemory { get { return new InMemoryWorkspaceFactoryClass(); } }
    }

    /// <summary>Steps through a fixed list; Next gives null past the end.</summary>
    internal class ListEnum<T> where T : class
    {
        private readonly List<T> _items;
        private int _next;

        public ListEnum(IEnumerable<T> items) { _items = items.ToList(); }

        public T Next() { return _next < _items.Count ? _items[_next++] : null; }
        public void Reset() { _next = 0; }
    }

    internal sealed class EnumFieldError : ListEnum<IFieldError>, IEnumFieldError
    {
        public EnumFieldError(IEnumerable<IFieldError> items) : base(items) { }
    }

    internal sealed class EnumGPValue : ListEnum<IGPValue>, IEnumGPValue
    {
        public EnumGPValue(IEnumerable<IGPValue> items) : base(items) { }
    }

    internal sealed class EnumDataset : ListEnum<IDataset>, IEnumDataset
    {
        public EnumDataset(IEnumerable<IDataset> items) : base(items) { }
    }

    internal sealed class EnumDatasetName : ListEnum<IDatasetName>, IEnumDatasetName
    {
        public EnumDatasetName(IEnumerable<IDatasetName> items) : base(items) { }
    }

    internal sealed class EnumIndex : ListEnum<IIndex>, IEnumIndex
    {
        public EnumIndex(IEnumerable<IIndex> items) : base(items) { }
    }
}
