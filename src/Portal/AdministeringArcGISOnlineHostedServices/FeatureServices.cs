/*
 * Sends a JSON definition to the admin endpoint of a hosted feature service, either to add to or
 * to update the service definition, and turns the JSON reply into a result object. Both methods
 * rewrite the item URL the same way, post through Connection with its common parameters plus the
 * definition, and deserialize the reply with BAOClient.Json. The nested classes mirror the reply
 * fields: a success flag and an optional error.
 */
using System;
using System.Threading.Tasks;
using ESRI.ArcGIS.DataSourcesGDB;




namespace dalraRa.Common.Portal.AdministeringArcGISOnlineHostedServices
  {
    using CommonAuxiliaryClasses;

    public static class FeatureServices
      {
        /// <param name="addToDefinitionJson">
        /// https://developers.arcgis.com/rest/services-reference/add-to-definition-feature-service-.htm
        /// </param>
        public async static Task<AddToDefinitionResult>
                               AddToDefinitonFeatureServiceAsync(UserItem  serviceItem, string addToDefinitionJson)
          {
            var   serviceUrl = serviceItem.url;
            // The URL is expected to contain "/rest/", and "admin/" is inserted right after it.
            // For example, .../rest/services/S/FeatureServer becomes
            // .../rest/admin/services/S/FeatureServer, and the operation name is then appended.
            var   indexOfWordRest  =  serviceUrl.IndexOf("/rest/");
            var   urlWithAdmin     =  serviceUrl.Insert(indexOfWordRest + "/rest/".Length, "admin/");
            var   requestUrl       =  Connection.CombineUri(urlWithAdmin, "addToDefinition");

            var   hostParameters  =  Connection.CreateCommonParameters();
                  // The JSON is sent as the form parameter named after the operation.
                  hostParameters.Add("addToDefinition", addToDefinitionJson);

            // ConfigureAwait(false) lets the rest of the method run without returning to the
            // caller's synchronization context.
            string   responseStr  =  await Connection.HttpPost(requestUrl, hostParameters)
                                                     .ConfigureAwait(false);

            // The reply's success flag and error are not checked here; the caller receives them in
            // the result.
            var   response  =  BAOClient.Json.Deserialize<AddToDefinitionResult>(responseStr);

            return response;
          }

        /// <summary>
        /// https://developers.arcgis.com/rest/services-reference/update-definition-feature-service-.htm
        /// </summary>
        public async static Task<UpdateDefinitionResult>
                               UpdateDefinitonFeatureServiceAsync(UserItem  serviceItem, string updateToDefinitionJson)
          {
            var   serviceUrl = serviceItem.url;
            var   indexOfWordRest  =  serviceUrl.IndexOf("/rest/");
            var   urlWithAdmin     =  serviceUrl.Insert(indexOfWordRest + "/rest/".Length, "admin/");
            // Uses the same URL rewrite as AddToDefinitonFeatureServiceAsync, ending in
            // "updateDefinition".
            var   requestUrl       =  Connection.CombineUri(urlWithAdmin, "updateDefinition");

            var   hostParameters  =  Connection.CreateCommonParameters();
                  hostParameters.Add("updateDefinition", updateToDefinitionJson);

            string   responseStr  =  await Connection.HttpPost(requestUrl, hostParameters)
                                                     .ConfigureAwait(false);

            var   response  =  BAOClient.Json.Deserialize<UpdateDefinitionResult>(responseStr);

            return response;
          }


        /// <summary>
        /// Holds the error object of a reply: a code, a message and detail lines.
        /// </summary>
        public class Error
          {
            // https://developers.arcgis.com/rest/services-reference/rest-api-diagnostics.htm
            public string    code;
            public string    message;
            public string[]  details;

            /// <summary>
            /// ToString serializes the error back to JSON, so it can be written out as one string.
            /// </summary>
            public override string ToString() => BAOClient.Json.Serialize(this);
          }


        public class AddToDefinitionResult
          {
            // https://developers.arcgis.com/rest/services-reference/add-to-definition-feature-service-.htm
            // https://developers.arcgis.com/rest/services-reference/definition-feature-service-.htm#layers
            public JSONAddToDefinitionResultItem[]  layers;
            public JSONAddToDefinitionResultItem[]  tables;
            public bool                             success;
            /// <summary>
            /// error keeps its default null unless the deserializer fills it from the reply.
            /// </summary>
            public Error                            error;


            /// <summary>
            /// Describes one added layer or table by its id and name.
            /// </summary>
            public class JSONAddToDefinitionResultItem
              {
                public int     id;
                /// <summary>
                /// name starts as an empty string rather than null.
                /// </summary>
                public string  name = String.Empty;
              }
          }


        /// <summary>
        /// Holds only the success flag and error, as in AddToDefinitionResult.
        /// </summary>
        public class UpdateDefinitionResult
          {
            // https://developers.arcgis.com/rest/services-reference/update-definition-feature-service-.htm
            public bool    success;
            public Error   error;
          }
      }
  }
