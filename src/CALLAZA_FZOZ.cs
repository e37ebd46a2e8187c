/*
 * Shows a matrix of person records, either to manage them or to pick one for the form that opened
 * it. The constructor records which parent form opened it and loads the SQL texts.
 * CALLAZA_m_LoadForm fills the matrix through CALLAZA_m_RefreshMatrix and adapts the date field to
 * the parent. A pick, made by row double-click or button CALLAZA_B1, runs CALLAZA_m_HandleButton1,
 * which writes the chosen row into the parent's fields and, once its checks pass, closes this
 * form. With a CALLAZA_SAPMENU parent, a double-click instead opens CALLAZA_FDOZ, and buttons open
 * that form or delete rows from the CALLAZA_MOZ user table. Header double-clicks sort on screen,
 * while the sort menu opens CALLAZA_FD996, whose choice comes back through CALLAZA_m_SortTable996
 * as a new ORDER BY.
 */
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using System;
using System.Collections;
using System.Data;

namespace CALLAZA.MAJETOK
{
    public class CALLAZA_FZOZ : CALLAZA_Form
    {
        /// <summary>
        /// Set to true, together with callaza_i_sIDOsoby, when a row is double-clicked under a
        /// CALLAZA_SAPMENU parent.
        /// </summary>
        private bool callaza_i_bAktualizuj;
        /// <summary>
        /// Cached COM matrix of CALLAZA_MMOZ, assigned in CALLAZA_m_RefreshMatrix. The sort
        /// handlers read it, so they rely on the form load having refreshed the matrix at least
        /// once.
        /// </summary>
        private SAPbouiCOM.Matrix callaza_i_sboMatrix;
        /// <summary>
        /// CALLAZA_m_SettingParentForms sets only the field whose type name matches the parent
        /// exactly, so at most one of these six references is non-null. Which one is set decides
        /// the behaviour of double-click, pick and load.
        /// </summary>
        private CALLAZA_FDPKM callaza_i_clsFDPKM;
        private CALLAZA_FDPDM callaza_i_clsFDPDM;
        private CALLAZA_FDPPM callaza_i_clsFDPPM;
        private CALLAZA_SAPMENU callaza_i_clsSAPMENU;
        private CALLAZA_FVINVIMP callaza_i_clsFVINVIMP;
        private CALLAZA_FVTE callaza_i_clsFVTE;
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// User table passed to the record delete in CALLAZA_m_DeleteSelectedOsoba.
        /// </summary>
        private string callaza_i_sUserTableName = "CALLAZA_MOZ";
        /// <summary>
        /// Shared message buffer; CALLAZA_m_TestMandatoryItems also writes its failure text here
        /// through ref.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;
        private string callaza_i_sIDOsoby = "";
        /// <summary>
        /// Maps each matrix column UID to the direction it was last sorted in. It is rebuilt on
        /// every refresh, and CALLAZA_m_SortTable toggles from the stored value.
        /// </summary>
        private Hashtable callaza_i_htMtxSort = new Hashtable();
        /// <summary>
        /// UID of the column whose header was sorted last; a repeat click on it reverses the
        /// direction.
        /// </summary>
        private string callaza_i_sSortedCol = "";
        /// <summary>
        /// ORDER BY text that replaces callaza_parameter1 in the list query. It starts as a single
        /// column and CALLAZA_m_SortTable996 replaces it with a comma-separated list.
        /// </summary>
        private string callaza_i_sSort = "U_CALLAZA_KOZ";
        /// <summary>
        /// List query holding the callaza_parameter1 placeholder for the ORDER BY text; it stays
        /// empty when the form has no parent.
        /// </summary>
        private string callaza_i_sSelectZodpovedneOsoby = "";
        /// <summary>
        /// Usage check query; its callaza_parameter placeholder receives the escaped key in
        /// CALLAZA_m_ExistPouzitieOsoby.
        /// </summary>
        private string callaza_i_sSelectOvereniePouzitiaOsoby = "";
        /// <summary>
        /// Query whose first value is the lower bound for the date in CALLAZA_EIADZ.
        /// CALLAZA_m_LoadForm puts the parent's primary key into it for CALLAZA_FDPDM and
        /// CALLAZA_FDPKM parents, and CALLAZA_m_HandleButton1 runs it.
        /// </summary>
        private string callaza_i_sSelectDatumPoslednejZmeny = string.Empty;

