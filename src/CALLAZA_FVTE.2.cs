/*
 * Shows asset cards in a matrix, filtered by the user's choices, and prints labels for the rows
 * the user marks. The constructor loads two SQL templates: a card query and a branch list. The
 * load event caches the matrix and fills the branch combo from the branch list. The fill button
 * builds the card query by swapping placeholder markers for filter values. Clicks on Col1 set or
 * clear the "x" mark on one row or on all rows. The print button copies the marked rows into
 * callaza_i_dtTlacHodnoty and sends them to one of two label printers, chosen by the add-on's
 * template type setting. The EMOD and EMDO range values and the ICOD/ICDO flags are public, so
 * code holding this form can set or read them.
 */
using System;
using System.Linq;


using System.Data;

using CrystalDecisions.CrystalReports.Engine;

using SAPbouiCOM;

using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;

using CALLAZA.Base;

namespace CALLAZA.MAJETOK

{
    public partial class CALLAZA_FVTE : CALLAZA_Form
    {
        /// <summary>
        /// Sets the defaults and builds the card and branch queries once. The card query gets the
        /// PEM value baked in here, so setting CALLAZA_p_PEM later does not change a query already
        /// built.
        /// </summary>
        public CALLAZA_FVTE(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Starts empty and is later reused for localized texts: the "-1" combo entry, the
            // mandatory-field error and the print confirmation.
            callaza_i_sErrMsg = String.Empty;

            callaza_i_sPEM = "D";
            // Empty bounds turn the range filter off. CALLAZA_m_MatrixNaplnenie applies the range
            // only when both EMOD and EMDO are non-empty.
            callaza_i_sEMOD = "";
            callaza_i_sEMDO = "";

            // Toggle state for the header click on Col1. It is reset to "x" whenever the matrix is
            // refilled and to "" when a single row is clicked.
            callaza_i_sZnakStlpecX = "x";

            // These extensions are stripped from a configured template path to get the template
            // code, and they are passed on to the matching printer method.
            callaza_i_sFileTypeEtiketyP = "prn";
            callaza_i_sFileTypeEtiketyH = "rpt";

            callaza_i_sSelectZoznamKariet = "";
            callaza_i_sSelectZoznamPobociek = "";

            // This must run before the next line, because CALLAZA_p_Bussiness reads the add-on
            // through this field and would hit null otherwise.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            callaza_i_sSelectZoznamKariet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
            // Substitutes the placeholder "callaza_majetok" in the card query with the PEM value,
            // "D" at this point.
            callaza_i_sSelectZoznamKariet = callaza_i_sSelectZoznamKariet.Replace("callaza_majetok", callaza_i_sPEM);
            // The branch query is used as it is, with no marker substitution, to fill the branch
            // combo in CALLAZA_m_LoadForm.
            callaza_i_sSelectZoznamPobociek = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);

