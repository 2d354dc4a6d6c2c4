using System;
using System.Collections.Generic;
using System.Linq;
using BDSLib;

namespace dalraRa.Common
{
    /// <summary>
    /// The summarizations of a data source, found by field name or by name.
    /// </summary>
    public class BDSSummarizationCollection
    {
        /// <summary>Summarization and variable names compare ignoring case.</summary>
        public static readonly StringComparer NameComparer = StringComparer.OrdinalIgnoreCase;

        private readonly List<IBDSSummarization> m_summarizations;

        public BDSSummarizationCollection(IEnumerable<IBDSSummarization> summarizations)
        {
            m_summarizations = summarizations.ToList();
        }

        /// <summary>The summarization with this field name, else with this name; null when none.</summary>
        public IBDSSummarization this[string name]
        {
            get
            {
                return m_summarizations.FirstOrDefault(s => NameComparer.Equals(s.FieldName, name))
                    ?? m_summarizations.FirstOrDefault(s => NameComparer.Equals(s.Name, name));
            }
        }
    }
}