        /// <summary>
        /// CONSTRUCTOR
        /// </summary>
        /// <param name="callaza_a_clsAddOn"></param>
        /// <param name="callaza_a_sFormName"></param>
        /// <param name="callaza_a_ParentObject"></param>
        public CALLAZA_FZOZ(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base((CALLAZA.Base.AddOn.CALLAZA_AddOn)callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Must be assigned before the selects are loaded below, because CALLAZA_p_Bussiness
            // reaches the business object through this field.
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();
        }

        /// <summary>
        /// Nastavi rodicovske okna
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            // With no parent, every parent reference stays null, so the double-click and pick
            // paths below do nothing for rows.
            if (CALLAZA_p_ParentObject != null)
            {
                // Matching uses the exact full type name, so a class derived from one of these
                // forms matches no case and is treated like an unknown parent.
                switch (CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                        callaza_i_clsFDPDM = (CALLAZA_FDPDM)CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPKM":
                        callaza_i_clsFDPKM = (CALLAZA_FDPKM)CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPPM":
                        callaza_i_clsFDPPM = (CALLAZA_FDPPM)CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_SAPMENU":
                        callaza_i_clsSAPMENU = (CALLAZA_SAPMENU)CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FVINVIMP":
                        callaza_i_clsFVINVIMP = (CALLAZA_FVINVIMP)CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FVTE":
                        callaza_i_clsFVTE = (CALLAZA_FVTE)CALLAZA_p_ParentObject;
                        break;
                }
            }
        }

