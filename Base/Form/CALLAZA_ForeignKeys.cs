/*
 * Ordered list of the form items whose definition marks them as foreign keys. CALLAZA_Form adds
 * them while loading, in the item order of the definition, and readers reach them by zero-based
 * position.
 */
using System.Collections;
using System.Collections.Generic;

namespace CALLAZA.Base.Form
{
    /// <summary>
    /// Polozky cudzich klucov formy v poradi z definicie formy.
    /// </summary>
    public class CALLAZA_ForeignKeys : IEnumerable
    {
        private readonly List<CALLAZA_Item> callaza_i_lItems = new List<CALLAZA_Item>();

        /// <summary>
        /// Renamed so the indexer does not clash with the Item method, which returns the same
        /// element.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("CALLAZA_p_Item")]
        public CALLAZA_Item this[int callaza_a_iIndex]
        {
            get { return this.callaza_i_lItems[callaza_a_iIndex]; }
        }

        public CALLAZA_Item Item(int callaza_a_iIndex)
        {
            return this.callaza_i_lItems[callaza_a_iIndex];
        }

        public int Count
        {
            get { return this.callaza_i_lItems.Count; }
        }

        internal void CALLAZA_m_Add(CALLAZA_Item callaza_a_Item)
        {
            this.callaza_i_lItems.Add(callaza_a_Item);
        }

        public IEnumerator GetEnumerator()
        {
            return this.callaza_i_lItems.GetEnumerator();
        }
    }
}
