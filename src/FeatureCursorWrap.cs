using System;
using System.Collections.Generic;
using System.Linq;
using BDSLib;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using System.Runtime.InteropServices;

namespace dalraRa.Common
{
    /// <summary>
    /// Wrapper for IFeatureCursor and for IBDSDataReader.
    /// </summary>
    public class FeatureCursorWrap : IDisposable
    {
        private FeatureLayerWrap layer_;

        /// <summary>set for BDS case</summary>
        private IBDSDataReader bdsDataReader_;

        /// <summary>set for cursor case</summary>
        private IFeatureCursor cursor_;

        /// <summary>array of maps from [index of field in layer_.FileClass_] to [index of subfield in bdsDataReader_]</summary>
        private int[] realFCFieldIndexToIndexInRecordOfBDSDataReader_;

        /// <summary>this objects is reusable and is used to improve performance each call of NextFeature
        /// we assume that this code is single threaded and within NextFeature method.
        /// CalcStats is ancestor of DemoCalc and it tries to calculate features in multithread!!! so we should not have this method in the DemoCalc code
        /// and this trick may damage the CalcStats!!! we do not ever reuse this CalcStats because once created should be destroyed.</summary>
        private FeatureWrap reusableFeatureWrap_;

        /// <summary>list of ids from client side (it is used during enumeration instead of cursor_) </summary>
        private IEnumerable<int> oids_;
        /// <summary>
        /// Drives BDS reading; created once in the constructor and never rewound, so the ids are
        /// read in a single pass.
        /// </summary>
        private IEnumerator<int> enumOIDs_;

        private bool bGeometryValueRequired_;

        private ScriptCalculator[] summsCalcs_;

        /// <summary>
        /// Values of the current BDS record in reader order; CalcSummValue reads them, so they must
        /// be set before any summarization is computed.
        /// </summary>
        private object[] valuesOfRealFieldsOfCurrentBdsFeature_;

        private FiltersForSummarizations filtersForSumms_;
        /// <summary>
        /// Indexed by summarization index; entries stay null for summarizations without a filter.
        /// </summary>
        private Func<double, bool>[] summIndexToFilter_;
        private List<int> indicesOfSummsWithFilterDefined_;

        /// <summary>
        /// constructor for cursor based features cursor
        /// </summary>
        /// <param name="cursor">The cursor.</param>
        /// <param name="featureLayerWrap">The feature layer wrapper.</param>
        public FeatureCursorWrap(IFeatureCursor cursor, FeatureLayerWrap featureLayerWrap)
        {
            layer_ = featureLayerWrap;
            cursor_ = cursor;
        }

        /// <summary>
        /// constructor for BDS and cursor based featurecursorWrap
        /// </summary>
        /// <param name="oids">object ids of features to return</param>
        /// <param name="subfields">names of the fields and summarizations to read</param>
        /// <param name="featureLayerWrap">The feature layer wrapper.</param>
        /// <param name="filtersForSumms">filters applied to summarization values</param>
        public FeatureCursorWrap(IEnumerable<int> oids, 
            string[] subfields, 
            FeatureLayerWrap featureLayerWrap, 
            FiltersForSummarizations filtersForSumms = null)
        {
            layer_ = featureLayerWrap;
            if (featureLayerWrap.IsBDS)
            {
                bdsDataReader_ = featureLayerWrap.BDSDataReader;
            }

            enumOIDs_ = oids.GetEnumerator();
            oids_ = oids;
            filtersForSumms_ = filtersForSumms;

            // The set drops duplicate names; the OID field is always read.
            var fieldsNamesBeingUsed = new HashSet<string>(subfields);
            fieldsNamesBeingUsed.Add(layer_.OIDFieldName);

            if (filtersForSumms != null)
            {
                foreach (var filterForSumm in filtersForSumms.Filters)
                {
                    // Filter keys are added so the fields they depend on are read as well.
                    fieldsNamesBeingUsed.Add(filterForSumm.Key);
                }

                // Keys that are not summarizations get no entry here.
                summIndexToFilter_ = new Func<double, bool>[layer_.SummarizationCount];
                indicesOfSummsWithFilterDefined_ = new List<int>();
                foreach (var filterForSumm in filtersForSumms.Filters)
                {
                    int idxSumm;
                    if (layer_.IsSummarization(filterForSumm.Key, out idxSumm))
                    {
                        summIndexToFilter_[idxSumm] = filterForSumm.Value;
                        indicesOfSummsWithFilterDefined_.Add(idxSumm);
                    }
                }
            }

            // Geometry is fetched only when the shape field was asked for, because only GetValues2
            // returns it.
            bGeometryValueRequired_ = (fieldsNamesBeingUsed != null &&
                fieldsNamesBeingUsed.FirstOrDefault(n => n == layer_.ShapeFieldName) != null);

            if (layer_.IsBDS)
            {
                string[] subfieldsInRecordOfBDSDataReader;//fields and subfields which will be really set in bds reader
                // Must run before the map below is built, since it sets which fields the reader
                // returns and in what order.
                InitSummsCalcsAndSetFields(fieldsNamesBeingUsed.ToArray(),
                    out subfieldsInRecordOfBDSDataReader);

                // -1 marks fields not in the reader record; lookups turn these into null.
                realFCFieldIndexToIndexInRecordOfBDSDataReader_ = new int[layer_.RealFieldsCount];
                for (int i = 0; i < realFCFieldIndexToIndexInRecordOfBDSDataReader_.Length; i++)
                {
                    realFCFieldIndexToIndexInRecordOfBDSDataReader_[i] = -1;
                }
                for (int i = 0; i < subfieldsInRecordOfBDSDataReader.Length; i++)
                {
                    // Position i in the reader record belongs to the i-th name; each name must be
                    // found by FindField, as -1 would index outside the array.
                    realFCFieldIndexToIndexInRecordOfBDSDataReader_[layer_.FindField(subfieldsInRecordOfBDSDataReader[i])] = i;
                }
            }
            Reset();
        }

