/*
 * Holds a geocoding address as an ordered list of named entries plus an optional site name, and
 * holds field descriptions, in forms that XmlSerializer and a delimited text format can both
 * carry. GeocodingAddress can be seeded from a locator's address input fields. It moves entry
 * values into and out of an ArcObjects PropertySet and round-trips them through
 * "name:value|...|siteName" text. BA9Fields and BA9Field keep a list of field descriptions that is
 * written as XML attributes or as ';'-separated groups of "key:value|" pairs.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml.Serialization;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Location;

namespace dalraRa.Common {

	[System.Runtime.InteropServices.ComVisible(false)]
	public class GeocodingAddress
	{
		//
		// Constants
		//

		public const string SITE_NAME = "SiteName";



		//
		// Member Variables
		//

		private string m_optionalSiteName;
		/// <summary>
		/// Entry order is kept: the text and PropertySet methods walk it in this order.
		/// </summary>
		private ArrayList m_entries = new ArrayList();

		public GeocodingAddress()
		{
		}

		/// <summary>
		/// A null locator gives an empty entry list. Otherwise there is one entry per address input
		/// field, using the field name and alias, each with an empty current value.
		/// </summary>
		public GeocodingAddress(ILocator locator)
		{
			m_entries = new ArrayList();

			if (locator == null)
				return;

			// The explicit cast requires the locator to implement IAddressInputs; if it does not,
			// the cast throws.
			IFields fields = ((IAddressInputs)locator).AddressFields;
			for (int i = 0; i < fields.FieldCount; i++)
			{
				IField field = fields.get_Field(i);
				m_entries.Add(new AddressEntry(field.Name, field.AliasName, ""));
			}
		}

		/// <summary>
		/// Each AddressEntry is written as an &lt;Entry&gt; element, so the ArrayList round-trips
		/// through XmlSerializer.
		/// </summary>
		[XmlElement(typeof(AddressEntry), ElementName = "Entry")]
		public ArrayList Entries
		{
			get
			{
				return m_entries;
			}
			set
			{
				m_entries = value;
			}
		}

		public string OptionalSiteName
		{
			get
			{
				return m_optionalSiteName;
			}
			set
			{
				m_optionalSiteName = value;
			}
		}

		public void AddEntry(string name, string displayName, string curVal)
		{
			m_entries.Add(new AddressEntry(name, displayName, curVal));
		}

		/// <summary>
		/// Returns the first entry whose name matches exactly (case-sensitive), or null. The caller
		/// gets the stored object, so changing its CurrentValue updates this address; SetAsText
		/// relies on that.
		/// </summary>
		public AddressEntry QueryEntry(string name)
		{
			foreach(AddressEntry entry in m_entries)
				if(entry.Name == name)
					return entry;

			return null;
		}

		/// <summary>
		/// Purges address and sitename attributes from a PropertySet.
		/// </summary>
		/// <param name="propSet">A PropertySet.</param>
		public void PurgePropertySet(ESRI.ArcGIS.esriSystem.IPropertySet propSet)
		{
			// Remove the site name from the propertyset
			propSet.RemoveProperty(SITE_NAME);

			// If we have extra fields in our geocoding address, remove those from the propertyset as well
			foreach(AddressEntry entry in m_entries)
				propSet.RemoveProperty(entry.Name);
		}

		/// <summary>
		/// SiteName is always set, even when it is null. An entry is skipped only when its value is
		/// exactly "", so the result holds the site name plus the filled-in fields.
		/// </summary>
		public void FillPropertySet(out ESRI.ArcGIS.esriSystem.IPropertySet propSet)
		{
			propSet = new ESRI.ArcGIS.esriSystem.PropertySetClass();
			propSet.SetProperty(SITE_NAME, m_optionalSiteName);

			foreach(AddressEntry entry in m_entries)
			{
				if (entry.CurrentValue != "")
				{
					propSet.SetProperty(entry.Name, entry.CurrentValue);
				}
			}
		}

		/// <summary>
		/// Joins the non-empty values with ", " and leaves out names and the site name. For
		/// example, values "A", "" and "B" give "A, B".
		/// </summary>
		public override string ToString()
		{
			bool first = true;
			StringBuilder sb = new System.Text.StringBuilder();
			foreach(AddressEntry entry in m_entries)
			{
				if (entry.CurrentValue != "")
				{
					if (!first)
						sb.Append(", ");
					else
						first = false;

					sb.Append(entry.CurrentValue);
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Writes "name:value|" for each non-empty entry and then the site name. Street="A",
		/// City="B" with site "S" gives "Street:A|City:B|S". When no entry has a value, the result
		/// is "" and the site name is dropped too.
		/// </summary>
		public string GetAsText()
		{
			StringBuilder sb = new System.Text.StringBuilder();

			foreach(AddressEntry entry in m_entries)
			{
				if (entry.CurrentValue != "")
				{
					sb.Append(entry.Name).Append(":").Append(entry.CurrentValue).Append("|");
				}
			}

			if (sb.Length > 0)
				sb.Append(OptionalSiteName);

			return sb.ToString();
		}

		/// <summary>
		/// The reverse of GetAsText. A piece with no ':' becomes the site name, and a later such
		/// piece replaces it. A piece with ':' is split at the first colon, so values may contain
		/// colons. Names with no matching entry are ignored, and entries not named keep their
		/// current values.
		/// </summary>
		public void SetAsText(string value)
		{
			string[] parts = value.Split('|');
			foreach(string part in parts)
			{
				int separator = part.IndexOf(":");
				if(separator == -1)
				{
					OptionalSiteName = part;
				}
				else
				{
					string name = part.Substring(0, separator);
					AddressEntry entry = QueryEntry(name);
					if(entry != null)
						entry.CurrentValue = part.Substring(separator + 1);
				}
			}
		}
	}


	/// <summary>
	/// The parameterless constructor and the public read/write properties let XmlSerializer create
	/// and fill instances.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class AddressEntry
	{

		private string m_name;
		private string m_displayName;
		private string m_curValue;

		public AddressEntry()
		{
		}

		public AddressEntry(string name, string displayName, string curValue)
		{
			m_name = name;
			m_displayName = displayName;
			m_curValue = curValue;
		}

		public string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}

		public string DisplayName
		{
			get
			{
				return m_displayName;
			}
			set
			{
				m_displayName = value;
			}
		}

		public string CurrentValue
		{
			get
			{
				return m_curValue;
			}
			set
			{
				m_curValue = value;
			}
		}

		public override string ToString()
		{
			// A null value prints as an empty string after the colon.
			return m_name + ":" + (m_curValue != null ? m_curValue.ToString() : "");
		}
	}

	/// <summary>
	/// Serialized with a root element named "Fields" that holds one "Field" element per BA9Field.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
    [System.Xml.Serialization.XmlRootAttribute("Fields", IsNullable = false)]
	public class BA9Fields
	{
		public BA9Fields()
		{
			m_fields = new ArrayList();
		}

		public BA9Fields(ArrayList fields) {
			m_fields = fields;
		}

		[XmlElement(typeof(BA9Field), ElementName = "Field")]
		public System.Collections.ArrayList Fields
		{
			get
			{
				return m_fields;
			}
			set
			{
				m_fields = value;
			}
		}


		/// <summary>
		/// Joins each field's text with ';' and removes the trailing separator. An empty list gives
		/// "".
		/// </summary>
		public string GetAsText()
		{
			StringBuilder sb = new StringBuilder();

			foreach(BA9Field field in Fields)
			{
				sb.Append(field.GetAsText()).Append(";");
			}

			if(sb.Length > 0)
				sb.Remove(sb.Length - 1, 1);

			return sb.ToString();
		}

		/// <summary>
		/// The list is cleared first, so null or empty input leaves no fields. Each ';' piece
		/// becomes a new BA9Field.
		/// </summary>
		public void SetAsText(string value)
		{
			Fields.Clear();

			if(String.IsNullOrEmpty(value))
				return;

			string[] fields = value.Split(';');

			foreach(string fieldStr in fields)
			{
				BA9Field field = new BA9Field();
				field.SetAsText(fieldStr);

				Fields.Add(field);		
			}
		}

		private ArrayList m_fields;
	}

	[System.Runtime.InteropServices.Guid("69A7A497-8CA9-4da4-9DF0-7ED473A64BAB")]
	[System.Runtime.InteropServices.ComVisible(false)]
    public class BA9Field
    {
        public BA9Field()
        {
        }

        public BA9Field(string fieldName, string fieldAlias, esriFieldType fieldType, int precision, int scale)
        {
            m_fieldName = fieldName;
            m_fieldAlias = fieldAlias;
            m_fieldType = fieldType;
            m_precision = precision;
            m_scale = scale;
        }

        [System.Xml.Serialization.XmlAttribute("Name")]
        public string FieldName
        {
            get
            {
                return m_fieldName;
            }
            set
            {
                m_fieldName = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute("Alias")]
        public string FieldAlias
        {
            get
            {
                return m_fieldAlias;
            }
            set
            {
                m_fieldAlias = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute("Type")]
        public esriFieldType FieldType
        {
            get
            {
                return m_fieldType;
            }
            set
            {
                m_fieldType = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute("Precision")]
        public int Precision
        {
            get
            {
                return m_precision;
            }
            set
            {
                m_precision = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute("Scale")]
        public int Scale
        {
            get
            {
                return m_scale;
            }
            set
            {
                m_scale = value;
            }
        }

        /// <summary>
        /// The alias is shown when it is non-empty; otherwise the field name.
        /// </summary>
        public override string ToString()
        {
            if (m_fieldAlias != null && m_fieldAlias != String.Empty)
                return m_fieldAlias;
            else
                return m_fieldName;
        }

		public string GetAsText() {
			// The type is written as its enum member name, which SetAsText reads back with
			// Enum.Parse. For example:
			// "Name:POP|Alias:Population|Type:esriFieldTypeInteger|Precision:0|Scale:0".
			return "Name:" + FieldName + "|" +
				"Alias:" + FieldAlias + "|" +
				"Type:" + FieldType + "|" +
				"Precision:" + Precision + "|" +
				"Scale:" + Scale;
		}

		/// <summary>
		/// Unknown keys and pieces without ':' are ignored. A Type, Precision or Scale value that
		/// fails to parse leaves the existing value unchanged.
		/// </summary>
		public void SetAsText(string value) {
			string[] strings = value.Split('|');

			foreach(string str in strings) {
				int colonPosition = str.IndexOf(":");
				if(colonPosition != -1) {
					string name = str.Substring(0, colonPosition);
					string text = str.Substring(colonPosition + 1);

					if(name == "Name") {
						FieldName = text;
					}
					else if(name == "Alias") {
						FieldAlias = text;
					}
					else if(name == "Type") {
						try { FieldType = (esriFieldType) System.Enum.Parse(typeof(esriFieldType), text); } catch {}
					}
					else if(name == "Precision") {
						try { Precision = Int32.Parse(text); } catch {}
					}
					else if(name == "Scale") {
						try { Scale = Int32.Parse(text); } catch {}
					}
				}
			}
		}

        private string m_fieldName = "";
        private string m_fieldAlias = "";
        private esriFieldType m_fieldType;
        private int m_precision;
        private int m_scale;
    }
}
