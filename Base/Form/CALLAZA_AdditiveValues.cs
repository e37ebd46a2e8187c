/*
 * Collects one form's extra table values in insertion order, owned by the CALLAZA_Form passed in;
 * re-adding an existing name and table removes the old entry and appends the new one at the end.
 */
using System.Collections;
using System.Collections.Generic;

namespace CALLAZA.Base.Form
{
    /// <summary>
    /// Hodnoty zapisovane do tabuliek popri polozkach formy (pole a hodnota podla tabulky).
    /// </summary>
    public class CALLAZA_AdditiveValues : IEnumerable
    {
        private readonly List<CALLAZA_AdditiveValue> callaza_i_lValues = new List<CALLAZA_AdditiveValue>();
        private readonly CALLAZA_Form callaza_i_clsForm;

        public CALLAZA_AdditiveValues(CALLAZA_Form callaza_a_clsForm)
        {
            this.callaza_i_clsForm = callaza_a_clsForm;
        }

        /// <summary>
        /// Index order is insertion order after replacements, so later entries shift down by one
        /// position when an earlier entry is replaced.
        /// </summary>
        public CALLAZA_AdditiveValue this[int callaza_a_iIndex]
        {
            get { return this.callaza_i_lValues[callaza_a_iIndex]; }
        }

        public int Count
        {
            get { return this.callaza_i_lValues.Count; }
        }

        /// <summary>
        /// Prida hodnotu; hodnota s rovnakym nazvom a tabulkou sa nahradi.
        /// </summary>
        public void CALLAZA_m_Add(string callaza_a_sName, string callaza_a_sTableName, string callaza_a_sField, string callaza_a_sValue)
        {
            // The comparison is ordinal and case-sensitive. Adding ("Total","TAB1","U_A","10") and
            // then ("Total","TAB1","U_B","20") keeps only the second entry, while
            // ("Total","TAB2",...) would be kept beside it.
            this.callaza_i_lValues.RemoveAll(callaza_loc_Value => callaza_loc_Value.CALLAZA_p_Name == callaza_a_sName && callaza_loc_Value.CALLAZA_p_TableName == callaza_a_sTableName);
            this.callaza_i_lValues.Add(new CALLAZA_AdditiveValue(callaza_a_sName, callaza_a_sTableName, callaza_a_sField, callaza_a_sValue));
        }

        public void Clear()
        {
            this.callaza_i_lValues.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return this.callaza_i_lValues.GetEnumerator();
        }
    }
}