        /// <summary>
        /// Inits the summs calcs.
        /// </summary>
        /// <param name="subfields">names of the fields and summarizations to read</param>
        /// <param name="realSubfieldsInBDSRecord">names of the real fields set in the BDS data reader</param>
        private void InitSummsCalcsAndSetFields(string[] subfields, out string[] realSubfieldsInBDSRecord)
        {
            realSubfieldsInBDSRecord = null;
            if (!layer_.IsBDS)
            {
                return;
            }

            var fieldsOfBDSRecord = new HashSet<string>();
            var availableFieldsInBDSDataReader = new Dictionary<string, int>();//map from name of field available for BDSdataReader to the field index.

            for (int i = 0; i < layer_.BDSDataReader.AvailableFields.FieldCount; i++)
            {
                availableFieldsInBDSDataReader[layer_.BDSDataReader.AvailableFields.get_Field(i).Name] = i;
            }

            summsCalcs_ = new ScriptCalculator[layer_.SummarizationCount];

            // "*" means every real field and summarization.
            if (subfields.Contains("*"))
            {
                subfields = layer_.NamesOfRealFieldsAndSumms;
            }

            var availableSummarizations = layer_.BdsReader.Summarizations;
            foreach (var name in subfields)
            {
                int idxSumm;
                if (layer_.IsRealField(name))
                {
                    fieldsOfBDSRecord.Add(name);
                }
                else if (layer_.IsBDS && layer_.IsSummarization(name, out idxSumm))
                {
                    //preparing ScrCalculator for this summarization:
                    HashSet<string> usedRealFieldNames;//real fields used in calculation of this summarization
                    // Also reports the real fields the script uses, so they are added to the
                    // reader record.
                    var scrCalc = new ScriptCalculator(availableSummarizations,
                        name,
                        availableFieldsInBDSDataReader,
                        out usedRealFieldNames);
                    summsCalcs_[idxSumm] = scrCalc;

                    fieldsOfBDSRecord.UnionWith(usedRealFieldNames);
                }
            }
            // Names without a reader index are dropped. SetFields and the returned names both
            // enumerate the same unchanged set, so their positions match.
            var idxFieldsInBDSDataReader = fieldsOfBDSRecord.Select(fieldName => layer_.GetRealFieldIndexInBDSDataReader(fieldName))
                .Where(idx => idx >= 0)
                .ToArray();
                
            layer_.BDSDataReader.SetFields(idxFieldsInBDSDataReader);
            realSubfieldsInBDSRecord = fieldsOfBDSRecord.Where(fieldName => layer_.GetRealFieldIndexInBDSDataReader(fieldName) >= 0)
                .ToArray();
        }

        public IEnumerable<int> OIDs
        {
            get
            {
                if (oids_ != null)
                {
                    return oids_;
                }
                if (cursor_ != null)
                {
                    // Enumerating this consumes rows from the cursor.
                    return new EnumOIDsFromCursor(cursor_).AsEnumerable();
                }
                return new int[] { };
            }
        }

        /// <summary>
        /// Reset
        /// </summary>
        public void Reset()
        {

        }

