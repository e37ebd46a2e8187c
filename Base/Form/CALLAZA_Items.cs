/*
 * Holds the form's item wrappers in insertion order and finds them by UID with a linear scan. A
 * lookup with an unknown UID throws, so callers can test with CALLAZA_m_Contains first. The
 * changed-items view and the reset method both work on the ValueChanged flag that CALLAZA_Item
 * sets on each write.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace CALLAZA.Base.Form
{
    /// <summary>
    /// Polozky formy podla UID (aj vyber zmenenych poloziek).
    /// </summary>
    public class CALLAZA_Items : IEnumerable
    {
        #region | Fields |

        /// <summary>
        /// Duplicates are not checked; a lookup by UID returns the first match.
        /// </summary>
        private readonly List<CALLAZA_Item> callaza_i_lItems = new List<CALLAZA_Item>();

        #endregion

        #region | Properties |

        /// <summary>
        /// IndexerName gives the indexer the CLR name CALLAZA_p_Item for callers that use it by
        /// name; both overloads must share that name.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("CALLAZA_p_Item")]
        public CALLAZA_Item this[string callaza_a_sItemUID]
        {
            get
            {
                foreach (CALLAZA_Item callaza_loc_Item in this.callaza_i_lItems)
                    if (callaza_loc_Item.CALLAZA_p_ItemUID == callaza_a_sItemUID)
                        return callaza_loc_Item;
                // UIDs are compared with ordinal, case-sensitive string equality.
                throw new ArgumentException("Item '" + callaza_a_sItemUID + "' is not on the form.");
            }
        }

        [System.Runtime.CompilerServices.IndexerName("CALLAZA_p_Item")]
        public CALLAZA_Item this[int callaza_a_iIndex]
        {
            // Zero-based position in insertion order; an index out of range throws from the List.
            get { return this.callaza_i_lItems[callaza_a_iIndex]; }
        }

        public int Count
        {
            get { return this.callaza_i_lItems.Count; }
        }

        /// <summary>
        /// Polozky, ktorych hodnota sa zmenila (p_ValueChanged).
        /// </summary>
        public CALLAZA_Items CALLAZA_p_ItemsChanged
        {
            get
            {
                // The new collection holds the same item objects, so changes made through it reach
                // the originals; it is empty when nothing has changed.
                CALLAZA_Items callaza_loc_clsChanged = new CALLAZA_Items();
                foreach (CALLAZA_Item callaza_loc_Item in this.callaza_i_lItems)
                    if (callaza_loc_Item.CALLAZA_p_ValueChanged)
                        callaza_loc_clsChanged.CALLAZA_m_Add(callaza_loc_Item);
                return callaza_loc_clsChanged;
            }
        }

        #endregion

        #region | Methods |

        public CALLAZA_Item Item(string callaza_a_sItemUID)
        {
            return this[callaza_a_sItemUID];
        }

        public bool CALLAZA_m_Contains(string callaza_a_sItemUID)
        {
            foreach (CALLAZA_Item callaza_loc_Item in this.callaza_i_lItems)
                if (callaza_loc_Item.CALLAZA_p_ItemUID == callaza_a_sItemUID)
                    return true;
            return false;
        }

        public void CALLAZA_m_ResetItemsChangedProperty()
        {
            foreach (CALLAZA_Item callaza_loc_Item in this.callaza_i_lItems)
                callaza_loc_Item.CALLAZA_p_ValueChanged = false;
        }

        /// <summary>
        /// Internal, so only this assembly fills the collection.
        /// </summary>
        internal void CALLAZA_m_Add(CALLAZA_Item callaza_a_Item)
        {
            this.callaza_i_lItems.Add(callaza_a_Item);
        }

        public IEnumerator GetEnumerator()
        {
            return this.callaza_i_lItems.GetEnumerator();
        }

        #endregion
    }
}
