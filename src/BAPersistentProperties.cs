/*
 * Keeps named values in an ArcObjects property set that is read and written through
 * IBA9PropertySet and persisted through IPersistVariant as one stream entry holding the whole set.
 * Every failure is swallowed: lookups give null, writes give false, and Load or Save just stops.
 */
using System;

using System.Runtime.InteropServices;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;

using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.esriSystem;


using BAInterfaces;
using dalraRa.BAInterfaces;
using BAShared;

namespace dalraRa.Common
{
  [ComVisible(true)]
  [Guid("A897C735-D4A1-4b83-8BC4-DE42BCD01A7C")]
  [ClassInterface(ClassInterfaceType.None)]
  public class BAPersistentProperties : IBA9PropertySet, IPersistVariant
  {
    private IPropertySet m_PS = null;
    
    public BAPersistentProperties()
    {
      m_PS = new PropertySetClass();
    }

    #region IBA9PropertySet  Members
    public object GetProperty(string paramName) {
      if (m_PS == null) return null;
      try {
        // Any exception from the underlying set, such as one for an unknown name, ends up as null,
        // which is the same result as a property stored as null.
        return m_PS.GetProperty(paramName);
      }
      catch {
        return null;
      }
    }

    public bool SetProperty(string paramName, object paramValue) {
      if (m_PS == null) return false;
      try {
        m_PS.SetProperty(paramName, paramValue);
      }
      catch {
        return false;
      }
      return true;
    }
    #endregion

    #region IPersistVariant Members
    public UID ID {
      get {
        UID uid = new UIDClass();
        uid.Value = "dalraRa.Common.BAPersistentProperties";
        return uid;

      }
    }

    public void Load(IVariantStream stream) {
      try {
        // A stream entry that is not a property set leaves a new empty set in place; if Read
        // throws, the previous set stays.
        m_PS = stream.Read() as IPropertySet;
        if (m_PS == null) m_PS = new PropertySetClass();
      }
      catch {
        ;
      }
    }

    public void Save(IVariantStream stream) {
      try {
        stream.Write(m_PS);
      }
      catch {
        ;
      }
    }
    #endregion

  }
}
