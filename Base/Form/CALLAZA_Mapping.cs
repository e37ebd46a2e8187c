/*
 * Keeps at most one target field per table name for a form item, in a list searched linearly with
 * case-sensitive comparison. Adding a table that is already present replaces its entry. The string
 * indexer throws when no entry exists, so CALLAZA_m_Contains should guard lookups.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace CALLAZA.Base.Form
{
    /// <summary>
    /// Mapovanie polozky formy na polia uzivatelskych tabuliek: tabulka (bez "@") -> pole.
    /// </summary>
    public class CALLAZA_Mapping : IEnumerable
    {
        private readonly List<CALLAZA_MappingField> callaza_i_lFields = new List<CALLAZA_MappingField>();

        public CALLAZA_MappingField this[string callaza_a_sTableName]
        {
            get
            {
                foreach (CALLAZA_MappingField callaza_loc_Field in this.callaza_i_lFields)
                    if (callaza_loc_Field.CALLAZA_p_TableName == callaza_a_sTableName)
                        return callaza_loc_Field;
                // Throws instead of returning null for a table that has no mapping.
                throw new ArgumentException("No mapping to table '" + callaza_a_sTableName + "'.");
            }
        }

        public int Count
        {
            get { return this.callaza_i_lFields.Count; }
        }

        public bool CALLAZA_m_Contains(string callaza_a_sTableName)
        {
            foreach (CALLAZA_MappingField callaza_loc_Field in this.callaza_i_lFields)
                if (callaza_loc_Field.CALLAZA_p_TableName == callaza_a_sTableName)
                    return true;
            return false;
        }

        public void CALLAZA_m_Add(string callaza_a_sTableName, string callaza_a_sFieldName)
        {
            // Removing first keeps one field per table; the replacing entry goes to the end of the
            // enumeration order.
            this.CALLAZA_m_Remove(callaza_a_sTableName);
            this.callaza_i_lFields.Add(new CALLAZA_MappingField(callaza_a_sTableName, callaza_a_sFieldName));
        }

        public void CALLAZA_m_Remove(string callaza_a_sTableName)
        {
            // Removing a table that has no entry does nothing.
            this.callaza_i_lFields.RemoveAll(callaza_loc_Field => callaza_loc_Field.CALLAZA_p_TableName == callaza_a_sTableName);
        }

        public IEnumerator GetEnumerator()
        {
            return this.callaza_i_lFields.GetEnumerator();
        }
    }
}
