/*
 * Holds one row's columns in field order and finds them by position, by name or by another
 * column's name. Name lookups scan in order and ignore letter case, so when two field names differ
 * only in case the first one wins.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace CALLAZA.Base.DataSupply
{
    /// <summary>
    /// Stlpce jedneho riadku, podla mena (bez ohladu na velkost pismen) alebo poradia.
    /// </summary>
    public class CALLAZA_Columns : IEnumerable
    {
        private readonly List<CALLAZA_Column> callaza_i_lColumns = new List<CALLAZA_Column>();

        public CALLAZA_Column this[int callaza_a_iIndex]
        {
            // Position follows the select's field order; an index outside 0 to Count-1 throws
            // ArgumentOutOfRangeException from the list.
            get { return this.callaza_i_lColumns[callaza_a_iIndex]; }
        }

        public CALLAZA_Column this[string callaza_a_sName]
        {
            get
            {
                foreach (CALLAZA_Column callaza_loc_Column in this.callaza_i_lColumns)
                    if (string.Equals(callaza_loc_Column.CALLAZA_p_Name, callaza_a_sName, StringComparison.OrdinalIgnoreCase))
                        return callaza_loc_Column;
                // An unknown name throws; call CALLAZA_m_Contains first when a field may be
                // missing from the select.
                throw new ArgumentException("Column '" + callaza_a_sName + "' is not in the data supply.");
            }
        }

        public CALLAZA_Column this[CALLAZA_Column callaza_a_Column]
        {
            // Lets a column taken from one row find the same-named column in another row, e.g. row
            // 0's "Code" column fetches row 5's value.
            get { return this[callaza_a_Column.CALLAZA_p_Name]; }
        }

        public int Count
        {
            get { return this.callaza_i_lColumns.Count; }
        }

        public bool CALLAZA_m_Contains(string callaza_a_sName)
        {
            foreach (CALLAZA_Column callaza_loc_Column in this.callaza_i_lColumns)
                if (string.Equals(callaza_loc_Column.CALLAZA_p_Name, callaza_a_sName, StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }

        internal void CALLAZA_m_Add(CALLAZA_Column callaza_a_Column)
        {
            this.callaza_i_lColumns.Add(callaza_a_Column);
        }

        public IEnumerator GetEnumerator()
        {
            return this.callaza_i_lColumns.GetEnumerator();
        }
    }
}
