// Stand-in for the GIS host's ESRI.ArcGIS.esriSystem namespace (arrays, property sets, UIDs,
// progress and cancel tracking, persistence), which can't be had here: the types the library uses,
// with plain working bodies for the classes it creates.
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace ESRI.ArcGIS.esriSystem
{
    /// <summary>An ordered list of objects.</summary>
    public interface IArray
    {
        int Count { get; }
        object get_Element(int index);
        void Add(object unk);
    }

    public interface IArray2 : IArray
    {
        void Replace(int index, object unk);
    }

    /// <summary>Holds its elements in a list.</summary>
    public class ArrayClass : IArray2
    {
        private readonly List<object> items = new List<object>();

        public int Count { get { return items.Count; } }
        public object get_Element(int index) { return items[index]; }
        public void Add(object unk) { items.Add(unk); }
        public void Replace(int index, object unk) { items[index] = unk; }
    }

    /// <summary>An ordered list of values for a host tool call.</summary>
    public interface IVariantArray
    {
        int Count { get; }
        object get_Element(int index);
        void Add(object element);
    }

    public class VarArrayClass : IVariantArray
    {
        private readonly List<object> items = new List<object>();

        public int Count { get { return items.Count; } }
        public object get_Element(int index) { return items[index]; }
        public void Add(object element) { items.Add(element); }
    }

    public interface IStringArray
    {
        int Count { get; }
        string get_Element(int index);
        void Add(string element);
    }

    public class StrArrayClass : IStringArray
    {
        private readonly List<string> items = new List<string>();

        public int Count { get { return items.Count; } }
        public string get_Element(int index) { return items[index]; }
        public void Add(string element) { items.Add(element); }
    }

    /// <summary>Named values; names are matched ignoring case.</summary>
    public interface IPropertySet
    {
        int Count { get; }
        object GetProperty(string name);
        void SetProperty(string name, object value);
        void RemoveProperty(string name);
        /// <summary>Gives the names as a string[] and the values as an object[], in the order they were first set.</summary>
        void GetAllProperties(out object names, out object values);
    }

    public class PropertySetClass : IPropertySet, IClone
    {
        private readonly List<string> names = new List<string>();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public int Count { get { return names.Count; } }

        /// <summary>Throws for a name that was never set, as the host does.</summary>
        public object GetProperty(string name)
        {
            object value;
            if (name == null || !values.TryGetValue(name, out value))
                throw new ArgumentException("The property set has no property named " + name + ".", "name");
            return value;
        }

        public void SetProperty(string name, object value)
        {
            if (!values.ContainsKey(name))
                names.Add(name);
            values[name] = value;
        }

        public void RemoveProperty(string name)
        {
            if (values.Remove(name))
                names.RemoveAll(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
        }

        public void GetAllProperties(out object names, out object values)
        {
            string[] n = this.names.ToArray();
            object[] v = new object[n.Length];
            for (int i = 0; i < n.Length; i++)
                v[i] = this.values[n[i]];
            names = n;
            values = v;
        }

        /// <summary>A copy holding the same names and values (the values themselves are shared).</summary>
        public object Clone()
        {
            PropertySetClass copy = new PropertySetClass();
            foreach (string n in names)
                copy.SetProperty(n, values[n]);
            return copy;
        }
    }

    public interface IClone
    {
        object Clone();
    }

    /// <summary>A class or interface identifier: a GUID in braces or a ProgID.</summary>
    public interface IUID
    {
        string Value { get; set; }
    }

    public class UID : IUID
    {
        public string Value { get; set; }

        /// <summary>Same identifier, GUIDs compared ignoring case.</summary>
        public bool Compare(UID otherID)
        {
            return otherID != null && string.Equals(Value, otherID.Value, StringComparison.OrdinalIgnoreCase);
        }
    }

    public class UIDClass : UID
    {
    }

    public interface ICategoryFactory
    {
        UID CategoryID { get; set; }
        object CreateNext();
    }

    /// <summary>
    /// Creates, one at a time, the components registered in a component category: the classes
    /// whose CLSID key lists the category under "Implemented Categories", in the user's classes and
    /// then the machine's (the two halves of the host's classes root). Each is made from the
    /// "Class" and "Assembly" values that .NET component registration writes under InprocServer32.
    /// </summary>
    public class CategoryFactoryClass : ICategoryFactory
    {
        private IEnumerator<object> next;

        public UID CategoryID { get; set; }

        public object CreateNext()
        {
            if (next == null)
                next = Registered().GetEnumerator();
            return next.MoveNext() ? next.Current : null;
        }

        private IEnumerable<object> Registered()
        {
            foreach (RegistryKey hive in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using (RegistryKey classes = hive.OpenSubKey(@"Software\Classes\CLSID"))
                {
                    foreach (string clsid in classes != null ? classes.GetSubKeyNames() : new string[0])
                    {
                        using (RegistryKey category = classes.OpenSubKey(clsid + @"\Implemented Categories\" + CategoryID.Value))
                        using (RegistryKey server = classes.OpenSubKey(clsid + @"\InprocServer32"))
                        {
                            Type type = category != null && server != null ? Type.GetType(server.GetValue("Class") + ", " + server.GetValue("Assembly")) : null;
                            if (type != null)
                                yield return Activator.CreateInstance(type);
                        }
                    }
                }
            }
        }
    }

    public interface IName
    {
        object Open();
    }

    public interface IExtension
    {
    }

    public interface IPersist
    {
        void GetClassID(out Guid pClassID);
    }

    public interface IStream
    {
    }

    /// <summary>Reads and writes values in order, for objects saved into a host document.</summary>
    public interface IVariantStream
    {
        object Read();
        void Write(object value);
    }

    public interface IPersistVariant
    {
        UID ID { get; }
        void Load(IVariantStream stream);
        void Save(IVariantStream stream);
    }

    public interface IProgressor
    {
        string Message { get; set; }
        void Show();
        void Hide();
        void Step();
    }

    public interface IStepProgressor : IProgressor
    {
        int MinRange { get; set; }
        int MaxRange { get; set; }
        int StepValue { get; set; }
        int Position { get; set; }
    }

    public interface IProgressDialog
    {
        void ShowDialog();
        void HideDialog();
    }

    public interface ITrackCancel
    {
        IProgressor Progressor { get; }
        bool Continue();
    }

    public interface IStatisticsResults
    {
        int Count { get; }
        double Maximum { get; }
        double Mean { get; }
        double Minimum { get; }
        double StandardDeviation { get; }
        double Sum { get; }
    }

    public interface IMessage
    {
    }

    /// <summary>Status of a service job, parsed from the names that job services report.</summary>
    public enum esriJobStatus
    {
        esriJobNew,
        esriJobSubmitted,
        esriJobWaiting,
        esriJobExecuting,
        esriJobSucceeded,
        esriJobFailed,
        esriJobTimedOut,
        esriJobCancelling,
        esriJobCancelled,
    }
}
