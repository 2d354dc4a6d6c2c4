/*
 * Fetches a feature service description and a layer description and turns each response into
 * simple classes using Json.Deserialize. Each fetch adds the shared parameters from
 * Connection.CreateCommonParameters, awaits Connection.GetResponseAsync without resuming on the
 * caller's context, then deserializes the response text. The two-argument LayerAsync only builds a
 * layer URL and hands it to the one-argument overload.
 */
using dalraRa.BAOClient;
using System;
using System.Collections.Specialized;
using System.Threading.Tasks;


namespace dalraRa.Common.Portal.YourOwnServices
{
    public static class FeatureService
    {
        public class FeatureServiceInfo
        {
            public class FeatureServiceLayer
            {
                public string id;
                public string name;
            }

            public FeatureServiceLayer[] layers;
            public FeatureServiceLayer[] tables;
        }

        public class FeatureServiceLayerInfo
        {
            public class FeatureServiceLayerField
            {
                public string name;
                public string alias;
                public string type;
            }

            public string id;
            public string name;
            public System.Collections.Generic.List<FeatureServiceLayerField> fields;
        }

        public static async Task<FeatureServiceInfo> FeatureServiceAsync(string serviceUri)
        {
            // The Uri constructor throws UriFormatException for a malformed or relative string, so
            // no request is sent in that case.
            System.Uri uri = new Uri(serviceUri);

            NameValueCollection nvc = Connection.CreateCommonParameters();

            string response = await Connection.GetResponseAsync(uri, nvc).ConfigureAwait(false);
            FeatureServiceInfo result = Json.Deserialize<FeatureServiceInfo>(response);
            return result;
        }

        public static async Task<FeatureServiceLayerInfo> LayerAsync(string url)
        {
            NameValueCollection nvc = Connection.CreateCommonParameters();

            string response = await Connection.GetResponseAsync(new Uri(url), nvc).ConfigureAwait(false);

            FeatureServiceLayerInfo result = Json.Deserialize<FeatureServiceLayerInfo>(response);
            return result;
        }

        public static System.Threading.Tasks.Task<FeatureServiceLayerInfo> LayerAsync(string serviceUri, string layerID)
        {
            // For example, serviceUri ".../FeatureServer" and layerID "3" give
            // ".../FeatureServer/3"; a trailing slash on serviceUri would produce "//".
            return LayerAsync(serviceUri + "/" + layerID);
        }
    }
}
