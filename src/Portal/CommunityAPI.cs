/*
 * Calls the portal's community endpoints to search, create and delete groups. Each method resolves
 * a relative path against Connection.CommunityUri and sends Connection's common parameters, plus
 * any operation-specific ones. It then deserializes the JSON reply into the nested result classes.
 */
using System;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Web;
using dalraRa.Common;
using dalraRa.Common.Portal;
using dalraRa.Common.Portal.CommonAuxiliaryClasses;
using dalraRa.BAOClient;
using Json = dalraRa.BAOClient.Json;

namespace dalraRa.Common.Portal
{
    public static class CommunityAPI
    {
        public static Uri CommunityUri => Connection.CommunityUri;

        // Search for a group.
        // - https://developers.arcgis.com/en/communities/rest/search-groups.htm
        public static async Task<IList<UserItem>> GroupSearchAsync(string query)
        {
            // Relative resolution keeps the base's last segment only when the base ends with a
            // slash: a base of .../community/ yields .../community/groups, while .../community
            // would yield .../groups.
            var searchUri = new Uri(Connection.CommunityUri, "groups");
            return await Connection.Search(searchUri, query).ConfigureAwait(false);
        }

        public class GroupInfo
        {
            public string id;
            public string title;
            public string owner;
        }

        public class CreateGroupResult
        {
            public bool success;
            public GroupInfo group;
        }

        // Creating groups.
        // https://developers.arcgis.com/en/communities/rest/create-group.htm
        public static async Task<CreateGroupResult> CreateGroupAsync(NameValueCollection groupParameters)
        {
            var uri = new Uri(CommunityUri, "createGroup");
            var parameters = Connection.CreateCommonParameters();
            // The caller's group fields are added after the common parameters in the same
            // collection.
            parameters.Add(groupParameters);
            var json = await Connection.GetResponseAsync(uri, parameters).ConfigureAwait(false);
            var result = Json.Deserialize<CreateGroupResult>(json);
            return result;
        }

        // Deleting groups
        // https://developers.arcgis.com/en/communities/rest/delete-group.htm
        public class DeleteGroupResult
        {
            public bool success;
            public string groupId;
        }

        public static async Task<DeleteGroupResult> DeleteGroupAsync(string groupID)
        {
            // groupID is placed into the path verbatim, so an id of abc gives groups/abc/delete
            // under the community URI.
            var uri = new Uri(CommunityUri, "groups/" + groupID + "/delete");
            var parameters = Connection.CreateCommonParameters();
            var json = await Connection.GetResponseAsync(uri, parameters).ConfigureAwait(false);
            var result = Json.Deserialize<DeleteGroupResult>(json);
            return result;
        }
    }
}
