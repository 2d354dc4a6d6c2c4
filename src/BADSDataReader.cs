/*
 * Reads field values for each feature that a feature cursor yields, from one of two sources.
 * Create returns a BDS-backed reader when Utilities.IsFeatureClassBDS accepts the class, and
 * otherwise one that reads the feature class directly. MoveNext pulls the next feature and calls
 * the subclass hook NextFeature, which loads that feature's values. GetOID, GetShape and GetValue
 * then read the current feature, so each needs a MoveNext that returned true first. In the BDS
 * reader, names that are not available fields are treated as summarizations and computed by
 * ScriptCalculator, which runs each summarization's script on field values and on the results of
 * nested summarizations.
 */
using BDSLib;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

using esriBA;

namespace dalraRa.Common
{
  public abstract class DataReader
    {      
        #region Abstract Members
        /// <summary>
        /// Returns the value of a requested name for the current feature, from whatever NextFeature
        /// loaded; a name that was not requested has no entry.
        /// </summary>
        public abstract Object GetValue(string fieldName);
        /// <summary>
        /// Hook that MoveNext calls once per fetched feature, before returning true, so the
        /// subclass can load that feature's values.
        /// </summary>
        protected abstract void NextFeature(IFeature feature);
        #endregion Abstract Members

        /// <summary>
        /// Current feature; it is null before the first MoveNext and after the cursor runs out, and
        /// then GetOID and GetShape throw NullReferenceException.
        /// </summary>
        private IFeature feature;
        private IFeatureCursor oids;

        public DataReader(IFeatureCursor oids)
        {
            this.oids = oids;
        }
        /// <summary>
        /// The same cursor and field list go to either implementation, so callers see one interface
        /// whichever source is picked.
        /// </summary>
        public static DataReader Create(IFeatureClass source, IFeatureCursor oids, IEnumerable<String> fields)
        {
            if (Utilities.IsFeatureClassBDS(source))
            {
                return new BDSDataReaderImpl(source, oids, fields);
            }
            else
            {
                return new FeatureClassDataReaderImpl(source, oids, fields);
            }

        }

        public int GetOID()
        {
            return feature.OID;
        }

        /// <summary>
        /// ShapeCopy hands back a copy of the geometry, so the caller may change it without
        /// touching the feature.
        /// </summary>
        public IGeometry GetShape()
        {
            return feature.ShapeCopy;
        }

        #region IDataReader Members

        

        /// <summary>
        /// Returns false once the cursor yields null; NextFeature is then skipped, so a subclass
        /// still holds the previous feature's values.
        /// </summary>
        public bool MoveNext()
        {
            feature = oids.NextFeature();

            if (feature == null)
            {
                return false;
            }

            NextFeature(feature);

            return true;
        }

        

        #endregion
    }

  class BDSDataReaderImpl : DataReader
  {
      /// <summary>
      /// Maps each raw field name to its position in the array that GetValues returns, which
      /// follows the order given to SetFields.
      /// </summary>
      Dictionary<string, int> existingFields;
      /// <summary>
      /// Requested names that are not available fields, each paired with the calculator that
      /// computes it, in request order.
      /// </summary>
      List<Tuple<string, ScriptCalculator> > calculatedFields;

      BDSLib.IBDSDataReader dataReader;
      Object[] values;
      Dictionary<string, Object> calculatedValues;

      public BDSDataReaderImpl(IFeatureClass source, IFeatureCursor oids, IEnumerable<String> fields)
          : base(oids)
      {
          existingFields = new Dictionary<string, int>();
          calculatedFields = new List< Tuple<string, ScriptCalculator> >();
          calculatedValues = new Dictionary<string, Object>();

          IBDSInfo bdsinfo = new BDSInfoClass();
          // This reader is used only to list the available fields; the one created further down is
          // the one given SetFields and read from.
          IBDSDataReader reader = bdsinfo.GetBDSDataReader(source);


          // Maps each available field name to its index in AvailableFields; if a name occurs
          // twice, the later index wins.
          var availableFieldsIndexes = new Dictionary<string, int>();
          for (int i = 0; i < reader.AvailableFields.FieldCount; i++)
          {
              availableFieldsIndexes[reader.AvailableFields.get_Field(i).Name] = i;
          }

          // Collects each raw field needed once: those requested directly plus those any
          // summarization depends on.
          HashSet<String> set = new HashSet<string>();

          IBDSSummarizations summs = null;
          foreach (var field in fields)
          {
              if (availableFieldsIndexes.ContainsKey(field))
              {
                  set.Add(field);
              }
              else
              { 
                  // Summarizations are fetched only when the first name missing from the available
                  // fields turns up.
                  if(summs == null) 
                  { 
                      summs = Utilities.GetBDSReader(source).Summarizations;
                  }

                  HashSet<String> usedFields;
                  // The calculator reports, through usedFields, every raw field it and its nested
                  // summarizations read, so those fields get loaded too.
                  calculatedFields.Add(Tuple.Create(field, new ScriptCalculator(summs, field, availableFieldsIndexes, out usedFields)));
                  set.UnionWith(usedFields);
              }
          }
                  
          // Positions follow the set's enumeration order, and SetFields below enumerates the same
          // unchanged set, so the two agree; for a set {A, B}, A gets 0, B gets 1, and values[0]
          // holds A.
          foreach (var f in set)
          {
              existingFields.Add(f, existingFields.Count);
          }
          
          dataReader = bdsinfo.GetBDSDataReader(source);
          dataReader.SetFields(
              (from x in set select availableFieldsIndexes[x]).ToArray() 
          );

      }

