/*
 * Describes one data-set variable through several partial interface views. BDSSummarization
 * implements every view with plain auto-properties, so a caller holding any of the interfaces
 * reads and writes the same stored values. Members that repeat across views, such as Name, Alias,
 * Category, Type or IndexBaseValue, are each backed by a single property, so a get-only view shows
 * what a settable view set. BDSSummarizations keeps these objects in a List and answers the index
 * and name lookups of IBDSSummarizations.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using BACommonInterfacesLib;

namespace BDSLib
{
    /// <summary>
    /// A summarization: a variable of a data set, stored in a field or calculated by a script
    /// from other fields.
    /// </summary>
    public interface IBDSSummarization
    {
        string Name { get; set; }
        string Alias { get; set; }
        string Category { get; set; }
        string FieldName { get; set; }
        string UsedFields { get; set; }
        string SummarizationScript { get; set; }
        string SummaryType { get; set; }
        string BaseType { get; set; }
        string WeightField { get; set; }
        string IndexBaseValueName { get; set; }
    }

    public interface IBDSSummarization3
    {
        string Name { get; }
        string FieldName { get; }
        string UsedFields { get; }
        double IndexBaseValue { get; }
    }

    public interface IBDSSummarization4
    {
        string Alias { get; }
        esriFieldType Type { get; set; }
        string CalcType { get; set; }
        string PercentageField { get; set; }
        double IndexBaseValue { get; set; }
        string PreviewValue { get; set; }
        string LongDescription { get; set; }
        bool RateBasedVariable { get; set; }
        bool LandAreaFlag { get; set; }
    }

    public interface IBDSSummarization6
    {
        string Alias { get; }
        string Category { get; }
        esriFieldType Type { get; }
        double IndexBaseValue { get; }
        string AverageBase { get; set; }
        string AverageBaseAlias { get; set; }
        string PercentageFieldAlias { get; set; }
        string SearchTags { get; set; }
    }

    public interface IBDSSummarization7
    {
        esriBAScriptLanguage ScriptLanguage { get; set; }
    }

    public interface IBDSSummarizationDefaults2
    {
        esriCalculationValueType DefaultValueType { get; set; }
        int DefaultDecimalPlaces { get; set; }
        string DefaultPercentageSummName { get; set; }
        bool IsIndexable { get; set; }
    }

    public interface IBDSSummarizations
    {
        int Count { get; }
        IBDSSummarization GetSum(int index);
        int FindSummarization(string name);
    }

    /// <summary>
    /// How a summarization's value reads: a count, money, a percent, text, a shape or other.
    /// </summary>
    public enum esriCalculationValueType
    {
        esriCalculationValueTypeCount,
        esriCalculationValueTypeCurrency,
        esriCalculationValueTypePercent,
        esriCalculationValueTypeOther,
        esriCalculationValueTypeText,
        esriCalculationValueTypeShape,
    }

    /// <summary>
    /// Whether a search over a data-set layer needs the feature shapes.
    /// </summary>
    public enum ShapeValueRequirement
    {
        No,
        Yes,
    }

    /// <summary>
    /// A summarization as a data set stores it: every property is kept as set.
    /// </summary>
    public class BDSSummarization : IBDSSummarization, IBDSSummarization3, IBDSSummarization4,
        IBDSSummarization6, IBDSSummarization7, IBDSSummarizationDefaults2
    {
        public string Name { get; set; }
        public string Alias { get; set; }
        public string Category { get; set; }
        public string FieldName { get; set; }
        public string UsedFields { get; set; }
        public string SummarizationScript { get; set; }
        public string SummaryType { get; set; }
        public string BaseType { get; set; }
        public string WeightField { get; set; }
        public string IndexBaseValueName { get; set; }
        /// <summary>
        /// This one property backs IndexBaseValue for IBDSSummarization3, IBDSSummarization4 and
        /// IBDSSummarization6, so a value set through IBDSSummarization4 is what the read-only
        /// views return. IndexBaseValueName is a separate string and is not turned into this number
        /// here.
        /// </summary>
        public double IndexBaseValue { get; set; }
        /// <summary>
        /// A new summarization reads as a double field until Type is set.
        /// </summary>
        public esriFieldType Type { get; set; } = esriFieldType.esriFieldTypeDouble;
        public string CalcType { get; set; }
        public string PercentageField { get; set; }
        public string PercentageFieldAlias { get; set; }
        public string PreviewValue { get; set; }
        public string LongDescription { get; set; }
        public bool RateBasedVariable { get; set; }
        public bool LandAreaFlag { get; set; }
        public string AverageBase { get; set; }
        public string AverageBaseAlias { get; set; }
        /// <summary>
        /// Starts empty rather than null, so reading SearchTags on an untouched object gives a
        /// zero-length string, not a null reference.
        /// </summary>
        public string SearchTags { get; set; } = "";
        public esriBAScriptLanguage ScriptLanguage { get; set; }
        /// <summary>
        /// Reads as the Other kind until it is set.
        /// </summary>
        public esriCalculationValueType DefaultValueType { get; set; } = esriCalculationValueType.esriCalculationValueTypeOther;
        public int DefaultDecimalPlaces { get; set; }
        public string DefaultPercentageSummName { get; set; }
        public bool IsIndexable { get; set; }
    }

    /// <summary>
    /// The summarizations of a data set, in file order; names match without regard to case.
    /// </summary>
    public class BDSSummarizations : List<BDSSummarization>, IBDSSummarizations
    {
        public IBDSSummarization GetSum(int index)
        {
            // The List indexer throws ArgumentOutOfRangeException for an index below 0 or at or
            // past Count. Nothing here checks for -1, so test a FindSummarization result before
            // passing it in.
            return this[index];
        }

        /// <summary>
        /// Returns -1 for a name no summarization has.
        /// </summary>
        public int FindSummarization(string name)
        {
            // FindIndex scans in list order and returns the first match, so among names that
            // differ only in case the earlier one wins. For example, with items "POP" and "pop",
            // FindSummarization("Pop") returns 0. A null name matches the first item whose Name is
            // null.
            return FindIndex(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
