/*
 * Sends feature-service definition changes to the admin form of a hosted service's REST endpoint
 * and reads the JSON reply into small result classes. Both async methods build the admin URL from
 * the item's url and append the operation name. They post the caller's JSON as one form field
 * alongside Connection's common parameters, then deserialize the response. The add and update
 * result classes share the nested Error class for failure details.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.Serialization.Json;
using System.Web.Script.Serialization;
using System.Web;
using dalraRa.Common.Portal;
using dalraRa.Common.Portal.CommonAuxiliaryClasses;
using dalraRa.Common;
using dalraRa.BAOClient;
using ESRI.ArcGIS.Geometry;
using System.Net.Http;
using Json = dalraRa.BAOClient.Json;

namespace dalraRa.Common.Portal
{
    public static class AdministeringArcGISOnlineHostedServices
    {
        public static class FeatureServices
        {
            /// <summary>
            /// Deserialized reply to addToDefinition: layers and tables each hold name and id
            /// pairs, and error carries any failure details.
            /// </summary>
            public class AddToDefinitionResult
            {
                /// <summary>
                /// Starts as true rather than the bool default of false.
                /// </summary>
                public bool success = true;
                public JSONAddToDefinitionResultItem[] layers;
                public JSONAddToDefinitionResultItem[] tables;
                public Error error;

                public class JSONAddToDefinitionResultItem
                {
                    // ReSharper disable once InconsistentNaming
                    public string name = String.Empty;
                    // ReSharper disable once InconsistentNaming
                    public int id;
                }
            }

            public class Error
            {
                // ReSharper disable once InconsistentNaming
                public string code;
                // ReSharper disable once InconsistentNaming
                public string message;
                // ReSharper disable once InconsistentNaming
                public string[] details;

                /// <summary>
                /// Serializes the error back to JSON, so code, message and details appear together
                /// in a single string.
                /// </summary>
                public override string ToString()
                {
                    return Json.Serialize(this);
                }
            }

            public static async Task<AddToDefinitionResult> AddToDefinitonFeatureServiceAsync(UserItem serviceItem, string addToDefinitionJson)
            {
                var fsUrl = serviceItem.url;
                int index = fsUrl.IndexOf("/rest/");
                var adminUrl = fsUrl.Insert(index + "/rest/".Length, "admin/");
                var addToDefUri = Connection.CombineUri(adminUrl, "addToDefinition");
                var addToDefinitionParameters = Connection.CreateCommonParameters();
                // The whole definition JSON travels as a single form field named after the
                // operation.
                addToDefinitionParameters.Add("addToDefinition", addToDefinitionJson);
                var json = await Connection.HttpPost(addToDefUri, addToDefinitionParameters).ConfigureAwait(false);
                var result = Json.Deserialize<AddToDefinitionResult>(json);
                return result;
            }

            public class UpdateDefinitionResult
            {
                public bool success = true;
                public Error error;
            }

            public static async Task<UpdateDefinitionResult> UpdateDefinitonFeatureServiceAsync(UserItem serviceItem, string updateToDefinitionJson)
            {
                var fsUrl = serviceItem.url;
                // Builds the admin URL the same way as the add method; only the operation segment
                // and the form field name differ.
                int index = fsUrl.IndexOf("/rest/");
                var adminUrl = fsUrl.Insert(index + "/rest/".Length, "admin/");
                var updateToDefUri = Connection.CombineUri(adminUrl, "updateDefinition");
                var updateToDefinitionParameters = Connection.CreateCommonParameters();
                updateToDefinitionParameters.Add("updateDefinition", updateToDefinitionJson);
                var json = await Connection.HttpPost(updateToDefUri, updateToDefinitionParameters).ConfigureAwait(false);
                var result = Json.Deserialize<UpdateDefinitionResult>(json);
                return result;
            }
        }
    }
}
