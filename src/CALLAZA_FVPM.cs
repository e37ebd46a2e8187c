using System;
using System.Collections;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using System.IO;

using SAPbouiCOM;
using SAPbobsCOM;

using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.JournalEntries;
using CALLAZA.Base.Record;


namespace CALLAZA.MAJETOK
{
    // Form MAJETOK

    public partial class CALLAZA_FVPM : CALLAZA.Base.Form.CALLAZA_Form
    {

        #region Atributes definition ============================================================

        /// <summary>
        /// Kept here because the base form is given the add-on only through its constructor.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;

        // Matrix
        private CALLAZA_Matrix callaza_i_clsMatrixVydajky;

        // Userove tabulky
        private string callaza_i_sUserTableNameKarta = "CALLAZA_MEM";
        private string callaza_i_sUserTableNamePohyb = "CALLAZA_MPOH";
        private string callaza_i_sUserTableNameDoklad = "CALLAZA_MHD";
        private string callaza_i_sUserTableNameRiadkyDokladu = "CALLAZA_MPD";
        private string callaza_i_sUserTableNameSucasti = "CALLAZA_MSUCA";

        private string callaza_i_sErrMsg = string.Empty;
        private string callaza_i_sMemoJE;

        private DataTable callaza_i_dtMatrixVydajky;

        /// <summary>
        /// Flags passed to the numbering procedure: one series for asset cards, another for
        /// internal documents.
        /// </summary>
        private string callaza_i_sMajetok_Flag = "P";
        private string callaza_i_sDoklad_Flag = "I";

        private string callaza_i_sInternyDoklad = "";

        private string callaza_i_sSelectZoznamSkladov = "";
        private string callaza_i_sSelectVydajky = "";
        private string callaza_i_sSelectVlastnosti1 = "";
        private string callaza_i_sSelectVlastnosti2 = "";
        private string callaza_i_sSelectVlastnosti3 = "";
        private string callaza_i_sSelectVlastnostiNastavenia = "";
        private string callaza_i_sUpdateLockObstaranie = "";
        //--
        private string callaza_i_sSelectParametreUctovania = "";
        private string callaza_i_sSelectKartaUdaje = "";
        private string callaza_i_sUpdateUplatnenieRiadkuVydajky = "";

        #endregion

        #region Constructor & Properties ========================================================

