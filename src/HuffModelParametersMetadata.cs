/*
 * Saves and loads Huff model run settings as the XML file metadata.xml in a folder, and creates or
 * opens a distance table in a file geodatabase at that same folder. Deserialize reads the XML and
 * then records the folder, while Serialize stamps the modification times, writes the XML and
 * records the folder. The travel-time enum is written to and read from XML through a string
 * property. CreateDriveTimeTable and OpenDriveTimeTable both need FolderPath to be set first, and
 * OpenDriveTimeTable opens the table named in DriveTimeTableName, which CreateDriveTimeTable fills
 * in.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using dalraRa.Common;
using BACommonInterfacesLib;
using ESRI.ArcGIS.Geometry;

namespace dalraRa.Common
{
    public class HuffModelParametersMetadata : SessionParameters
    {
        public const string DEFAULT_METADATA_FILENAME = "metadata.xml";

        /// <summary>
        /// Base table name passed to ValidateTableName, so the table that is actually created may
        /// have an adjusted name.
        /// </summary>
        public const string DEFAULT_DISTANCES_FILENAME = "DriveTime";

        /// <summary>
        /// Names of the three columns of the distance table, one row per customer and store pair.
        /// </summary>
        public const string CUST_ID_FLD_NAME = "CustID";
        public const string STORE_ID_FLD_NAME = "StoreID";
        public const string DISTANCES_FLD_NAME = "Dist";

        private string m_hmvFileName;
        private esriDistanceCalcType m_ttType;
        private string m_driveTimeTableName;
        /// <summary>
        /// Not written to XML because FolderPath is read-only and XmlIgnore'd; only the folder
        /// constructor, Deserialize and Serialize set it.
        /// </summary>
        private string m_folderPath;

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor; FolderPath stays null until
        /// Deserialize or Serialize sets it.
        /// </summary>
        public HuffModelParametersMetadata()
        {
        }

        public HuffModelParametersMetadata(string folder)
        {
            m_folderPath = folder;
        }

        public string HuffModelVariablesFileName
        {
            get
            {
                return m_hmvFileName;
            }
            set
            {
                m_hmvFileName = value;
            }
        }
        /// <summary>
        /// The getter writes the enum member name, for example esriDistanceCalcTypeDriveTime. The
        /// setter also accepts the short form, so "DriveTime" maps to
        /// esriDistanceCalcTypeDriveTime. Any value not listed leaves TypeOfTravelTime unchanged.
        /// </summary>
        [XmlElement("TypeOfTravelTime")]
        public string TypeOfTravelTimeString
        {
            get
            {
                return TypeOfTravelTime.ToString();
            }

            set
            {
                switch (value)
                {
                    case "esriDistanceCalcTypeUnknown":
                        TypeOfTravelTime = esriDistanceCalcType.esriDistanceCalcTypeUnknown;
                        break;
                    case "esriDistanceCalcTypeDriveTime":
                        TypeOfTravelTime = esriDistanceCalcType.esriDistanceCalcTypeDriveTime;
                        break;
                    case "esriDistanceCalcTypeDriveDistance":
                        TypeOfTravelTime = esriDistanceCalcType.esriDistanceCalcTypeDriveDistance;
                        break;
                    case "esriDistanceCalcTypeStraightLine":
                        TypeOfTravelTime = esriDistanceCalcType.esriDistanceCalcTypeStraightLine;
                        break;
                    case "Unknown":
                        TypeOfTravelTime = esriDistanceCalcType.esriDistanceCalcTypeUnknown;
                        break;
                    case "DriveTime":
                        TypeOfTravelTime = esriDistanceCalcType.esriDistanceCalcTypeDriveTime;
                        break;
                    case "DriveDistance":
                        TypeOfTravelTime = esriDistanceCalcType.esriDistanceCalcTypeDriveDistance;
                        break;
                    case "StraightLine":
                        TypeOfTravelTime = esriDistanceCalcType.esriDistanceCalcTypeStraightLine;
                        break;
                }
            }
        }

        [XmlIgnore]
        public esriDistanceCalcType TypeOfTravelTime
        {
            get
            {
                return m_ttType;
            }
            set
            {
                m_ttType = value;
            }
        }

        public string DriveTimeTableName
        {
            get
            {
                return m_driveTimeTableName;
            }
            set
            {
                m_driveTimeTableName = value;
            }
        }

        [XmlIgnore]
        public string FolderPath
        {
            get
            {
                return m_folderPath;
            }
        }

        /// <summary>
        /// Uses FolderPath and DriveTimeTableName without checks, and unlike the other methods it
        /// does not wrap errors in BAException.
        /// </summary>
        public ITable OpenDriveTimeTable()
        {
            IFeatureWorkspace fw = DBUtilities.OpenWorkspace(FolderPath, DBUtilities.WorkspaceType.FileBasedGeodatabase) as IFeatureWorkspace;
            return fw.OpenTable(DriveTimeTableName);
        }

        public ITable CreateDriveTimeTable()
        {
            try
            {
                IFieldsEdit fieldsTemp = new FieldsClass();
                IFieldEdit fldEdit;

                // Both ID columns are strings of length 20, so IDs are compared as text.
                fldEdit = new FieldClass();
                fldEdit.Name_2 = CUST_ID_FLD_NAME;
                fldEdit.Length_2 = 20;
                fldEdit.Type_2 = esriFieldType.esriFieldTypeString;
                fieldsTemp.AddField(fldEdit);

                fldEdit = new FieldClass();
                fldEdit.Name_2 = STORE_ID_FLD_NAME;
                fldEdit.Length_2 = 20;
                fldEdit.Type_2 = esriFieldType.esriFieldTypeString;
                fieldsTemp.AddField(fldEdit);

                // The distance column is a non-nullable double with precision 7 and scale 2, so
                // every row must carry a distance value.
                fldEdit = new FieldClass();
                fldEdit.Name_2 = DISTANCES_FLD_NAME;
                fldEdit.DomainFixed_2 = true;
                fldEdit.Editable_2 = true;
                fldEdit.IsNullable_2 = false;
                fldEdit.Length_2 = 16;
                fldEdit.Precision_2 = 7;
                fldEdit.Scale_2 = 2;
                fldEdit.Type_2 = esriFieldType.esriFieldTypeDouble;
                fieldsTemp.AddField(fldEdit);

                // The field checker adjusts the field definitions to the rules of this workspace,
                // and validatedFields, not fieldsTemp, is what the table is created from.
                IFeatureWorkspace fw = DBUtilities.OpenWorkspace(FolderPath, DBUtilities.WorkspaceType.FileBasedGeodatabase) as IFeatureWorkspace;
                IFieldChecker fieldChecker = new FieldCheckerClass();
                fieldChecker.ValidateWorkspace = fw as IWorkspace;
                IEnumFieldError fieldErrors;
                IFields validatedFields;
                fieldChecker.Validate(fieldsTemp, out fieldErrors, out validatedFields);

                string tableName;
                // The validated name is stored in DriveTimeTableName so that OpenDriveTimeTable,
                // also after a Serialize and Deserialize round trip, finds the same table.
                fieldChecker.ValidateTableName(DEFAULT_DISTANCES_FILENAME, out tableName);
                DriveTimeTableName = tableName;
                // Any existing table with this name is deleted so that CreateTable does not
                // collide with it. If OpenTable throws because no such table exists, the exception
                // is only traced and creation continues.
                try
                {
                    // Evtl. löschen
                    IDataset d = fw.OpenTable(tableName) as IDataset;
                    if (d != null)
                    {
                        d.Delete();
                    }
                }
                catch (Exception eex)
                {
                    Logger.Trace(eex.ToString());
                }
                // Passing null for both class IDs and an empty configuration keyword leaves these
                // to the workspace defaults.
                return fw.CreateTable(tableName, validatedFields, null, null, "");
            }
            catch (BAException eex)
            {
                throw new BAException(eex.Message, eex);
            }
            catch (Exception eex)
            {
                throw new BAException("Can't create table", eex);
            }
        }

        public static HuffModelParametersMetadata Deserialize(string folderPath)
        {
            try
            {
                // A null or empty path raises a BAException, which the catch below wraps again
                // with the same message.
                if ((folderPath == null) || (folderPath == ""))
                {
                    throw new BAException("Invalid path to metadata folder");
                }

                string filename = System.IO.Path.Combine(folderPath, HuffModelParametersMetadata.DEFAULT_METADATA_FILENAME);
                XmlSerializer deserializer = new XmlSerializer(typeof(HuffModelParametersMetadata));
                TextReader textReader = new StreamReader(filename);
                HuffModelParametersMetadata mdf = deserializer.Deserialize(textReader) as HuffModelParametersMetadata;
                // The folder is not stored in the XML, so it is set here from the argument the
                // file was read from.
                mdf.m_folderPath = folderPath;
                textReader.Close();

                return mdf;
            }
            catch (BAException eex)
            {
                throw new BAException(eex.Message, eex);
            }
            catch (Exception eex)
            {
                throw new BAException("Can't load metadata", eex);
            }
        }

        public void Serialize(string folderPath)
        {
            // Each save refreshes LastModificationTime. CreationTime is copied from it only when
            // it equals string.Empty, and a null CreationTime is left as it is.
            this.LastModificationTime = Utilities.GetCurrentDateTimeString();
            if (this.CreationTime == string.Empty)
            {
                this.CreationTime = this.LastModificationTime;
            }

            try
            {
                if ((folderPath == null) || (folderPath == ""))
                {
                    throw new BAException("Invalid path to metadata folder");
                }
                string filename = System.IO.Path.Combine(folderPath, HuffModelParametersMetadata.DEFAULT_METADATA_FILENAME);
                XmlSerializer serializer = new XmlSerializer(this.GetType());
                TextWriter textWriter = new StreamWriter(filename);
                serializer.Serialize(textWriter, this);
                // The folder is recorded after a successful write, so later table calls use the
                // folder just saved to.
                m_folderPath = folderPath;
                textWriter.Close();
            }
            catch (BAException eex)
            {
                throw new BAException(eex.Message, eex);
            }
            catch (Exception eex)
            {
                throw new BAException("Can't save metadata", eex);
            }
        }
    }
}
