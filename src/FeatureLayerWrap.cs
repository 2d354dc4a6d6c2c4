/*
 * Wraps an ArcGIS feature layer so callers read fields the same way whether or not
 * Utilities.IsLayerBDS flags the layer; a flagged layer also exposes summarization values through
 * its BDS reader objects. Fields use one index space: real fields first, then one virtual field
 * per summarization. On a flagged layer, searches strip summarization names from the subfields and
 * run the real query. They can combine the resulting OIDs with those passing summarization filters
 * over display features, then hand OIDs plus the requested names to FeatureCursorWrap. Field maps,
 * summarization lists and OID/Shape indices are built lazily and cached; the generators at the end
 * stream values and statistics on top of Search.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using System.Linq; using BDSLib;


namespace dalraRa.Common
{
	/// <summary>
	/// Holds one layer plus, when flagged, its BDS reader, data reader and helper. Each lazily
	/// built cache below is filled once and never refreshed, so the layer's field set is assumed
	/// fixed for the wrapper's lifetime.
	/// </summary>
	[ComVisible( false )]
	public class FeatureLayerWrap
    {
        /// <summary>
        /// int.MinValue marks "not looked up yet", so a lookup that returns -1 is still cached and
        /// not repeated.
        /// </summary>
        int oidFieldRealIndex_ = int.MinValue, shapeFieldRealIndex_ = int.MinValue;

		public FeatureLayerWrap( IFeatureLayer fLayer )
		{
			fLayer_ = fLayer;
			// The flag is fixed here and picks the code path in nearly every member; for an
			// ordinary layer the three BDS objects stay null.
			isBds_ = Utilities.IsLayerBDS( fLayer );
			if (isBds_)
			{
				bdsReader_ = DBUtilities.ReadBDSLayer( fLayer.FeatureClass );
				IBDSInfo bdsInfo = new BDSInfoClass();
				bdsDataReader_ = bdsInfo.GetBDSDataReader( fLayer.FeatureClass );
				bdsHelper_ = bdsInfo.GetBDSHelper( fLayer.FeatureClass );
			}
        }
        /// <summary>
        /// Built on first use from Summarizations, so it only works on a flagged layer, where that
        /// list is non-null.
        /// </summary>
        private IField[] virtualFieldsForSumms__;
        IField[] VirtualFieldsForSumms
        {
            get
            {
                if (virtualFieldsForSumms__ == null)
                    virtualFieldsForSumms__ = Summarizations.Select( summ =>
                    {
                        IFieldEdit fieldEdit = new FieldClass();
                        fieldEdit.Name = summ.Name;
                        fieldEdit.AliasName = summ.Alias;
                        IBDSSummarizationDefaults2 summ2 = (IBDSSummarizationDefaults2)summ;
                        // A summarization whose default value type is a shape gets a string field;
                        // every other summarization is exposed as a double field.
                        fieldEdit.Type = summ2.DefaultValueType == esriCalculationValueType.esriCalculationValueTypeShape ? esriFieldType.esriFieldTypeString : esriFieldType.esriFieldTypeDouble;
                        return (IField)fieldEdit;
                    } ).ToArray();
                return virtualFieldsForSumms__;
            }
        }

        /// <summary>
        /// The FeatureCursorWrap returned for a flagged layer is driven by a list of OIDs plus the
        /// original subfield names, including summarization names. For an ordinary layer it wraps
        /// the feature class cursor directly and ignores the summarization filters.
        /// </summary>
        public FeatureCursorWrap Search( IQueryFilter qf, ShapeValueRequirement shapeRequirement, FiltersForSummarizations filtersForSumms = null )
        {
            if (isBds_)
            {
                // This mutates the caller's filter, so Shape stays requested after the call.
                if (shapeRequirement == ShapeValueRequirement.Yes)
                    if (string.IsNullOrEmpty( qf.SubFields ))
                        qf.SubFields = ShapeFieldName;
                    else
                        qf.AddField( ShapeFieldName );

                // The feature class itself knows nothing of summarization names, so they must be
                // removed before the real search.
                IQueryFilter qfSummLess = GetQueryFilterCloneWithRemovedSummsFromSubfields( qf );
                IFeatureCursor cur = FeatureClass_.Search( qfSummLess, false );

                IEnumerable<int> oidsFiltered = null;
                // InitOnlyAndDoNotApply lets the filters travel with the cursor without narrowing
                // the OIDs.
                if (filtersForSumms != null && !filtersForSumms.InitOnlyAndDoNotApply)
                {
                    ISpatialFilter spatialFilter = null;
                    IQueryFilter queryFilter = null;
                    // The clone keeps the spatial part but drops the where clause, so
                    // summarization filters are tested against every feature in the spatial
                    // extent, not just those matching the attribute condition.
                    if (qf is ISpatialFilter)
                    {
                        spatialFilter = (ISpatialFilter)((IClone)qf).Clone();
                        spatialFilter.WhereClause = "";
                        queryFilter = spatialFilter;
                    }
                    else
                    {
                        queryFilter = (IQueryFilter)((IClone)qf).Clone();
                        queryFilter.WhereClause = "";
                    }
            
                    IEnumerable<int> filteredBySumms = FilterBySummsFilter( queryFilter, filtersForSumms );

                    // The real cursor is read to the end here so its OIDs can be combined as sets.
                    var oids = new EnumOIDsFromCursor( cur ).AsEnumerable().ToList();
                    var fromCur = new HashSet<int>( oids );
                    var fromSumms = new HashSet<int>( filteredBySumms );

                    // With ByOR an OID passes if either side has it; with ByAND it must be in
                    // both. If neither flag is set, the cursor's OIDs are kept unchanged and the
                    // summarization result is ignored.
                    if (filtersForSumms.ByOR)
                        fromCur.UnionWith( fromSumms );
                    else if (filtersForSumms.ByAND)
                        fromCur.IntersectWith( fromSumms );

                    oidsFiltered = fromCur;
                }
                else
                    oidsFiltered = new EnumOIDsFromCursor( cur ).AsEnumerable();
                // Passing qf.SubFields rather than the stripped clone lets the cursor wrap also
                // serve summarization values requested by name.
                return new FeatureCursorWrap( oidsFiltered, qf.SubFields.Split( ',' ), this, filtersForSumms );
            }
            else
                return new FeatureCursorWrap( FeatureClass_.Search( qf, false ), this );
        }

        /// <summary>
        /// For a flagged layer only OIDs come from the display features; field values are then
        /// supplied by FeatureCursorWrap for the original subfields.
        /// </summary>
        public FeatureCursorWrap SearchDisplayFC( IQueryFilter qf, FiltersForSummarizations filtersForSumms )
        {
            if (isBds_)
            {
                IQueryFilter qfClone = (IQueryFilter)((IClone)qf).Clone();
                // Only the OID is needed from the display search, which keeps the layer's own
                // query small.
                qfClone.SubFields = OIDFieldName;
                IFeatureCursor cur = ((IGeoFeatureLayer)FeatureLayer_).SearchDisplayFeatures( qfClone, false );

                return new FeatureCursorWrap( new EnumOIDsFromCursor( cur ).AsEnumerable(), qf.SubFields.Split( ',' ), this, filtersForSumms );
            }
            else
                return new FeatureCursorWrap( DisplayFC.Search( qf, false ), this );
        }

		/// <summary>
		/// On a flagged layer summarization names are removed first, since the feature class cannot
		/// count with them in the subfields.
		/// </summary>
		public int FeatureCount( IQueryFilter sf )
		{
            return FeatureClass_.FeatureCount( isBds_ ? GetQueryFilterCloneWithRemovedSummsFromSubfields( sf ) : sf );
        }

        public IQueryFilter GetQueryFilterCloneWithRemovedSummsFromSubfields( IQueryFilter qf )
        {
            string[] _;
            return GetQueryFilterCloneWithRemovedSummsFromSubfields( qf, out _ );
        }

        /// <summary>
        /// Splits the subfields into real names for the clone and summarization-only names for the
        /// out array. A name that is neither is dropped from both. Example: "NAME, POP_S, Shape",
        /// where POP_S is a summarization, gives subfields "NAME,Shape" and out {"POP_S"}.
        /// </summary>
        public IQueryFilter GetQueryFilterCloneWithRemovedSummsFromSubfields( IQueryFilter qf, out string[] summNamesInSubfields )
        {
            summNamesInSubfields = new string[0];
            // A null filter yields null with an empty name array rather than throwing.
            if (qf == null)
                return null;
            IQueryFilter cl = (IQueryFilter)((IClone)qf).Clone();
            if (!string.IsNullOrEmpty( qf.SubFields ))
            {
                // Names are trimmed before lookup, so spaces after commas do not hide a real
                // field.
                cl.SubFields = string.Join(",", qf.SubFields.Split(',').Select(n => n.Trim()).Where(n => IsRealField(n)).ToArray());
                // A name that is both real and a summarization counts only as real, matching
                // FindField's precedence.
                summNamesInSubfields = qf.SubFields.Split(',').Select(n => n.Trim()).Where(n => IsSummarization(n) && !IsRealField(n)).ToArray();
            }
            return cl;
        }

        public static KeyValuePair<K, V> MakePair<K, V>( K k, V v )
        {
            return new KeyValuePair<K, V>( k, v );
        }

        /// <summary>
        /// Mutates the given filter: adds every filter key and the OID field to its subfields, then
        /// runs the display search and applies the predicates to what it returns.
        /// </summary>
        public IEnumerable<int> FilterBySummsFilter( IQueryFilter qf, FiltersForSummarizations filtersForSumms )
        {
            if (filtersForSumms != null && filtersForSumms.Filters != null)
                AddSubfieldsIfMissing( qf, filtersForSumms.Filters.Select( f => f.Key ) );

            AddSubfieldsIfMissing( qf, new[] { OIDFieldName } );
            FeatureCursorWrap cur = SearchDisplayFC( qf, null );
            return FilterBySummsFilter( cur, filtersForSumms );
        }

        /// <summary>
        /// Returns the OIDs of features passing the summarization predicates; with no filter object
        /// every OID from the cursor is returned.
        /// </summary>
        public IEnumerable<int> FilterBySummsFilter( FeatureCursorWrap cursor, FiltersForSummarizations filtersForSumms )
        {
            if (filtersForSumms == null)
                return cursor.OIDs;

            List<KeyValuePair<int, Func<double, bool>>> filters = new List<KeyValuePair<int,Func<double, bool>>>();

            // Keys that are not summarizations are skipped, so they never affect the result.
            foreach(var f in filtersForSumms.Filters)
            {
                int idxSumm;
                if (IsSummarization( f.Key, out idxSumm ))
                {
                    int fIdx = FindField( f.Key );
                    filters.Add( MakePair( fIdx, f.Value ) );
                }
            }
            List<int> oids = new List<int>();
            FeatureWrap fw;
            while ((fw = cursor.NextFeature()) != null)
            {
                // AND starts true and fails on the first failing predicate; OR starts false and
                // succeeds on the first passing one. So under ByOR with no usable predicates no
                // OID passes. Example, ByOR with predicates v>10 and v<0: value 5 fails both and
                // is excluded, value 12 passes.
                bool overallSuccess = !filtersForSumms.ByOR;
                foreach (KeyValuePair<int, Func<double, bool>> f in filters)
                {
                    try
                    {
                        double value = Convert.ToDouble( fw[ f.Key ] );
                        Func<double, bool> op = f.Value;
                        // A value that cannot be converted to double throws, and the catch below
                        // skips that predicate, so it neither passes nor fails the feature.
                        if (filtersForSumms.ByAND)
                        {
                            if (!op( value ))
                            {
                                overallSuccess = false;
                                break;
                            }
                        }
                        else if (filtersForSumms.ByOR && op( value ))
                        {
                            overallSuccess = true;
                            break;
                        }
                    }
                    catch { }
                }
                // If neither ByAND nor ByOR is set, overallSuccess stays true and every feature
                // passes.
                if (overallSuccess)
                    oids.Add( fw.OID );
            }
            return oids;
        }

        public IBDSReader4 BdsReader
		{
			get { return ((IBDSReader4)bdsReader_); }
		}

        /// <summary>
        /// Real fields take precedence; a summarization is addressed past the real fields. Example:
        /// with 7 real fields, summarization 2 maps to index 9. Unknown names give -1.
        /// </summary>
        public int FindField(string nameOfRealFieldOrSumm)
		{
            int idxSumm;
            int idx = FindRealField( nameOfRealFieldOrSumm );
            if (idx >= 0)
                return idx;
            else if (isBds_ && IsSummarization( nameOfRealFieldOrSumm, out idxSumm ))
                return RealFieldsCount + idxSumm;
			else
				return -1;
		}

        /// <summary>
        /// Null or empty names return -1 without touching the dictionary, whose lookup would throw
        /// on null.
        /// </summary>
        public int FindRealField(string fieldName)
        {
            if (string.IsNullOrEmpty( fieldName ))
                return -1;
            int idx;
            if (RealFieldNameToIndex.TryGetValue( fieldName, out idx ))
                return idx;
            else
                return -1;
        }

        /// <summary>
        /// Следует использовать только тогда, когда точно знаем, что метод IFeatureClassBDS.BDSDataReader доступен,
        /// т.е. когда IsBDS возвращает true, иначе возникнет исключение
        /// </summary>
        public int GetRealFieldIndexInBDSDataReader(string fieldName)
        {
            return bdsDataReader_.FindField( fieldName );
        }

        /// <summary>
        /// True for the real-field range [0, RealFieldsCount), which includes the appended OID and
        /// Shape entries.
        /// </summary>
        public bool IsRealFieldIndex(int fieldIndex)
        {
            return fieldIndex >= 0 && fieldIndex < RealFieldsCount;
        }

        public bool IsRealField(string fieldOrSummName)
        {
            return RealFieldNameToIndex.ContainsKey( fieldOrSummName );
        }

        public IFields RealFieldsWhichWithoutOIDandShapeIfBDS
        {
            get
            {
                if (!isBds_)
                    return FeatureClass_.Fields;
                else
                    // методы GetFields() и Fields интерфейсов IFieldsBDS и IBDSDataReader отличаются: первый включает OID 
                    // и Shape, а второй - нет (хотя на это особо нигде не описано)
                    return bdsDataReader_.AvailableFields;
            }
        }

        /// <summary>
        /// Maps each real field name to its position in the combined index space, built by
        /// InitRealFields on first access.
        /// </summary>
        Dictionary<string, int> realFieldNameToIndex_;
        Dictionary<string, int> RealFieldNameToIndex
        {
            get
            {
                if (realFieldNameToIndex_ == null)
                    InitRealFields();
                return realFieldNameToIndex_;
            }
        }

        string[] namesOfRealFields_;
        string[] NamesOfRealFields
        {
            get
            {
                if (namesOfRealFields_ == null)
                    InitRealFields();
                return namesOfRealFields_;
            }
        }

        int oidFieldInternalIndex_, shapeFieldInternalIndex_; // это индексы с учетом порядка полей, содержащихся в realFieldNameToIndex_
        /// <summary>
        /// Builds the name map and name list from the real fields. For an ordinary layer OID and
        /// Shape are already among the fields, so their internal indices equal their positions. For
        /// a flagged layer the available fields lack them, so they are appended. Example: 5
        /// available fields give OID index 5 and Shape index 6. Field names must be unique, since
        /// Dictionary.Add throws on a repeat.
        /// </summary>
        void InitRealFields()
        {
            IFields realFields = RealFieldsWhichWithoutOIDandShapeIfBDS;
            realFieldNameToIndex_ = new Dictionary<string, int>();
            List<string> realFieldsNames = new List<string>();
            for (int i = 0; i < realFields.FieldCount; i++)
            {
                realFieldNameToIndex_.Add( realFields.Field[i].Name, i );
                realFieldsNames.Add( realFields.Field[i].Name );
            }
            // The internal OID and Shape indices are set only here, so OIDFieldInternalIndex and
            // ShapeFieldInternalIndex read 0 until the first access to RealFieldNameToIndex or
            // NamesOfRealFields.
            if (!realFieldNameToIndex_.TryGetValue( OIDFieldName, out oidFieldInternalIndex_ ))
            {
                oidFieldInternalIndex_ = realFieldNameToIndex_.Count;
                realFieldNameToIndex_.Add( OIDFieldName, oidFieldInternalIndex_ );
                realFieldsNames.Add( OIDFieldName );
            }
            if (!realFieldNameToIndex_.TryGetValue( ShapeFieldName, out shapeFieldInternalIndex_ ))
            {
                shapeFieldInternalIndex_ = realFieldNameToIndex_.Count;
                realFieldNameToIndex_.Add( ShapeFieldName, shapeFieldInternalIndex_ );
                realFieldsNames.Add( ShapeFieldName );
            }
            namesOfRealFields_ = realFieldsNames.ToArray();
        }

        public int FindDemoIDField()
        {
            return Utilities.FindDemoIDField( RealFieldsWhichWithoutOIDandShapeIfBDS );
        }

        #region Summs related
        /// <summary>
        /// The isBds_ check must come first: on an ordinary layer SummNameToIndex stays null and
        /// TryGetValue would throw.
        /// </summary>
        public bool IsSummarization( string summName )
        {
            int idxSumm;
            return isBds_ && SummNameToIndex.TryGetValue( summName, out idxSumm );
        }

        public bool IsSummarization( string fieldName, out int idxSumm )
        {
            idxSumm = -1;
            return isBds_ && SummNameToIndex.TryGetValue( fieldName, out idxSumm );
        }

        /// <summary>
        /// Summarization indices occupy [RealFieldsCount, RealFieldsCount + SummarizationCount).
        /// Example: 7 real fields and 3 summarizations make 7..9 valid, and field 9 is
        /// summarization 2.
        /// </summary>
        public bool IsSummarization( int idxField, out int idxSumm )
        {
            idxSumm = -1;
            if (isBds_)
            {
                if (idxField >= this.RealFieldsCount && idxField < RealFieldsCount + this.SummarizationCount)
                {
                    idxSumm = idxField - RealFieldsCount;
                    return true;
                }
                else
                    return false;
            }
            else return false;
        }

        public bool IsSummarization( int idxField )
        {
            int idxSumm;
            return IsSummarization( idxField, out idxSumm );
        }

        /// <summary>
        /// The inverse of IsSummarization by index: gives -1 for an ordinary layer or an
        /// out-of-range summarization index.
        /// </summary>
        public int GetVirtualFieldIndexOfSumm( int idxOfSumm )
        {
            if (isBds_ && idxOfSumm >= 0 && idxOfSumm < SummarizationCount)
                return idxOfSumm + RealFieldsCount;
            else
                return -1;
        }

        /// <summary>
        /// On an ordinary layer SummarizationCount is 0, so every index returns null without
        /// touching the virtual field cache.
        /// </summary>
        public IField GetVirtualFieldForSumm( int idxOfSumm )
        {
            if (idxOfSumm >= 0 && idxOfSumm < SummarizationCount)
                return VirtualFieldsForSumms[idxOfSumm];
            else return null;
        }

        /// <summary>
        /// Reports 0 for an ordinary layer instead of reading NamesOfSummarizations, which would be
        /// null there.
        /// </summary>
        public int SummarizationCount 
        {
            get
            {
                if (!IsBDS) return 0;
                return NamesOfSummarizations.Length;
            }
        }

        string[] summNames__;
        public string[] NamesOfSummarizations
        {
            get
            {
                if (summNames__ == null)
                    InitSummsCollections();
                return summNames__;
            }
        }

        Dictionary<string, int> summNameToIndex__;
        Dictionary<string, int> SummNameToIndex
        {
            get
            {
                if (summNameToIndex__ == null)
                    InitSummsCollections();
                return summNameToIndex__;
            }
        }

        /// <summary>
        /// Fills the name array and the name-to-position map together, so both agree on positions.
        /// Without a BDS reader both stay null and are rebuilt on each access, still null.
        /// </summary>
        private void InitSummsCollections()
        {
            if (bdsReader_ != null)
            {
                BDSSummarizations summarizations = bdsReader_.Summarizations;
                List<string> summsNames = new List<string>( summarizations.Count );
                summNameToIndex__ = new Dictionary<string, int>( summarizations.Count );
                for (int i = 0; i < summarizations.Count; i++)
                {
                    BDSSummarization summarization = (BDSSummarization)summarizations.GetSum(i);
                    summNameToIndex__.Add( summarization.Name, i );
                    summsNames.Add( summarization.Name );
                }
                summNames__ = summsNames.ToArray();
            }
        }

        /// <summary>
        /// Lists summarization objects in the same order as NamesOfSummarizations; it is null for
        /// an ordinary layer.
        /// </summary>
        List<IBDSSummarization> summs_;
        public List<IBDSSummarization> Summarizations
        {
            get
            {
                if (summs_ == null && bdsReader_ != null)
                {
                    summs_ = new List<IBDSSummarization>();
                    BDSSummarizations summarizations = bdsReader_.Summarizations;
                    for (int i = 0; i < summarizations.Count; i++)
                        summs_.Add( (IBDSSummarization)summarizations.GetSum( i ) );
                }
                return summs_;
            }
        }

        /// <summary>
        /// Returns null when there are no summarization names; an index outside the array throws.
        /// </summary>
        public string GetSummName( int idxSumm )
        {
            if (NamesOfSummarizations == null)
                return null;
            return NamesOfSummarizations[idxSumm];
        }
        #endregion

        public IField GetRealFieldOrSumm( string fieldName )
		{
            return GetField( FindField( fieldName ), true);
		}

        
        /// <summary>
        /// Maps an index from the combined space back to a field. Summarization indices give
        /// virtual fields. Indices of the data reader's own fields give those fields. The appended
        /// OID and Shape indices give the feature class's actual fields only when withOIDAndShape
        /// is true. Anything else gives null.
        /// </summary>
        public IField GetField( int idxOfRealFieldOrSumm, bool withOIDAndShape = true )
        {
            if (idxOfRealFieldOrSumm < 0)
                return null;
            if (isBds_)
            {
                int idxSumm;
                if (IsSummarization( idxOfRealFieldOrSumm, out idxSumm ))
                {
                    if (idxSumm >= VirtualFieldsForSumms.Length)
                        return null;
                    else
                        return VirtualFieldsForSumms[idxSumm];
                }
                else if (idxOfRealFieldOrSumm < RealFieldsWhichWithoutOIDandShapeIfBDS.FieldCount)
                    return RealFieldsWhichWithoutOIDandShapeIfBDS.get_Field( idxOfRealFieldOrSumm );
                else if (withOIDAndShape)
                    if (idxOfRealFieldOrSumm == oidFieldInternalIndex_)
                        return FeatureClass_.Fields.get_Field( OIDFieldRealIndex );
                    else if (idxOfRealFieldOrSumm == shapeFieldInternalIndex_)
                        return FeatureClass_.Fields.get_Field( ShapeFieldRealIndex );
            }
            else
                return FeatureClass_.Fields.get_Field( idxOfRealFieldOrSumm );
            // Reached for a flagged layer when the index lies past the available fields and
            // matches neither OID nor Shape, or withOIDAndShape is false.
            return null;
        }

        /// <summary>
        /// Same real-field lookup as GetField but without the summarization branch, so
        /// summarization indices return null.
        /// </summary>
        public IField GetRealField(int fieldIndex, bool withOIDAndShape = true)
        {
            if (fieldIndex < 0)
                return null;
            if (fieldIndex < RealFieldsWhichWithoutOIDandShapeIfBDS.FieldCount)
                return RealFieldsWhichWithoutOIDandShapeIfBDS.get_Field( fieldIndex );
            else if (withOIDAndShape)
                if (fieldIndex == oidFieldInternalIndex_)
                    return FeatureClass_.Fields.get_Field( OIDFieldRealIndex );
                else if (fieldIndex == shapeFieldInternalIndex_)
                    return FeatureClass_.Fields.get_Field( ShapeFieldRealIndex );
            return null;
        }

        /// <summary>
        /// Includes OID and Shape, appended for a flagged layer, so this can exceed the available
        /// field count by up to 2.
        /// </summary>
        public int RealFieldsCount
        {
            get { return RealFieldNameToIndex.Count; }
        }

        /// <summary>
        /// Size of the whole index space; for an ordinary layer it equals RealFieldsCount.
        /// </summary>
        public int FieldsCountWithSumms
        {
            get { return RealFieldsCount + (isBds_ ? SummNameToIndex.Count : 0); }
        }

        string[] namesOfRealFieldsAndSumms_;
        public string[] NamesOfRealFieldsAndSumms
        {
            get
            {
                if (namesOfRealFieldsAndSumms_ == null)
                {
                    // Order matches the index space: real names, including appended OID and Shape,
                    // then summarization names, which an ordinary layer has none of.
                    List<string> names = new List<string>(FieldsCountWithSumms);
                    names.AddRange( NamesOfRealFields );
                    if (isBds_)
                        names.AddRange( NamesOfSummarizations );
                    namesOfRealFieldsAndSumms_ = names.ToArray();
                }
                return namesOfRealFieldsAndSumms_;
            }
        }

        public string OIDFieldName
        {
            get { return FeatureClass_.OIDFieldName; }
        }

        public string ShapeFieldName
        {
            get { return FeatureClass_.ShapeFieldName; }
        }

        public esriGeometryType ShapeType
        {
            get { return FeatureClass_.ShapeType; }
        }

        public ISpatialReference SpatialReference
        {
            get { return (((IGeoDataset)FeatureClass_)).SpatialReference; }
        }

        // индексы OID-поля и Shape-поля в таблице
        public int OIDFieldRealIndex
        {
            // Index in the feature class's own field list, unlike OIDFieldInternalIndex, which is
            // the position in the combined index space.
            get
            {
                if (oidFieldRealIndex_ == int.MinValue)
                    oidFieldRealIndex_ = FeatureClass_.FindField( OIDFieldName );
                return oidFieldRealIndex_;
            }
        }

        public int OIDFieldInternalIndex
        {
            get { return oidFieldInternalIndex_; }
        }

        /// <summary>
        /// Same lazy lookup as OIDFieldRealIndex, for the Shape field.
        /// </summary>
        public int ShapeFieldRealIndex
        {
            get
            {
                if (shapeFieldRealIndex_ == int.MinValue)
                    shapeFieldRealIndex_ = FeatureClass_.FindField( ShapeFieldName );
                return shapeFieldRealIndex_;
            }
        }

        public int ShapeFieldInternalIndex
        {
            get { return shapeFieldInternalIndex_; }
        }

        public FieldValueRef CreateEmptyFieldValueRef( string fieldName )
        {
            return new FieldValueRef( null, FindField( fieldName ), fieldName );
        }

        /// <summary>
        /// For a flagged layer the alias comes from the resolved field, with "" when none is found.
        /// For an ordinary layer it comes from the layer's field info, which holds layer-level
        /// aliases, and out-of-range indices give null.
        /// </summary>
        public string GetFieldAlias( int idxOfRealFieldOrSumm )
        {
            if (idxOfRealFieldOrSumm < 0)
                return null;
            if (isBds_)
            {
                IField f = GetField( idxOfRealFieldOrSumm );
                if (f == null)
                    return "";
                else
                    return f.AliasName;
            }
            else
            {
                ITableFields tf = (ITableFields)fLayer_;
                if (idxOfRealFieldOrSumm < 0 || idxOfRealFieldOrSumm >= tf.FieldCount)
                    return null;
                return tf.FieldInfo[idxOfRealFieldOrSumm].Alias;
            }
        }

        public string Name
        {
            get
            {
                if (fLayer_ == null)
                    return null;
                return fLayer_.Name;
            }
        }

		public string FeatureClassPath
		{
			get { return DBUtilities.GetFeatureClassPath( FeatureClass_ ); }
		}

        /// <summary>
        /// An ordinary layer is usable when it has a feature class; a flagged layer when a BDS data
        /// reader was obtained.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (!isBds_)
                    return fLayer_.FeatureClass != null;
                else
                    return bdsDataReader_ != null;
            }
        }

		public bool IsBDS
		{
			get { return isBds_; }
		}

		/// <summary>
		/// Counts every row: a flagged layer whose helper supports fast row counting answers
		/// directly. Otherwise -1 signals an invalid wrapper, and a null filter counts everything.
		/// </summary>
		public int FeatureCount()
		{
			if (isBds_ && bdsHelper_ is IPlugInFastRowCount)
				return ((IPlugInFastRowCount)bdsHelper_).RowCount;
			else
			{
				if (!IsValid)
					return -1;
				return fLayer_.FeatureClass.FeatureCount( null );
			}
		}

		public string StandardLayerDatasetID
		{
			get
			{
				if (!isBds_)
					return null;
				return bdsReader_.StandardLayerDatasetID;
			}
		}

        public IFeatureClass FeatureClass_
		{
			get { return fLayer_.FeatureClass; }
		}

        public IFeatureClass DisplayFC
        {
            get { return ((IGeoFeatureLayer)FeatureLayer_).DisplayFeatureClass; }
        }

        public IFeatureLayer FeatureLayer_
		{
			get { return fLayer_; }
		}

        internal IBDSDataReader BDSDataReader
		{
			get { return bdsDataReader_; }
		}

        /// <summary>
        /// Null unless the layer is flagged and its BDS reader exists; NameField below follows the
        /// same rule.
        /// </summary>
        public string IDField
        {
            get
            {
                return isBds_ && bdsReader_ != null ? bdsReader_.MainLayer.DataSourceInfo.IDFieldName : null;
            }
        }

        public string NameField
        {
            get
            {
                return isBds_ && bdsReader_ != null ? bdsReader_.MainLayer.DataSourceInfo.NameFieldName : null;
            }
        }

        #region Generators

        /// <summary>
        /// Yields one array per row, sized to the table's full field count, with only the requested
        /// fields' slots filled at their table indices. The search uses a recycling cursor and the
        /// same array is yielded each time, so a caller must copy values before moving on.
        /// </summary>
        public static IEnumerable<object[]> SearchInTable( ITable table, IQueryFilter qf, string[] subfields )
        {
            if (table != null)
            {
                ICursor cursor = table.Search( qf, true );
                object[] rowValues = new object[ table.Fields.FieldCount ];
                int[] idxSubfields = subfields.Select( n => table.FindField( n ) ).ToArray();
                IRow row;
                while ((row = cursor.NextRow()) != null)
                {
                    foreach (int idx in idxSubfields)
                        rowValues[idx] = row.get_Value( idx );
                    yield return rowValues;
                }
                Marshal.ReleaseComObject( cursor );
            }
        }

        /// <summary>
        /// Works like SearchInTable, but slots follow the combined index space, so summarization
        /// values can be requested by name. The given filter's subfields are extended in place, and
        /// the single array is reused between rows.
        /// </summary>
        public IEnumerable<object[]> Search2( IQueryFilter qf, ShapeValueRequirement shapeRequirement, string[] subfields )
        {
            AddSubfieldsIfMissing( qf, subfields );

            // Sized for real fields plus summarizations so any index FindField returns fits.
            object[] rowValues = new object[ FieldsCountWithSumms ];
            int[] idxSubfields = subfields.Select( n => FindField( n ) ).ToArray();

            FeatureCursorWrap fcw = this.Search( qf, shapeRequirement );
            FeatureWrap fw;
            while ((fw = fcw.NextFeature()) != null)
            {
                foreach (int idx in idxSubfields)
                    rowValues[idx] = fw[ idx ];
                yield return rowValues;
            }
            fcw.Release();
        }

        #endregion

        /// <summary>
        /// Leaves "*" untouched since it already selects everything. Otherwise it appends only
        /// names not yet present, after trimming. Example: "A, B" plus {"B","C"} becomes "A, B,C".
        /// </summary>
        private static void AddSubfieldsIfMissing( IQueryFilter qf, IEnumerable<string> subfields )
        {
            if (subfields == null)
                return;
            if (qf.SubFields != "*")
            {
                if (string.IsNullOrEmpty( qf.SubFields ))
                    qf.SubFields = string.Join( ",", subfields );
                else
                {
                    IEnumerable<string> hsSubfields = new HashSet<string>( 
                        qf.SubFields.Split( ',' ).Select( s => s.Trim() ) )
                        .Where( s => !string.IsNullOrEmpty( s ) );
                    qf.SubFields += "," + string.Join( ",", subfields.Where( s => !hsSubfields.Contains( s ) ) );
                }
            }
        }

        /// <summary>
        /// Для получения значений полей, включая поля суммаций
        /// </summary>
        public IEnumerable<object> GetFieldValues( string fieldName, IQueryFilter qf, FiltersForSummarizations filtersForSumms = null, bool bTreatNullValueAsZero = false )
        {
            // As an iterator, nothing below runs until enumeration starts, including the search
            // and the missing-field check. The finally block releases the cursor when enumeration
            // ends, throws or is disposed early.
            FeatureCursorWrap cur = null;
            try
            {
                // The field need not be in the filter's subfields: a summarization name still
                // resolves through FindField on the wrapper.
                cur = Search( qf, ShapeValueRequirement.No, filtersForSumms );
                int idxField = FindField( fieldName );
                // The message is built from a localized resource with the field name and feature
                // class path as arguments.
                if (idxField < 0)
                    throw new BAException( string.Format( RMW.GetStr( "IDS_ERR_FIELD_DOES_NOT_EXIST", typeof( FeatureLayerWrap ) ), fieldName, FeatureClassPath ) );
                FeatureWrap fw;
                while ((fw = cur.NextFeature()) != null)
                {
                    object v = fw[ idxField ];
                    yield return v;
                }
            }
            finally
            {
                if (cur != null)
                    cur.Release();
            }
        }

        /// <summary>
        /// Also an iterator, so the numeric check and its exception are deferred until the first
        /// value is requested.
        /// </summary>
        public IEnumerable<double> GetNumericFieldValues( string fieldName, IQueryFilter qf, FiltersForSummarizations filtersForSumms = null, bool bTreatNullValueAsZero = false )
        {
            int idxField = FindField( fieldName );
            if (!DBUtilities.IsFieldNumeric( GetField(idxField) ))
                throw new BAException( string.Format( RMW.GetStr( "IDS_ERR_FIELD_IS_NOT_NUMERIC", typeof( FeatureLayerWrap ) ), fieldName, FeatureClassPath ) );
            foreach (object val in GetFieldValues( fieldName, qf, filtersForSumms ))
            {
                double dbl;
                // Null and DBNull values are skipped, or become 0 when bTreatNullValueAsZero is
                // set. Example: 3, DBNull, 5 yields 3, 5, or 3, 0, 5 with the flag.
                if (val == null || val == System.DBNull.Value)
                {
                    if (bTreatNullValueAsZero)
                        dbl = 0;
                    else
                        continue;
                }
                else
                    dbl = Convert.ToDouble( val );
                yield return dbl;
            }
        }

        /// <summary>
        /// Passes the numeric values, with nulls handled as in GetNumericFieldValues, to
        /// StatisticsCalculator and returns its result.
        /// </summary>
        public IStatisticsResults GetStatisticsForField( string fieldName, IQueryFilter qf, FiltersForSummarizations filtersForSumms = null, bool bTreatNullValueAsZero = false )
        {
            IEnumerable<double> values = GetNumericFieldValues( fieldName, qf, filtersForSumms, bTreatNullValueAsZero );
            return new StatisticsCalculator( values ).Result;
        }
        #region variables

        /// <summary>
        /// Set only in the constructor; the BDS objects are non-null only when isBds_ is true.
        /// </summary>
        IFeatureLayer fLayer_ = null;
		IBDSReader bdsReader_ = null;
		IBDSDataReader bdsDataReader_ = null; 
		IBDSDatasetHelper bdsHelper_ = null;
		bool isBds_ = false;
        #endregion
    }
}
