// Stand-in for the GIS host's geoprocessing values, data types, domains, parameters and data
// elements (ESRI.ArcGIS.Geodatabase), which can't be had here. Values keep their text, data types
// create and check values from text, domains check membership, parameters keep what is set on
// them. The environments and catalog behind them are the host's.
using System;
using System.Collections.Generic;
using System.Globalization;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public enum esriGPParameterDirection
    {
        esriGPParameterDirectionInput,
        esriGPParameterDirectionOutput,
    }

    public enum esriGPParameterType
    {
        esriGPParameterTypeRequired,
        esriGPParameterTypeOptional,
        esriGPParameterTypeDerived,
    }

    /// <summary>How an extent environment was given; only passed through here.</summary>
    public enum esriGPExtentEnum
    {
    }

    public interface IGPValue
    {
        string GetAsText();
        /// <summary>Gives an empty message when the text is a valid value, an error otherwise.</summary>
        IGPMessage SetAsText(string text);
        bool IsEmpty();
    }

    public interface IGPBoolean : IGPValue
    {
        bool Value { get; set; }
    }

    public interface IGPString : IGPValue
    {
    }

    public interface IGPDouble : IGPValue
    {
    }

    public interface IGPLong : IGPValue
    {
    }

    /// <summary>A value that stands for another one, e.g. a model variable.</summary>
    public interface IGPVariable : IGPValue
    {
        IGPValue Value { get; set; }
    }

    public interface IGPEnvelope : IGPValue
    {
        IEnvelope Extent { get; }
    }

    public interface IGPExtent : IGPValue
    {
        /// <summary>
        /// The stub declares esriGPExtentEnum with no named members, so only its default value of 0
        /// can come back through extentType. The host's enum names the different ways an extent can
        /// be given.
        /// </summary>
        IEnvelope GetExtent(out esriGPExtentEnum extentType);
    }

    /// <summary>A polygon given as its vertices.</summary>
    public interface IGPPolygon : IGPValue
    {
        int Count { get; }
        void GetCoords(int index, out double x, out double y);
    }

    public interface IGPTableView : IGPValue
    {
        IDETable DETable { get; }
    }

    /// <summary>Rows of values, one data type per column.</summary>
    public interface IGPValueTable : IGPValue
    {
        void AddDataType(IGPDataType dataType);
        void AddRecord(IArray values);
    }

    public interface IDataElement
    {
        string CatalogPath { get; set; }
    }

    public interface IDEFeatureClass
    {
        esriGeometryType ShapeType { get; }
    }

    public interface IGPDataType
    {
        IGPValue CreateValue(string text);
        /// <summary>Gives an empty message for a value of this type within the domain (if any), an error otherwise.</summary>
        IGPMessage ValidateValue(IGPValue value, IGPDomain domain);
    }

    public interface IGPDomain
    {
        /// <summary>Gives an empty message for a member of the domain, an error otherwise.</summary>
        IGPMessage MemberOf(IGPValue value);
    }

    /// <summary>A list of allowed values, each with a code name.</summary>
    public interface IGPCodedValueDomain : IGPDomain
    {
        void AddCode(IGPValue value, string code);
        void AddStringCode(string value, string code);
        /// <summary>The value with the given code name, or null.</summary>
        IGPValue FindValue(string code);
        IGPValue get_Value(int index);
    }

    public interface IGPNumericDomain : IGPDomain
    {
        bool AllowEmpty { get; set; }
        double LowLimit { get; set; }
    }

    public interface IGPParameter
    {
        string Name { get; }
        string DisplayName { get; }
        IGPDataType DataType { get; }
        IGPValue Value { get; }
        IGPDomain Domain { get; }
        esriGPParameterDirection Direction { get; }
        esriGPParameterType ParameterType { get; }
        bool HasBeenValidated { get; }
        /// <summary>Names of the parameters this one depends on.</summary>
        IEnumBSTR ParameterDependencies { get; }
    }

    public interface IGPParameterEdit
    {
        string Name { get; set; }
        string DisplayName { get; set; }
        string Category { get; set; }
        int DisplayOrder { get; set; }
        IGPDataType DataType { get; set; }
        IGPValue Value { get; set; }
        IGPDomain Domain { get; set; }
        esriGPParameterDirection Direction { get; set; }
        esriGPParameterType ParameterType { get; set; }
        bool Enabled { get; set; }
        bool HasBeenValidated { get; set; }
        void AddDependency(string name);
    }

    public interface IGPEnvironment
    {
        string Name { get; }
        IGPValue Value { get; }
    }

    /// <summary>The environments a tool runs in; given by the host.</summary>
    public interface IGPEnvironmentManager
    {
        IGPEnvironmentManager Parent { get; }
        IGPEnvironment FindEnvironment(string name);
        /// <summary>An array of IGPEnvironment.</summary>
        IArray GetEnvironments();
        /// <summary>An array of IGPEnvironment set on this manager itself.</summary>
        IArray GetLocalEnvironments();
    }


    /// <summary>A value kept as its text; empty when the text is.</summary>
    public abstract class GPTextValue : IGPValue
    {
        protected string Text = "";

        public virtual string GetAsText()
        {
            return Text;
        }

        public virtual IGPMessage SetAsText(string text)
        {
            Text = text ?? "";
            return new GPMessageClass();
        }

        public virtual bool IsEmpty()
        {
            return Text.Length == 0;
        }
    }

    public class GPStringClass : GPTextValue, IGPString
    {
    }

    public class GPBooleanClass : IGPBoolean
    {
        public bool Value { get; set; }

        public string GetAsText()
        {
            return Value ? "true" : "false";
        }

        /// <summary>"true" or "false" in any case; empty text gives false.</summary>
        public IGPMessage SetAsText(string text)
        {
            bool value = false;
            if (!string.IsNullOrEmpty(text) && !bool.TryParse(text, out value))
                return new GPMessageClass(esriGPMessageType.esriGPMessageTypeError, "Not a Boolean: " + text);
            Value = value;
            return new GPMessageClass();
        }

        public bool IsEmpty()
        {
            return false;
        }
    }

    /// <summary>A number kept as its text (invariant culture); setting other text is refused.</summary>
    internal sealed class GPNumber : GPTextValue, IGPDouble, IGPLong
    {
        private readonly bool integer;

        public GPNumber(bool integer)
        {
            this.integer = integer;
        }

        public override IGPMessage SetAsText(string text)
        {
            if (!string.IsNullOrEmpty(text) && !IsNumber(text, integer))
                return new GPMessageClass(esriGPMessageType.esriGPMessageTypeError, "Not a number: " + text);
            return base.SetAsText(text);
        }

        public static bool IsNumber(string text, bool integer)
        {
            double d;
            long l;
            return integer
                ? long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)
                : double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
        }
    }

    /// <summary>A catalog path value.</summary>
    public abstract class DEValue : GPTextValue, IDataElement
    {
        public string CatalogPath
        {
            get { return Text; }
            set { Text = value ?? ""; }
        }
    }

    public class DEFolderClass : DEValue
    {
    }

    public class DEFeatureClassClass : DEValue, IDEFeatureClass
    {
        public esriGeometryType ShapeType { get; set; }
    }

    public class GPValueTableClass : IGPValueTable
    {
        private readonly List<IGPDataType> dataTypes = new List<IGPDataType>();
        private readonly List<IArray> records = new List<IArray>();

        public void AddDataType(IGPDataType dataType)
        {
            dataTypes.Add(dataType);
        }

        public void AddRecord(IArray values)
        {
            records.Add(values);
        }

        /// <summary>Rows separated by ';', values in a row by ' ', e.g. "POP FIRST;INCOME SUM".</summary>
        public string GetAsText()
        {
            List<string> rows = new List<string>();
            foreach (IArray record in records)
            {
                List<string> cells = new List<string>();
                for (int i = 0; i < record.Count; i++)
                {
                    IGPValue value = record.get_Element(i) as IGPValue;
                    cells.Add(value != null ? value.GetAsText() : Convert.ToString(record.get_Element(i), CultureInfo.InvariantCulture));
                }
                rows.Add(string.Join(" ", cells.ToArray()));
            }
            return string.Join(";", rows.ToArray());
        }

        /// <summary>Reads rows as GetAsText writes them, one string value per cell.</summary>
        public IGPMessage SetAsText(string text)
        {
            records.Clear();
            foreach (string row in (text ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                IArray record = new ArrayClass();
                foreach (string cell in row.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    GPStringClass value = new GPStringClass();
                    value.SetAsText(cell);
                    record.Add(value);
                }
                records.Add(record);
            }
            return new GPMessageClass();
        }

        public bool IsEmpty()
        {
            return records.Count == 0;
        }
    }

    /// <summary>A data type that makes its values from text and accepts those that take the text.</summary>
    public abstract class GPDataType : IGPDataType
    {
        protected abstract IGPValue NewValue();

        /// <summary>Text the type does not take gives an empty value.</summary>
        public IGPValue CreateValue(string text)
        {
            IGPValue value = NewValue();
            value.SetAsText(text);
            return value;
        }

        public IGPMessage ValidateValue(IGPValue value, IGPDomain domain)
        {
            if (value == null)
                return new GPMessageClass(esriGPMessageType.esriGPMessageTypeError, "No value.");
            IGPMessage message = NewValue().SetAsText(value.GetAsText());
            if (message.IsError())
                return message;
            if (domain != null && !value.IsEmpty())
                return domain.MemberOf(value);
            return new GPMessageClass();
        }
    }

    public class GPBooleanTypeClass : GPDataType
    {
        protected override IGPValue NewValue() { return new GPBooleanClass(); }
    }

    public class GPStringType : GPDataType
    {
        protected override IGPValue NewValue() { return new GPStringClass(); }
    }

    public class GPStringTypeClass : GPStringType
    {
    }

    public class GPDoubleTypeClass : GPDataType
    {
        protected override IGPValue NewValue() { return new GPNumber(false); }
    }

    public class GPLongTypeClass : GPDataType
    {
        protected override IGPValue NewValue() { return new GPNumber(true); }
    }

    public class DEFolderType : GPDataType
    {
        protected override IGPValue NewValue() { return new DEFolderClass(); }
    }

    public class DEFeatureClassTypeClass : GPDataType
    {
        protected override IGPValue NewValue() { return new DEFeatureClassClass(); }
    }

    /// <summary>Values are compared by their text.</summary>
    public class GPCodedValueDomain : IGPCodedValueDomain
    {
        private readonly List<KeyValuePair<string, IGPValue>> codes = new List<KeyValuePair<string, IGPValue>>();

        public void AddCode(IGPValue value, string code)
        {
            codes.Add(new KeyValuePair<string, IGPValue>(code, value));
        }

        public void AddStringCode(string value, string code)
        {
            GPStringClass stringValue = new GPStringClass();
            stringValue.SetAsText(value);
            AddCode(stringValue, code);
        }

        public IGPValue FindValue(string code)
        {
            foreach (KeyValuePair<string, IGPValue> entry in codes)
                if (entry.Key == code)
                    return entry.Value;
            return null;
        }

        public IGPValue get_Value(int index)
        {
            return codes[index].Value;
        }

        public IGPMessage MemberOf(IGPValue value)
        {
            string text = value == null ? null : value.GetAsText();
            foreach (KeyValuePair<string, IGPValue> entry in codes)
                if (entry.Value.GetAsText() == text)
                    return new GPMessageClass();
            return new GPMessageClass(esriGPMessageType.esriGPMessageTypeError, "The value " + text + " is not in the list of allowed values.");
        }
    }

    public class GPCodedValueDomainClass : GPCodedValueDomain
    {
    }

    public class GPNumericDomainClass : IGPNumericDomain
    {
        public GPNumericDomainClass()
        {
            AllowEmpty = true;
            LowLimit = double.NegativeInfinity;
        }

        public bool AllowEmpty { get; set; }
        public double LowLimit { get; set; }

        /// <summary>
        /// This stub checks only LowLimit, so any number at or above it is accepted. The host's
        /// numeric domain also keeps a HighLimit and rejects numbers above that limit.
        /// </summary>
        public IGPMessage MemberOf(IGPValue value)
        {
            string text = value == null ? "" : value.GetAsText();
            if (text.Length == 0)
                return AllowEmpty ? new GPMessageClass() : new GPMessageClass(esriGPMessageType.esriGPMessageTypeError, "A value is required.");
            double number;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return new GPMessageClass(esriGPMessageType.esriGPMessageTypeError, "Not a number: " + text);
            if (number < LowLimit)
                return new GPMessageClass(esriGPMessageType.esriGPMessageTypeError, "The value " + text + " is less than " + LowLimit.ToString(CultureInfo.InvariantCulture) + ".");
            return new GPMessageClass();
        }
    }

    public class GPParameter : IGPParameter, IGPParameterEdit
    {
        private readonly List<string> dependencies = new List<string>();

        public GPParameter()
        {
            Enabled = true;
        }

        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Category { get; set; }
        public int DisplayOrder { get; set; }
        public IGPDataType DataType { get; set; }
        public IGPValue Value { get; set; }
        public IGPDomain Domain { get; set; }
        public esriGPParameterDirection Direction { get; set; }
        public esriGPParameterType ParameterType { get; set; }
        public bool Enabled { get; set; }
        public bool HasBeenValidated { get; set; }

        public void AddDependency(string name)
        {
            dependencies.Add(name);
        }

        /// <summary>Null when the parameter depends on none.</summary>
        public IEnumBSTR ParameterDependencies
        {
            get { return dependencies.Count == 0 ? null : new EnumNames(dependencies.ToArray()); }
        }

        private sealed class EnumNames : IEnumBSTR
        {
            private readonly string[] names;
            private int next;

            public EnumNames(string[] names)
            {
                this.names = names;
            }

            public string Next()
            {
                return next < names.Length ? names[next++] : null;
            }

            public void Reset()
            {
                next = 0;
            }
        }
    }

    public class GPParameterClass : GPParameter
    {
    }
}
