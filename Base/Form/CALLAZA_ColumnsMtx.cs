/*
 * Ordered list of a matrix's column wrappers, filled through the internal add; the indexer and the
 * Item method return the same element by zero-based position.
 */
using System.Collections;
using System.Collections.Generic;

namespace CALLAZA.Base.Form
{
    /// <summary>
    /// Stlpce matice v poradi z definicie formy.
    /// </summary>
    public class CALLAZA_ColumnsMtx : IEnumerable
    {
        private readonly List<CALLAZA_ColumnMtx> callaza_i_lColumns = new List<CALLAZA_ColumnMtx>();

        /// <summary>
        /// Renamed because the default indexer name Item would clash with the Item method below.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("CALLAZA_p_Item")]
        public CALLAZA_ColumnMtx this[int callaza_a_iIndex]
        {
            get { return this.callaza_i_lColumns[callaza_a_iIndex]; }
        }

        public CALLAZA_ColumnMtx Item(int callaza_a_iIndex)
        {
            // Out-of-range positions throw ArgumentOutOfRangeException, the same as the indexer.
            return this.callaza_i_lColumns[callaza_a_iIndex];
        }

        public int Count
        {
            get { return this.callaza_i_lColumns.Count; }
        }

        internal void CALLAZA_m_Add(CALLAZA_ColumnMtx callaza_a_clsColumn)
        {
            this.callaza_i_lColumns.Add(callaza_a_clsColumn);
        }

        public IEnumerator GetEnumerator()
        {
            return this.callaza_i_lColumns.GetEnumerator();
        }
    }
}
