/*
 * Runs the portal content client against the local server. It covers refusing callers from another
 * assembly before any request, an item's life from upload to deletion, paged search, sharing,
 * finding hosted feature services and data collections, project groups, changes to service
 * definitions, and service name checks. The server, its content and the signed-in user last for
 * the whole process. So each test names what it makes with Unique, and where it lists content,
 * keeps only its own ids. Items owned by Other stand for a different user's content.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Resources;
using System.Security;
using System.Threading.Tasks;
using dalraRa.BAOClient;
using dalraRa.Common.Portal;
using dalraRa.Common.Portal.AdministeringArcGISOnlineHostedServices;
using dalraRa.Common.Portal.CommonAuxiliaryClasses;
using dalraRa.Common.Portal.ManagingYourOrganization;
using dalraRa.Common.Portal.YourOwnServices;
using dalraRa.Common.Repository;
using dalraRa.Shared;
using OnlineServices;
using Xunit;

namespace dalraRa.Common.Tests
{
    public class PortalContentTests
    {
        /// <summary>
        /// The owner given to items made directly on the server that must not count as the
        /// signed-in user's own.
        /// </summary>
        const string Other = "someone-else";

        static PortalContentService Portal { get { return OnlineSession.Server.Service<PortalContentService>(); } }

        static HostedFeatureServices Services { get { return OnlineSession.Server.Service<HostedFeatureServices>(); } }

        /// <summary>
        /// The prefix, an underscore and the first 12 hex digits of a new GUID, so names do not
        /// clash with what other tests left on the shared server.
        /// </summary>
        static string Unique(string prefix)
        {
            return prefix + "_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        /// <summary>
        /// Reads a text from the same localization resource the client uses, so expected messages
        /// follow the client's own wording.
        /// </summary>
        static string Text(string name)
        {
            return new ResourceManager("dalraRa.Common.res.localization", typeof(AGOUtilities).Assembly).GetString(name);
        }

        [Fact]
        public void MapRequestOfAnotherAssemblyIsRefusedBeforeSigningOn()
        {
            using (var session = new OnlineSession())
            {
                // With the tasks URL pointed at the local server, any request that was sent would
                // show in the request count.
                session.Set("OnlineTasksURL", OnlineSession.Server.Url);
                int requests = OnlineSession.Server.Requests.Length;

                // The maps client refuses this caller from the test assembly with
                // SecurityException, and the count checked next shows this happens before any
                // request.
                Assert.Throws<SecurityException>(() => BaoMaps.GetResponse("/rest/maps/export", "f=json", null));

                Assert.Equal(requests, OnlineSession.Server.Requests.Length);
            }
        }

        [Fact]
        public void DatasetListOfAnotherAssemblyIsRefusedBeforeAnyRequest()
        {
            using (var session = new OnlineSession())
            {
                session.Set("OnlineTasksURL", OnlineSession.Server.Url);
                int requests = OnlineSession.Server.Requests.Length;

                // The dataset list refuses the test assembly the same way, again without sending a
                // request.
                Assert.Throws<SecurityException>(() => GetBAODatasetsHelper.Datasets);

                Assert.Equal(requests, OnlineSession.Server.Requests.Length);
            }
        }

        [Fact]
        public async Task ItemMovedToFolderKeepsItsDataAndResourcesUntilDeleted()
        {
            // Holds the file to upload, the resource and the downloads; it is removed in finally
            // even when an assertion fails.
            string dir = Path.Combine(Path.GetTempPath(), Unique("portal"));
            Directory.CreateDirectory(dir);
            try
            {
                using (new OnlineSession())
                {
                    string data = Path.Combine(dir, "sites.csv"), resource = Path.Combine(dir, "meta.json");
                    File.WriteAllText(data, "ID,NAME\n1,North");
                    File.WriteAllText(resource, "{\"version\":2}");
                    string folderName = Unique("Folder"), down = Directory.CreateDirectory(Path.Combine(dir, "down")).FullName;

                    // Gives the folder id for a new name; asking again with the same name at the
                    // end must give the same id, not a second folder.
                    string folderId = await PortalUtilities.GetFolderIDAsync(folderName);
                    // The steps run in order on one item: upload a CSV, move it to the folder,
                    // change its title, attach a resource, then list, download and finally delete
                    // it. Each step relies on the ones before it.
                    var added = await Content.AddItemAsync(new NameValueCollection { { "title", "Sites" }, { "type", "CSV" } }, data);
                    await Content.MoveItemAsync(added.id, folderId);
                    // The update is given the item as just fetched, and only the title changes.
                    await Content.UpdateItemAsync(await Content.ItemAsync(added.id), new NameValueCollection { { "title", "Sites 2" } });
                    await Content.AddResourcesAsync(resource, false, added.id);
                    var listed = await Content.UserContentAsync(folderId);
                    var resources = await Content.ItemResourcesAsync(added.id);
                    string downloadedData = await Content.DownloadUserItemAsync(added.id, down);
                    string downloadedResource = await Content.DownloadUserResourceAsync(added.id, down, "meta.json");
                    bool deleted = await new PortalProjectHelper().DeleteUserItemByIDAsync(added.id);

                    Assert.Equal(folderId, await PortalUtilities.GetFolderIDAsync(folderName));
                    // The folder listing shows the new title, and the next check shows the folder
                    // as owner folder, so both the move and the update took effect.
                    Assert.Equal(new[] { "Sites 2" }, listed.items.Select(i => i.title));
                    Assert.Equal(folderId, listed.items[0].ownerFolder);
                    Assert.Equal(new[] { "meta.json" }, resources.resources.Select(r => r.resource));
                    Assert.Equal("ID,NAME\n1,North", File.ReadAllText(downloadedData));
                    Assert.Equal("{\"version\":2}", File.ReadAllText(downloadedResource));
                    Assert.True(deleted);
                    await Assert.ThrowsAsync<BaoResponseException>(() => Content.ItemAsync(added.id));
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public async Task SearchPagesThroughEveryMatchInTitleOrder()
        {
            using (new OnlineSession())
            {
                string tag = Unique("tag");
                // 230 titles, zero-padded to three digits so text order matches number order, e.g.
                // Layer 007 before Layer 010. They are added in reverse, so the expected order can
                // only come from sorting by title. All 230 must come back from the one Search
                // call, every page joined.
                string[] titles = Enumerable.Range(0, 230).Select(i => "Layer " + i.ToString("000")).ToArray();
                foreach (string title in titles.Reverse())
                    Portal.AddItem(OnlineSession.User, "private", "Web Map", title, tags: tag);
                // It has the same tag but is another user's private item, which the search must
                // not return.
                Portal.AddItem(Other, "private", "Web Map", "Hidden", tags: tag);

                IList<UserItem> found = await Connection.Search("tags:\"" + tag + "\"");

                Assert.Equal(titles, found.Select(i => i.title));
            }
        }

        /// <summary>
        /// Everyone gives public, the organization gives org, and a group alone leaves the item
        /// private but in the group; no audience at all is refused. Shared step by step with
        /// everyone or the organization, the group is not expected in the list, but the all-at-once
        /// update with organization and group keeps both.
        /// </summary>
        [Theory]
        [InlineData(false, true, true, true, "public", false)]
        [InlineData(false, false, true, true, "org", false)]
        [InlineData(false, false, false, true, "private", true)]
        [InlineData(false, false, false, false, null, false)]
        [InlineData(true, false, true, true, "org", true)]
        public async Task SharingOfOwnItemReachesTheAudiencesSent(bool allAtOnce, bool everyone, bool org, bool toGroup, string access, bool inGroup)
        {
            using (new OnlineSession())
            {
                string itemId = Portal.AddItem(OnlineSession.User, "private", "Web Map", Unique("Map"));
                var group = await Community.CreateGroupAsync(new NameValueCollection { { "title", Unique("Group") } });
                var share = new ShareParameters { WithEveryone = everyone, WithOrganization = org, WithGroups = toGroup ? new[] { group.group.id } : new string[0] };

                // A null access marks the case with no audience: sharing must throw, and nothing
                // else is checked.
                if (access == null)
                {
                    await Assert.ThrowsAsync<Exception>(() => Content.ShareItemAsItemOwnerAsync(itemId, share));
                    return;
                }
                await (allAtOnce ? Content.UpdateSharingParametersAsItemOwnerAsync(itemId, share) : Content.ShareItemAsItemOwnerAsync(itemId, share));
                var sharing = (await Content.GetUserItemResources(itemId)).sharing;

                Assert.Equal(access, sharing.access.ToString().ToLowerInvariant());
                Assert.Equal(inGroup ? new[] { group.group.id } : new string[0], sharing.groups);
            }
        }

        [Fact]
        public async Task SharedHostedServicesAreOwnOnesAndOthersSharedOnes()
        {
            using (new OnlineSession())
            {
                // Four services: an own private hosted one, another user's hosted one shared with
                // the organization, another user's private hosted one, and another user's public
                // item that only registers an outside feature service URL and is not hosted.
                string own = Services.Create(OnlineSession.User, "private", Unique("Own"));
                string shared = Services.Create(Other, "org", Unique("Shared"));
                string hidden = Services.Create(Other, "private", Unique("Hidden"));
                string notHosted = Portal.AddItem(Other, "public", "Feature Service", "Registered", "http://127.0.0.1:1/rest/services/R/FeatureServer", "Data,Service,Feature Service");
                string[] made = { own, shared, hidden, notHosted };

                // Intersecting with the ids made here ignores services other tests left behind.
                // The full list must hold the own and the shared service, and the owner filter
                // only the shared one.
                var all = (await PortalUtilities.GetSharedFeatureServicesAsync()).Select(i => i.id).Intersect(made);
                var others = (await PortalUtilities.GetSharedFeatureServicesAsync(new SearchParameters { Owner = Other })).Select(i => i.id).Intersect(made);

                Assert.Equal(new[] { own, shared }.OrderBy(x => x), all.OrderBy(x => x));
                Assert.Equal(new[] { shared }, others);
            }
        }

        [Fact]
        public async Task FeatureServiceLayerOfDataCollectionIsReadThroughItsResource()
        {
            string dir = Path.Combine(Path.GetTempPath(), Unique("portal"));
            Directory.CreateDirectory(dir);
            try
            {
                using (new OnlineSession())
                {
                    // A hosted service with one layer, Tracts, for the data collection to point
                    // at.
                    UserItem service = await Content.ItemAsync(Services.Create(OnlineSession.User, "private", Unique("Stats")));
                    await FeatureServices.AddToDefinitonFeatureServiceAsync(service, "{\"layers\":[{\"name\":\"Tracts\",\"fields\":[{\"name\":\"POP\"}]}]}");
                    string collection = Portal.AddItem(OnlineSession.User, "private", "Statistical Data Collection", "Population");
                    string empty = Portal.AddItem(OnlineSession.User, "private", "Statistical Data Collection", "Empty");
                    // The collection gets two resources, a text file that is not a data collection
                    // and a JSON file whose calculator names the service's layer 0 by URL; the
                    // empty collection gets none.
                    File.WriteAllText(Path.Combine(dir, "a-notes.txt"), "not a data collection");
                    File.WriteAllText(Path.Combine(dir, "b-dc.json"), "{\"Metadata\":{\"Type\":\"Custom\"},\"Calculators\":[{\"LocalValues\":[{\"Key\":{\"Name\":\"url\"},\"Value\":\"" + service.url + "/0\"}]}]}");
                    await Content.AddResourcesAsync(Path.Combine(dir, "a-notes.txt"), false, collection);
                    await Content.AddResourcesAsync(Path.Combine(dir, "b-dc.json"), false, collection);

                    // Of the three ids, only the two items of the data collection type may be
                    // found; the service is left out.
                    var found = await PortalUtilities.SearchSharedDataCollectionsAsync(new[] { collection, empty, service.id });
                    FeatureService.FeatureServiceLayerInfo layer, none;

                    Assert.Equal(new[] { collection, empty }.OrderBy(x => x), found.Select(i => i.id).OrderBy(x => x));
                    // The layer is found through the JSON resource despite the text file, with the
                    // name and fields of the definition added above. The collection without
                    // resources gives false and a null layer.
                    Assert.True(PortalUtilities.TryGetFeatureServiceFromDC(collection, out layer));
                    Assert.Equal("Tracts", layer.name);
                    Assert.Equal(new[] { "POP" }, layer.fields.Select(f => f.name));
                    Assert.False(PortalUtilities.TryGetFeatureServiceFromDC(empty, out none));
                    Assert.Null(none);
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void DataCollectionMetadataJsonJoinsListsAndDropsWhatIsNotSent()
        {
            // Holds a category without a name and an empty country code, so the output shows empty
            // entries are dropped.
            var meta = new FusionReportMeta
            {
                Metadata = new FusionReportMeta.DCMetadata
                {
                    Categories = new List<FusionReportMeta.DCCategory> { new FusionReportMeta.DCCategory { Name = "Age" }, new FusionReportMeta.DCCategory(), new FusionReportMeta.DCCategory { Name = "Income" } },
                    Countries = new List<string> { "US", "", "CA" },
                    Hierarchy = "census",
                    ReportType = "Infographic",
                },
            };

            // The hierarchy passed here replaces the one in the metadata, but only in the JSON.
            // Lists are joined with commas, e.g. Age,Income, and the metadata object is left as it
            // was.
            string json = PortalUtilities.DCMetadataToSimpleJSON(meta, "census2024");

            Assert.Equal("{\"categories\":\"Age,Income\",\"countries\":\"US,CA\",\"hierarchy\":\"census2024\",\"type\":\"Infographic\"}", json);
            Assert.Equal("census", meta.Metadata.Hierarchy);
        }

        [Fact]
        public async Task ProjectGroupIsAmongOwnGroupsAndRepositoriesUntilDeleted()
        {
            using (new OnlineSession())
            {
                var helper = new PortalProjectHelper();
                string title = Unique("Project");
                // An ordinary group made before the project group, which the own-groups list must
                // also hold.
                var plain = await Community.CreateGroupAsync(new NameValueCollection { { "title", Unique("Team") }, { "tags", "Team" } });
                // Counted before the project group exists, so the later count rising by exactly
                // one ties the new repository to that group.
                int repositories = (await PortalUtilities.GetRepositoryServices()).Count;

                var created = await helper.CreateProjectGroupAsync(title);
                var own = await helper.GetOwnGroupsAsync();
                int withProject = (await PortalUtilities.GetRepositoryServices()).Count;
                // Both groups are deleted before the assertions, so a failing assertion does not
                // leave them on the shared server.
                var deleted = await Community.DeleteGroupAsync(created.group.id);
                await Community.DeleteGroupAsync(plain.group.id);

                Assert.True(created.success);
                Assert.Equal(OnlineSession.User, created.group.owner);
                Assert.Contains(own, g => g.id == created.group.id && g.title == title);
                Assert.Contains(own, g => g.id == plain.group.id);
                Assert.Equal(repositories + 1, withProject);
                Assert.True(deleted.success);
                Assert.Equal(created.group.id, deleted.groupId);
                Assert.DoesNotContain(await helper.GetOwnGroupsAsync(), g => g.id == created.group.id || g.id == plain.group.id);
            }
        }

        [Fact]
        public async Task LayerAddedToHostedServiceIsDescribedWithItsFields()
        {
            using (new OnlineSession())
            {
                string name = Unique("Stores");
                string id = Services.Create(OnlineSession.User, "private", name);
                // The own services list must hold exactly one item with the new service's id.
                UserItem item = (await new PortalProjectHelper().GetOwnServicesAsync()).Single(i => i.id == id);

                // One layer and one table in a single definition; the reply lists them apart,
                // layers first and then tables.
                var added = await FeatureServices.AddToDefinitonFeatureServiceAsync(item,
                    "{\"layers\":[{\"name\":\"Stores\",\"fields\":[{\"name\":\"NAME\",\"alias\":\"Store name\"}]}],\"tables\":[{\"name\":\"Sales\"}]}");
                // Only the description is updated. The server's stored properties are checked, not
                // just the reply's success, to show the change was applied.
                var updated = await FeatureServices.UpdateDefinitonFeatureServiceAsync(item, "{\"serviceDescription\":\"Stores of the project\"}");
                var service = await FeatureService.FeatureServiceAsync(item.url);
                // The layer is asked for by the id the add reply gave, turned to text.
                var layer = await FeatureService.LayerAsync(item.url, added.layers[0].id.ToString());

                Assert.True(added.success);
                Assert.Equal(new[] { "Stores", "Sales" }, added.layers.Concat(added.tables).Select(l => l.name));
                Assert.True(updated.success);
                Assert.Equal("Stores of the project", Services.Properties(name)["serviceDescription"]);
                Assert.Equal(new[] { "Stores" }, service.layers.Select(l => l.name));
                Assert.Equal(new[] { "Sales" }, service.tables.Select(l => l.name));
                Assert.Equal("Store name", layer.fields.Single().alias);
            }
        }

        /// <summary>
        /// On an own service the same layer is added twice, and the second add is refused with 400;
        /// on another user's service the first add is refused with 403. The refusal comes back in
        /// the reply, not as an exception, with the code as text and no layers.
        /// </summary>
        [Theory]
        [InlineData(true, "400")]
        [InlineData(false, "403")]
        public async Task RefusedDefinitionChangeIsReportedInReply(bool ownService, string code)
        {
            using (new OnlineSession())
            {
                const string roads = "{\"layers\":[{\"name\":\"Roads\"}]}";
                UserItem item = await Content.ItemAsync(Services.Create(ownService ? OnlineSession.User : Other, "org", Unique("Roads")));
                if (ownService)
                    await FeatureServices.AddToDefinitonFeatureServiceAsync(item, roads);

                var refused = await FeatureServices.AddToDefinitonFeatureServiceAsync(item, roads);

                Assert.False(refused.success);
                Assert.Equal(code, refused.error.code);
                Assert.Null(refused.layers);
            }
        }

        [Fact]
        public async Task ServiceNameIsRefusedWhenOwnOrTakenInPortal()
        {
            using (new OnlineSession())
            {
                string own = Unique("Own"), taken = Unique("Taken"), free = Unique("Free");
                Services.Create(OnlineSession.User, "private", own);
                Services.Create(Other, "private", taken);
                // Validate already rejects the own service name without being awaited, so the own
                // names are known once the validator is made.
                var validator = await FeatureServiceNameValidator.Create();

                ValidateResult ownResult = validator.Validate(own);
                // Another user's name passes the quick check, which does not ask the portal. Only
                // FinalValidateAsync finds it taken, and after that the quick check refuses it
                // too.
                bool takenBeforeAsking = validator.Validate(taken).IsValid;
                ValidateResult takenResult = await validator.FinalValidateAsync(taken);
                ValidateResult freeResult = await validator.FinalValidateAsync(free);

                Assert.Equal(string.Format(Text("IDS_FSERVICE_VALIDATE_ALREADY_EXISTS"), own), ownResult.Message);
                Assert.True(takenBeforeAsking);
                Assert.Equal(string.Format(Text("IDS_FSERVICE_VALIDATE_NAME_NOT_ALLOWED"), taken), takenResult.Message);
                Assert.False(validator.Validate(taken).IsValid);
                Assert.True(freeResult.IsValid);
            }
        }

        /// <summary>
        /// An empty name is refused, and so are 61 characters (one more than the next case's 60)
        /// and a space or hyphen. 60 characters and letters beyond ASCII, such as ö and ß, are
        /// allowed.
        /// </summary>
        [Theory]
        [InlineData("", "IDS_FSERVICE_VALIDATE_EMPTY")]
        [InlineData("Sixty_characters_are_the_most_a_service_name_may_have_1234567", "IDS_FSERVICE_VALIDATE_TOO_LONG")]
        [InlineData("Sixty_characters_are_the_most_a_service_name_may_have_123456", null)]
        [InlineData("Stores 2024-05", "IDS_FSERVICE_VALIDATE_INVALID_CHARS")]
        [InlineData("Größe_2024", null)]
        public async Task NameRulesRefuseEmptyTooLongAndOtherCharacters(string name, string message)
        {
            using (new OnlineSession())
            {
                // Only the quick checks run here; no FinalValidateAsync call asks the portal.
                ValidateResult result = (await FeatureServiceNameValidator.Create()).Validate(name);

                Assert.Equal(message == null, result.IsValid);
                // Each expected message is formatted with a space then a hyphen, the refused
                // characters of that case. The last check shows they appear, in quotes, only in
                // the invalid-characters message.
                Assert.Equal(message == null ? null : string.Format(Text(message), " -"), result.Message);
                Assert.Equal(message == "IDS_FSERVICE_VALIDATE_INVALID_CHARS", result.Message?.Contains("\" -\"") == true);
            }
        }
    }
}
