/*
 * Posts an asset movement from a form to the ledger and keeps the form's depreciation settings in
 * step. The posting action first checks two database counts and the user's rights, and only then
 * opens a follow-up form, which is handed this form as its parent. The journal entry builder makes
 * one debit line and one credit line for the acquisition cost. It stores the document number it
 * fetches in a shared field, and the flag-setting methods read that field and then clear it, so
 * they must run after the builder. The other methods recompute depreciation start and end dates
 * and switch panes and fields when a plan or template combo changes.
 */
using System;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using CALLAZA.Base.JournalEntries;
using CrystalDecisions.CrystalReports.Engine;
using SAPbobsCOM;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FDPDMZ : CALLAZA_Form
    {
        /// <summary>
        /// Runs the posting command for the current record. It opens the CALLAZA_FDPUC form, with
        /// this form as its parent, only when four things hold: the record exists, it is not yet
        /// posted, the system-currency block does not apply, and the user has the journal-entry
        /// permission. Each failed check shows a message box instead of throwing.
        /// </summary>
        private void CALLAZA_m_ZauctujPohyb()
        { 
            string callaza_l_sErrMsg = "";

            try
            {
                // Clicks the CALLAZA_EVCMD item before the form is frozen and before any check
                // runs, so whatever that click does is already in place when the checks query the
                // database.
                base.CALLAZA_p_Items["CALLAZA_EVCMD"].CALLAZA_m_Click();

                // Freezes the form for the whole sequence; the finally block always unfreezes it,
                // even when an exception is rethrown.
                this.CALLAZA_p_SboForm.Freeze(true);

                // The out message from each check is shown only on its own failing branch. When
                // the count query returns no rows, the existence check fails with an empty
                // message, so the box below is shown empty.
                if (CALLAZA_m_ExistPohybZaradenie(out callaza_l_sErrMsg))
                {
                    // A true result means the movement already counts as posted. That includes an
                    // empty result or a query exception, because the check starts from true.
                    if (CALLAZA_m_JeZauctovanieZaradenie(out callaza_l_sErrMsg) == false)
                    { 
                        // Posting is refused with a localized message when the system-currency
                        // tracking and the system-currency edit block are both enabled; when only
                        // one of them is enabled, the code goes on to the permission check.
                        if (this.CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM && this.CALLAZA_p_AddOn.CALLAZA_p_BlockSystemCurrencyEditing)
                        { 
                            base.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_ZauctujPohyb_01"), 1, "", "", ""); 
                        }
                        else if (this.CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                        {
                            // The permission call is passed true as its second argument. When it
                            // returns false, nothing is shown from here and the method just ends.
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUC", this);
                        }
                    }
                    else 
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrMsg, 1, "", "", ""); 
                    }

                }
                else 
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrMsg, 1, "", "", ""); 
                } 
            }
            catch (Exception ex)
            {
                // Rewraps any failure with the form name and method name as a prefix. Only the
                // message text is carried over; the original exception is not attached as an inner
                // exception.
                throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_ZauctujPohyb :: " + ex.Message);
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
                // The form is refreshed after it is unfrozen, so the display shows any changes
                // made while it was frozen.
                this.CALLAZA_p_SboForm.Update();
            }
        }

        //Aktivacia zaradenia
        private void CALLAZA_m_UpdateLockObstaranie()
        { 
            // Runs the lock-update query for the first foreign-key item. The result is only
            // disposed and is never read, so the query is run only for what it does in the
            // database.
            CALLAZA_DataSupply callaza_l_oDataSupply = null;

            try
            {
                // Puts the first foreign-key value in place of "callaza_parameter", with every
                // single quote doubled so the value stays inside a quoted literal. A null value
                // becomes an empty string, so the query still runs with an empty key.
                string callaza_l_sSql = callaza_i_sDM_UpdateLockObstaranie.Replace("callaza_parameter", (base.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value ?? "").Replace("'", "''"));

                callaza_l_oDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSql);
            }
            catch (Exception ex)
            {
                throw new Exception("CALLAZA_m_UpdateLockObstaranie :: " + ex.Message);
            }
            finally
            {
                if (callaza_l_oDataSupply != null)
                {
                    callaza_l_oDataSupply.Dispose();
                }
            }
        }

        /// <summary>
        /// Writes three columns on the current record's row in the user table: U_CALLAZA_PZAU and
        /// U_CALLAZA_LOCK are set to "Y", and U_CALLAZA_IDOK is set to the document number that the
        /// journal entry builder stored in the shared field. If the builder has not run first, the
        /// IDOK column gets whatever the field holds, which may be empty.
        /// </summary>
        private void CALLAZA_m_NastavPriznakZauctovania()
        {
            CALLAZA_RecordResult callaza_l_oRecordResult = null;

            // The keys "PZAU", "LOCK" and "IDOK" name the entries in the shared additive-values
            // collection. The collection is cleared right after the update, so these entries only
            // go to this one update.
            base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("PZAU", callaza_i_sUserTableName, "U_CALLAZA_PZAU", "Y");
            base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("LOCK", callaza_i_sUserTableName, "U_CALLAZA_LOCK", "Y");
            base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("IDOK", callaza_i_sUserTableName, "U_CALLAZA_IDOK", callaza_i_sInternyDoklad);

            // The row is found by the primary-key item's value. The null argument is passed
            // through as it stands.
            callaza_l_oRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, null, base.CALLAZA_p_AdditiveValues);
            // The collection and the document-number field are cleared before the error check, so
            // they are reset even when the update fails and the exception below is thrown.
            base.CALLAZA_p_AdditiveValues.Clear();
            callaza_i_sInternyDoklad = "";

            if (callaza_l_oRecordResult.CALLAZA_p_IsError)
            {
                // A failed update is thrown, so the caller rolls back the journal entry.
                throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_NastavPriznakZauctovania MPOH:: " + callaza_l_oRecordResult.CALLAZA_p_ErrorDescription);
            }
        }

        /// <summary>
        /// Does the same work as the flag setter, but through a query template run by the data
        /// supply rather than through a record update. The primary key replaces
        /// "callaza_parameter1" and the stored document number replaces "callaza_parameter2".
        /// </summary>
        private void CALLAZA_m_UpdatePriznakZauctovania()
        {
            CALLAZA_DataSupply callaza_l_oDataSupply = null;

            try
            {
                // Both values are null-coalesced to an empty string and have their single quotes
                // doubled before they are substituted. The "callaza_parameter1" placeholder is
                // replaced first, then "callaza_parameter2".
                string callaza_l_sSql = callaza_i_sDM_UpdatePriznakZauctovania.Replace("callaza_parameter1", (base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value ?? "").Replace("'", "''"));
                callaza_l_sSql = callaza_l_sSql.Replace("callaza_parameter2", (callaza_i_sInternyDoklad ?? "").Replace("'", "''"));

                callaza_l_oDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSql);
                // The document number is cleared only when the query call returns. If it throws,
                // the field keeps its value, unlike in the record-update version above.
                callaza_i_sInternyDoklad = "";
            }
            catch (Exception ex)
            {
                throw new Exception("CALLAZA_m_UpdatePriznakZauctovania :: " + ex.Message);
            }
            finally
            {
                if (callaza_l_oDataSupply != null)
                {
                    callaza_l_oDataSupply.Dispose();
                }
            }
        }

        /// <summary>
        /// Builds and adds one journal entry with two lines for the same amount. The debit goes to
        /// the CALLAZA_EMD1 account with CALLAZA_EDAL1 as its contra account, and the credit goes
        /// the other way round. The flags decide whether each line takes cost and project codes
        /// from the parent form. A non-zero series overrides the default numbering. The date string
        /// is parsed into both the reference date and the tax date. The date and the Ref3 text are
        /// passed by reference but are only read here.
        /// </summary>
        private void CALLAZA_m_ZauctujJournalEntries(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1, bool callaza_a_bStorno, int callaza_a_iSeries, ref string callaza_a_sDatum, ref string callaza_a_sRef3)
        {
            // Fetches the document number for the current asset flag and leaves it in the shared
            // field. That field feeds Reference2 on both lines and on the header, and the
            // flag-setting methods read it later.
            callaza_i_sInternyDoklad = CALLAZA_m_GetInventarneCislo(callaza_i_sMajetok_Flag);

            string callaza_l_sStorno = "";

            // The booked amount comes from the stored acquisition-cost string. The system-currency
            // amount comes from the converted value of CALLAZA_EOCSM. Both are parsed with the
            // base class's double parser.
            double callaza_l_dMD_ObstaravaciaCena = base.CALLAZA_m_ParseDouble(callaza_i_sDM_ObstaravaciaCena);
            double callaza_l_dOC_ObstaravaciaCenaSys = base.CALLAZA_m_ParseDouble(base.CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_ValueConverted);

            // A reversal negates both amounts, and both lines use the same values. So a cost of
            // 1200.50 becomes -1200.50 on the debit line and on the credit line, and the entry
            // stays balanced. The localized reversal text then prefixes every memo.
            if (callaza_a_bStorno)
            {
                callaza_l_dMD_ObstaravaciaCena = (-1) * callaza_l_dMD_ObstaravaciaCena;
                callaza_l_dOC_ObstaravaciaCenaSys = (-1) * callaza_l_dOC_ObstaravaciaCenaSys;
                callaza_l_sStorno = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_ZauctujJournalEntries_01"); 
            }

            //MD
            CALLAZA_JournalEntriesLine callaza_l_JournalEntriesLineMD = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Debit);
            callaza_l_JournalEntriesLineMD.CALLAZA_p_ShortName = base.CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value;
            callaza_l_JournalEntriesLineMD.CALLAZA_p_ContraAccount = base.CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value;
            callaza_l_JournalEntriesLineMD.CALLAZA_p_Debit = callaza_l_dMD_ObstaravaciaCena;
            // System-currency amounts are only set when that tracking is enabled; otherwise the
            // line keeps whatever default the line class gives it.
            if (this.CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
            {
                callaza_l_JournalEntriesLineMD.CALLAZA_p_DebitSys = callaza_l_dOC_ObstaravaciaCenaSys;
            }

            // Cost codes come from whichever parent form is set, with CALLAZA_p_ParentFormFDPDM
            // checked first. That form gives all five dimensions from CALLAZA_EKST1 to
            // CALLAZA_EKST5. CALLAZA_p_ParentFormFDPPM gives only the first dimension, from
            // CALLAZA_CKST. With neither parent set, the codes are left untouched even when the
            // flag is true.
            if (callaza_a_bCostingCodeMD)
            {
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                {
                    callaza_l_JournalEntriesLineMD.CALLAZA_p_CostingCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value;
                    callaza_l_JournalEntriesLineMD.CALLAZA_p_CostingCode2 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value;
                    callaza_l_JournalEntriesLineMD.CALLAZA_p_CostingCode3 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;
                    callaza_l_JournalEntriesLineMD.CALLAZA_p_CostingCode4 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
                    callaza_l_JournalEntriesLineMD.CALLAZA_p_CostingCode5 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;
                }
                else if (this.CALLAZA_p_ParentFormFDPPM != null)
                {
                    callaza_l_JournalEntriesLineMD.CALLAZA_p_CostingCode = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CKST"].CALLAZA_p_Value;
                }

            }
            else
            {
                // When the flag is off, all five dimensions are set to empty strings on purpose
                // rather than left unset.
                callaza_l_JournalEntriesLineMD.CALLAZA_p_CostingCode = "";
                callaza_l_JournalEntriesLineMD.CALLAZA_p_CostingCode2 = "";
                callaza_l_JournalEntriesLineMD.CALLAZA_p_CostingCode3 = "";
                callaza_l_JournalEntriesLineMD.CALLAZA_p_CostingCode4 = "";
                callaza_l_JournalEntriesLineMD.CALLAZA_p_CostingCode5 = "";
            }

            // Project codes follow the same parent precedence, and both parent forms read an item
            // with the same name, CALLAZA_EPRJ.
            if (callaza_a_bProjectCodeMD)
            {
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                {
                    callaza_l_JournalEntriesLineMD.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                }
                else if (this.CALLAZA_p_ParentFormFDPPM != null)
                {
                    callaza_l_JournalEntriesLineMD.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                }
            }
            else
            {
                callaza_l_JournalEntriesLineMD.CALLAZA_p_ProjectCode = "";
            }

            // Both lines and the header share the same three references. Ref1 comes from the
            // argument, Ref2 is the document number, and Ref3 is the additional reference.
            callaza_l_JournalEntriesLineMD.CALLAZA_p_Reference1 = callaza_a_sRef1;
            callaza_l_JournalEntriesLineMD.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
            callaza_l_JournalEntriesLineMD.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
            // The memo is built in a fixed order: the reversal prefix (empty when not reversing),
            // then the stored memo text, then the CALLAZA_EIC item's value.
            callaza_l_JournalEntriesLineMD.CALLAZA_p_LineMemo = callaza_l_sStorno + callaza_i_sMemoJE + base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

            // The branch is set only when branches are enabled. It is parsed as an int from the
            // parent form's CALLAZA_CBPL item, and it is skipped when no parent form is set.
            if (this.CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
            {
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                {
                    callaza_l_JournalEntriesLineMD.CALLAZA_p_BPLID = base.CALLAZA_m_ParseInt(this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                }
                else if (this.CALLAZA_p_ParentFormFDPPM != null)
                {
                    callaza_l_JournalEntriesLineMD.CALLAZA_p_BPLID = base.CALLAZA_m_ParseInt(this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                }
            }

            //DAL
            CALLAZA_JournalEntriesLine callaza_l_JournalEntriesLineDAL = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Credit);
            // The credit line mirrors the debit line. Its account and contra account are swapped,
            // and the same amount, cost-code, project, reference, memo and branch rules are
            // applied with the credit-side flags.
            callaza_l_JournalEntriesLineDAL.CALLAZA_p_ShortName = base.CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value;
            callaza_l_JournalEntriesLineDAL.CALLAZA_p_ContraAccount = base.CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value;

            // The credit takes the same signed amount as the debit, so the two lines always cancel
            // out, whether or not this is a reversal.
            callaza_l_JournalEntriesLineDAL.CALLAZA_p_Credit = callaza_l_dMD_ObstaravaciaCena;
            if (this.CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
            {
                callaza_l_JournalEntriesLineDAL.CALLAZA_p_CreditSys = callaza_l_dOC_ObstaravaciaCenaSys;
            }

            if (callaza_a_bCostingCodeDAL)
            {
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                {
                    callaza_l_JournalEntriesLineDAL.CALLAZA_p_CostingCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value;
                    callaza_l_JournalEntriesLineDAL.CALLAZA_p_CostingCode2 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value;
                    callaza_l_JournalEntriesLineDAL.CALLAZA_p_CostingCode3 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;
                    callaza_l_JournalEntriesLineDAL.CALLAZA_p_CostingCode4 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
                    callaza_l_JournalEntriesLineDAL.CALLAZA_p_CostingCode5 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;
                }
                else if (this.CALLAZA_p_ParentFormFDPPM != null)
                {
                    callaza_l_JournalEntriesLineDAL.CALLAZA_p_CostingCode = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CKST"].CALLAZA_p_Value;
                }
            }
            else
            {
                callaza_l_JournalEntriesLineDAL.CALLAZA_p_CostingCode = "";
                callaza_l_JournalEntriesLineDAL.CALLAZA_p_CostingCode2 = "";
                callaza_l_JournalEntriesLineDAL.CALLAZA_p_CostingCode3 = "";
                callaza_l_JournalEntriesLineDAL.CALLAZA_p_CostingCode4 = "";
                callaza_l_JournalEntriesLineDAL.CALLAZA_p_CostingCode5 = "";
            }

            if (callaza_a_bProjectCodeDAL)
            {
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                {
                    callaza_l_JournalEntriesLineDAL.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                }
                else if (this.CALLAZA_p_ParentFormFDPPM != null)
                {
                    callaza_l_JournalEntriesLineDAL.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                }
            }
            else
            {
                callaza_l_JournalEntriesLineDAL.CALLAZA_p_ProjectCode = "";
            }

            callaza_l_JournalEntriesLineDAL.CALLAZA_p_Reference1 = callaza_a_sRef1;
            callaza_l_JournalEntriesLineDAL.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
            callaza_l_JournalEntriesLineDAL.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
            callaza_l_JournalEntriesLineDAL.CALLAZA_p_LineMemo = callaza_l_sStorno + callaza_i_sMemoJE + base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

            if (this.CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
            {
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                {
                    callaza_l_JournalEntriesLineDAL.CALLAZA_p_BPLID = base.CALLAZA_m_ParseInt(this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                }
                else if (this.CALLAZA_p_ParentFormFDPPM != null)
                {
                    callaza_l_JournalEntriesLineDAL.CALLAZA_p_BPLID = base.CALLAZA_m_ParseInt(this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                }
            }


            //Pridanie do JE 
            CALLAZA_JournalEntries callaza_l_JournalEntries = new CALLAZA_JournalEntries(base.CALLAZA_p_SboCompany);

            // The tax date is copied from the parsed reference date, so the entry always has the
            // same reference and tax date.
            callaza_l_JournalEntries.CALLAZA_p_ReferenceDate = base.CALLAZA_m_ParseDateTime(callaza_a_sDatum);
            callaza_l_JournalEntries.CALLAZA_p_TaxDate = callaza_l_JournalEntries.CALLAZA_p_ReferenceDate;

            // A series of 0 means no override is set, and the entry keeps its default numbering.
            if (callaza_a_iSeries != 0)
            {
                callaza_l_JournalEntries.CALLAZA_p_Series = callaza_a_iSeries;
            }

            callaza_l_JournalEntries.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;

            // The header takes the parent form's project code when either line uses project codes.
            // The non-short-circuit | evaluates both flags, which makes no difference for plain
            // bools.
            if (callaza_a_bProjectCodeMD | callaza_a_bProjectCodeDAL)
            {
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                {
                    callaza_l_JournalEntries.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                }
                else if (this.CALLAZA_p_ParentFormFDPPM != null)
                {
                    callaza_l_JournalEntries.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                }
            }
            else
            {
                callaza_l_JournalEntries.CALLAZA_p_ProjectCode = "";
            }

            callaza_l_JournalEntries.CALLAZA_p_Reference = callaza_a_sRef1;
            callaza_l_JournalEntries.CALLAZA_p_Reference3 = callaza_a_sRef3;
            // The header memo is built the same way as the line memos, so all three carry
            // identical text.
            callaza_l_JournalEntries.CALLAZA_p_Memo = callaza_l_sStorno + callaza_i_sMemoJE + base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

            // The debit line is added before the credit line, so it is the first line of the
            // entry.
            callaza_l_JournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_JournalEntriesLineMD);
            callaza_l_JournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_JournalEntriesLineDAL);

            // The finished entry is passed to its own add method to be written.
            callaza_l_JournalEntries.CALLAZA_m_JournalEntriesAdd(callaza_l_JournalEntries);
        }

        /// <summary>
        /// Runs the existence count for the first foreign-key item. It returns true only when the
        /// first column of the first row is a value other than "0". A zero count returns false with
        /// a localized message. No rows returns false with an empty message.
        /// </summary>
        private bool CALLAZA_m_ExistPohybZaradenie(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bResult = false;
            callaza_a_sErrorMessage = "";

            CALLAZA_DataSupply callaza_l_oDataSupply = null;

            try
            {
                string callaza_l_sSql = callaza_i_sDM_SelectKontrolaZaradenia.Replace("callaza_parameter", (base.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value ?? "").Replace("'", "''"));

                callaza_l_oDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSql);

                // Only the first row's first column is read, so the query is expected to return a
                // single count.
                if (callaza_l_oDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    // The check is a plain string comparison against "0". A value such as "00" or
                    // an empty string counts as existing.
                    if (callaza_l_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                    {
                        callaza_l_bResult = true;
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_ExistPohybZaradenie_01");
                    }
                }
                

            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown. They turn into a false result with the error text
                // in the out message, which the caller shows in a message box.
                callaza_a_sErrorMessage = base.CALLAZA_p_FormName + ".CALLAZA_m_ExistPohybZaradenie: " + ex.Message;
            }
            finally
            {
                if (callaza_l_oDataSupply != null)
                {
                    callaza_l_oDataSupply.Dispose();
                }
            }
            // The data supply is disposed in the finally block before the result is returned.
            return callaza_l_bResult;
        }

        /// <summary>
        /// Reports whether the movement is already posted, using the same kind of count query on
        /// the first foreign-key item. Only a first cell of exactly "0" makes it false. A non-zero
        /// count returns true with a localized message. No rows or an exception also return true,
        /// so posting does not go ahead.
        /// </summary>
        private bool CALLAZA_m_JeZauctovanieZaradenie(out string callaza_a_sErrorMessage)
        {
            // Starting from true means every case other than a clean "0" blocks posting.
            bool callaza_l_bResult = true;

            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply callaza_l_oDataSupply = null;

            try
            {
                string callaza_l_sSql = callaza_i_sDM_SelectKontrolaZauctovaniaZaradenia.Replace("callaza_parameter", (base.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value ?? "").Replace("'", "''"));

                callaza_l_oDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSql);

                if (callaza_l_oDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    if (callaza_l_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "0")
                    {
                        callaza_l_bResult = false;
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_JeZauctovanieZaradenie_01");
                    }
                }
         
            }
            catch (Exception ex)
            {
                // An exception leaves the result at true and puts its text in the out message, so
                // the caller shows the error and does not post.
                callaza_a_sErrorMessage = base.CALLAZA_p_FormName + ".CALLAZA_m_JeZauctovanieZaradenie :: " + ex.Message;
            }
            finally
            {
                if (callaza_l_oDataSupply != null)
                {
                    callaza_l_oDataSupply.Dispose();
                }
            }
            return callaza_l_bResult;
        }

        // preprocet casoveho rozlozenia
        private void CALLAZA_m_PrepocetCasovehoPlanu(string callaza_a_sOdpisy)
        {
            // 1 - uctovne, 2 - danove
            string callaza_l_sOdpisyCasovyPlan = "";

            // Datum zahajenia uzivania
            string callaza_l_sOdpisyODP = "";

            // The whole recalculation depends on the converted start-of-use date in CALLAZA_EDZM.
            // When that date is empty, the localized message 04 is shown and nothing else changes.
            try
            {
                // nacitaj datum zahajenia
                callaza_l_sOdpisyODP = this.CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted;

                // control na prazdnost hodnoty datumu zahajenia uzivania
                if (callaza_l_sOdpisyODP != String.Empty)
                {
                    // uctovne alebo danove rozlozenie
                    switch (callaza_a_sOdpisy)
                    {
                        // Only "U" and "D" are handled. Any other argument leaves the plan value
                        // empty and leads to message 03.
                        case "U":
                            // nacitaj hodnotu uctovneho planu
                            callaza_l_sOdpisyCasovyPlan = this.CALLAZA_p_Items["CALLAZA_EUPR"].CALLAZA_p_Value;
                            break;
                        case "D":
                            // nacitaj hodnotu danoveho planu
                            callaza_l_sOdpisyCasovyPlan = this.CALLAZA_p_Items["CALLAZA_EDPR"].CALLAZA_p_Value;
                            break;
                    }

                    // control na prazdnost hodnoty casoveho planu
                    if (callaza_l_sOdpisyCasovyPlan != String.Empty)
                    {
                        // konverzia hodnoty casoveho planu, pri neuspesnej konverzii vypis chybu
                        int callaza_l_iOdpisyCasovyPlan = new int();
                        // A plan value that cannot be parsed shows message 01 and returns right
                        // away, so no dates are written and no flag is set.
                        try
                        {
                            callaza_l_iOdpisyCasovyPlan = base.CALLAZA_m_ParseInt(callaza_l_sOdpisyCasovyPlan);
                        }
                        catch
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_PrepocetCasovehoPlanu_01");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            return;
                        }

                        // The plan length must be at least 1. For example, a value of "0" fails
                        // this check and shows message 02 with %par1% replaced by "1", while "4"
                        // passes with a length of 4.
                        int callaza_l_iMinimum = 1;
                        // The start date is chosen in three ways. In the first branch the
                        // start-of-use date is passed to the date helper with true, when the
                        // matching CALLAZA_HPUO/CALLAZA_HPUOU flag is "Y" and next-year
                        // depreciation is "N". In the second branch the fiscal-year start is
                        // passed instead, when next-year depreciation is "Y". Otherwise the
                        // start-of-use date is passed with false.
                        if (callaza_l_iOdpisyCasovyPlan >= callaza_l_iMinimum)
                        {
                            // nacitaj hodnoty odpisovat v nasledujucom kalendarnom roku
                            string callaza_l_sUPOdpisovatNasledujucomKalendarnomRoku = this.CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_Value;
                            string callaza_l_sDPOdpisovatNasledujucomKalendarnomRoku = this.CALLAZA_p_Items["CALLAZA_HZPOD"].CALLAZA_p_Value;

                            // odpisovanie v nasledujucom kalendarnom roku
                            if ((callaza_a_sOdpisy == "D" && this.CALLAZA_p_Items["CALLAZA_HPUO"].CALLAZA_p_Value == "Y" && callaza_l_sDPOdpisovatNasledujucomKalendarnomRoku == "N") ||
                                (callaza_a_sOdpisy == "U" && this.CALLAZA_p_Items["CALLAZA_HPUOU"].CALLAZA_p_Value == "Y" && callaza_l_sUPOdpisovatNasledujucomKalendarnomRoku == "N"))
                            {
                                // The "D" side reads CALLAZA_HPUO and CALLAZA_HZPOD, and the "U"
                                // side reads CALLAZA_HPUOU and CALLAZA_HZPO. Mixing up these pairs
                                // would compute a start date from the other plan's settings.
                                callaza_l_sOdpisyODP = this.CALLAZA_p_Bussiness.CALLAZA_m_SetDateFrom(callaza_l_sOdpisyODP, true, false);
                            }
                            // prvy rok odpisovacie obdobia od zaciatku fiskalnehe roka (1.1.RRRR)
                            else if ((callaza_a_sOdpisy == "U" && callaza_l_sUPOdpisovatNasledujucomKalendarnomRoku == "Y") ||
                                (callaza_a_sOdpisy == "D" && callaza_l_sDPOdpisovatNasledujucomKalendarnomRoku == "Y"))
                            {
                                // This branch ignores the start-of-use date entirely and starts
                                // from the stored fiscal-year start.
                                callaza_l_sOdpisyODP = this.CALLAZA_p_Bussiness.CALLAZA_m_SetDateFrom(callaza_i_sDatumZaciatkuFiskalnehoRoka, true, false);
                            }
                            // baznych stav - obdobie od neuctovany fond odpisovania
                            else
                            {
                                callaza_l_sOdpisyODP = this.CALLAZA_p_Bussiness.CALLAZA_m_SetDateFrom(callaza_l_sOdpisyODP, false, false);
                            }

                            // obdobie od
                            string callaza_l_sOdpisyODO = ""; // obdobie od
                            string callaza_l_sOdpisyDO = ""; // obdobie do                            

                            // vypocitaj obdobie od/do
                            switch (callaza_a_sOdpisy)
                            {
                                // uctovne
                                case "U":

                                    // obcas mohol mohol nastat problem ze sa datum nezmenil po rozlozeni odpisov na fondy viac krat "CALLAZA_EDCOO" sa menit
                                    // v panebezu udalosti nech sa to prepocita
                                    this.CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_ValueConverted = callaza_l_sOdpisyODP;
                                    // The start date is written to the item and then read back
                                    // through its converted value. The end date is computed from
                                    // that stored value, so it matches what the item actually
                                    // holds.
                                    callaza_l_sOdpisyODO = this.CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_ValueConverted;
                                    // vypocitaj datup do
                                    callaza_l_sOdpisyDO = this.CALLAZA_p_Bussiness.CALLAZA_m_SetDateTo(callaza_l_sOdpisyODO, callaza_l_iOdpisyCasovyPlan, false);
                                    // nastav uctovne odpisove obdobie - do
                                    this.CALLAZA_p_Items["CALLAZA_ECODO"].CALLAZA_p_ValueConverted = callaza_l_sOdpisyDO;

                                    // Marks the accounting plan as recalculated. The "D" case sets
                                    // the separate tax flag, so each plan tracks its own
                                    // recalculation.
                                    callaza_i_bPrepocetCasovehoPlanuUct = true;
                                    break;

                                // danove
                                case "D":
                                    // obcas mohol mohol nastat problem ze sa datum nezmenil po rozlozeni odpisov na fondy viac krat "CALLAZA_EDCOO" sa menit
                                    // v panebezu udalosti nech sa to prepocita
                                    this.CALLAZA_p_Items["CALLAZA_EDCOO"].CALLAZA_p_ValueConverted = callaza_l_sOdpisyODP;
                                    callaza_l_sOdpisyODO = this.CALLAZA_p_Items["CALLAZA_EDCOO"].CALLAZA_p_ValueConverted;
                                    // vypocitaj datup do
                                    callaza_l_sOdpisyDO = this.CALLAZA_p_Bussiness.CALLAZA_m_SetDateTo(callaza_l_sOdpisyODO, callaza_l_iOdpisyCasovyPlan, false);
                                    // nastav danove odpisove obdobie - do
                                    this.CALLAZA_p_Items["CALLAZA_EDCOD"].CALLAZA_p_ValueConverted = callaza_l_sOdpisyDO;

                                    callaza_i_bPrepocetCasovehoPlanuDan = true;
                                    break;
                            }

                            // preratane casove rozlozenie chyba EvtDO
                            base.CALLAZA_m_ModeUpdate();
                        }
                        else
                        {                            
                            // Message 02 is loaded and then has its %par1% placeholder filled with
                            // the minimum, so any change to the minimum also shows in the text.
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_PrepocetCasovehoPlanu_02");
                            callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_iMinimum.ToString());

                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {                       
                        // Message 03 covers both an empty plan item and a plan-type argument other
                        // than "U" or "D".
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_PrepocetCasovehoPlanu_03");
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {                   
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_PrepocetCasovehoPlanu_04");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Applies the template chosen in the CALLAZA_CTU combo. It fills the template and always
        /// refreshes the template buttons. Only outside form loading does it clear the existing
        /// entries and set the accounts from the template. After that, each of CALLAZA_EUP1 to
        /// CALLAZA_EUP4 makes one field mandatory when it is non-empty: CALLAZA_EMD, CALLAZA_EDAL,
        /// CALLAZA_EMDO and CALLAZA_EDO, in that order.
        /// </summary>
        private void CALLAZA_m_HandleComboCTU(bool callaza_a_bLoadForm)
        {
            try
            {
                this.CALLAZA_p_SboForm.Freeze(true);

                // The template is filled first because the clearing, button and account steps that
                // follow work from it.
                CALLAZA_m_VyplnSablonuPredkontacie(base.CALLAZA_p_Items["CALLAZA_CTU"].CALLAZA_p_Value);

                // While the form is loading, the saved entries and accounts are kept, so opening a
                // record does not overwrite its stored values.
                if (callaza_a_bLoadForm == false)
                {
                    CALLAZA_m_VymazPredkontacie();
                }

                CALLAZA_m_HandlePredkontacieButtons();

                if (callaza_a_bLoadForm == false)
                {
                    CALLAZA_m_SetValueOfAccountPoCTU();
                }
                               

                // The mandatory flags are set last, so they match the CALLAZA_EUP item values as
                // they stand after the template and account steps.
                if (base.CALLAZA_p_Items["CALLAZA_EUP1"].CALLAZA_p_Value != string.Empty)
                {
                    base.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = true;
                }
                else
                {
                    base.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = false;
                }

                if (base.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value != string.Empty)
                {
                    base.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = true;
                }
                else
                {
                    base.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = false;
                }

                if (base.CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value != string.Empty)
                {
                    base.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Mandatory = true;
                }
                else
                {
                    base.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Mandatory = false;
                }

                if (base.CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value != string.Empty)
                {
                    base.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Mandatory = true;
                }
                else
                {
                    base.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Mandatory = false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The form is unfrozen and refreshed in the finally block, so it does not stay
                // frozen if a step throws.
                this.CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_p_SboForm.Update();
            }
        }

        //predkontacia uctovne odpisovanie
        private void CALLAZA_m_HandleComboCUP(string callaza_a_sUctPlan)
        {
            // Resets the fields for the chosen accounting depreciation method and switches the
            // form to that method's pane. Pane levels by value are: 1→2, 2→0, 3→1, 4→5, 5→0,
            // 6–8→3, 9→4. Any other value changes nothing in the switch. After the switch,
            // CALLAZA_EUPOD is always set to the fiscal-year start, and any error text is written
            // to the shared message field.
            switch (callaza_a_sUctPlan)
            {
                //rovnomerne
                case "1":
                    // Values "1" and "2" do not reset CALLAZA_EPDR, while every other listed value
                    // sets it to "0".
                    CALLAZA_m_VyprazdniCasovyPlan(false, true);
                    CALLAZA_m_SetHZPO(false);
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPRZ", String.Empty, true);

                    //odpis v nasledujucom kalendarnom roku
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPV", String.Empty, true);
                    base.CALLAZA_p_Items["CALLAZA_HPMDO"].CALLAZA_p_SboItem.Enabled = true;
                    callaza_i_bPrepocetCasovehoPlanuUct = true;
                    base.CALLAZA_p_SboForm.PaneLevel = 2;
                    break;

                //zrychlene
                case "2":
                    CALLAZA_m_VyprazdniCasovyPlan(false, true);
                    CALLAZA_m_SetHZPO(false);
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPRZ", String.Empty, true);

                    //odpis v nasledujucom kalendarnom roku
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPV", String.Empty, true);
                    // Only value "2" forces CALLAZA_HPMDO to "N" and disables it. Every other
                    // listed value leaves its current value and enables it.
                    base.CALLAZA_p_Items["CALLAZA_HPMDO"].CALLAZA_p_Value = "N";
                    base.CALLAZA_p_Items["CALLAZA_HPMDO"].CALLAZA_p_SboItem.Enabled = false;
                    callaza_i_bPrepocetCasovehoPlanuUct = true;
                    base.CALLAZA_p_SboForm.PaneLevel = 0;
                    break;

                //clenenie do pasiel 
                case "3":
                    //vypln odpisy za uz. doby na 0 
                    //osetren na combovyber aj na fieldchange
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPDR", "0", true);
                    // Value "3" is the only one that calls CALLAZA_m_SetHZPO with true and clears
                    // the accounting recalculation flag. Every other listed value sets that flag
                    // to true.
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPRZ", String.Empty, true);

                    //odpis v nasledujucom kalendarnom roku
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPV", String.Empty, true);
                    CALLAZA_m_VyprazdniCasovyPlan(false, true);
                    CALLAZA_m_SetHZPO(true);
                    base.CALLAZA_p_Items["CALLAZA_HPMDO"].CALLAZA_p_SboItem.Enabled = true;
                    callaza_i_bPrepocetCasovehoPlanuUct = false;
                    base.CALLAZA_p_SboForm.PaneLevel = 1;
                    break;

                //2nasobok odpisovej sadzby
                case "4":
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPDR", "0", true);
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPRZ", String.Empty, true);
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPV", String.Empty, true);
                    CALLAZA_m_VyprazdniCasovyPlan(false, true);
                    CALLAZA_m_SetHZPO(false);
                    base.CALLAZA_p_Items["CALLAZA_HPMDO"].CALLAZA_p_SboItem.Enabled = true;
                    callaza_i_bPrepocetCasovehoPlanuUct = true;
                    base.CALLAZA_p_SboForm.PaneLevel = 5;
                    break;

                //nerovnomerne
                case "5":
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPDR", "0", true);
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPRZ", String.Empty, true);
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPV", String.Empty, true);
                    CALLAZA_m_VyprazdniCasovyPlan(false, true);
                    CALLAZA_m_SetHZPO(false);
                    base.CALLAZA_p_Items["CALLAZA_HPMDO"].CALLAZA_p_SboItem.Enabled = true;
                    callaza_i_bPrepocetCasovehoPlanuUct = true;
                    base.CALLAZA_p_SboForm.PaneLevel = 0;
                    break;

                //HW, SW a Impulz                
                case "6":
                // Values "6" to "8" share one branch. It does not clear CALLAZA_EPRZ, while the
                // other values do.
                case "7":
                case "8":
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPDR", "0", true);
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPV", String.Empty, true);
                    CALLAZA_m_VyprazdniCasovyPlan(false, true);
                    CALLAZA_m_SetHZPO(false);
                    base.CALLAZA_p_Items["CALLAZA_HPMDO"].CALLAZA_p_SboItem.Enabled = true;
                    callaza_i_bPrepocetCasovehoPlanuUct = true;
                    base.CALLAZA_p_SboForm.PaneLevel = 3;

                    break;

                //Technologicke zariadenia a Nastroje
                case "9":
                    // Value "9" does not clear CALLAZA_EPV, while every other listed value does.
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPDR", "0", true);
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPRZ", String.Empty, true);
                    CALLAZA_m_VyprazdniCasovyPlan(false, true);
                    CALLAZA_m_SetHZPO(false);
                    base.CALLAZA_p_Items["CALLAZA_HPMDO"].CALLAZA_p_SboItem.Enabled = true;
                    callaza_i_bPrepocetCasovehoPlanuUct = true;
                    base.CALLAZA_p_SboForm.PaneLevel = 4;
                    break;
            }

            // datum zaciatku fiskalneho roka
            CALLAZA_m_NastavItemValue("CALLAZA_EUPOD", callaza_i_sDatumZaciatkuFiskalnehoRoka, false, out callaza_i_sErrMsg);
        }

        /// <summary>
        /// Restores the pane for the stored CALLAZA_CUP value without touching any field. Its
        /// mapping must stay the same as in CALLAZA_m_HandleComboCUP, or a loaded record would open
        /// on a different pane than a fresh selection of the same method.
        /// </summary>
        private void CALLAZA_m_HandleComboCUPLoad()
        {
            // A value outside "1" to "9" leaves the pane level as it is.
            switch (base.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value)
            {
                //rovnomerne
                case "1":
                    base.CALLAZA_p_SboForm.PaneLevel = 2;
                    break;

                //zrychlene
                case "2":
                    base.CALLAZA_p_SboForm.PaneLevel = 0;
                    break;

                //clenenie do pasiel 
                case "3":
                    base.CALLAZA_p_SboForm.PaneLevel = 1;
                    break;

                //2nasobok odpisovej sadzby
                case "4":
                    base.CALLAZA_p_SboForm.PaneLevel = 5;
                    break;

                //nerovnomerne
                case "5":
                    base.CALLAZA_p_SboForm.PaneLevel = 0;
                    break;

                case "6":
                case "7":
                case "8":
                    base.CALLAZA_p_SboForm.PaneLevel = 3;
                    break;

                //Technologicke zariadenia a Nastroje
                case "9":
                    base.CALLAZA_p_SboForm.PaneLevel = 4;
                    break;
            }
        }
    }
}
