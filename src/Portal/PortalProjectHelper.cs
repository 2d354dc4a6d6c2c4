/*
 * Wraps portal content and community calls used to set up project data for the current user. The
 * project data folder ID is looked up by title, or the folder is created, and the ID is then
 * cached in an instance field so later calls skip the portal. Group creation, the item and group
 * searches, and deletion each go straight to a portal call.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using BAShared;

namespace dalraRa.Common.Portal
{
    public class PortalProjectHelper
    {
        private const string PROJECT_TAG = "BAProject";
        private string _servicesFolderID;

        public async Task<string> GetServicesFolderIDAsync()
        {
            // An empty ID counts as uncached, so the lookup runs again on every call until a
            // non-empty ID is stored.
            if (string.IsNullOrEmpty(_servicesFolderID))
            {
                var userContent = await ManagingYourOrganization.Content.UserContentAsync("").ConfigureAwait(false);
                // Title matching is exact, and if several folders share the title the first one
                // returned wins.
                var folder = userContent.folders.FirstOrDefault(x => x.title == "BA - Project Data");
                if (folder == null)
                {
                    var result = await ManagingYourOrganization.Content.CreateFolderAsync("BA - Project Data").ConfigureAwait(false);
                    // When creation fails the exception leaves the field unset, so the next call
                    // retries the lookup.
                    if (result.success)
                        folder = result.folder;
                    else
                        throw new Exception("Failed to create feature services folder");
                }
                _servicesFolderID = folder.id;
            }
            return _servicesFolderID;
        }

        public async Task<ManagingYourOrganization.Community.CreateGroupResult> CreateProjectGroupAsync(string projectTitle)
        {
            var nameValueCollection = new NameValueCollection();
            nameValueCollection.Add("title", projectTitle);
            // Every project group carries PROJECT_TAG and private access.
            nameValueCollection.Add("tags", PROJECT_TAG);
            nameValueCollection.Add("access", "private");
            var createProjectGroupResult = await ManagingYourOrganization.Community.CreateGroupAsync(nameValueCollection).ConfigureAwait(false);
            return createProjectGroupResult;
        }

        public async Task<IList<CommonAuxiliaryClasses.UserItem>> GetOwnServicesAsync()
        {
            var userItems = await Connection.Search(string.Format("type:\"Feature Service\" AND owner:\"{0}\"", AGOUtilities.AGOUserName)).ConfigureAwait(false);
            return userItems;
        }

        public async Task<IList<CommonAuxiliaryClasses.UserItem>> GetOwnGroupsAsync()
        {
            var own = "owner:\"" + AGOUtilities.AGOUserName + "\"";
            var result = await ManagingYourOrganization.Community.GroupSearchAsync(own).ConfigureAwait(false);
            return result;
        }

        public async Task<bool> DeleteUserItemByIDAsync(string itemID)
        {
            // The item is fetched first because deletion needs its owner folder.
            var item = await ManagingYourOrganization.Content.ItemAsync(itemID).ConfigureAwait(false);
            var result = await ManagingYourOrganization.Content.DeleteItemAsync(itemID, item.ownerFolder).ConfigureAwait(false);
            return result.success;
        }
    }
}
