/*
 * Lets the signed-in user manage portal content through REST calls: it builds item and
 * user-content URIs, sends requests, and turns the JSON replies into the nested result classes.
 * Reads, sharing, resource listing and downloads target the item under ContentUri. Owner actions
 * such as update, delete, move, and adding, updating or removing resources target
 * users/{name}/[folder/]items/{id}/ instead. Several methods therefore call ItemAsync first to
 * learn the item's ownerFolder. Most calls go through Connection.GetResponseAsync with the common
 * parameters. File uploads and resource removal post multipart forms with their own HttpClient and
 * pass the reply to checkForError, and downloads use WebClient with the common parameters as the
 * query string.
 */
using dalraRa.BAOClient;
using dalraRa.Common.Portal.CommonAuxiliaryClasses;
using dalraRa.Shared;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace dalraRa.Common.Portal.ManagingYourOrganization
{
    /// <summary>
    /// Has no fields, and every URI property is recomputed from Connection.ContentUri and the user
    /// name each time it is read, so a change to either shows up on the next call.
    /// </summary>
    public static class Content
    {
        /// <summary>
        /// Sharing level read into SharingInfo.access when GetUserItemResources deserializes an
        /// item's sharing block.
        /// </summary>
        public enum AccessType
        {
            Private,
            Org,
            Shared,
            Public
        }

        public static Uri ContentUri => Connection.ContentUri;

        /// <summary>
        /// Ends with a slash so relative paths such as "createFolder/" or "items/{id}/" are
        /// appended below users/{name}/ rather than replacing that last segment.
        /// </summary>
        public static Uri UserContentUri => new Uri(ContentUri, $"users/{AGOUtilities.AGOUserName}/");

        /// <summary>
        /// Page size sent as num on each request ItemResourcesAsync makes to the resources listing.
        /// </summary>
        public static int ResourcesChunkSize => 100;

        public class UserFolder
        {
            public string id;
            public string title;
        }

        /// <summary>
        /// One page of the user's content listing: total counts everything, while start, num and
        /// nextStart place this page within it.
        /// </summary>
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

        public class FolderResult
        {
            public bool success;
            public UserFolder folder;
        }
        public class UpdateUserItemResult
        {
            public bool success;
            public string id;
        }
        public class SharingInfo
        {
            public AccessType access;
            public string[] groups;
        }

        public class UserItemResourses
        {
            public UserItem item;
            public SharingInfo sharing;
        }

        public class DeleteItemResult
        {
            public bool success;
            public string itemID;
        }

        public class AddItemResult
        {
            public bool success;
            public string id;
            public string folder;
        }

        public class RemoveUserItemResourcesResult
        {
            public bool success;
        }

        /// <summary>
        /// Item-level URI under ContentUri, used for reads, sharing and downloads; its trailing
        /// slash lets callers append action names such as "share/" or "resources/".
        /// </summary>
        private static Uri GetItemUri(string itemID)
        {
            return new Uri(ContentUri, $"items/{itemID}/");
        }

        /// <summary>
        /// Owner-level URI for the same item. Folder f1 gives users/{name}/f1/items/{id}/, while a
        /// null or empty folder gives users/{name}/items/{id}/.
        /// </summary>
        private static Uri GetUserItemUri(string itemID, string folder = null)
        {
            if (!string.IsNullOrEmpty(folder))
                return new Uri(UserContentUri, $"{folder}/items/{itemID}/");
            else
                return new Uri(UserContentUri, $"items/{itemID}/");
        }

        public static async Task<FolderResult> CreateFolderAsync(string title)
        {
            var parameters = Connection.CreateCommonParameters();
            parameters.Add("title", title);
            var json = await Connection.GetResponseAsync(new Uri(UserContentUri, "createFolder/"), parameters).ConfigureAwait(false);
            return json.Deserialize<FolderResult>();
        }

        /// <summary>
        /// Relies on item.ownerFolder being filled in, because it picks the folder segment of the
        /// URI; updateParams are added after the common parameters.
        /// </summary>
        public static async Task<UpdateUserItemResult> UpdateItemAsync(UserItem item, NameValueCollection updateParams)
        {
            var userItemUri = GetUserItemUri(item.id, item.ownerFolder);
            var userItemUpdateUri = new Uri(userItemUri, "update");
            var parameters = Connection.CreateCommonParameters();
            parameters.Add(updateParams);
            var json = await Connection.GetResponseAsync(userItemUpdateUri, parameters).ConfigureAwait(false);
            return json.Deserialize<UpdateUserItemResult>();
        }

        /// <summary>
        /// Appends "delete" to the given URI, which must end with a slash as GetUserItemUri's do,
        /// or its last segment would be replaced instead.
        /// </summary>
        public static async Task<DeleteItemResult> DeleteItemAsync(Uri itemUri)
        {
            var deleteUri = new Uri(itemUri, "delete");
            string json = await Connection.GetResponseAsync(deleteUri, Connection.CreateCommonParameters()).ConfigureAwait(false);
            return json.Deserialize<DeleteItemResult>();
        }

        public static Task<DeleteItemResult> DeleteItemAsync(string itemID, string folder)
        {
            return DeleteItemAsync(GetUserItemUri(itemID, folder));
        }

        /// <summary>
        /// Returns the raw server response rather than a parsed result.
        /// </summary>
        public static async Task<string> MoveItemAsync(string itemID, string folder)
        {
            var parameters = Connection.CreateCommonParameters();
            parameters.Add("folder", folder);
            // The item is read first so the Uri targets it under its current owner folder. The
            // destination goes in the folder parameter.
            var userItem = await ItemAsync(itemID).ConfigureAwait(false);
            var userItemUri = GetUserItemUri(itemID, userItem.ownerFolder);
            var userItemMoveUri = new Uri(userItemUri, "move/");
            return await Connection.GetResponseAsync(userItemMoveUri, parameters).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends all three sharing settings at once, with bools as "True"/"False" and groups as one
        /// comma-joined value, so an empty WithGroups sends an empty groups value.
        /// </summary>
        public static async Task<string> UpdateSharingParametersAsItemOwnerAsync(string itemID, ShareParameters shareParams)
        {
            var itemUri = GetItemUri(itemID);
            var shareItemUri = new Uri(itemUri, "share/");
            var parameters = Connection.CreateCommonParameters();
            parameters.Add("everyone", shareParams.WithEveryone.ToString());
            parameters.Add("org", shareParams.WithOrganization.ToString());
            parameters.Add("groups", string.Join(",", shareParams.WithGroups));
            string response = await Connection.GetResponseAsync(shareItemUri, parameters).ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// groupIDs are joined with commas into a single groups parameter, and the raw response is
        /// returned.
        /// </summary>
        public static async Task<string> UnshareWithGroupsAsItemOwnerAsync(string itemID, IEnumerable<string> groupIDs)
        {
            var itemUri = GetItemUri(itemID);
            var unshareItemUri = new Uri(itemUri, "unshare/");
            var parameters = Connection.CreateCommonParameters();
            parameters.Add("groups", string.Join(",", groupIDs));
            string response = await Connection.GetResponseAsync(unshareItemUri, parameters).ConfigureAwait(false);
            return response;
        }

        public static async Task<string> ShareItemAsItemOwnerAsync(string itemID, ShareParameters shareParams)
        {
            var itemUri = GetItemUri(itemID);
            var shareItemUri = new Uri(itemUri, "share/");
            var parameters = Connection.CreateCommonParameters();

            // Only one setting is sent, chosen in the order everyone, org, groups; with
            // WithEveryone and WithGroups both set, only everyone=True goes out. With none set it
            // throws before any request is made.
            if (shareParams.WithEveryone) parameters.Add("everyone", bool.TrueString);
            else if (shareParams.WithOrganization) parameters.Add("org", bool.TrueString);
            else if (shareParams.WithGroups.Any()) parameters.Add("groups", string.Join(",", shareParams.WithGroups));
            else throw new Exception("Invalid parameters");
            string response = await Connection.GetResponseAsync(shareItemUri, parameters).ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// subfolder is resolved relative to the user's URI, so a folder id lists that folder, and
        /// null or empty lists the root.
        /// </summary>
        public static async Task<UserContent> UserContentAsync(string subfolder = "")
        {
            var userContentUri = UserContentUri;
            if (!string.IsNullOrEmpty(subfolder))
                userContentUri = new Uri(userContentUri, subfolder);
            string json = await Connection.GetResponseAsync(userContentUri, Connection.CreateCommonParameters()).ConfigureAwait(false);
            return json.Deserialize<UserContent>();
        }

        public static async Task<UserItem> ItemAsync(string itemID)
        {
            var itemUri = GetItemUri(itemID);
            string json = await Connection.GetResponseAsync(itemUri, Connection.CreateCommonParameters()).ConfigureAwait(false);
            return json.Deserialize<UserItem>();
        }

        /// <summary>
        /// Fetches the item first to find its ownerFolder, so this costs two requests;
        /// UpdateResourcesAsync differs only in the endpoint name.
        /// </summary>
        public static async Task<AddItemResult> AddResourcesAsync(string filePath, bool isArchive, string itemID)
        {
            var userItem = await ItemAsync(itemID).ConfigureAwait(false);
            var uploadResourcesUserItemUri = new Uri(GetUserItemUri(itemID, userItem.ownerFolder), "addResources");
            return await UploadResourcesAsync(filePath, isArchive, uploadResourcesUserItemUri).ConfigureAwait(false);
        }

        public static async Task<AddItemResult> UpdateResourcesAsync(string filePath, bool isArchive, string itemID)
        {
            var userItem = await ItemAsync(itemID).ConfigureAwait(false);
            var uploadResourcesUserItemUri = new Uri(GetUserItemUri(itemID, userItem.ownerFolder), "updateResources");
            return await UploadResourcesAsync(filePath, isArchive, uploadResourcesUserItemUri).ConfigureAwait(false);
        }

        /// <summary>
        /// Posts the file and the common parameters as one multipart form, with archive sent as
        /// "True" or "False". The post and the reading of the reply stay inside the stream's using
        /// block because StreamContent reads the file while the request is sent.
        /// </summary>
        private static async Task<AddItemResult> UploadResourcesAsync(string filePath, bool isArchive, Uri uploadResourcesUserItemUri)
        {
            var parameters = Connection.CreateCommonParameters();
            parameters.Add("archive", isArchive ? bool.TrueString : bool.FalseString);
            string json;
            MultipartFormDataContent formData;
            using (var stream = File.OpenRead(filePath))
            {
                formData = new MultipartFormDataContent();
                formData.Add(new StreamContent(stream), "file", Path.GetFileName(filePath));
                foreach (string key in parameters.AllKeys)
                    formData.Add(new StringContent(parameters[key]), key);

                using (var client = new HttpClient())
                {
                    using (var response = await client.PostAsync(uploadResourcesUserItemUri, formData).ConfigureAwait(false))
                    {
                        // A non-success HTTP status throws here, so checkForError only sees bodies
                        // from successful responses.
                        response.EnsureSuccessStatusCode();
                        json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    }
                }
            }

            dalraRa.Common.GEClient.ArcGISOnline.checkForError(json, uploadResourcesUserItemUri.ToString(), formData.ToString(), false);
            return json.Deserialize<AddItemResult>();
        }

        /// <summary>
        /// filePath is optional, and without it only the form fields are posted. Unlike the
        /// resource uploads, this request also sets a Referer header from Connection.GetReferer().
        /// </summary>
        public static async Task<AddItemResult> AddItemAsync(NameValueCollection parameters, string filePath = null)
        {
            var addItemUri = new Uri(UserContentUri, "addItem");
            var formParams = Connection.CreateCommonParameters();
            formParams.Add(parameters);
            var formData = new MultipartFormDataContent();
            FileStream stream = null;
            if (!string.IsNullOrEmpty(filePath))
            {
                stream = File.OpenRead(filePath);
                formData.Add(new StreamContent(stream), "file", Path.GetFileName(filePath));
            }
            foreach (string key in formParams.AllKeys)
                formData.Add(new StringContent(formParams[key]), key);

            string json;

            // A using block on a null stream is allowed and disposes nothing, which covers the
            // no-file case; otherwise the file stays open until the post completes.
            using (stream)
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Referrer = new Uri(Connection.GetReferer());
                using (var response = await client.PostAsync(addItemUri, formData).ConfigureAwait(false))
                {
                    response.EnsureSuccessStatusCode();
                    json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                }

            }

            dalraRa.Common.GEClient.ArcGISOnline.checkForError(json, addItemUri.ToString(), formData.ToString(), false);
            return json.Deserialize<AddItemResult>();

        }

        /// <summary>
        /// Asks for every resource of the item to be deleted through the owner URI, which needs
        /// ownerFolder from a prior ItemAsync call, and returns only the success flag.
        /// </summary>
        public static async Task<bool> RemoveResourcesAsync(string itemID)
        {
            var parameters = Connection.CreateCommonParameters();
            parameters.Add("deleteAll",bool.TrueString);
            var userItem = await ItemAsync(itemID).ConfigureAwait(false);
            var userItemResourceUri = new Uri(GetUserItemUri(itemID, userItem.ownerFolder), "removeResources");
            var formData = new MultipartFormDataContent();
            foreach (string key in parameters.AllKeys)
                formData.Add(new StringContent(parameters[key]), key);

            string json;
            using (var client = new HttpClient())
            {
                using (var response = await client.PostAsync(userItemResourceUri, formData).ConfigureAwait(false))
                {
                    response.EnsureSuccessStatusCode();
                    json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                }
            }

            dalraRa.Common.GEClient.ArcGISOnline.checkForError(json, userItemResourceUri.ToString(), string.Empty, false);
            return json.Deserialize<RemoveUserItemResourcesResult>().success;
        }

        /// <summary>
        /// Pages through the item's resources listing and merges every page into a single
        /// Resources.
        /// </summary>
        public static async Task<Resources> ItemResourcesAsync(string itemID)
        {
            // The loop blocks on GetResponseAsync(...).Result, so it runs on a pool thread through
            // Task.Run rather than on the caller's thread.
            return await Task.Run(() =>
            {
                var itemData = new Uri(GetItemUri(itemID), "resources/");

                Func<int, Resources> download = (start) =>
                {
                    var parameters = Connection.CreateCommonParameters();
                    parameters["num"] = Content.ResourcesChunkSize.ToString();
                    parameters["start"] = start.ToString();
                    string json = Connection.GetResponseAsync(itemData, parameters).Result;
                    return json.Deserialize<Resources>();
                };

                List<Resource> allResources = null;
                Resources resources;
                // start is 1-based. With 250 resources, the call at start 1 returns 100 and start
                // becomes 101, then 201. The third page returns 50 and start becomes 251, which
                // exceeds total and ends the loop. The list's capacity is taken from the first
                // page's total.
                for (int start = 1;  (resources = download(start)) != null; )
                {
                    if (allResources == null) allResources = new List<Resource>(resources.total);
                    allResources.AddRange(resources.resources);
                    start += resources.resources.Length;
                    if (start > resources.total) break;
                }

                // num and nextStart describe the merged set as one page starting at 1, so 250
                // resources give num 250 and nextStart 251.
                return new Resources { resources = allResources.ToArray(), start = 1, num = allResources.Count, nextStart = allResources.Count + 1 };
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Uses the owner URI without a folder segment and expects the reply to carry both the item
        /// and its sharing block.
        /// </summary>
        public static async Task<UserItemResourses> GetUserItemResources(string itemID)
        {
            var itemUri = GetUserItemUri(itemID);
            var json = await Connection.GetResponseAsync(itemUri, Connection.CreateCommonParameters()).ConfigureAwait(false);
            return json.Deserialize<UserItemResourses>();
        }

        public static async Task<string> DownloadUserItemAsync(string itemID, string folder)
        {
            // Concatenating the slash-ended item URI string with "data" gives .../items/{id}/data.
            var itemData = new Uri(GetItemUri(itemID) + "data");
            var client = new WebClient();
            client.QueryString = Connection.CreateCommonParameters();
            // The saved file is always named report.zip inside folder, whatever the item holds.
            var filePath = Path.Combine(folder, "report.zip");
            // DownloadFile is synchronous, so it runs in a separate task to keep the caller's
            // thread free; the common parameters travel as the query string.
            await Task.Factory.StartNew(() => client.DownloadFile(itemData, filePath)).ConfigureAwait(false);
            return filePath;
        }

        /// <summary>
        /// resourceName serves both as the path segment after resources/ and as the local file name
        /// inside folder.
        /// </summary>
        public static async Task<string> DownloadUserResourceAsync(string itemID, string folder, string resourceName)
        {
            var resource = $"resources/{resourceName}";
            var itemData = new Uri(GetItemUri(itemID), resource);
            var client = new WebClient();
            client.QueryString = Connection.CreateCommonParameters();
            var filePath = Path.Combine(folder, resourceName);
            await Task.Factory.StartNew(() => client.DownloadFile(itemData, filePath)).ConfigureAwait(false);
            return filePath;
        }
    }
}
