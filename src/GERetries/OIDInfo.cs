/*
 * Captures a feature's object ID and the name of its OID field for display. A feature without an
 * OID leaves OID at 0 and the field name null.
 */
using ESRI.ArcGIS.Geodatabase;

namespace dalraRa.Common.GERetries
  {
    public class OIDInfo
      {
        public int     OID       {get; private set;}

        public bool    HasOID    {get; private set;}

        public string  OIDFieldName {get; private set;}

        public string  OIDInfoForDisplay
                {
                  get
                    {
                      // For example, field OBJECTID with OID 42 gives "OBJECTID: 42".
                      if (HasOID == false)  return "";

                      return OIDFieldName + ": " + OID;
                    }
                }

        public OIDInfo(IFeature feature)
          {
            HasOID = feature.HasOID;

            if (HasOID)
              {
                OIDFieldName = feature.Class.OIDFieldName;
                OID          = feature.HasOID ? feature.OID : -1;
              }
          }
      }
  }