            // Holds the rows sent to the label printers. CALLAZA_m_TlacEtikety fills these columns
            // from matrix columns Col3, Col4 (cut to 36 characters) and Col7.
            callaza_i_dtTlacHodnoty = new DataTable();
            callaza_i_dtTlacHodnoty.Columns.Add("IDkarty", typeof(System.String));
            callaza_i_dtTlacHodnoty.Columns.Add("NazKarty", typeof(System.String));
            callaza_i_dtTlacHodnoty.Columns.Add("CKkartyDM", typeof(System.String));

        }

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return this.callaza_i_clsAddOn; }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            // Goes through the add-on each time, so it works only after the constructor has stored
            // callaza_i_clsAddOn.
            get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        public string CALLAZA_p_PEM
        {
            set { callaza_i_sPEM = value; }
            get { return callaza_i_sPEM; }
        }

        /// <summary>
        /// Set to true, with CALLAZA_p_PressedICDO set to false, just before the card picker opens
        /// from CALLAZA_BICOD. Code holding this form can read which button opened the picker.
        /// </summary>
        public bool CALLAZA_p_PressedICOD
        {
            set { callaza_i_bPressedICOD = value; }
            get { return callaza_i_bPressedICOD; }
        }

        public bool CALLAZA_p_PressedICDO
        {
            set { callaza_i_bPressedICDO = value; }
            get { return callaza_i_bPressedICDO; }
        }

        /// <summary>
        /// Lower bound of the card range filter. The value is escaped when it is put into the
        /// query, and it takes effect only if CALLAZA_p_EMDO is also non-empty.
        /// </summary>
        public string CALLAZA_p_EMOD
        {
            set { this.callaza_i_sEMOD = value; }
            get { return this.callaza_i_sEMOD; }
        }

        public string CALLAZA_p_EMDO
        {
            set { this.callaza_i_sEMDO = value; }
            get { return this.callaza_i_sEMDO; }
        }

        protected override void CALLAZA_m_FormLoadEvent()
        {
            // The form's own setup, including caching the matrix that later handlers use, runs
            // before the base load handler.
            this.CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Flags the validated item as changed, whichever item raised the event, before the
            // base class handles it.
            this.CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // These buttons open picker forms with this form as parent. Other item UIDs go
            // straight to the base handler.
            switch (pVal.ItemUID)
            {
                case "CALLAZA_BKUM": //nacitanie karty umiestnenia
                    this.CALLAZA_m_HandleUmiestnenie();
                   break;
                case "CALLAZA_BKOZ": //nacitanie karty zodpovednej osoby
                    this.CALLAZA_m_HandleZodpovednaOsoba();
                   break;
                case "CALLAZA_BICOD":
                    // The two flags are set before CreateForm, so they already point to the
                    // pressed button when the picker is built.
                    this.callaza_i_bPressedICDO = false;
                    this.callaza_i_bPressedICOD = true;
                    this.CALLAZA_m_HandleKarty();
                   break;
                case "CALLAZA_BICDO":
                   this.callaza_i_bPressedICOD = false;
                   this.callaza_i_bPressedICDO = true;
                    this.CALLAZA_m_HandleKarty();
                   break;
                
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Filling the matrix and printing run after the press has been processed, not before.
            switch (pVal.ItemUID)
            {
                case "CALLAZA_BNK": //naplnenie kariet majetku do matrixu
                    this.CALLAZA_m_MatrixNaplnenie();
                    break;
                case "CALLAZA_BT": //tlac etikiet
                    this.CALLAZA_m_TlacEtikety();
                    break;

            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {

            if (pVal.ItemUID == "CALLAZA_MKM")
            {
                // Row 0 is the column header, so it marks or clears every row. A row above 0
                // toggles only that row.
                if (pVal.ColUID == "Col1" && pVal.Row > 0)
                {
                    // Clearing the toggle means the next header click writes "" to all rows. For
                    // example, after a click on row 2, a header click clears every mark instead of
                    // setting it.
                    this.callaza_i_sZnakStlpecX = "";

                    // Any value other than "x", including empty, becomes "x", and "x" becomes
                    // empty.
                    if (this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col1", pVal.Row) != "x")
                    {
                        this.callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", pVal.Row, "x");
                    }
                    else
                    {
                        this.callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", pVal.Row, "");
                    }
                }
                else if (pVal.ColUID == "Col1" && pVal.Row == 0)
                {
                    this.CALLAZA_m_OznacenieVsetkychKariet();
                }
            }

            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // Cached here and used by the fill, toggle and print code, so those need the load
                // event to have run first.
                callaza_i_clsMatrix = CALLAZA_p_Matrixes.Item("CALLAZA_MKM");

                // This localized text becomes the label of the "-1" combo entry added below.
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");

                // With branches enabled, the combo is shown and filled from the branch query.
                // Otherwise the label and combo are hidden and the combo is disabled.
                if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches() == true)
                {
                    CALLAZA_p_Items.Item("CALLAZA_LBPL").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_SboComboBox, this.callaza_i_sSelectZoznamPobociek, false);
                }
                else
                {
                    CALLAZA_p_Items.Item("CALLAZA_LBPL").CALLAZA_p_SboItem.Visible = false;
                    CALLAZA_m_SwitchItemEnable("CALLAZA_CBPL", false);
                    CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_SboItem.Visible = false;
                }

             
                // The "-1" entry is added and selected in both cases, so the combo always starts
                // on a value that the fill code treats as no branch filter.
                CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_SboComboBox.ValidValues.Add("-1", this.callaza_i_sErrMsg);
                CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_SboComboBox.Select("-1", BoSearchKey.psk_ByValue);

            }
            catch (System.Exception callaza_a_exc)
            {
                throw callaza_a_exc;
            }

        }

        //Handle buttonu na nacitani zodpovednej osoby
        private void CALLAZA_m_HandleZodpovednaOsoba()
        {
            // Opens the responsible-person picker with this form as its parent.
            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZOZ", this, true);
        }

        //Handle buttonu na nacitani umiestnenia
        private void CALLAZA_m_HandleUmiestnenie()
        {
            // Opens the location picker with this form as its parent.
            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUMG", this, true);
        }

        //Handle buttonu na nacitani karet majetku
        private void CALLAZA_m_HandleKarty()
        {
            // Opens the card picker. The ICOD/ICDO flags have already been set by the caller.
            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZKM", this, true);
        }

        private static string CALLAZA_m_EscapeSql(string callaza_a_sValue)
        {
            // Doubles each single quote so a value keeps its quoting inside the SQL text, for
            // example A'B becomes A''B. Null becomes an empty string.
            return (callaza_a_sValue ?? "").Replace("'", "''");
        }

        //Naplnenie dat do matrixu
        private void CALLAZA_m_MatrixNaplnenie()
        {
            try
            {
                string sHodnotaPole = "";
                string sSqlSelect = "";

                // Works on a local copy, so the stored template keeps its markers and each fill
                // starts from scratch.
                sSqlSelect = this.callaza_i_sSelectZoznamKariet;
                // Each filter has a marker ending in 0, which becomes "" when the filter applies
                // and "--", the SQL line-comment mark, when it does not. Its value markers (ending
                // in 1 or 2) are filled only in the first case. For example, EMOD "100" with EMDO
                // empty turns the range filter off.
                if (this.callaza_i_sEMOD != "" && this.callaza_i_sEMDO != "")
                {
                    sSqlSelect = sSqlSelect.Replace("callaza_parameter10", "");
                    sSqlSelect = sSqlSelect.Replace("callaza_parameter11", CALLAZA_m_EscapeSql(this.callaza_i_sEMOD));
                    sSqlSelect = sSqlSelect.Replace("callaza_parameter12", CALLAZA_m_EscapeSql(this.callaza_i_sEMDO));
                }
                else
                {
                    sSqlSelect = sSqlSelect.Replace("callaza_parameter10", "--");
                }

                // An empty location field leaves the location filter commented out.
                sHodnotaPole = this.CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_Value;
                if (sHodnotaPole != "")
                {
                    sSqlSelect = sSqlSelect.Replace("callaza_parameter20", "");
                    sSqlSelect = sSqlSelect.Replace("callaza_parameter21", CALLAZA_m_EscapeSql(sHodnotaPole));
                }
                else
                {
                    sSqlSelect = sSqlSelect.Replace("callaza_parameter20", "--");
                }

                // The responsible-person field follows the same pattern with the 30/31 markers.
                sHodnotaPole = this.CALLAZA_p_Items.Item("CALLAZA_EKOZ").CALLAZA_p_Value;
                if (sHodnotaPole != "")
                {
                    sSqlSelect = sSqlSelect.Replace("callaza_parameter30", "");
                    sSqlSelect = sSqlSelect.Replace("callaza_parameter31", CALLAZA_m_EscapeSql(sHodnotaPole));
                }
                else
                {
                    sSqlSelect = sSqlSelect.Replace("callaza_parameter30", "--");
                }

                sHodnotaPole = this.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value;
                // "-1" is the "no branch" entry added in CALLAZA_m_LoadForm, so it behaves like an
                // empty choice.
                if (sHodnotaPole != "" && sHodnotaPole != "-1")
                {
                    sSqlSelect = sSqlSelect.Replace("callaza_parameter40", "");
                    sSqlSelect = sSqlSelect.Replace("callaza_parameter41", CALLAZA_m_EscapeSql(sHodnotaPole));
                }
                else
                {
                    sSqlSelect = sSqlSelect.Replace("callaza_parameter40", "--");
                }

                // The old rows are cleared first, so a query that returns nothing leaves an empty
                // matrix.
                this.callaza_i_clsMatrix.CALLAZA_m_Clear();


                // The form stays frozen while it loads. The finally block unfreezes it and clears
                // the status text even if the query fails.
                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_LOAD", "CALLAZA_m_LoadingBegin_01"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);


                // Runs the finished query and loads its result into the matrix.
                this.callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(sSqlSelect);


                // The grid has just been refilled, so the next header click marks every row.
                this.callaza_i_sZnakStlpecX = "x";

                this.callaza_i_clsMatrix.CALLAZA_m_Update();

            }
            catch (Exception callaza_a_exc)
            {
                // Errors are shown to the user in a message box and are not passed on, so the
                // finally block still runs.
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_MatrixNaplnenie :: " + callaza_a_exc.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            finally
            {

                CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
                CALLAZA_p_SboForm.Freeze(false);
            }

        }

        //Oznacenie alebo odznacenie kariet v matrixe
        private void CALLAZA_m_OznacenieVsetkychKariet()
        {
            try
            {
                // Frozen so the matrix redraws once instead of once per row. The finally block
                // unfreezes it even on error.
                CALLAZA_p_SboForm.Freeze(true);

                // Every row receives the value the toggle held before this click, and the toggle
                // then flips. Right after a refill the first header click writes "x" and the second
                // writes "".
                string sZnakZrejmeTOTO = this.callaza_i_sZnakStlpecX;
                // Example right after a refill: the first header click writes "x" and leaves the
                // toggle at "", and the second writes "" and sets it back to "x".
                this.callaza_i_sZnakStlpecX = (this.callaza_i_sZnakStlpecX == "" ? "x" : "");

                // A null result leaves every cell unchanged, but the toggle has already flipped.
                var dtRecords = this.callaza_i_clsMatrix.CALLAZA_m_GetRecords();
                if (dtRecords != null)
                {
                    foreach (DataRow dr in dtRecords.Rows)
                    {
                        // Col0 holds the row number used to address the cell. A value that is not
                        // a number throws, and the catch below reports it.
                        this.callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", Convert.ToInt32(dr["Col0"].ToString()), sZnakZrejmeTOTO);
                    }
                }

                this.callaza_i_clsMatrix.CALLAZA_m_Update();

            }
            catch (Exception callaza_a_exc)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_OznacenieVsetkychKariet :: " + callaza_a_exc.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
            }
        }

        //Tlac etikiet
        private void CALLAZA_m_TlacEtikety()
        {
            try
            {
                // "1" selects the prn printer with the templates directory, "2" selects the rpt
                // printer with the report directory, and any other value prints nothing.
                string sVzhradTCK = this.CALLAZA_p_AddOn.CALLAZA_p_TypSablonyTCK;

                // Card names longer than this are cut. For example, a 40-character name keeps its
                // first 36 characters.
                int iMaxDlzkaNazvu = 36;
                // An empty matrix gives the same _02 message as a matrix with no marked rows.
                if (callaza_i_clsMatrix.CALLAZA_m_RowsCount() > 0)
                {
                    DataRow dataRow;

                    string sNazov = "";
                    // Cleared on each run, so labels from an earlier print are not sent again.
                    callaza_i_dtTlacHodnoty.Clear();
                    this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_LOAD", "CALLAZA_m_LoadingBegin_01"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);

                    DataTable dataTable = this.callaza_i_clsMatrix.CALLAZA_m_GetRecords();

                    this.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
                    int iPocetOznacenych;

                    // DataTable.Select counts the rows whose Col1 holds exactly "x".
                    int length = dataTable.Select("Col1='x'").GetLength(0);
                    iPocetOznacenych = Convert.ToInt32(length.ToString());
                    int iPocet = iPocetOznacenych;
                    if (iPocet > 0)
                    {
                        // The EPV field is required for every template type except "1", because
                        // only the rpt printer reads it, parsed as an int, below.
                        this.CALLAZA_p_Items.Item("CALLAZA_EPV").CALLAZA_p_Mandatory = (sVzhradTCK == "1" ? false : true);
                        // If a mandatory field is empty, the error text is shown and nothing is
                        // printed.
                        if (!this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_i_sErrMsg))
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                        else
                        {

                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TlacEtikety_01");
                            // Puts the marked-row count into the confirmation text. For example, 3
                            // marked rows replace %par1% with "3".
                            callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", iPocetOznacenych.ToString());

                            // Printing goes ahead only when the user picks the first button, which
                            // returns 1.
                            if (this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo) == 1)
                            {

                                foreach (DataRow drKarta in dataTable.Select("Col1='x'"))
                                {
                                    dataRow = callaza_i_dtTlacHodnoty.NewRow();
                                    dataRow["IDkarty"] = drKarta["Col3"].ToString();
                                    sNazov = drKarta["Col4"].ToString();
                                    // Applies the 36-character limit to the label name.
                                    dataRow["NazKarty"] = (sNazov.Length > iMaxDlzkaNazvu ? sNazov.Substring(0, iMaxDlzkaNazvu) : sNazov);
                                    dataRow["CKkartyDM"] = drKarta["Col7"].ToString();
                                    callaza_i_dtTlacHodnoty.Rows.Add(dataRow);
                                }
                                // With no rows collected, nothing is printed and no message is
                                // shown.
                                if (callaza_i_dtTlacHodnoty.Rows.Count > 0)
                                {
                                    
                                    string sKodSablony = "";
                                    string sCestaSablony = "";

                                    switch (sVzhradTCK)
                                    {
                                        case "1":
                                            {
                                                sCestaSablony = this.CALLAZA_p_AddOn.CALLAZA_p_TemplatesDirectoryPath;
                                                // An empty setting falls back to the built-in
                                                // template code and keeps the templates directory.
                                                if (this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK == "")
                                                {
                                                    sKodSablony = "INVCSV_S001";
                                                }
                                                else
                                                {
                                                    // A setting with a backslash is split at the last
                                                    // one. For example, C:\T\lab.prn gives directory
                                                    // C:\T\ and code lab. Without a backslash, the whole
                                                    // setting is the code and the default directory
                                                    // stays.
                                                    if (this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK != "" && this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.IndexOf("\\") >= 0)
                                                    {
                                                        sCestaSablony = this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.Substring(0, this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.LastIndexOf("\\") +1);
                                                        sKodSablony = this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.Replace(sCestaSablony, "");
                                                        sKodSablony = sKodSablony.Replace("." + callaza_i_sFileTypeEtiketyP, "");
                                                        
                                                    }
                                                    else
                                                    {
                                                        sKodSablony = this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK;
                                                    }
                                                }

                                                // The prn printer receives the template folder,
                                                // code, extension, the collected rows and this form.
                                                CALLAZA_TlacEtikety clsTlacEtikety = new CALLAZA_TlacEtikety(this.CALLAZA_p_Bussiness);
                                                clsTlacEtikety.CALLAZA_m_TlacEtiketyP(sCestaSablony, sKodSablony, callaza_i_sFileTypeEtiketyP, callaza_i_dtTlacHodnoty, this.CALLAZA_p_SboForm);

                                                break;
                                            }
                                        case "2":
                                            {
                                                sCestaSablony = this.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath;
                                                // Same fallback as for type "1", but with the report
                                                // directory and the built-in report name.
                                                if (this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK == "")
                                                {
                                                    sKodSablony = "InventuraEtikety";
                                                }
                                                else
                                                {
                                                    if (this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK != "" && this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.IndexOf("\\") >= 0)
                                                    {
                                                        // Same split as for type "1", stripping the rpt
                                                        // extension instead.
                                                        sCestaSablony = this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.Substring(0, this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.LastIndexOf("\\") + 1);
                                                        sKodSablony = this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.Replace(sCestaSablony, "");
                                                        sKodSablony = sKodSablony.Replace("." + callaza_i_sFileTypeEtiketyH, "");

                                                    }
                                                    else
                                                    {
                                                        sKodSablony = this.CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK;
                                                    }
                                                }

                                                CALLAZA_TlacEtikety clsTlacEtikety = new CALLAZA_TlacEtikety(this.CALLAZA_p_Bussiness);
                                                // Unlike the prn printer, this one also receives the
                                                // EPV field value, converted by the base class's
                                                // integer parser.
                                                clsTlacEtikety.CALLAZA_m_TlacEtiketyH(sCestaSablony, sKodSablony, callaza_i_sFileTypeEtiketyH, callaza_i_dtTlacHodnoty, this.CALLAZA_p_SboForm, base.CALLAZA_m_ParseInt(this.CALLAZA_p_Items.Item("CALLAZA_EPV").CALLAZA_p_Value));
                                                break;
                                            }
                                        default:
                                            {
                                                // Unknown template types leave the collected rows
                                                // unprinted.
                                                break;
                                            }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // No marked rows, so the user is told instead of printing.
                        this.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TlacEtikety_02"), 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo);
                    }
                }
                else
                {
                    this.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TlacEtikety_02"), 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo);
                }
            }
            catch (Exception callaza_a_exc)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_TlacEtikety :: " + callaza_a_exc.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            finally
            {
                // Clears any status text set above, whether printing succeeded, was cancelled or
                // failed.
                this.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
            }
        }
    }
}
