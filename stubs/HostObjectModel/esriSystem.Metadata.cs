// Stand-in for the GIS host's XML property set (ESRI.ArcGIS.esriSystem), in which the host keeps
// the metadata of a dataset, which can't be had here. Names are element paths ("a/b/c"); a step
// may pick a child by attribute (name[@attr="v"]) or by position counted from 0 (name[n]). A
// property's value is the texts of the elements its path selects, as an object array.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

namespace ESRI.ArcGIS.esriSystem
{
    public enum esriXmlSetPropertyAction
    {
        esriXSPAAddOrReplace,
        esriXSPAReplaceIfExists,
    }

    /// <summary>
    /// Attributes of the elements of an XML metadata property set, by element path.
    /// </summary>
    public interface IXmlPropertySet2
    {
        void SetAttribute(string elementPath, string attributeName, string value, esriXmlSetPropertyAction action);

        /// <summary>
        /// Gives the attribute's values as an object array, one per matching element, or null.
        /// </summary>
        void GetAttribute(string elementPath, string attributeName, out object values);

        string GetXml(string elementPath);
    }

    /// <summary>
    /// Setting a property or an attribute (esriXSPAAddOrReplace) makes the elements of its path
    /// that are missing. With esriXSPAReplaceIfExists only elements already there are changed.
    /// </summary>
    public class XmlPropertySetClass : IPropertySet, IXmlPropertySet2, IClone
    {
        private static readonly Regex s_step = new Regex("^(?<name>[^\\[]+)(\\[(@(?<attr>[^=]+)=\"(?<value>[^\"]*)\"|(?<index>\\d+))\\])?$");
        private readonly XmlDocument m_document = new XmlDocument();

        public XmlPropertySetClass()
        {
            m_document.AppendChild(m_document.CreateElement("metadata"));
        }

        private XmlElement Root
        {
            get { return m_document.DocumentElement; }
        }

        /// <summary>The elements the path selects; with create, the first match of each step, made where missing.</summary>
        private List<XmlElement> Select(string path, bool create)
        {
            var current = new List<XmlElement> { Root };
            foreach (string step in path.Split('/'))
            {
                Match match = s_step.Match(step);
                string name = match.Groups["name"].Value;
                var next = new List<XmlElement>();
                foreach (XmlElement parent in current)
                {
                    var children = parent.ChildNodes.OfType<XmlElement>().Where(e => e.Name == name).ToList();
                    if (match.Groups["attr"].Success)
                        children = children.Where(e => e.GetAttribute(match.Groups["attr"].Value) == match.Groups["value"].Value).ToList();
                    else if (match.Groups["index"].Success)
                        children = children.Skip(int.Parse(match.Groups["index"].Value, CultureInfo.InvariantCulture)).Take(1).ToList();
                    if (children.Count == 0 && create)
                    {
                        XmlElement child = m_document.CreateElement(name);
                        if (match.Groups["attr"].Success)
                            child.SetAttribute(match.Groups["attr"].Value, match.Groups["value"].Value);
                        children.Add((XmlElement)parent.AppendChild(child));
                    }
                    next.AddRange(create ? children.Take(1) : children);
                }
                current = next;
            }
            return current;
        }

        private IEnumerable<XmlElement> Leaves
        {
            get { return Root.SelectNodes("//*").OfType<XmlElement>().Where(e => e != Root && !e.HasChildNodes || e.ChildNodes.OfType<XmlText>().Any()); }
        }

        private static string PathOf(XmlElement element)
        {
            var names = new List<string>();
            for (XmlNode node = element; node != null && node.ParentNode is XmlElement; node = node.ParentNode)
                names.Insert(0, node.Name);
            return string.Join("/", names);
        }

        public int Count
        {
            get { return Leaves.Count(); }
        }

        /// <summary>Null when the path selects no element.</summary>
        public object GetProperty(string name)
        {
            List<XmlElement> elements = Select(name, false);
            return elements.Count == 0 ? null : elements.Select(e => (object)e.InnerText).ToArray();
        }

        public void SetProperty(string name, object value)
        {
            Select(name, true)[0].InnerText = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public void RemoveProperty(string name)
        {
            foreach (XmlElement element in Select(name, false))
                element.ParentNode.RemoveChild(element);
        }

        public void GetAllProperties(out object names, out object values)
        {
            List<XmlElement> leaves = Leaves.ToList();
            names = leaves.Select(PathOf).ToArray();
            values = leaves.Select(e => (object)e.InnerText).ToArray();
        }

        public void SetAttribute(string elementPath, string attributeName, string value, esriXmlSetPropertyAction action)
        {
            foreach (XmlElement element in Select(elementPath, action != esriXmlSetPropertyAction.esriXSPAReplaceIfExists))
                element.SetAttribute(attributeName, value);
        }

        public void GetAttribute(string elementPath, string attributeName, out object values)
        {
            object[] found = Select(elementPath, false).Where(e => e.HasAttribute(attributeName)).Select(e => (object)e.GetAttribute(attributeName)).ToArray();
            values = found.Length == 0 ? null : found;
        }

        /// <summary>The first element the path selects, as XML; "" when none.</summary>
        public string GetXml(string elementPath)
        {
            List<XmlElement> elements = Select(elementPath, false);
            return elements.Count == 0 ? "" : elements[0].OuterXml;
        }

        public object Clone()
        {
            var copy = new XmlPropertySetClass();
            copy.m_document.RemoveAll();
            copy.m_document.AppendChild(copy.m_document.ImportNode(Root, true));
            return copy;
        }
    }
}
