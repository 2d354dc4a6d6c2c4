/*
 * Wraps the portal's content endpoints for the signed-in user. Each static method builds a URI
 * under Connection.ContentUri and starts from Connection.CreateCommonParameters(). It sends the
 * request with Connection.GetResponseAsync and either deserializes the JSON into one of the nested
 * result classes or returns the raw text. Item paths come in two forms: a global items/{id}/ path
 * used for reading and sharing, and a user-scoped path under users/{name}/ that may carry a folder
 * segment. Update and move first fetch the item, so the user-scoped path includes its current
 * owner folder at the cost of one extra request.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using dalraRa.BAOClient;
using dalraRa.Common.Portal.CommonAuxiliaryClasses;
using dalraRa.Shared;

namespace dalraRa.Common.Portal
{
    static public class ContentAPI
    {
        public class FolderResult
        {
            public bool success;
            public UserFolder folder;
        }

        public class UserFolder
        {
            public string id;
            public string title;
        }

        public class UserContent
        {
            public string username;

            public int total;
            public int start;
            public int num;

            public int nextStart;

            public UserFolder currentFolder;
            public UserItem[] items;
            public UserFolder[] folders;
        }

        public class Resource
        {
            public string resource;
        }

        public class Resources
        {
            public int total;
            public int start;
            public int num;

            public int nextStart;

            public Resource[] resources;
        }

        public class UpdateUserItemResult
        {
            public bool success;
            public string id;
        }

        public class Item
        {
            public string id;
            public string name;

            public string ownerFolder;
        }

        public class DeleteItemResult
        {
            public bool success;
            public string itemID;
        }

        static public System.Uri ContentUri
        {
            get
            {
                return Connection.ContentUri;
            }
        }

        /// <summary>
        /// The trailing slash matters for System.Uri resolution, because a base without it would
        /// lose its last segment. With it, resolving "createFolder/" against .../users/{name}/
        /// yields .../users/{name}/createFolder/ instead of replacing {name}.
        /// </summary>
        static public System.Uri UserContentUri
        {
            get
            {
                return new System.Uri(ContentUri, "users/" + AGOUtilities.AGOUserName + '/');
            }
        }

        static private System.Uri GetItemUri(string itemID)
        {
            return new System.Uri(ContentUri, "items/" + itemID + "/");
        }

        /// <summary>
        /// With folder "f1" and id "abc" this yields .../users/{name}/f1/items/abc/, while a null
        /// or empty folder drops the folder segment. The trailing slash lets "update", "delete" and
        /// "move/" be appended as a final segment.
        /// </summary>
        static private System.Uri GetUserItemUri(string itemID, string folder = null)
        {
            if (!string.IsNullOrEmpty(folder))
            {
                return new System.Uri(UserContentUri, folder + "/items/" + itemID + "/");
            }
            else
            {
                return new System.Uri(UserContentUri, "items/" + itemID + "/");
            }
        }

        /// <summary>
        /// The folder is created at the user's root content path, and the title travels as a
        /// request parameter alongside the common ones.
        /// </summary>
        static public async Task<FolderResult> CreateFolderAsync(string title)
        {
            var parameters = Connection.CreateCommonParameters();
            parameters.Add("title", title);

            var userContentRequestUri = new System.Uri(UserContentUri, "createFolder/");
            var json = await Connection.GetResponseAsync(userContentRequestUri, parameters).ConfigureAwait(false);

            return Json.Deserialize<FolderResult>(json);
        }

        /// <summary>
        /// An empty subfolder returns the root content listing. Otherwise the value is resolved
        /// relative to the user path, so a name without a leading slash is appended below it.
        /// </summary>
        static public async Task<UserContent> GetUserContentAsync(string subfolder = "")
        {
            var userContentRequestUri = UserContentUri;
            if (!string.IsNullOrEmpty(subfolder))
            {
                userContentRequestUri = new System.Uri(userContentRequestUri, subfolder);
            }
            var json = await Connection.GetResponseAsync(userContentRequestUri, Connection.CreateCommonParameters()).ConfigureAwait(false);

            return Json.Deserialize<UserContent>(json);
        }

        /// <summary>
        /// This makes two round trips: GetItemAsync supplies ownerFolder so the update goes to the
        /// folder-qualified path, and an empty ownerFolder falls back to the root items path.
        /// </summary>
        static public async Task<UpdateUserItemResult> UpdateItemAsync(string itemID, NameValueCollection updateParams)
        {
            var item = await GetItemAsync(itemID).ConfigureAwait(false);

            var itemUri = GetUserItemUri(itemID, item.ownerFolder);
            var updateRequestUri = new System.Uri(itemUri, "update");

            var parameters = Connection.CreateCommonParameters();
            // The caller's values are merged into the common parameters, and
            // NameValueCollection.Add keeps both values when a key already exists.
            parameters.Add(updateParams);

            var json = await Connection.GetResponseAsync(updateRequestUri, parameters).ConfigureAwait(false);

            return Json.Deserialize<UpdateUserItemResult>(json);
        }

        static public async Task<Item> GetItemAsync(string itemID)
        {
            var itemUri = GetItemUri(itemID);

            var json = await Connection.GetResponseAsync(itemUri, Connection.CreateCommonParameters()).ConfigureAwait(false);
            return Json.Deserialize<Item>(json);
        }

        /// <summary>
        /// Unlike update and move, the caller must pass the owner folder here. A null or empty
        /// folder targets the root items path.
        /// </summary>
        static public async Task<DeleteItemResult> DeleteUserItemAsync(string itemID, string folder)
        {
            var itemUri = GetUserItemUri(itemID, folder);
            var deleteRequestUri = new System.Uri(itemUri, "delete");

            var json = await Connection.GetResponseAsync(deleteRequestUri, Connection.CreateCommonParameters()).ConfigureAwait(false);

            return Json.Deserialize<DeleteItemResult>(json);
        }

        static public async Task<string> MoveItemAsync(string itemID, string folder)
        {
            // The item is read first so the path includes its current owner folder. The raw
            // response text is returned unparsed.
            var item = await GetItemAsync(itemID).ConfigureAwait(false);
            var moveRequestUri = new System.Uri(GetUserItemUri(itemID, item.ownerFolder), "move/");

            var parameters = Connection.CreateCommonParameters();
            parameters.Add("folder", folder);

            return await Connection.GetResponseAsync(moveRequestUri, parameters).ConfigureAwait(false);
        }

        /// <summary>
        /// Sharing uses the global item path rather than the user-scoped one, so no owner-folder
        /// lookup is needed.
        /// </summary>
        static public async Task<string> ShareOwnedItemAsync(string itemID, ShareParameters shareParams)
        {
            var shareRequestUri = new System.Uri(GetItemUri(itemID), "share/");

            var parameters = Connection.CreateCommonParameters();
            // Only one audience is sent, with everyone taking precedence over organization and
            // organization over groups. Groups ["g1","g2"] become "g1,g2", and when no option is
            // set the method throws before any request is made.
            if (shareParams.WithEveryone)
            {
                parameters.Add("everyone", bool.TrueString);
            }
            else if (shareParams.WithOrganization)
            {
                parameters.Add("org", bool.TrueString);
            }
            else if (shareParams.WithGroups.Any())
            {
                parameters.Add("groups", string.Join(",", shareParams.WithGroups));
            }
            else
            {
                throw new System.Exception("Invalid parameters");
            }


            return await Connection.GetResponseAsync(shareRequestUri, parameters).ConfigureAwait(false);
        }
    }
}
