// Stand-in for the GIS host's unique value renderer (ESRI.ArcGIS.Carto), which can't be had here:
// it keeps its fields, default symbol and the symbol, label and heading of each value. Drawing
// with it is the host's.
using System.Collections.Generic;

namespace ESRI.ArcGIS.Carto
{
    /// <summary>Draws each listed value of a field with its own symbol.</summary>
    public interface IUniqueValueRenderer
    {
        int FieldCount { get; set; }
        void set_Field(int Index, string Field);
        void set_FieldType(int Index, bool isString);
        ISymbol DefaultSymbol { get; set; }
        string DefaultLabel { get; set; }
        bool UseDefaultSymbol { get; set; }
        string ColorScheme { get; set; }
        int ValueCount { get; }
        string get_Value(int Index);
        void AddValue(string Value, string Heading, ISymbol Symbol);
        string get_Label(string Value);
        void set_Label(string Value, string Label);
        ISymbol get_Symbol(string Value);
        void set_Symbol(string Value, ISymbol Symbol);
    }

    public class UniqueValueRendererClass : IUniqueValueRenderer, IFeatureRenderer
    {
        private sealed class Entry
        {
            public string Heading, Label;
            public ISymbol Symbol;
        }

        private string[] fields = new string[0];
        private bool[] fieldIsString = new bool[0];
        private readonly List<string> values = new List<string>();
        private readonly Dictionary<string, Entry> entries = new Dictionary<string, Entry>();

        public ISymbol DefaultSymbol { get; set; }
        public string DefaultLabel { get; set; }
        public bool UseDefaultSymbol { get; set; }
        public string ColorScheme { get; set; }

        public int FieldCount
        {
            get { return fields.Length; }
            set
            {
                System.Array.Resize(ref fields, value);
                System.Array.Resize(ref fieldIsString, value);
            }
        }

        public string get_Field(int Index) { return fields[Index]; }
        public void set_Field(int Index, string Field) { fields[Index] = Field; }
        public bool get_FieldType(int Index) { return fieldIsString[Index]; }
        public void set_FieldType(int Index, bool isString) { fieldIsString[Index] = isString; }

        public int ValueCount { get { return values.Count; } }
        public string get_Value(int Index) { return values[Index]; }

        /// <summary>The value's label starts as the value itself.</summary>
        public void AddValue(string Value, string Heading, ISymbol Symbol)
        {
            if (!entries.ContainsKey(Value))
                values.Add(Value);
            entries[Value] = new Entry { Heading = Heading, Label = Value, Symbol = Symbol };
        }

        public string get_Heading(string Value) { return entries[Value].Heading; }
        public string get_Label(string Value) { return entries[Value].Label; }
        public void set_Label(string Value, string Label) { entries[Value].Label = Label; }
        public ISymbol get_Symbol(string Value) { return entries[Value].Symbol; }
        public void set_Symbol(string Value, ISymbol Symbol) { entries[Value].Symbol = Symbol; }
    }
}
