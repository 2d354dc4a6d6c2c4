using System;
using dalraRa.Common.DataAccess;

namespace dalraRa.Common
{

    /// <summary>Used by DataAccess/Folder.cs.</summary>
    public class WeakCachedEnumerator<T0,T1>
    {
        public WeakCachedEnumerator(Folder.ItemCollection itemCollection, StringComparer stringComparer) { }
        public void Add(string name, FolderItem folderItem) { throw new NotImplementedException(); }
        public void Remove(string name) { throw new NotImplementedException(); }
        public FolderItem this[string name] { get { throw new NotImplementedException(); } }
        public dynamic Values { get; set; }
    }
}
