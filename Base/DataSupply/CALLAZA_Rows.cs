/*
 * Ordered list of a data supply's rows. Only code in the same assembly can add; others read by
 * position, count or enumeration, and a position outside 0 to Count-1 throws
 * ArgumentOutOfRangeException.
 */
using System.Collections;
using System.Collections.Generic;

namespace CALLAZA.Base.DataSupply
{
    /// <summary>
    /// Riadky data supply.
    /// </summary>
    public class CALLAZA_Rows : IEnumerable
    {
        private readonly List<CALLAZA_Row> callaza_i_lRows = new List<CALLAZA_Row>();

        public CALLAZA_Row this[int callaza_a_iIndex]
        {
            get { return this.callaza_i_lRows[callaza_a_iIndex]; }
        }

        public int Count
        {
            get { return this.callaza_i_lRows.Count; }
        }

        internal void CALLAZA_m_Add(CALLAZA_Row callaza_a_Row)
        {
            this.callaza_i_lRows.Add(callaza_a_Row);
        }

        public IEnumerator GetEnumerator()
        {
            return this.callaza_i_lRows.GetEnumerator();
        }
    }
}
