/*
 * Builds Boundaries objects that name standard geography areas by their ids for the online
 * service. One Create takes a boundary selection and groups ids per metadata key according to its
 * summarization option. The others take features and group ids per feature OID. All paths end in
 * CreateInternal, which copies dataset, layer and hierarchy from the metadata and serializes them
 * with the default country into a one-element JSON array.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

using BAInterfaces;
using BAShared;

using dalraRa.Common;
using static dalraRa.Common.MetadataValues;

using Geometry = ESRI.ArcGIS.Geometry;
using BAEnums = dalraRa.Common.Enumerators.esriBAMetadataStdGeographyLevel;
using BAFieldEnums =dalraRa.Common.Enumerators.esriBAMetadataFieldtypes;

namespace dalraRa.BAOClient {
  public class StdGeoLevelBoundaries : Boundaries {

    public static StdGeoLevelBoundaries Create(IBoundaryInfo boundaryInfo) {
      if (boundaryInfo == null) return null;

      StringBuilder stdString = null;
      // The std builder collects one id list per metadata key, while the establishment builder
      // collects every id across all keys. The all-quantities option fills both, and any other
      // option leaves both null, so the result has no ids.
      if (boundaryInfo.SummarizationOptions == esriBAReportSummarizationOptions.esriBAStdGeoHierarchy ||
          boundaryInfo.SummarizationOptions == esriBAReportSummarizationOptions.esriBAllQuantitivesForAllGeographies) {
        stdString = new StringBuilder();
      }
      StringBuilder estString = null;
      if (boundaryInfo.SummarizationOptions == esriBAReportSummarizationOptions.esriBAEstablishmentHierarchy ||
          boundaryInfo.SummarizationOptions == esriBAReportSummarizationOptions.esriBAllQuantitivesForAllGeographies) {
        estString = new StringBuilder();
      }

      var idString = new List<string>();

      var stdMetadata = dalraRa.Common.Utilities.GetStdGeoMetadata(boundaryInfo.FeatureClass);
      if (stdMetadata == null) return null;

      {
        foreach (var key in stdMetadata.GetKeys()) {
          foreach (var idPair in stdMetadata.GetValuesByKey(key)) {
            var idStr = idPair.Id + ',';
            if (stdString != null) stdString.Append(idStr);
            if (estString != null) estString.Append(idStr);
          }
          if (stdString != null && stdString.Length > 0) {
            // Dropping the last character removes the trailing comma, and resetting Length to zero
            // starts the next key's list empty.
            stdString.Length--;
            idString.Add(stdString.ToString());
            stdString.Length = 0;
          }
        }
      }

      // For key A with ids 1 and 2 and key B with id 3 under the all-quantities option, the
      // entries are "1,2", then "3", and lastly "1,2,3" from this block.
      if (estString != null && estString.Length > 0) {
        estString.Length--;
        idString.Add(estString.ToString());
      }

      string name = string.Empty;
      if (boundaryInfo.Layer != null) name = boundaryInfo.Layer.Name;

      return CreateInternal(stdMetadata, name, idString.ToArray());
    }

    public static StdGeoLevelBoundaries Create(IEnumerable<IFeature> features) {
      // First throws on an empty sequence; every feature is then looked up in the metadata of the
      // first feature's class.
      var featureClass = features.First().Table as IFeatureClass;
      var md = dalraRa.Common.Utilities.GetStdGeoMetadata(featureClass);
      if (md == null) return null;
      return Create(features, md);
    }

    public static StdGeoLevelBoundaries Create(IEnumerable<IFeature> features, StdGeoLevelsMd metadata) {
      if (metadata == null) return null;
      var allIDs = new List<string>();
      foreach (var f in features) {
        // Each feature adds one comma-joined entry found under its OID, kept in feature order.
        var ids = metadata.GetValuesByKey(f.OID.ToString()).Select(x => x.Id);
        allIDs.Add(string.Join(",", ids));
      }
      // Feature-based results carry the fixed layer name std.geo rather than the name of a layer.
      return CreateInternal(metadata, "std.geo", allIDs.ToArray());
    }

    private static StdGeoLevelBoundaries CreateInternal(StdGeoLevelsMd metadata, string layerName, string[] geographyIDs) {
      if (metadata == null) return null;

      var boundaries = new StdGeoLevelBoundaries();
      boundaries.DatasetID = metadata.OnlineDatasetID;
      boundaries.LayerID = metadata.DSLayerID;
      boundaries.OnlineHierarchy = metadata.OnlineHierarchy;

      // The source country comes from the default country setting, not from the metadata.
      var country = dalraRa.Common.GEClient.Geoenrichment.DefaultCountryInfo.id;

      var jsonClass = new GEJsonClass {
        layer = metadata.DSLayerID,
        sourceCountry = country,
        ids = geographyIDs,
        hierarchy = metadata.OnlineHierarchy
      };
      var geJson = dalraRa.BAOClient.Json.Serialize(jsonClass);

      boundaries.GeographyIDs = geographyIDs;
      // Json is a one-element array around the serialized object.
      boundaries.Json = "[" + geJson + "]";
      boundaries.AreaIdField = StandardAreaIdField;
      boundaries.LayerName = layerName;
      return boundaries;
    }

    public string DatasetID { get; private set; }
    public string LayerID { get; private set; }
    public string OnlineHierarchy { get; private set; }
    public string[] GeographyIDs { get; private set; }

    private class JsonClass {
      public StdLayerClass StdLayer = new StdLayerClass();

      public class StdLayerClass {
        // dataset ID
        public string ID;
        public string[] geographyIDs;
      }
    }

    /// <summary>
    /// GEJsonClass
    ///	{
    ///		sourceCountry string ,required	Identifies the source country for geography boundaries; valid values: US, CA, etc.
    ///		layer	string ,required	The ID of the boundary shape layer used in the selection; layer 
    ///		ids	string, required	A comma delimited list of geography ids at the hierarchy level selected or boomarked by the user.
    ///		hierarchy string, required  Hierarchy including lowest level (usually requires state.entity)
    ///	}
    /// </summary>
    private class GEJsonClass {
      public string sourceCountry;
      public string layer;
      /// <summary>
      /// Each element is itself a comma-joined group of ids, one per metadata key or feature.
      /// </summary>
      public string[] ids;
      public string hierarchy;
    }
  }

}
