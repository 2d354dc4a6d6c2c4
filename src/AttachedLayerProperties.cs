/*
 * Stores key/value pairs on an ArcGIS layer inside a property set that is attached as a layer
 * extension and marked by a sentinel key. getExtension finds that marked set, and creates and
 * attaches one only when asked to. GetValue never creates one, while SetValue creates it on the
 * first write.
 */
using System;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;

namespace dalraRa.Common
{
  public static class AttachedLayerProperties
  {
    public const string Id = "BAAttachedLayerId";

    private const string AttachedLayerPropertiesId = "BAAttachedLayerProperties";

    /// <summary>
    /// Returns the first extension property set that holds the marker key. Returns null when the
    /// layer has no extension support, or when no set is marked and create is false.
    /// </summary>
    static private IPropertySet getExtension (ILayer layer, bool create)
    {
      ILayerExtensions lx = layer as ILayerExtensions;
      if (lx == null) return null;
      int ec = lx.ExtensionCount;
      for (int i = 0; i < ec; ++i) {
        IPropertySet extension = lx.get_Extension(i) as IPropertySet;
        if (extension != null) {
          object id;
          if (extension.TryGetProperty(AttachedLayerPropertiesId, out id)) {
            return extension;
          }
        }
      }

      if (!create)
        return null;

      var hwProperties = new PropertySetClass();
      // Only the marker's presence matters to the lookup, so its value is null.
      hwProperties.SetProperty(AttachedLayerPropertiesId, null);
      lx.AddExtension(hwProperties);
      return hwProperties;
    }

    internal static object GetValue (ILayer layer, string key)
    {
      IPropertySet extension = getExtension(layer, false);
      if (extension == null)
        return null;

      object value;
      // A missing extension and a missing key both give null, so a stored null looks the same as
      // an absent value.
      if (extension.TryGetProperty(key, out value))
        return value;

      return null;
    }

    internal static void SetValue (ILayer layer, string key, object value)
    {
      IPropertySet extension = getExtension(layer, true);
      if (extension == null)
        return;

      extension.SetProperty(key, value);
    }
  }
}
