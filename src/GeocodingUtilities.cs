/*
 * Geocodes a table of addresses into a new feature class through a locator, and manages two
 * geocoding settings kept outside the code. The GeocodeTable overloads chain into the last one.
 * That overload lays out the output schema as the locator's match fields followed by the table's
 * fields and any extra fields, recreates the output class, maps copied fields to their created
 * names, and runs MatchTable. A disposable helper turns uninterrupted batching off for the span of
 * a using block, and ForceBackgroundGeocoding decides when to geocode in the background.
 */
using System;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;

using dalraRa.Shared;
using dalraRa.DataAccess;
using ESRI.ArcGIS.Location;
using ESRI.ArcGIS.Geometry;

namespace dalraRa.Common
{
    public abstract class GeocodingUtilities
    {
        /// <summary>
        /// Picks the output workspace from the current output format: the folder itself for
        /// shapefiles, a geodatabase inside it for a personal or file geodatabase. Any failure
        /// yields null.
        /// </summary>
        public static IFeatureClass GeocodeTable(string folderPath,
            string workspaceFileName, string featureClassName,
            ITable table, ILocator locator,
            string addressFieldNames, ITrackCancel trackCancel, out IPropertySet fieldsToCopy)
        {
            fieldsToCopy = null;
            try
            {
                IFeatureWorkspace newClassWorkspace = null;
                BAOutputFormatTypes CurrentModelOutputType = BAOutputFormatTypes.GetCurrentFormat();
                // Any other output format leaves the workspace null, which makes the later dataset
                // lookup fail and this call return null.
                if (CurrentModelOutputType == BAOutputFormatTypes.SHAPEFILE)
                    newClassWorkspace = (IFeatureWorkspace)DBUtilities.CreateWorkspace(folderPath);
                else if (CurrentModelOutputType == BAOutputFormatTypes.PERSONAL_GEODATABASE || CurrentModelOutputType == BAOutputFormatTypes.FILE_GEODATABASE)
                    newClassWorkspace = (IFeatureWorkspace)DBUtilities.CreateWorkspace(folderPath + @"\" + workspaceFileName);

                IFields fixedAddFields;
                // Passing null additional fields gives an output that holds only match fields and
                // table fields.
                return GeocodeTable(newClassWorkspace, featureClassName, table, locator, addressFieldNames, trackCancel, out fieldsToCopy, null, out fixedAddFields);
            }
            catch { }
            return null;
        }

        public static IFeatureClass GeocodeTable(IFeatureWorkspace newClassWorkspace,
            string featureClassName,
            ITable table, ILocator locator,
            string addressFieldNames, ITrackCancel trackCancel, out IPropertySet fieldsToCopy)
        {
            IFields fixedAddFields;
            return GeocodeTable(newClassWorkspace, featureClassName, table, locator, addressFieldNames, trackCancel, out fieldsToCopy, null, out fixedAddFields);
        }

        public static IFeatureClass GeocodeTable(IFeatureWorkspace newClassWorkspace,
            string featureClassName,
            ITable table, ILocator locator,
            string addressFieldNames, ITrackCancel trackCancel, out IPropertySet fieldsToCopy, IFields addFields, out IFields fixedAddFields)
        {
            string outputFields;
            return GeocodeTable(newClassWorkspace, featureClassName, table, locator, addressFieldNames, trackCancel, out fieldsToCopy, addFields, out fixedAddFields, out outputFields);
        }

        public static IFeatureClass GeocodeTable(IFeatureWorkspace newClassWorkspace,
            string featureClassName,
            ITable table, ILocator locator,
            string addressFieldNames, ITrackCancel trackCancel, out IPropertySet fieldsToCopy, IFields addFields, out IFields fixedAddFields, out string outputFields)
        {
            // Outputs are reset first, so every early failure leaves them null or empty.
            outputFields = "";
            fieldsToCopy = null;
            fixedAddFields = null;
            try
            {
                if (!LocatorUtilities.ValidateLocator(locator, 0, DatasetUtilities.CurrentDatasetID))
                    throw new BAUserInfoException("Cannot validate Locator");
                // Geocoding
                IAddressGeocoding pAdrGeocoding = (IAddressGeocoding)locator;
                IFields pfields = new FieldsClass();
                IFieldsEdit pFieldsEdit = (IFieldsEdit)pfields;

                // Field array which will be used as FieldMap
                IFields pMatchFields = pAdrGeocoding.MatchFields;

                // Add the fields in the matchFields FieldMap
                for (int i = 0; i < pMatchFields.FieldCount; i++)
                {
                    // Match fields are cloned, so editing the geometry definition does not change
                    // the locator's own field. The geometry field is given the default spatial
                    // reference.
                    IField curField = ((IClone)pMatchFields.get_Field(i)).Clone() as IField;
                    if (curField.Type == esriFieldType.esriFieldTypeGeometry)
                    {
                        IGeometryDefEdit gde = curField.GeometryDef as IGeometryDefEdit;
                        gde.SpatialReference = SRUtilities.CreateDefaultSR();
                        (curField as IFieldEdit).GeometryDef = (IGeometryDef)gde;
                    }
                    pFieldsEdit.AddField(curField);

                }

                // Add the rest of the fields from the table
                int lastFieldIndex = pfields.FieldCount;
                for (int i = 0; i < table.Fields.FieldCount; i++)
                {
                    IField curField = table.Fields.get_Field(i);
                    // Object ID and geometry fields of the table are left out, the latter only
                    // logged, so the output keeps the match fields' shape.
                    if (curField.Type == esriFieldType.esriFieldTypeOID)
                        continue;

                    if (curField.Type != esriFieldType.esriFieldTypeGeometry)
                        pFieldsEdit.AddField((curField as IClone).Clone() as IField);
                    else
                        Logger.Trace("Another Geometry Field in the Table");
                }

                // Add the additional fields in the FieldMap, if there are any
                if (addFields != null)
                {
                    // Additional fields are filtered the same way. Those not found in the table
                    // are created but get no entry in the copy map built below.
                    for (int i = 0; i < addFields.FieldCount; i++)
                    {
                        IField curField = addFields.get_Field(i);
                        if (curField.Type == esriFieldType.esriFieldTypeOID)
                            continue;

                        if (curField.Type != esriFieldType.esriFieldTypeGeometry)
                            pFieldsEdit.AddField((curField as IClone).Clone() as IField);
                        else
                            Logger.Trace("Another Geometry Field in additional Fields");
                    }
                }

                // maxfield counts every planned field. With four match fields, a table holding
                // OID, NAME and SALES, and no additional fields, it is 6, so indexes 4 and 5 are
                // the candidates for copying.
                int maxfield = pfields.FieldCount;

                // Delete the feature class if it already exists in the output workspace
                var datasetsEnum = ((IWorkspace)newClassWorkspace).get_DatasetNames(esriDatasetType.esriDTFeatureClass);
                // An existing feature class with the requested name is deleted when CanDelete
                // allows it, so the new class can take that name.
                datasetsEnum.Reset();
                IDatasetName datasetName;
                while ((datasetName = datasetsEnum.Next()) != null)
                {
                    if (datasetName.Name == featureClassName)
                    {
                        IDataset inputClass = (IDataset)((IName)datasetName).Open();
                        if (inputClass.CanDelete())
                            inputClass.Delete();
                    }
                    // Each dataset name, and finally the enumerator, is released as soon as it is
                    // no longer needed.
                    if (System.Runtime.InteropServices.Marshal.IsComObject(datasetName)) System.Runtime.InteropServices.Marshal.ReleaseComObject(datasetName);
                }
                if (System.Runtime.InteropServices.Marshal.IsComObject(datasetsEnum)) System.Runtime.InteropServices.Marshal.FinalReleaseComObject(datasetsEnum);

                // The out argument replaces pMatchFields with the created class's fields. Later
                // steps read these at the same positions as pfields and take output and copy names
                // from them rather than from the planned fields.
                IFeatureClass outputFC = DBUtilities.CreateFeatureClass(newClassWorkspace, featureClassName, pfields, out pMatchFields);
                if (addFields != null)
                {
                    // For each additional field, fixedAddFields takes the created field found at
                    // the position that field's name held in pfields.
                    fixedAddFields = new FieldsClass();
                    for (int i = 0; i < addFields.FieldCount; i++)
                    {
                        int fieldPos = pfields.FindField(addFields.get_Field(i).Name);

                        IClone cloneField = pMatchFields.get_Field(fieldPos) as IClone;
                        (fixedAddFields as IFieldsEdit).AddField(cloneField.Clone() as IField);
                    }
                }

                // outFields is the comma-separated list of the first lastFieldIndex created field
                // names, the match fields. Three match fields named A, B and C give A,B,C.
                string outFields = "";
                for (int i = 0; i < lastFieldIndex; i++)
                {
                    if (i == 0)
                        outFields = (pMatchFields.get_Field(i)).Name;
                    else
                        outFields += "," + (pMatchFields.get_Field(i)).Name;
                }

                outputFields = outFields;
                fieldsToCopy = new PropertySetClass();

                // Each copy-map key is a created field name and each value is the matching source
                // name, covering only fields that exist in the table. In the earlier example,
                // indexes 4 and 5 map the created NAME and SALES fields from the table's NAME and
                // SALES.
                for (int i = lastFieldIndex; i < maxfield; i++)
                {
                    if (table.FindField(pfields.get_Field(i).Name) < 0 )
                        continue;
                    if (pfields.get_Field(i).Type == esriFieldType.esriFieldTypeOID)
                        continue;

                    string from = pfields.get_Field(i).Name;
                    string to = pMatchFields.get_Field(i).Name;
                    fieldsToCopy.SetProperty(to, from);
                }

                IAddressInputs addressInputs = locator as IAddressInputs;
                string fields = "";
                for (int f = 0; f < addressInputs.AddressFields.FieldCount; f++)
                    fields += "," + addressInputs.AddressFields.get_Field(f).AliasName;

                try //IUnknown error can be thrown from the MatchTable. It is done that way to avoid geocoding to 15 String[Number] error
                {
                    // The locator is passed by reference and may be replaced, so it is cast to
                    // IAddressGeocoding again before matching.
                    AGOUtilities.ApplySignOnProperties(ref locator);
                    pAdrGeocoding = (IAddressGeocoding)locator;
                    // The empty where clause means every row is geocoded, and trackCancel lets the
                    // caller stop the match.
                    pAdrGeocoding.MatchTable(table, addressFieldNames, "", outputFC, outFields, fieldsToCopy, trackCancel);
                }
                catch (Exception ex)
                {
                    // Any matching failure becomes a BAException with localized text, which the
                    // outer handler wraps once more and rethrows.
                    throw new BAException(RMW.GetStr("IDS_UNABLE_TO_GEOCODE", typeof(GeocodingUtilities)) + " " + RMW.GetStr("IDS_TAB_IN_USE", typeof(GeocodingUtilities)), ex);
                }
                return outputFC;
            }
            catch (BAException ce)
            {
                throw new BAException("Exception in GeocodeTable: ", ce);
            }
            catch (Exception e)
            {
                // Exceptions that are not BAException end here: they are logged, and null is
                // returned instead of a feature class.
                Logger.Trace("Exception in GeocodeTable: " + e.ToString());
            }
            return null;
        }

        /// <summary>
        /// Writes the string true or false to the UninterruptedBatching value under the locator key
        /// in the local-machine registry.
        /// </summary>
        public static void SetCentrusUninterruptedBatching(bool setOn)
        {
            if (setOn)
                BARegistryUtilities.SetValue(RegistryRoots.LOCAL_MACHINE, "SOFTWARE\\Centrus\\ESRILocator", "UninterruptedBatching", "true");
            else
                BARegistryUtilities.SetValue(RegistryRoots.LOCAL_MACHINE, "SOFTWARE\\Centrus\\ESRILocator", "UninterruptedBatching", "false");
        }

        /// <summary>
        /// Returns true only when the table's workspace type allows background execution, the
        /// global RunGeocodingInBackground property parses as true, and the table has more than 100
        /// rows; 101 rows qualify, 100 do not. A missing or non-boolean property gives false.
        /// </summary>
        public static bool ForceBackgroundGeocoding(ITable table)
        {
            if (!GPFunctionUtilities .IsBackgroundExecutionAllowedForWorkspaceType( DBUtilities.GetWorkspaceType(table)))
                return false;

            bool run;
            if (!bool.TryParse((string)BARegistryUtilities.GetGlobalProperty("RunGeocodingInBackground"), out run))
                return false;

            return run && table.RowCount(null) > 100;
        }
    }

    /// <summary>
    /// Turns uninterrupted batching off when created and on when disposed. Inside a using block it
    /// is off, and afterwards it is on whatever it was before.
    /// </summary>
    public class CentrusUninterruptedBatchingModeHelper : IDisposable
    {
        public CentrusUninterruptedBatchingModeHelper()
        {
            GeocodingUtilities.SetCentrusUninterruptedBatching(false);
        }

        public void Dispose()
        {
            GeocodingUtilities.SetCentrusUninterruptedBatching(true);
        }
    }
}
