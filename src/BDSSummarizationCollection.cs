using System;

namespace dalraRa.Common
{

    /// <summary>Used by ExtensionMethods.cs, IndexBaseValueProvider.cs.cs, ReportTemplateMetadata.cs, Variable.cs.</summary>
    public enum BDSSummarizationCollection
    {
        NameComparer,
    }
}
