/*
 * Builds a journal entry in memory and posts it through the DI API JournalEntries object. Callers
 * set the header properties, queue lines with CALLAZA_m_JournalEntriesLineAdd, then call
 * CALLAZA_m_JournalEntriesAdd. That method copies the header, writes each queued line onto the DI
 * line cursor, calls Add and returns the new key as a string. The Company passed to the
 * constructor does every post, even when another instance supplies the data. A DI failure comes
 * back as an exception, not as a return value.
 */
using System;
using System.Collections.Generic;
using SAPbobsCOM;

namespace CALLAZA.Base.JournalEntries
{
    /// <summary>
    /// Uctovny zapis cez DI JournalEntries: hlavicka (datumy, referencie, poznamka, projekt, rad) a riadky
    /// (CALLAZA_JournalEntriesLine). CALLAZA_m_JournalEntriesAdd zauctuje a vrati cislo zapisu (TransId);
    /// chyba DI = vynimka.
    /// </summary>
    public class CALLAZA_JournalEntries
    {
        private Company callaza_i_sboCompany;
        /// <summary>
        /// Lines are posted in the order they were added. They stay queued after posting, so a
        /// second post sends them again.
        /// </summary>
        private readonly List<CALLAZA_JournalEntriesLine> callaza_i_lLines = new List<CALLAZA_JournalEntriesLine>();
        /// <summary>
        /// Stays null until the tax date is assigned, which lets the tax date follow later changes
        /// to the reference date.
        /// </summary>
        private DateTime? callaza_i_dtTaxDate;

        public CALLAZA_JournalEntries(Company callaza_a_sboCompany)
        {
            callaza_i_sboCompany = callaza_a_sboCompany;
        }

        public DateTime CALLAZA_p_ReferenceDate { get; set; } = DateTime.Today;

        /// <summary>datum dane; nezadany = datum zapisu</summary>
        public DateTime CALLAZA_p_TaxDate
        {
            // While unset, this returns the current ReferenceDate, so changing ReferenceDate after
            // construction also moves TaxDate. After any assignment, the stored date is used.
            get { return callaza_i_dtTaxDate ?? CALLAZA_p_ReferenceDate; }
            set { callaza_i_dtTaxDate = value; }
        }

        public string CALLAZA_p_Memo { get; set; } = "";
        public string CALLAZA_p_Reference { get; set; } = "";
        public string CALLAZA_p_Reference2 { get; set; } = "";
        public string CALLAZA_p_Reference3 { get; set; } = "";
        public string CALLAZA_p_ProjectCode { get; set; } = "";
        /// <summary>rad dokladov (0 = predvoleny)</summary>
        public int CALLAZA_p_Series { get; set; }

        public void CALLAZA_m_JournalEntriesLineAdd(CALLAZA_JournalEntriesLine callaza_a_clsLine)
        {
            callaza_i_lLines.Add(callaza_a_clsLine);
        }

