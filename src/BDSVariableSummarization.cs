/*
 * Adapts a BDSLib summarization object to the shared IBDSVariable interface by passing each
 * property through to the wrapped object. Base members go straight to IBDSSummarization, while the
 * rest cast it on every access to a richer interface: IBDSSummarization4, 6 or 7, or
 * IBDSSummarizationDefaults2. Three properties translate values: the field type maps to
 * BDSVariableType, the script language goes through Utilities converters, and the default value
 * type maps to short string codes.
 */
using System;
using BDSLib;
using dalraRa.Shared;
using ESRI.ArcGIS.Geodatabase;

namespace dalraRa.Common
{
    public class BDSVariableSummarization : dalraRa.Shared.IBDSVariable
    {
        /// <summary>
        /// Set once in the constructor and never null afterwards.
        /// </summary>
        private BDSLib.IBDSSummarization _summ = null;

        public BDSLib.IBDSSummarization Summarization { get { return this._summ; } }

        public BDSVariableSummarization(BDSLib.IBDSSummarization summ)
        {
            // Rejects null so every forwarding property can use _summ without a check.
            if (summ == null) throw new ArgumentNullException();
            this._summ = summ;
        }

        #region IBDSVariable implementation

        public string Name
        {
            get { return _summ.Name; }
            set { _summ.Name = value; }
        }

        public string FieldName
        {
            get { return _summ.FieldName; }
            set { _summ.FieldName = value; }
        }

        public string Alias
        {
            get { return _summ.Alias; }
            set { _summ.Alias = value; }
        }

        public string Category
        {
            get { return _summ.Category; }
            set { _summ.Category = value; }
        }

