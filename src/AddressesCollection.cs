using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using ESRI.ArcGIS.Geodatabase;
namespace dalraRa.Common
{
	[XmlRoot("AddressesCollection", IsNullable = false), System.Runtime.InteropServices.ComVisible(false)]
	public class AddressesCollection
	{
        private ArrayList m_addresses;
		private ILocator m_locator;

		/// <summary>
		/// Creates empty collecton
		/// </summary>
		public AddressesCollection()
		{
            m_addresses = new ArrayList();
		}

        /// <summary>
        /// Creates collection initialized with
        /// specified array
        /// </summary>
        /// <param name="addresses">input array of addresses</param>
        public AddressesCollection(ArrayList addresses)
        {
            // The given list is stored as is, so later changes to it show up in this collection.
            m_addresses = addresses;
        }

        /// <summary>
        /// gets or sets array of addresses in the collection
        /// </summary>
        /// <returns>array od addresses</returns>
        [XmlElement(typeof(GeocodingAddress), ElementName = "GeocodingAddress")]
        public ArrayList Items
        {
            get { return m_addresses; }
            set { m_addresses = value; }
        }
		/// <summary>
		/// gets or sets a locator in the collection
		/// </summary>
		public ILocator Locator
		{
			get{ return m_locator; }
			set{ m_locator = value; }
		}
	
		/// <summary>
		/// Used internally by the address collection control to store and restore collection of
		/// addresses
		/// </summary>
		/// <returns>A string that can be passed to SetAsText</returns>
		public string GetAsText()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Every entry is cast to GeocodingAddress, so any other object in Items throws
            // InvalidCastException.
            foreach (GeocodingAddress ga in Items)
			{
				sb.Append(ga.GetAsText()).Append(";");
			}
			// Drops the trailing separator, e.g. "a;b;" becomes "a;b"; an empty collection gives
			// an empty string.
			if(sb.Length > 0)
            {
				sb.Remove(sb.Length - 1, 1);
            }
			return sb.ToString();
		}

		/// <summary>
		/// Used internally by the address collection control to store and restore collection of
		///  addresses
		/// </summary>
		/// <param name="value">A string obtained by calling GetAsText</param>
		public void SetAsText(string value)
		{
            // Existing entries are discarded before restoring, so the text replaces the collection
            // rather than adding to it.
            Items.Clear();
			// Splitting an empty string still yields one element, so one address is always added.
			string[] parts = value.Split(';');
			foreach(string part in parts)
			{
                // Each address takes the locator held at this moment, so Locator should be set
                // before calling SetAsText.
                GeocodingAddress ga = new GeocodingAddress(m_locator);
				ga.SetAsText(part);
                Items.Add(ga);
			}
		}
	}
}
