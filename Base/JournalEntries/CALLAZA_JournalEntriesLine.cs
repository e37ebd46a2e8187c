/*
 * Holds one journal entry line until CALLAZA_JournalEntries posts it. The side, debit or credit,
 * is fixed at construction and decides which amount and which system amount are copied. String
 * properties default to empty text. The system amounts use nullable backing fields so the poster
 * can tell "not given" apart from zero.
 */
namespace CALLAZA.Base.JournalEntries
{
    /// <summary>
    /// Riadok uctovneho zapisu: ucet (ShortName), protiucet, suma na strane MD (Debit) alebo DAL (Credit)
    /// podla operacie riadku, strediska, projekt, pobocka.
    /// </summary>
    public class CALLAZA_JournalEntriesLine
    {
        /// <summary>strana riadku: Debit = MD (ma dat), Credit = DAL (dal)</summary>
        public enum callaza_enum_JournalEntriesLineOperation
        {
            Debit = 0,
            Credit = 1
        }

        /// <summary>
        /// Set only in the constructor, with no setter, so changing the side means creating a new
        /// line.
        /// </summary>
        private callaza_enum_JournalEntriesLineOperation callaza_i_eOperation;

        public CALLAZA_JournalEntriesLine(callaza_enum_JournalEntriesLineOperation callaza_a_eOperation)
        {
            callaza_i_eOperation = callaza_a_eOperation;
        }

        public callaza_enum_JournalEntriesLineOperation CALLAZA_p_Operation { get { return callaza_i_eOperation; } }

        public string CALLAZA_p_ShortName { get; set; } = "";
        public string CALLAZA_p_ContraAccount { get; set; } = "";
        public string CALLAZA_p_LineMemo { get; set; } = "";
        public string CALLAZA_p_Reference1 { get; set; } = "";
        public string CALLAZA_p_Reference2 { get; set; } = "";
        public string CALLAZA_p_AdditionalReference { get; set; } = "";
        public string CALLAZA_p_ProjectCode { get; set; } = "";
        public string CALLAZA_p_CostingCode { get; set; } = "";
        public string CALLAZA_p_CostingCode2 { get; set; } = "";
        public string CALLAZA_p_CostingCode3 { get; set; } = "";
        public string CALLAZA_p_CostingCode4 { get; set; } = "";
        public string CALLAZA_p_CostingCode5 { get; set; } = "";
        /// <summary>pobocka (0 = bez pobocky)</summary>
        public int CALLAZA_p_BPLID { get; set; }

        /// <summary>
        /// Only the amount that matches CALLAZA_p_Operation is read when posting. For example, a
        /// Credit line ignores any value placed here.
        /// </summary>
        public double CALLAZA_p_Debit { get; set; }
        public double CALLAZA_p_Credit { get; set; }

        /// <summary>
        /// Null means "not given". Any assignment, including 0, makes it non-null.
        /// </summary>
        private double? callaza_i_dDebitSys;
        private double? callaza_i_dCreditSys;

        /// <summary>suma v systemovej mene; nezadana = prepocet uctovnym zapisom</summary>
        public double CALLAZA_p_DebitSys
        {
            // An unset value reads as 0, the same as an explicit zero, so callers must use the Set
            // flags to tell the two apart.
            get { return callaza_i_dDebitSys ?? 0; }
            set { callaza_i_dDebitSys = value; }
        }

        public double CALLAZA_p_CreditSys
        {
            get { return callaza_i_dCreditSys ?? 0; }
            set { callaza_i_dCreditSys = value; }
        }

        /// <summary>
        /// CALLAZA_JournalEntries reads this to decide whether to send DebitSys. It is internal, so
        /// only this assembly sees it.
        /// </summary>
        internal bool CALLAZA_p_DebitSysSet { get { return callaza_i_dDebitSys.HasValue; } }
        internal bool CALLAZA_p_CreditSysSet { get { return callaza_i_dCreditSys.HasValue; } }
    }
}
