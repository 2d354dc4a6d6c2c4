using System;

namespace dalraRa.Shared
{

    /// <summary>Used by Portal/FeatureServiceNameValidator.cs.</summary>
    public interface INameValidator
    {
    }
}
