using System.Reflection;
using System.Runtime.InteropServices;
using dalraRa.Common;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using BAInterfaces;
using dalraRa.BAInterfaces;

namespace dalraRa.Common
{
	/// <summary>
	/// Builds the set of fields for a trade area polygon feature class.
	/// </summary>
	[ComVisible(false)]
	public class TAFieldsGenerator
	{
    #region Fields

    private const string LONG_DESCR = "TA_DESC";

    private bool m_needStoreID = false;
    private bool m_needRingID = false;
    private string m_storeIDFieldNameInStoreLayer = null;

    private IDETable m_StoreDETable = null;

    /// <summary>
    /// Built from the current dataset when the object is created; assign OutSpatialReference before
    /// GenerateFields to use another.
    /// </summary>
    ISpatialReference m_outSpatialReference = SRUtilities.CreateDefaultSR(DatasetUtilities.CurrentDataset);

    #endregion Fields

    #region Constructor

    public TAFieldsGenerator() { }

		public TAFieldsGenerator(bool needStoreID, bool needRingID)
		{
      m_needStoreID = needStoreID;
      m_needRingID = needRingID;
		}

    #endregion Constructor

    #region Properties and methods

    /// <summary>
    /// Indicates whether layer needs StoreID field.
    /// </summary>
    public bool NeedStoreID
    {
      get { return m_needStoreID; }
      set { m_needStoreID = value; }
    }

    /// <summary>
    /// Indicates whether layer needs the ring field and the ring definition field.
    /// </summary>
    public bool NeedRingID
    {
      get { return m_needRingID; }
      set { m_needRingID = value; }
    }

    public string StoreIDFieldNameInStoreLayer 
    {
      get { return m_storeIDFieldNameInStoreLayer; }
      set { m_storeIDFieldNameInStoreLayer = value; }
    }

    ///<summary>
    ///Indicates whether layer needs store attributes attached to trade area layers
    ///</summary>
    public bool AttachStoreAttributes
    {
      get
      {
        IBA9PropertySet globalpropset = BAPropertiesUtilities.GetBAGlobalProperties();
        // Only the exact string "false" turns attachment off; a missing property or any other
        // value leaves it on.
        if ((globalpropset.GetProperty("AttachStoreAttributesToTradeAreas") as string) == "false")
          return false;
        else
          return true;
      }
    }

		
    public ISpatialReference OutSpatialReference
    {
      get { return m_outSpatialReference; }
      set { m_outSpatialReference = value; }
    }

    public IDETable StoreDETable
    {
      get { return m_StoreDETable; }
      set { m_StoreDETable = value; }
    }

    /// <summary>
    /// Builds a new field set on each call, in a fixed order: Shape, AREA_ID, optional store ID,
    /// optional RING and RING_DEFN, AREA_DESC, TA_DESC.
    /// </summary>
    public IFields GenerateFields()
    {
      bool needStoreAttributes = AttachStoreAttributes;
      IFieldsEdit outFields = new FieldsClass() as IFieldsEdit;
      IFieldEdit fieldEdit = new FieldClass() as IFieldEdit;
      
      IGeometryDefEdit gdefEdit = new GeometryDefClass() as IGeometryDefEdit;
      gdefEdit.GeometryType_2 = esriGeometryType.esriGeometryPolygon;
      // One spatial index grid level with cell size 10 is declared for the polygon shape.
      gdefEdit.GridCount_2 = 1;
      gdefEdit.set_GridSize(0, 10.0);
      gdefEdit.AvgNumPoints_2 = 2;
      gdefEdit.HasM_2 = false;
      gdefEdit.HasZ_2 = false;
      gdefEdit.SpatialReference_2 = m_outSpatialReference;
      fieldEdit = new FieldClass() as IFieldEdit;
      fieldEdit.Name_2 = "Shape";
      fieldEdit.AliasName_2 = "Geometry";
      fieldEdit.Type_2 = esriFieldType.esriFieldTypeGeometry;
      fieldEdit.GeometryDef_2 = gdefEdit;
      outFields.AddField(fieldEdit);
      fieldEdit = new FieldClass() as IFieldEdit;
      fieldEdit.Name_2 = "AREA_ID";
      fieldEdit.Length_2 = 20;
      fieldEdit.Type_2 = esriFieldType.esriFieldTypeString;
      outFields.AddField(fieldEdit);

			
      // Add fields stores field, store id field, ring and ring_defn
      if (NeedStoreID && !needStoreAttributes) // this is used to generate project layer and export layer where we need only store id field
			{
        fieldEdit = null;
        // try to use store layer fields to determine proper field name and type and length
        IDETable storeTable = StoreDETable;
        if (storeTable != null)
        {
          // FindField returns -1 when the store table has no field of that name, and the default
          // field below is then used.
          int indexOfStoreIDField = storeTable.Fields.FindField(StoreIDFieldNameInStoreLayer);
          if (indexOfStoreIDField != -1)
          {
            IField storeIDFieldFromStoreTable = storeTable.Fields.get_Field(indexOfStoreIDField);
            // need to do a deep clone of this field to attach to our other field set.
            fieldEdit = Utilities.CloneField(storeIDFieldFromStoreTable) as IFieldEdit;
          }
        }
        // Used when no store table was set or it lacks the named field: a 20-character string
        // called STORE_ID.
        if (fieldEdit == null)
        {
          fieldEdit = new FieldClass() as IFieldEdit;
          fieldEdit.Name_2 = "STORE_ID";
          fieldEdit.Length_2 = 20;
          fieldEdit.Type_2 = esriFieldType.esriFieldTypeString;
        }
        outFields.AddField(fieldEdit);
			}

      if (NeedRingID)
      {
        fieldEdit = new FieldClass() as IFieldEdit;
        fieldEdit.Name_2 = "RING";
        fieldEdit.Length_2 = 5;
        fieldEdit.Type_2 = esriFieldType.esriFieldTypeInteger;
        outFields.AddField(fieldEdit);
        fieldEdit = new FieldClass() as IFieldEdit;
        fieldEdit.Name_2 = "RING_DEFN";
        fieldEdit.AliasName_2 = "RING_DEFN";
        // RING_DEFN is a non-nullable double with precision 7 and scale 2, so the declared range
        // reaches 99999.99.
        fieldEdit.DomainFixed_2 = true;
        fieldEdit.Editable_2 = true;
        fieldEdit.IsNullable_2 = false;
        fieldEdit.Length_2 = 16;
        fieldEdit.Precision_2 = 7;
        fieldEdit.Scale_2 = 2;
        fieldEdit.Type_2 = esriFieldType.esriFieldTypeDouble;
        outFields.AddField(fieldEdit);
      }
      fieldEdit = new FieldClass() as IFieldEdit;
      fieldEdit.Name_2 = "AREA_DESC";
      fieldEdit.Length_2 = 100;
      fieldEdit.Type_2 = esriFieldType.esriFieldTypeString;
      outFields.AddField(fieldEdit);

      // TA_DESC holds up to 255 characters, against 100 for AREA_DESC.
      IField fieldLong = new FieldClass();
      ((IFieldEdit)fieldLong).Type_2 = esriFieldType.esriFieldTypeString;
      ((IFieldEdit)fieldLong).Name_2 = LONG_DESCR;
      ((IFieldEdit)fieldLong).Length_2 = 255; 
      outFields.AddField(fieldLong);
      return outFields;
    }

    #endregion Properties and methods
	}
}
