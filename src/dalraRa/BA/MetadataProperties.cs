using System.Collections.Generic;
using System.Xml.Serialization;
using dalraRa.BAInterfaces;

namespace dalraRa.BA
{
    /// <summary>
    /// Named extra parameters of a report template, kept in its metadata XML as
    /// &lt;Properties&gt;&lt;Property name="..." value="..."/&gt;...&lt;/Properties&gt;.
    /// </summary>
    public class MetadataProperties : IMetadataProperties
    {
        [XmlElement("Property")]
        public List<MetadataProperty> Items { get; set; } = new List<MetadataProperty>();

        /// <summary>
        /// The value of the first property with this name; throws KeyNotFoundException when there
        /// is none.
        /// </summary>
        public string GetPropertyValueByName(string name)
        {
            foreach (MetadataProperty property in Items)
            {
                if (property.Name == name)
                {
                    return property.Value;
                }
            }
            throw new KeyNotFoundException("The template has no property " + name);
        }
    }

    public class MetadataProperty
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("value")]
        public string Value { get; set; }
    }
}