      #region IDataReader Members

      /// <summary>
      /// Raw fields are checked first; any other name falls back to calculatedValues and throws
      /// KeyNotFoundException if it was never requested.
      /// </summary>
      public override Object GetValue(string fieldName)
      {
          if(existingFields.ContainsKey(fieldName))
          {
            return values[existingFields[fieldName]];
          }
          else
          {
              return calculatedValues[fieldName];
          }
      }

      protected override void NextFeature(IFeature feature)
      {
          // Loads the raw values for this feature by OID, in the order set by SetFields.
          values = dataReader.GetValues(feature.OID);

          // Every calculated field is recomputed for each feature, and the lambda reads raw inputs
          // from the array just loaded.
          calculatedValues.Clear();
          foreach (var pair in calculatedFields)
          {
              calculatedValues[pair.Item1] = pair.Item2.Calculate(x => values[ existingFields[x] ]);
          }
      }
      #endregion

  }

  /// <summary>
  /// Reads values by looking up each feature again in the source class by OID, using field indexes
  /// resolved once in the constructor.
  /// </summary>
  class FeatureClassDataReaderImpl : DataReader
  {
      IFeatureClass source;
      List<Tuple<String, int>> indexes = new List<Tuple<string, int>>();
      Dictionary<String, Object> values = new Dictionary<string, Object>();

      public FeatureClassDataReaderImpl(IFeatureClass source, IFeatureCursor oids, IEnumerable<String> fields)
          : base(oids)
      {
          this.source = source;
          foreach (var fieldName in fields)
          {
              // FindField resolves each index once here, so NextFeature does no name lookups.
              indexes.Add(Tuple.Create(fieldName, source.FindField(fieldName)));
          }
      }

      #region IDataReader Members

      public override Object GetValue(string fieldName)
      {
          return values[fieldName];
      }

      protected override void NextFeature(IFeature feature)
      {
          values.Clear();
          // The feature is fetched again from the source by OID; the cursor's feature is used only
          // for its OID.
          var f = source.GetFeature(feature.OID);
          foreach (var pair in indexes)
          {
              values[pair.Item1] = f.get_Value(pair.Item2);
          }


      }
      #endregion
  }


  /// <summary>
  /// Evaluates one summarization's script for one feature. Inputs are raw fields or other
  /// summarizations, and the other summarizations get calculators of their own, forming a tree.
  /// </summary>
  class ScriptCalculator
  {
      /// <summary>
      /// Name under which the script is registered and later run.
      /// </summary>
      const string subName = "calc";

      public IBDSSummarization Summmarization { get; protected set; }

      List<String> usedFields = new List<string>();
      List<ScriptCalculator> usedSumms = new List<ScriptCalculator>();

      BDSLib.IBAVBSSimpleDataProvider dataProvider;
      BDSLib.IBAScriptProcessor executor;

      /// <summary>
      /// Splits the summarization's used fields into raw fields and nested summarizations. For
      /// example, if S uses A and T, and T uses B, then usedFields is [A], usedSumms is [T], and
      /// requiredFields is {A, B}.
      /// </summary>
      public ScriptCalculator(IBDSSummarizations summs, string summName, Dictionary<string, int> availableFieldsIndexes, out HashSet<string> requiredFields )
      {
          requiredFields = new HashSet<string>();

          Summmarization = summs.GetSum(summs.FindSummarization(summName));
                  
          foreach(var field in Utilities.SplitUsedFields(Summmarization.UsedFields))
          {
              if (availableFieldsIndexes.ContainsKey(field))
              {
                  usedFields.Add(field);
                  requiredFields.Add(field);
              }
              else
              {
                  HashSet<String> usedFields1;
                  usedSumms.Add(new ScriptCalculator(summs, field, availableFieldsIndexes, out usedFields1));
                  requiredFields.UnionWith(usedFields1);
              }
          }
                    
      }

      /// <summary>
      /// The script engine is set up on the first call only; later calls reuse it and just replace
      /// the inputs.
      /// </summary>
      public Object Calculate(Func<String, Object> getFieldValue)
      {
          if (dataProvider == null)
          {
              initialize();
          }

          foreach (var field in usedFields)
          {
              dataProvider.SetValue(field, getFieldValue(field));
          }

          foreach (var summ in usedSumms)
          {
              // Each nested summarization is computed first with the same field getter, and its
              // result is supplied under its summarization name.
              dataProvider.SetValue(summ.Summmarization.Name, summ.Calculate(getFieldValue));
          }

          return executor.ExecuteScript(subName);
          
      }

      /// <summary>
      /// Builds the data provider and script processor and registers the script under subName, all
      /// between BeginAddScript and EndAddScript.
      /// </summary>
      private void initialize()
      {
          dataProvider = new BDSLib.BAVBSSimpleDataProviderClass();
          executor = new BDSLib.BAScriptProcessorClass();
          executor.DataProvider = (BDSLib.IBADataProvider)dataProvider;

          executor.BeginAddScript();

          // Only summarizations that implement IBDSSummarization7 carry a script language.
          var summarization7 = Summmarization as BDSLib.IBDSSummarization7;
          if (summarization7 != null)
          {
              executor.AddScript(subName, summarization7.ScriptLanguage, Summmarization.SummarizationScript);
          }
          else
          {
              //  VBScript by default
              executor.AddScript(subName, BACommonInterfacesLib.esriBAScriptLanguage.esriBAScriptLanguageVBScript, Summmarization.SummarizationScript);
          }

          executor.EndAddScript();

      }


  }

}
