using System;
using dalraRa.Common.DataAccess;

namespace dalraRa.ReportingCoreBase
{

    /// <summary>Used by DataAccess/FolderItem.cs.</summary>
    public class BACollection<T0>
    {
        public Folder this[string name] { get { throw new NotImplementedException(); } }
    }
}
