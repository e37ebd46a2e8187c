/*
 * Immutable record of one value a form writes to a table alongside its items: an entry name, the
 * table name, the field and the value as text. CALLAZA_AdditiveValues builds these and treats name
 * plus table as the identity of an entry, so the field and value may change when an entry is
 * replaced.
 */
namespace CALLAZA.Base.Form
{
    /// <summary>
    /// Jedna pridana hodnota: nazov, tabulka (bez "@"), pole a hodnota.
    /// </summary>
    public class CALLAZA_AdditiveValue
    {
        private readonly string callaza_i_sName;
        private readonly string callaza_i_sTableName;
        private readonly string callaza_i_sField;
        private readonly string callaza_i_sValue;

        public CALLAZA_AdditiveValue(string callaza_a_sName, string callaza_a_sTableName, string callaza_a_sField, string callaza_a_sValue)
        {
            this.callaza_i_sName = callaza_a_sName;
            this.callaza_i_sTableName = callaza_a_sTableName;
            this.callaza_i_sField = callaza_a_sField;
            this.callaza_i_sValue = callaza_a_sValue;
        }

        public string CALLAZA_p_Name { get { return this.callaza_i_sName; } }
        public string CALLAZA_p_TableName { get { return this.callaza_i_sTableName; } }
        public string CALLAZA_p_Field { get { return this.callaza_i_sField; } }
        public string CALLAZA_p_Value { get { return this.callaza_i_sValue; } }
    }
}
