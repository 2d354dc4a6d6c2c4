// Stand-in for the sibling libraries that build and set up demographic-calculation indexes and
// supply index base values, which can't be had here. The builder writes each index as a text
// file listing what it was built from; a build that asks for licensing is refused, since the
// licence checker never grants a licence here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using BACommonInterfacesLib;
using BADatasetsManagerLib;
using BDSLib;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace BADemoCalcDataReaderLib
{
    public class BADemoCalcIndexBuilderClass : BADemoCalcIndexBuilder
    {
        private readonly List<string> m_weightFields = new List<string>();
        private readonly List<KeyValuePair<string, IDataset>> m_levels = new List<KeyValuePair<string, IDataset>>();

        public string TargetDir { get; set; }
        public string OutBlocksIndexFile { get; set; }
        public IDataset BlocksDataset { get; set; }
        public bool UseLicensing { get; set; }

        public void AddWeightField(string fieldName, string diffFieldName, string multFieldName, string baseOIDFieldName, bool isCustom)
        {
            m_weightFields.Add(string.Join(",", fieldName, diffFieldName, multFieldName, baseOIDFieldName));
        }

        public void AddBGLayer(string oidFieldInBlocksLayer, IDataset levelDataset, string indexFileName)
        {
            m_levels.Add(new KeyValuePair<string, IDataset>(indexFileName, levelDataset));
        }

        public void Build(ITrackCancel trackCancel)
        {
            if (UseLicensing)
            {
                bool licensed;
                new LicenseCheckerClass().IsLicensedDataset(BlocksDataset, out licensed);
                if (!licensed)
                    throw new COMException("The blocks data are not licensed.");
            }
            BuildCustom(trackCancel);
        }

        /// <summary>
        /// Writes the blocks index, then one index per geography level, into TargetDir.
        /// </summary>
        public void BuildCustom(ITrackCancel trackCancel)
        {
            Directory.CreateDirectory(TargetDir);
            List<string> lines = new List<string> { "Blocks=" + (BlocksDataset == null ? "" : BlocksDataset.Name) };
            foreach (string field in m_weightFields)
                lines.Add("WeightField=" + field);
            File.WriteAllLines(Path.Combine(TargetDir, OutBlocksIndexFile), lines);
            foreach (KeyValuePair<string, IDataset> level in m_levels)
            {
                if (trackCancel != null && !trackCancel.Continue())
                    return;
                File.WriteAllLines(Path.Combine(TargetDir, level.Key), new[] { "Blocks=" + OutBlocksIndexFile, "Level=" + level.Value.Name });
            }
        }
    }
}

namespace BABusinessObjectsLib
{
    /// <summary>
    /// Sets the builder up for a custom data-set layer: its index goes next to the layer, named
    /// after it with the .pdi extension.
    /// </summary>
    public class BADemoCalcIndexInitializerClass : IBADemoCalcIndexBuilderInitializer
    {
        public IDataQuery dataQuery { get; set; }
        public IDSDataset Dataset { get; set; }

        public void InitCustom(IFeatureClass featureClass, BADemoCalcDataReaderLib.BADemoCalcIndexBuilder builder, string folderName, string tableName)
        {
            builder.TargetDir = folderName;
            builder.OutBlocksIndexFile = tableName + ".pdi";
            builder.BlocksDataset = featureClass as IDataset;
        }
    }

    /// <summary>
    /// The hierarchy and dataset layer of a data-set feature class, from its data-set file.
    /// </summary>
    public class BADemoLayerInfoClass : BADemoLayerInfo
    {
        public IBDSHierarchy UnderlyingHierarchy { get; private set; }
        public string UnderlyingLayerID { get; private set; }

        public void Init3(IFields fields, IFeatureClass featureClass, IDSDataset dataset, IDataQuery dataQuery, ITrackCancel trackCancel)
        {
            IBDSReader reader = new BDSInfoClass().GetBDSReader(featureClass);
            UnderlyingHierarchy = ((IBDSReader2)reader).Hierarchy;
            UnderlyingLayerID = reader.StandardLayerDatasetID;
        }
    }

    /// <summary>
    /// Index base values, none here: the values are the engine's data, so no name is found.
    /// </summary>
    public class IndexBaseValueProviderClass : IIndexBaseValueProvider
    {
        public int Find(string name)
        {
            throw new ArgumentException("No index base value for " + name);
        }

        public double get_BaseValueValue(int index)
        {
            throw new ArgumentOutOfRangeException("index");
        }
    }
}
