using System;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using System.Runtime.CompilerServices;

namespace dalraRa.Common
{
    /// <summary>
    /// wrapper on the feature gotten from cursor or from BDS
    /// </summary>
    public class FeatureWrap
    {
        private FeatureLayerWrap layer_;

        /// <summary>
        /// The feature cursor
        /// </summary>
        private FeatureCursorWrap cursor_;
        
        /// <summary>
        /// Values of the real fields of the current BDS record
        /// </summary>
        private object[] valuesOfRealFields_;

        private IFeature feature_;
        private int[] realFieldIndexToIndexInRecordOfBdsDataReader_;

        /// <summary>
        /// contains "copy"-"real" shape (for bds case - it is not exactly correct on the edges of result for
        /// the reason - that all fc could have 2 bounds - and those objects on these edges should return the right shape,
        /// while Feature.ShapeCopy has access only to the part of the FC defined by BDSlib filter). 
        /// BDS_feature_can_not_return_correct_shape_BUG!!!
        /// necessary only for bds case or not-near-future save operations with FeatureWrap
        /// </summary>
        private IGeometry shape__;
        private int oid__;

        /// <summary>
        /// BDS constructor; the values array belongs to the current record and is replaced by the
        /// cursor on each NextFeature.
        /// </summary>
        public FeatureWrap(int oid, object[] valuesOfRealFields, FeatureCursorWrap cursor, int[] fieldIndexToSubfieldIndexForBDS, IGeometry shape = null)
        {
            layer_ = cursor.Layer;
            cursor_ = cursor;
            valuesOfRealFields_ = valuesOfRealFields;
            OID = oid;
            Shape = shape;
            realFieldIndexToIndexInRecordOfBdsDataReader_ = fieldIndexToSubfieldIndexForBDS;
        }

        /// <summary>
        /// Cursor constructor; OID, shape and values come from the feature.
        /// </summary>
        public FeatureWrap(IFeature feature, FeatureLayerWrap layer)
        {
            layer_ = layer;
            feature_ = feature;
            Feature = feature;
        }

        /// <summary>
        /// Set by the cursor constructor to the wrapped feature.
        /// </summary>
        public IFeature Feature{get; internal set; }
        
        public FeatureLayerWrap LayerWrap
        {
            get
            {
                return layer_;
            }
        }

        internal object[] ValuesOfRealFields
        {
            set
            {
                valuesOfRealFields_ = value;
            }
        }

        public IGeometry Shape
        {
            get
            {
                // A wrapped feature takes precedence over the stored shape.
                return feature_ != null ? feature_.Shape : shape__;
            }            
            set
            {
                shape__ = value;
            }
        }

        public IGeometry ShapeCopy
        {
            get
            {
                if (feature_ != null)
                {
                    return feature_.ShapeCopy;
                }
                if (shape__ != null)
                {
                    // Returns a clone so callers can change it without touching the stored shape.
                    return (IGeometry)((IClone)shape__).Clone();
                }
                return null;
            }
        }

        public int OID
        {
            get
            {
                return feature_ != null ? feature_.OID : oid__;
            }
            set
            {
                oid__ = value;
            }
        }

        [IndexerName("Value")]
        public object this[int idxFieldOrSumm]
        {
            get
            {
                //BDS features
                if (valuesOfRealFields_ != null)
                {
                    // OID and shape are checked first because they are not part of the reader
                    // record.
                    if (idxFieldOrSumm == layer_.OIDFieldInternalIndex)
                    {
                        return OID;
                    }
                    if (idxFieldOrSumm == layer_.ShapeFieldInternalIndex)
                    {
                        return Shape;
                    }

                    int idxSumm;
                    if (layer_.IsRealFieldIndex(idxFieldOrSumm))
                    {
                        int idxOtherArrayInBds = realFieldIndexToIndexInRecordOfBdsDataReader_[idxFieldOrSumm];
                        // -1 means the field was not read, so null is returned.
                        return idxOtherArrayInBds >= 0 ? valuesOfRealFields_[idxOtherArrayInBds] : null;
                    }
                    else if (layer_.IsSummarization(idxFieldOrSumm, out idxSumm))
                    {
                        // Computed from the cursor's current record, so a kept wrapper reflects
                        // the latest feature read.
                        return cursor_.CalcSummValue(idxSumm);
                    }

                    return null;
                }

                //if not BDS: cursor features
                if (feature_ != null)
                {
                    // The cursor case throws for a bad index, while the BDS case returns null.
                    if (idxFieldOrSumm < 0 || idxFieldOrSumm >= feature_.Fields.FieldCount)
                    {
                        throw new ArgumentOutOfRangeException("idxFieldOrSumm");
                    }
                    return feature_.get_Value(idxFieldOrSumm);
                }
                
                return null;
            }
        }
    }
}
