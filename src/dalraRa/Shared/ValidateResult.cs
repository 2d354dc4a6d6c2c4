using System;

namespace dalraRa.Shared
{

    /// <summary>Used by Portal/FeatureServiceNameValidator.cs.</summary>
    public class ValidateResult
    {
        public static ValidateResult Error(string name) { throw new NotImplementedException(); }
        public static ValidateResult Success() { throw new NotImplementedException(); }
    }
}
