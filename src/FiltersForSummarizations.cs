/*
 * Holds named numeric filter predicates and the boolean operator that combines them. Filters keep
 * insertion order and may repeat a name, because Add appends to a list. ByAND and ByOR are derived
 * from BoolOperator, so any other operator value makes both false.
 */
using System;
using System.Collections.Generic;

namespace dalraRa.Common
{/// <summary>
 /// container for filters used for filtering the features of FC
 /// </summary>
    public class FiltersForSummarizations
    {
        public List<KeyValuePair<string, Func<double, bool>>> Filters
        {
            get;
            private set;
        }

        public SQLBooleanOperator BoolOperator { get; private set; }

        /// <summary>
        /// it is safety flag only
        /// </summary>
        public bool InitOnlyAndDoNotApply { get; internal set; }

        /// <summary>
        /// The caller's list is kept by reference, not copied, so later changes to it show through
        /// Filters and Count.
        /// </summary>
        public FiltersForSummarizations(List<KeyValuePair<string, Func<double, bool>>> filters,
            SQLBooleanOperator boolOperator)
        {
            Filters = filters;
            BoolOperator = boolOperator;
        }

        /// <summary>
        /// Starts with an empty list so that Add and Count work at once.
        /// </summary>
        public FiltersForSummarizations(SQLBooleanOperator boolOperator)
        {
            BoolOperator = boolOperator;
            Filters = new List<KeyValuePair<string, Func<double, bool>>>();
        }

        public int Count
        {
            get { return Filters.Count; }
        }

        public void Add(string fieldName, Func<double, bool> filter)
        {
            Filters.Add(new KeyValuePair<string, Func<double, bool>>(fieldName, filter));
        }

        public bool ByAND
        {
            get
            {
                return BoolOperator == SQLBooleanOperator.AND;
            }
        }

        public bool ByOR
        {
            get
            {
                return BoolOperator == SQLBooleanOperator.OR;
            }
        }
    }
}
