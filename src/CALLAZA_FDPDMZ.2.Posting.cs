/*
 * Posts or reverses one record from the form and recalculates the form's date and account fields.
 * CALLAZA_m_ZauctujPohyb runs two database checks and then creates the CALLAZA_FDPUC form, passing
 * this form to it. CALLAZA_m_SpracujZauctovanie does the database work inside one company
 * transaction. In that transaction CALLAZA_m_ZauctujJournalEntries fills the shared field
 * callaza_i_sInternyDoklad, and CALLAZA_m_NastavPriznakZauctovania later writes and clears it, so
 * those two must run in that order. The remaining methods react to combo and date input: they
 * toggle mandatory flags, recompute start and end dates, and switch pane levels and flags for each
 * selected value.
 */
using System;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FDPDMZ : CALLAZA.Base.Form.CALLAZA_Form
    {
        /// <summary>
        /// Posts or reverses the placement in one company transaction. With callaza_a_bStorno false
        /// it posts the entry, flags the record as posted and locks the acquisition. With true it
        /// posts the reversing entry, copies the placement to the reversed records and deletes it.
        /// Returns true only once the transaction has been committed.
        /// </summary>
        public bool CALLAZA_m_SpracujZauctovanie(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1, bool callaza_a_bStorno, int callaza_a_iSeries, string callaza_a_sDatum, string callaza_a_sRef3)
        {
            // Stays false on every path that does not reach a commit: a failed account setup, a
            // failed copy in the reversal branch, or an exception.
            bool vrati = false;

            try
            {
                // Both items are forced mandatory here whatever the template state is.
                // CALLAZA_m_HandleComboCTU sets these same flags only when its paired CALLAZA_EUP
                // items are filled.
                this.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = true;
                this.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = true;

                // CALLAZA_m_NastavenieUctov reports failure through callaza_i_sErrMsg, and the
                // else branch shows that text. No transaction has been started at that point, so
                // there is nothing to roll back.
                if (this.CALLAZA_m_NastavenieUctov(out callaza_i_sErrMsg))
                {
                    // The journal entry, the flag update, the lock update and the copy or delete
                    // below all run inside this transaction. The finally block rolls it back if it
                    // is still open when the method leaves.
                    this.CALLAZA_p_SboCompany.StartTransaction();

                    // A zero amount creates no journal entry. In the non-reversal branch the flags
                    // and the lock are still written and committed.
                    if (this.CALLAZA_m_ParseDecimal(callaza_i_sDM_ObstaravaciaCena) != 0)
                        this.CALLAZA_m_ZauctujJournalEntries(callaza_a_bCostingCodeMD,
                                                         callaza_a_bCostingCodeDAL,
                                                         callaza_a_bProjectCodeMD,
                                                         callaza_a_bProjectCodeDAL,
                                                         callaza_a_sRef1,
                                                         callaza_a_bStorno,
                                                         callaza_a_iSeries,
                                                         ref callaza_a_sDatum,
                                                         ref callaza_a_sRef3);

                    if (callaza_a_bStorno == false)
                    {
                        // This must run after the journal entry step, because that step fills
                        // callaza_i_sInternyDoklad, which is written here into U_CALLAZA_IDOK.
                        this.CALLAZA_m_NastavPriznakZauctovania();
                        // The lock statement runs before the commit, so it is undone together with
                        // the journal entry if the flag update above throws.
                        this.CALLAZA_m_UpdateLockObstaranie();

                        // After this commit InTransaction is false, so the rollback in the finally
                        // block does nothing.
                        if (this.CALLAZA_p_SboCompany.InTransaction == true)
                            this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);

                        vrati = true;

                        // The form is updated only after the data is committed. The CALLAZA_HPZAU
                        // item is set to Y, the items are enabled for the posted state, and the
                        // form is put back into OK mode.
                        this.CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value = "Y";
                        this.CALLAZA_m_SetItemsEnableZauctovane();
                        this.CALLAZA_p_SboForm.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;

                        // Only one parent is refreshed. CALLAZA_p_ParentFormFDPDM takes
                        // precedence, and when neither parent is set nothing is refreshed.
                        if (this.CALLAZA_p_ParentFormFDPDM != null)
                            this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                        else
                            if (this.CALLAZA_p_ParentFormFDPPM != null)
                            this.CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                    }
                    else
                    {
                        // Both keys are parsed to int from the form items, with the first foreign
                        // key passed first. If the copy returns false, nothing is committed: the
                        // finally block rolls back the reversing entry, the method returns false
                        // and the form stays open.
                        if (this.CALLAZA_m_KopirujDoStornovanych(this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), this.CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value)))
                        {
                            // The argument order here is primary key first, then foreign key,
                            // which is the reverse of the copy call above.
                            this.CALLAZA_m_DeleteZaradenieDM(this.CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));

                            if (this.CALLAZA_p_SboCompany.InTransaction == true)
                                this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);

                            vrati = true;

                            if (this.CALLAZA_p_ParentFormFDPDM != null)
                                this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                            else
                                if (this.CALLAZA_p_ParentFormFDPPM != null)
                                this.CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();

                            // The form is closed only after the parent refresh, because its own
                            // row has just been deleted.
                            this.CALLAZA_p_SboForm.Close();
                        }
                    }
                }
                else
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
            }
            catch (Exception e)
            {
                // Only the message is carried into the new exception, prefixed with the form and
                // method name. The finally block still runs and rolls back the open transaction.
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_SpracujZauctovanie :: " + e.Message);
            }
            finally
            {
                // Rolls back whenever the transaction is still open. That covers an exception at
                // any step and a reversal whose copy returned false.
                if (this.CALLAZA_p_SboCompany.InTransaction == true)
                    this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
            }

            return vrati;
        }

        /// <summary>
        /// Entry point for posting. It clicks CALLAZA_EVCMD and freezes the form, then checks in
        /// order that the record exists and that it is not yet posted, showing the message of the
        /// first check that fails. When both pass, posting is refused with a localized message if
        /// CALLAZA_p_EnableEvidenciaSM and CALLAZA_p_BlockSystemCurrencyEditing are both true.
        /// Otherwise the CALLAZA_FDPUC form is created, but only if the oJournalEntries permission
        /// check passes.
        /// </summary>
        private void CALLAZA_m_ZauctujPohyb()
        {
            string sErrorMessage = "";

            try
            {
                this.CALLAZA_p_Items["CALLAZA_EVCMD"].CALLAZA_m_Click();
                this.CALLAZA_p_SboForm.Freeze(true);

                // Each check fills sErrorMessage on failure, including exception text that the
                // check catches itself. The matching else branch shows that text.
                if (this.CALLAZA_m_ExistPohybZaradenie(out sErrorMessage) == true)
                {
                    // CALLAZA_m_JeZauctovanieZaradenie returns false only when its query yields
                    // exactly "0". No rows or a query error therefore also stops posting here.
                    if (this.CALLAZA_m_JeZauctovanieZaradenie(out sErrorMessage) == false)
                    {
                        if((this.CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM == true)&&(this.CALLAZA_p_AddOn.CALLAZA_p_BlockSystemCurrencyEditing == true))
                            this.CALLAZA_p_SboApplication.MessageBox(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ZauctujPohyb_01"));
                        else
                            if (this.CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUC", this);
                    }
                    else
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage);
                }
                else
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage);
            }
            catch (Exception e)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_ZauctujPohyb :: " + e.Message);
            }
            finally
            {
                // The form is unfrozen and redrawn even when a check failed or an exception was
                // thrown.
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();
            }
        }

        /// <summary>
        /// Runs the callaza_i_sDM_UpdateLockObstaranie statement with the first foreign key put in
        /// place of callaza_parameter. CALLAZA_m_SpracujZauctovanie calls it inside its
        /// transaction, so any exception rises to that method and the transaction is rolled back.
        /// </summary>
        private void CALLAZA_m_UpdateLockObstaranie()
        {
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_Dotaz = null;

            try
            {
                // The key goes through CALLAZA_m_KlucAkoCislo, so the text put into the statement
                // is always an int's digits. A non-numeric key becomes "0".
                string callaza_i_sDotaz = callaza_i_sDM_UpdateLockObstaranie.Replace("callaza_parameter", this.CALLAZA_m_KlucAkoCislo(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));
                // The statement runs through the data supply call. The returned object is never
                // read, only disposed in the finally block.
                callaza_l_Dotaz = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sDotaz);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (callaza_l_Dotaz != null)
                    callaza_l_Dotaz.Dispose();
            }
        }

        /// <summary>
        /// Queues three column values for callaza_i_sUserTableName and writes them in one update of
        /// the row keyed by the primary key: U_CALLAZA_PZAU = Y, U_CALLAZA_LOCK = Y, and
        /// U_CALLAZA_IDOK set to the number that CALLAZA_m_ZauctujJournalEntries stored. Called
        /// before the commit.
        /// </summary>
        private void CALLAZA_m_NastavPriznakZauctovania()
        {
            this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("PZAU", callaza_i_sUserTableName, "U_CALLAZA_PZAU", "Y");
            this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("LOCK", callaza_i_sUserTableName, "U_CALLAZA_LOCK", "Y");
            this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("IDOK", callaza_i_sUserTableName, "U_CALLAZA_IDOK", callaza_i_sInternyDoklad);

            CALLAZA.Base.Record.CALLAZA_RecordResult callaza_l_TableInsertUpdate = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName,
                                                                                                                      this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value,
                                                                                                                      null,
                                                                                                                      CALLAZA_p_AdditiveValues);
            // The queued values and callaza_i_sInternyDoklad are cleared before the error check.
            // Neither carries over into a later update or posting, even when this update fails.
            this.CALLAZA_p_AdditiveValues.Clear();
            callaza_i_sInternyDoklad = "";

            // A failed update is shown to the user and then thrown, so the caller rolls back
            // instead of committing.
            if (callaza_l_TableInsertUpdate.CALLAZA_p_IsError == true)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_TableInsertUpdate.CALLAZA_p_ErrorDescription);
                throw new Exception(callaza_l_TableInsertUpdate.CALLAZA_p_ErrorDescription);
            }
        }

        /// <summary>
        /// Builds one journal entry with two lines for the amount in
        /// callaza_i_sDM_ObstaravaciaCena: a debit line on the CALLAZA_EMD1 account with
        /// CALLAZA_EDAL1 as contra account, and a credit line with the accounts swapped. For a
        /// reversal both amounts are negated and a localized prefix starts every memo, so the same
        /// accounts get the opposite amount. Costing codes, project and branch come from whichever
        /// parent form is set, with FDPDM first. Example: an amount of 1200 gives debit 1200 and
        /// credit 1200.
        /// </summary>
        private void CALLAZA_m_ZauctujJournalEntries(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1, bool callaza_a_bStorno, int callaza_a_iSeries, ref string callaza_a_sDatum, ref string callaza_a_sRef3)
        {
            // Sets the shared number that CALLAZA_m_NastavPriznakZauctovania later writes to
            // U_CALLAZA_IDOK. It is also used as Reference2 on both lines and on the header.
            callaza_i_sInternyDoklad = this.CALLAZA_m_GetInventarneCislo(callaza_i_sMajetok_Flag);

            string callaza_l_sSuffixStorno = "";
            double callaza_l_dObstaravaciaCena = this.CALLAZA_m_ParseDouble(callaza_i_sDM_ObstaravaciaCena);
            // The system-currency amount is read from CALLAZA_EOCSM in its converted form. It is
            // put on the lines only when CALLAZA_p_EnableEvidenciaSM is true.
            double callaza_l_dObstaravaciaCenaSys = this.CALLAZA_m_ParseDouble(this.CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_ValueConverted);

            if (callaza_a_bStorno == true)
            {
                // Example: 1500 becomes -1500 on both the debit and the credit line, while the
                // accounts stay the same. The prefix text comes from the localized message table.
                callaza_l_dObstaravaciaCena = -1 * callaza_l_dObstaravaciaCena;
                callaza_l_dObstaravaciaCenaSys = -1 * callaza_l_dObstaravaciaCenaSys;
                callaza_l_sSuffixStorno = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ZauctujJournalEntries_01");
            }

            // This line uses the add operation and carries the debit amount. The second line below
            // uses subtract and the credit amount.
            CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine callaza_l_JELMD = new CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine(CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.add);
            callaza_l_JELMD.CALLAZA_p_ShortName = this.CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value;
            callaza_l_JELMD.CALLAZA_p_ContraAccount = this.CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value;
            callaza_l_JELMD.CALLAZA_p_Debit = callaza_l_dObstaravaciaCena;
            if (this.CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM == true)
                callaza_l_JELMD.CALLAZA_p_DebitSys = callaza_l_dObstaravaciaCenaSys;

            // With an FDPDM parent, all five costing codes come from CALLAZA_EKST1 to
            // CALLAZA_EKST5. With an FDPPM parent only the first code is set, from CALLAZA_CKST.
            // With no parent the codes are left untouched. When the flag is false, all five are
            // set to empty.
            if (callaza_a_bCostingCodeMD == true)
            {
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                {
                    callaza_l_JELMD.CALLAZA_p_CostingCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value;
                    callaza_l_JELMD.CALLAZA_p_CostingCode2 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value;
                    callaza_l_JELMD.CALLAZA_p_CostingCode3 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;
                    callaza_l_JELMD.CALLAZA_p_CostingCode4 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
                    callaza_l_JELMD.CALLAZA_p_CostingCode5 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;
                }
                else
                    if (this.CALLAZA_p_ParentFormFDPPM != null)
                    callaza_l_JELMD.CALLAZA_p_CostingCode = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CKST"].CALLAZA_p_Value;
            }
            else
            {
                callaza_l_JELMD.CALLAZA_p_CostingCode = "";
                callaza_l_JELMD.CALLAZA_p_CostingCode2 = "";
                callaza_l_JELMD.CALLAZA_p_CostingCode3 = "";
                callaza_l_JELMD.CALLAZA_p_CostingCode4 = "";
                callaza_l_JELMD.CALLAZA_p_CostingCode5 = "";
            }

            // The project code uses the same parent precedence. With the flag true and no parent
            // set, it is left unassigned.
            if (callaza_a_bProjectCodeMD == true)
            {
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                    callaza_l_JELMD.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                else
                    if (this.CALLAZA_p_ParentFormFDPPM != null)
                    callaza_l_JELMD.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
            }
            else
                callaza_l_JELMD.CALLAZA_p_ProjectCode = "";

            callaza_l_JELMD.CALLAZA_p_Reference1 = callaza_a_sRef1;
            callaza_l_JELMD.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
            callaza_l_JELMD.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
            // The memo is the reversal prefix (empty when posting), then callaza_i_sMemoJE, then
            // the CALLAZA_EIC value, joined with no separator.
            callaza_l_JELMD.CALLAZA_p_LineMemo = callaza_l_sSuffixStorno + callaza_i_sMemoJE + this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

            // The branch is set only when branches are enabled. The parent's CALLAZA_CBPL value is
            // parsed to int.
            if (this.CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches() == true)
            {
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                    callaza_l_JELMD.CALLAZA_p_BPLID = this.CALLAZA_m_ParseInt(this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                else
                    if (this.CALLAZA_p_ParentFormFDPPM != null)
                    callaza_l_JELMD.CALLAZA_p_BPLID = this.CALLAZA_m_ParseInt(this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
            }

            // The credit line mirrors the debit line with the accounts swapped. It uses the DAL
            // costing and project flags, so the two lines can carry different dimensions.
            CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine callaza_l_JELDAL = new CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine(CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.subtract);
            callaza_l_JELDAL.CALLAZA_p_ShortName = this.CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value;
            callaza_l_JELDAL.CALLAZA_p_ContraAccount = this.CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value;
            callaza_l_JELDAL.CALLAZA_p_Credit = callaza_l_dObstaravaciaCena;
            if (this.CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM == true)
                callaza_l_JELDAL.CALLAZA_p_CreditSys = callaza_l_dObstaravaciaCenaSys;

            if (callaza_a_bCostingCodeDAL == true)
            {
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                {
                    callaza_l_JELDAL.CALLAZA_p_CostingCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value;
                    callaza_l_JELDAL.CALLAZA_p_CostingCode2 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value;
                    callaza_l_JELDAL.CALLAZA_p_CostingCode3 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;
                    callaza_l_JELDAL.CALLAZA_p_CostingCode4 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
                    callaza_l_JELDAL.CALLAZA_p_CostingCode5 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;
                }
                else
                    if (this.CALLAZA_p_ParentFormFDPPM != null)
                    callaza_l_JELDAL.CALLAZA_p_CostingCode = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CKST"].CALLAZA_p_Value;
            }
            else
            {
                callaza_l_JELDAL.CALLAZA_p_CostingCode = "";
                callaza_l_JELDAL.CALLAZA_p_CostingCode2 = "";
                callaza_l_JELDAL.CALLAZA_p_CostingCode3 = "";
                callaza_l_JELDAL.CALLAZA_p_CostingCode4 = "";
                callaza_l_JELDAL.CALLAZA_p_CostingCode5 = "";
            }

            if (callaza_a_bProjectCodeDAL == true)
            {
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                    callaza_l_JELDAL.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                else
                    if (this.CALLAZA_p_ParentFormFDPPM != null)
                    callaza_l_JELDAL.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
            }
            else
                callaza_l_JELDAL.CALLAZA_p_ProjectCode = "";

            callaza_l_JELDAL.CALLAZA_p_Reference1 = callaza_a_sRef1;
            callaza_l_JELDAL.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
            callaza_l_JELDAL.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
            callaza_l_JELDAL.CALLAZA_p_LineMemo = callaza_l_sSuffixStorno + callaza_i_sMemoJE + this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

            if (this.CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches() == true)
            {
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                    callaza_l_JELDAL.CALLAZA_p_BPLID = this.CALLAZA_m_ParseInt(this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                else
                    if (this.CALLAZA_p_ParentFormFDPPM != null)
                    callaza_l_JELDAL.CALLAZA_p_BPLID = this.CALLAZA_m_ParseInt(this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
            }

            // The header uses the company object this form holds, so the entry is added inside the
            // transaction CALLAZA_m_SpracujZauctovanie opened. The reference date and the tax date
            // are both parsed from callaza_a_sDatum.
            CALLAZA.Base.JournalEntries.CALLAZA_JournalEntries callaza_l_JournalEntries = new CALLAZA.Base.JournalEntries.CALLAZA_JournalEntries(this.CALLAZA_p_SboCompany);
            callaza_l_JournalEntries.CALLAZA_p_ReferenceDate = this.CALLAZA_m_ParseDateTime(callaza_a_sDatum);
            callaza_l_JournalEntries.CALLAZA_p_TaxDate = callaza_l_JournalEntries.CALLAZA_p_ReferenceDate;

            // A series of 0 leaves the header series unset.
            if (callaza_a_iSeries != 0)
                callaza_l_JournalEntries.CALLAZA_p_Series = callaza_a_iSeries;

            callaza_l_JournalEntries.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;

            // The header gets a project when either line flag is true, read with the same parent
            // precedence as the lines.
            if ((callaza_a_bProjectCodeMD | callaza_a_bProjectCodeDAL) == true)
            {
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                    callaza_l_JournalEntries.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                else
                    if (this.CALLAZA_p_ParentFormFDPPM != null)
                    callaza_l_JournalEntries.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
            }
            else
                callaza_l_JournalEntries.CALLAZA_p_ProjectCode = "";

            callaza_l_JournalEntries.CALLAZA_p_Reference = callaza_a_sRef1;
            callaza_l_JournalEntries.CALLAZA_p_Reference3 = callaza_a_sRef3;
            // The header memo is built the same way as the line memos, so it also carries the
            // reversal prefix.
            callaza_l_JournalEntries.CALLAZA_p_Memo = callaza_l_sSuffixStorno + callaza_i_sMemoJE + this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

            // The debit line is added before the credit line, and then the finished entry is
            // added.
            callaza_l_JournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_JELMD);
            callaza_l_JournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_JELDAL);

            callaza_l_JournalEntries.CALLAZA_m_JournalEntriesAdd(callaza_l_JournalEntries);
        }



        /// <summary>
        /// Runs callaza_i_sDM_SelectKontrolaZaradenia for the first foreign key. It returns true
        /// when the first column of the first row is any text other than "0". A "0" sets a
        /// localized message. No rows leaves the result false and the message empty. An exception
        /// becomes message text instead of being thrown.
        /// </summary>
        private bool CALLAZA_m_ExistPohybZaradenie(out string callaza_a_sErrorMessage)
        {
            bool vrati = false;
            callaza_a_sErrorMessage = "";
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_Dotaz = null;

            try
            {
                string callaza_i_sDotaz = callaza_i_sDM_SelectKontrolaZaradenia.Replace("callaza_parameter", this.CALLAZA_m_KlucAkoCislo(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));
                callaza_l_Dotaz = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sDotaz);

                if (callaza_l_Dotaz.CALLAZA_p_Rows.Count > 0)
                {
                    // The comparison is on text: "0" fails, while "1" or even "00" passes.
                    if (callaza_l_Dotaz.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                        vrati = true;
                    else
                        callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ExistPohybZaradenie_01");
                }
            }
            catch (Exception e)
            {
                callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_ExistPohybZaradenie: " + e.Message;
            }
            finally
            {
                if (callaza_l_Dotaz != null)
                    callaza_l_Dotaz.Dispose();
            }

            return vrati;
        }

        /// <summary>
        /// Runs callaza_i_sDM_SelectKontrolaZauctovaniaZaradenia for the first foreign key. It
        /// returns false only when the first value is exactly "0". Every other case returns true: a
        /// non-zero value with a localized message, an exception with its own text, or no rows with
        /// an empty message.
        /// </summary>
        private bool CALLAZA_m_JeZauctovanieZaradenie(out string callaza_a_sErrorMessage)
        {
            // Starts as true, so any path that cannot confirm a "0" result counts as already
            // posted.
            bool callaza_l_bExistujeNezauctovanaPolozka = true;
            callaza_a_sErrorMessage = "";
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_Dotaz = null;

            try
            {
                string callaza_i_sDotaz = callaza_i_sDM_SelectKontrolaZauctovaniaZaradenia.Replace("callaza_parameter", this.CALLAZA_m_KlucAkoCislo(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));
                callaza_l_Dotaz = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sDotaz);

                if (callaza_l_Dotaz.CALLAZA_p_Rows.Count > 0)
                {
                    if (callaza_l_Dotaz.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "0")
                        callaza_l_bExistujeNezauctovanaPolozka = false;
                    else
                        callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_JeZauctovanieZaradenie_01");
                }
            }
            catch (Exception e)
            {
                callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_JeZauctovanieZaradenie :: " + e.Message;
            }
            finally
            {
                if (callaza_l_Dotaz != null)
                    callaza_l_Dotaz.Dispose();
            }

            return callaza_l_bExistujeNezauctovanaPolozka;
        }

        /// <summary>
        /// Turns a key into the text of an int. "42" gives "42" and " 7" gives "7", because
        /// int.TryParse accepts surrounding whitespace by default. An empty or non-numeric value
        /// gives "0", because TryParse leaves 0 when it fails.
        /// </summary>
        private string CALLAZA_m_KlucAkoCislo(string callaza_a_sHodnota)
        {
            int callaza_l_iKluc;
            int.TryParse(callaza_a_sHodnota, out callaza_l_iKluc);
            return callaza_l_iKluc.ToString();
        }

        /// <summary>
        /// Recomputes the start and end dates of one of two ranges, chosen by callaza_a_sOdpisy
        /// ("U" or "D"). It uses the date in CALLAZA_EDZM and the month count in CALLAZA_EUPR or
        /// CALLAZA_EDPR. On success it writes both date items, sets the matching recompute flag and
        /// calls CALLAZA_m_ModeUpdate. Each missing or invalid input shows a localized message and
        /// writes no dates.
        /// </summary>
        private void CALLAZA_m_PrepocetCasovehoPlanu(string callaza_a_sOdpisy)
        {
            string CALLAZA_l_sPocetMesiacov = "";
            string CALLAZA_l_sStarostPocetMesiacov = "";
            string CALLAZA_l_sDatum = "";

            try
            {
                CALLAZA_l_sDatum = this.CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted;

                // An empty CALLAZA_EDZM shows message _04 and nothing else happens.
                if (CALLAZA_l_sDatum != string.Empty)
                {
                    // Any value other than "U" or "D" leaves the month count empty, which leads to
                    // message _03.
                    switch (callaza_a_sOdpisy)
                    {
                        case "U":
                            CALLAZA_l_sPocetMesiacov = this.CALLAZA_p_Items["CALLAZA_EUPR"].CALLAZA_p_Value;
                            break;
                        case "D":
                            CALLAZA_l_sPocetMesiacov = this.CALLAZA_p_Items["CALLAZA_EDPR"].CALLAZA_p_Value;
                            break;
                    }

                    if (CALLAZA_l_sPocetMesiacov != string.Empty)
                    {
                        int callaza_l_iPocetMesiacov;
                        // If parsing the month count throws, message _01 is shown and the method
                        // returns before any date is written.
                        try
                        {
                            callaza_l_iPocetMesiacov = this.CALLAZA_m_ParseInt(CALLAZA_l_sPocetMesiacov);
                        }
                        catch
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PrepocetCasovehoPlanu_01");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                            return;
                        }

                        // A count below 1, such as 0 or -3, shows message _02 with %par1% replaced
                        // by 1.
                        int cons_callaza_c_iMinPocetOdpisovychMesiacov = 1;
                        if (callaza_l_iPocetMesiacov >= cons_callaza_c_iMinPocetOdpisovychMesiacov)
                        {
                            CALLAZA_l_sStarostPocetMesiacov = this.CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_Value;
                            string CALLAZA_l_sStarostPocetMesiacovDan = this.CALLAZA_p_Items["CALLAZA_HZPOD"].CALLAZA_p_Value;

                            // The start date follows three rules. First, if the plan's
                            // CALLAZA_HPUO or CALLAZA_HPUOU item is Y and its CALLAZA_HZPOD or
                            // CALLAZA_HZPO item is N, CALLAZA_EDZM goes through
                            // CALLAZA_m_SetDateFrom with true. Otherwise, if that CALLAZA_HZPO or
                            // CALLAZA_HZPOD item is Y, callaza_i_sDatumZaciatkuFiskalnehoRoka is
                            // used with true. In every other case CALLAZA_EDZM is used with false.
                            if (((callaza_a_sOdpisy == "D") && (this.CALLAZA_p_Items["CALLAZA_HPUO"].CALLAZA_p_Value == "Y") && (CALLAZA_l_sStarostPocetMesiacovDan == "N")) ||
                                ((callaza_a_sOdpisy == "U") && (this.CALLAZA_p_Items["CALLAZA_HPUOU"].CALLAZA_p_Value == "Y") && (CALLAZA_l_sStarostPocetMesiacov == "N")))
                            {
                                CALLAZA_l_sDatum = this.CALLAZA_p_Bussiness.CALLAZA_m_SetDateFrom(CALLAZA_l_sDatum, true, false);
                            }
                            else
                                if ((callaza_a_sOdpisy == "U" && CALLAZA_l_sStarostPocetMesiacov == "Y") ||
                                    (callaza_a_sOdpisy == "D" && CALLAZA_l_sStarostPocetMesiacovDan == "Y"))
                            {
                                CALLAZA_l_sDatum = this.CALLAZA_p_Bussiness.CALLAZA_m_SetDateFrom(callaza_i_sDatumZaciatkuFiskalnehoRoka, true, false);
                            }
                            else
                            {
                                CALLAZA_l_sDatum = this.CALLAZA_p_Bussiness.CALLAZA_m_SetDateFrom(CALLAZA_l_sDatum, false, false);
                            }

                            string callaza_l_sDatumOd = "";
                            string callaza_l_sDatumDo = "";

                            // Example for "U" with 12 months: the start is written to
                            // CALLAZA_ECOOD and read back from it. It is then passed with 12 to
                            // CALLAZA_m_SetDateTo, and the result goes to CALLAZA_ECODO. "D" does
                            // the same with CALLAZA_EDCOO and CALLAZA_EDCOD.
                            switch (callaza_a_sOdpisy)
                            {
                                case "U":
                                    this.CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_ValueConverted = CALLAZA_l_sDatum;
                                    callaza_l_sDatumOd = this.CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_ValueConverted;
                                    callaza_l_sDatumDo = this.CALLAZA_p_Bussiness.CALLAZA_m_SetDateTo(callaza_l_sDatumOd, callaza_l_iPocetMesiacov, false);
                                    this.CALLAZA_p_Items["CALLAZA_ECODO"].CALLAZA_p_ValueConverted = callaza_l_sDatumDo;

                                    callaza_i_bPrepocetCasovehoPlanuUct = true;
                                    break;
                                case "D":
                                    this.CALLAZA_p_Items["CALLAZA_EDCOO"].CALLAZA_p_ValueConverted = CALLAZA_l_sDatum;
                                    callaza_l_sDatumOd = this.CALLAZA_p_Items["CALLAZA_EDCOO"].CALLAZA_p_ValueConverted;
                                    callaza_l_sDatumDo = this.CALLAZA_p_Bussiness.CALLAZA_m_SetDateTo(callaza_l_sDatumOd, callaza_l_iPocetMesiacov, false);
                                    this.CALLAZA_p_Items["CALLAZA_EDCOD"].CALLAZA_p_ValueConverted = callaza_l_sDatumDo;

                                    callaza_i_bPrepocetCasovehoPlanuDan = true;
                                    break;
                            }

                            // Reached only after both dates have been written.
                            this.CALLAZA_m_ModeUpdate();
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PrepocetCasovehoPlanu_02");
                            callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", cons_callaza_c_iMinPocetOdpisovychMesiacov.ToString());
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PrepocetCasovehoPlanu_03");
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PrepocetCasovehoPlanu_04");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }

            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Reacts to the CALLAZA_CTU combo. It calls CALLAZA_m_VyplnSablonuPredkontacie with the
        /// combo value and updates the related buttons. Unless the form is loading, it also clears
        /// the existing entries and sets the accounts from the selection. Then CALLAZA_EMD,
        /// CALLAZA_EDAL, CALLAZA_EMDO and CALLAZA_EDO are each made mandatory exactly when their
        /// paired item, CALLAZA_EUP1 to CALLAZA_EUP4, is non-empty.
        /// </summary>
        private void CALLAZA_m_HandleComboCTU(bool callaza_a_bLoadForm)
        {
            try
            {
                this.CALLAZA_p_SboForm.Freeze(true);

                this.CALLAZA_m_VyplnSablonuPredkontacie(this.CALLAZA_p_Items["CALLAZA_CTU"].CALLAZA_p_Value);

                // During form load the existing values are kept, so the clearing step and the
                // account defaulting step are both skipped.
                if (callaza_a_bLoadForm == false)
                    this.CALLAZA_m_VymazPredkontacie();

                this.CALLAZA_m_HandlePredkontacieButtons();

                if (callaza_a_bLoadForm == false)
                    this.CALLAZA_m_SetValueOfAccountPoCTU();

                // Example: CALLAZA_EUP1 filled and CALLAZA_EUP2 empty make CALLAZA_EMD mandatory
                // and CALLAZA_EDAL optional.
                if (this.CALLAZA_p_Items["CALLAZA_EUP1"].CALLAZA_p_Value != string.Empty)
                    this.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = true;
                else
                    this.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = false;

                if (this.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value != string.Empty)
                    this.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = true;
                else
                    this.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = false;

                if (this.CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value != string.Empty)
                    this.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Mandatory = true;
                else
                    this.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Mandatory = false;

                if (this.CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value != string.Empty)
                    this.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Mandatory = true;
                else
                    this.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Mandatory = false;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // The form is unfrozen and redrawn even when a step threw.
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();
            }

        }

        /// <summary>
        /// Resets the form for plan values "1" to "9". Each case empties the plan with
        /// CALLAZA_m_VyprazdniCasovyPlan(false, true), calls CALLAZA_m_SetHZPO and clears some of
        /// CALLAZA_EPRZ, CALLAZA_EPV and CALLAZA_EPDR. It also sets whether CALLAZA_HPMDO is
        /// enabled, sets callaza_i_bPrepocetCasovehoPlanuUct and picks a pane level. Any other
        /// value skips the switch and reaches only the final statement.
        /// </summary>
        private void CALLAZA_m_HandleComboCUP(string callaza_a_sUctPlan)
        {
            switch (callaza_a_sUctPlan)
            {
                // Cases 1 and 2 leave CALLAZA_EPDR unchanged. Case 1 enables CALLAZA_HPMDO and
                // shows pane 2.
                case "1":
                    this.CALLAZA_m_VyprazdniCasovyPlan(false, true);
                    this.CALLAZA_m_SetHZPO(false);

                    this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPRZ", string.Empty, true);
                    this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPV", string.Empty, true);

                    this.CALLAZA_p_Items["CALLAZA_HPMDO"].CALLAZA_p_SboItem.Enabled = true;
                    this.callaza_i_bPrepocetCasovehoPlanuUct = true;

                    this.CALLAZA_p_SboForm.PaneLevel = 2;
                    break;
                case "2":
                    this.CALLAZA_m_VyprazdniCasovyPlan(false, true);
                    this.CALLAZA_m_SetHZPO(false);

                    this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPRZ", string.Empty, true);
                    this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPV", string.Empty, true);

                    // Case 2 writes the text "False" into CALLAZA_HPMDO, disables it and shows
                    // pane 0.
                    this.CALLAZA_p_Items["CALLAZA_HPMDO"].CALLAZA_p_Value = false.ToString();
                    this.CALLAZA_p_Items["CALLAZA_HPMDO"].CALLAZA_p_SboItem.Enabled = false;
                    this.callaza_i_bPrepocetCasovehoPlanuUct = true;

                    this.CALLAZA_p_SboForm.PaneLevel = 0;
                    break;
                // Case 3 is the only case that passes true to CALLAZA_m_SetHZPO and clears
                // callaza_i_bPrepocetCasovehoPlanuUct. It resets CALLAZA_EPDR to "0" before
                // emptying the plan.
                case "3":
                    this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPDR", "0", true);

                    this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPRZ", string.Empty, true);
                    this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPV", string.Empty, true);

                    this.CALLAZA_m_VyprazdniCasovyPlan(false, true);
                    this.CALLAZA_m_SetHZPO(true);

                    this.CALLAZA_p_Items["CALLAZA_HPMDO"].CALLAZA_p_SboItem.Enabled = true;
                    this.callaza_i_bPrepocetCasovehoPlanuUct = false;

                    this.CALLAZA_p_SboForm.PaneLevel = 1;
                    break;
                // Cases 4 and 5 differ only in the pane level they show: 5 for case 4 and 0 for
                // case 5.
                case "4":
                    this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPDR", "0", true);

                    this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPRZ", string.Empty, true);
                    this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPV", string.Empty, true);

                    this.CALLAZA_m_VyprazdniCasovyPlan(false, true);
                    this.CALLAZA_m_SetHZPO(false);

                    this.CALLAZA_p_Items["CALLAZA_HPMDO"].CALLAZA_p_SboItem.Enabled = true;
                    this.callaza_i_bPrepocetCasovehoPlanuUct = true;

                    this.CALLAZA_p_SboForm.PaneLevel = 5;
                    break;
                case "5":
                    this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPDR", "0", true);

                    this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPRZ", string.Empty, true);
                    this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPV", string.Empty, true);

                    this.CALLAZA_m_VyprazdniCasovyPlan(false, true);
                    this.CALLAZA_m_SetHZPO(false);

                    this.CALLAZA_p_Items["CALLAZA_HPMDO"].CALLAZA_p_SboItem.Enabled = true;
                    this.callaza_i_bPrepocetCasovehoPlanuUct = true;

                    this.CALLAZA_p_SboForm.PaneLevel = 0;
                    break;
                // Cases 6 to 8 share pane 3 and keep CALLAZA_EPRZ. Case 9 keeps CALLAZA_EPV
                // instead and shows pane 4.
                case "6":
                case "7":
                case "8":
                    this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPDR", "0", true);

                    this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPV", string.Empty, true);

                    this.CALLAZA_m_VyprazdniCasovyPlan(false, true);
                    this.CALLAZA_m_SetHZPO(false);

                    this.CALLAZA_p_Items["CALLAZA_HPMDO"].CALLAZA_p_SboItem.Enabled = true;
                    this.callaza_i_bPrepocetCasovehoPlanuUct = true;

                    this.CALLAZA_p_SboForm.PaneLevel = 3;
                    break;
                case "9":
                    this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPDR", "0", true);

                    this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPRZ", string.Empty, true);

                    this.CALLAZA_m_VyprazdniCasovyPlan(false, true);
                    this.CALLAZA_m_SetHZPO(false);

                    this.CALLAZA_p_Items["CALLAZA_HPMDO"].CALLAZA_p_SboItem.Enabled = true;
                    this.callaza_i_bPrepocetCasovehoPlanuUct = true;

                    this.CALLAZA_p_SboForm.PaneLevel = 4;
                    break;
            }

            // Runs for every value, including unmatched ones, and resets CALLAZA_EUPOD to
            // callaza_i_sDatumZaciatkuFiskalnehoRoka. Any error text goes into callaza_i_sErrMsg
            // and is not shown here.
            this.CALLAZA_m_NastavItemValue("CALLAZA_EUPOD", callaza_i_sDatumZaciatkuFiskalnehoRoka, false, out callaza_i_sErrMsg);
        }
    }
}
