/*
 * Holds one data variable's description (name, alias, category, storage type, aggregation and
 * display flags, search keywords), built from plain strings, a geodatabase field, a variable or a
 * summarization. Each constructor fills only what its source supplies, and every other member
 * keeps its zero value. A default instance therefore has a null Name, fails IsValid and still
 * reports Mappable as true. Keywords are reachable only through the IFilterInfo interface.
 */
using System;
using ESRI.ArcGIS.Geodatabase;
using BDSLib;
using BAInterfaces;
using dalraRa.Shared;
using System.Runtime.InteropServices;
using dalraRa.Common;

namespace dalraRa.Common
{
    [ComVisible(false)]
    public struct Variable : BAInterfaces.IBAVariable, IFilterInfo
    {
        #region Public Static Properties

        /// <summary>
        /// Holds the same comparer object as the summarization collection, so names compare the
        /// same way in both places.
        /// </summary>
        public static readonly System.StringComparer NameComparer = BDSSummarizationCollection.NameComparer;

        #endregion

        #region Private Types

        #endregion Private Types

        #region Private Data Members

        /// <summary>
        /// Stored inverted so the zero value of the struct means mappable; Mappable flips it on
        /// every read and write.
        /// </summary>
        bool unmappable;
        string[] keywords;

        #endregion Private Data Members

        #region Constructors

        /// <summary>
        /// Chaining to this() zero-initializes every field and auto-property backing field, which a
        /// struct constructor needs before it can assign through properties.
        /// </summary>
        public Variable(string name, string alias, string category)
            : this()
        {
            Name = name;
            Alias = alias;
            Category = category;

            keywords = null;
        }

        public Variable(string name, string alias, string category, string[] keywords)
            : this()
        {
            Name = name;
            Alias = alias;
            Category = category;

            this.keywords = keywords;
        }

        public Variable(IField field)
            : this()
        {
            // Only name, alias and storage type come from the field; Category and keywords stay
            // null.
            Name = field.Name;
            Alias = field.AliasName;
            FieldType = field.Type;
        }

        public Variable(IBDSVariable s)
            : this()
        {
            Name = s.Name;
            Alias = s.Alias;
            Category = s.Category;

            // Maps the variable kind to a storage type: Rate to double, Quantitative to integer,
            // Category to string. Any other kind throws, so construction fails rather than leaving
            // FieldType unset.
            switch (s.Type)
            {
                case dalraRa.Shared.BDSVariableType.Rate:
                    FieldType = ESRI.ArcGIS.Geodatabase.esriFieldType.esriFieldTypeDouble;
                    break;
                case dalraRa.Shared.BDSVariableType.Quantitative:
                    FieldType = ESRI.ArcGIS.Geodatabase.esriFieldType.esriFieldTypeInteger;
                    break;
                case dalraRa.Shared.BDSVariableType.Category:
                    FieldType = ESRI.ArcGIS.Geodatabase.esriFieldType.esriFieldTypeString;
                    break;
                default:
                    throw new BAException("Unsupported summarization type");
            }
        }

        public Variable(IBDSSummarization summ)
            : this()
        {
            // Both casts throw InvalidCastException if the summarization object does not also
            // implement these interfaces.
            IBDSSummarization6 summ6 = (IBDSSummarization6)summ;
            IBDSSummarizationDefaults2 summDef2 = (IBDSSummarizationDefaults2)summ;

            Name = summ.Name;

            Alias = summ6.Alias;
            Category = summ6.Category;

            AvgBase = summ6.AverageBase;
            Percentage = summDef2.DefaultPercentageSummName;

            IndexBase = summ6.IndexBaseValue;

            string tags = summ6.SearchTags;
            // Splits on commas and drops empty entries but does not trim, so "age, income,,sex"
            // yields "age", " income" and "sex".
            keywords = tags.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            // Only this constructor turns aggregation on, which is also what makes
            // CanBeUsedInReports true.
            Can_Aggregate = true;

            FieldType = summ6.Type;
        }

        #endregion Constructors

        #region IBAVariable Members

        public bool IsValid()
        {
            // Only Name is checked; every other member may be unset.
            return !string.IsNullOrEmpty(Name);
        }

        public string Alias { get; set; }

        public string AvgBase { get; set; }

        public string Category { get; set; }

        public string DatasetID { get; set; }

// ReSharper disable SpecifyACultureInStringConversionExplicitly
        public esriFieldType? FieldType { get; set; }
// ReSharper restore SpecifyACultureInStringConversionExplicitly

        public int? Length { get; set; }
        public int? Precision { get; set; }

        public bool Mappable
        {
            get
            {
                return !unmappable;
            }
            set
            {
                unmappable = !value;
            }
        }

        public bool CanBeUsedInReports
        {
            get
            {
                return Can_Aggregate;
            }
        }

        public string Name { get; set; }

        public string Percentage { get; set; }

        public double IndexBase { get; set; }
        public string Units { get; set; }

        public bool Can_Aggregate { get; set; }
        public bool Derivative { get; set; }
        public string DataCollection { get; set; }

        public int Decimals { get; set; }

        #endregion

        #region IFilterInfo Members

        /// <summary>
        /// Explicit implementation, so callers need an IFilterInfo reference. It returns the stored
        /// array itself, which is null unless the variable was built with keywords or from a
        /// summarization.
        /// </summary>
        string[] IFilterInfo.Keywords
        {
            get
            {
                return keywords;
            }
        }

        public bool HideInDataBrowser { get; set; }

        public bool FeatureServiceVariable { get; set; }
        #endregion
    }
}
