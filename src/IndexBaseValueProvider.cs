using BABusinessObjectsLib;
using BDSLib;

namespace dalraRa.Common
{
    using System;

    /// <summary>
    /// This class resolves the base value of an index for a summarization. A non-zero
    /// IndexBaseValue is preferred, and the shared provider is the fallback. A result of 0 means no
    /// base value applies.
    /// </summary>
    public static class IndexBaseValueProvider
    {
        private static IIndexBaseValueProvider instance = null;

        /// <summary>
        /// The lookup order is: the given summarization, then the same field in allSummarizations,
        /// then the provider by name, then the provider by the first used field. This method throws
        /// if the field is missing from allSummarizations.
        /// </summary>
        public static double GetIndexBaseValue(IBDSSummarization3 summarization, BDSSummarizationCollection allSummarizations)
        {
            var baseValue = summarization.IndexBaseValue;
            if (baseValue != 0)
            {
                return baseValue;
            }

            // summarization is reassigned here, so every later lookup uses the entry from the
            // collection and not the caller's object.
            summarization = (IBDSSummarization3)allSummarizations[summarization.FieldName];

            if (summarization == null)
            {
                throw new InvalidOperationException("Required summarization is not found within provided summarizations");
            }

            baseValue = summarization.IndexBaseValue;
            if (baseValue != 0)
            {
                return baseValue;
            }

            int baseValueIndex = -1;
            try
            {
                // Find signals a missing name by throwing, not by returning -1. The catch block is
                // therefore the path taken when the name is not found.
                baseValueIndex = Instance.Find(summarization.Name);
            }
            catch
            {
                if (!string.IsNullOrEmpty(summarization.UsedFields))
                {
                    var splittedFields = summarization.UsedFields.Split(',');
                    // The first-field retry happens whenever there is at least one used field,
                    // including the usual case of a single used field.
                    if (splittedFields.Length > 0)
                    {
                        // only first field will be used, because there is only one field is used normally:
                        // usually field name is calculated using other summarization 
                        // eg.: HAA_H = 100*HHAGEH1/HH;
                        try
                        {
                            baseValueIndex = Instance.Find(splittedFields[0]);
                        }
                        catch
                        {
                            // suppress errors if field is not found - index base summarization will not be applied
                        }
                    }
                }
            }

            // The index stays at -1 whenever both lookups failed. In that case baseValue is still
            // the 0 read from the collection, and 0 is what gets returned.
            if (baseValueIndex >= 0)
            {
                baseValue = Instance.get_BaseValueValue(baseValueIndex);
            }

            return baseValue;
        }

        /// <summary>
        /// Unlike the overload above, a name missing from the collection does not throw here. The
        /// provider is tried by name directly, and there is no retry on used fields.
        /// </summary>
        public static double GetIndexBaseValue(string summarizationName, BDSSummarizationCollection allSummarizations)
        {
            double baseValue = 0;
            var summarization = (IBDSSummarization3)allSummarizations[summarizationName];
            if (summarization != null)
            {
                baseValue = summarization.IndexBaseValue;
            }

            if (baseValue != 0)
            {
                return baseValue;
            }

            int baseValueIndex = -1;
            try
            {
                baseValueIndex = Instance.Find(summarizationName);
            }
            catch
            {
                // suppress errors if field is not found - index base summarization will not be applied
            }

            if (baseValueIndex >= 0)
            {
                baseValue = Instance.get_BaseValueValue(baseValueIndex);
            }

            return baseValue;
        }

        /// <summary>
        /// The provider is created lazily on first access. The check is not locked, so two threads
        /// arriving at the same moment could each create one.
        /// </summary>
        public static IIndexBaseValueProvider Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new IndexBaseValueProviderClass();
                }
                return instance;
            }
        }
    }
}
