/*
 * Immutable pair of a table name and a field name, the entry type that CALLAZA_Mapping stores.
 */
namespace CALLAZA.Base.Form
{
    /// <summary>
    /// Pole uzivatelskej tabulky, na ktore je polozka namapovana.
    /// </summary>
    public class CALLAZA_MappingField
    {
        private readonly string callaza_i_sTableName;
        private readonly string callaza_i_sFieldName;

        /// <summary>
        /// Both values are stored as given, with no null or format checks; CALLAZA_Mapping matches
        /// the table name exactly.
        /// </summary>
        public CALLAZA_MappingField(string callaza_a_sTableName, string callaza_a_sFieldName)
        {
            this.callaza_i_sTableName = callaza_a_sTableName;
            this.callaza_i_sFieldName = callaza_a_sFieldName;
        }

        public string CALLAZA_p_TableName
        {
            get { return this.callaza_i_sTableName; }
        }

        public string CALLAZA_p_FieldName
        {
            get { return this.callaza_i_sFieldName; }
        }
    }
}
