/*
 * Collects the ordered list of column-to-field mappings used when matrix rows are written into a
 * user table. Each entry pairs a matrix column UID with a field name. Its value type decides
 * whether the value is read from that column's cell or taken as the fixed value stored in the
 * entry. Entries are appended in call order and kept until the mapping is cleared, so one instance
 * can be reused across fills.
 */
using System.Collections;
using System.Collections.Generic;

namespace CALLAZA.Base.Bussiness
{
    /// <summary>
    /// Mapovanie stlpcov matice na polia uzivatelskej tabulky pre CALLAZA_Bussiness.CALLAZA_m_FillMatrixToCompany:
    /// hodnota z bunky stlpca alebo pevna hodnota; PK = stlpec s klucom riadku (zapisuje sa ako ostatne).
    /// </summary>
    public class CALLAZA_MatrixCompanyMapping
    {
        /// <summary>jedno mapovanie: stlpec matice -> pole (U_...)</summary>
        public class CALLAZA_MappingValue
        {
            public string CALLAZA_p_ColumnUID { get; set; }
            public string CALLAZA_p_FieldName { get; set; }
            public string CALLAZA_p_Value { get; set; }
            public CALLAZA_Bussiness.callaza_enum_MatrixValueType CALLAZA_p_ValueType { get; set; }
            public bool CALLAZA_p_PrimaryKey { get; set; }
        }

        /// <summary>
        /// Keeps insertion order, and nothing checks for duplicates, so the same column or field
        /// added twice yields two entries.
        /// </summary>
        private readonly List<CALLAZA_MappingValue> callaza_i_lValues = new List<CALLAZA_MappingValue>();

        /// <summary>
        /// Returns the live list, not a copy, so callers can add, remove or reorder entries
        /// directly.
        /// </summary>
        public IList<CALLAZA_MappingValue> CALLAZA_p_Values { get { return callaza_i_lValues; } }

        public void CALLAZA_m_ClearMapping()
        {
            callaza_i_lValues.Clear();
        }

        /// <summary>
        /// Only this method sets the primary-key flag. The key column always reads its value from
        /// the matrix cell, and its fixed value stays null.
        /// </summary>
        public void CALLAZA_m_AddMappingValuesPK(string callaza_a_sColumnUID, string callaza_a_sFieldName)
        {
            callaza_i_lValues.Add(new CALLAZA_MappingValue { CALLAZA_p_ColumnUID = callaza_a_sColumnUID, CALLAZA_p_FieldName = callaza_a_sFieldName,
                CALLAZA_p_ValueType = CALLAZA_Bussiness.callaza_enum_MatrixValueType.mvt_ValueMatrix, CALLAZA_p_PrimaryKey = true });
        }

        public void CALLAZA_m_AddMappingValues(string callaza_a_sColumnUID, string callaza_a_sFieldName)
        {
            // Passes an empty fixed value and the matrix value type, so the value comes from the
            // cell and the primary-key flag stays false.
            CALLAZA_m_AddMappingValues(callaza_a_sColumnUID, callaza_a_sFieldName, "", CALLAZA_Bussiness.callaza_enum_MatrixValueType.mvt_ValueMatrix);
        }

        public void CALLAZA_m_AddMappingValues(string callaza_a_sColumnUID, string callaza_a_sFieldName, string callaza_a_sValue, CALLAZA_Bussiness.callaza_enum_MatrixValueType callaza_a_eValueType)
        {
            callaza_i_lValues.Add(new CALLAZA_MappingValue { CALLAZA_p_ColumnUID = callaza_a_sColumnUID, CALLAZA_p_FieldName = callaza_a_sFieldName,
                CALLAZA_p_Value = callaza_a_sValue, CALLAZA_p_ValueType = callaza_a_eValueType });
        }
    }
}