        public bool Derivative
        {
            // Derivative has no backing member here, so both reading and writing it always throw
            // NotSupportedException.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Properties built on Sum4, Sum6 or Defaults need the wrapped object to implement that
        /// interface, because as yields null otherwise and the member access then throws
        /// NullReferenceException.
        /// </summary>
        private BDSLib.IBDSSummarization6 Sum6 { get { return this._summ as BDSLib.IBDSSummarization6; } }
        private bool isSum6 { get { return this._summ is BDSLib.IBDSSummarization6; } }
        private BDSLib.IBDSSummarization4 Sum4 { get { return this._summ as BDSLib.IBDSSummarization4; } }
        private BDSLib.IBDSSummarizationDefaults2 Defaults { get { return this._summ as BDSLib.IBDSSummarizationDefaults2; } }

        public string SearchTags
        {
            // SearchTags alone checks for IBDSSummarization6 first: without it, the getter returns
            // an empty string and the setter does nothing.
            get { return this.isSum6 ? this.Sum6.SearchTags : string.Empty; }
            set { if (this.isSum6) this.Sum6.SearchTags = value; }
        }
        public dalraRa.Shared.BDSVariableType Type
        {
            get
            {
                // Maps the field type to a variable type: string to Category, integer to
                // Quantitative, double to Rate; any other field type throws NotSupportedException.
                switch (this.Sum4.Type)
                {
                    case esriFieldType.esriFieldTypeString:
                        return dalraRa.Shared.BDSVariableType.Category;
                    case esriFieldType.esriFieldTypeInteger:
                        return BDSVariableType.Quantitative;
                    case esriFieldType.esriFieldTypeDouble:
                        return BDSVariableType.Rate;
                    default:
                        throw new NotSupportedException();
                }
            }

            set
            {
                // Mirrors the getter, so a value set here reads back unchanged; for example, Rate
                // stores esriFieldTypeDouble, which the getter turns back into Rate.
                switch (value)
                {
                    case dalraRa.Shared.BDSVariableType.Category:
                        this.Sum4.Type = esriFieldType.esriFieldTypeString;
                        break;
                    case BDSVariableType.Quantitative:
                        this.Sum4.Type = esriFieldType.esriFieldTypeInteger;
                        break;
                    case BDSVariableType.Rate:
                        this.Sum4.Type = esriFieldType.esriFieldTypeDouble;
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        public string DefaultPercentageSummName
        {
            get { return this.Defaults.DefaultPercentageSummName; }
            set { this.Defaults.DefaultPercentageSummName = value; }
        }

        public string DefaultPercentageSummAlias
        {
            // Unlike SearchTags, the Sum6-based properties from here to DefaultAverageBaseAlias
            // skip the interface check, so they need an IBDSSummarization6 object.
            get { return this.Sum6.PercentageFieldAlias; }
            set { this.Sum6.PercentageFieldAlias = value; }
        }

        public string DefaultAverageBaseName
        {
            get { return this.Sum6.AverageBase; }
            set { this.Sum6.AverageBase = value; }
        }

        public string DefaultAverageBaseAlias
        {
            get { return this.Sum6.AverageBaseAlias; }
            set { this.Sum6.AverageBaseAlias = value; }
        }

        public string UsedFields
        {
            // Plain IBDSSummarization members such as UsedFields, SummarizationScript,
            // SummaryType, BaseType and WeightField need no cast.
            get { return this._summ.UsedFields; }
            set { this._summ.UsedFields = value; }
        }

        public string CalcType
        {
            // CalcType, PercentageField, IndexBaseValue, PreviewValue, RateBasedVariable,
            // LandAreaFlag and LongDescription all go through the IBDSSummarization4 view.
            get { return this.Sum4.CalcType; }
            set { this.Sum4.CalcType = value; }
        }

        public string PercentageField
        {
            get { return this.Sum4.PercentageField; }
            set { this.Sum4.PercentageField = value; }
        }

        public double IndexBaseValue
        {
            get { return this.Sum4.IndexBaseValue; }
            set { this.Sum4.IndexBaseValue = value; }
        }

        public string SummarizationScript
        {
            get { return this._summ.SummarizationScript; }
            set { this._summ.SummarizationScript = value; }
        }

        public dalraRa.Shared.ScriptLanguage ScriptLanguage
        {
            // Casts to IBDSSummarization7 and converts, in both directions, between the library's
            // script language enum and the shared one through Utilities.
            get { return Utilities.BABOScriptLan2ReportingScriptLan((this._summ as BDSLib.IBDSSummarization7).ScriptLanguage); }
            set { (this._summ as BDSLib.IBDSSummarization7).ScriptLanguage = Utilities.ReportingScriptLan2BABOScriptLan(value); }
        }

        public string SummaryType
        {
            get { return this._summ.SummaryType; }
            set { this._summ.SummaryType = value; }
        }

        public int DefaultDecimalPlaces
        {
            // The Defaults-based members (DefaultPercentageSummName, DefaultDecimalPlaces,
            // IsIndexable, DefaultValueType) read and write the IBDSSummarizationDefaults2 view of
            // the same object.
            get { return this.Defaults.DefaultDecimalPlaces; }
            set { this.Defaults.DefaultDecimalPlaces = value; }
        }

        public string PreviewValue
        {
            get { return this.Sum4.PreviewValue; }
            set { this.Sum4.PreviewValue = value; }
        }

        public string BaseType
        {
            get { return this._summ.BaseType; }
            set { this._summ.BaseType = value; }
        }

        public string WeightField
        {
            get { return this._summ.WeightField; }
            set { this._summ.WeightField = value; }
        }

        public string IndexBaseValueName
        {
            get { return this._summ.IndexBaseValueName; }
            set { this._summ.IndexBaseValueName = value; }
        }

        public bool RateBasedVariable
        {
            get { return this.Sum4.RateBasedVariable; }
            set { this.Sum4.RateBasedVariable = value; }
        }

        public bool LandAreaFlag
        {
            get { return this.Sum4.LandAreaFlag; }
            set { this.Sum4.LandAreaFlag = value; }
        }

        public bool IsIndexable
        {
            get { return this.Defaults.IsIndexable; }
            set { this.Defaults.IsIndexable = value; }
        }

        public string LongDescription
        {
            get { return this.Sum4.LongDescription; }
            set { this.Sum4.LongDescription = value; }
        }

        public string DefaultValueType
        {
            get
            {
                // Converts the library's calculation value type to a short code: Count to COUNT,
                // Currency to CURRENCY, Other to OTHER, Percent to PCT, Text to TEXT; any other
                // enum value throws NotSupportedException.
                switch (this.Defaults.DefaultValueType)
                {
                    case BDSLib.esriCalculationValueType.esriCalculationValueTypeCount: return "COUNT";
                    case BDSLib.esriCalculationValueType.esriCalculationValueTypeCurrency: return "CURRENCY";
                    case BDSLib.esriCalculationValueType.esriCalculationValueTypeOther: return "OTHER";
                    case BDSLib.esriCalculationValueType.esriCalculationValueTypePercent: return "PCT";
                    case BDSLib.esriCalculationValueType.esriCalculationValueTypeText: return "TEXT";
                    default: throw new NotSupportedException();
                }
            }
            set
            {
                // Accepts only the five exact codes the getter produces, compared
                // case-sensitively, so "pct" or "PERCENT" throws NotSupportedException; for
                // example, "PCT" stores esriCalculationValueTypePercent.
                switch (value)
                {
                    case "COUNT": this.Defaults.DefaultValueType = esriCalculationValueType.esriCalculationValueTypeCount; break;
                    case "PCT": this.Defaults.DefaultValueType = esriCalculationValueType.esriCalculationValueTypePercent; break;
                    case "CURRENCY": this.Defaults.DefaultValueType = esriCalculationValueType.esriCalculationValueTypeCurrency; break;
                    case "OTHER": this.Defaults.DefaultValueType = esriCalculationValueType.esriCalculationValueTypeOther; break;
                    case "TEXT": this.Defaults.DefaultValueType = esriCalculationValueType.esriCalculationValueTypeText; break;
                    default: throw new NotSupportedException();
                }
            }
        }

        #endregion
    }
}
