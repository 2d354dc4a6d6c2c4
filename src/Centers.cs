/*
 * Runs demographic calculations through GeoenrichmentDemoCalc and exposes the results as Business
 * Analyst summaries. OnlineDemoCalcMethodGE passes each request, with the summarization variables
 * fixed at construction, to GeoenrichmentDemoCalc and casts what comes back to BADemoCalcSummary.
 * For buffers and drive times it keeps only the summary of each returned feature.
 * SimpleDemoCalcSummary stores results as a case-insensitive name-to-value dictionary, read by
 * name or by position, and most of its add, init and reset members throw. OnlineDemocalcFeature
 * pairs one such summary with its geometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BACommonInterfacesLib;
using BDSLib;
using BASharedLib;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using BABusinessObjectsLib;

namespace dalraRa.Common
{
    public class OnlineDemoCalcMethodGE : IBADemoCalcMethodGE
    {
        /// <summary>
        /// Variables requested by every calculation made through this instance; set once by the
        /// constructor and handed on unchanged to each GeoenrichmentDemoCalc call.
        /// </summary>
        IEnumerable<Variable> summarizations;

        public OnlineDemoCalcMethodGE(IEnumerable<Variable> summarizations)
        {
            this.summarizations = summarizations;
        }

        public IBADemoCalcSummary[] CalculateFeatures(IFeature[] features, bool recycling, bool useCheapRequest)
        {
            // Cast throws InvalidCastException if any returned element is not a BADemoCalcSummary.
            return GeoenrichmentDemoCalc.CalculateFeatures(features, summarizations, useCheapRequest)
                .Cast<BADemoCalcSummary>().ToArray();
        }

        public IBADemoCalcSummary[] CalculateGeoms(IGeometry[] geoms, bool recycling, bool useCheapRequest)
        {
            return GeoenrichmentDemoCalc.CalculateGeometries(geoms, summarizations, useCheapRequest)
                .Cast<BADemoCalcSummary>().ToArray();
        }

        public IBADemoCalcSummary[] CalculateBuffers(IPoint[] points, bool recycling, bool useCheapRequest, ESRI.ArcGIS.esriSystem.esriUnits units, double[] radii)
        {
            // Each buffer result is a feature wrapper; only its Summary is kept and its geometry
            // is dropped.
            return GeoenrichmentDemoCalc.CalculateBuffers(points, summarizations, useCheapRequest, units, radii, false)
                .Select(x => x.Summary)
                .Cast<BADemoCalcSummary>().ToArray();
        }

        public IBADemoCalcSummary[] CalculateDriveTimes(IPoint[] points, bool recycling, bool useCheapRequest, esriDistanceCalcType calcType, int units, double[] radii)
        {
            return GeoenrichmentDemoCalc.CalculateDriveTimes(points, summarizations, useCheapRequest, calcType, units, radii, false)
                .Select(x => x.Summary)
                .Cast<BADemoCalcSummary>().ToArray();
        }

        public int MaxFeaturesCount
        {
            // The batch limit is the shared AGOUtilities limit on study areas per request.
            get { return AGOUtilities.MaxStudyAreasNumberInRequest; }
        }

        public ESRI.ArcGIS.esriSystem.ITrackCancel TrackCancel
        {
            set { }
        }

        public esriBADemoCalcMethods Type
        {
            // Reports itself as the BADemoCalcCostGE method type.
            get { return esriBADemoCalcMethods.BADemoCalcCostGE; }
        }
    }

    public class SimpleDemoCalcSummary : BADemoCalcSummary, IBADemoCalcSummary7
    {
        public Dictionary<string, object> Values { get; private set; }

        public SimpleDemoCalcSummary(int count)
        {
            // The count is only the initial capacity. Keys compare with OrdinalIgnoreCase, so
            // "POP" and "pop" name one entry, and lookups by name ignore case.
            Values = new Dictionary<string,object>(count, StringComparer.OrdinalIgnoreCase);
        }

        public void AddValue(BDSSummarization summ, double Value, double weight)
        {
            throw new NotSupportedException();
        }

        public void AddValueByIndex(int index, double Value, double weight)
        {
            throw new NotSupportedException();
        }

        public int DemoFeaturesCount
        {
            get { return 0; }
        }

        /// <summary>
        /// Position-to-name map that InitIndex2Name fills on the first index-based read.
        /// </summary>
        Dictionary<int, string> idx2Name = new Dictionary<int, string>();

        public double GetValueByIndex(int index)
        {
            InitIndex2Name();
            // Maps the position to a key and then reads it through get_Value, so a non-numeric
            // value gives 0, while a position with no key throws KeyNotFoundException.
            return get_Value(get_SummarizationName(index));
        }

        public void Init(BABusinessObjectsLib.BADemoLayerInfo demoLayer)
        {
            throw new NotSupportedException();
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }

        public int SummarizationsCount
        {
            get { return Values.Count; }
        }

        public BDSSummarization get_Summarization(int index)
        {
            throw new NotSupportedException();
        }

        public string get_SummarizationName(int index)
        {
            InitIndex2Name();
            // Throws KeyNotFoundException for a position outside the keys captured when the map
            // was built.
            return idx2Name[index];
        }

        public double get_Value(string summName)
        {
            double result = 0;
            
            object valueObject;

            // A missing name gives 0 rather than an exception.
            if (Values.TryGetValue(summName, out valueObject))
            {
                // Only these six numeric types are converted directly; any other type, such as
                // byte or bool, falls through and yields 0.
                if (valueObject is short || valueObject is int || valueObject is long || valueObject is decimal || valueObject is float || valueObject is double)
                {
                    result = Convert.ToDouble(valueObject);
                }
                else if (valueObject is string)
                {
                    // Parses with the current culture; if parsing fails, TryParse sets result to
                    // 0. Under a culture that uses "." as the decimal point, "12.5" gives 12.5 and
                    // "abc" gives 0.
                    Double.TryParse(valueObject as string, out result);
                }
            }

            return result;
        }

        public void Add(IBADemoCalcSummary2 anotherSummary)
        {
            throw new NotImplementedException();
        }

        public object get_ValueAsObject(string summName)
        {
            // Unlike get_Value, this indexer throws KeyNotFoundException for an unknown name and
            // returns the stored object without conversion.
            return Values[summName];
        }

        private void InitIndex2Name()
        {
            // The map is built once from the dictionary's enumeration order, so keys added to
            // Values later get no position. If Values is empty, the map stays empty and the check
            // runs again on the next call.
            if (idx2Name.Count == 0)
            {
                int i = 0;

                foreach (var key in Values.Keys)
                    idx2Name[i++] = key;
            }
        }

        public void AddObjValueByIndex(int index, object objectVal, double weight)
        {
            throw new NotImplementedException();
        }

        public void AddObjectValue(BDSSummarization summ, object objectVal, double weight)
        {
            throw new NotImplementedException();
        }

        public void AddValueWithWeightRatio(BDSSummarization pSumm, double dValue, double wedWght, double dWeightRatio)
        {
            throw new NotImplementedException();
        }

        public void AddValueWithWeightRatioByIndex(int lIndex, double dValue, double dWeight, double dWeightRatio)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Plain auto-property; nothing in this class reads it.
        /// </summary>
        public string AggregationMethod { get; set; }

        public bool AggressiveSuppression
        {
            set { throw new NotImplementedException(); }
        }

        public IDSManager DSManager
        {
            set { throw new NotImplementedException(); }
        }

        public double GetValueByIndexEx(int index, bool check_script)
        {
            throw new NotImplementedException();
        }

        public object get_ValueAsObjectEx(string summName, bool check_script)
        {
            throw new NotImplementedException();
        }

        public double get_ValueEx(string summName, bool check_script)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Immutable pair of a summary and the geometry it was calculated for.
    /// </summary>
    public class OnlineDemocalcFeature
    {
        public SimpleDemoCalcSummary Summary { get; private set; }
        public IGeometry Geometry { get; private set; }

        public OnlineDemocalcFeature(SimpleDemoCalcSummary summary, IGeometry geometry)
        {
            this.Summary = summary;
            this.Geometry = geometry;
        }
    }
}
