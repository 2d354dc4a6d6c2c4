using System;
using System.Collections.ObjectModel;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// Items found by name, ignoring case; the name of an item comes from the function given to
    /// the constructor.
    /// </summary>
    public class BACollection<T> : KeyedCollection<string, T>
    {
        private readonly Func<T, string> getName;

        public BACollection(Func<T, string> getName)
            : base(StringComparer.OrdinalIgnoreCase)
        {
            this.getName = getName;
        }

        protected override string GetKeyForItem(T item)
        {
            return getName(item);
        }
    }
}
