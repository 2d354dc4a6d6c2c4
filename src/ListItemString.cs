#region using
using System;
#endregion
namespace dalraRa.Common
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public struct ListItemString : IComparable
    {
        private string m_name;
        private string m_value;
        private int m_index;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="name">name of list item</param>
        /// <param name="val">value of list item</param>
        /// <param name="index">index of list item in collection</param>
        public ListItemString(string name, string val, int index)
        {
            m_name = name;
            m_value = val;
            m_index = index;
        }
        /// <summary>
        /// name of list item
        /// </summary>
        public string Name
        {
            get { return m_name; }
        }
        /// <summary>
        /// value of list item
        /// </summary>
        public string Value
        {
            get { return m_value; }
        }
        /// <summary>
        /// compare one item with another
        /// </summary>
        /// <param name="obj">object to comapre</param>
        /// <returns>result of the comparison</returns>
        public int CompareTo(object obj)
        {
            // A null argument sorts after nothing, so any item compares greater than null.
            if (obj == null)
            {
                return 1;
            }
            // Anything other than a ListItemString throws InvalidCastException here.
            ListItemString p = (ListItemString)obj;
            // An index of -1 marks an unset position; position wins only when both items have one,
            // otherwise names are compared if both are non-empty, and the items count as equal.
            if (p.m_index != -1 && this.m_index != -1)
                return this.m_index.CompareTo(p.m_index);
            else if (p.m_name != "" && this.m_name != "")
                return this.m_name.CompareTo(p.m_name);
            return 0;
        }
    }
}
