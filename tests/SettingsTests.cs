using System.IO;
using Xunit;

namespace dalraRa.Common.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ChartPreferencesRoundTripThroughXmlFile()
        {
            var prefs = new ChartPreferences { ShowLabels = true };
            prefs.ShowTrendLine(2, true);
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");

            Assert.Equal(path, prefs.SerializeToXml(path));
            ChartPreferences read = ChartPreferences.DeserializeFromXml(path);
            File.Delete(path);

            Assert.True(read.ShowLabels);
            Assert.Equal(3, read.TrendLinesCount);
            Assert.False(read.IsTrendLineShow(0));
            Assert.True(read.IsTrendLineShow(2));
            Assert.Null(ChartPreferences.DeserializeFromXml(path));
        }
    }
}
