using System.Collections.Generic;
using System.Globalization;
using System.IO;
using dalraRa.Common;

namespace dalraRa.ReportTemplates
{
    /// <summary>
    /// Drive-time settings of one street network, kept in the global properties under the
    /// sub-key "DriveTimeSettings\{network file name}": "Restrictions" holds
    /// "name=True;name=False;..." and "RoadSpeeds" holds "road type=speed;..." (invariant
    /// numbers).
    /// </summary>
    public class DriveTimeSettings
    {
        private const char ItemSeparator = ';';
        private const char ValueSeparator = '=';

        private readonly string subKey;
        private readonly List<BANetworkRestriction> restrictions = new List<BANetworkRestriction>();

        public DriveTimeSettings(string streetsNetwork)
        {
            subKey = "DriveTimeSettings\\" + Path.GetFileName((streetsNetwork ?? "").TrimEnd('\\', '/'));
        }

        public int RestrictionsCount
        {
            get { return restrictions.Count; }
        }

        public BANetworkRestriction GetRestriction(int index)
        {
            return restrictions[index];
        }

        /// <summary>
        /// Reads the network's restrictions; a value that is not a boolean turns the restriction
        /// off.
        /// </summary>
        public void LoadSettings()
        {
            restrictions.Clear();
            foreach (KeyValuePair<string, string> pair in Split(Read("Restrictions")))
            {
                bool enabled;
                bool.TryParse(pair.Value, out enabled);
                restrictions.Add(new BANetworkRestriction(pair.Key, enabled));
            }
        }

        /// <summary>
        /// The stored road speeds, encoded as DecodeSpeedValues reads them.
        /// </summary>
        public object ReadSpeedValues()
        {
            return Read("RoadSpeeds");
        }

        /// <summary>
        /// Splits encoded road speeds into road types and speeds; both are null when there is no
        /// valid entry. An entry whose speed is no number is skipped.
        /// </summary>
        public void DecodeSpeedValues(object speedValues, out string[] roadTypes, out double[] speeds)
        {
            var types = new List<string>();
            var values = new List<double>();
            foreach (KeyValuePair<string, string> pair in Split(speedValues as string))
            {
                double speed;
                if (double.TryParse(pair.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out speed))
                {
                    types.Add(pair.Key);
                    values.Add(speed);
                }
            }
            roadTypes = types.Count > 0 ? types.ToArray() : null;
            speeds = types.Count > 0 ? values.ToArray() : null;
        }

        private string Read(string name)
        {
            return new BAGlobalProperties().GetSubProperty(subKey, name) as string;
        }

        private static IEnumerable<KeyValuePair<string, string>> Split(string text)
        {
            foreach (string item in (text ?? "").Split(ItemSeparator))
            {
                int at = item.IndexOf(ValueSeparator);
                if (at > 0)
                {
                    yield return new KeyValuePair<string, string>(item.Substring(0, at).Trim(), item.Substring(at + 1).Trim());
                }
            }
        }
    }
}
