/*
 * Finds a field of a feature layer whose values tell each feature apart within an optional
 * analysis extent, and returns those values with their object IDs as two parallel queues. GetIDs
 * tries candidate fields in a fixed order and calls FieldWithUniqueValues on each one. That method
 * replaces both queues, fills them while scanning, and empties them as soon as a value repeats or
 * is empty. The first field that passes is the one reported.
 */
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalraRa.Common
{
    public class FindSimilarUtilities
    {
        /// <summary>
        /// Candidates are tried in this order: the metadata name field (string only), the helper's
        /// name field, every string field in schema order, the metadata ID field (any type), the
        /// helper's ID field, then every integer or small integer field. A null or non-geo layer
        /// returns an empty name and leaves the queues as passed in. When no candidate passes,
        /// nameFieldName is empty.
        /// </summary>
        public static void GetIDs(IFeatureLayer featureLayer, IGeometry curAnalysisExtent, ref Queue<string> ids, ref Queue<string> oids, out string nameFieldName)
        {            
            if (featureLayer == null)
            {
                nameFieldName = string.Empty;
                return;
            }

            IGeoFeatureLayer pGFL = featureLayer as IGeoFeatureLayer;
            if (pGFL == null)
            {
                nameFieldName = string.Empty;
                return;
            }

            MetadataValues metaValues = new MetadataValues(featureLayer);
            IFeatureClass featureClass = pGFL.FeatureClass;
            int fIndex = -1;
            IFields fields = featureClass.Fields;
            string fieldName;

            if (metaValues.NameField != "" && metaValues.NameField != null)
            {
                fIndex = featureClass.FindField(metaValues.NameField);
                if (fIndex >= 0)
                {
                    IField field = fields.get_Field(fIndex);
                    if (field.Type == esriFieldType.esriFieldTypeString)
                    {
                        if (FindSimilarUtilities.FieldWithUniqueValues(pGFL, curAnalysisExtent, metaValues.NameField, ref ids, ref oids))
                        {
                            nameFieldName = metaValues.NameField;
                            return;
                        }
                    }
                }
            }
            
            fieldName = Utilities.GetNameFieldName(featureLayer);
            fIndex = featureClass.FindField(fieldName);

            if (fIndex >= 0 && FindSimilarUtilities.FieldWithUniqueValues(pGFL, curAnalysisExtent, fieldName, ref ids, ref oids))
            {
                nameFieldName = fieldName;
                return;
            }
            
            for (int i = 0; i < fields.FieldCount; i++)
            {
                IField field = fields.get_Field(i);

                if (fields.get_Field(i).Type == esriFieldType.esriFieldTypeString && 
                    FindSimilarUtilities.FieldWithUniqueValues(pGFL, curAnalysisExtent, field.Name, ref ids, ref oids))
                {
                    nameFieldName = field.Name;
                    return;
                }
            }

            if (metaValues.IDField != "" && metaValues.IDField != null &&
                FindSimilarUtilities.FieldWithUniqueValues(pGFL, curAnalysisExtent, metaValues.IDField, ref ids, ref oids))
            {
                nameFieldName = metaValues.IDField;
                return;
            }

            fieldName = Utilities.GetIDFieldName(featureLayer);
            fIndex = featureClass.FindField(fieldName);
            if (fIndex >= 0 &&
                FindSimilarUtilities.FieldWithUniqueValues(pGFL, curAnalysisExtent, fieldName, ref ids, ref oids))
            {
                nameFieldName = fieldName;
                return;
            }

            for (int i = 0; i < fields.FieldCount; i++)
            {
                IField field = fields.get_Field(i);
                if (field.Type == esriFieldType.esriFieldTypeInteger || field.Type == esriFieldType.esriFieldTypeSmallInteger)
                    if (FindSimilarUtilities.FieldWithUniqueValues(pGFL, curAnalysisExtent, field.Name, ref ids, ref oids))
                    {
                        nameFieldName = field.Name;
                        return;
                    }
            }
            nameFieldName = string.Empty;
        }

        /// <summary>
        /// Returns true only if no scanned value repeats or is empty. A field with no matching
        /// features passes with empty queues. A field missing from the class returns false without
        /// touching the queues. Any exception also yields false.
        /// </summary>
        public static bool FieldWithUniqueValues(IGeoFeatureLayer pGFL, IGeometry curAnalysisExtent, string fieldName, ref Queue<string> ids, ref Queue<string> oids)
        {
            try
            {
                IFeatureClass pFC = pGFL.FeatureClass;
                int fIndex = pFC.Fields.FindField(fieldName);
                if (fIndex < 0)
                    return false;

                IQueryFilter pQF = null;
                if (curAnalysisExtent != null)
                {
                    pQF = new SpatialFilter();
                    ISpatialFilter pSpatialFilter = pQF as ISpatialFilter;
                    pSpatialFilter.GeometryField = pFC.ShapeFieldName;
                    pSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
                    pSpatialFilter.Geometry = curAnalysisExtent;
                }
                else
                    pQF = new QueryFilter();

                // Only the object ID and the tested field are requested, which keeps each fetched
                // row small.
                pQF.SubFields = pFC.OIDFieldName + "," + fieldName;
                IFeatureCursor pFCurs = pGFL.Search(pQF, false);
                IFeature pFeature;
                int indexOID = pFC.FindField(pFC.OIDFieldName);
                ids = new Queue<string>();
                oids = new Queue<string>();
                int stopAt = 0;

                // The counter is checked after NextFeature, so at most 10001 features are tested
                // (stopAt 0 through 10000). Later features are not examined, and the field can
                // pass on that sample alone.
                while ((pFeature = pFCurs.NextFeature()) != null && stopAt++ <= 10000)
                {
                    string value = pFeature.get_Value(fIndex).ToString();
                    if (!ids.Contains(value) && value != "" && value != null)
                    {
                        ids.Enqueue(value);
                        oids.Enqueue(pFeature.get_Value(indexOID).ToString());
                    }
                    else
                    {
                        // Clearing both queues keeps a failed candidate from leaving partial
                        // values behind for the caller.
                        ids.Clear();
                        oids.Clear();
                        return false;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
