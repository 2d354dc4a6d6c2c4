/*
 * Tests how locators are found and used for geocoding. They cover finding a locator by dataset or
 * by a global value, geocoding a table into a feature class, writing address lists to text and
 * reading them back, and filling and purging property sets. Each test builds its fixtures with
 * temporary helpers inside using blocks. Disposal then undoes the locator files, datasets and
 * global values before the next test runs.
 */
using System.Collections.Generic;
using System.Linq;
using dalraRa.BAInterfaces;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using Xunit;

namespace dalraRa.Common.Tests
{
    public class GeocodingTests
    {
        [Fact]
        public void LocatorManagerOpensTheLocatorsADatasetNames()
        {
            // The global "Locator" value points at the same file the dataset records. This lets
            // the last assertion compare the dataset's locator with the default one.
            using (var loc = new TempLocatorFile())
            using (var ds = new TempDataset())
            using (new TempGlobalValue("Locator", loc.LocPath))
            {
                // An empty file is enough here. Only its path is stored, and the test expects the
                // segmentation locator's name to be the file name without ".loc".
                string segPath = System.IO.Path.Combine(loc.Folder, "Seg.loc");
                System.IO.File.WriteAllText(segPath, "");
                ds.Set("Locator", loc.LocPath);
                ds.Set("SegLocator", segPath);
                var manager = (BALocatorManager)new BALocatorManagerProvider().GetLocatorManager();

                // The test expects three different forms of the locator. Its name is "Streets".
                // Its path is the folder joined with "Streets", with no extension. Its locator
                // string is the full path of the file.
                ILocator locator = manager.GetLocatorByDataset(ds.ID);
                Assert.Equal("Streets", locator.Name);
                Assert.Equal(System.IO.Path.Combine(loc.Folder, "Streets"), manager.GetLocatorPath(locator));
                Assert.Equal(loc.LocPath, LocatorUtilities.GetLocatorString(locator));
                Assert.Equal("Seg", manager.GetSegmentationLocator().Name);
                // A second dataset exists during this lookup. It shows that the segmentation
                // locator is found by the first dataset's ID. The ?. turns a missing locator into
                // an assertion failure rather than a NullReferenceException.
                using (new TempDataset())
                    Assert.Equal("Seg", manager.GetSegmentationLocatorByDataset(ds.ID)?.Name);
                Assert.True(LocatorUtilities.AreLocatorsEqual(locator, LocatorUtilities.GetDefaultLocator()));
            }
        }

        [Fact]
        public void GeocodeTableWritesEveryRowWithItsCopiedFields()
        {
            using (var loc = new TempLocatorFile())
            {
                // Each line has an address, an X and a Y, separated by tabs. "1 MAIN ST" differs
                // in case from the table's "1 Main St", yet the test expects a full match.
                System.IO.File.WriteAllText(loc.LocPath, "1 MAIN ST\t5\t6\n9 Elm St\t1\t2\n");
                ILocator locator = LocatorUtilities.GetLocatorByPath(loc.LocPath);
                IFeatureWorkspace ws = MappingData.NewWorkspace();
                ITable table = MappingData.Table(ws, "Stores",
                    new[] { MappingData.Field("Address", esriFieldType.esriFieldTypeString), MappingData.Field("Name", esriFieldType.esriFieldTypeString) },
                    new object[] { "1 Main St", "North" }, new object[] { "2 High St", "South" });

                IPropertySet fieldsToCopy;
                // Only the first row's address appears in the locator file, so the output should
                // hold one matched row and one unmatched row.
                IFeatureClass fc = GeocodingUtilities.GeocodeTable(ws, "Stores_geocoded", table, locator, "Address", null, out fieldsToCopy);

                Assert.Equal(2, fc.FeatureCount(null));
                // Each copied source field maps to its output name. The names stay the same here.
                Assert.Equal("Name", fieldsToCopy.GetProperty("Name"));
                Assert.Equal("Address", fieldsToCopy.GetProperty("Address"));
                // Object IDs 1 and 2 follow the order the rows were inserted.
                IFeature first = fc.GetFeature(1), second = fc.GetFeature(2);
                Assert.Equal("North", first.get_Value(fc.FindField("Name")));
                // The Status and Score values of both rows are flattened into one sequence: "M"
                // with 100 for the first row, then "U" with 0 for the second.
                Assert.Equal(new object[] { "M", 100.0, "U", 0.0 }, new[] { first, second }.SelectMany(f => new[] { f.get_Value(fc.FindField("Status")), f.get_Value(fc.FindField("Score")) }));
                // The point's coordinates come from the locator line: 5 and 6. The int 6 is
                // widened to double so the array is double[].
                Assert.Equal(new[] { 5.0, 6 }, new[] { ((IPoint)first.Shape).X, ((IPoint)first.Shape).Y });
                Assert.Null(second.Shape);

                // This overload writes into a new "Out.gdb" inside a folder, with "Data Format"
                // cleared. Only a non-null result is checked.
                using (var dir = new TempDir())
                using (new TempGlobalValue("Data Format", null))
                    Assert.NotNull(GeocodingUtilities.GeocodeTable(dir.Path, "Out.gdb", "Stores_geocoded", table, locator, "Address", null, out fieldsToCopy));
            }
        }

        [Fact]
        public void AddressesRoundTripThroughText()
        {
            using (var loc = new TempLocatorFile())
            {
                ILocator locator = LocatorUtilities.GetLocatorByPath(loc.LocPath);
                var home = new GeocodingAddress(locator) { OptionalSiteName = "Home" };
                // The colon in the value checks that separators inside an address survive the trip
                // through text.
                home.QueryEntry("Address").CurrentValue = "1 Main St: rear";
                var shop = new GeocodingAddress(locator);
                shop.QueryEntry("Address").CurrentValue = "2 High St";
                var addresses = new AddressesCollection(new System.Collections.ArrayList { home, shop }) { Locator = locator };

                // The reading collection gets the same locator before SetAsText.
                var read = new AddressesCollection { Locator = locator };
                read.SetAsText(addresses.GetAsText());

                GeocodingAddress[] items = read.Items.Cast<GeocodingAddress>().ToArray();
                Assert.Equal(2, items.Length);
                Assert.Equal("1 Main St: rear", items[0].QueryEntry("Address").CurrentValue);
                Assert.Equal("Home", items[0].OptionalSiteName);
                // An address with no site name is expected to print as its address text alone.
                Assert.Equal("2 High St", items[1].ToString());
            }
        }

        [Fact]
        public void PurgeRemovesWhatFillWrote()
        {
            // No locator is given here, so the single entry is added by hand.
            var address = new GeocodingAddress { OptionalSiteName = "Home" };
            address.AddEntry("Street", "Street address", "1 Main St");
            IPropertySet props;
            address.FillPropertySet(out props);
            // "Other" is added after FillPropertySet, so purging must leave it alone.
            props.SetProperty("Other", 1);

            Assert.Equal("1 Main St", props.GetProperty("Street"));
            address.PurgePropertySet(props);
            // A count of 1 shows that everything FillPropertySet wrote, including any site name,
            // was removed.
            Assert.Equal(1, props.Count);
            Assert.Equal(1, props.GetProperty("Other"));
        }
    }
}
