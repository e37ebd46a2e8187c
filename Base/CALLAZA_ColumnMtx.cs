/*
 * Wraps one matrix column. It keeps the column's unique ID from construction and works out the
 * alias the column is bound to on each read.
 */
using SAPbouiCOM;

namespace CALLAZA.Base
{
    /// <summary>
    /// Stlpec matice: SBO stlpec, jeho UID a alias (user data source, na ktory je pripojeny, inak UID).
    /// </summary>
    public class CALLAZA_ColumnMtx
    {
        private readonly Column callaza_i_sboColumn;
        private readonly string callaza_i_sColumnUID;

        public CALLAZA_ColumnMtx(Column callaza_a_sboColumn)
        {
            this.callaza_i_sboColumn = callaza_a_sboColumn;
            // The UID is read once here and reused, so later property reads never query the column
            // for it again.
            this.callaza_i_sColumnUID = callaza_a_sboColumn.UniqueID;
        }

        public Column CALLAZA_p_SboColumn
        {
            get { return this.callaza_i_sboColumn; }
        }

        public string CALLAZA_p_ColumnUID
        {
            get { return this.callaza_i_sColumnUID; }
        }

        public string CALLAZA_p_ColumnAlias
        {
            get
            {
                // The binding is checked on every read. A bound column with a non-empty alias
                // returns that alias, and any other column falls back to its UID, so unbound
                // columns still give a usable key.
                DataBind callaza_loc_sboDataBind = this.callaza_i_sboColumn.DataBind;
                if (callaza_loc_sboDataBind != null && callaza_loc_sboDataBind.DataBound && !string.IsNullOrEmpty(callaza_loc_sboDataBind.Alias))
                    return callaza_loc_sboDataBind.Alias;
                return this.callaza_i_sColumnUID;
            }
        }
    }
}
