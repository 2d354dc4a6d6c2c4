/*
 * Keeps a set of Business Analyst layer settings in string fields and moves them to and from the
 * property set of an ArcGIS metadata object. Deserialize reads each setting through
 * Utilities.GetSinglePropertyFromMetadata and rebuilds the nested StdGeoLevelsMd table of
 * geography level ids. Serialize writes every non-empty setting under Esri/BusinessAnalyst keys,
 * adds FGDC identification entries and the geography level table, then assigns the property set
 * back to the metadata object. The held metadata reference comes from a constructor or setter. It
 * is the target of the parameterless Serialize and the field source for FindDisplayNameField, and
 * CleanUp or Dispose release it as a COM object.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriBA.BACommon.BAAlgorithms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Output;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.GISClient;
using ESRI.ArcGIS.Location;
using ESRI.ArcGIS.NetworkAnalyst;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.Search;

namespace dalraRa.Common
{
    /// <summary>
    /// This class serializes and deserializes esri metadata for the feature layers that Business Analyst 
    /// adds to TOCs.
    /// </summary>
    public sealed class MetadataValues : IDisposable
    {
        /// <summary>
        /// Written to metadata only when true. Deserialize sets it back to false before reading, so
        /// a missing or unparsable entry reads as false.
        /// </summary>
        private bool m_internalData;
        private string m_nameField = String.Empty;
        /// <summary>
        /// Holds the stored text of the layer type, such as "Store Layer", not the enum value;
        /// LayerType converts in both directions.
        /// </summary>
        private string m_layerType = string.Empty;
        /// <summary>
        /// Backs LayerName and is stored under the LayerName key.
        /// </summary>
        private string m_repositoryItemName = string.Empty;
        private string m_linkField = string.Empty;
        private string m_areaIDField = string.Empty;
        private string m_ringID = String.Empty;
        private string m_ringDesc = string.Empty;
        private string m_idField = String.Empty;
        private string m_ringDef = string.Empty;
        private string m_storeIDField = String.Empty;
        private String m_toolName = "";
        private String m_comment = "";
        private string m_longDescriptionFieldName = String.Empty;
        /// <summary>
        /// Target of the parameterless Serialize and source of the fields for FindDisplayNameField;
        /// CleanUp and Dispose release it through Marshal.ReleaseComObject when it is a COM object.
        /// </summary>
        private ESRI.ArcGIS.Geodatabase.IMetadata m_metadata;
        /// <summary>
        /// Null when the metadata has no DSLayerID entry or when Esri/SyncOnce is false; otherwise
        /// Deserialize builds a new table on each read.
        /// </summary>
        StdGeoLevelsMd m_geoLevelsMetadata;


        private String m_storeLayerPath = ""; //stores the file path of the store layer
        private String m_storeLayerName = ""; //stores the file layer name of the store layer
        private String m_customerLayerPath = ""; //stores the file path of the customer layer
        private String m_customerLayerName = ""; //stores the file layer name of the customer layer
        private String m_tradeAreaLayerPath = ""; //stores the file path of the trade area layer
        private String m_tradeAreaLayerName = ""; //stores the file layer name of the trade area layer
        private String m_analysisLayerPath = ""; //stores the file path of the analysis layer
        private String m_analysisLayerName = ""; //stores the file layer name of the analysis layer
        /// <summary>
        /// Raw text of the Fingerprints value. Serialize writes this text as it is, so an
        /// unparsable stored value is written back unchanged even though Fingerprints reports 0.
        /// </summary>
        private string m_fingerprintsString = "";

        /// <summary>
        /// Values run from 0 to 10. LayerType stores text for only some of them, so Territories and
        /// Undefined both serialize as an empty layer type and read back as Undefined.
        /// </summary>
        public enum LayerTypes
        {
            StoreLayer = 0,
            CustomerLayer,
            StudyAreaLayer,
            TradeAreaLayer,
            AnalysisLayer,
            ModelingResultLayer,
            Undefined,
            SegmentationAnalysisMapLayer,
            CustomData, // to differentiate from customer points, legacy reasons
            Territories,
            Barriers
        }

        public MetadataValues()
        {
        }

        /// <summary>
        /// Reads the settings before storing the reference. With a null layer, Deserialize runs
        /// CleanUp and the held metadata stays null.
        /// </summary>
        public MetadataValues(IFeatureLayer FL)
        {
            Deserialize(FL);
            if (FL != null)
                m_metadata = FL.FeatureClass as ESRI.ArcGIS.Geodatabase.IMetadata;
        }

        /// <summary>
        /// A class that does not implement IMetadata yields null metadata, so Deserialize clears
        /// the settings and a later parameterless Serialize does nothing.
        /// </summary>
        public MetadataValues(IFeatureClass FC)
        {
            Deserialize(FC);
            m_metadata = FC as ESRI.ArcGIS.Geodatabase.IMetadata;
        }

        public MetadataValues(ESRI.ArcGIS.Geodatabase.IMetadata metadata)
        {
            Deserialize(metadata);
            m_metadata = metadata;
        }

        public ulong Fingerprints
        {
            get
            {
                // Returns 0 for an empty value or for any text that is not an unsigned integer in
                // invariant format. For example "42" gives 42, while "-1" or "abc" give 0, so 0
                // cannot be told apart from a missing value.
                if (string.IsNullOrEmpty(m_fingerprintsString))
                    return 0;
                ulong val;
                if (!ulong.TryParse(m_fingerprintsString, NumberStyles.Integer, CultureInfo.InvariantCulture, out val))
                    return 0;
                return val;
            }
            set
            {
                // Stored with the invariant culture to match the getter's parse; for example 42 is
                // stored as "42".
                m_fingerprintsString = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        public string LongDescriptionFieldName
        {
            get { return m_longDescriptionFieldName; }
            set
            {
                // Null or empty values are ignored, so this property cannot clear an existing
                // name; only Deserialize overwrites the field.
                if (value != null && !value.Equals(String.Empty))
                { m_longDescriptionFieldName = value; }
            }
        }

        public StdGeoLevelsMd StdGeoLevelMetadata
        {
            get { return m_geoLevelsMetadata; }
            set { m_geoLevelsMetadata = value; }
        }

        public IFeatureLayer FeatureLayer
        {
            set
            {
                // Setting null drops the reference without releasing it as a COM object, unlike
                // CleanUp and Dispose.
                if (value == null) // OK to pass parameter as NULL for MemoryRelease
                {
                    m_metadata = null;
                    return;
                }
                // A layer whose feature class does not implement IMetadata leaves the reference
                // null.
                m_metadata = value.FeatureClass as ESRI.ArcGIS.Geodatabase.IMetadata;
            }
        }

        public IFeatureClass FeatureClass
        {
            set
            {
                // Any value that is not IMetadata, including null, leaves the reference null
                // without releasing the previous one.
                m_metadata = value as ESRI.ArcGIS.Geodatabase.IMetadata;
            }
        }

        public ESRI.ArcGIS.Geodatabase.IMetadata Metadata
        {
            set { m_metadata = value; }
        }

        public LayerTypes LayerType
        {
            get
            {
                // Matches the exact, case-sensitive stored text; any other text, empty text or
                // null gives Undefined.
                switch (m_layerType)
                {
                    case "Customer Layer":
                        return LayerTypes.CustomerLayer;
                    case "Store Layer":
                        return LayerTypes.StoreLayer;
                    case "Study Area Layer":
                        return LayerTypes.StudyAreaLayer;
                    case "Trade Area Layer":
                        return LayerTypes.TradeAreaLayer;
                    case "Modeling Result Layer":
                        return LayerTypes.ModelingResultLayer;
                    case "Analysis Layer":
                        return LayerTypes.AnalysisLayer;
                    case "Segmentation Analysis Map Layer":
                        return LayerTypes.SegmentationAnalysisMapLayer;
                    case "Custom Data":
                        return LayerTypes.CustomData;
                    case "Barriers":
                        return LayerTypes.Barriers;
                    default:
                        return LayerTypes.Undefined;
                }
            }

            set
            {
                // Territories, Undefined and any other value fall to the default and store empty
                // text, which Serialize then skips.
                switch (value)
                {
                    case LayerTypes.CustomerLayer:
                        m_layerType = "Customer Layer";
                        break;
                    case LayerTypes.StoreLayer:
                        m_layerType = "Store Layer";
                        break;
                    case LayerTypes.StudyAreaLayer:
                        m_layerType = "Study Area Layer";
                        break;
                    case LayerTypes.TradeAreaLayer:
                        m_layerType = "Trade Area Layer";
                        break;
                    case LayerTypes.ModelingResultLayer:
                        m_layerType = "Modeling Result Layer";
                        break;
                    case LayerTypes.AnalysisLayer:
                        m_layerType = "Analysis Layer";
                        break;
                    case LayerTypes.SegmentationAnalysisMapLayer:
                        m_layerType = "Segmentation Analysis Map Layer";
                        break;
                    case LayerTypes.CustomData:
                        m_layerType = "Custom Data";
                        break;
                    case LayerTypes.Barriers:
                        m_layerType = "Barriers";
                        break;
                    default:
                        m_layerType = String.Empty;
                        break;
                } //end switch
            } //end set
        }

        /// <summary>
        ///  Used to store LayerName
        /// </summary>
        public String LayerName
        {
            get
            {
                // The string getters return empty text instead of null. Deserialize assigns the
                // result of an as-string cast, which is null when the entry is missing or not a
                // string.
                if (m_repositoryItemName == null)
                    return "";
                return m_repositoryItemName;
            }
            set
            {
                m_repositoryItemName = value;

            }
        }

        /// <summary>
        ///  IDField can be either internally produced as a "OID" or
        /// from a third part as a field name.
        /// </summary>
        public String IDField
        {
            get
            {
                if (m_idField == null)
                    return "";
                return m_idField;
            }
            set
            {
                m_idField = value;

            }
        }
        /// <summary>
        /// AreaIDField is used in the Trade Area Layer to hold the area id
        /// of the geography layers used in the analysis.
        /// </summary>
        public String AreaIDField
        {
            get
            {
                if (m_areaIDField == null)
                    return "";
                return m_areaIDField;
            }
            set
            {
                m_areaIDField = value;
            }
        }
        /// <summary>
        ///  NameField is used in the Trade Area Layer to hold the Label Field
        /// of the geography layers used in the analysis.
        /// </summary>
        public String NameField
        {
            get
            {
                if (m_nameField == null)
                    return "";
                return m_nameField;
            }
            set
            {
                m_nameField = value;
            }
        }

        /// <summary>
        /// RingDesc is used in trade area polygons in hold the description
        /// of a ring.
        /// </summary>
        public String RingDescField
        {
            get
            {
                if (m_ringDesc == null)
                    return "";
                return m_ringDesc;
            }
            set
            {
                m_ringDesc = value;
            }
        }
        /// <summary>
        /// RingDefField is used in trade area polygons in hold the ring definition
        /// as a string.
        /// </summary>
        public String RingDefField
        {
            get
            {
                if (m_ringDef == null)
                    return "";
                return m_ringDef;
            }
            set
            {
                m_ringDef = value;
            }
        }
        /// <summary>
        /// Used to store LinkField
        /// </summary>
        public String LinkField
        {
            get
            {
                if (m_linkField == null)
                    return "";
                return m_linkField;
            }
            set
            {
                m_linkField = value;
            }
        }
        /// <summary>
        /// Used to store RingIDField
        /// </summary>
        public String RingIDField
        {
            get
            {
                if (m_ringID == null)
                    return "";
                return m_ringID;
            }
            set
            {
                m_ringID = value;
            }
        }
        /// <summary>
        /// Used to store StoreIDField
        /// </summary>
        public String StoreIDField
        {
            get
            {
                if (m_storeIDField == null)
                    return "";
                return m_storeIDField;
            }
            set
            {
                m_storeIDField = value;
            }
        }

        public bool IsInternalData
        {
            get { return m_internalData; }
            set { m_internalData = value; }
        }

        public String ToolName
        {
            get { return m_toolName; }
            set { m_toolName = value; }
        }

        public String Comment
        {
            get { return m_comment; }
            set { m_comment = value; }
        }

        /// <summary>
        /// Get or set the layer's path referenced by the drive table
        /// </summary>
        public String StoreLayerPath
        {
            get
            {
                if (m_storeLayerPath != null)
                {
                    return m_storeLayerPath;
                }
                return "";
            }
            set
            {
                m_storeLayerPath = value;
            }
        }
        /// <summary>
        /// Get or set the layer's file name referenced by the drive table
        /// </summary>
        public String StoreLayerName
        {
            get
            {
                if (m_storeLayerName != null)
                {
                    return m_storeLayerName;
                }
                return "";
            }
            set
            {
                m_storeLayerName = value;
            }
        }
        /// <summary>
        /// Get or set the layer's path referenced by the drive table
        /// </summary>
        public String CustomerLayerPath
        {
            get
            {
                if (m_customerLayerPath != null)
                {
                    return m_customerLayerPath;
                }
                return "";
            }
            set
            {
                m_customerLayerPath = value;
            }
        }
        /// <summary>
        /// Get or set the layer's file name referenced by the drive table
        /// </summary>
        public String CustomerLayerName
        {
            get
            {
                if (m_customerLayerName != null)
                {
                    return m_customerLayerName;
                }
                return "";
            }
            set
            {
                m_customerLayerName = value;
            }
        }
        /// <summary>
        /// Get or set the layer's path referenced by the drive table
        /// </summary>
        public String TradeAreaLayerPath
        {
            get
            {
                if (m_tradeAreaLayerPath != null)
                {
                    return m_tradeAreaLayerPath;
                }
                return "";
            }
            set
            {
                m_tradeAreaLayerPath = value;
            }
        }
        /// <summary>
        /// Get or set the layer's file name referenced by the drive table
        /// </summary>
        public String TradeAreaLayerName
        {
            get
            {
                if (m_tradeAreaLayerName != null)
                {
                    return m_tradeAreaLayerName;
                }
                return "";
            }
            set
            {
                m_tradeAreaLayerName = value;
            }
        }

        /// <summary>
        /// Get or set the layer's path referenced by the drive table
        /// </summary>
        public String AnalysisLayerPath
        {
            get
            {
                if (m_analysisLayerPath != null)
                {
                    return m_analysisLayerPath;
                }
                return "";
            }
            set
            {
                m_analysisLayerPath = value;
            }
        }
        /// <summary>
        /// Get or set the layer's file name referenced by the drive table
        /// </summary>
        public String AnalysisLayerName
        {
            get
            {
                if (m_analysisLayerName != null)
                {
                    return m_analysisLayerName;
                }
                return "";
            }
            set
            {
                m_analysisLayerName = value;
            }
        }

        /// <summary>
        /// Serilaizes the data in this class to metadata for the class set
        /// in either the FeatureClass, FeatureLayer object.
        /// </summary>
        public void Serialize()
        {
            // Writes to the reference held from a constructor or setter; with none set, nothing
            // happens.
            Serialize(m_metadata);
        }
        /// <summary>
        /// Serilaizes the data in this class to metadata for the class set
        /// in either the FeatureClass, FeatureLayer object.
        /// </summary>
        public void Serialize(IFeatureLayer FL)
        {
            // A null layer is ignored. The layer's feature class is used as the target, and one
            // that is not IMetadata reaches the null check in Serialize(IMetadata).
            if (FL == null)
                return;

            Serialize(FL.FeatureClass as ESRI.ArcGIS.Geodatabase.IMetadata);
        }

        /// <summary>
        /// Serilaizes the data in this class to metadata for the class set
        /// in either the FeatureClass, FeatureLayer object.
        /// </summary>
        public void Serialize(IFeatureClass FC)
        {
            if (FC == null)
                return;
            Serialize(FC as ESRI.ArcGIS.Geodatabase.IMetadata);
        }

        /// <summary>
        /// Serilaizes the data in this class to metadata for the class set
        /// in either the FeatureClass, FeatureLayer object.
        /// </summary>
        public void Serialize(ESRI.ArcGIS.Geodatabase.IMetadata metadata)
        {
            // Failures anywhere, including the cast of metadata.Metadata to IPropertySet, are
            // logged through Logger.Trace and not rethrown.
            try
            {
                if (metadata == null)
                    return;
                IPropertySet propSet = (IPropertySet)metadata.Metadata;

				// Each setting is written only when it is non-empty. An empty field leaves
				// whatever value the property set already holds under that key, so emptying a
				// setting here does not remove it from metadata.
				if (!string.IsNullOrEmpty(m_fingerprintsString))
					propSet.SetProperty("Esri/BusinessAnalyst/Fingerprints", m_fingerprintsString);
					
					
                if (!(m_nameField == null || m_nameField.Equals(String.Empty)))
                    propSet.SetProperty("Esri/BusinessAnalyst/NameField", m_nameField);

                if (!(m_layerType == null || m_layerType.Equals(String.Empty)))
                    propSet.SetProperty("Esri/BusinessAnalyst/LayerType", m_layerType);

                if (!(m_repositoryItemName == null || m_repositoryItemName.Equals(String.Empty)))
                    propSet.SetProperty("Esri/BusinessAnalyst/LayerName", m_repositoryItemName);

                if (!(m_linkField == null || m_linkField.Equals(String.Empty)))
                    propSet.SetProperty("Esri/BusinessAnalyst/LinkField", m_linkField);

                if (!(m_areaIDField == null || m_areaIDField.Equals(String.Empty)))
                    propSet.SetProperty("Esri/BusinessAnalyst/AreaIDField", m_areaIDField);

                if (!(m_ringID == null || m_ringID.Equals(String.Empty)))
                    propSet.SetProperty("Esri/BusinessAnalyst/RingIDField", m_ringID);

                if (!(m_ringDesc == null || m_ringDesc.Equals(String.Empty)))
                    propSet.SetProperty("Esri/BusinessAnalyst/RingDesc", m_ringDesc);

                if (!(m_idField == null || m_idField.Equals(String.Empty)))
                    propSet.SetProperty("Esri/BusinessAnalyst/IDField", m_idField);

                if (!(m_ringDef == null || m_ringDef.Equals(String.Empty)))
                    propSet.SetProperty("Esri/BusinessAnalyst/RingDef", m_ringDef);

                if (!(m_storeIDField == null || m_storeIDField.Equals(String.Empty)))
                    propSet.SetProperty("Esri/BusinessAnalyst/StoreIDField", m_storeIDField);
                
                if (!(m_toolName == null || m_toolName == String.Empty))
                    propSet.SetProperty("Esri/BusinessAnalyst/ToolName", m_toolName);
                if (!(m_comment == null || m_comment == String.Empty))
                    propSet.SetProperty("Esri/BusinessAnalyst/Comments", m_comment);

                if (!(m_storeLayerPath == null || m_storeLayerPath == ""))
                    propSet.SetProperty("Esri/BusinessAnalyst/StoreLayerPath", m_storeLayerPath);

                if (!(m_storeLayerName == null || m_storeLayerName == ""))
                    propSet.SetProperty("Esri/BusinessAnalyst/StoreLayerName", m_storeLayerName);

                if (!(m_customerLayerPath == null || m_customerLayerPath == ""))
                    propSet.SetProperty("Esri/BusinessAnalyst/CustomerLayerPath", m_customerLayerPath);

                if (!(m_customerLayerName == null || m_customerLayerName == ""))
                    propSet.SetProperty("Esri/BusinessAnalyst/CustomerLayerName", m_customerLayerName);

                if (!(m_tradeAreaLayerPath == null || m_tradeAreaLayerPath == ""))
                    propSet.SetProperty("Esri/BusinessAnalyst/TradeAreaLayerPath", m_tradeAreaLayerPath);

                if (!(m_tradeAreaLayerName == null || m_tradeAreaLayerName == ""))
                    propSet.SetProperty("Esri/BusinessAnalyst/TradeAreaLayerName", m_tradeAreaLayerName);

                if (!(m_analysisLayerPath == null || m_analysisLayerPath == ""))
                    propSet.SetProperty("Esri/BusinessAnalyst/AnalysisLayerPath", m_analysisLayerPath);

                if (!(m_analysisLayerName == null || m_analysisLayerName == ""))
                    propSet.SetProperty("Esri/BusinessAnalyst/AnalysisLayerName", m_analysisLayerName);

                // Only true is written, as "True" from bool.ToString, which bool.Parse in
                // Deserialize accepts.
                if (m_internalData)
                {
                    propSet.SetProperty("Esri/BusinessAnalyst/IsInternalData", m_internalData.ToString());
                }

                if (!(m_longDescriptionFieldName == null || m_longDescriptionFieldName.Equals(String.Empty)))
                    propSet.SetProperty("Esri/BusinessAnalyst/LongDescriptionFieldName", m_longDescriptionFieldName);

                // The FGDC entries and the geography level table go into the same property set
                // before it is assigned back, so all of them are saved in the one assignment
                // below.
                SerializeFGDCMeta(propSet);
                SerializeStdGeoLevelsMetadata(propSet);
                metadata.Metadata = propSet;
            }
            catch (Exception e)
            {
                Logger.Trace(e.ToString());
            }
        }
        /// <summary>
        /// Serilaizes the data in this class to metadata for the class set
        /// in either the FeatureClass, FeatureLayer object.
        /// </summary>
        public void SerializeFGDCMeta(IPropertySet ps)
        {
            // Writes FGDC identification entries derived from LayerType, Comment and ToolName.
            // Layer types without a case here, such as Custom Data, Barriers, the segmentation map
            // layer and Undefined, get an empty theme keyword.
            try
            {
                //update the metadata modification dates
                String themeKeyword = "";
                switch (LayerType)
                {
                    case LayerTypes.StoreLayer:
                        themeKeyword = "ArcGIS Business Analyst Store Points";
                        break;
                    case LayerTypes.CustomerLayer:
                        themeKeyword = "ArcGIS Business Analyst Customer Points";
                        break;
                    case LayerTypes.TradeAreaLayer:
                        themeKeyword = "ArcGIS Business Analyst Trade Area Polygons";
                        break;
                    case LayerTypes.AnalysisLayer:
                        themeKeyword = "ArcGIS Business Analyst Analysis Results";
                        break;
                    case LayerTypes.StudyAreaLayer:
                        themeKeyword = "ArcGIS Business Analyst Study Area";
                        break;
                    case LayerTypes.ModelingResultLayer:
                        themeKeyword = "ArcGIS Business Analyst Modeling Results";
                        break;
                }

                // The theme keyword is written even when empty, and the keyword thesaurus is
                // always None.
                ps.SetProperty("idinfo/keywords/theme/themekey", themeKeyword);
                ps.SetProperty("idinfo/keywords/theme/themekt", "None");

                // Example: a Store Layer with comment "test" gets the abstract "ArcGIS Business
                // Analyst Store Points", a newline, then "Comments: test".
                if (Comment != "" && Comment != null)
                    ps.SetProperty("idinfo/descript/abstract", themeKeyword + "\nComments: " + Comment);
                else
                    ps.SetProperty("idinfo/descript/abstract", themeKeyword);

                if (ToolName != "" && ToolName != null)
                    ps.SetProperty("idinfo/descript/purpose", "Created with ArcGIS Business Analyst - " + ToolName);
                else
                    ps.SetProperty("idinfo/descript/purpose", "Created with ArcGIS Business Analyst");

                ps.SetProperty("idinfo/timeperd/current", "publication date");
                // Date and time come from the local clock in the current culture's long date and
                // short time formats, so the text varies with machine settings. The same date
                // string fills both the time period and the publication date.
                String currDate = DateTime.Now.ToLongDateString();
                ps.SetProperty("idinfo/timeperd/timeinfo/sngdate/caldate", currDate);
                String currTime = DateTime.Now.ToShortTimeString();
                ps.SetProperty("idinfo/timeperd/timeinfo/sngdate/time", currTime);

                // Origin, progress and update values are fixed text for every layer type.
                ps.SetProperty("idinfo/citation/citeinfo/origin", "ArcGIS Business Analyst");
                ps.SetProperty("idinfo/citation/citeinfo/pubdate", currDate);
                ps.SetProperty("idinfo/status/progress", "Complete");
                ps.SetProperty("idinfo/status/update", "Unknown");
            }
            catch (Exception e)
            {
                Logger.Trace(e.ToString());
            }
        }


        /// <summary>
        /// Replaces the geography level entries: old flat and XML entries are removed first. A null
        /// table, or one with no keys, ends right after that removal and writes nothing new.
        /// </summary>
        void SerializeStdGeoLevelsMetadata(IPropertySet ps)
        {
            RemoveStdGeoLevelsMetadata(ps);

            if (m_geoLevelsMetadata == null)
                return;

            String[] keys = m_geoLevelsMetadata.GetKeys();

            if (keys == null)
                return;

            // A null online dataset id is skipped but an empty one is written, while
            // OnlineHierarchy needs non-empty text.
            if (m_geoLevelsMetadata.OnlineDatasetID != null)
            {
                ps.SetProperty("Esri/BusinessAnalyst/StdGeoLevels/OnlineDatasetID", m_geoLevelsMetadata.OnlineDatasetID);
            }

            // online hierarchy should only be set for online datasets
            if (!string.IsNullOrEmpty(m_geoLevelsMetadata.OnlineHierarchy))
                ps.SetProperty("Esri/BusinessAnalyst/StdGeoLevels/OnlineHierarchy", m_geoLevelsMetadata.OnlineHierarchy);


            ps.SetProperty("Esri/BusinessAnalyst/StdGeoLevels/DSLayerID", m_geoLevelsMetadata.DSLayerID);
            // Stored as lowercase "true" or "false" because DeserializeStdGeoLevelsMetadata
            // compares against "true" exactly.
            ps.SetProperty("Esri/BusinessAnalyst/StdGeoLevels/UseDataFC", m_geoLevelsMetadata.UseDataFC ? "true" : "false");

            // additionally store geolevels in xml structure
            IXmlPropertySet2 xmlSerializer = ps as IXmlPropertySet2;
            // The version attribute "9.4" makes DeserializeStdGeoLevelsMetadata take the XML
            // branch instead of the flat Key/Value branch.
            xmlSerializer.SetAttribute("Esri/BusinessAnalyst/StdGeoLevels", "version", "9.4", esriXmlSetPropertyAction.esriXSPAAddOrReplace);

            // Placeholder 0 is the area id, matched through the Feature's oid attribute;
            // placeholder 1 is the position of the GLFeature element under that Feature.
            string keyPath = @"Esri/BusinessAnalyst/StdGeoLevels/Feature[@oid=""{0}""]/GLFeature[{1}]";

            // keyCounter advances only for area ids that have a list, so Feature positions stay
            // contiguous even when GetValuesByKey returns null.
            int keyCounter = 0;
            for (int i = 0; i < keys.Length; i++)
            {
                List<StdGeoLevelsMd.IdPair> pairList = m_geoLevelsMetadata.GetValuesByKey(keys[i]);

                if (pairList == null)
                    continue;

                // Tags the Feature at position keyCounter with the area id, so the oid-based paths
                // built below address that element.
                xmlSerializer.SetAttribute(string.Format(@"Esri/BusinessAnalyst/StdGeoLevels/Feature[{0}]", keyCounter), "oid", keys[i].ToString(), esriXmlSetPropertyAction.esriXSPAAddOrReplace);
                int innerKeyCounter = 0;
                foreach (StdGeoLevelsMd.IdPair pair in pairList)
                {
                    // Pairs with neither value are skipped without advancing innerKeyCounter. For
                    // example, pairs (3, null), (null, null) and (null, "x") under area "A" become
                    // GLFeature 0 with oidGL 3 and GLFeature 1 with id x.
                    if (!(pair.OidGL != null || pair.Id != null))
                        continue;

                    string currentKeyPath = string.Format(keyPath, keys[i].ToString(), innerKeyCounter);
                    if (pair.OidGL != null)
                        xmlSerializer.SetAttribute(currentKeyPath, "oidGL", pair.OidGL.Value.ToString(), esriXmlSetPropertyAction.esriXSPAAddOrReplace);
                    if (pair.Id != null)
                        xmlSerializer.SetAttribute(currentKeyPath, "id", pair.Id, esriXmlSetPropertyAction.esriXSPAAddOrReplace);
                    innerKeyCounter++;
                }
                keyCounter++;
            }
        }

        /// <summary>
        /// Removes each known entry in its own try block, so a missing entry or a failed removal
        /// does not stop the rest.
        /// </summary>
        void RemoveStdGeoLevelsMetadata(IPropertySet ps)
        {
            if (ps == null)
                return;

            try { ps.RemoveProperty("Esri/BusinessAnalyst/StdGeoLevels/OnlineDatasetID"); }
            catch { }

            try { ps.RemoveProperty("Esri/BusinessAnalyst/StdGeoLevels/DSLayerID"); }
            catch { }

            try { ps.RemoveProperty("Esri/BusinessAnalyst/StdGeoLevels/UseDataFC"); }
            catch { }

            // Remove old key/value pairs
            for (int i = 0; i < int.MaxValue; i++)
            {
                // Legacy entries come as Key0/Value0, Key1/Value1 and so on. The loop stops at the
                // first index whose key lookup returns null, so a gap hides any later pairs.
                object val = ps.GetProperty(@"Esri/BusinessAnalyst/StdGeoLevels/Key" + i);
                if (val == null)
                    break;

                try { ps.RemoveProperty(@"Esri/BusinessAnalyst/StdGeoLevels/Key" + i); }
                catch { }

                try { ps.RemoveProperty(@"Esri/BusinessAnalyst/StdGeoLevels/Value" + i); }
                catch { }
            }

            // Remove xml GeoLevels
            try { ps.RemoveProperty("Esri/BusinessAnalyst/StdGeoLevels"); }
            catch { }
        }




        // The serialized information is read from the FeatureClass.
        public void Deserialize(IFeatureLayer FL)
        {
            // A null layer becomes a call with null metadata, which clears the settings through
            // CleanUp.
            if (FL == null)
            {
                Deserialize((ESRI.ArcGIS.Geodatabase.IMetadata)null);
                return;
            }
            Deserialize(FL.FeatureClass);
        }

        // The serialized information is read from the FeatureClass.
        public void Deserialize(IFeatureClass FC)
        {
            // A class that is not IMetadata, or null, becomes null metadata and clears the
            // settings.
            ESRI.ArcGIS.Geodatabase.IMetadata metadata = FC as ESRI.ArcGIS.Geodatabase.IMetadata;
            Deserialize(metadata);
        }

        /// <summary>
        /// Overwrites the settings from the metadata's property set. With no metadata or no
        /// property set, CleanUp empties them and also releases and drops the held reference.
        /// </summary>
        public void Deserialize(ESRI.ArcGIS.Geodatabase.IMetadata metadata)
        {
            try
            {
                if (metadata == null || metadata.Metadata == null)
                {
                    CleanUp();
                    return;
                }

                IPropertySet PropSet = (IPropertySet)metadata.Metadata;

                // Each value is read through Utilities.GetSinglePropertyFromMetadata with its
                // short key and cast with as string, so a missing or non-string value becomes null
                // in the field.
                m_nameField = Utilities.GetSinglePropertyFromMetadata(PropSet, "NameField") as string;

                bool syncLayerTypeOnce = true;
                // Esri/SyncOnce is read as an array. Only a single value equal to "false", in any
                // letter case, turns off reading the layer type and the geography levels; a
                // missing entry, several values or any other text leave both enabled.
                object[] arrayObjectVal = PropSet.GetProperty("Esri/SyncOnce") as object[];
                if (arrayObjectVal != null && arrayObjectVal.Length == 1)
                {
                    string valueString = arrayObjectVal[0] as string;
                    if (string.Compare(valueString, "false", StringComparison.OrdinalIgnoreCase) == 0)
                        syncLayerTypeOnce = false;
                }

                if (syncLayerTypeOnce)
                {
                    m_layerType = Utilities.GetSinglePropertyFromMetadata(PropSet, "LayerType") as string;
                }
                else
                {
                    // do not allow LayerType to be overwritten
                    m_layerType = string.Empty;
                }

                m_fingerprintsString = Utilities.GetSinglePropertyFromMetadata(PropSet, "Fingerprints") as string;

                m_linkField = Utilities.GetSinglePropertyFromMetadata(PropSet, "LinkField") as string;

                m_areaIDField = Utilities.GetSinglePropertyFromMetadata(PropSet, "AreaIDField") as string;

                m_ringID = Utilities.GetSinglePropertyFromMetadata(PropSet, "RingIDField") as string;

                m_ringDef = Utilities.GetSinglePropertyFromMetadata(PropSet, "RingDef") as string;

                m_idField = Utilities.GetSinglePropertyFromMetadata(PropSet, "IDField") as string;

                m_ringDesc = Utilities.GetSinglePropertyFromMetadata(PropSet, "RingDesc") as string;

                m_storeIDField = Utilities.GetSinglePropertyFromMetadata(PropSet, "StoreIDField") as string;

                m_longDescriptionFieldName = Utilities.GetSinglePropertyFromMetadata(PropSet, "LongDescriptionFieldName") as string;

                m_repositoryItemName = Utilities.GetSinglePropertyFromMetadata(PropSet, "LayerName") as string;

                m_storeLayerPath = Utilities.GetSinglePropertyFromMetadata(PropSet, "StoreLayerPath") as string;

                m_storeLayerName = Utilities.GetSinglePropertyFromMetadata(PropSet, "StoreLayerName") as string;

                m_customerLayerPath = Utilities.GetSinglePropertyFromMetadata(PropSet, "CustomerLayerPath") as string;

                m_customerLayerName = Utilities.GetSinglePropertyFromMetadata(PropSet, "CustomerLayerName") as string;

                m_tradeAreaLayerPath = Utilities.GetSinglePropertyFromMetadata(PropSet, "TradeAreaLayerPath") as string;

                m_tradeAreaLayerName = Utilities.GetSinglePropertyFromMetadata(PropSet, "TradeAreaLayerName") as string;

                m_analysisLayerPath = Utilities.GetSinglePropertyFromMetadata(PropSet, "AnalysisLayerPath") as string;

                m_analysisLayerName = Utilities.GetSinglePropertyFromMetadata(PropSet, "AnalysisLayerName") as string;

                // Unlike the other settings, ToolName and Comments keep their previous values when
                // the entry is missing.
                string tool = Utilities.GetSinglePropertyFromMetadata(PropSet, "ToolName") as string;
                if (tool != null)
                    m_toolName = tool;

                string comment = Utilities.GetSinglePropertyFromMetadata(PropSet, "Comments") as string;
                if (comment != null)
                    m_comment = comment;

                // Reset before parsing so a missing entry reads as false. bool.Parse accepts only
                // true or false text in any letter case; anything else throws here, is logged and
                // leaves false.
                m_internalData = false;
                try
                {
                    string isInternal = Utilities.GetSinglePropertyFromMetadata(PropSet, "IsInternalData") as string;
                    if (isInternal != null)
                        m_internalData = bool.Parse(isInternal);
                }
                catch (Exception e)
                {
                    Logger.Trace(e.ToString());
                    //ignore
                }

                // An exception inside this call, such as a non-string value hitting its casts, is
                // logged by the outer catch with the settings above already loaded.
                if (syncLayerTypeOnce)
                {
                    DeserializeStdGeoLevelsMetadata(PropSet);
                }
                else
                {
                    // do not allow std geolevels to be overwritten
                    m_geoLevelsMetadata = null;
                }
            }
            catch (Exception e)
            {
                Logger.Trace(e.ToString());
            }
        }

        /// <summary>
        /// Builds a new geography level table, choosing between the flat Key/Value layout and the
        /// XML layout by the version attribute. The table is discarded when DSLayerID is missing.
        /// </summary>
        void DeserializeStdGeoLevelsMetadata(IPropertySet ps)
        {
            m_geoLevelsMetadata = new StdGeoLevelsMd();
            // These direct casts throw on a value that is not a string, and the exception reaches
            // the catch in Deserialize.
            m_geoLevelsMetadata.OnlineDatasetID = (string)Utilities.GetSinglePropertyFromMetadata(ps, "StdGeoLevels/OnlineDatasetID");
            m_geoLevelsMetadata.OnlineHierarchy = (string)Utilities.GetSinglePropertyFromMetadata(ps, "StdGeoLevels/OnlineHierarchy");
            m_geoLevelsMetadata.DSLayerID = (string)Utilities.GetSinglePropertyFromMetadata(ps, "StdGeoLevels/DSLayerID");
            // Only the exact lowercase text "true" sets the flag, matching what
            // SerializeStdGeoLevelsMetadata writes.
            m_geoLevelsMetadata.UseDataFC = (string)Utilities.GetSinglePropertyFromMetadata(ps, "StdGeoLevels/UseDataFC") == "true";

            if (m_geoLevelsMetadata.DSLayerID == null)
            {
                m_geoLevelsMetadata = null;
                return;
            }

            // test if there is an "advanced" (xml) version of the std geolevels
            IXmlPropertySet2 xmlDeserializer = ps as IXmlPropertySet2;
            object versionObj;
            // The attribute comes back as an object array whose first element holds the version
            // text. A missing attribute or an empty array gives an empty version, and a failed
            // cast leaves the initial empty text.
            xmlDeserializer.GetAttribute("Esri/BusinessAnalyst/StdGeoLevels", "version", out versionObj);
            if (versionObj != null)
            {
                try
                {
                    object[] values = (object[])versionObj;
                    if (values.Length > 0)
                        m_geoLevelsMetadata.MetadataVersion = values[0].ToString();
                    else
                        m_geoLevelsMetadata.MetadataVersion = string.Empty;
                }
                catch
                {
                }
            }
            else
                m_geoLevelsMetadata.MetadataVersion = string.Empty;

            // Example: no attribute gives version 9.1, which is below 9.4, so the flat branch
            // runs. The "9.4" written by SerializeStdGeoLevelsMetadata parses to 9.4, which is not
            // below it, so the XML branch runs. Text that Version cannot parse throws here.
            if (m_geoLevelsMetadata.Version < new Version(9, 4))
            {
                // Reads pairs from index 0 and stops at the first missing key, missing value or
                // value that is not an integer. For example, Key0 "A" with Value0 "5" and no Key1
                // yields one pair for A with oidGL 5 and a null id.
                for (int i = 0; i < Int32.MaxValue; i++)
                {
                    object keyObj = Utilities.GetSinglePropertyFromMetadata(ps, "StdGeoLevels/Key" + i);
                    object valObj = Utilities.GetSinglePropertyFromMetadata(ps, "StdGeoLevels/Value" + i);

                    if (keyObj == null)
                        break;
                    if (valObj == null)
                        break;

                    int val;
                    if (!int.TryParse(valObj.ToString(), out val))
                        break;

                    m_geoLevelsMetadata.AddPair(keyObj.ToString(), val, null);
                }
            }
            else
            {
                // The XML is read with DTD processing ignored and no resolver, then each GLFeature
                // element under a Feature is visited.
                string xml = xmlDeserializer.GetXml("Esri/BusinessAnalyst/StdGeoLevels");

                XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                XPathDocument document = new XPathDocument(XmlReader.Create(new MemoryStream(Encoding.UTF8.GetBytes(xml)), readerSettings));
                XPathNavigator navigator = document.CreateNavigator();
                // The path is relative to the document root, so nodes match only when the XML
                // returned by GetXml has StdGeoLevels as its root element.
                XPathNodeIterator nodeIter = navigator.Select(@"StdGeoLevels/Feature/GLFeature");

                foreach (XPathNavigator node in nodeIter)
                {
                    // GetAttribute returns empty text when an attribute is absent, so a missing id
                    // becomes empty rather than null. A missing or non-numeric oidGL leaves the
                    // number null.
                    string strOidGL = node.GetAttribute("oidGL", string.Empty);
                    string strId = node.GetAttribute("id", string.Empty);

                    int? num = null;
                    int iOidGL;
                    if (int.TryParse(strOidGL, out iOidGL))
                        num = iOidGL;

                    // Moves up to the enclosing Feature element to read the area id written by
                    // SerializeStdGeoLevelsMetadata.
                    node.MoveToParent();
                    string strOid = node.GetAttribute("oid", string.Empty);

                    // Each GLFeature adds one pair under its Feature's oid, so an area id listed
                    // on several Feature elements collects all their pairs.
                    m_geoLevelsMetadata.AddPair(strOid, num, strId);
                }
            }
        }

        /// <summary>
        /// Resets the layer type, the field names, tool name, comment and the linked layer paths
        /// and names to empty, and the internal flag to false. Then it releases the held metadata
        /// reference if it is a COM object and sets it to null.
        /// </summary>
        public void CleanUp()
        {
            m_layerType = string.Empty;
            m_nameField = string.Empty;
            m_linkField = string.Empty;
            m_ringID = string.Empty;
            m_idField = string.Empty;
            m_ringDesc = string.Empty;
            m_ringDef = string.Empty;
            m_areaIDField = string.Empty;

            m_comment = string.Empty;
            m_toolName = string.Empty;


            m_storeLayerPath = ""; //stores the file path of the store layer
            m_storeLayerName = ""; //stores the file layer name of the store layer
            m_customerLayerPath = ""; //stores the file path of the customer layer
            m_customerLayerName = ""; //stores the file layer name of the customer layer
            m_tradeAreaLayerPath = ""; //stores the file path of the trade area layer
            m_tradeAreaLayerName = ""; //stores the file layer name of the trade area layer
            m_analysisLayerPath = ""; //stores the file path of the analysis layer
            m_analysisLayerName = ""; //stores the file layer name of the analysis layer

            m_internalData = false;
            if (m_metadata != null)
            {
                if (Marshal.IsComObject(m_metadata)) Marshal.ReleaseComObject(m_metadata);
                m_metadata = null;
            }
        }
        /// <summary>
        /// Picks a field index for display, trying in order: NameField if it is a string field, a
        /// string field named NAME, the first string field, the IDField of any type, and last the
        /// first integer, small integer, single or double field. Returns -1 when the held metadata
        /// is not a feature class or nothing matches.
        /// </summary>
        public int FindDisplayNameField()
        {
            int ret = -1;

            try
            {
                ret = -1;
                // Works only when the held reference is also a feature class; any other metadata
                // object returns -1 at once.
                IFeatureClass fClass = m_metadata as IFeatureClass;
                if (fClass == null)
                    return ret;
                IFields inFeatureClassFields = fClass.Fields;

                // First preference is findFieldName (next we would look for NameField)
                try
                {
                    if (!(NameField == "" || NameField == null))
                    {
                        ret = inFeatureClassFields.FindField(NameField);
                        if (ret > 0 && inFeatureClassFields.get_Field(ret).Type != ESRI.ArcGIS.Geodatabase.esriFieldType.esriFieldTypeString)
                            ret = -1;
                    }
                }
                catch
                {
                    ret = -1;
                }

                // Second preference is NAME field
                if (ret == -1)
                {
                    try
                    {
                        // FindField returns -1 when the name is not found, which keeps ret at -1
                        // for the next fallback. Example: with no NameField and fields OBJECTID,
                        // Shape and a string NAME, this step returns 2.
                        ret = inFeatureClassFields.FindField("NAME");
                        if (ret < 0 || (ret > 0 && inFeatureClassFields.get_Field(ret).Type != ESRI.ArcGIS.Geodatabase.esriFieldType.esriFieldTypeString))
                            ret = -1;
                    }
                    catch
                    {
                        ret = -1;
                    }
                }
                

                // Look for first string field
                if (ret == -1)
                {
                    try
                    {
                        // Scans from index 0 and keeps the first string field found.
                        for (int i = 0; i < inFeatureClassFields.FieldCount; i++)
                        {
                            if (inFeatureClassFields.get_Field(i).Type == esriFieldType.esriFieldTypeString)
                            {
                                ret = i;
                                break;
                            }
                        }

                    }
                    catch
                    {
                        ret = -1;
                    }
                }

                // Next preference is findID field
                if (ret == -1)
                {
                    try
                    {
                        if (!(IDField == "" || IDField == null))
                        {
                            // The ID field is taken whatever its type; a name that is not found
                            // leaves -1 for the numeric scan.
                            ret = inFeatureClassFields.FindField(IDField);
                        }
                    }
                    catch
                    {
                        ret = -1;
                    }
                }

                // Finally just pick any numeric field
                if (ret == -1)
                {
                    for (int i = 0; i < inFeatureClassFields.FieldCount; i++)
                    {
                        if (inFeatureClassFields.get_Field(i).Type == esriFieldType.esriFieldTypeInteger ||
                            inFeatureClassFields.get_Field(i).Type == esriFieldType.esriFieldTypeDouble ||
                            inFeatureClassFields.get_Field(i).Type == esriFieldType.esriFieldTypeSingle
                            || inFeatureClassFields.get_Field(i).Type == esriFieldType.esriFieldTypeSmallInteger
                            )
                        {
                            ret = i;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any unexpected failure is logged, and the index found so far, possibly -1, is
                // returned.
                Logger.Trace(e.ToString());
            }

            return ret;
        }

        /// <summary>
        /// Releases only the held metadata reference, the same way CleanUp ends; the settings
        /// fields keep their values.
        /// </summary>
        public void Dispose()
        {
            if (m_metadata != null)
            {
                if (Marshal.IsComObject(m_metadata)) Marshal.ReleaseComObject(m_metadata);
                m_metadata = null;
            }
        }

        /// <summary>
        /// Container for std geolevels metadata.
        /// This is bascially an ID table
        /// </summary>
        public class StdGeoLevelsMd
        {
            /// <summary>
            /// DSLayerID decides whether the table exists at all: Deserialize drops the table when
            /// it is null, and SerializeStdGeoLevelsMetadata writes it whenever the table has keys.
            /// </summary>
            public string DSLayerID = "";
            public bool UseDataFC;
            /// <summary>
            /// Raw version text from the XML attribute; empty text maps to version 9.1 and so to
            /// the flat Key/Value layout.
            /// </summary>
            string m_metadataVersion = "";
            Version m_version;
            /// <summary>
            /// Maps each area id to the pairs added for it. It is created on the first AddPair and
            /// stays null until then.
            /// </summary>
            Dictionary<string, List<IdPair>> idsByAreaId;

            #region Properties
            public string MetadataVersion
            {
                get { return m_metadataVersion; }
                set
                {
                    // Clearing the cached Version makes the next read parse the new text.
                    m_metadataVersion = value;
                    m_version = null;
                }
            }

            public bool IsLocal
            {
                get
                {
                    // True only when both online values are null, empty or whitespace.
                    return string.IsNullOrWhiteSpace(OnlineHierarchy) && string.IsNullOrWhiteSpace(OnlineDatasetID);
                }
            }
            public string OnlineDatasetID { get; set; }
            public string OnlineHierarchy { get; set; }

            public Version Version
            {
                get
                {
                    // Parsed once and cached. Empty text gives 9.1, and text Version cannot parse,
                    // such as "abc", throws on every read until MetadataVersion changes.
                    if (m_version == null)
                    {
                        if (!string.IsNullOrEmpty(m_metadataVersion))
                            m_version = new Version(m_metadataVersion);
                        else
                            m_version = new Version(9, 1);
                    }
                    return m_version;
                }
            }
            #endregion

            #region public
            public void Clear()
            {
                // Empties the map but keeps DSLayerID, UseDataFC, the version and the online
                // values.
                if (idsByAreaId != null)
                    idsByAreaId.Clear();
            }

            public string[] GetKeys()
            {
                // Returns null rather than an empty array when there are no area ids, which
                // SerializeStdGeoLevelsMetadata treats as nothing to write. Key order follows the
                // dictionary's enumeration.
                if (idsByAreaId == null || idsByAreaId.Count == 0)
                    return null;

                ICollection keys = idsByAreaId.Keys;
                String[] strings = new String[keys.Count];
                keys.CopyTo(strings, 0);
                return strings;
            }

            public int GetCount()
            {
                if (idsByAreaId == null)
                    return 0;
                // Counts area ids, not the pairs stored under them.
                return idsByAreaId.Count;
            }

            public List<IdPair> GetValuesByKey(string AreaID)
            {
                if (idsByAreaId == null)
                    return null;

                List<IdPair> pairList = null;
                // An unknown area id leaves pairList null. A known one returns the stored list
                // itself, so changes to that list change the table.
                idsByAreaId.TryGetValue(AreaID, out pairList);
                return pairList;
            }

            /// <summary>
            /// Since each area could be included more than once due to the "ring" approach,
            /// the area id is the key.
            /// </summary>
            /// <param name="AreaID"></param>
            /// <param name="oidGL"></param>
            public void AddPair(string AreaID, int? oidGL, string id)
            {
                // Appends without checking for duplicates, so the same pair added twice is stored
                // twice. A null AreaID makes the dictionary throw ArgumentNullException.
                if (idsByAreaId == null)
                    idsByAreaId = new Dictionary<string, List<IdPair>>();

                List<IdPair> pairList;

                if (!idsByAreaId.TryGetValue(AreaID, out pairList))
                {
                    pairList = new List<IdPair>();
                    idsByAreaId.Add(AreaID, pairList);
                }
                pairList.Add(new IdPair() { Id = id, OidGL = oidGL });
            }
            #endregion

            #region private

            /// <summary>
            /// One entry for an area. Either value may be null, and SerializeStdGeoLevelsMetadata
            /// skips an entry only when both are null.
            /// </summary>
            public class IdPair
            {
                public string Id { get; set; }
                public int? OidGL { get; set; }
            }
            #endregion
        }
    }
}
