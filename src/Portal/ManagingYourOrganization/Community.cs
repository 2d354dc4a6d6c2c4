/*
 * Wraps community endpoints as static async calls. Each call builds an address relative to the
 * connection's community base, sends it with the shared common parameters, and deserializes the
 * JSON reply into a small result type. Group search instead hands off to the connection's search
 * helper.
 */
using dalraRa.Common.Portal.CommonAuxiliaryClasses;
using dalraRa.Shared;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Web;

namespace dalraRa.Common.Portal.ManagingYourOrganization
{
    public class Community
    {
        public static Uri CommunityUri { get { return Connection.CommunityUri; } }

        public static async Task<IList<UserItem>> GroupSearchAsync(string query)
        {
            // Relative resolution keeps the base path only if CommunityUri ends in a slash;
            // otherwise its last segment is replaced by "groups".
            return await Connection.Search(new Uri(Connection.CommunityUri, "groups"), query).ConfigureAwait(false);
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
        public static async Task<CreateGroupResult> CreateGroupAsync(NameValueCollection groupParameters)
        {
            var url = new Uri(Community.CommunityUri, "createGroup");
            var parameters = Connection.CreateCommonParameters();
            // Adding a collection appends rather than overwrites, so a key already among the
            // common parameters ends up holding both values.
            parameters.Add(groupParameters);
            string str = await Connection.GetResponseAsync(url, parameters).ConfigureAwait(false);
            return BAOClient.Json.Deserialize<CreateGroupResult>(str);
        }

        public class DeleteGroupResult
        {
            public bool success;
            public string groupId;
        }
        public static async Task<DeleteGroupResult> DeleteGroupAsync(string groupID)
        {
            // The ID is concatenated into the path unchanged, giving groups/{id}/delete under the
            // community base.
            var url = new Uri(Community.CommunityUri, "groups/"+groupID+"/delete");
            string str = await Connection.GetResponseAsync(url,Connection.CreateCommonParameters()).ConfigureAwait(false);
            return BAOClient.Json.Deserialize<DeleteGroupResult>(str);
        }

        public static async Task<PortalUserInfo> SelfAsync() {
            var url = new Uri(Connection.CommunityUri, "self/");
            string str = await Connection.GetResponseAsync(url, Connection.CreateCommonParameters()).ConfigureAwait(false);
            return BAOClient.Json.Deserialize<PortalUserInfo>(str);
        }
    }
}
