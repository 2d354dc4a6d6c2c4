using System;

namespace dalraRa.Shared
{

    /// <summary>Used by Portal/ManagingYourOrganization/Content.cs.</summary>
    public static class SharedExtensions
    {
        public static dynamic Deserialize(this string name) { throw new NotImplementedException(); }
    }
}
