/*
 * A COM-visible field list implementing IFieldList: a display name, a category, and an ESRI array
 * of visible fields. CategoryNumber exposes the category as its integer enum value, and ToString
 * returns the name.
 */
using System;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem ;
using ESRI.ArcGIS.SystemUI ;
using ESRI.ArcGIS.Display;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BAInterfaces;

namespace dalraRa.Common
{
	[ClassInterface(ClassInterfaceType.None)]
    [Guid("B0299F65-CF3B-43df-8B1D-C2C759A605B5")]
    public class FieldList : IFieldList
    {
        #region FieldList Category Enum
        public enum FieldListCategory
        {
            Custom = 1,
            ReportTemplate = 2,
            Preset = 3
        }
        #endregion

		/// <summary>
		/// Starts as an empty array; the ListVisibleFields setter replaces the reference itself
		/// rather than copying its contents.
		/// </summary>
		private ESRI.ArcGIS.esriSystem.IArray m_visibleFields=new ESRI.ArcGIS.esriSystem.ArrayClass() ;
        /// <summary>
        /// These defaults are overwritten by the constructor, which is the only public way to
        /// create an instance.
        /// </summary>
        private FieldListCategory m_fieldListCategory = FieldListCategory.Custom;
        private string m_nameFieldList = "";

		// Constructor
		public FieldList(string name, FieldListCategory categoryFL)
		{
			m_fieldListCategory = categoryFL;
            m_nameFieldList = name;
		}
        public ESRI.ArcGIS.esriSystem.IArray ListVisibleFields
		{
			get
			{
				return m_visibleFields;
			}
            set
            {
                m_visibleFields = value;
            }
		}
        
        public FieldListCategory Category
        {
            get
            {
                return m_fieldListCategory;
            }
        }
        public int CategoryNumber
        {
            get
            {
                return (int)m_fieldListCategory;
            }
            set
            {
                // The int is cast without a range check, so a value other than 1, 2 or 3 is stored
                // as an unnamed enum value.
                m_fieldListCategory = (FieldListCategory)value;
            }
        }
        public string Name
        {
            get { return m_nameFieldList; }
            set { m_nameFieldList = value; }
        }
        public override string ToString()
        {
            return this.Name;
        }
    }
}