        /// <summary>
        /// Gets a cursor over the features with the given object ids, in the given order; null if there are none.
        /// </summary>
        /// <param name="oids">The oids.</param>
        private IFeatureCursor GetCursorByOIDs(IEnumerable<int> oids)
        {
            // An empty id list gives a null cursor, and NextFeature then returns null.
            var oidsList = oids.ToArray();
            if (oidsList.Any())
            {
                return layer_.FeatureClass_.GetFeatures(oidsList, false);//false: to return in specified order 
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// In the BDS case the same FeatureWrap instance is returned every call and overwritten, so
        /// callers must not keep the previous one; the cursor case builds a new wrapper each time.
        /// </summary>
        public FeatureWrap NextFeature()
        {
            if (bdsDataReader_ != null)
            {
                if (enumOIDs_ == null)
                {
                    return null;
                }
                
                //next feature from BDS
            nextBdsFeature:
                if (!enumOIDs_.MoveNext())
                {
                    return null;
                }
                var oid = enumOIDs_.Current;

                valuesOfRealFieldsOfCurrentBdsFeature_ = null;
                IGeometry geom = null;
                if (bGeometryValueRequired_)
                {
                    valuesOfRealFieldsOfCurrentBdsFeature_ = bdsDataReader_.GetValues2(oid, out geom);
                }
                else
                {
                    valuesOfRealFieldsOfCurrentBdsFeature_ = bdsDataReader_.GetValues(oid);
                }

                // Filters are applied here only in AND mode and when not flagged init-only; in OR
                // mode features come back unfiltered.
                if (filtersForSumms_ != null && 
                    !filtersForSumms_.InitOnlyAndDoNotApply
                    && filtersForSumms_.ByAND
                    && summIndexToFilter_ != null &&
                    indicesOfSummsWithFilterDefined_ != null)
                {
                    foreach(var idxSumm in indicesOfSummsWithFilterDefined_)
                    {
                        var filter = summIndexToFilter_[idxSumm];
                        var value = CalcSummValue(idxSumm);
                        var dValue = Convert.ToDouble(value);
                        //as soon as at least one the some values is not out of range => it is reason to stop processing the current feature
                        if (!filter(dValue))
                        {
                            // Skip the rejected feature and read the next id.
                            goto nextBdsFeature;
                        }
                    }
                }
                //let`s reuse the wrapper feature instance and initialize it with the data
                if (reusableFeatureWrap_ == null)
                {
                    reusableFeatureWrap_ = new FeatureWrap(oid, valuesOfRealFieldsOfCurrentBdsFeature_, this, 
                        realFCFieldIndexToIndexInRecordOfBDSDataReader_, geom);
                }
                else
                {
                    reusableFeatureWrap_.OID = oid;
                    reusableFeatureWrap_.Shape = geom;
                    reusableFeatureWrap_.ValuesOfRealFields = valuesOfRealFieldsOfCurrentBdsFeature_;
                }
                return reusableFeatureWrap_;
            }
            else
            {
                if (cursor_ == null)
                {
                    // Created lazily from the ids on first call.
                    cursor_=GetCursorByOIDs(oids_);
                }
                var feature = cursor_ != null ? cursor_.NextFeature() : null;
                return feature != null ? new FeatureWrap(feature, layer_) : null;
            }
        }

        internal FeatureLayerWrap Layer
        {
            get { return layer_; }
        }

        /// <summary>
        /// Returns null when the summarization was not prepared; fields missing from the current
        /// record are passed to the script as null.
        /// </summary>
        internal object CalcSummValue(int idxSumm)
        {
            if (summsCalcs_[idxSumm] == null) return null;
            return summsCalcs_[idxSumm].Calculate(usedRealFieldName =>
            {
                int idxRealFieldInFC = layer_.FindField(usedRealFieldName);
                if (idxRealFieldInFC < 0) return null;
                int idxUsedRealFieldInBdsSubfields = realFCFieldIndexToIndexInRecordOfBDSDataReader_[idxRealFieldInFC];
                if (idxUsedRealFieldInBdsSubfields < 0) return null;
                return valuesOfRealFieldsOfCurrentBdsFeature_[idxUsedRealFieldInBdsSubfields];
            });
        }

        public object CalcSummValue(string summName)
        {
            int idxSumm;
            if (layer_.IsSummarization(summName, out idxSumm))
            {
                return CalcSummValue(idxSumm);
            }
            return null;
        }

        /// <summary>
        /// NOT GUARANTEED TO WORK!!! safely release com object wrapped in this object
        /// </summary>
        public void Release()
        {
            // Only the cursor is released; the BDS reader is left as is, and the cursor cannot be
            // used afterwards.
            if (cursor_ != null && Marshal.IsComObject(cursor_))
            {
                Marshal.ReleaseComObject(cursor_);
            }
        }

        /// <summary>
        /// NOT GUARANTEED TO WORK!!! strongly and safely release com object wrapped in this object
        /// </summary>
        public void FinalRelease()
        {
            if (cursor_ != null)
            {
                Marshal.FinalReleaseComObject(cursor_);
            }
        }

        /// <summary>
        /// Dispose all instances
        /// </summary>
        public void Dispose()
        {
            Release();
        }
    }
}
