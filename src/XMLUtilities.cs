/*
 * Reads and writes values in XML documents by XPath, creating missing element paths on write, and
 * converts objects to and from XML text or files with XmlSerializer. The property and attribute
 * readers and the string conversions swallow failures and return "", null or a default value. The
 * file serializers instead reject an empty path and wrap failures in BAException. Path-creating
 * writers resolve every prefix of the slash-separated path from the document node, so the first
 * segment names the document element.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace dalraRa.Common
{
    public abstract class XMLUtilities
    {
        /// <summary>
        /// A missing node makes InnerText dereference null, and the catch turns that into "", as it
        /// does for a null root or an invalid expression.
        /// </summary>
        public static string ReadXMLProperty(XmlNode rootNode, string propName)
        {
            // Supported:
            //  Serialized XMl 
            //  properties combined through '\' when calling IPropset.SetProperty
            try
            {
                return rootNode.SelectSingleNode(propName).InnerText;
            }
            catch { }
            return "";
        }

        public static void WriteXMLProperty(XmlDocument xmlDoc, string nodePath, string propName, string propValue)
        {
            XmlNode rootNode = xmlDoc as XmlNode;
            XmlNode node = rootNode.SelectSingleNode(nodePath + "/" + propName);
            if (node == null)
            {
                XmlNode parentNode = rootNode.SelectSingleNode(nodePath);
                if (parentNode == null)
                {
                    XmlNode lastCompleteNode = rootNode;
                    string[] lastCompleteNodeNames = nodePath.Split('/');
                    // Builds each prefix in turn: for "a/b/c" the subpaths are "a", "a/b" and
                    // "a/b/c". Each absent one is created as a child of the previous prefix's
                    // node.
                    for (int subPathEnd = 0; subPathEnd < lastCompleteNodeNames.Length; subPathEnd++)
                    {
                        string subPath = lastCompleteNodeNames[0];
                        for (int j = 1; j <= subPathEnd; j++)
                            subPath += "/" + lastCompleteNodeNames[j];

                        if (rootNode.SelectSingleNode(subPath) == null)
                        {
                            XmlNode newXmlNode = xmlDoc.CreateElement(lastCompleteNodeNames[subPathEnd]);
                            lastCompleteNode.AppendChild(newXmlNode);
                        }
                        // Re-selecting by XPath rather than keeping newXmlNode also picks up the
                        // node when the prefix already existed.
                        lastCompleteNode = rootNode.SelectSingleNode(subPath);
                    }

                    parentNode = lastCompleteNode;
                }
                node = xmlDoc.CreateElement(propName);
                parentNode.AppendChild(node);
            }

            XmlNode nodeText = xmlDoc.CreateNode(XmlNodeType.Text, propName, "");
            nodeText.Value = propValue;
            // RemoveAll clears the element's existing children and its attributes, so the new text
            // becomes its only content and any attributes written earlier are lost.
            node.RemoveAll();
            node.AppendChild(nodeText);
        }

        /// <summary>
        /// Sets or adds one attribute on the element at nodePath, creating the path the same way as
        /// WriteXMLProperty; the element's other attributes and children are kept.
        /// </summary>
        public static void WriteXMLAttribute(XmlDocument xmlDoc, string nodePath, string attributeName, string attributeValue)
        {
            XmlNode rootNode = xmlDoc as XmlNode;
            XmlNode node = rootNode.SelectSingleNode(nodePath);
            if (node == null)
            {
                XmlNode lastCompleteNode = rootNode;
                string[] lastCompleteNodeNames = nodePath.Split('/');
                for (int subPathEnd = 0; subPathEnd < lastCompleteNodeNames.Length; subPathEnd++)
                {
                    string subPath = lastCompleteNodeNames[0];
                    for (int j = 1; j <= subPathEnd; j++)
                        subPath += "/" + lastCompleteNodeNames[j];

                    if (rootNode.SelectSingleNode(subPath) == null)
                    {
                        XmlNode newXmlNode = xmlDoc.CreateElement(lastCompleteNodeNames[subPathEnd]);
                        lastCompleteNode.AppendChild(newXmlNode);
                    }
                    lastCompleteNode = rootNode.SelectSingleNode(subPath);
                }

                node = lastCompleteNode;
            }

            XmlAttribute attribute = null;
            for (int i = 0; i < node.Attributes.Count; i++)
            {
                // Compares the qualified name with ordinal equality, so prefix and case must both
                // match.
                if (node.Attributes[i].Name == attributeName)
                {
                    attribute = node.Attributes[i];
                    break;
                }
            }

            if (attribute == null)
            {
                attribute = xmlDoc.CreateAttribute(attributeName);
                attribute.Value = attributeValue;
                node.Attributes.Append(attribute);
            }
            else
                attribute.Value = attributeValue;
        }

        /// <summary>
        /// Returns null when the node or attribute is absent or selection throws, so callers cannot
        /// tell these apart; an attribute with an empty value returns "".
        /// </summary>
        public static string ReadXMLAttribute(XmlNode rootNode, string nodeName, string attributeName)
        {
            try
            {
                XmlNode node = rootNode.SelectSingleNode(nodeName);
                if (node == null)
                    return null;

                for (int i = 0; i < node.Attributes.Count; i++)
                {
                    if (node.Attributes[i].Name == attributeName)
                        return node.Attributes[i].Value;
                }
            }
            catch { }

            return null;
        }

        public static string EncodeForXml(string s)
        {
            string n;
            // Ampersands go first; escaping them after the others would turn the "&" of an
            // inserted "&lt;" into "&amp;lt;".
            n = s.Replace("&", "&amp;");
            n = n.Replace("<", "&lt;");
            n = n.Replace(">", "&gt;");
            n = n.Replace("\"", "&quot;");
            n = n.Replace("'", "&apos;");
            return n;
        }

        /// <summary>
        /// "&amp;amp;" is decoded last, so "&amp;amp;lt;" comes back as "&amp;lt;", as EncodeForXml had it.
        /// </summary>
        public static string DecodeFromXml(string s)
        {
            //& < > ' "
            //&amp; &lt;  &gt;  &apos;  &quot;
            string n;
            n = s.Replace("&lt;", "<");
            n = n.Replace("&gt;", ">");
            n = n.Replace("&quot;", "\"");
            n = n.Replace("&apos;", "'");
            n = n.Replace("&amp;", "&");
            return n;
        }

        public static string SerializeToXml<T>(T obj)
        {
            // Uses the static type T, whereas SerializeToFile uses the object's runtime type.
            return SerializeToXml(obj, typeof(T));
        }

        public static string SerializeToXml(object obj, Type type)
        {
            try
            {
                // A null object yields null, while any serialization failure yields "".
                if (obj == null)
                    return null;
                XmlSerializer s = new XmlSerializer(type);
                StringBuilder buffer = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.OmitXmlDeclaration = true;
                using (XmlWriter writer = XmlWriter.Create(buffer, settings))
                {
                    //remove xml namespace references
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    // Mapping the empty prefix to the empty namespace keeps the serializer from
                    // adding its default xsi and xsd declarations.
                    ns.Add("", "");

                    s.Serialize(writer, obj, ns);
                }
                return buffer.ToString();
            }
            catch { }

            return "";
        }

        public static T DeserializeFromXml<T>(string xml)
        {
            if (xml == null)
                return default(T);

            return (T)DeserializeFromXml(xml, typeof(T));
        }

        public static object DeserializeFromXml(string xml, Type type)
        {
            // Any failure, including XML that does not match the type, is swallowed and reported
            // as null.
            try
            {
                System.Xml.Serialization.XmlSerializer s = new System.Xml.Serialization.XmlSerializer(type);
                System.IO.TextReader reader = new System.IO.StringReader(xml);
                object result = s.Deserialize(reader);
                reader.Close();

                return result;
            }
            catch { }
            return null;
        }

        public static object DeserializeFromFile(string filePath, Type type)
        {
            // Unlike the string overloads, the file methods reject null or empty paths up front
            // and rethrow failures as BAException with the original as the inner exception.
            if (filePath == null || filePath == "")
                throw new BAException("Invalid path");

            try
            {
                System.Xml.Serialization.XmlSerializer s = new System.Xml.Serialization.XmlSerializer(type);
                System.IO.TextReader reader = new System.IO.StreamReader(filePath);
                object result = s.Deserialize(reader);
                reader.Close();

                return result;
            }
            catch (Exception e)
            {
                throw new BAException("Failed to deserialize an object.", e);
            }
        }

        public static void SerializeToFile(object obj, string filePath)
        {
            if (filePath == null || filePath == "")
                throw new BAException("Invalid path");

            try
            {
                System.Xml.Serialization.XmlSerializer s = new System.Xml.Serialization.XmlSerializer(obj.GetType());
                System.IO.TextWriter writer = new System.IO.StreamWriter(filePath);
                s.Serialize(writer, obj);
                writer.Close();
            }
            catch (Exception e)
            {
                throw new BAException("Failed to serialize an object.", e);
            }
        }

        /// <summary>
        /// A missing file and an unparseable file both return null; the finally closes the reader
        /// on either path.
        /// </summary>
        public static XmlNode OpenXMLFile(string XMLFilePath)
        {
            if (!System.IO.File.Exists(XMLFilePath))
                return null;

            XmlDocument xmlDoc = new XmlDocument();
            // Clearing the resolver stops Load from fetching external DTDs or entities the file
            // refers to.
            xmlDoc.XmlResolver = null;
            System.IO.StreamReader file = System.IO.File.OpenText(XMLFilePath);
            try
            {
                xmlDoc.Load(file);
            }
            catch
            {
                return null;
            }
            finally
            {
                file.Close();
            }

            return xmlDoc;
        }

        public static void SaveXMLFile(string XMLFilePath, XmlDocument xmlDoc)
        {
            // Opening with append false truncates any existing file before the document is
            // written.
            System.IO.StreamWriter xmlDocFile = new System.IO.StreamWriter(XMLFilePath, false);
            try
            {
                xmlDoc.Save(xmlDocFile);
            }
            finally
            {
                // Flush and Close run in finally so the file handle is released even when Save
                // throws.
                xmlDocFile.Flush();
                xmlDocFile.Close();
            }
        }
    }
}