        /// <summary>zauctuje zapis (hlavicka a riadky callaza_a_clsJournalEntries); vrati jeho TransId</summary>
        public string CALLAZA_m_JournalEntriesAdd(CALLAZA_JournalEntries callaza_a_clsJournalEntries)
        {
            // With a null argument, this instance's own header and lines are posted. Otherwise the
            // argument's data is read, including its private line list, which is reachable because
            // it is the same class, while this instance's Company does the posting.
            CALLAZA_JournalEntries callaza_loc_clsJE = callaza_a_clsJournalEntries ?? this;
            SAPbobsCOM.JournalEntries callaza_loc_sboJE = (SAPbobsCOM.JournalEntries)callaza_i_sboCompany.GetBusinessObject(BoObjectTypes.oJournalEntries);

            callaza_loc_sboJE.ReferenceDate = callaza_loc_clsJE.CALLAZA_p_ReferenceDate;
            // The due date is always the reference date, because no separate property exists for
            // it.
            callaza_loc_sboJE.DueDate = callaza_loc_clsJE.CALLAZA_p_ReferenceDate;
            callaza_loc_sboJE.TaxDate = callaza_loc_clsJE.CALLAZA_p_TaxDate;
            // The ?? "" guards keep a property that was set to null from reaching the DI field.
            callaza_loc_sboJE.Memo = callaza_loc_clsJE.CALLAZA_p_Memo ?? "";
            callaza_loc_sboJE.Reference = callaza_loc_clsJE.CALLAZA_p_Reference ?? "";
            callaza_loc_sboJE.Reference2 = callaza_loc_clsJE.CALLAZA_p_Reference2 ?? "";
            callaza_loc_sboJE.Reference3 = callaza_loc_clsJE.CALLAZA_p_Reference3 ?? "";
            callaza_loc_sboJE.ProjectCode = callaza_loc_clsJE.CALLAZA_p_ProjectCode ?? "";
            // Zero or a negative value leaves Series untouched, so the DI object's default series
            // applies.
            if (callaza_loc_clsJE.CALLAZA_p_Series > 0) callaza_loc_sboJE.Series = callaza_loc_clsJE.CALLAZA_p_Series;

            bool callaza_loc_bFirst = true;
            foreach (CALLAZA_JournalEntriesLine callaza_loc_clsLine in callaza_loc_clsJE.callaza_i_lLines)
            {
                // The DI Lines object starts positioned on one line, so Add is called only before
                // the second and later lines. For example, three queued lines cause two Add calls.
                if (!callaza_loc_bFirst) callaza_loc_sboJE.Lines.Add();
                callaza_loc_bFirst = false;
                JournalEntries_Lines callaza_loc_sboLine = callaza_loc_sboJE.Lines;
                callaza_loc_sboLine.AccountCode = callaza_loc_clsLine.CALLAZA_p_ShortName ?? "";
                callaza_loc_sboLine.ShortName = callaza_loc_clsLine.CALLAZA_p_ShortName ?? "";
                callaza_loc_sboLine.ContraAccount = callaza_loc_clsLine.CALLAZA_p_ContraAccount ?? "";
                // Only the chosen side's amount is written, so a Debit line never sends its Credit
                // property and a Credit line never sends its Debit property.
                if (callaza_loc_clsLine.CALLAZA_p_Operation == CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Debit)
                {
                    callaza_loc_sboLine.Debit = callaza_loc_clsLine.CALLAZA_p_Debit;
                    // The system-currency amount is sent only when it was explicitly assigned,
                    // even if it was assigned zero.
                    if (callaza_loc_clsLine.CALLAZA_p_DebitSysSet) callaza_loc_sboLine.DebitSys = callaza_loc_clsLine.CALLAZA_p_DebitSys;
                }
                else
                {
                    callaza_loc_sboLine.Credit = callaza_loc_clsLine.CALLAZA_p_Credit;
                    if (callaza_loc_clsLine.CALLAZA_p_CreditSysSet) callaza_loc_sboLine.CreditSys = callaza_loc_clsLine.CALLAZA_p_CreditSys;
                }
                callaza_loc_sboLine.LineMemo = callaza_loc_clsLine.CALLAZA_p_LineMemo ?? "";
                callaza_loc_sboLine.Reference1 = callaza_loc_clsLine.CALLAZA_p_Reference1 ?? "";
                callaza_loc_sboLine.Reference2 = callaza_loc_clsLine.CALLAZA_p_Reference2 ?? "";
                callaza_loc_sboLine.AdditionalReference = callaza_loc_clsLine.CALLAZA_p_AdditionalReference ?? "";
                callaza_loc_sboLine.ProjectCode = callaza_loc_clsLine.CALLAZA_p_ProjectCode ?? "";
                callaza_loc_sboLine.CostingCode = callaza_loc_clsLine.CALLAZA_p_CostingCode ?? "";
                callaza_loc_sboLine.CostingCode2 = callaza_loc_clsLine.CALLAZA_p_CostingCode2 ?? "";
                callaza_loc_sboLine.CostingCode3 = callaza_loc_clsLine.CALLAZA_p_CostingCode3 ?? "";
                callaza_loc_sboLine.CostingCode4 = callaza_loc_clsLine.CALLAZA_p_CostingCode4 ?? "";
                callaza_loc_sboLine.CostingCode5 = callaza_loc_clsLine.CALLAZA_p_CostingCode5 ?? "";
                // The branch is sent only for a positive BPLID.
                if (callaza_loc_clsLine.CALLAZA_p_BPLID > 0) callaza_loc_sboLine.BPLID = callaza_loc_clsLine.CALLAZA_p_BPLID;
            }

            // A nonzero result is a DI failure. The last error code and text become an exception
            // message of the form "code: text", so nothing is returned and the caller must catch
            // it.
            if (callaza_loc_sboJE.Add() != 0)
            {
                int callaza_loc_iErr;
                string callaza_loc_sErr;
                callaza_i_sboCompany.GetLastError(out callaza_loc_iErr, out callaza_loc_sErr);
                throw new Exception(callaza_loc_iErr + ": " + callaza_loc_sErr);
            }
            // GetNewObjectKey returns the key of the object just added, here the journal entry's
            // TransId as a string.
            return callaza_i_sboCompany.GetNewObjectKey();
        }
    }
}
