using System.Collections.Generic;

namespace dalraRa.Common.Repository
{
    /// <summary>
    /// A data collection as a portal item keeps it in a JSON resource: its metadata and its
    /// calculators. Member names match the JSON names ignoring case.
    /// </summary>
    public class FusionReportMeta
    {
        public DCMetadata Metadata;

        public List<Calculator> Calculators;

        /// <summary>
        /// Descriptive metadata. Its public fields are what PortalUtilities.DCMetadataToSimpleJSON
        /// writes out.
        /// </summary>
        public class DCMetadata
        {
            public List<DCCategory> Categories;
            public List<string> Countries;
            public string Hierarchy;
            public string Type;
            public string ReportType;

            /// <summary>
            /// Takes over every field of other; the lists are shared, not copied.
            /// </summary>
            public void CopyFrom(DCMetadata other)
            {
                Categories = other.Categories;
                Countries = other.Countries;
                Hierarchy = other.Hierarchy;
                Type = other.Type;
                ReportType = other.ReportType;
            }
        }

        public class DCCategory
        {
            public string Name;
        }

        /// <summary>
        /// A calculator of the collection with the values it keeps itself (such as "url", the
        /// feature service it reads).
        /// </summary>
        public class Calculator
        {
            public List<LocalValue> LocalValues;
        }

        public class LocalValue
        {
            public ValueKey Key;
            public object Value;
        }

        public class ValueKey
        {
            public string Name;
        }
    }
}
