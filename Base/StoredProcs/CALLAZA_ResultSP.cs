using System.Data;

namespace CALLAZA.Base.StoredProcs
{
    /// <summary>
    /// Vysledok ulozenej procedury: tabulka vysledku alebo chyba (kod, sprava, popis). Nastavenie
    /// CALLAZA_p_ErrorMsg (neprazdnej) znamena chybu.
    /// </summary>
    public class CALLAZA_ResultSP
    {
        private bool callaza_i_bIsError = false;
        private int callaza_i_iErrorCode = 0;
        private string callaza_i_sErrorMsg = "";
        private string callaza_i_sErrorDescription = "";
        private DataTable callaza_i_dtResultTable = null;

        public CALLAZA_ResultSP()
        {
        }

        public bool CALLAZA_p_IsError
        {
            get { return callaza_i_bIsError; }
            set { callaza_i_bIsError = value; }
        }

        public int CALLAZA_p_ErrorCode
        {
            get { return callaza_i_iErrorCode; }
            set { callaza_i_iErrorCode = value; }
        }

        public string CALLAZA_p_ErrorMsg
        {
            get { return callaza_i_sErrorMsg; }
            set
            {
                callaza_i_sErrorMsg = value ?? "";
                if (callaza_i_sErrorMsg != "") callaza_i_bIsError = true;
            }
        }

        /// <summary>popis chyby pre pouzivatela (inak sprava chyby)</summary>
        public string CALLAZA_p_ErrorDescription
        {
            get { return callaza_i_sErrorDescription != "" ? callaza_i_sErrorDescription : callaza_i_sErrorMsg; }
            set { callaza_i_sErrorDescription = value ?? ""; }
        }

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
