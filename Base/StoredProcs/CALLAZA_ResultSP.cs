using System.Data;
using CALLAZA.Base.Record;

namespace CALLAZA.Base.StoredProcs
{
    /// <summary>
    /// Vysledok ulozenej procedury: tabulka vysledku alebo chyba, ako pri zapise zaznamu.
    /// </summary>
    public class CALLAZA_ResultSP : CALLAZA_RecordResult
    {
        private DataTable callaza_i_dtResultTable = null;

        public DataTable CALLAZA_p_ResultTable
        {
            get { return callaza_i_dtResultTable; }
            set { callaza_i_dtResultTable = value; }
        }

        /// <summary>procedura nevratila ziadny riadok</summary>
        public bool CALLAZA_p_IsResultTableNullRows
        {
            get { return callaza_i_dtResultTable == null || callaza_i_dtResultTable.Rows.Count == 0; }
        }
    }
}