        /// <summary>
        /// nastavi selecty pre formu
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            // The list query is loaded only when a parent exists. Without a parent it stays empty.
            if (CALLAZA_p_ParentObject != null)
            {
                // Select number 12 of the CALLAZA_CLSQL file, with its path built from the
                // add-on's SQL directory and extension; numbers 13 and 15 below come from the same
                // file.
                callaza_i_sSelectZodpovedneOsoby = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 12);
            }
            callaza_i_sSelectOvereniePouzitiaOsoby = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 13);
            callaza_i_sSelectDatumPoslednejZmeny = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 15);
        }

        /// <summary>
        /// AddOn
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        /// <summary>
        /// CALLAZA_p_Bussiness
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        /// <summary>
        /// FORM DPT STANDARDNY MAJETOK
        /// </summary>
        public CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
        {
            get { return callaza_i_clsFDPDM; }
        }

        /// <summary>
        /// FORM DPT KOMPONENTOVY MAJETOK
        /// </summary>
        public CALLAZA_FDPKM CALLAZA_p_ParentFormFDPKM
        {
            get { return callaza_i_clsFDPKM; }
        }

        /// <summary>
        /// PARENT FORM SAPMENU
        /// </summary>
        public CALLAZA_SAPMENU CALLAZA_p_ParentObjectSAPMENU
        {
            get { return callaza_i_clsSAPMENU; }
        }

        /// <summary>
        /// Obsahuje id Osoby
        /// iba pri aktualizacii
        /// </summary>
        public string CALLAZA_p_IDOsoby
        {
            get { return callaza_i_sIDOsoby; }
            set { callaza_i_sIDOsoby = value; }
        }

        /// <summary>
        /// Obsahuje true ak sa jedna o aktualizaciu
        /// formulara formularu CALLAZA_FDOZ
        /// </summary>
        public bool CALLAZA_p_Aktualizuj
        {
            get { return callaza_i_bAktualizuj; }
            set { callaza_i_bAktualizuj = value; }
        }

        /// <summary>
        /// Load Form Event
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Sortuje tabulku na formulari
        /// </summary>
        /// <param name="callaza_a_sboForm"></param>
        /// <param name="pVal"></param>
        /// <param name="BubbleEvent"></param>
        protected override void CALLAZA_m_SortTable_BeforeActionFALSE(ref SAPbouiCOM.Form callaza_a_sboForm, ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            if (callaza_i_sboMatrix.RowCount > 0)
            {
                // CALLAZA_m_SortTable996 is the public entry point that receives that form's
                // matrix and data sources.
                CALLAZA_p_CallerForm = this;
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FD996", this, true);
            }
            else
            {
                // An empty matrix has nothing to sort, so the event is stopped here and the base
                // handler is skipped.
                BubbleEvent = false;
            }

            if (BubbleEvent)
            {
                base.CALLAZA_m_SortTable_BeforeActionFALSE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// Double Click Event - Before Action = FALSE
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="BubbleEvent"></param>
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == "CALLAZA_MMOZ")
            {
                // Row 0 is the column header, so a header double-click sorts instead of opening or
                // picking a row.
                if (pVal.Row == 0)
                {
                    CALLAZA_m_SortTable(ref pVal);
                }
                else
                {
                    // A CALLAZA_SAPMENU parent means management mode, where a double-click edits
                    // the row. Any of the other known parents means pick mode, where the row is
                    // returned to the parent.
                    if (callaza_i_clsSAPMENU != null)
                    {
                        if (pVal.Row > 0)
                        {
                            // Col4 holds the person's key. The detail form opens in update mode
                            // and reads it through CALLAZA_p_IDOsoby and CALLAZA_p_Aktualizuj.
                            callaza_i_sIDOsoby = CALLAZA_p_Matrixes["CALLAZA_MMOZ"].CALLAZA_m_GetCellValue("Col4", pVal.Row);
                            callaza_i_bAktualizuj = true;
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDOZ", this, true);
                        }
                    }
                    else if (callaza_i_clsFDPDM != null || callaza_i_clsFDPKM != null || callaza_i_clsFVINVIMP != null || callaza_i_clsFVTE != null || callaza_i_clsFDPPM != null)
                    {
                        // The pick path reads the matrix selection itself rather than the clicked
                        // row number.
                        CALLAZA_m_HandleButton1(pVal.Row);
                    }
                }
            }
            // The base handler runs for every double-click, including those on other items.
            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Stlacenie Itemu Before = TRUE
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="BubbleEvent"></param>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_B1":
                    // Searching from row 0 in row order, this returns the first selected row; a
                    // negative result means no row is selected.
                    int callaza_li_iSelectedRow = this.CALLAZA_p_Matrixes["CALLAZA_MMOZ"].CALLAZA_p_SboMatrix.GetNextSelectedRow(0, SAPbouiCOM.BoOrderType.ot_RowOrder);
                    if (callaza_li_iSelectedRow >= 0)
                    {
                        CALLAZA_m_HandleButton1(callaza_li_iSelectedRow);
                    }
                    else
                    {
                        // The message text is looked up by add-on code, form name and message key.
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE_01");
                        CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, "", "");
                    }
                    break;
                case "CALLAZA_B5":
                    // Deletes every selected row that is not in use, then refreshes the list.
                    CALLAZA_m_DeleteSelectedOsoba();
                    break;
                case "CALLAZA_B6":
                    // Uses the two-argument overload and leaves callaza_i_sIDOsoby and
                    // callaza_i_bAktualizuj unchanged, unlike the double-click path, which sets
                    // both and also passes true.
                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDOZ", this);
                    break;
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Loadne Form
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // All six toolbar icons are switched off for this list.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                // Enables menu 4869, the sort command that CALLAZA_m_SortTable_BeforeActionFALSE
                // handles.
                CALLAZA_p_SboForm.EnableMenu("4869", true);

                CALLAZA_p_Items["CALLAZA_ENAZ"].CALLAZA_p_Value = "Zodpovedné osoby";

                // The matrix is filled before the date setup, and the refresh also preselects the
                // parent's linked row if one is given.
                CALLAZA_m_RefreshMatrix();
                // A null parent maps to the empty string, so it falls through to the default case.
                switch (CALLAZA_p_ParentObject == null ? "" : CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                        // The parent's primary key is escaped before it replaces the placeholder,
                        // and the date field is prefilled with today's date in SAP format.
                        callaza_i_sSelectDatumPoslednejZmeny = callaza_i_sSelectDatumPoslednejZmeny.Replace("callaza_parameter", CALLAZA_m_EscapeSqlValue(this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                        this.CALLAZA_p_Items["CALLAZA_EIADZ"].CALLAZA_p_Value = CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSAP();
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPKM":
                        callaza_i_sSelectDatumPoslednejZmeny = callaza_i_sSelectDatumPoslednejZmeny.Replace("callaza_parameter", CALLAZA_m_EscapeSqlValue(this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                        this.CALLAZA_p_Items["CALLAZA_EIADZ"].CALLAZA_p_Value = CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSAP();
                        break;
                    // Parents without the last-change date check hide both the date label and the
                    // field, and the field is also disabled.
                    default:
                        this.CALLAZA_p_Items["CALLAZA_LIADZ"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_EIADZ", false);
                        this.CALLAZA_p_Items["CALLAZA_EIADZ"].CALLAZA_p_SboItem.Visible = false;
                        break;
                }

                if (callaza_i_clsSAPMENU != null)
                {
                    // Pane 1 is used for management under CALLAZA_SAPMENU. Pane 2 is used for
                    // every other parent, including none.
                    CALLAZA_p_SboForm.PaneLevel = 1;
                }
                else
                {
                    CALLAZA_p_SboForm.PaneLevel = 2;
                }
            }
            catch (Exception callaza_loc_Err)
            {
                throw callaza_loc_Err;
            }
        }

        /// <summary>
        /// Zdvoji apostrofy v hodnote vkladanej do SQL
        /// </summary>
        /// <param name="callaza_a_sValue"></param>
        /// <returns></returns>
        private static string CALLAZA_m_EscapeSqlValue(string callaza_a_sValue)
        {
            // Doubles each apostrophe so the value stays one SQL string literal, e.g. a'b becomes
            // a''b; null is returned unchanged.
            return callaza_a_sValue == null ? null : callaza_a_sValue.Replace("'", "''");
        }

        /// <summary>
        /// Refreshne matrix
        /// </summary>
        public void CALLAZA_m_RefreshMatrix()
        {
            CALLAZA_Matrix callaza_li_Matrix = CALLAZA_p_Matrixes["CALLAZA_MMOZ"];
            // Freezing stops the form from redrawing while the matrix is cleared and refilled; it
            // is released once the update is done.
            CALLAZA_p_SboForm.Freeze(true);
            callaza_li_Matrix.CALLAZA_m_Clear();

            // Every refresh rebuilds the query with the current sort text, so a sort chosen in
            // CALLAZA_FD996 lasts until the next refresh.
            string callaza_li_sSQL = callaza_i_sSelectZodpovedneOsoby.Replace("callaza_parameter1", callaza_i_sSort);

            // Loads rows from the query result, switches to automatic selection, and then pushes
            // the data to the screen.
            callaza_li_Matrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_li_sSQL);
            callaza_li_Matrix.CALLAZA_m_SelectionModeAuto();
            callaza_li_Matrix.CALLAZA_m_Update();

            CALLAZA_p_SboForm.Freeze(false);

            // Re-read on each refresh so the cached COM matrix matches the current form.
            callaza_i_sboMatrix = CALLAZA_p_Matrixes["CALLAZA_MMOZ"].CALLAZA_p_SboMatrix;
            // Only the first non-null of the three asset parents is checked. Its
            // CALLAZA_p_ValueOfLinkedTo selects the rows with that Col1 value and is then cleared,
            // so the preselection happens only on the next refresh after it is set.
            if (CALLAZA_p_ParentFormFDPDM != null)
            {
                if (CALLAZA_p_ParentFormFDPDM.CALLAZA_p_ValueOfLinkedTo != "")
                {
                    callaza_li_Matrix.CALLAZA_m_SelectRowsEqualValue("Col1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_ValueOfLinkedTo);
                    CALLAZA_p_ParentFormFDPDM.CALLAZA_p_ValueOfLinkedTo = "";
                }
            }
            else if (CALLAZA_p_ParentFormFDPKM != null)
            {
                if (CALLAZA_p_ParentFormFDPKM.CALLAZA_p_ValueOfLinkedTo != "")
                {
                    callaza_li_Matrix.CALLAZA_m_SelectRowsEqualValue("Col1", CALLAZA_p_ParentFormFDPKM.CALLAZA_p_ValueOfLinkedTo);
                    CALLAZA_p_ParentFormFDPKM.CALLAZA_p_ValueOfLinkedTo = "";
                }
            }
            else if (callaza_i_clsFDPPM != null)
            {
                if (callaza_i_clsFDPPM.CALLAZA_p_ValueOfLinkedTo != "")
                {
                    callaza_li_Matrix.CALLAZA_m_SelectRowsEqualValue("Col1", callaza_i_clsFDPPM.CALLAZA_p_ValueOfLinkedTo);
                    callaza_i_clsFDPPM.CALLAZA_p_ValueOfLinkedTo = "";
                }
            }

            // Cleared first because Hashtable.Add throws on a duplicate key, and every refresh
            // adds each column again.
            callaza_i_htMtxSort.Clear();
            foreach (SAPbouiCOM.Column callaza_li_Column in callaza_i_sboMatrix.Columns)
            {
                callaza_i_sboMatrix.Columns.Item(callaza_li_Column.UniqueID).TitleObject.Sortable = true;
                callaza_i_htMtxSort.Add(callaza_li_Column.UniqueID, SAPbouiCOM.BoGridSortType.gst_Ascending);
            }
            // Every column starts as ascending, with Col1 marked as sorted. So the first header
            // click on any column sorts descending: Col1 flips from its stored ascending, and
            // other columns always start descending.
            callaza_i_sSortedCol = "Col1";
        }

        /// <summary>
        /// Zmaze zvoleny zaznam z datovej tabulky
        /// </summary>
        private void CALLAZA_m_DeleteSelectedOsoba()
        {
            CALLAZA_Matrix callaza_li_Matrix;
            ArrayList callaza_li_arlSelectedRows;
            DataTable callaza_li_dttSelectedRows;
            string callaza_li_sKOZ;
            string callaza_li_sKUM;
            CALLAZA_RecordResult callaza_loc_RecordResult_Delete;

            try
            {
                callaza_li_Matrix = CALLAZA_p_Matrixes["CALLAZA_MMOZ"];
                callaza_li_arlSelectedRows = callaza_li_Matrix.CALLAZA_m_GetSelectedRows();
                callaza_li_sKOZ = "";
                callaza_li_sKUM = "";
                // With nothing selected, no delete runs and the matrix is not refreshed.
                if (callaza_li_arlSelectedRows.Count > 0)
                {
                    callaza_li_dttSelectedRows = callaza_li_Matrix.CALLAZA_m_GetRecords(callaza_li_arlSelectedRows);
                    foreach (DataRow callaza_li_dtrRow in callaza_li_dttSelectedRows.Rows)
                    {
                        callaza_li_sKOZ = "";
                        // Col4 holds the record key used for the delete, while Col1 is the value
                        // checked for use and shown in the message.
                        callaza_li_sKOZ = callaza_li_dtrRow["Col4"].ToString();
                        callaza_li_sKUM = "";
                        callaza_li_sKUM = callaza_li_dtrRow["Col1"].ToString();
                        // Rows are handled in order. The first row found in use shows a message
                        // and stops the loop, so rows deleted before it stay deleted and later
                        // rows are not tried.
                        if (CALLAZA_m_ExistPouzitieOsoby(callaza_li_sKUM))
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_DeleteSelectedOsoba_01");
                            callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_li_sKUM);
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            break;
                        }

                        // The record key is padded to 8 characters by CALLAZA_m_DoplnNaPocetZnakov
                        // before the delete.
                        callaza_li_sKOZ = CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(callaza_li_sKOZ, 8);
                        callaza_loc_RecordResult_Delete = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, callaza_li_sKOZ);
                        // A failed delete only shows its error text, and the loop continues with
                        // the next row.
                        if (callaza_loc_RecordResult_Delete.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_RecordResult_Delete.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                    }
                    // Runs once after the loop, even after a break, so the list shows whatever was
                    // actually deleted.
                    CALLAZA_m_RefreshMatrix();
                }
            }
            catch (Exception callaza_loc_Err)
            {
                throw callaza_loc_Err;
            }
        }

        /// <summary>
        /// Overi existenciu pouzite osoby
        /// </summary>
        /// <param name="callaza_a_sKOZ"></param>
        /// <returns></returns>
        private bool CALLAZA_m_ExistPouzitieOsoby(string callaza_a_sKOZ)
        {
            bool callaza_li_bRet = false;
            string callaza_li_sSQL;
            CALLAZA_DataSupply callaza_li_dtsRecords;

            // The key is escaped before it replaces the callaza_parameter placeholder.
            callaza_li_sSQL = callaza_i_sSelectOvereniePouzitiaOsoby.Replace("callaza_parameter", CALLAZA_m_EscapeSqlValue(callaza_a_sKOZ));
            callaza_li_dtsRecords = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_li_sSQL);
            try
            {
                // An empty result means the person is not in use. Otherwise the first column of
                // the first row decides: any value except "0" counts as in use, so "3" returns
                // true.
                if (callaza_li_dtsRecords.CALLAZA_p_Rows.Count > 0)
                {
                    if (callaza_li_dtsRecords.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                    {
                        callaza_li_bRet = true;
                    }
                }
                return callaza_li_bRet;
            }
            catch (Exception callaza_loc_Err)
            {
                // The rethrown message is prefixed with the form and method name.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_ExistPouzitieOsoby :: " + callaza_loc_Err.Message);
            }
            finally
            {
                // The data supply is disposed whether the check succeeds or throws.
                if (callaza_li_dtsRecords != null) { callaza_li_dtsRecords.Dispose(); }
            }
        }

        /// <summary>
        /// Tlacidlo vyber 
        /// </summary>
        private void CALLAZA_m_HandleButton1(int callaza_a_iRow)
        {
            CALLAZA_Matrix callaza_li_Matrix;
            ArrayList callaza_li_arlSelectedRows;
            int callaza_li_iRow;
            string callaza_li_sKOZ;
            string callaza_li_sKUM;
            bool callaza_li_bOk = true;
            string callaza_li_sMinDatumPoslednejZmeny = null;

            try
            {
                // Only CALLAZA_FDPKM and CALLAZA_FDPDM parents use the date field, so only they
                // get the mandatory-item and date checks.
                if (CALLAZA_p_ParentFormFDPKM != null || CALLAZA_p_ParentFormFDPDM != null)
                {
                    if(CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_i_sErrMsg))
                    {
                        // The query's first value is parsed as an integer and compared with the
                        // converted date in CALLAZA_EIADZ. A smaller date blocks the pick and the
                        // message shows the bound in SAP format. A value that does not parse
                        // throws, ends in the catch below and leaves this form open.
                        callaza_li_sMinDatumPoslednejZmeny = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectDatumPoslednejZmeny);
                        if (Int32.Parse(this.CALLAZA_p_Items["CALLAZA_EIADZ"].CALLAZA_p_ValueConverted) < Int32.Parse(callaza_li_sMinDatumPoslednejZmeny))
                        {
                            callaza_li_bOk = false;
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleButton1_01");
                            CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg.Replace("%par1%", CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSap(callaza_li_sMinDatumPoslednejZmeny)), 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, "", "");
                        }
                    }
                    else
                    {
                        // The mandatory check failed, and its message is already in
                        // callaza_i_sErrMsg.
                        callaza_li_bOk = false;
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                if(callaza_li_bOk)
                {
                    // Parents are tried in this order and only the first non-null one is filled.
                    if (CALLAZA_p_ParentFormFDPKM != null)
                    {
                        callaza_li_Matrix = CALLAZA_p_Matrixes["CALLAZA_MMOZ"];
                        callaza_li_arlSelectedRows = callaza_li_Matrix.CALLAZA_m_GetSelectedRows();
                        if (callaza_li_arlSelectedRows.Count > 0)
                        {
                            // Copies this form's date to the parent, then the first selected row's
                            // Col1 into CALLAZA_EKOZ and Col2 into CALLAZA_EOZM; any other
                            // selected rows are ignored.
                            CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items["CALLAZA_EIADZ"].CALLAZA_p_Value = CALLAZA_p_Items["CALLAZA_EIADZ"].CALLAZA_p_Value;
                            callaza_li_iRow = (int)callaza_li_arlSelectedRows[0];
                            callaza_li_sKOZ = callaza_li_Matrix.CALLAZA_m_GetCellValue("Col1", callaza_li_iRow);
                            CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Value = callaza_li_sKOZ;
                            callaza_li_sKUM = callaza_li_Matrix.CALLAZA_m_GetCellValue("Col2", callaza_li_iRow);
                            CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items["CALLAZA_EOZM"].CALLAZA_p_Value = callaza_li_sKUM;

                            // Outside add mode, the parent's CALLAZA_m_ModeUpdate is called; a
                            // parent in add mode keeps its mode.
                            if (CALLAZA_p_ParentFormFDPKM.CALLAZA_p_SboForm.Mode != SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                            {
                                CALLAZA_p_ParentFormFDPKM.CALLAZA_m_ModeUpdate();
                            }
                        }
                        else
                        {
                            // With no selection, an existing pick is cleared from the parent, and
                            // the parent's mode changes only when something was actually cleared.
                            if (CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Value != "")
                            {
                                CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Value = "";
                                CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items["CALLAZA_EOZM"].CALLAZA_p_Value = "";
                                if (CALLAZA_p_ParentFormFDPKM.CALLAZA_p_SboForm.Mode != SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                                {
                                    CALLAZA_p_ParentFormFDPKM.CALLAZA_m_ModeUpdate();
                                }
                            }
                        }
                    }
                    else if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        // Same steps as the CALLAZA_FDPKM branch, applied to the CALLAZA_FDPDM
                        // parent.
                        callaza_li_Matrix = CALLAZA_p_Matrixes["CALLAZA_MMOZ"];
                        callaza_li_arlSelectedRows = callaza_li_Matrix.CALLAZA_m_GetSelectedRows();
                        if (callaza_li_arlSelectedRows.Count > 0)
                        {
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EIADZ"].CALLAZA_p_Value = CALLAZA_p_Items["CALLAZA_EIADZ"].CALLAZA_p_Value;
                            callaza_li_iRow = (int)callaza_li_arlSelectedRows[0];
                            callaza_li_sKOZ = callaza_li_Matrix.CALLAZA_m_GetCellValue("Col1", callaza_li_iRow);
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Value = callaza_li_sKOZ;
                            callaza_li_sKUM = callaza_li_Matrix.CALLAZA_m_GetCellValue("Col2", callaza_li_iRow);
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EOZM"].CALLAZA_p_Value = callaza_li_sKUM;
                            if (CALLAZA_p_ParentFormFDPDM.CALLAZA_p_SboForm.Mode != SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                            {
                                CALLAZA_p_ParentFormFDPDM.CALLAZA_m_ModeUpdate();
                            }
                        }
                        else
                        {
                            if (CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Value != "")
                            {
                                CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Value = "";
                                CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EOZM"].CALLAZA_p_Value = "";
                                if (CALLAZA_p_ParentFormFDPDM.CALLAZA_p_SboForm.Mode != SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                                {
                                    CALLAZA_p_ParentFormFDPDM.CALLAZA_m_ModeUpdate();
                                }
                            }
                        }

                    }
                    else if (callaza_i_clsFDPPM != null)
                    {
                        callaza_li_Matrix = CALLAZA_p_Matrixes["CALLAZA_MMOZ"];
                        callaza_li_arlSelectedRows = callaza_li_Matrix.CALLAZA_m_GetSelectedRows();
                        if (callaza_li_arlSelectedRows.Count > 0)
                        {
                            // The CALLAZA_FDPPM parent receives Col1 and Col2 but no date, as it
                            // skipped the date check above.
                            callaza_li_iRow = (int)callaza_li_arlSelectedRows[0];
                            callaza_i_clsFDPPM.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Value = callaza_li_Matrix.CALLAZA_m_GetCellValue("Col1", callaza_li_iRow);
                            callaza_i_clsFDPPM.CALLAZA_p_Items["CALLAZA_EOZM"].CALLAZA_p_Value = callaza_li_Matrix.CALLAZA_m_GetCellValue("Col2", callaza_li_iRow);
                            if (callaza_i_clsFDPPM.CALLAZA_p_SboForm.Mode != SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                            {
                                callaza_i_clsFDPPM.CALLAZA_m_ModeUpdate();
                            }
                        }
                        else if (callaza_i_clsFDPPM.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Value != "")
                        {
                            callaza_i_clsFDPPM.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Value = "";
                            callaza_i_clsFDPPM.CALLAZA_p_Items["CALLAZA_EOZM"].CALLAZA_p_Value = "";
                            if (callaza_i_clsFDPPM.CALLAZA_p_SboForm.Mode != SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                            {
                                callaza_i_clsFDPPM.CALLAZA_m_ModeUpdate();
                            }
                        }
                    }
                    else if (callaza_i_clsFVINVIMP != null)
                    {
                        // The CALLAZA_FVINVIMP parent receives only the Col1 value, and its form
                        // mode is not touched.
                        callaza_li_Matrix = CALLAZA_p_Matrixes["CALLAZA_MMOZ"];
                        callaza_li_arlSelectedRows = callaza_li_Matrix.CALLAZA_m_GetSelectedRows();
                        if (callaza_li_arlSelectedRows.Count > 0)
                        {
                            callaza_li_iRow = (int)callaza_li_arlSelectedRows[0];
                            callaza_li_sKOZ = callaza_li_Matrix.CALLAZA_m_GetCellValue("Col1", callaza_li_iRow);
                            callaza_i_clsFVINVIMP.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Value = callaza_li_sKOZ;
                            // Choosing a person clears the other filter field, CALLAZA_EKUM, on
                            // the inventory form.
                            callaza_i_clsFVINVIMP.CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Value = "";
                        }
                        else
                        {
                            callaza_i_clsFVINVIMP.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Value = "";
                        }
                    }
                    else if (callaza_i_clsFVTE != null)
                    {
                        // CALLAZA_FVTE receives only CALLAZA_EKOZ, which is cleared when nothing
                        // is selected; its mode is not touched.
                        callaza_li_Matrix = CALLAZA_p_Matrixes["CALLAZA_MMOZ"];
                        callaza_li_arlSelectedRows = callaza_li_Matrix.CALLAZA_m_GetSelectedRows();
                        if (callaza_li_arlSelectedRows.Count > 0)
                        {
                            callaza_li_iRow = (int)callaza_li_arlSelectedRows[0];
                            callaza_li_sKOZ = callaza_li_Matrix.CALLAZA_m_GetCellValue("Col1", callaza_li_iRow);
                            callaza_i_clsFVTE.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Value = callaza_li_sKOZ;
                        }
                        else
                        {
                            callaza_i_clsFVTE.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Value = "";
                        }
                    }
                    // Reached whenever the checks pass, also when no known parent is set or
                    // nothing is selected.
                    CALLAZA_p_SboForm.Close();
                }

            }
            catch (Exception callaza_loc_Err)
            {
                // Errors, including a failed integer parse above, are shown in a message box and
                // not rethrown, so the form stays open.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + 
                    ".CALLAZA_m_HandleButton1 :: " + callaza_loc_Err.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
        }

        /// <summary>
        /// Zoradi tabulku na zaklade zvoleneho stlpca
        /// </summary>
        /// <param name="pVal"></param>
        /// <returns></returns>
        private bool CALLAZA_m_SortTable(ref SAPbouiCOM.ItemEvent pVal)
        {
            SAPbouiCOM.BoGridSortType callaza_li_SortType;
            bool callaza_li_bReturn = true;

            try
            {
                // Only columns registered in CALLAZA_m_RefreshMatrix can be sorted. The selection
                // is cleared because its row indexes would no longer match after the sort.
                if (callaza_i_htMtxSort.ContainsKey(pVal.ColUID))
                {
                    callaza_i_sboMatrix.ClearSelections();

                    // A repeat click on the last sorted column flips its stored direction, and a
                    // click on another column starts descending. For example, Col2 clicked after a
                    // refresh sorts descending, and clicked again sorts ascending.
                    if (pVal.ColUID == callaza_i_sSortedCol)
                    {
                        callaza_li_SortType = (SAPbouiCOM.BoGridSortType)callaza_i_htMtxSort[pVal.ColUID];
                        if (callaza_li_SortType == SAPbouiCOM.BoGridSortType.gst_Ascending)
                        {
                            callaza_li_SortType = SAPbouiCOM.BoGridSortType.gst_Descending;
                        }
                        else
                        {
                            callaza_li_SortType = SAPbouiCOM.BoGridSortType.gst_Ascending;
                        }
                    }
                    else
                    {
                        callaza_li_SortType = SAPbouiCOM.BoGridSortType.gst_Descending;
                    }
                    switch (pVal.ColUID)
                    {
                        default:
                            // The header sort reorders the rows on screen only; callaza_i_sSort
                            // and the list query are unchanged.
                            callaza_i_sboMatrix.Columns.Item(pVal.ColUID).TitleObject.Sort(callaza_li_SortType);
                            break;
                    }
                    // Stored so the next click on this column can reverse it.
                    callaza_i_htMtxSort[pVal.ColUID] = callaza_li_SortType;
                    callaza_i_sSortedCol = pVal.ColUID;
                }
            }
            catch (Exception callaza_loc_Err)
            {
                // Returns false after showing the error message.
                callaza_li_bReturn = false;
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_SortTable :: " + callaza_loc_Err.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            return callaza_li_bReturn;
        }

        /// <summary>
        /// Zoradi tabulku podla formulara CALLAZA_FD996
        /// </summary>
        /// <param name="callaza_a_sboMatrix996"></param>
        /// <param name="callaza_a_sboUDS1"></param>
        /// <param name="callaza_a_sboUDS2"></param>
        public void CALLAZA_m_SortTable996(SAPbouiCOM.Matrix callaza_a_sboMatrix996, SAPbouiCOM.UserDataSource callaza_a_sboUDS1, SAPbouiCOM.UserDataSource callaza_a_sboUDS2)
        {
            string callaza_li_sSQL;
            string callaza_li_sColumn;
            string callaza_li_sDESC;
            SAPbouiCOM.ValidValues callaza_li_vail;
            int callaza_li_iRowCount996;

            try
            {
                CALLAZA_p_SboForm.Freeze(true);
                callaza_li_sSQL = "";
                // Rows whose column choice equals the first valid value of column 1 in the
                // CALLAZA_FD996 matrix are skipped in the loop below.
                callaza_li_vail = callaza_a_sboMatrix996.Columns.Item(1).ValidValues;
                callaza_li_iRowCount996 = callaza_a_sboMatrix996.RowCount;

                // Each row of the CALLAZA_FD996 matrix adds one "alias ASC/DESC," item, skipping
                // empty rows and rows holding the first valid value. The value "2" in the second
                // data source means descending. For example, two rows give "U_A ASC,U_B DESC".
                for (int callaza_li_i = 1; callaza_li_i <= callaza_li_iRowCount996; callaza_li_i++)
                {
                    // GetLineData copies row i into the bound user data sources, so UDS1 and UDS2
                    // then hold that row's column UID and direction.
                    callaza_a_sboMatrix996.GetLineData(callaza_li_i);
                    if (callaza_a_sboUDS1.ValueEx != "" && callaza_a_sboUDS1.ValueEx != callaza_li_vail.Item(0).Value)
                    {
                        // UDS1 holds a column UID of this form's matrix, and its data-bind alias
                        // is the database column written into the ORDER BY.
                        callaza_li_sColumn = callaza_i_sboMatrix.Columns.Item(callaza_a_sboUDS1.ValueEx).DataBind.Alias;
                        if (callaza_a_sboUDS2.ValueEx == "2")
                        {
                            callaza_li_sDESC = "DESC";
                        }
                        else
                        {
                            callaza_li_sDESC = "ASC";
                        }
                        callaza_li_sSQL = callaza_li_sSQL + callaza_li_sColumn + " " + callaza_li_sDESC + ",";
                    }
                }
                // Drops the trailing comma left by the loop.
                callaza_li_sSQL = callaza_li_sSQL.Substring(0, callaza_li_sSQL.Length - 1);

                // Replaces the previous sort text, and the refresh below rebuilds the list query
                // with it.
                callaza_i_sSort = callaza_li_sSQL;
                CALLAZA_m_RefreshMatrix();
            }
            catch (Exception callaza_loc_Err)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_SortTable996 :: " + callaza_loc_Err.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            finally
            {
                // Unfreezes even when the loop or the refresh failed; CALLAZA_m_RefreshMatrix also
                // freezes and unfreezes inside.
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
        }
    }
}
