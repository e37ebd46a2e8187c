namespace CALLAZA.Base.Record
{
    /// <summary>
    /// Vysledok zapisu zaznamu uzivatelskej tabulky: chyba (kod a sprava DI, popis pre pouzivatela).
    /// Nastavenie CALLAZA_p_ErrorMsg (neprazdnej) znamena chybu.
    /// </summary>
    public class CALLAZA_RecordResult
    {
        private bool callaza_i_bIsError = false;
        private int callaza_i_iErrorCode = 0;
        private string callaza_i_sErrorMsg = "";
        private string callaza_i_sErrorDescription = "";

        public CALLAZA_RecordResult()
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
    }
}