        // Constructor
        public CALLAZA_FVPM(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            // The journal memo text comes from another form's message set; it is prefixed to the
            // card number on each entry.
            this.callaza_i_sMemoJE = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_FDPDMZ", "CALLAZA_FDPDMZ_01");

            // The SQL statements are read by position 1 to 10 from this form's SQL source file, so
            // reordering that file changes which statement each field holds.
            this.callaza_i_sSelectZoznamSkladov = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
            this.callaza_i_sSelectVydajky = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
            this.callaza_i_sSelectVlastnosti1 = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 3);
            this.callaza_i_sSelectVlastnosti2 = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 4);
            this.callaza_i_sSelectVlastnosti3 = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 5);
            this.callaza_i_sSelectVlastnostiNastavenia = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 6);
            this.callaza_i_sUpdateLockObstaranie = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 7);
            this.callaza_i_sSelectParametreUctovania = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 8);
            this.callaza_i_sSelectKartaUdaje = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 9);
            this.callaza_i_sUpdateUplatnenieRiadkuVydajky = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 10);

        }
        // Properties
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return this.callaza_i_clsAddOn; }
        }
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        #endregion

        #region Override methods ================================================================

        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_BV":
                    this.CALLAZA_m_NajdiVydajky(true);
                    break;

                case "CALLAZA_BVP":
                    this.CALLAZA_m_VytvorKarty0();
                    break;

                default:
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }


        protected override void CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                switch (pVal.ItemUID)
                {
                    case "CALLAZA_MVYD":
                        if (pVal.Row > 0 && pVal.ColUID == "CALLAZA_CISV")
                        {
                            // The "60-" prefix tags the cell value with a document type for the
                            // link helper; the matrix column holds only the number, so dropping
                            // the prefix would hand the helper a bare entry it cannot route.
                            string callaza_l_sDocEntry = "60-" + this.callaza_i_clsMatrixVydajky.CALLAZA_m_GetCellValue("CALLAZA_CISV", pVal.Row);
                            this.CALLAZA_p_Bussiness.CALLAZA_m_LinkToDocumentsSpec(callaza_l_sDocEntry);
                        }
                        break;

                    default:
                        break;
                }
            }
            catch
            { /* Nistinak */ }

            base.CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion --------------------------------------------------------

        #region General methods =================================================================

        // Metoda, ktora sa vykona pri nacitani formulara
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                this.CALLAZA_p_SboForm.Freeze(true);

                // Naplnenie matrix Skladov
                this.CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(this.CALLAZA_p_SboForm, "CALLAZA_MSKL", this.callaza_i_sSelectZoznamSkladov);

                // Vytvorenie objektu matrix pre matrix vydajok
                this.callaza_i_clsMatrixVydajky = this.CALLAZA_p_Matrixes["CALLAZA_MVYD"];

                // If NOT selected, this form will be selected
                if (!this.CALLAZA_p_SboForm.Selected) { this.CALLAZA_p_SboForm.Select(); }

                // Mode update:
                this.CALLAZA_m_ModeUpdate();
            }
            catch (Exception callaza_a_exc)
            {
                throw callaza_a_exc;
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
            }
        }

        // Metoda, ktora vyhlada vydajky za zadane obdobie
        private void CALLAZA_m_NajdiVydajky(bool callaza_a_bMessage)
        {
            CALLAZA_DataSupply callaza_l_dsParameters = null;
            try
            {
                if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref this.callaza_i_sErrMsg))
                {
                    callaza_l_dsParameters = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sSelectVlastnosti1);
                    // With no property rows nothing is searched and the matrix keeps its old
                    // contents, and no message is shown.
                    if (callaza_l_dsParameters.CALLAZA_p_Rows.Count > 0)
                    {
                        string callaza_l_sParameter5 = "";
                        string callaza_l_sParameter3 = "";
                        string callaza_l_sParameter4 = "";

                        foreach (CALLAZA_Row callaza_l_drParameters in callaza_l_dsParameters.CALLAZA_p_Rows)
                        {
                            // Each PreGROUPBY value is prefixed with a comma, so two rows "A" and
                            // "B" give ",A,B"; the template must expect the leading comma.
                            callaza_l_sParameter5 = callaza_l_sParameter5 + "," + callaza_l_drParameters.CALLAZA_p_Columns["PreGROUPBY"].CALLAZA_p_Value;
                            callaza_l_sParameter3 = callaza_l_sParameter3 + callaza_l_drParameters.CALLAZA_p_Columns["CASEId"].CALLAZA_p_Value;
                            callaza_l_sParameter4 = callaza_l_sParameter4 + callaza_l_drParameters.CALLAZA_p_Columns["CASEName"].CALLAZA_p_Value;
                        }
                        // The CASEId and CASEName fragments are concatenated with no separator and
                        // wrapped between the same two template pieces, so each row's fragment
                        // must be complete on its own.
                        callaza_l_sParameter3 = this.callaza_i_sSelectVlastnosti2 + callaza_l_sParameter3 + this.callaza_i_sSelectVlastnosti3;
                        callaza_l_sParameter4 = this.callaza_i_sSelectVlastnosti2 + callaza_l_sParameter4 + this.callaza_i_sSelectVlastnosti3;


                        // Date inputs are spliced into SQL text, so single quotes are doubled and
                        // null becomes empty; the fragments for parameters 3 to 5 come from the
                        // database and are inserted as they are.
                        string callaza_l_sSQLSelect = this.callaza_i_sSelectVydajky.Replace("callaza_parameter1", (this.CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted ?? "").Replace("'", "''"));
                        callaza_l_sSQLSelect = callaza_l_sSQLSelect.Replace("callaza_parameter2", (this.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted ?? "").Replace("'", "''"));
                        // Placeholders are replaced in order 1 to 5; a placeholder name that is a
                        // prefix of a later one would be hit by the earlier Replace.
                        callaza_l_sSQLSelect = callaza_l_sSQLSelect.Replace("callaza_parameter3", callaza_l_sParameter3);
                        callaza_l_sSQLSelect = callaza_l_sSQLSelect.Replace("callaza_parameter4", callaza_l_sParameter4);
                        callaza_l_sSQLSelect = callaza_l_sSQLSelect.Replace("callaza_parameter5", callaza_l_sParameter5);

                        this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_LOAD", "CALLAZA_m_LoadingBegin_01"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);
                        this.CALLAZA_p_SboForm.Freeze(true);
                        this.callaza_i_clsMatrixVydajky.CALLAZA_m_Clear();
                        this.callaza_i_clsMatrixVydajky.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSQLSelect);
                        this.callaza_i_clsMatrixVydajky.CALLAZA_m_Update();

                        if (callaza_a_bMessage && this.callaza_i_clsMatrixVydajky.CALLAZA_m_RowsCount() == 0)
                        {
                            this.CALLAZA_p_SboApplication.MessageBox(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_NajdiVydajky_01"));
                        }
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
                }
            }
            catch (Exception callaza_a_exc)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_NajdiVydajky: " + callaza_a_exc.Message);
            }
            finally
            {
                // Freeze(false) and clearing the status bar also run when validation failed and
                // Freeze(true) was never called.
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
                if (callaza_l_dsParameters != null) callaza_l_dsParameters.Dispose();
            }
        }
        // Metoda, ktora vytvori karty majetku
        private void CALLAZA_m_VytvorKarty0()
        {
            try
            {
                bool callaza_l_bContinueWork = true;

                // Nothing is checked or started unless the user may create journal entries.
                if (this.CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                {
                    // Kontrola, ci je vo vyhladanych vydajkach aspon jedna s nevyplnenou Odpisovou skupinou
                    callaza_i_dtMatrixVydajky = this.callaza_i_clsMatrixVydajky.CALLAZA_m_GetRecords();

                    // Rows with an empty CALLAZA_VID are counted before any work starts; the user
                    // may still go on, and answering the second button (No) stops everything.
                    if (callaza_i_dtMatrixVydajky.Select("CALLAZA_VID = ''").Length > 0)
                    {
                        if (this.CALLAZA_p_SboApplication.MessageBox(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_VytvorKarty_01"), 2, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo) == 2)
                        {
                            callaza_l_bContinueWork = false;
                        }
                    }

                    if (callaza_l_bContinueWork)
                    {
                        // Card creation runs on its own thread so the UI event returns at once;
                        // the thread is set to STA before Start, because the apartment cannot be
                        // changed once the thread runs.
                        Thread callaza_l_thVytvorKarty = new Thread(this.CALLAZA_m_VytvorKarty);
                        callaza_l_thVytvorKarty.SetApartmentState(System.Threading.ApartmentState.STA);
                        callaza_l_thVytvorKarty.Start();
                    }
                }
            }
            catch (Exception callaza_a_exc)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_VytvorKarty0 :: " + callaza_a_exc.Message);
            }
        } //CALLAZA_m_VytvorKarty0

        // Metoda vráti ďalši inventarne číslo podľa DM_Flag
        private string CALLAZA_m_GetInventarneCislo(string callaza_a_sDM_Flag)
        {
            string callaza_l_sInvCislo = "";
            CALLAZA_ResultSP callaza_l_rsResultSP = null;

            try
            {
                ArrayList callaza_l_alParameters = new ArrayList();

                callaza_l_alParameters.Add(callaza_a_sDM_Flag);

                // The procedure name is built from the add-on prefix and code, so it must exist
                // under that exact name in the database.
                callaza_l_rsResultSP = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo", callaza_l_alParameters);

                if (!callaza_l_rsResultSP.CALLAZA_p_IsError && !callaza_l_rsResultSP.CALLAZA_p_IsResultTableNullRows)
                {
                    // The number is read from the third column of the first row; on error or no
                    // rows an empty string is returned after the message.
                    callaza_l_sInvCislo = callaza_l_rsResultSP.CALLAZA_p_ResultTable.Rows[0][2].ToString();
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_rsResultSP.CALLAZA_p_ErrorDescription);
                }
            }
            catch (Exception callaza_a_exc)
            {
                throw callaza_a_exc;
            }

            return callaza_l_sInvCislo;
        } //CALLAZA_m_GetInventarneCislo

        // Metoda pre výpočet na karte majetku
        private bool CALLAZA_m_VypocetNaKarte(int callaza_a_iMajetokID, string callaza_a_sPrepocetOdpisov)
        {
            bool callaza_l_bPrepocetInfo = false;

            try
            {
                CALLAZA_StoredProc callaza_l_spVypocet = new CALLAZA_StoredProc(this.CALLAZA_p_AddOn, this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                ArrayList callaza_l_alParameters = new ArrayList();

                callaza_l_alParameters.Add(callaza_a_iMajetokID);
                callaza_l_alParameters.Add(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                // The parameter order must match the stored procedure signature; the empty strings
                // fill the third and fifth slots.
                callaza_l_alParameters.Add("");
                callaza_l_alParameters.Add(callaza_a_sPrepocetOdpisov);
                callaza_l_alParameters.Add(""); //string callaza_a_sOdchylnyPriznak

                CALLAZA_ResultSP callaza_l_rsResultSP = callaza_l_spVypocet.CALLAZA_m_RunSP("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VypocetNaKarte", callaza_l_alParameters);

                // Returns true only when the procedure reports no error; exceptions are shown and
                // give false instead of propagating.
                if (callaza_l_rsResultSP.CALLAZA_p_IsError)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_rsResultSP.CALLAZA_p_ErrorDescription);
                }
                else
                {
                    callaza_l_bPrepocetInfo = true;
                }
            }
            catch (Exception callaza_a_exc)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_VypocetNaKarte: " + callaza_a_exc.Message);
            }

            return callaza_l_bPrepocetInfo;
        } //CALLAZA_m_VypocetNaKarte

        // Zápis do súboru transakcií s chybou pri zaúčtovaní
        private void CALLAZA_m_ZapisDoSuboruNevytvorene(out string callaza_a_sOutputFile, ArrayList callaza_a_alNevytvorenePreVydajky, ArrayList callaza_a_alNevytvoreneErrMessage)
        {
            StreamWriter callaza_l_swWriter = null;
            callaza_a_sOutputFile = string.Empty;

            try
            {
                // Vyhľadanie cesty
                callaza_a_sOutputFile = this.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath + this.CALLAZA_p_FormName;
                // Nastavenie cesty
                callaza_a_sOutputFile = this.CALLAZA_p_Bussiness.CALLAZA_m_SetPath(callaza_a_sOutputFile, "txt");
                // Inicializácia StreamWriter
                callaza_l_swWriter = new StreamWriter(callaza_a_sOutputFile, false);

                string callaza_l_sRiadok;

                for (int callaza_i1 = 0; callaza_i1 < callaza_a_alNevytvorenePreVydajky.Count; callaza_i1++)
                {
                    // The two lists are paired by index, so the message list must be at least as
                    // long as the document list.
                    callaza_l_sRiadok = callaza_a_alNevytvorenePreVydajky[callaza_i1].ToString() + "\t" + callaza_a_alNevytvoreneErrMessage[callaza_i1].ToString();
                    callaza_l_swWriter.WriteLine(callaza_l_sRiadok);
                }
            }
            catch (Exception callaza_a_exc)
            {
                throw new Exception("CALLAZA_m_ZapisDoSuboruNevytvorene :: " + callaza_a_exc.Message);
            }
            finally
            {
                if (callaza_l_swWriter != null) callaza_l_swWriter.Close();
            }
        }// CALLAZA_m_ZapisDoSuboruNevytvorene

        // Zauctovanie
        private bool CALLAZA_m_ZauctujJournalEntries(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1, decimal callaza_a_dObstaravaciaCena, string callaza_a_sUcetMD, string callaza_a_sUcetDAL, string callaza_a_sKST, string callaza_a_sPRJ, string callaza_a_sDZM, string callaza_a_sKartaIC)
        {
            bool callaza_l_bZauctovanie = false;

            try
            {
                // A fresh internal document number is taken for every posting and kept in the
                // field so the flag update after it can store it, then clear it.
                this.callaza_i_sInternyDoklad = this.CALLAZA_m_GetInventarneCislo(this.callaza_i_sDoklad_Flag);
                // The same amount is used as debit on one line and credit on the other, so the
                // entry always balances; decimal is converted to double for the entry API.
                double callaza_l_dDebit = Convert.ToDouble(callaza_a_dObstaravaciaCena);

                CALLAZA_JournalEntriesLine callaza_l_jellMD = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.callaza_o_md);
                callaza_l_jellMD.CALLAZA_p_ShortName = callaza_a_sUcetMD;
                // Each line names the other line's account as its contra account.
                callaza_l_jellMD.CALLAZA_p_ContraAccount = callaza_a_sUcetDAL;
                callaza_l_jellMD.CALLAZA_p_Debit = callaza_l_dDebit;
                if (callaza_a_bCostingCodeMD) { callaza_l_jellMD.CALLAZA_p_CostingCode = callaza_a_sKST; } else { callaza_l_jellMD.CALLAZA_p_CostingCode = ""; }
                if (callaza_a_bProjectCodeMD) { callaza_l_jellMD.CALLAZA_p_ProjectCode = callaza_a_sPRJ; } else { callaza_l_jellMD.CALLAZA_p_ProjectCode = ""; }
                callaza_l_jellMD.CALLAZA_p_Reference1 = callaza_a_sRef1;
                callaza_l_jellMD.CALLAZA_p_Reference2 = this.callaza_i_sInternyDoklad;
                callaza_l_jellMD.CALLAZA_p_LineMemo = this.callaza_i_sMemoJE + callaza_a_sKartaIC;
                //-----
                CALLAZA_JournalEntriesLine callaza_l_jellDAL = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.callaza_o_dal);

                callaza_l_jellDAL.CALLAZA_p_ShortName = callaza_a_sUcetDAL;
                callaza_l_jellDAL.CALLAZA_p_ContraAccount = callaza_a_sUcetMD;
                callaza_l_jellDAL.CALLAZA_p_Credit = callaza_l_dDebit;
                if (callaza_a_bCostingCodeDAL) { callaza_l_jellDAL.CALLAZA_p_CostingCode = callaza_a_sKST; } else { callaza_l_jellDAL.CALLAZA_p_CostingCode = ""; }
                if (callaza_a_bProjectCodeDAL) { callaza_l_jellDAL.CALLAZA_p_ProjectCode = callaza_a_sPRJ; } else { callaza_l_jellDAL.CALLAZA_p_ProjectCode = ""; }
                callaza_l_jellDAL.CALLAZA_p_Reference1 = callaza_a_sRef1;
                callaza_l_jellDAL.CALLAZA_p_Reference2 = this.callaza_i_sInternyDoklad;
                callaza_l_jellDAL.CALLAZA_p_LineMemo = this.callaza_i_sMemoJE + callaza_a_sKartaIC;
                //-----
                CALLAZA_JournalEntries callaza_l_journalentries = new CALLAZA_JournalEntries(this.CALLAZA_p_SboCompany);

                // Document and tax date both come from the same parsed date string.
                callaza_l_journalentries.CALLAZA_p_ReferenceDate = base.CALLAZA_m_ParseDateTime(callaza_a_sDZM);
                callaza_l_journalentries.CALLAZA_p_TaxDate = callaza_l_journalentries.CALLAZA_p_ReferenceDate;
                callaza_l_journalentries.CALLAZA_p_Reference2 = this.callaza_i_sInternyDoklad;
                // The header gets the project whenever either line carries one.
                if (callaza_a_bProjectCodeMD || callaza_a_bProjectCodeDAL) { callaza_l_journalentries.CALLAZA_p_ProjectCode = callaza_a_sPRJ; } else { callaza_l_journalentries.CALLAZA_p_ProjectCode = ""; }
                callaza_l_journalentries.CALLAZA_p_Reference = callaza_a_sRef1;
                callaza_l_journalentries.CALLAZA_p_Memo = this.callaza_i_sMemoJE + callaza_a_sKartaIC;
                callaza_l_journalentries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_jellMD);
                callaza_l_journalentries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_jellDAL);

  
                callaza_l_journalentries.CALLAZA_m_JournalEntriesAdd(callaza_l_journalentries);
      
                // True only if adding the entry threw nothing; failures are shown and return
                // false.
                callaza_l_bZauctovanie = true;

            }
            catch (Exception callaza_a_exc)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_ZauctujJournalEntries: " + callaza_a_exc.Message);
            }
            return callaza_l_bZauctovanie;

        } //CALLAZA_m_ZauctujJournalEntries
        // Lock pre obstaranie nového a modernizacie 
        private void CALLAZA_m_UpdateLockObstaranie(string callaza_a_sPKKarty)
        {
            // The card key is quoted for SQL, null becoming empty, before it replaces the
            // placeholder.
            string callaza_l_sSQLSelect = this.callaza_i_sUpdateLockObstaranie.Replace("callaza_parameter", (callaza_a_sPKKarty ?? "").Replace("'", "''"));

            this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSQLSelect).Dispose();
        }

        // Nastavenie priznaku zauctovania
        private void CALLAZA_m_NastavPriznakZauctovania(string callaza_a_sUserTableName, string callaza_a_sUserTablePK)
        {
            // Setting Additive Values
            this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("PZAU", callaza_a_sUserTableName, "U_CALLAZA_PZAU", "Y");
            this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("LOCK", callaza_a_sUserTableName, "U_CALLAZA_LOCK", "Y");
            this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("IDOK", callaza_a_sUserTableName, "U_CALLAZA_IDOK", this.callaza_i_sInternyDoklad);

            CALLAZA_RecordResult callaza_l_rrControl = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_a_sUserTableName, callaza_a_sUserTablePK, null, this.CALLAZA_p_AdditiveValues);
            // Additive values are shared form state, so they are cleared right after use, and the
            // internal number is reset so it cannot be reused for another record.
            this.CALLAZA_p_AdditiveValues.Clear();
            this.callaza_i_sInternyDoklad = "";

            if (callaza_l_rrControl.CALLAZA_p_IsError)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_rrControl.CALLAZA_p_ErrorDescription);
            }
        }

        #endregion ---------------------------------------------------------

    } //class
} //namespace
