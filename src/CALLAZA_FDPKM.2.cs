/*
 * Runs the form for asset cards stored in the CALLAZA_MEM user table with the flag "K", building
 * on the CALLAZA_Form base class by overriding its load, click, item-pressed, validate,
 * choose-from-list, right-click, add, duplicate, navigation, find and refresh hooks. The
 * constructor reads ten SQL statements from the form's XML source once; later code adapts them by
 * replacing placeholder text before handing them to the data supply, the matrices and the combo
 * boxes. A new card is established in the table with status "0" when the add menu fires, and
 * written again with status "1" when the user saves in add mode; closing while the base reports
 * the record as only established deletes that row. Saving in update mode can archive changed
 * fields and update the card inside one company transaction. Fields shared with child forms and
 * the report thread carry the asset ID, inventory number, linked value, cost-centre target item
 * and report parameters.
 */
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.AddOn;
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Diagnostics;
using System.Threading;
using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FDPKM : CALLAZA.Base.Form.CALLAZA_Form
    {

        #region CALLAZA_FDPKM
        /// <summary>
        /// Resets all per-form state and then loads the ten SQL statements by index from the file
        /// named by CALLAZA_p_SqlSourceFileName. The indices do not follow field order (0 card, 1
        /// documents, 2 all, 3 active, 4 retired, 5 segmented accounts, 6 CTU values, 7 mandatory
        /// list, 8 attachments, 9 branches), so the XML and these assignments have to be changed
        /// together.
        /// </summary>
        public CALLAZA_FDPKM(CALLAZA.MAJETOK.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // The flag "K" is written to U_CALLAZA_PEM of every card this form creates. The find
            // form in CALLAZA_m_RecordFind_BeforeActionFALSE filters on the literal "K" and
            // "@CALLAZA_MEM", so those literals have to stay in step with these two values.
            callaza_i_sMajetok_Flag = "K";
            callaza_i_sUserTableName = "CALLAZA_MEM";
            callaza_i_sErrMsg = String.Empty;
            // Holds the asset ID handed to child forms (add document, attachment) and is
            // overwritten by a matrix double-click, so it holds whatever was set last and not
            // necessarily the card shown.
            callaza_i_sIDMajetok = "";
            callaza_i_sInventarneCislo = "";
            callaza_i_sValueOfLinkedTo = "";
            // Success flag of the last save attempt. The save methods set it to false at their
            // start and to true only after the record write succeeds, and the item-pressed and
            // close handlers read it to decide whether to cancel the event.
            callaza_i_bUpdateOK = true;
            // -1 means no tab click is pending. The CLICK before-action stores the form mode for
            // the four tab items, and the ITEM_PRESSED after-action reads it and resets it to -1.
            callaza_i_iFormMode = -1;
            callaza_i_sItemKST = string.Empty;
            callaza_i_sNameRpt = "";
            callaza_i_sLocation = "";
            callaza_i_htParams = new Hashtable();

            callaza_i_sKM_SelectKartaMajetku = "";
            callaza_i_sKM_SelectAktivny = "";
            callaza_i_sKM_SelectVyradeny = "";
            callaza_i_sKM_SelectVsetok = "";
            callaza_i_sKM_SelectDoklady = "";
            callaza_i_sSelectCTUValidValuesDB = "";
            callaza_i_sSelectAcctCodePreSegmentovane = "";
            callaza_i_sSelectKartaKMPovinnePoliaZoznam = "";
            callaza_i_sSelectPrilohy = "";
            callaza_i_sSelectZoznamPobociek = "";

            callaza_i_clsAddOn = callaza_a_clsAddOn;
            // Each statement is kept as raw text with its placeholders. Callers replace
            // "callaza_parameter..." and the account placeholders later, so the stored text must
            // keep those tokens exactly as written.
            callaza_i_sKM_SelectKartaMajetku = (CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 0));
            callaza_i_sKM_SelectAktivny = (CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 3));
            callaza_i_sKM_SelectVyradeny = (CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 4));
            callaza_i_sKM_SelectVsetok = (CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2));
            callaza_i_sKM_SelectDoklady = (CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1));
            callaza_i_sSelectAcctCodePreSegmentovane = (CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 5));
            callaza_i_sSelectCTUValidValuesDB = (CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 6));
            callaza_i_sSelectKartaKMPovinnePoliaZoznam = (CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 7));
            callaza_i_sSelectPrilohy = (CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 8));
            callaza_i_sSelectZoznamPobociek = (CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 9));
        }
        #endregion
        #region CALLAZA_m_LoadForm - metoda vykonana po nacitaniach formulara
        /// <summary>
        /// Prepares a freshly opened form. It loads the data supply, applies cost-centre, CFL and
        /// mandatory-field settings from the company and database, handles branch fields, and
        /// leaves the form in OK mode. Any exception propagates to the caller.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // Enables all seven toolbar icons. The add and duplicate paths disable them while
                // a new record is being created, and the successful save paths turn them back on.
                CALLAZA_m_SwitchToolBarIcons(true, true, true, true, true, true, true);
                CALLAZA_m_ResetMatrixes();

                // Placeholders are replaced as plain text. Here "callaza_parameter1" becomes "--",
                // which starts a line comment in SQL, and "callaza_parameter3" is removed. The
                // duplication path does the reverse (parameter1 removed, parameter3 becomes "--"),
                // so the two paths switch which part of the card query is active.
                CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(callaza_i_sKM_SelectKartaMajetku.Replace("callaza_parameter1", "--").Replace("callaza_parameter3", ""));
                // Quantity starts at 1 because both save paths refuse a value of EMNOZ that parses
                // to 0 or less.
                CALLAZA_p_Items.get_Item("CALLAZA_EMNOZ").CALLAZA_p_ValueConverted = "1";
                CALLAZA_p_Items.get_Item("CALLAZA_BKST").CALLAZA_p_SboButton.Image = CALLAZA_p_AddOn.CALLAZA_p_ImagesDirectoryPath + "CFL.bmp";

                // Reads the company setting UseMltDims. "N" and "Y" both give the cost-centre list
                // its Active = "Y" filter, and only "Y" keeps the CALLAZA_BKST button that opens
                // the multi-dimension form enabled. Any other value, including an empty one, uses
                // the unfiltered list and disables the button.
                string sEnableMultipleCostCenters = CALLAZA_p_Bussiness.CALLAZA_m_GetOADM("UseMltDims");

                switch (sEnableMultipleCostCenters)
                {
                    case "N":
                        CALLAZA_m_HandleStredisko(true);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BKST", false);
                        break;
                    case "Y":
                        CALLAZA_m_HandleStredisko(true);
                        break;
                    default:
                        CALLAZA_m_HandleStredisko(false);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BKST", false);
                        break;
                }

                // Fills the CTU combo box from the database. Its selected value is what
                // CALLAZA_m_NastavenieUctov later resolves into the hidden account item
                // CALLAZA_ETU1.
                CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items.get_Item("CALLAZA_CTU").CALLAZA_p_SboComboBox, callaza_i_sSelectCTUValidValuesDB, true);
                CALLAZA_m_HandleDodavatelVyrobca("CALLAZA_EDM");
                CALLAZA_m_HandleDodavatelVyrobca("CALLAZA_EVM");
                // Sets up the project choose-from-list. The CHOOSE_FROM_LIST after-action handler
                // copies PrjCode from the chosen row into CALLAZA_EPRJ.
                CALLAZA_m_SetCFL_Item(this.CALLAZA_p_SboForm, "CALLAZA_EPRJ", "CALLAZA_EPRJ", "63", "PrjCode", SAPbouiCOM.BoConditionOperation.co_NOT_EQUAL, "PrjCode", "");

                // Each row of this table names an item in column "Item" and a flag in column
                // "Value". Only rows whose flag is true change anything, so items not listed keep
                // the mandatory setting they already have.
                System.Data.DataTable dtPovinnePolia = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectKartaKMPovinnePoliaZoznam);
                bool bMandatoryStatus = false;
                string sItemUID = "";
                string sErrorMessage = "";

                foreach (DataRow drPovinnePolia in dtPovinnePolia.Rows)
                {
                    // bool.Parse accepts only "True" or "False" (any case, surrounding spaces
                    // allowed). Any other text, such as "1", throws a FormatException, which
                    // leaves this method.
                    bMandatoryStatus = bool.Parse(drPovinnePolia["Value"].ToString());

                    if (bMandatoryStatus)
                    {
                        sItemUID = drPovinnePolia["Item"].ToString();
                        // The caption is read from the matching label, whose UID is the item UID
                        // with "CALLAZA_E" replaced by "CALLAZA_L". Example: "CALLAZA_ENM" gives
                        // "CALLAZA_LNM". A mandatory item without such a label fails here.
                        sErrorMessage = CALLAZA_p_Items.get_Item(sItemUID.Replace("CALLAZA_E", "CALLAZA_L")).CALLAZA_p_SboStaticText.Caption;
                        CALLAZA_p_Items.get_Item(sItemUID).CALLAZA_p_Mandatory = bMandatoryStatus;
                        // The message used by the base mandatory check is the label caption plus
                        // ":". The label then gets "*", so a label "Name" yields the message
                        // "Name:" and the caption "Name*".
                        CALLAZA_p_Items.get_Item(sItemUID).CALLAZA_p_MandatoryErrMsg = sErrorMessage + ":";
                        CALLAZA_p_Items.get_Item(sItemUID.Replace("CALLAZA_E", "CALLAZA_L")).CALLAZA_p_SboStaticText.Caption = sErrorMessage + "*";
                    }
                }

                // Branch fields are shown and filled only when the business layer reports branches
                // as enabled. Otherwise they are hidden and their mandatory flag and message are
                // cleared, so a hidden empty combo box cannot block saving.
                if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    CALLAZA_p_Items.get_Item("CALLAZA_LBPL").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.get_Item("CALLAZA_CBPL").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items.get_Item("CALLAZA_CBPL").CALLAZA_p_SboComboBox, callaza_i_sSelectZoznamPobociek, false);
                }
                else
                {
                    CALLAZA_p_Items.get_Item("CALLAZA_LBPL").CALLAZA_p_SboItem.Visible = false;
                    CALLAZA_p_Items.get_Item("CALLAZA_CBPL").CALLAZA_p_SboItem.Visible = false;
                    CALLAZA_p_Items.get_Item("CALLAZA_CBPL").CALLAZA_p_Mandatory = false;
                    CALLAZA_p_Items.get_Item("CALLAZA_CBPL").CALLAZA_p_MandatoryErrMsg = "";
                }

                CALLAZA_p_Items.get_Item("CALLAZA_LVK").CALLAZA_p_SboItem.ForeColor = Color.Red.R | Color.Red.G | Color.Red.B;
                // The warning label is visible only when CALLAZA_EDVM has a value. Every
                // navigation and save path repeats this, because loading other values does not
                // update it.
                CALLAZA_p_Items.get_Item("CALLAZA_LVK").CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items.get_Item("CALLAZA_EDVM").CALLAZA_p_ValueConverted != "" ? true : false);

                // The form ends in OK mode, so the values just loaded do not count as user edits.
                CALLAZA_m_ModeOk();
            }
            catch (Exception e)
            {
                throw (e);
            }
        }
        #endregion
        #region CALLAZA_m_GetInventarneCislo - metoda na vygenerovanie inventarneho cisla
        /// <summary>
        /// Asks the database for the next inventory number for the given flag. The procedure name
        /// is built from the add-on prefix and code: a prefix P and code C give
        /// "sp_PC_GetINVCislo".
        /// </summary>
        private string CALLAZA_m_GetInventarneCislo(string callaza_a_sKM_Flag)
        {
            string sReturn = "";

            try
            {
                ArrayList alArguments = new ArrayList();
                alArguments.Add(callaza_a_sKM_Flag);

                CALLAZA_ResultSP clsResult = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo", alArguments);

                if (!clsResult.CALLAZA_p_IsError && !clsResult.CALLAZA_p_IsResultTableNullRows)
                {
                    // The number is taken from the third column of the first result row. Other
                    // rows and columns are ignored.
                    sReturn = clsResult.CALLAZA_p_ResultTable.Rows[0][2].ToString();
                }
                else
                {
                    // On an error or an empty result the user sees the procedure's error text and
                    // the method returns "", so the new card starts with an empty inventory
                    // number.
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (Exception e)
            {
                throw (e);
            }

            return sReturn;
        }
        #endregion
        #region CALLAZA_m_PridajKartuMajetku - metoda na pridanie dokladu do karty majetku
        /// <summary>
        /// Saves a card in add mode. The row already exists because
        /// CALLAZA_m_RecordAdd_BeforeActionFALSE established it, so this is an update that adds
        /// status "1". It is called from the ITEM_PRESSED after-action for item "1". It leaves
        /// callaza_i_bUpdateOK false on any failed check, and the caller then cancels the event.
        /// </summary>
        private void CALLAZA_m_PridajKartuMajetku()
        {
            callaza_i_bUpdateOK = false;
            string sErrorMessage = "";
            // CTU counts as mandatory only while it has a value. CALLAZA_m_NastavenieUctov then
            // resolves an account only for a filled combo box and just clears CALLAZA_ETU1 for an
            // empty one.
            CALLAZA_p_Items.get_Item("CALLAZA_CTU").CALLAZA_p_Mandatory = (CALLAZA_p_Items.get_Item("CALLAZA_CTU").CALLAZA_p_ValueConverted != "" ? true : false);

            // The checks run in a fixed order: account resolution, mandatory items, EOCM not
            // negative, EMNOZ greater than zero. The first one that fails shows its message and
            // returns without writing anything.
            if (CALLAZA_m_NastavenieUctov(out sErrorMessage))
            {
                if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out sErrorMessage))
                {
                    
                    string sOCM = CALLAZA_p_Items.get_Item("CALLAZA_EOCM").CALLAZA_p_ValueConverted;

                    // Example: EOCM "0" passes and "-5" fails with message _02. EMNOZ "1" passes
                    // and "0" fails with message _01.
                    if ((CALLAZA_m_ParseDecimal(sOCM) >= 0))
                    {
                        if (CALLAZA_m_ParseInt(CALLAZA_p_Items.get_Item("CALLAZA_EMNOZ").CALLAZA_p_ValueConverted) > 0)
                        {
                            // Status "1" is added only for this write, on top of the changed
                            // items. The establish step wrote "0", so this write marks the card as
                            // completed.
                            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_STAT", callaza_i_sUserTableName, "U_CALLAZA_STAT", "1");
                            // Only items flagged as changed, plus the additive values, are written
                            // to the row identified by the primary key item.
                            CALLAZA_RecordResult clsResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_Items.CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);

                            if (clsResult.CALLAZA_p_IsError)
                            {
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                return;
                            }

                            callaza_i_bUpdateOK = true;
                            // The additive values are cleared after success so that STAT is not
                            // sent again by a later save.
                            CALLAZA_p_AdditiveValues.Clear();

                            CALLAZA_m_ModeOk();
                            CALLAZA_m_SwitchToolBarIcons(true, true, true, true, true, true, true);
                            // The data supply is reloaded before the move so it includes the saved
                            // row. The form then shows the last record of the refreshed supply,
                            // with updates frozen to avoid flicker.
                            CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();

                            CALLAZA_p_SboForm.Freeze(true);
                            CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();
                            CALLAZA_p_Items.get_Item("CALLAZA_LVK").CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items.get_Item("CALLAZA_EDVM").CALLAZA_p_ValueConverted != "" ? true : false);
                            CALLAZA_p_SboForm.Freeze(false);
                            CALLAZA_p_SboForm.Update();

                            return;
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PridajKartuMajetku_01");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            return;
                        }
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PridajKartuMajetku_02");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        return;
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1, "", "", "");
                    return;
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1, "", "", "");
                return;
            }
        }
        #endregion
        #region CALLAZA_m_HandleDoklady - metoda na nacitanie matrixu na zalozke Doklady
        /// <summary>
        /// Reloads the documents matrix for the current card. Nothing happens when no card is
        /// loaded. It runs each time the documents tab is pressed.
        /// </summary>
        private void CALLAZA_m_HandleDoklady()
        {
            if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
            {
                CALLAZA_Matrix clsMatrix = CALLAZA_p_Matrixes.get_Item("CALLAZA_MDOK");
                clsMatrix.CALLAZA_m_Clear();
                CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(clsMatrix);
                CALLAZA_p_SboForm.Freeze(true);
                // Every "callaza_parameter" in the query becomes the primary key value with single
                // quotes doubled, so a value O'1 is inserted as O''1 and stays one SQL string
                // literal.
                string sSelectMatrixFromDataSupply = callaza_i_sKM_SelectDoklady.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value.Replace("'", "''"));
                clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(sSelectMatrixFromDataSupply);
                clsMatrix.CALLAZA_m_SelectionModeAuto();
                clsMatrix.CALLAZA_m_Update();
                CALLAZA_p_SboForm.Freeze(false);
            }
        }
        #endregion
        #region CALLAZA_m_HandleAktivnyMajetok - metoda na nacitanie matrixu AKTIVNY MAJETOK
        /// <summary>
        /// Fills the active-assets matrix from its fixed query, which has no placeholders. It runs
        /// when option CALLAZA_OPMA is pressed.
        /// </summary>
        private void CALLAZA_m_HandleAktivnyMajetok()
        {
            CALLAZA_Matrix clsMatrix = CALLAZA_p_Matrixes.get_Item("CALLAZA_MPMA");
            clsMatrix.CALLAZA_m_Clear();
            CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(clsMatrix);
            CALLAZA_p_SboForm.Freeze(true);
            clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_i_sKM_SelectAktivny);
            clsMatrix.CALLAZA_m_SelectionModeAuto();
            clsMatrix.CALLAZA_m_Update();
            CALLAZA_p_SboForm.Freeze(false);
        }
        #endregion
        #region CALLAZA_m_HandleVyradenyMajetok - metoda na nacitanie matrixu VYRADENY MAJETOK
        /// <summary>
        /// Same steps as the active-assets load, for matrix CALLAZA_MPMV with the retired-assets
        /// query. It runs on option CALLAZA_OPMV.
        /// </summary>
        private void CALLAZA_m_HandleVyradenyMajetok()
        {
            CALLAZA_Matrix clsMatrix = CALLAZA_p_Matrixes.get_Item("CALLAZA_MPMV");
            clsMatrix.CALLAZA_m_Clear();
            CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(clsMatrix);
            CALLAZA_p_SboForm.Freeze(true);
            clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_i_sKM_SelectVyradeny);
            clsMatrix.CALLAZA_m_SelectionModeAuto();
            clsMatrix.CALLAZA_m_Update();
            CALLAZA_p_SboForm.Freeze(false);
        }
        #endregion
        #region CALLAZA_m_HandleVsetokMajetok - metoda na nacitanie matrixu VSETOK MAJETOK
        /// <summary>
        /// Same steps again, for matrix CALLAZA_MPMX with the query for all assets. It runs on
        /// option CALLAZA_OPMX.
        /// </summary>
        private void CALLAZA_m_HandleVsetokMajetok()
        {
            CALLAZA_Matrix clsMatrix = CALLAZA_p_Matrixes.get_Item("CALLAZA_MPMX");
            clsMatrix.CALLAZA_m_Clear();
            CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(clsMatrix);
            CALLAZA_p_SboForm.Freeze(true);
            clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_i_sKM_SelectVsetok);
            clsMatrix.CALLAZA_m_SelectionModeAuto();
            clsMatrix.CALLAZA_m_Update();
            CALLAZA_p_SboForm.Freeze(false);
        }
        #endregion
        #region CALLAZA_m_HandleLinkedButtons - metoda spracuje udalost vyvolanu na linkovanych tlacidlach
        /// <summary>
        /// Handles the two link buttons. The button's LinkTo names the edit item whose value is
        /// stored before the matching child form is created.
        /// </summary>
        private void CALLAZA_m_HandleLinkedButtons(string callaza_a_sItemUID)
        {
            string sLinkedItem = CALLAZA_p_Items.get_Item(callaza_a_sItemUID).CALLAZA_p_LinkTo;
            // The value comes from the item this button links to. The opened form reads it through
            // CALLAZA_p_ValueOfLinkedTo.
            callaza_i_sValueOfLinkedTo = CALLAZA_p_Items.get_Item(sLinkedItem).CALLAZA_p_Value;

            // Only CALLAZA_NKUM and CALLAZA_NKOZ open a form. Any other UID only updates
            // callaza_i_sValueOfLinkedTo.
            switch (callaza_a_sItemUID)
            {
                case "CALLAZA_NKUM":
                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUMG", this);
                    break;
                case "CALLAZA_NKOZ":
                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZOZ", this);
                    break;
            }
        }
        #endregion
        #region CALLAZA_m_AktualizujKartuMajetku - metoda na aktualizovanie karty majetku
        /// <summary>
        /// Saves a card in update mode. It is called from the ITEM_PRESSED before-action for item
        /// "1". The checks are the same as for adding, and a failure leaves callaza_i_bUpdateOK
        /// false so the click is cancelled.
        /// </summary>
        private void CALLAZA_m_AktualizujKartuMajetku()
        {
            try
            {
                callaza_i_bUpdateOK = false;
                string sErrorMessage = "";
                CALLAZA_p_Items.get_Item("CALLAZA_CTU").CALLAZA_p_Mandatory = (CALLAZA_p_Items.get_Item("CALLAZA_CTU").CALLAZA_p_ValueConverted != "" ? true : false);

                if (CALLAZA_m_NastavenieUctov(out sErrorMessage))
                {
                    if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out sErrorMessage))
                    {
                        if (CALLAZA_m_ParseDecimal(CALLAZA_p_Items.get_Item("CALLAZA_EOCM").CALLAZA_p_ValueConverted) >= 0)
                        {
                            if (CALLAZA_m_ParseInt(CALLAZA_p_Items.get_Item("CALLAZA_EMNOZ").CALLAZA_p_ValueConverted) > 0)
                            {
                                //archiv
                                bool bTP_Fail = false;
                                // Archiving happens only when the add-on's change-recording
                                // setting is on. Otherwise the update runs directly, outside any
                                // transaction.
                                if (CALLAZA_p_AddOn.CALLAZA_p_ZaznamenavatZmeny)
                                {
                                    string sArchiveZoznamPlatnosti = "";
                                    ArrayList alArchiveParameters = new ArrayList();

                                    // The archive code depends on which tracked items changed:
                                    // both EKUM and EKOZ give "3", only EKOZ gives "2", only EKUM
                                    // gives "1". Example: editing just EKOZ archives with code
                                    // "2".
                                    if (CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EKUM") && CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EKOZ"))
                                    {
                                        sArchiveZoznamPlatnosti = "3";
                                    }
                                    else if (CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EKOZ"))
                                    {
                                        sArchiveZoznamPlatnosti = "2";
                                    }
                                    else if (CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EKUM"))
                                    {
                                        sArchiveZoznamPlatnosti = "1";
                                    }

                                    // When neither tracked item changed, nothing is archived and
                                    // no transaction is started. The update then runs with
                                    // whatever additive values are already pending.
                                    if (sArchiveZoznamPlatnosti != "")
                                    {
                                        alArchiveParameters.Add(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                                        alArchiveParameters.Add("1");
                                        alArchiveParameters.Add("");
                                        alArchiveParameters.Add(CALLAZA_p_SboCompany.UserSignature.ToString() + ",U_CALLAZA_POH,U_CALLAZA_PPRIZN");
                                        // The pending additive values are replaced by the archive
                                        // code alone, so the update that follows writes
                                        // U_CALLAZA_IAKC together with the changed items.
                                        CALLAZA_p_AdditiveValues.Clear();
                                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKC", callaza_i_sUserTableName, "U_CALLAZA_IAKC", sArchiveZoznamPlatnosti);

                                        // The transaction starts before the archive procedure, so
                                        // the archive row and the card update are committed or
                                        // rolled back together.
                                        CALLAZA_p_SboCompany.StartTransaction();

                                        CALLAZA_ResultSP clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_Archivacia", alArchiveParameters);
                                        if (clsResultSP.CALLAZA_p_IsError)
                                        {
                                            bTP_Fail = true;
                                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                        }
                                    }
                                }
                                // The card update is skipped when archiving failed, and the open
                                // transaction is then rolled back in the finally block.
                                if (!bTP_Fail)
                                {
                                    CALLAZA_RecordResult clsUpdateResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_Items.CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);
                                    if (clsUpdateResult.CALLAZA_p_IsError)
                                    {
                                        bTP_Fail = true;
                                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsUpdateResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                    }
                                    else
                                    {
                                        callaza_i_bUpdateOK = true;
                                    }
                                }
                                // Commits only when a transaction is open and both steps
                                // succeeded. Any other open transaction is rolled back by the
                                // finally block.
                                if (CALLAZA_p_SboCompany.InTransaction && !bTP_Fail)
                                {
                                    CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                                }

                                if (!bTP_Fail)
                                {
                                    // The data supply is refreshed first so that
                                    // RefreshCurrentItemsValues reloads the current card from the
                                    // saved data. The warning label is then reset from the new
                                    // CALLAZA_EDVM value.
                                    CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();

                                    CALLAZA_p_SboForm.Freeze(true);
                                    CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshCurrentItemsValues();
                                    CALLAZA_p_Items.get_Item("CALLAZA_LVK").CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items.get_Item("CALLAZA_EDVM").CALLAZA_p_ValueConverted != "" ? true : false);
                                    CALLAZA_p_SboForm.Freeze(false);
                                    CALLAZA_p_SboForm.Update();

                                    CALLAZA_m_SwitchToolBarIcons(true, true, true, true, true, true, true);
                                }
                            }
                            else
                            {
                                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujKartuMajetku_01");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujKartuMajetku_02");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1, "", "", "");
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1, "", "", "");
                }
                return;
            }
            catch (Exception e)
            {
                // Errors are shown and not rethrown. callaza_i_bUpdateOK stays false, so the
                // caller cancels the save event.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujKartuMajetku():: " + e.Message, 1, "", "", "");
                return;
            }
            finally 
            {
                // Runs on every exit, including the early return and caught exceptions, so a
                // transaction is never left open after this method.
                if (CALLAZA_p_SboCompany.InTransaction) { CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack); }
            }
        }
        #endregion
        #region CALLAZA_m_HandleUmiestnenie - metoda spracuje udalost vyvolanu na tlacidle Umiestnenie
        /// <summary>
        /// Opens the location form with this form as parent. It runs for button CALLAZA_BUM.
        /// </summary>
        private void CALLAZA_m_HandleUmiestnenie()
        {
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUMG", this);
        }
        #endregion
        #region CALLAZA_m_HandleZodpovednaOsoba - metoda spracuje udalost vyvolanu na tlacidle Zodpovedna osoba
        /// <summary>
        /// Opens the responsible-person form with this form as parent. It runs for button
        /// CALLAZA_BOZ.
        /// </summary>
        private void CALLAZA_m_HandleZodpovednaOsoba()
        {
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZOZ", this);
        }
        #endregion
        #region CALLAZA_m_HandlePridajDoklad - metoda spracuje udalost vyvolanu na tlacidle +Pridaj doklad
        /// <summary>
        /// Stores the current card's ID, inventory number and a pressed flag before creating the
        /// add-document form, which can read them through CALLAZA_p_IDMajetok,
        /// CALLAZA_p_InventarneCislo and CALLAZA_p_PressedPridajDoklad.
        /// </summary>
        private void CALLAZA_m_HandlePridajDoklad()
        {
            callaza_i_sIDMajetok = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
            callaza_i_sInventarneCislo = CALLAZA_p_Items.get_Item("CALLAZA_EIC").CALLAZA_p_Value;
            callaza_i_bPressed_PridajDoklad = true;
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPKMD", this);
        }
        #endregion
        #region CALLAZA_m_HandleMatrixSelection - nacitanie karty dokladu po vybere na matrixe
        /// <summary>
        /// Loads the card picked by a double-click in one of the three asset matrices. Only the
        /// first selected row is used, and the handler relies on the double-click having selected a
        /// row.
        /// </summary>
        private void CALLAZA_m_HandleMatrixSelection(ItemEvent pVal)
        {
            ArrayList alSelectedRows = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixSelectedRows(this.CALLAZA_p_SboForm, pVal.ItemUID);
            int iSelectedRow = (int)alSelectedRows[0];

            // Column Col6 of these matrices holds the asset ID that is compared with the primary
            // key column of the data supply.
            callaza_i_sIDMajetok = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(CALLAZA_p_SboForm, pVal.ItemUID, "Col6", iSelectedRow);
            
            // Linear search of the loaded data supply. If no row has that ID the form is left
            // unchanged. Otherwise that row's values are shown and the loop stops.
            foreach (CALLAZA_Row clsRow in CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply.CALLAZA_p_Rows)
            {
                if (clsRow.CALLAZA_p_Columns[CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ItemUID].CALLAZA_p_Value == callaza_i_sIDMajetok)
                {
                    CALLAZA_p_SboForm.Freeze(true);
                    CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(clsRow.CALLAZA_p_Index);
                    CALLAZA_p_SboForm.Freeze(false);
                    CALLAZA_p_SboForm.Update();
                    break;
                }
            }
        }
        #endregion
        #region CALLAZA_m_ResetMatrixes - vynulovanie matrixov
        /// <summary>
        /// Clears the three option items and only the active-assets matrix CALLAZA_MPMA, then sets
        /// its enabled state. It is public and is called after load, delete, duplicate, add and
        /// refresh.
        /// </summary>
        public void CALLAZA_m_ResetMatrixes()
        {
            CALLAZA_p_Items.get_Item("CALLAZA_OPMA").CALLAZA_p_Value = "";
            CALLAZA_p_Items.get_Item("CALLAZA_OPMV").CALLAZA_p_Value = "";
            CALLAZA_p_Items.get_Item("CALLAZA_OPMX").CALLAZA_p_Value = "";
            CALLAZA_p_Matrixes.get_Item("CALLAZA_MPMA").CALLAZA_m_Clear();
            CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable("CALLAZA_MPMA");
        }
        #endregion
        #region CALLAZA_m_AktivaciaImportMajetku - metoda na aktivaciu vybraneho aktiva importovaneho z exportu
        /// <summary>
        /// Activates an imported asset after the user confirms, then reloads the form. Errors from
        /// the procedure are shown; exceptions propagate.
        /// </summary>
        private void CALLAZA_m_AktivaciaImportMajetku(string callaza_a_sMajetokID)
        {
            try
            {
                // The localized text holds message, first button and second button separated by
                // "%". The last segment is cut off first, then the one before it. Each "#" becomes
                // "&". Example: "Activate?%Yes%No" gives message "Activate?", first button "Yes",
                // second button "No".
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktivaciaImportMajetku_01");
                string sCaption = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                
                string sButtonCaption = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                // MessageBox returns the 1-based number of the pressed button, so only the first
                // button starts the activation.
                int iReturnValue = CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, sButtonCaption, sCaption, "");

                if (iReturnValue == 1)
                {
                    ArrayList alArguments = new ArrayList();
                    alArguments.Add(callaza_a_sMajetokID);
                    alArguments.Add(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);

                    // The procedure gets the asset ID and the add-on code. Its name is built the
                    // same way as the other procedure names in this form.
                    CALLAZA_ResultSP clsResult = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_AktivaciaImportMajetku", alArguments);

                    if (clsResult.CALLAZA_p_IsError)
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    }
                    else
                    {
                        // The form is reloaded before the success message so the user sees the
                        // activated state behind it.
                        CALLAZA_m_RefreshForm();
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktivaciaImportMajetku_02");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
            }
            catch (Exception e)
            {
                throw (e);
            }
        }
        #endregion
        #region CALLAZA_m_RefreshForm - metoda na obnovenie hodnot na formulari po aktivacii importu
        /// <summary>
        /// Reloads the data supply and the current card, clears the asset matrices, and joins the
        /// numbered cost-centre items back into CALLAZA_EKST. It is used after import activation
        /// and by the refresh menu.
        /// </summary>
        private void CALLAZA_m_RefreshForm()
        {
            CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
            CALLAZA_m_ResetMatrixes();

            CALLAZA_p_SboForm.Freeze(true);
            CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshCurrentItemsValues();
            // Joining after the item refresh rebuilds CALLAZA_EKST from the numbered items
            // CALLAZA_EKST1, CALLAZA_EKST2 and so on, replacing the value that was just loaded
            // into it.
            CALLAZA_m_HandleStrediska(false);
            CALLAZA_p_Items.get_Item("CALLAZA_LVK").CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items.get_Item("CALLAZA_EDVM").CALLAZA_p_ValueConverted != "" ? true : false);
            CALLAZA_p_SboForm.Freeze(false);
            CALLAZA_p_SboForm.Update();
        }
        #endregion
        #region CALLAZA_m_HandleStredisko - metoda na spravovanie poľa Stredisko v závislosti od hodnoty v nastaveniach SAP
        /// <summary>
        /// Enables CALLAZA_EKST and sets its choose-from-list on OcrCode. true restricts the list
        /// with Active = "Y". false only requires OcrCode to differ from "", which leaves the list
        /// unfiltered.
        /// </summary>
        private void CALLAZA_m_HandleStredisko(bool callaza_a_bActive)
        {
            try
            {
                CALLAZA_m_SwitchItemEnable("CALLAZA_EKST", true);
                if (callaza_a_bActive)
                {
                    CALLAZA_m_SetCFL_Item(this.CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode", SAPbouiCOM.BoConditionOperation.co_EQUAL, "Active", "Y");
                }
                else
                {
                    CALLAZA_m_SetCFL_Item(this.CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode", SAPbouiCOM.BoConditionOperation.co_NOT_EQUAL, "OcrCode", "");
                }
            }
            catch (Exception e)
            {
                throw new System.Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleStredisko:: " + e.Message);
            }
        }
        #endregion
        #region CALLAZA_m_HandleStrediska - metoda na rozdelenie obsahu policka Stredisko do riadkov matrixu alebo zlucenie
        /// <summary>
        /// Converts between the combined CALLAZA_EKST value and the numbered items CALLAZA_EKST1,
        /// CALLAZA_EKST2 and so on. true splits on ";" and false joins with ";".
        /// </summary>
        public void CALLAZA_m_HandleStrediska(bool callaza_a_sRozdelenie)
        {
            try
            {
                string sSource = "";

                // The counter starts at 1, and both loops stop at the first numbered item that
                // does not exist on the form.
                sbyte i = 1;

                if (callaza_a_sRozdelenie)
                {
                    sSource = CALLAZA_p_Items.get_Item("CALLAZA_EKST").CALLAZA_p_Value;
                    i = 1;

                    // Split example with items 1 to 3 and source "A;B": EKST1 gets "A" and the
                    // source becomes "B"; EKST2 gets "B" and the source becomes ""; EKST3 gets "".
                    // Segments beyond the last numbered item are dropped.
                    while (CALLAZA_p_Items.CALLAZA_m_Contains("CALLAZA_EKST" + i.ToString()))
                    {
                        int iIndex = sSource.IndexOf(";");
                        // With no ";" left, the whole remaining text is one segment. This also
                        // covers an empty source, which gives an empty value.
                        iIndex = iIndex < 0 ? sSource.Length : iIndex;
                        CALLAZA_p_Items.get_Item("CALLAZA_EKST" + i.ToString()).CALLAZA_p_Value = sSource.Substring(0, iIndex);
                        sSource = sSource.Remove(0, iIndex);

                        if (sSource != "")
                        {
                            // Removes the ";" that ended the segment just taken. It only runs when
                            // text is left, so Remove never works on an empty string.
                            sSource = sSource.Remove(0, 1);
                        }

                        i++;
                    }
                }
                else
                {
                    i = 1;

                    while (CALLAZA_p_Items.CALLAZA_m_Contains("CALLAZA_EKST" + i.ToString()))
                    {
                        // Join example: EKST1 "A", EKST2 "B", EKST3 "" give "A;B;;", and TrimEnd
                        // turns that into "A;B". Only trailing empties are dropped, so EKST1 ""
                        // with EKST2 "B" gives ";B".
                        sSource += CALLAZA_p_Items.get_Item("CALLAZA_EKST" + i.ToString()).CALLAZA_p_Value + ";";
                        i++;
                    }

                    CALLAZA_p_Items.get_Item("CALLAZA_EKST").CALLAZA_p_Value = sSource.TrimEnd(';');
                }
            }
            catch (Exception e)
            {
                throw new System.Exception(CALLAZA_p_FormName + ".CALLAZA_m_PridajKodMenyItems:: " + e.Message);
            }
        }
        #endregion
        #region CALLAZA_m_NastavenieUctov - metoda na nastavenie uctov podla nastaveni v SAP
        /// <summary>
        /// Fills each hidden account item from its visible source item and returns false with a
        /// message when a required account cannot be resolved. Exceptions are caught and returned
        /// as message text, so callers only see false.
        /// </summary>
        private bool CALLAZA_m_NastavenieUctov(out string callaza_a_sErrorMessage)
        {
            bool bReturnValue = false;
            callaza_a_sErrorMessage = "";

            // Each row pairs a target item (column 0) with its source item (column 1). Length
            // counts all cells of the 2D array, so Length / 2 is the number of rows, 1 here.
            string[,] sAccountItems = { { "CALLAZA_ETU1", "CALLAZA_CTU" }};

            Hashtable htItems = new Hashtable();

            try
            {
                //vynulovanie policok
                for (int i = 0; i < (sAccountItems.Length / 2); i++)
                {
                    // The target is cleared first, so when the source is not mandatory the target
                    // stays empty instead of keeping an older account.
                    CALLAZA_p_Items.get_Item(sAccountItems[i, 0]).CALLAZA_p_Value = "";

                    //ziskanie poloziek, ktore su povinne
                    if (CALLAZA_p_Items.get_Item(sAccountItems[i, 1]).CALLAZA_p_Mandatory)
                    {
                        // Only mandatory sources are collected. Callers make CTU mandatory only
                        // when it has a value, so an empty CTU leads to the success branch with
                        // CALLAZA_ETU1 blank.
                        htItems.Add(sAccountItems[i, 1], "");
                    }
                }

                //ak ostali povinne iteme dostaneme hodnoty uctu, inak preskakujeme (tj. uzivatel "vycisti" policka)
                if (htItems.Count > 0)
                {
                    //ak je nastavene zobrazovanie na segmentovane, replacujeme tam zaklad
                    if (CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation)
                    {
                        //logika: pre kazdu mapu, ktora je povinna a ma doplnenu hodnotu sa robi unia, ak je nulova druha unia uz nebude vykonavana
                        callaza_i_sSelectAcctCodePreSegmentovane = callaza_i_sSelectAcctCodePreSegmentovane.Replace("callaza_ActSep", CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator);
                        // With account segmentation on, the account is looked up in the database.
                        // One partial select is built for each mandatory source and they are
                        // chained with " UNION ", so two sources would give "q1 UNION q2". The
                        // separator placeholder is replaced into the stored field itself.
                        string sSelect = "";
                        string sPartialSQL = "";
                        string sUnion = "";

                        for (int i = 0; i < (sAccountItems.Length / 2); i++)
                        {
                            if (htItems.ContainsKey(sAccountItems[i, 1]))
                            {
                                // The source value, with single quotes doubled, replaces
                                // "callaza_ItemINValue", and the target UID replaces
                                // "callaza_ItemUIDOut", so each result row names the item it
                                // belongs to.
                                sPartialSQL = sUnion + callaza_i_sSelectAcctCodePreSegmentovane.Replace("callaza_ItemINValue", CALLAZA_p_Items.get_Item(sAccountItems[i, 1]).CALLAZA_p_Value.Replace("'", "''"));
                                sPartialSQL = sPartialSQL.Replace("callaza_ItemUIDOut", sAccountItems[i, 0]);
                                sSelect += sPartialSQL;
                                sUnion = " UNION ";
                            }
                        }

                        System.Data.DataTable dtAccPreSeg = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSelect);

                        //kontrola, ak je zaznamenany ucet, resp. ucty prisposobime udaje, inak message
                        if (dtAccPreSeg != null)
                        {
                            // The result must have exactly one row per mandatory source. Any other
                            // count, or a null table, gives the _01 message and returns false.
                            if (dtAccPreSeg.Rows.Count == htItems.Count)
                            {
                                for (int i = 0; i < (sAccountItems.Length / 2); i++)
                                {
                                    if (htItems.ContainsKey(sAccountItems[i, 1]))
                                    {
                                        // Picks the row whose ItemUID column equals the target UID
                                        // and copies its AcctCode into the target item.
                                        CALLAZA_p_Items.get_Item(sAccountItems[i, 0]).CALLAZA_p_Value = dtAccPreSeg.Select("ItemUID='" + sAccountItems[i, 0] + "'")[0]["AcctCode"].ToString();
                                    }
                                }
                                
                                bReturnValue = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
                            }
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
                        }
                    }
                    else
                    {
                        //rovnake, kedze netreba selectovat vsetky ucty naraz (nie su segmentovane)
                        for (int i = 0; i < (sAccountItems.Length / 2); i++)
                        {
                            // Without segmentation the source value is copied unchanged. This copy
                            // runs for every pair, not only the mandatory ones.
                            CALLAZA_p_Items.get_Item(sAccountItems[i, 0]).CALLAZA_p_Value = CALLAZA_p_Items.get_Item(sAccountItems[i, 1]).CALLAZA_p_Value;
                        }

                        bReturnValue = true;
                    }
                }
                else
                {
                    // Nothing is mandatory, so the method succeeds with the targets already
                    // cleared.
                    bReturnValue = true;
                }
            }
            catch (Exception e)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_NastavenieUctov: " + e.Message;
            }

            return bReturnValue;
        }
        #endregion
        #region CALLAZA_m_HandleDodavatelVyrobca - metoda na handlovanie elementov typu Obchodny partner
        /// <summary>
        /// Sets the choose-from-list for a business-partner item, with CardCode as alias and a
        /// condition on CardType with value "S". It is called for CALLAZA_EDM and CALLAZA_EVM.
        /// </summary>
        private void CALLAZA_m_HandleDodavatelVyrobca(string callaza_a_sItem)
        {
            try
            {
                CALLAZA_m_SetCFL_Item(this.CALLAZA_p_SboForm, callaza_a_sItem, callaza_a_sItem, "2", "CardCode", SAPbouiCOM.BoConditionOperation.co_NOT_NULL, "CardType", "S");
            }
            catch (Exception e)
            {
                throw new System.Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleDodavatelVyrobca:: " + e.Message);
            }
        }
        #endregion
        #region CALLAZA_m_HandlePrilohy - metoda na nacitanie matrixu PRILOHY
        /// <summary>
        /// Reloads the attachments matrix CALLAZA_MPR for the current card, using the same quote
        /// doubling as the documents matrix. It does nothing when no card is loaded.
        /// </summary>
        private void CALLAZA_m_HandlePrilohy()
        {
            if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
            {
                CALLAZA_Matrix clsMatrix = CALLAZA_p_Matrixes.get_Item("CALLAZA_MPR");
                clsMatrix.CALLAZA_m_Clear();
                CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(clsMatrix);
                CALLAZA_p_SboForm.Freeze(true);
                string sSelectMatrixFromDataSupply = this.callaza_i_sSelectPrilohy.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value.Replace("'", "''"));
                clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(sSelectMatrixFromDataSupply);
                clsMatrix.CALLAZA_m_SelectionModeAuto();
                clsMatrix.CALLAZA_m_Update();
                CALLAZA_p_SboForm.Freeze(false);
            }
        }
        #endregion
        #region CALLAZA_m_PridajPrilohu - metoda na spracovanie udalosti vyvolanej na editboxe PRILOHA (kliknutie na tlacidlo +)
        /// <summary>
        /// Opens the attachment form for the current card. It is reached from the row-add menu when
        /// the form's active matrix setting is CALLAZA_MPR.
        /// </summary>
        private void CALLAZA_m_PridajPrilohu()
        {
            try
            {
                callaza_i_sIDMajetok = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZPR", this);
            }
            catch (Exception e)
            {
                throw new System.Exception(CALLAZA_p_FormName + ".CALLAZA_m_PridajPrilohu :: " + e.Message);
            }
        }
        #endregion
        #region CALLAZA_m_OtvorPrilohu - metoda na otvorenie prilohy z matrixu PRILOHY
        /// <summary>
        /// Opens an attachment with an external program chosen by its type. PRCol4 holds the path
        /// and PRCol5 the file type.
        /// </summary>
        private void CALLAZA_m_OtvorPrilohu(int callaza_a_iRow)
        {
            try
            {
                CALLAZA_Matrix clsMatrix = CALLAZA_p_Matrixes.get_Item("CALLAZA_MPR");
                string sZdrojPrilohy = clsMatrix.CALLAZA_m_GetCellValue("PRCol4", callaza_a_iRow);

                // The type is upper-cased, so "pdf" and "PDF" both match. A type with no matching
                // case shows message _06 and opens nothing.
                switch (clsMatrix.CALLAZA_m_GetCellValue("PRCol5", callaza_a_iRow).ToUpper())
                {
                    case "PDF":
                        try
                        {
                            // The path is wrapped in double quotes so a path with spaces reaches
                            // the program as one argument. If the first viewer cannot be started,
                            // a second one is tried before message _01.
                            Process.Start("AcroRd32.exe", "\"" + sZdrojPrilohy + "\"");
                        }
                        catch
                        {
                            try
                            {
                                Process.Start("Acrobat.exe", "\"" + sZdrojPrilohy + "\"");
                            }
                            catch
                            {
                                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_01");
                                CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        break;
                    case "XLS":
                    case "XLSX":
                        try
                        {
                            Process.Start("EXCEL.exe", "\"" + sZdrojPrilohy + "\"");
                        }
                        catch
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_02");
                            CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                        break;
                    case "TXT":
                        try
                        {
                            Process.Start("notepad.exe", "\"" + sZdrojPrilohy + "\"");
                        }
                        catch
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_03");
                            CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                        break;
                    case "JPG":
                    case "JPEG":
                    case "GIF":
                    case "BMP":
                    case "PNG":
                    case "TIF":
                        try
                        {
                            Process.Start("mspaint.exe", "\"" + sZdrojPrilohy + "\"");
                        }
                        catch
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_04");
                            CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                        break;
                    case "DOC":
                    case "DOCX":
                        try
                        {
                            Process.Start("WINWORD.exe", "\"" + sZdrojPrilohy + "\"");
                        }
                        catch
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_05");
                            CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                        break;
                    default:
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_06");
                        CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        break;
                }
            }
            catch (Exception e)
            {
                throw new System.Exception(CALLAZA_p_FormName + ".CALLAZA_m_OtvorPrilohu:: " + e.Message);
            }
        }
        #endregion
        #region CALLAZA_m_ExistPrimaryKey - metoda na kontrolu, ci existuje hodnota v polo PrimaryKeyItem (t.j. CALLAZA_EEM@)
        /// <summary>
        /// Returns true when the primary key item has a value. Otherwise it returns false and sets
        /// message _01 for the caller to show.
        /// </summary>
        private bool CALLAZA_m_ExistPrimaryKey(out string callaza_a_sErrorMessage)
        {
            bool bReturnValue = false;

            if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value == "")
            {
                callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ExistPrimaryKey_01");
            }
            else
            {
                bReturnValue = true;
                callaza_a_sErrorMessage = "";
            }

            return bReturnValue;
        }
        #endregion
        #region CALLAZA_m_VymazKartuMajetku - metoda na vymazanie karty majetku
        /// <summary>
        /// Runs the delete procedure with the asset ID, a level, a foreign key and an empty fourth
        /// argument. It returns the localized success text only when the procedure reports no
        /// error, and "" otherwise.
        /// </summary>
        private string CALLAZA_m_VymazKartuMajetku(int callaza_a_sMajetokID, string callaza_a_sLevel, int callaza_loc_sFK)
        {
            string sErrorMessage = "";

            try
            {
                ArrayList alArguments = new ArrayList();
                alArguments.Add(callaza_a_sMajetokID);
                alArguments.Add(callaza_a_sLevel);
                alArguments.Add(callaza_loc_sFK);
                alArguments.Add("");
                CALLAZA_ResultSP clsResult = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteKartaMajetku", alArguments);

                if (!clsResult.CALLAZA_p_IsError)
                {
                    sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VymazKartuMajetku_01");
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return sErrorMessage;
        }
        #endregion
        #region CALLAZA_VymazanieKartyMajetku - metoda zabezpecuje vymazanie vsetkych vazieb dokladu
        /// <summary>
        /// Deletes the current card after confirmation and then shows the previous record. With no
        /// card loaded it only shows the missing-key message.
        /// </summary>
        private void CALLAZA_m_VymazanieKartyMajetku()
        {
            string sErrorMessage = "";

            if (CALLAZA_m_ExistPrimaryKey(out sErrorMessage))
            {
                // The confirmation text uses the same "message%button1%button2" format as the
                // import activation, with "#" becoming "&".
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VymazanieKartyMajetku_01");
                string sCaption = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                
                string sButtonCaption = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                int iReturnValue = CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, sButtonCaption, sCaption, "");

                if (iReturnValue == 1)
                {
                    // The primary key is parsed to int and passed with level "1" and foreign key
                    // 0. The returned text is shown even when it is "".
                    string sReturnValue = CALLAZA_m_VymazKartuMajetku(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), "1", 0);
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sReturnValue, 1, "", "", "");

                    CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                    CALLAZA_m_ResetMatrixes();

                    CALLAZA_p_SboForm.Freeze(true);
                    // The first tab is selected before moving, then MovePrevious shows the record
                    // before the deleted one in the reloaded supply, with cost centres joined and
                    // OK mode set.
                    CALLAZA_p_Items.get_Item("CALLAZA_FO").CALLAZA_m_Click();
                    CALLAZA_p_FormDataSupply.CALLAZA_m_MovePrevious();
                    CALLAZA_m_HandleStrediska(false);
                    CALLAZA_m_ModeOk();
                    CALLAZA_p_SboForm.Update();
                    
                    // Item "5" (delete) and CALLAZA_BKK (copy) are turned back on because a saved
                    // card is now displayed.
                    CALLAZA_m_SwitchItemEnable("5", true);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                    CALLAZA_p_Items.get_Item("CALLAZA_LVK").CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items.get_Item("CALLAZA_EDVM").CALLAZA_p_ValueConverted != "" ? true : false);
                    CALLAZA_p_SboForm.Freeze(false);
                    return;
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1, "", "", "");
            }
        }
        #endregion
        #region CALLAZA_m_TlacZmenovyProtokol - metoda na vytlacenie zmenoveho protokolu
        /// <summary>
        /// Prints the change report for the current card on a separate thread. The item-pressed
        /// handler calls it only when a card is loaded.
        /// </summary>
        private void CALLAZA_m_TlacZmenovyProtokol()
        {
            try
            {
                callaza_i_sNameRpt = "InventuraZmenovyProtokol";
                callaza_i_sLocation = "InventuraZmenovyProtokol";

                // The report name, location and parameters are stored in fields because the thread
                // method takes no arguments and reads them when it runs. A new Hashtable is
                // created each time, so earlier parameters are not reused.
                callaza_i_htParams = new Hashtable();
                callaza_i_htParams.Add("@EM", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                callaza_i_htParams.Add("@Jazyk", CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng);
                callaza_i_htParams.Add("Schema@", CALLAZA_p_AddOn.CALLAZA_p_SboCompany.CompanyDB);
                
                Thread tReports = new Thread(CALLAZA_m_ThreadTlac);
                // The apartment state can only be set before Start. An STA thread is the usual
                // requirement for COM and Windows UI components such as a report viewer.
                tReports.SetApartmentState(ApartmentState.STA);
                tReports.Start();
            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_TlacZmenovyProtokol: " + e.Message, 1, "", "", "");
            }
        }
        #endregion
        #region CALLAZA_m_ThreadTlac - metoda na spustenie tlace vo vlastnom threade
        /// <summary>
        /// Runs on the report thread. Any exception is shown in a message box instead of ending the
        /// thread with an unhandled error.
        /// </summary>
        private void CALLAZA_m_ThreadTlac()
        {
            try
            {
                CALLAZA_ReportView clsRV = new CALLAZA_ReportView(CALLAZA_p_AddOn);
                clsRV.CALLAZA_m_ShowReport(callaza_i_sNameRpt, callaza_i_sLocation, callaza_i_htParams);
            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + e.Message, 1, "", "", "");
            }
        }
        #endregion
        #region CALLAZA_m_TlacKartaKM - metoda na vytlacenie Karty majetku 1-60
        /// <summary>
        /// Prints the asset card synchronously. A warning text stays in the status bar while
        /// printing, and the finally block clears it whether printing succeeded or not.
        /// </summary>
        private void CALLAZA_m_TlacKartaKM()
        {
            try
            {
                CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TlacKartaKM_01"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);
                CALLAZA_TlacKartaKM clsTlacKartaKM = new CALLAZA_TlacKartaKM(CALLAZA_p_Bussiness);
                clsTlacKartaKM.CALLAZA_m_TlacKartuKM(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
            }
        }
        #endregion
        #region CALLAZA_m_DuplikaciaKopia - metoda na duplikaciu karty majetku
        /// <summary>
        /// Creates a new card as a copy of the current one and leaves the form in add mode showing
        /// the copied values. The result is true in every path that returns normally, including a
        /// failed establish and a failed demo check; only an exception prevents a return.
        /// </summary>
        private bool CALLAZA_m_DuplikaciaKopia()
        {
            bool bReturnValue = false;
            string sCheckDemoMessage = "";

            try
            {
                // The demo check has to pass before anything changes. If it fails, the toolbar is
                // restored with the second icon off, the form goes to OK mode, and the demo
                // message is shown.
                if(CALLAZA.MAJETOK.CALLAZA_DEMO.CALLAZA_m_CheckDemo(this,CALLAZA_p_Bussiness,out sCheckDemoMessage))
                {

                    CALLAZA_p_SboForm.Freeze(true);
                    CALLAZA_p_SboForm.PaneLevel = 1;

                    CALLAZA_m_SwitchItemEnable("5", false);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", false);
                    CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false, false);

                    // The source ID is saved before all items are cleared, because it is needed
                    // later to read the source card's values.
                    string sMajetokID = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;

                    //vynulovanie prvkov
                    foreach (CALLAZA_Item clsItem in CALLAZA_p_Items)
                    {
                        // Clears every item value, including the primary key, so the establish
                        // step below starts from a blank form.
                        clsItem.CALLAZA_p_Value = "";
                    }

                    // Changed flags are reset so that establishing writes only the additive values
                    // and the few defaults set below.
                    CALLAZA_p_Items.CALLAZA_m_ResetItemsChangedProperty();
                    CALLAZA_p_Items.get_Item("CALLAZA_EMNOZ").CALLAZA_p_ValueConverted = "1";
                    CALLAZA_m_ResetMatrixes();
                    // The copy gets a new inventory number. It is excluded from the changed flags
                    // later, so the copied values cannot overwrite it.
                    string sInventarneCislo = CALLAZA_m_GetInventarneCislo(callaza_i_sMajetok_Flag);
                    CALLAZA_p_Items.get_Item("CALLAZA_EIC").CALLAZA_p_Value = sInventarneCislo;

                    // Flag "K" and status "0" are written with the new row. Status "0" marks it as
                    // not yet completed until the add-mode save writes "1".
                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PEM", callaza_i_sUserTableName, "U_CALLAZA_PEM", callaza_i_sMajetok_Flag);
                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_STAT", callaza_i_sUserTableName, "U_CALLAZA_STAT", "0");

                    string sRecordPrimaryKeyValue = "";
                    // Inserts the row and returns its new key. On error the description is shown
                    // and the form keeps the blank values.
                    CALLAZA_RecordResult clsEstablishResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out sRecordPrimaryKeyValue, CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);

                    if (!clsEstablishResult.CALLAZA_p_IsError)
                    {
                        // The new key is placed in the primary key item before the supply refresh,
                        // so later saves update the new row and not the source card.
                        CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = sRecordPrimaryKeyValue;
                        CALLAZA_p_AdditiveValues.Clear();
                        
                        CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                        //Nacitavanie hodnot na prislusne polia karty KM
                        string sSelectKartaKM = this.callaza_i_sKM_SelectKartaMajetku.Replace("callaza_parameter1", "");
                        // The source ID is inserted with single quotes doubled. With parameter3
                        // set to "--", this select reads the source card's values, which are then
                        // loaded into the items.
                        sSelectKartaKM = sSelectKartaKM.Replace("callaza_parameter2", sMajetokID.Replace("'", "''"));
                        sSelectKartaKM = sSelectKartaKM.Replace("callaza_parameter3", "--");

                        CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(sSelectKartaKM);

                        // Joins the numbered cost-centre items into CALLAZA_EKST after the values
                        // are loaded, the same as the other load paths.
                        CALLAZA_m_HandleStrediska(false);

                        //nastavenie policok na aktualizovane, neaplikovat pre systemove, pre EDITcislo a pre EIC, kedze sa jedna o duplikaciu
                        foreach (CALLAZA_Item clsItem in CALLAZA_p_Items)
                        {
                            // Every item mapped to the card table is marked changed, except the
                            // key CALLAZA_EEM@ and the inventory number CALLAZA_EIC, so the
                            // add-mode save writes all copied values onto the new row.
                            if (clsItem.CALLAZA_p_Mapping.CALLAZA_m_Contains(callaza_i_sUserTableName) && clsItem.CALLAZA_p_ItemUID != "CALLAZA_EEM@" && clsItem.CALLAZA_p_ItemUID != "CALLAZA_EIC")
                            {
                                clsItem.CALLAZA_p_ValueChanged = true;
                            }
                        }

                        // Add mode makes the next press of "1" go through
                        // CALLAZA_m_PridajKartuMajetku, which writes status "1".
                        CALLAZA_m_ModeAdd();
                        CALLAZA_p_Items.get_Item("CALLAZA_FO").CALLAZA_m_Click();
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsEstablishResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    }

                    CALLAZA_p_Items.get_Item("CALLAZA_LVK").CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items.get_Item("CALLAZA_EDVM").CALLAZA_p_ValueConverted != "" ? true : false);
                    bReturnValue = true;
                }
                else
                {
                    bReturnValue = true;
                    CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true, true);
                    CALLAZA_m_ModeOk();
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sCheckDemoMessage, 1, "", "", "");
                }
            }
            catch (Exception e)
            {
                throw new System.Exception(CALLAZA_p_FormName + ".CALLAZA_m_DuplikaciaKopia :: " + e.Message);
            }
            
            return bReturnValue;
        }
        #endregion

        #region Properties

        /// <summary>
        /// The add-on passed to the constructor. It gives access to the company, the application,
        /// settings and form creation.
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }

        /// <summary>
        /// Forwards to the add-on's business object, which runs SQL, stored procedures and message
        /// lookups for this form.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }
        #endregion
        #region CALLAZA_p_PossedUmiestnenie - vlastnost udavajuca kliknutie na elemente - umiestnenie
        /// <summary>
        /// Pressed-state flag for the location element. It is only stored and read here; child
        /// forms can set it.
        /// </summary>
        public bool CALLAZA_p_PressedUmiestnenie
        {
            set
            {
                callaza_i_bPressed_Umiestnenie = value;
            }
            get
            {
                return callaza_i_bPressed_Umiestnenie;
            }
        }
        /// <summary>
        /// Exposes callaza_i_sIDMajetok to child forms. It is set before the add-document and
        /// attachment forms are created, and by matrix selection.
        /// </summary>
        public string CALLAZA_p_IDMajetok
        {
            set
            {
                callaza_i_sIDMajetok = value;
            }
            get
            {
                return callaza_i_sIDMajetok;
            }
        }
        /// <summary>
        /// Exposes callaza_i_sInventarneCislo, which is set from CALLAZA_EIC before the
        /// add-document form opens.
        /// </summary>
        public string CALLAZA_p_InventarneCislo
        {
            set
            {
                callaza_i_sInventarneCislo = value;
            }
            get
            {
                return callaza_i_sInventarneCislo;
            }
        }
        /// <summary>
        /// Pressed-state flags for the manufacturer and supplier elements. Nothing in this code
        /// sets them.
        /// </summary>
        public bool CALLAZA_p_PressedVyrobca
        {
            set
            {
                callaza_i_bPressed_Vyrobca = value;
            }
            get
            {
                return callaza_i_bPressed_Vyrobca;
            }
        }
        public bool CALLAZA_p_PressedDodavatel
        {
            set
            {
                callaza_i_bPressed_Dodavatel = value;
            }
            get
            {
                return callaza_i_bPressed_Dodavatel;
            }
        }
        #endregion
        #region CALLAZA_p_PossedPridajDoklad - indikator udalosti vyvolanej na tlacidle Pridaj doklad
        /// <summary>
        /// Set to true just before the add-document form is created. This code never resets it, so
        /// any reset has to come from the child form or elsewhere.
        /// </summary>
        public bool CALLAZA_p_PressedPridajDoklad
        {
            set
            {
                callaza_i_bPressed_PridajDoklad = value;
            }
            get
            {
                return callaza_i_bPressed_PridajDoklad;
            }
        }
        #endregion
        //Linked Buttons
        #region CALLAZA_p_ValueOfLinkedTo - vlastnost nesuca prevzatu hodnotu z fieldu na linkovanom elemente
        public string CALLAZA_p_ValueOfLinkedTo
        {
            set
            {
                callaza_i_sValueOfLinkedTo = value;
            }
            get
            {
                return callaza_i_sValueOfLinkedTo;
            }
        }
        #endregion
        #region CALLAZA_p_ItemKST - vlastnost nesuca hodnotu itemu CALLAZA_EKST
        /// <summary>
        /// The UID of the item the cost-centre dimension form should fill. It is set to
        /// "CALLAZA_EKST" when CALLAZA_BKST is pressed and has no setter.
        /// </summary>
        public string CALLAZA_p_ItemKST
        {
            get
            {
                return callaza_i_sItemKST;
            }
        }
        #endregion




        #region UdalostiFormulara
        #region CALLAZA_m_FormLoadEvent
        /// <summary>
        /// The form's own setup runs before the base load hook.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }
        #endregion
        #region CALLAZA_m_CLICK_BeforeActionTRUE
        /// <summary>
        /// For the four tab items, the form mode at click time is stored so the ITEM_PRESSED
        /// after-action can restore OK mode. All other items pass straight to the base.
        /// </summary>
        protected override void CALLAZA_m_CLICK_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_FO":
                    callaza_i_iFormMode = pVal.FormMode;
                    break;
                case "CALLAZA_FZ":
                    callaza_i_iFormMode = pVal.FormMode;
                    break;
                case "CALLAZA_FV":
                    callaza_i_iFormMode = pVal.FormMode;
                    break;
                case "CALLAZA_FD":
                    callaza_i_iFormMode = pVal.FormMode;
                    break;
            }

            base.CALLAZA_m_CLICK_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        #endregion
        //Close
        #region CALLAZA_m_FORM_CLOSE_BeforeActionTRUE
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Starts as true, so any value from the close test other than 1, 2 or 3 lets the close
            // continue.
            BubbleEvent = true; //zinicializovanie outparametra

            // 1 triggers a save by clicking item "1" and cancels the close when that save failed.
            // 2 closes without saving. 3 cancels the close.
            switch (CALLAZA_m_TestDataBeforeClose())
            {
                case 1:
                    CALLAZA_p_Items.get_Item("1").CALLAZA_m_Click();

                    if (!(callaza_i_bUpdateOK))
                    {
                        BubbleEvent = false;
                    }
                    break;
                case 2:
                    BubbleEvent = true;
                    break;
                case 3:
                    BubbleEvent = false;
                    break;
            }

            if (BubbleEvent == true)
            {
                base.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }
        #endregion
        #region CALLAZA_m_FORM_CLOSE_BeforeActionFALSE
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // A row that was only established by the add menu and never saved is deleted when the
            // form closes, so unfinished cards do not remain with status "0".
            if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
            {
                CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion
        #region CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE - metoda na handlovanie udalosti vyvolanych na itemoch
        /// <summary>
        /// Runs before SAP processes a press. The update save, tab pane levels, matrix loads, child
        /// forms, delete, prints and copy are all dispatched here. Exceptions are shown and not
        /// rethrown.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {
                switch (pVal.ItemUID)
                {
                    case "1":
                        // Only update mode is handled here. Add mode is handled in the
                        // after-action because the row is updated after SAP's own processing of
                        // the add.
                        if (pVal.FormMode == (int)BoFormMode.fm_UPDATE_MODE)
                        {
                            CALLAZA_m_AktualizujKartuMajetku();

                            if (!callaza_i_bUpdateOK)
                            {
                                BubbleEvent = false;
                                break;
                            }

                            // After a successful update, delete and copy are enabled, since the
                            // form now shows a saved card.
                            CALLAZA_m_SwitchItemEnable("5", true);
                            CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                        }
                        break;
                    // Each tab sets a pane level from 1 to 6. The documents and attachments tabs
                    // also reload their matrices every time they are opened.
                    case "CALLAZA_FO":
                        CALLAZA_p_SboForm.PaneLevel = 1;
                        break;
                    case "CALLAZA_FZ":
                        CALLAZA_p_SboForm.PaneLevel = 2;
                        break;
                    case "CALLAZA_FV":
                        CALLAZA_p_SboForm.PaneLevel = 3;
                        break;
                    case "CALLAZA_FD":
                        CALLAZA_p_SboForm.PaneLevel = 4;
                        CALLAZA_m_HandleDoklady();
                        break;
                    case "CALLAZA_FPR":
                        CALLAZA_p_SboForm.PaneLevel = 5;
                        CALLAZA_m_HandlePrilohy();
                        break;
                    case "CALLAZA_FT":
                        CALLAZA_p_SboForm.PaneLevel = 6;
                        break;
                    case "CALLAZA_BCDO":
                        CALLAZA_m_HandlePridajDoklad();
                        break;
                    case "CALLAZA_BUM":
                        CALLAZA_m_HandleUmiestnenie();
                        break;
                    case "CALLAZA_OPMA":
                        CALLAZA_m_HandleAktivnyMajetok();
                        break;
                    case "CALLAZA_OPMV":
                        CALLAZA_m_HandleVyradenyMajetok();
                        break;
                    case "CALLAZA_OPMX":
                        CALLAZA_m_HandleVsetokMajetok();
                        break;
                    case "CALLAZA_NKUM":
                    case "CALLAZA_NKOZ":
                        CALLAZA_m_HandleLinkedButtons(pVal.ItemUID);
                        break;
                    case "CALLAZA_BAIM":
                        CALLAZA_m_AktivaciaImportMajetku(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                        break;
                    case "CALLAZA_BOZ":
                        CALLAZA_m_HandleZodpovednaOsoba();
                        break;
                    case "CALLAZA_BKST":
                        // "CALLAZA_BKST" becomes "CALLAZA_EKST". The opened form reads the target
                        // item through CALLAZA_p_ItemKST.
                        callaza_i_sItemKST = pVal.ItemUID.Replace("CALLAZA_B", "CALLAZA_E");
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZSODIM", this, true);
                        break;
                    // Item "5" is the delete button. Its enabled state is switched by add, copy,
                    // save and navigation.
                    case "5":
                        CALLAZA_m_VymazanieKartyMajetku();
                        break;
                    case "CALLAZA_BTZMP":
                        // Prints and the related form are skipped when no card is loaded, because
                        // they all use the primary key.
                        if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
                        {
                            CALLAZA_m_TlacZmenovyProtokol();
                        }
                        break;
                    case "CALLAZA_BKKM":
                        if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
                        {
                            CALLAZA_m_TlacKartaKM();
                        }
                        break;
                    case "CALLAZA_BIAZZ":
                        if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
                        {
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZIAZZ", this, true);
                        }
                        break;
                    // The copy confirmation text is split the same way as the others. The captions
                    // are read in the opposite order but passed in swapped order, so the first
                    // button is again the second-to-last segment.
                    case "CALLAZA_BKK":
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KopiaKartyMajetku_01");
                        string sButtonCaption = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                        string sCaption = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                        int iReturnValue = CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, sCaption, sButtonCaption, "");

                        if (iReturnValue == 1)
                        {
                            // The copy's result becomes BubbleEvent. The copy method returns true
                            // in every normal path, so the base still runs after it.
                            BubbleEvent = CALLAZA_m_DuplikaciaKopia();
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
            finally
            {
                // Unfreezes on every exit, because several called methods freeze the form and
                // might exit through an exception. The base runs only while BubbleEvent is still
                // true.
                CALLAZA_p_SboForm.Freeze(false);
                if (BubbleEvent)
                {
                    base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
                }
            }
        }
        #endregion
        #region CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE - metoda na handlovanie udalosti vyvolanych na itemoch
        /// <summary>
        /// Runs after SAP processed a press. It handles the add-mode save and restores OK mode for
        /// tab clicks that started in OK mode.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            switch (pVal.ItemUID)
            {
                case "1":
                    // A failed add-mode save sets BubbleEvent to false and skips the base hook. On
                    // success, delete and copy are enabled.
                    if (pVal.FormMode == (int)BoFormMode.fm_ADD_MODE)
                    {
                        CALLAZA_m_PridajKartuMajetku();
                  
                        if (!callaza_i_bUpdateOK)
                        {
                            BubbleEvent = false;
                            break;
                        }

                        CALLAZA_m_SwitchItemEnable("5", true);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                    }
                    break;
                case "CALLAZA_FO":
                    // If the form was in OK mode when the tab was clicked, it is put back in OK
                    // mode after the pane change.
                    if (callaza_i_iFormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        CALLAZA_m_ModeOk();
                    }
                    break;
                case "CALLAZA_FZ":
                    if (callaza_i_iFormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        CALLAZA_m_ModeOk();
                    }
                    break;
                case "CALLAZA_FV":
                    if (callaza_i_iFormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        CALLAZA_m_ModeOk();
                    }
                    break;
                case "CALLAZA_FD":
                    if (callaza_i_iFormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        CALLAZA_m_ModeOk();
                    }
                    break;
            }

            // Cleared after every press, so a stored mode cannot apply to a later, unrelated
            // press.
            callaza_i_iFormMode = -1; //reset

            if (BubbleEvent)
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }
        }
        #endregion
        #region CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE
        /// <summary>
        /// Double-clicks on the three asset matrices load the chosen card. A double-click on the
        /// attachment matrix opens the file of the clicked row.
        /// </summary>
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_MPMA":
                case "CALLAZA_MPMV":
                case "CALLAZA_MPMX":
                    CALLAZA_m_HandleMatrixSelection(pVal);
                    break;
                case "CALLAZA_MPR":
                    CALLAZA_m_OtvorPrilohu(pVal.Row);
                    break;
            }

            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion
        #region CALLAZA_m_VALIDATE_BeforeActionFALSE
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Every validated item is marked changed, so the save methods include it in the record
            // write.
            CALLAZA_p_Items.get_Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;

            switch (pVal.ItemUID)
            {
                case "CALLAZA_EKST":
                    // The combined cost-centre text is split into the numbered items only when
                    // validation succeeded and the value actually changed.
                    if (pVal.ActionSuccess && pVal.ItemChanged)
                    {
                        CALLAZA_m_HandleStrediska(true);
                    }
                    break;
            }

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion
        #region CALLAZA_m_COMBO_SELECT_BeforeActionFALSE
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            CALLAZA_p_Items.get_Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true; //treba nastavit pre povinnost vyplnenia (je zapisovana do DB)

            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion
        #region CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE
        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // The event is cast to read the list UID and the selected rows. The list UIDs used
            // here equal the item UIDs, so the same names select the target item.
            IChooseFromListEvent oCFLEvento = (IChooseFromListEvent)pVal;
            string sCFL_ID = oCFLEvento.ChooseFromListUID;
            SAPbouiCOM.DataTable dataTable = oCFLEvento.SelectedObjects;

            try
            {
                switch (sCFL_ID)
                {
                    case "CALLAZA_EKST":
                        if (dataTable != null)
                        {
                            try
                            {
                                // The first selected row is used. Exceptions while copying values
                                // are swallowed, so a failed pick leaves the item as it was
                                // without a message.
                                CALLAZA_p_Items.get_Item("CALLAZA_EKST").CALLAZA_p_Value = dataTable.GetValue("OcrCode", 0).ToString();

                                CALLAZA_m_HandleStrediska(true);

                                // A pick made in OK mode switches the form to update mode, so the
                                // next press of "1" runs the update save.
                                if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                                {
                                    CALLAZA_m_ModeUpdate();
                                }
                            }
                            catch
                            {
                            }
                        }
                        break;
                    case "CALLAZA_EDM":
                    case "CALLAZA_EVM":
                        if (dataTable != null)
                        {
                            try
                            {
                                CALLAZA_p_Items.get_Item(sCFL_ID).CALLAZA_p_Value = dataTable.GetValue("CardCode", 0).ToString();

                                if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                                {
                                    CALLAZA_m_ModeUpdate();
                                }
                            }
                            catch
                            {
                            }
                        }
                        break;
                    case "CALLAZA_EPRJ":
                        if (dataTable != null)
                        {
                            try
                            {
                                CALLAZA_p_Items.get_Item(sCFL_ID).CALLAZA_p_Value = dataTable.GetValue("PrjCode", 0).ToString();

                                if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                                {
                                    CALLAZA_m_ModeUpdate();
                                }
                            }
                            catch
                            {
                            }
                        }
                        break;
                }
            }
            catch
            {
            }

            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion
        #region CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE
        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            // Context menus are added only when a card is loaded and the form is not in add mode.
            if (CALLAZA_p_Items.get_Item("CALLAZA_EEM@").CALLAZA_p_Value != "" && CALLAZA_p_SboForm.Mode != BoFormMode.fm_ADD_MODE)
            {
                switch (ContextMenuInfo.ItemUID)
                {
                    case "CALLAZA_MPR":
                        if (ContextMenuInfo.ColUID == "PRCol0")
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE_04");
                            CALLAZA_m_CreateContextMenu("CALLAZA_1292", callaza_i_sErrMsg, true);
                            // Recording the matrix UID in the form settings is what makes the
                            // row-add menu handler open the attachment form for CALLAZA_MPR.
                            CALLAZA_p_SboForm.Settings.MatrixUID = ContextMenuInfo.ItemUID;
                        }

                        break;
                    // An empty item UID means the click was not on an item. There the second menu
                    // is added, and only in OK mode.
                    case "":
                        if (CALLAZA_p_SboForm.Mode == BoFormMode.fm_OK_MODE)
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE_05");
                            CALLAZA_m_CreateContextMenu("CALLAZA_1287", callaza_i_sErrMsg, true);
                        }
                        break;
                }
            }

            base.CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref ContextMenuInfo, out BubbleEvent);
        }
        #endregion
        #region CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE
        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            // Removes the menus added in the before-action. The conditions mirror it, except that
            // the empty-UID case does not check the form mode.
            switch (ContextMenuInfo.ItemUID)
            {
                case "CALLAZA_MPR":
                    if (CALLAZA_p_Items.get_Item("CALLAZA_EEM@").CALLAZA_p_Value != "" && CALLAZA_p_SboForm.Mode != BoFormMode.fm_ADD_MODE)
                    {
                        if (ContextMenuInfo.ColUID == "PRCol0")
                        {
                            CALLAZA_m_RemoveContextMenu("CALLAZA_1292");
                        }
                    }
                    break;
                case "":
                    if (CALLAZA_p_Items.get_Item("CALLAZA_EEM@").CALLAZA_p_Value != "")
                    {
                        CALLAZA_m_RemoveContextMenu("CALLAZA_1287");
                    }
                    break;
            }

            base.CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref ContextMenuInfo, out BubbleEvent);
        }
        #endregion
        #region CALLAZA_m_RowAdd_BeforeActionTRUE
        protected override void CALLAZA_m_RowAdd_BeforeActionTRUE(ref SAPbouiCOM.Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent)
        {
            // Row add opens the attachment form only when the active matrix recorded by the
            // right-click is CALLAZA_MPR.
            if (callaza_a_sboForm.Settings.MatrixUID == "CALLAZA_MPR")
            {
                CALLAZA_m_PridajPrilohu();
            }

            base.CALLAZA_m_RowAdd_BeforeActionTRUE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
        }
        #endregion
        #region CALLAZA_m_Duplicate_BeforeActionTRUE
        protected override void CALLAZA_m_Duplicate_BeforeActionTRUE(ref SAPbouiCOM.Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent)
        {
            //prepisana s doplnenim hodnoty parametra BubbleEvent, pretoze v pripade ak sme v editacii, nedisablne policko Is property. Preto bol kod prepisany a BubbleEvent
            //je nastaveny v tejto udalosti na true. V pripade, ze je hodnota true, vykona sa vykonavanie udalosti v base formulari - t.j. Update.
            BubbleEvent = true;

            // Runs the same copy as the CALLAZA_BKK button. On success the base add hook also
            // runs, and the base duplicate hook runs last, setting the final BubbleEvent.
            try
            {
                BubbleEvent = CALLAZA_m_DuplikaciaKopia();

                if (BubbleEvent)
                {
                    base.CALLAZA_m_RecordAdd_BeforeActionFALSE(ref pVal, out BubbleEvent);
                }
            }
            catch (Exception e)
            {
                throw new System.Exception(CALLAZA_p_FormName + ".CALLAZA_m_Duplicate_BeforeActionTRUE :: " + e.Message);
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
            }

            base.CALLAZA_m_Duplicate_BeforeActionTRUE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
        }
        #endregion
        #region CALLAZA_m_RecordAdd_BeforeActionFALSE
        /// <summary>
        /// Runs when the add menu fires. It clears the form, gets a new inventory number and
        /// immediately establishes a row with flag "K" and status "0". The add-mode save later
        /// completes that row, and closing without saving deletes it.
        /// </summary>
        protected override void CALLAZA_m_RecordAdd_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            string sCheckDemoMessage = "";

            try
            {
                // A failed demo check cancels the add, restores the toolbar with the second icon
                // off, returns to OK mode and shows the demo message.
                if(CALLAZA.MAJETOK.CALLAZA_DEMO.CALLAZA_m_CheckDemo(this,CALLAZA_p_Bussiness,out sCheckDemoMessage))
                {
                    CALLAZA_p_SboForm.Freeze(true);
                    CALLAZA_p_SboForm.PaneLevel = 1;

                    CALLAZA_m_SwitchItemEnable("5", false);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", false);
                    CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false, false);

                    //vynulovanie prvkov
                    foreach (CALLAZA_Item clsItem in CALLAZA_p_Items)
                    {
                        clsItem.CALLAZA_p_Value = "";
                    }

                    CALLAZA_p_Items.CALLAZA_m_ResetItemsChangedProperty();
                    CALLAZA_p_Items.get_Item("CALLAZA_EMNOZ").CALLAZA_p_ValueConverted = "1";
                    CALLAZA_m_ResetMatrixes();
                    string sInventarneCislo = CALLAZA_m_GetInventarneCislo(callaza_i_sMajetok_Flag);
                    CALLAZA_p_Items.get_Item("CALLAZA_EIC").CALLAZA_p_Value = sInventarneCislo;

                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PEM", callaza_i_sUserTableName, "U_CALLAZA_PEM", callaza_i_sMajetok_Flag);
                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_STAT", callaza_i_sUserTableName, "U_CALLAZA_STAT", "0");

                    string sRecordPrimaryKeyValue = "";
                    CALLAZA_RecordResult clsEstablishResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out sRecordPrimaryKeyValue, CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);

                    if (!clsEstablishResult.CALLAZA_p_IsError)
                    {
                        // The established key goes into the primary key item, so the add-mode save
                        // updates this row instead of inserting another.
                        CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = sRecordPrimaryKeyValue;
                        CALLAZA_p_AdditiveValues.Clear();
                        CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                        // Clicking the first tab shows the main pane for the new blank card.
                        CALLAZA_p_Items.get_Item("CALLAZA_FO").CALLAZA_m_Click();
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsEstablishResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    }

                    CALLAZA_p_Items.get_Item("CALLAZA_LVK").CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items.get_Item("CALLAZA_EDVM").CALLAZA_p_ValueConverted != "" ? true : false);
                    BubbleEvent = true;
                }
                else
                {
                    BubbleEvent = false;
                    CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true, true);
                    CALLAZA_m_ModeOk();
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sCheckDemoMessage, 1, "", "", "");
                }
                
                //vlastny base stack za predpokladu, ze vsetko v metode a obsiahnutych metodach prebehlo v poriadku (hodi sa pre obsluhu na formulari, ktory je modalny)
                if (BubbleEvent)
                {
                    // The base hook runs only after a successful demo check, matching the comment
                    // above.
                    base.CALLAZA_m_RecordAdd_BeforeActionFALSE(ref pVal, out BubbleEvent);
                }
            }
            catch (Exception e)
            {
                throw new System.Exception(CALLAZA_p_FormName + ".CALLAZA_m_RecordAdd_BeforeActionTRUE :: " + e.Message);
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
            }
        }
        #endregion
        #region CALLAZA_m_RecordFirst_BeforeActionTRUE
        /// <summary>
        /// Navigation runs only when CALLAZA_m_TestDataBeforeMoveRecord allows it; otherwise it is
        /// cancelled. It selects the first tab, moves, joins cost centres, sets OK mode, enables
        /// delete and copy, and resets the warning label.
        /// </summary>
        protected override void CALLAZA_m_RecordFirst_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_m_TestDataBeforeMoveRecord())
            {
                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_p_Items.get_Item("CALLAZA_FO").CALLAZA_m_Click();
                CALLAZA_p_FormDataSupply.CALLAZA_m_MoveFirst();
                CALLAZA_m_HandleStrediska(false);
                CALLAZA_m_ModeOk();
                CALLAZA_p_SboForm.Update();
                CALLAZA_m_SwitchItemEnable("5", true);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                CALLAZA_p_Items.get_Item("CALLAZA_LVK").CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items.get_Item("CALLAZA_EDVM").CALLAZA_p_ValueConverted != "" ? true : false);
                CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_m_RecordFirst_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            {
                BubbleEvent = false;
            }
        }
        #endregion
        #region CALLAZA_m_RecordLast_BeforeActionTRUE
        /// <summary>
        /// Same steps as moving to the first record, using MoveLast.
        /// </summary>
        protected override void CALLAZA_m_RecordLast_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_m_TestDataBeforeMoveRecord())
            {
                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_p_Items.get_Item("CALLAZA_FO").CALLAZA_m_Click();
                CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();
                CALLAZA_m_HandleStrediska(false);
                CALLAZA_m_ModeOk();
                CALLAZA_p_SboForm.Update();
                CALLAZA_m_SwitchItemEnable("5", true);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                CALLAZA_p_Items.get_Item("CALLAZA_LVK").CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items.get_Item("CALLAZA_EDVM").CALLAZA_p_ValueConverted != "" ? true : false);
                CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_m_RecordLast_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            {
                BubbleEvent = false;
            }
        }
        #endregion
        #region CALLAZA_m_RecordPrevious_BeforeActionTRUE
        /// <summary>
        /// Same steps as moving to the first record, using MovePrevious.
        /// </summary>
        protected override void CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_m_TestDataBeforeMoveRecord())
            {
                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_p_Items.get_Item("CALLAZA_FO").CALLAZA_m_Click();
                CALLAZA_p_FormDataSupply.CALLAZA_m_MovePrevious();
                CALLAZA_m_HandleStrediska(false);
                CALLAZA_m_ModeOk();
                CALLAZA_p_SboForm.Update();
                CALLAZA_m_SwitchItemEnable("5", true);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                CALLAZA_p_Items.get_Item("CALLAZA_LVK").CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items.get_Item("CALLAZA_EDVM").CALLAZA_p_ValueConverted != "" ? true : false);
                CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            {
                BubbleEvent = false;
            }
        }
        #endregion
        #region CALLAZA_m_RecordNext_BeforeActionTRUE
        /// <summary>
        /// Same steps as moving to the first record, using MoveNext.
        /// </summary>
        protected override void CALLAZA_m_RecordNext_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_m_TestDataBeforeMoveRecord())
            {
                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_p_Items.get_Item("CALLAZA_FO").CALLAZA_m_Click();
                CALLAZA_p_FormDataSupply.CALLAZA_m_MoveNext();
                CALLAZA_m_HandleStrediska(false);
                CALLAZA_m_ModeOk();
                CALLAZA_p_SboForm.Update();
                CALLAZA_m_SwitchItemEnable("5", true);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                CALLAZA_p_Items.get_Item("CALLAZA_LVK").CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items.get_Item("CALLAZA_EDVM").CALLAZA_p_ValueConverted != "" ? true : false);
                CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_m_RecordNext_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            {
                BubbleEvent = false;
            }
        }
        #endregion
        #region CALLAZA_m_RecordFind_BeforeActionFALSE
        /// <summary>
        /// Opens the search form for cards of this table with flag "K". Five column captions come
        /// from one localized message, and each caption is paired with a database column.
        /// </summary>
        protected override void CALLAZA_m_RecordFind_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            CALLAZA_m_ModeOk();
            CALLAZA_FIND clsFindForm = (CALLAZA_FIND)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FIND", this);

            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_RecordFind_BeforeActionFALSE_01");
            // The message is split on "%" from the left. "A%B%C%D%E" gives captions A to E for the
            // key and columns 2 to 5. A missing "%" makes IndexOf return -1 and Substring throw.
            clsFindForm.CALLAZA_p_fndColNamePrimaryKey = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.IndexOf("%"));
            callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.IndexOf("%") + 1);
            clsFindForm.CALLAZA_p_fndColName2 = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.IndexOf("%"));
            callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.IndexOf("%") + 1);
            clsFindForm.CALLAZA_p_fndColName3 = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.IndexOf("%"));
            callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.IndexOf("%") + 1);
            clsFindForm.CALLAZA_p_fndColName4 = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.IndexOf("%"));
            clsFindForm.CALLAZA_p_fndColName5 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.IndexOf("%") + 1);

            clsFindForm.CALLAZA_p_fndColPrimaryKey = "Col1";
            clsFindForm.CALLAZA_p_fndColMappingPrimaryKey = "U_CALLAZA_EM";
            clsFindForm.CALLAZA_p_fndColMapping2 = "U_CALLAZA_IC";
            clsFindForm.CALLAZA_p_fndColMapping3 = "U_CALLAZA_NM";
            clsFindForm.CALLAZA_p_fndColMapping4 = "U_CALLAZA_IIC";
            clsFindForm.CALLAZA_p_fndColMapping5 = "U_CALLAZA_PPM";
            // The table name is the user table name with "@" in front, and the filter value "K"
            // matches callaza_i_sMajetok_Flag.
            clsFindForm.CALLAZA_p_fndTableName = "@CALLAZA_MEM";
            clsFindForm.CALLAZA_p_fndConditionField = "U_CALLAZA_PEM";
            clsFindForm.CALLAZA_p_fndConditionValue = "K";
            clsFindForm.CALLAZA_m_fndLoadRecords();

            base.CALLAZA_m_RecordFind_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion
        #region CALLAZA_m_RefreshRecord_BeforeActionTRUE
        /// <summary>
        /// Reloads the current card when CALLAZA_m_TestDataBeforeMoveRecord allows it, then sets OK
        /// mode and enables delete and copy.
        /// </summary>
        protected override void CALLAZA_m_RefreshRecord_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {           
            if (CALLAZA_m_TestDataBeforeMoveRecord())
            {
                CALLAZA_m_RefreshForm();
                CALLAZA_m_ModeOk();
                CALLAZA_m_SwitchItemEnable("5", true);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
            }
            else
            {
                BubbleEvent = false;
            }

            // The base refresh hook is called in both branches and sets BubbleEvent itself.
            base.CALLAZA_m_RefreshRecord_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        #endregion
        #endregion




    }
}
