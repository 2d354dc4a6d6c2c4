using System.IO;
using System.Linq;
using BDSLib;
using dalraRa.Common;
using ESRI.ArcGIS.Geodatabase;

namespace dalraRa.Shared
{
    /// <summary>
    /// A reference to a data set (.bds) file on this machine, written as the file's path.
    /// </summary>
    public class DesktopBdsReference : IBdsReference
    {
        private IFeatureClass featureClass;

        /// <summary>
        /// The reference as text: the path of the data set file.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// The full path of the referenced file, or null when Text is empty.
        /// </summary>
        public string BdsFile
        {
            get { return string.IsNullOrEmpty(Text) ? null : Path.GetFullPath(Text); }
        }

        /// <summary>
        /// True when the referenced file exists.
        /// </summary>
        public bool IsValid
        {
            get { return BdsFile != null && File.Exists(BdsFile); }
        }

        /// <summary>
        /// The data set opened as a feature class, once; throws when it cannot be opened.
        /// </summary>
        public IFeatureClass FeatureClass
        {
            get { return featureClass ?? (featureClass = DBUtilities.OpenBDSFeatureClass(BdsFile)); }
        }

        /// <summary>
        /// The summarizations the data set offers.
        /// </summary>
        public BDSSummarizationCollection Summarizations
        {
            get
            {
                IBDSSummarizations summarizations = DBUtilities.GetBDSSummarizations(FeatureClass);
                return new BDSSummarizationCollection(Enumerable.Range(0, summarizations.Count).Select(summarizations.GetSum));
            }
        }
    }
}
