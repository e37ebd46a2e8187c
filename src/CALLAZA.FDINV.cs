/*
 * Loads one inventory header, chosen by the parent form, and its rows into a matrix. The user
 * edits each row's action and values, ticks rows, and then applies the ticked actions to
 * CALLAZA_MEM records. SQL text comes from an XML source as templates whose callaza_parameter
 * tokens are filled in the constructor, at load and per row. Edits to tracked columns collect row
 * numbers in callaza_i_alZmenyRows, which the update button saves before actions may run again,
 * and CALLAZA_m_HandleButtons swaps the buttons between those two states. Each action runs in its
 * own company transaction, and failures go to a text log that the user may open in Notepad.
 */
using System;
using System.Threading;
using System.Data;
using System.Collections;
using System.IO;
using System.Diagnostics;      // pouzite pri NOTEPAD.EXE
using SAPbouiCOM;              // nutne pre UI
using SAPbobsCOM;              // nutne pre DI
using CALLAZA.Base;                // nutne pre spolocne triedy
using CALLAZA.Base.Record;         // nutne pre spolocne triedy s databazou
using CALLAZA.Base.StoredProcs;    // nutne pre spolocne triedy pre volanie ulozenych procedur
using CALLAZA.Base.Form;           // nutne pre spolocne triedy pre UI
using CALLAZA.Base.Table;          // nutne pre spolocne triedy pre prácu s tabuľkami
using CALLAZA.Base.Report;         // nutne pre spolocne triedy pre zostavy
using CALLAZA.Base.AddOn;          // nutne pre spolocne triedy pre AddOn
namespace CALLAZA.MAJETOK
{
    /// <summary>type: CALLAZA_Base.CALLAZA_Form
    /// Majetok - Inventúra - CALLAZA_FDINV
    /// </summary>
    public partial class CALLAZA_FDINV : CALLAZA_Form
    {
        /// <summary>
        /// FDINV
        /// </summary>
        /// <param name="callaza_a_clsAddOn">MAJETOK.CALLAZA_AddOn</param>
        /// <param name="callaza_a_sFormName">Názov formulára</param>
        /// <param name="callaza_a_ParentObject">Odkaz na PARENT type (ak sa jedná o child formulár)</param>
        public CALLAZA_FDINV(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Every SQL template starts empty and is read from the XML source further down; these
            // defaults only give the fields a non-null value until then.
            callaza_i_sErrMsg = string.Empty;
            callaza_i_sINVH = "";
            // Holds the mark that the next header click on Col8 writes to every eligible row;
            // starting at "x" makes the first header click tick them.
            callaza_i_sZnakStlpecX = "x";
            // The row table name is taken from the matrix ID, so one string names the matrix, the
            // table written by CALLAZA_m_Aktualizacia and the table label in error keys.
            callaza_i_sUserTableNameMINVR = callaza_i_sMatrix;
            callaza_i_sUserTableNameMEM = "CALLAZA_MEM";
            callaza_i_sUserTableNameMPOH = "CALLAZA_MPOH";
            // Count of rows already done, -1 until CALLAZA_m_MatrixNaplnenie counts the Col6 = "Y"
            // rows; after actions run it is compared with the matrix row count to set the header
            // status.
            callaza_i_iAkcieVykonanePocet = -1;
            // Matrix row numbers (1-based) edited since the last update; every place that adds a
            // row checks Contains first, so each row appears once.
            callaza_i_alZmenyRows = new ArrayList();
            // Filled in CALLAZA_m_LoadForm with pairs of matrix column ID and table field name.
            callaza_i_htZmenyColumns = new Hashtable();
            callaza_i_sAkciaOldValue = "";
            // Report name and location handed to the report viewer by CALLAZA_m_ThreadTlac.
            callaza_i_sNameRpt = "InventuraProtokol";
            callaza_i_sLocation = "InventuraProtokol";
            callaza_i_htParams = new Hashtable();
            callaza_i_sSelectInventura = "";
            callaza_i_sSelectInventuraRiadky = "";
            callaza_i_sUpdateMINVR = "";
            callaza_i_sUpdateMINVH = "";
            callaza_i_sSelectMUM = "";
            callaza_i_sSelectMOZ = "";
            callaza_i_sSelectPredbezneVyradenie = "";
            callaza_i_sSelectFormatAccount = "";

            // Must be set before the templates are read below, because CALLAZA_p_Bussiness reaches
            // the business object through this field.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // Resolves the parent form here so that CALLAZA_m_LoadForm can read the inventory
            // number from it.
            CALLAZA_m_SettingParentForms();

            // Templates 1 to 8 of the form's SQL source, used later as header select, row select,
            // row update, header update, MUM and MOZ lookups, the select for action "4" and the
            // account format select. Their callaza_parameter tokens are replaced later.
            callaza_i_sSelectInventura = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectInventuraRiadky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 2);
            callaza_i_sUpdateMINVR = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 3);
            callaza_i_sUpdateMINVH = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 4);
            callaza_i_sSelectMUM = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 5);
            callaza_i_sSelectMOZ = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 6);
            callaza_i_sSelectPredbezneVyradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 7);
            callaza_i_sSelectFormatAccount = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 8);
        }




        /// <summary>
        /// Keeps a typed reference to the parent only when it is one of the two form classes
        /// matched by full type name. Any other parent, or none, leaves both references null, so
        /// CALLAZA_m_LoadForm finds no inventory number and loads nothing.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (base.CALLAZA_p_ParentObject != null)
            {
                switch (base.CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FVINVIMP": this.callaza_i_clsFVINVIMP = (CALLAZA_FVINVIMP)base.CALLAZA_p_ParentObject; break;
                    case "CALLAZA.MAJETOK.CALLAZA_FZINV": this.callaza_i_clsFZINV = (CALLAZA_FZINV)base.CALLAZA_p_ParentObject; break;
                }
            }
        }




        #region PROPERTIES

        //CALLAZA_AddOn
        public CALLAZA_AddOn CALLAZA_p_AddOn { get { return this.callaza_i_clsAddOn; } }
        //CALLAZA_Bussiness
        public CALLAZA_Bussiness CALLAZA_p_Bussiness { get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; } }

        #endregion

        #region EVENTS

        /// <summary>
        /// The form's own loading runs before the base handler.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        { this.CALLAZA_m_LoadForm(); base.CALLAZA_m_FormLoadEvent(); }

        /// <summary>
        /// Runs after the platform has handled the press. The update button resets the buttons to
        /// their load state only when CALLAZA_m_Aktualizacia reports that every changed row was
        /// saved; after a partial failure the action button stays disabled.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_BAKC": this.CALLAZA_m_VykonatAkcie(); break;
                case "CALLAZA_BAKT": if (this.CALLAZA_m_Aktualizacia()) this.CALLAZA_m_HandleButtons(1); break;
                case "CALLAZA_BTP": this.CALLAZA_m_TlacProtokolu(); break;
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Row 0 of a matrix column is its title, so a click there on Col8 toggles all eligible
            // rows, while a click on a data row toggles only that row.
            if (pVal.ItemUID == callaza_i_sMatrix)
            {
                if (pVal.ColUID == "Col8" && pVal.Row > 0)
                {
                    // Rows whose action is already done (Col6 = "Y") cannot be ticked or unticked.
                    // After a click on a single row, callaza_i_sZnakStlpecX is set to "", so the
                    // next header click ticks every row again.
                    if (callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col6", pVal.Row) != "Y")
                    {
                        this.callaza_i_sZnakStlpecX = "";
                        // Toggles between "x" and ""; any other cell content counts as unticked
                        // and becomes "x".
                        if (callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col8", pVal.Row) != "x")
                        {
                            callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col8", pVal.Row, "x");
                        }
                        else
                        {
                            callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col8", pVal.Row, "");
                        }
                    }
                }
                else if (pVal.ColUID == "Col8" && pVal.Row == 0)
                {
                    this.CALLAZA_m_OznacenieVsetkychKariet();
                }
            }
            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Runs before the combo change is applied, so Col5 still holds the old action. For a
        /// partial inventory it saves that old value when the row's code column is empty, Col3I
        /// when callaza_i_bINVUmiestnenie is set and Col4I otherwise. The after-handler uses the
        /// saved value to undo the change.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            // Cleared on every combo event so that an old value from another row is never
            // restored.
            callaza_i_sAkciaOldValue = "";

            if (pVal.ItemChanged && pVal.ColUID == "Col5" && callaza_i_bINVCiastocna)
            {
                string sColUID = callaza_i_bINVUmiestnenie ? "Col3I" : "Col4I";

                if (callaza_i_clsMatrix.CALLAZA_m_GetCellValue(sColUID, pVal.Row) == "")
                {
                    callaza_i_sAkciaOldValue = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col5", pVal.Row);
                }
            }
            if (BubbleEvent) { base.CALLAZA_m_COMBO_SELECT_BeforeActionTRUE(ref pVal, out BubbleEvent); }
        }

        /// <summary>
        /// Runs after the change, when Col5 holds the new action. In a partial inventory with the
        /// row's code column empty, actions "1", "2" and "3" are refused: the saved old value is
        /// written back and bubbling stops, so the row is not marked changed. Example: a partial
        /// inventory with callaza_i_bINVUmiestnenie set and Col3I empty reverts a choice of "2",
        /// while a choice of "4" is kept.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            if (pVal.ItemChanged && pVal.ColUID == "Col5" && callaza_i_bINVCiastocna)
            {
                string sColUID = callaza_i_bINVUmiestnenie ? "Col3I" : "Col4I";

                if (callaza_i_clsMatrix.CALLAZA_m_GetCellValue(sColUID, pVal.Row) == "")
                {
                    string sCellValueOldValue = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col5", pVal.Row);
                    if (sCellValueOldValue == "1" || sCellValueOldValue == "2" || sCellValueOldValue == "3")
                    {
                        callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col5", pVal.Row, callaza_i_sAkciaOldValue);
                        BubbleEvent = false;
                    }
                }
            }

            // An edit to a tracked column adds the row once to the change list. The first such
            // change also flips the buttons, so actions and printing wait until the update has
            // run.
            if (BubbleEvent)
            {
                if (pVal.ItemChanged && callaza_i_htZmenyColumns.ContainsKey(pVal.ColUID) && !callaza_i_alZmenyRows.Contains(pVal.Row))
                {
                    callaza_i_alZmenyRows.Add(pVal.Row);
                    if (callaza_i_clsBAKC.CALLAZA_p_SboItem.Enabled) { this.CALLAZA_m_HandleButtons(2); }
                }

                // Action "5" empties Col9 and Col10 of that row. This happens after the change
                // tracking, so the row is already listed and the emptied values are what the
                // update saves.
                if( pVal.ColUID == "Col5" && callaza_i_clsMatrix.CALLAZA_m_GetCellValue(pVal.ColUID, pVal.Row)== "5") {
                    callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col9", pVal.Row, "");
                    callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col10", pVal.Row, "");
                }

                base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// Same change tracking as the combo handler, for validated edits to any tracked column.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemChanged && callaza_i_htZmenyColumns.ContainsKey(pVal.ColUID) && !callaza_i_alZmenyRows.Contains(pVal.Row))
            {
                callaza_i_alZmenyRows.Add(pVal.Row);
                if (callaza_i_clsBAKC.CALLAZA_p_SboItem.Enabled) { this.CALLAZA_m_HandleButtons(2); }
            }
            base.CALLAZA_m_VALIDATE_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Handles the account list bound to Col10 in CALLAZA_m_LoadForm, for data rows only (Row
        /// &gt; 0). The chosen AcctCode goes into Col101, and the display text returned by template
        /// 8 goes into the clicked column.
        /// </summary>
        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            IChooseFromListEvent oCFLE = (IChooseFromListEvent)pVal;
            SAPbouiCOM.DataTable dtResult = oCFLE.SelectedObjects;
            string sChooseFromListUID = oCFLE.ChooseFromListUID;
            if (dtResult != null)
            {
                try
                {
                    string sAcctCode = "";
                    string sAcctCodeNew = "";

                    if (sChooseFromListUID == "CFL_MD" && pVal.Row > 0)
                    {
                        sAcctCode = dtResult.GetValue("AcctCode", 0).ToString();
                        // The account code is escaped and placed into template 8; the first value
                        // of the result is the text shown in the cell.
                        sAcctCodeNew = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(this.callaza_i_sSelectFormatAccount.Replace("callaza_parameter", CALLAZA_m_EscapeSql(sAcctCode)));

                        // An empty code, or the code already held in Col101, changes nothing, so
                        // choosing the same account again does not mark the row changed.
                        if (sAcctCode != "" && callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col101", pVal.Row) != sAcctCode)
                        {
                            try
                            {
                                callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col101", pVal.Row, sAcctCode);
                                callaza_i_clsMatrix.CALLAZA_m_SetCellValue(pVal.ColUID, pVal.Row, sAcctCodeNew);

                                if (!callaza_i_alZmenyRows.Contains(pVal.Row))
                                {
                                    callaza_i_alZmenyRows.Add(pVal.Row);
                                    if (callaza_i_clsBAKC.CALLAZA_p_SboItem.Enabled) { this.CALLAZA_m_HandleButtons(2); }
                                }
                            }
                            finally { base.CALLAZA_p_SboForm.Update(); }
                        }
                    }
                }
                catch (Exception ex) { this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", ""); }
            }
            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region NORMAL FUNCTIONS

        /// <summary>
        /// Resolves the matrix and the action button, maps the tracked columns and reads the
        /// header. It then shows or hides the partial-inventory fields, fills the matrix and
        /// finishes the header and row update templates. An exception shows a message and skips the
        /// final refresh.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            bool callaza_bErrUI = false;
            try
            {
                // Both wrappers are kept in fields because the event handlers read cells through
                // the matrix wrapper and test the action button's Enabled state to know whether
                // the changed state is already set.
                callaza_i_clsMatrix = base.CALLAZA_p_Matrixes.get_Item(callaza_i_sMatrix);
                callaza_i_clsBAKC = base.CALLAZA_p_Items.get_Item("CALLAZA_BAKC");

                // Start in the load state: actions and printing allowed, update disabled until a
                // row changes.
                this.CALLAZA_m_HandleButtons(1);

                // Maps matrix column IDs to the row-table fields that CALLAZA_m_Aktualizacia
                // writes. The same keys decide which edits put a row into the change list.
                this.callaza_i_htZmenyColumns.Add("Col5", "U_CALLAZA_AKC");
                this.callaza_i_htZmenyColumns.Add("Col9", "U_CALLAZA_SVM");
                this.callaza_i_htZmenyColumns.Add("Col10", "U_CALLAZA_MD");

                // The inventory number comes from whichever parent was resolved; with neither,
                // callaza_i_sINVH stays empty and the block below is skipped.
                if (this.callaza_i_clsFVINVIMP != null) { this.callaza_i_sINVH = this.callaza_i_clsFVINVIMP.CALLAZA_p_INVH; }
                else if (this.callaza_i_clsFZINV != null) { this.callaza_i_sINVH = this.callaza_i_clsFZINV.CALLAZA_p_INVH; }

                if (callaza_i_sINVH != "")
                {
                    // The header template is filled in place, so the field keeps the filled text
                    // for the life of the form.
                    callaza_i_sSelectInventura = callaza_i_sSelectInventura.Replace("callaza_parameter", CALLAZA_m_EscapeSql(callaza_i_sINVH));
                    System.Data.DataTable dtRecord = null;
                    dtRecord = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectInventura);
                    // Exactly one header row is required. Zero or several rows clear the inventory
                    // number, show message CALLAZA_m_LoadForm_01 and close the form.
                    if (dtRecord.Rows.Count == 1)
                    {
                        // Header values are copied to the form items; the date goes through
                        // CALLAZA_p_ValueConverted, the other fields are set as plain text.
                        base.CALLAZA_p_Items.get_Item("CALLAZA_EDATUM").CALLAZA_p_ValueConverted = dtRecord.Rows[0]["CALLAZA_EDATUM"].ToString();
                        base.CALLAZA_p_Items.get_Item("CALLAZA_EKOD").CALLAZA_p_Value = dtRecord.Rows[0]["CALLAZA_EKOD"].ToString();
                        base.CALLAZA_p_Items.get_Item("CALLAZA_ENAZOV").CALLAZA_p_Value = dtRecord.Rows[0]["CALLAZA_ENAZOV"].ToString();

                        base.CALLAZA_p_Items.get_Item("CALLAZA_HCI").CALLAZA_p_Value = dtRecord.Rows[0]["CALLAZA_HCI"].ToString();

                        // HCI "Y" marks a partial inventory: EKUM and EKOZ are filled, and a
                        // non-empty EKUM also sets callaza_i_bINVUmiestnenie, which makes the
                        // combo checks look at Col3I instead of Col4I. Any other HCI value hides
                        // both labels and both fields.
                        if (base.CALLAZA_p_Items.get_Item("CALLAZA_HCI").CALLAZA_p_Value == "Y")
                        {
                            base.CALLAZA_p_Items.get_Item("CALLAZA_EKUM").CALLAZA_p_Value = dtRecord.Rows[0]["CALLAZA_EKUM"].ToString();
                            base.CALLAZA_p_Items.get_Item("CALLAZA_EKOZ").CALLAZA_p_Value = dtRecord.Rows[0]["CALLAZA_EKOZ"].ToString();

                            this.callaza_i_bINVCiastocna = true;
                            if (dtRecord.Rows[0]["CALLAZA_EKUM"].ToString() != "") { this.callaza_i_bINVUmiestnenie = true; }
                        }
                        else
                        {
                            base.CALLAZA_p_Items.get_Item("CALLAZA_LKUM").CALLAZA_p_SboItem.Visible = false;
                            base.CALLAZA_p_Items.get_Item("CALLAZA_EKUM").CALLAZA_p_SboItem.Visible = false;
                            base.CALLAZA_p_Items.get_Item("CALLAZA_LKOZ").CALLAZA_p_SboItem.Visible = false;
                            base.CALLAZA_p_Items.get_Item("CALLAZA_EKOZ").CALLAZA_p_SboItem.Visible = false;
                        }

                        // Binds list CFL_MD to Col10, offering accounts whose Postable is "Y" and
                        // returning AcctCode.
                        this.callaza_i_sboCFL_MD = this.CALLAZA_m_SetCFL_Column(base.CALLAZA_p_SboForm, callaza_i_sMatrix, "Col10", "CFL_MD", "1", "AcctCode", BoConditionOperation.co_EQUAL, "Postable", "Y");
                    }
                    else
                    {
                        this.callaza_i_sINVH = "";
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                            this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01"), 1, "", "", "");
                        base.CALLAZA_p_SboForm.Close();
                    }

                    // The row select uses the same escaped inventory number as the header select.
                    callaza_i_sSelectInventuraRiadky = callaza_i_sSelectInventuraRiadky.Replace("callaza_parameter", CALLAZA_m_EscapeSql(callaza_i_sINVH));

                    CALLAZA_m_MatrixNaplnenie();

                    // In the header update, parameter1 is the inventory number and parameter3 the
                    // current user's signature.
                    callaza_i_sUpdateMINVH = callaza_i_sUpdateMINVH.Replace("callaza_parameter1", CALLAZA_m_EscapeSql(callaza_i_sINVH));
                    // callaza_parameter2 in the header update stays open here. It is filled with
                    // the status when actions run.
                    callaza_i_sUpdateMINVH = callaza_i_sUpdateMINVH.Replace("callaza_parameter3", base.CALLAZA_p_SboCompany.UserSignature.ToString());

                    // The row update gets the user signature now. Its row ID (parameter1) is
                    // filled per row when an action runs, on a new string each time, so the
                    // template stays reusable.
                    callaza_i_sUpdateMINVR = callaza_i_sUpdateMINVR.Replace("callaza_parameter2", base.CALLAZA_p_SboCompany.UserSignature.ToString());

                    //Spolocne hodnotype prazdne pre vsetky akcie
                    callaza_i_clsMatrix.CALLAZA_p_SboMatrix.Columns.Item("Col9").ValidValues.Add("", "");
                }
            }
            catch (Exception ex) { callaza_bErrUI = true; base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + ex.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", ""); }
            finally
            {
                // The refresh runs only when no exception was shown.
                if (!callaza_bErrUI) { base.CALLAZA_p_SboForm.Refresh(); }
            }
        }


        /// <summary>
        /// Reloads the matrix from the row select, counts rows already done and makes rows
        /// read-only that may not change. It is called at load and again after actions commit, so
        /// the done count reflects the last reload.
        /// </summary>
        private void CALLAZA_m_MatrixNaplnenie()
        {
            try
            {
                this.callaza_i_clsMatrix.CALLAZA_m_Clear();

                // The form is frozen while rows are loaded and cells set, so it is not redrawn
                // after each change.
                base.CALLAZA_p_SboForm.Freeze(true);

                this.callaza_i_dsMINVR = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sSelectInventuraRiadky);
                this.callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(this.callaza_i_dsMINVR);

                CommonSetting oCS = callaza_i_clsMatrix.CALLAZA_p_SboMatrix.CommonSetting;
                System.Data.DataTable dtResult = this.callaza_i_clsMatrix.CALLAZA_m_GetRecords();
                if (dtResult != null)
                {
                    // The count of Col6 = "Y" rows is kept for CALLAZA_m_VykonatAkcie, which
                    // compares it with the row count to set the header status.
                    this.callaza_i_iAkcieVykonanePocet = dtResult.Select("Col6='Y'").GetLength(0);
                    // Rows already done or with Col12 = "N" become read-only, using Col0 as the
                    // matrix row number. Rows with Col12 = "N" that are not done are also ticked,
                    // so they run with the next actions; the header toggle skips them, so it never
                    // unticks them. Example: Col6 not "Y" and Col12 "N" gives a read-only, ticked
                    // row.
                    foreach (System.Data.DataRow dr in dtResult.Select("Col6='Y' OR Col12='N'"))
                    {
                        oCS.SetRowEditable(Convert.ToInt32(dr["Col0"]), false);
                        if (dr["Col6"].ToString() != "Y" && dr["Col12"].ToString() == "N") { this.callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col8", Convert.ToInt32(dr["Col0"].ToString()), "x"); }
                    }
                }
                this.callaza_i_clsMatrix.CALLAZA_m_Update();

                base.CALLAZA_p_SboForm.Freeze(false);
            }
            catch (Exception ex)
            {
                base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_MatrixNaplnenie :: " + ex.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            finally
            {
                // Any transaction still open is rolled back, and the data supply is disposed
                // whether loading succeeded or not.
                if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction) { CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack); }
                if (this.callaza_i_dsMINVR != null) { this.callaza_i_dsMINVR.Dispose(); }
            }
        }

        /// <summary>
        /// The cells get the mark held before the toggle. With "x" stored, eligible rows are ticked
        /// and "" is stored; the next header click then writes "" and stores "x". A single-row
        /// click on Col8 stores "", so the header click after it writes "". Rows done (Col6 "Y") or
        /// with Col12 "N" are left as they are.
        /// </summary>
        private void CALLAZA_m_OznacenieVsetkychKariet()
        {
            try
            {
                base.CALLAZA_p_SboForm.Freeze(true);

                string sZnakStlpecX = this.callaza_i_sZnakStlpecX;

                this.callaza_i_sZnakStlpecX = this.callaza_i_sZnakStlpecX == "" ? "x" : "";

                // Reads the matrix rows into a DataTable and uses each row's Col0 as the matrix
                // row number for the write.
                System.Data.DataTable dtResult = callaza_i_clsMatrix.CALLAZA_m_GetRecords();
                if (dtResult != null)
                {
                    foreach (System.Data.DataRow dr in dtResult.Rows)
                    {
                        if (dr["Col6"].ToString() != "Y" && dr["Col12"].ToString() != "N") { callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col8", Convert.ToInt32(dr["Col0"].ToString()), sZnakStlpecX); }
                    }
                }
                this.callaza_i_clsMatrix.CALLAZA_m_Update();

                base.CALLAZA_p_SboForm.Freeze(false);
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Runs the Col5 action for every ticked row not yet done, each in its own company
        /// transaction, and collects an error key and a message for each failed row. After at least
        /// one commit it reloads the matrix, writes the header status and mirrors it to the FZINV
        /// parent. It then shows the counts and offers the error log. Returns false only when an
        /// exception reached the outer catch.
        /// </summary>
        private bool CALLAZA_m_VykonatAkcie()
        {
            bool RetVal = false;
            try
            {
                string callaza_sUVYEM = string.Empty;
                string callaza_sUVYIC = string.Empty;
                string callaza_sUVYIR = string.Empty;

                string callaza_sUVYAKC = string.Empty;
                string callaza_sUVYSVM = string.Empty;
                string callaza_sUVYKUM = string.Empty;
                string callaza_sUVYKOZ = string.Empty;
                string callaza_sUVYMD = string.Empty;

                string callaza_sErrKey;
                CALLAZA_RecordResult callaza_RecordUpdateResult;

                ArrayList callaza_alNeaktualizovane = new ArrayList();
                ArrayList callaza_alNeaktualizovaneErrMessage = new ArrayList();

                int callaza_iVykonanych = 0;
                int callaza_iRieseny = 0;

                string callaza_sAddit = "";
                string sAddit = "";
                CALLAZA_ResultSP callaza_ResultSP = null;
                ArrayList callaza_alParamsSP = new ArrayList();

                // Both lookup tables are read once per run; the codes in Col3I and Col4I are
                // checked against them.
                this.callaza_i_dtMUM = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(this.callaza_i_sSelectMUM);
                this.callaza_i_dtMOZ = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(this.callaza_i_sSelectMOZ);

                string sSql = "";
                System.Data.DataTable dtRecord = null;
                string callaza_ColumnName = "";

                //restart aditiv.premennych
                base.CALLAZA_p_AdditiveValues.Clear();

                // A progress message stays in the status bar while rows are processed; the finally
                // block clears it.
                base.CALLAZA_p_SboApplication.SetStatusBarMessage(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode
                    , base.CALLAZA_p_FormName, "CALLAZA_m_VykonatAkcie_05"), BoMessageTime.bmt_Short, false);

                // Matrix rows are 1-based. A row runs when Col8 holds "x" and Col6 is not "Y", so
                // rows already done are never repeated.
                for (int iRow = 1; iRow <= this.callaza_i_clsMatrix.CALLAZA_m_RowsCount(); iRow++)
                {
                    if (this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col8", iRow) == "x" && this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col6", iRow) != "Y")
                    {
                        // Per row, EM keys the CALLAZA_MEM record, Col1 appears in error keys as
                        // IC, ColID is the row ID used by the row update, and Col5 selects the
                        // action.
                        callaza_sUVYEM = this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue("ColEM", iRow);
                        callaza_sUVYIC = this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col1", iRow);
                        callaza_sUVYIR = this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue("ColID", iRow);
                        callaza_sUVYAKC = this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col5", iRow);

                        // Action "1" sets KUM, "2" sets KOZ and "3" sets both on the CALLAZA_MEM
                        // record. Action "4" first inserts a CALLAZA_MPOH record. Any other value,
                        // empty included, only archives and stamps the record. Each case
                        // increments callaza_iRieseny once, so it counts rows tried.
                        switch (callaza_sUVYAKC)
                        {
                            case "1":
                                #region Akcia KUM

                                callaza_iRieseny++;

                                callaza_sUVYKUM = this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col3I", iRow);

                                // The code must match exactly one row of the MUM table or be
                                // empty, and an empty code writes an empty KUM. Example: a code
                                // with no match, or with two, skips the transaction and logs the
                                // key with " KUM:" and message CALLAZA_m_VykonatAkcie_03.
                                if (this.callaza_i_dtMUM.Select("U_CALLAZA_KUM='" + CALLAZA_m_EscapeSql(callaza_sUVYKUM) + "'").GetLength(0) == 1 || callaza_sUVYKUM == "")
                                {
                                    // One transaction per row, so a failure rolls back only this
                                    // row's archive, record update and row update.
                                    CALLAZA_p_AddOn.CALLAZA_p_SboCompany.StartTransaction();

                                    callaza_alParamsSP.Clear();

                                    // Parameters for the archive procedure, in this order: the EM
                                    // value parsed to int, "1", "" and the user signature followed
                                    // by two field names.
                                    callaza_alParamsSP.Add(base.CALLAZA_m_ParseInt(callaza_sUVYEM));
                                    callaza_alParamsSP.Add("1");
                                    callaza_alParamsSP.Add("");
                                    callaza_alParamsSP.Add(base.CALLAZA_p_SboCompany.UserSignature.ToString() + ",U_CALLAZA_POH,U_CALLAZA_PPRIZN");

                                    // The procedure name is built as "sp_" plus the add-on's
                                    // prefix namespace plus its code plus "_Archivacia".
                                    callaza_ResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_Archivacia", callaza_alParamsSP);
                                    if (!callaza_ResultSP.CALLAZA_p_IsError)
                                    {
                                        // Values for the CALLAZA_MEM update are collected in the
                                        // form's shared additive list, which is cleared after each
                                        // row.
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KUM", callaza_i_sUserTableNameMEM, "U_CALLAZA_KUM", callaza_sUVYKUM);
                                        // When CALLAZA_p_PreviazaneUaS is set, the five KST fields
                                        // of the matching MUM row are copied as well; with an
                                        // empty code no row matches and nothing is copied.
                                        if (CALLAZA_p_AddOn.CALLAZA_p_PreviazaneUaS)
                                        {
                                            foreach (System.Data.DataRow callaza_RowMUM in this.callaza_i_dtMUM.Select("U_CALLAZA_KUM='" + CALLAZA_m_EscapeSql(callaza_sUVYKUM) + "'"))
                                            {
                                                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KST", callaza_i_sUserTableNameMEM, "U_CALLAZA_KST", callaza_RowMUM["U_CALLAZA_KST"].ToString());
                                                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KST2", callaza_i_sUserTableNameMEM, "U_CALLAZA_KST2", callaza_RowMUM["U_CALLAZA_KST2"].ToString());
                                                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KST3", callaza_i_sUserTableNameMEM, "U_CALLAZA_KST3", callaza_RowMUM["U_CALLAZA_KST3"].ToString());
                                                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KST4", callaza_i_sUserTableNameMEM, "U_CALLAZA_KST4", callaza_RowMUM["U_CALLAZA_KST4"].ToString());
                                                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KST5", callaza_i_sUserTableNameMEM, "U_CALLAZA_KST5", callaza_RowMUM["U_CALLAZA_KST5"].ToString());
                                            }
                                        }
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKC"
                                            , callaza_i_sUserTableNameMEM, "U_CALLAZA_IAKC", callaza_sUVYAKC);
                                        // The action date is the current local time, converted to
                                        // SQL form and then to the separated form.
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKCD", callaza_i_sUserTableNameMEM, "U_CALLAZA_IAKCD"
                                            , (CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(
                                            CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateTimeToSql(System.DateTime.Now))));
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_INVR", callaza_i_sUserTableNameMEM, "U_CALLAZA_INVR", callaza_sUVYIR);

                                        // Updates the CALLAZA_MEM record whose key is the row's EM
                                        // value.
                                        callaza_RecordUpdateResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableNameMEM, callaza_sUVYEM, null, base.CALLAZA_p_AdditiveValues);
                                        if (!callaza_RecordUpdateResult.CALLAZA_p_IsError)
                                        {
                                            // Cleared on success only; on failure the values stay
                                            // so the error key can list them.
                                            base.CALLAZA_p_AdditiveValues.Clear();

                                            // Runs the row update template with this row's ID.
                                            // Only when it succeeds and the transaction is still
                                            // open is the row committed and counted.
                                            if (CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(this.callaza_i_sUpdateMINVR.Replace("callaza_parameter1", CALLAZA_m_EscapeSql(callaza_sUVYIR)), ref callaza_i_sErrMsg))
                                            {
                                                if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction)
                                                {
                                                    CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                                    callaza_iVykonanych++;
                                                }
                                            }
                                            else
                                            {
                                                // Example key for action "1", row ID 17, EM 5 and IC
                                                // A1: "AKC:1 <row table>:INVR=17
                                                // CALLAZA_MEM:EM=5,IC=A1". The message from
                                                // callaza_i_sErrMsg goes into the second list at the
                                                // same index.
                                                callaza_sErrKey = "AKC:" + callaza_sUVYAKC
                                                    + " " + this.callaza_i_sUserTableNameMINVR + ":INVR=" + callaza_sUVYIR
                                                    + " " + this.callaza_i_sUserTableNameMEM + ":EM=" + callaza_sUVYEM
                                                    + ",IC=" + callaza_sUVYIC;
                                                callaza_alNeaktualizovane.Add(callaza_sErrKey); callaza_alNeaktualizovaneErrMessage.Add(this.callaza_i_sErrMsg);
                                            }
                                        }
                                        else
                                        {
                                            // The list of written values starts with "," and each
                                            // value adds ",field=value", so the key ends in
                                            // ",,field=value,field=value" after the IC part.
                                            callaza_sAddit = ",";
                                            for (int callaza_i = 0; callaza_i < base.CALLAZA_p_AdditiveValues.Count; callaza_i++)
                                            {
                                                callaza_sAddit += "," + base.CALLAZA_p_AdditiveValues[callaza_i].CALLAZA_p_Field + "=" + base.CALLAZA_p_AdditiveValues[callaza_i].CALLAZA_p_Value;
                                            }

                                            callaza_sErrKey = "AKC:" + callaza_sUVYAKC
                                                + " " + this.callaza_i_sUserTableNameMINVR + ":INVR=" + callaza_sUVYIR
                                                + " " + this.callaza_i_sUserTableNameMEM + ":EM=" + callaza_sUVYEM
                                                + ",IC=" + callaza_sUVYIC + callaza_sAddit;
                                            callaza_alNeaktualizovane.Add(callaza_sErrKey); callaza_alNeaktualizovaneErrMessage.Add(callaza_RecordUpdateResult.CALLAZA_p_ErrorDescription);
                                        }
                                    }
                                    else
                                    {
                                        callaza_sErrKey = "AKC:" + callaza_sUVYAKC
                                            + " " + this.callaza_i_sUserTableNameMINVR + ":INVR=" + callaza_sUVYIR
                                            + " " + this.callaza_i_sUserTableNameMEM + ":EM=" + callaza_sUVYEM
                                            + ",IC=" + callaza_sUVYIC;
                                        callaza_alNeaktualizovane.Add(callaza_sErrKey); callaza_alNeaktualizovaneErrMessage.Add(callaza_ResultSP.CALLAZA_p_ErrorDescription);
                                    }

                                    // After a commit InTransaction is false and this does nothing;
                                    // after any failure above it rolls the row back.
                                    if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction) { CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack); }
                                }
                                else
                                {
                                    callaza_sErrKey = "AKC:" + callaza_sUVYAKC
                                        + " " + this.callaza_i_sUserTableNameMINVR + ":INVR=" + callaza_sUVYIR
                                        + " " + this.callaza_i_sUserTableNameMEM + ":EM=" + callaza_sUVYEM
                                        + ",IC=" + callaza_sUVYIC + " KUM:" + callaza_sUVYKUM;
                                    callaza_alNeaktualizovane.Add(callaza_sErrKey); callaza_alNeaktualizovaneErrMessage.Add(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode
                                        , base.CALLAZA_p_FormName, "CALLAZA_m_VykonatAkcie_03"));
                                }

                                break;
                            #endregion
                            // Same steps as action "1", except that Col4I is checked against the
                            // MOZ table and only KOZ is written, with no KST copy; a failing code
                            // logs " KOZ:" and message CALLAZA_m_VykonatAkcie_04.
                            case "2":
                                #region Akcia KOZ

                                callaza_iRieseny++;

                                callaza_sUVYKOZ = this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col4I", iRow);

                                if (this.callaza_i_dtMOZ.Select("U_CALLAZA_KOZ='" + CALLAZA_m_EscapeSql(callaza_sUVYKOZ) + "'").GetLength(0) == 1 || callaza_sUVYKOZ == "")
                                {
                                    CALLAZA_p_AddOn.CALLAZA_p_SboCompany.StartTransaction();

                                    callaza_alParamsSP.Clear();

                                    callaza_alParamsSP.Add(base.CALLAZA_m_ParseInt(callaza_sUVYEM));
                                    callaza_alParamsSP.Add("1");
                                    callaza_alParamsSP.Add("");
                                    callaza_alParamsSP.Add(base.CALLAZA_p_SboCompany.UserSignature.ToString() + ",U_CALLAZA_POH,U_CALLAZA_PPRIZN");

                                    callaza_ResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_Archivacia", callaza_alParamsSP);
                                    if (!callaza_ResultSP.CALLAZA_p_IsError)
                                    {
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KOZ", callaza_i_sUserTableNameMEM, "U_CALLAZA_KOZ", callaza_sUVYKOZ);
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKC"
                                            , callaza_i_sUserTableNameMEM, "U_CALLAZA_IAKC", callaza_sUVYAKC);
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKCD", callaza_i_sUserTableNameMEM, "U_CALLAZA_IAKCD"
                                            , (CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(
                                            CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateTimeToSql(System.DateTime.Now))));
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_INVR", callaza_i_sUserTableNameMEM, "U_CALLAZA_INVR", callaza_sUVYIR);

                                        callaza_RecordUpdateResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableNameMEM, callaza_sUVYEM, null, base.CALLAZA_p_AdditiveValues);
                                        if (!callaza_RecordUpdateResult.CALLAZA_p_IsError)
                                        {
                                            base.CALLAZA_p_AdditiveValues.Clear();

                                            if (CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(this.callaza_i_sUpdateMINVR.Replace("callaza_parameter1", CALLAZA_m_EscapeSql(callaza_sUVYIR)), ref callaza_i_sErrMsg))
                                            {
                                                if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction)
                                                {
                                                    CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                                    callaza_iVykonanych++;
                                                }
                                            }
                                            else
                                            {
                                                callaza_sErrKey = "AKC:" + callaza_sUVYAKC
                                                    + " " + this.callaza_i_sUserTableNameMINVR + ":INVR=" + callaza_sUVYIR
                                                    + " " + this.callaza_i_sUserTableNameMEM + ":EM=" + callaza_sUVYEM
                                                    + ",IC=" + callaza_sUVYIC;
                                                callaza_alNeaktualizovane.Add(callaza_sErrKey); callaza_alNeaktualizovaneErrMessage.Add(this.callaza_i_sErrMsg);
                                            }
                                        }
                                        else
                                        {
                                            callaza_sAddit = ",";
                                            for (int callaza_i = 0; callaza_i < base.CALLAZA_p_AdditiveValues.Count; callaza_i++)
                                            {
                                                callaza_sAddit += "," + base.CALLAZA_p_AdditiveValues[callaza_i].CALLAZA_p_Field + "=" + base.CALLAZA_p_AdditiveValues[callaza_i].CALLAZA_p_Value;
                                            }

                                            callaza_sErrKey = "AKC:" + callaza_sUVYAKC
                                                + " " + this.callaza_i_sUserTableNameMINVR + ":INVR=" + callaza_sUVYIR
                                                + " " + this.callaza_i_sUserTableNameMEM + ":EM=" + callaza_sUVYEM
                                                + ",IC=" + callaza_sUVYIC + callaza_sAddit;
                                            callaza_alNeaktualizovane.Add(callaza_sErrKey); callaza_alNeaktualizovaneErrMessage.Add(callaza_RecordUpdateResult.CALLAZA_p_ErrorDescription);
                                        }
                                    }
                                    else
                                    {
                                        callaza_sErrKey = "AKC:" + callaza_sUVYAKC
                                            + " " + this.callaza_i_sUserTableNameMINVR + ":INVR=" + callaza_sUVYIR
                                            + " " + this.callaza_i_sUserTableNameMEM + ":EM=" + callaza_sUVYEM
                                            + ",IC=" + callaza_sUVYIC;
                                        callaza_alNeaktualizovane.Add(callaza_sErrKey); callaza_alNeaktualizovaneErrMessage.Add(callaza_ResultSP.CALLAZA_p_ErrorDescription);
                                    }

                                    if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction) { CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack); }
                                }
                                else
                                {
                                    callaza_sErrKey = "AKC:" + callaza_sUVYAKC
                                        + " " + this.callaza_i_sUserTableNameMINVR + ":INVR=" + callaza_sUVYIR
                                        + " " + this.callaza_i_sUserTableNameMEM + ":EM=" + callaza_sUVYEM
                                        + ",IC=" + callaza_sUVYIC + " KOZ:" + callaza_sUVYKOZ;
                                    callaza_alNeaktualizovane.Add(callaza_sErrKey); callaza_alNeaktualizovaneErrMessage.Add(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode
                                        , base.CALLAZA_p_FormName, "CALLAZA_m_VykonatAkcie_04"));
                                }

                                break;
                            #endregion
                            // Both codes must pass their own check, each either empty or matching
                            // exactly one row. The record then gets KUM, the optional KST fields
                            // and KOZ in one update.
                            case "3":
                                #region Akcia KUM a KOZ

                                callaza_iRieseny++;

                                callaza_sUVYKUM = this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col3I", iRow);
                                callaza_sUVYKOZ = this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col4I", iRow);

                                if ((this.callaza_i_dtMUM.Select("U_CALLAZA_KUM='" + CALLAZA_m_EscapeSql(callaza_sUVYKUM) + "'").GetLength(0) == 1 || callaza_sUVYKUM == "")
                                    && (this.callaza_i_dtMOZ.Select("U_CALLAZA_KOZ='" + CALLAZA_m_EscapeSql(callaza_sUVYKOZ) + "'").GetLength(0) == 1 || callaza_sUVYKOZ == ""))
                                {
                                    CALLAZA_p_AddOn.CALLAZA_p_SboCompany.StartTransaction();

                                    callaza_alParamsSP.Clear();

                                    callaza_alParamsSP.Add(base.CALLAZA_m_ParseInt(callaza_sUVYEM));
                                    callaza_alParamsSP.Add("1");
                                    callaza_alParamsSP.Add("");
                                    callaza_alParamsSP.Add(base.CALLAZA_p_SboCompany.UserSignature.ToString() + ",U_CALLAZA_POH,U_CALLAZA_PPRIZN");

                                    callaza_ResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_Archivacia", callaza_alParamsSP);
                                    if (!callaza_ResultSP.CALLAZA_p_IsError)
                                    {
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KUM", callaza_i_sUserTableNameMEM, "U_CALLAZA_KUM", callaza_sUVYKUM);
                                        if (CALLAZA_p_AddOn.CALLAZA_p_PreviazaneUaS)
                                        {
                                            foreach (System.Data.DataRow callaza_RowMUM in this.callaza_i_dtMUM.Select("U_CALLAZA_KUM='" + CALLAZA_m_EscapeSql(callaza_sUVYKUM) + "'"))
                                            {
                                                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KST", callaza_i_sUserTableNameMEM, "U_CALLAZA_KST", callaza_RowMUM["U_CALLAZA_KST"].ToString());
                                                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KST2", callaza_i_sUserTableNameMEM, "U_CALLAZA_KST2", callaza_RowMUM["U_CALLAZA_KST2"].ToString());
                                                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KST3", callaza_i_sUserTableNameMEM, "U_CALLAZA_KST3", callaza_RowMUM["U_CALLAZA_KST3"].ToString());
                                                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KST4", callaza_i_sUserTableNameMEM, "U_CALLAZA_KST4", callaza_RowMUM["U_CALLAZA_KST4"].ToString());
                                                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KST5", callaza_i_sUserTableNameMEM, "U_CALLAZA_KST5", callaza_RowMUM["U_CALLAZA_KST5"].ToString());
                                            }
                                        }
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KOZ", callaza_i_sUserTableNameMEM, "U_CALLAZA_KOZ", callaza_sUVYKOZ);
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKC"
                                            , callaza_i_sUserTableNameMEM, "U_CALLAZA_IAKC", callaza_sUVYAKC);
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKCD", callaza_i_sUserTableNameMEM, "U_CALLAZA_IAKCD"
                                            , (CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(
                                            CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateTimeToSql(System.DateTime.Now))));
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_INVR", callaza_i_sUserTableNameMEM, "U_CALLAZA_INVR", callaza_sUVYIR);

                                        callaza_RecordUpdateResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableNameMEM, callaza_sUVYEM, null, base.CALLAZA_p_AdditiveValues);
                                        if (!callaza_RecordUpdateResult.CALLAZA_p_IsError)
                                        {
                                            base.CALLAZA_p_AdditiveValues.Clear();

                                            if (CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(this.callaza_i_sUpdateMINVR.Replace("callaza_parameter1", CALLAZA_m_EscapeSql(callaza_sUVYIR)), ref callaza_i_sErrMsg))
                                            {
                                                if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction)
                                                {
                                                    CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                                    callaza_iVykonanych++;
                                                }
                                            }
                                            else
                                            {
                                                callaza_sErrKey = "AKC:" + callaza_sUVYAKC
                                                    + " " + this.callaza_i_sUserTableNameMINVR + ":INVR=" + callaza_sUVYIR
                                                    + " " + this.callaza_i_sUserTableNameMEM + ":EM=" + callaza_sUVYEM
                                                    + ",IC=" + callaza_sUVYIC;
                                                callaza_alNeaktualizovane.Add(callaza_sErrKey); callaza_alNeaktualizovaneErrMessage.Add(this.callaza_i_sErrMsg);
                                            }
                                        }
                                        else
                                        {
                                            callaza_sAddit = ",";
                                            for (int callaza_i = 0; callaza_i < base.CALLAZA_p_AdditiveValues.Count; callaza_i++)
                                            {
                                                callaza_sAddit += "," + base.CALLAZA_p_AdditiveValues[callaza_i].CALLAZA_p_Field + "=" + base.CALLAZA_p_AdditiveValues[callaza_i].CALLAZA_p_Value;
                                            }

                                            callaza_sErrKey = "AKC:" + callaza_sUVYAKC
                                                + " " + this.callaza_i_sUserTableNameMINVR + ":INVR=" + callaza_sUVYIR
                                                + " " + this.callaza_i_sUserTableNameMEM + ":EM=" + callaza_sUVYEM
                                                + ",IC=" + callaza_sUVYIC + callaza_sAddit;
                                            callaza_alNeaktualizovane.Add(callaza_sErrKey); callaza_alNeaktualizovaneErrMessage.Add(callaza_RecordUpdateResult.CALLAZA_p_ErrorDescription);
                                        }
                                    }
                                    else
                                    {
                                        callaza_sErrKey = "AKC:" + callaza_sUVYAKC
                                            + " " + this.callaza_i_sUserTableNameMINVR + ":INVR=" + callaza_sUVYIR
                                            + " " + this.callaza_i_sUserTableNameMEM + ":EM=" + callaza_sUVYEM
                                            + ",IC=" + callaza_sUVYIC;
                                        callaza_alNeaktualizovane.Add(callaza_sErrKey); callaza_alNeaktualizovaneErrMessage.Add(callaza_ResultSP.CALLAZA_p_ErrorDescription);
                                    }

                                    if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction) { CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack); }
                                }
                                else
                                {
                                    callaza_sErrKey = "AKC:" + callaza_sUVYAKC
                                        + " " + this.callaza_i_sUserTableNameMINVR + ":INVR=" + callaza_sUVYIR
                                        + " " + this.callaza_i_sUserTableNameMEM + ":EM=" + callaza_sUVYEM
                                        + ",IC=" + callaza_sUVYIC;
                                    this.callaza_i_sErrMsg = "";

                                    // On failure the key and the message name each code that has
                                    // no match at all. Example: KUM "A" and KOZ "B" both unknown
                                    // give " KUM:A,KOZ:B" and the two messages joined by a space,
                                    // while only KOZ unknown gives " KOZ:B".
                                    if (this.callaza_i_dtMUM.Select("U_CALLAZA_KUM='" + CALLAZA_m_EscapeSql(callaza_sUVYKUM) + "'").GetLength(0) == 0)
                                    {
                                        callaza_sErrKey += " KUM:" + callaza_sUVYKUM;
                                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode
                                            , base.CALLAZA_p_FormName, "CALLAZA_m_VykonatAkcie_03");
                                    }
                                    if (this.callaza_i_dtMOZ.Select("U_CALLAZA_KOZ='" + CALLAZA_m_EscapeSql(callaza_sUVYKOZ) + "'").GetLength(0) == 0)
                                    {
                                        callaza_sErrKey += (this.callaza_i_sErrMsg != "" ? "," : " ") + "KOZ:" + callaza_sUVYKOZ;
                                        this.callaza_i_sErrMsg += (this.callaza_i_sErrMsg != "" ? " " : "") + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode
                                            , base.CALLAZA_p_FormName, "CALLAZA_m_VykonatAkcie_04");
                                    }

                                    callaza_alNeaktualizovane.Add(callaza_sErrKey); callaza_alNeaktualizovaneErrMessage.Add(this.callaza_i_sErrMsg);
                                }

                                break;
                            #endregion
                            // Col9 and Col10 are read only for the error key. Template 7, with
                            // this row's ID, must return exactly one row. Its columns become the
                            // values of a new CALLAZA_MPOH record, and then the record is archived
                            // and stamped as in the other actions.
                            case "4": //predbezne vyradenie
                                #region Predbezne Vyradenie

                                callaza_iRieseny++;

                                callaza_sUVYSVM = this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col9", iRow);
                                callaza_sUVYMD = this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col10", iRow);

                                sSql = this.callaza_i_sSelectPredbezneVyradenie.Replace("callaza_parameter", CALLAZA_m_EscapeSql(callaza_sUVYIR));
                                dtRecord = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSql);
                                if (dtRecord.Rows.Count == 1)
                                {
                                    // The transaction starts before the insert, so the new
                                    // CALLAZA_MPOH record, the archive, the CALLAZA_MEM update and
                                    // the row update commit or roll back together.
                                    base.CALLAZA_p_SboCompany.StartTransaction();

                                    base.CALLAZA_p_AdditiveValues.Clear();
                                    foreach (System.Data.DataColumn callaza_Column in dtRecord.Columns)
                                    {
                                        callaza_ColumnName = callaza_Column.ColumnName;
                                        sAddit = dtRecord.Rows[0][callaza_ColumnName].ToString();

                                        // Each returned column is written under its own name; only
                                        // U_CALLAZA_DPOH is converted from the SQL date form to
                                        // the separated form.
                                        if (callaza_ColumnName != "U_CALLAZA_DPOH")
                                        {
                                            base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add(callaza_ColumnName, this.callaza_i_sUserTableNameMPOH
                                                , callaza_ColumnName, sAddit);
                                        }
                                        else
                                        {
                                            base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add(callaza_ColumnName, this.callaza_i_sUserTableNameMPOH
                                                , callaza_ColumnName, CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(sAddit));
                                        }

                                    }

                                    // The key returned through callaza_sErrKey is not used
                                    // afterwards, because every error path below builds its own
                                    // key.
                                    callaza_RecordUpdateResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordInsert(this.callaza_i_sUserTableNameMPOH, out callaza_sErrKey, null, base.CALLAZA_p_AdditiveValues);
                                    if (!callaza_RecordUpdateResult.CALLAZA_p_IsError)
                                    {
                                        callaza_alParamsSP.Clear();

                                        callaza_alParamsSP.Add(base.CALLAZA_m_ParseInt(callaza_sUVYEM));
                                        callaza_alParamsSP.Add("1");
                                        callaza_alParamsSP.Add("");
                                        callaza_alParamsSP.Add(base.CALLAZA_p_SboCompany.UserSignature.ToString() + ",U_CALLAZA_POH,U_CALLAZA_PPRIZN");

                                        callaza_ResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_Archivacia", callaza_alParamsSP);
                                        if (!callaza_ResultSP.CALLAZA_p_IsError)
                                        {
                                            // Clears the CALLAZA_MPOH values so that only the
                                            // three stamp fields go into the CALLAZA_MEM update.
                                            base.CALLAZA_p_AdditiveValues.Clear();

                                            base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKC"
                                                , callaza_i_sUserTableNameMEM, "U_CALLAZA_IAKC", callaza_sUVYAKC);
                                            base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKCD", callaza_i_sUserTableNameMEM, "U_CALLAZA_IAKCD"
                                                , (CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(
                                                CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateTimeToSql(System.DateTime.Now))));
                                            base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_INVR", callaza_i_sUserTableNameMEM, "U_CALLAZA_INVR", callaza_sUVYIR);

                                            callaza_RecordUpdateResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableNameMEM, callaza_sUVYEM, null, base.CALLAZA_p_AdditiveValues);
                                            if (!callaza_RecordUpdateResult.CALLAZA_p_IsError)
                                            {
                                                base.CALLAZA_p_AdditiveValues.Clear();

                                                if (CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(this.callaza_i_sUpdateMINVR.Replace("callaza_parameter1", CALLAZA_m_EscapeSql(callaza_sUVYIR)), ref callaza_i_sErrMsg))
                                                {
                                                    if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction)
                                                    {
                                                        CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                                        callaza_iVykonanych++;
                                                    }
                                                }
                                                else
                                                {
                                                    callaza_sErrKey = "AKC:" + callaza_sUVYAKC
                                                        + " " + this.callaza_i_sUserTableNameMINVR + ":INVR=" + callaza_sUVYIR
                                                        + " " + this.callaza_i_sUserTableNameMEM + ":EM=" + callaza_sUVYEM
                                                        + ",IC=" + callaza_sUVYIC;
                                                    callaza_alNeaktualizovane.Add(callaza_sErrKey); callaza_alNeaktualizovaneErrMessage.Add(this.callaza_i_sErrMsg);
                                                }
                                            }
                                            else
                                            {
                                                callaza_sAddit = ",";
                                                for (int callaza_i = 0; callaza_i < base.CALLAZA_p_AdditiveValues.Count; callaza_i++)
                                                {
                                                    callaza_sAddit += "," + base.CALLAZA_p_AdditiveValues[callaza_i].CALLAZA_p_Field + "=" + base.CALLAZA_p_AdditiveValues[callaza_i].CALLAZA_p_Value;
                                                }

                                                callaza_sErrKey = "AKC:" + callaza_sUVYAKC
                                                    + " " + this.callaza_i_sUserTableNameMINVR + ":INVR=" + callaza_sUVYIR
                                                    + " " + this.callaza_i_sUserTableNameMEM + ":EM=" + callaza_sUVYEM
                                                    + ",IC=" + callaza_sUVYIC + callaza_sAddit;
                                                callaza_alNeaktualizovane.Add(callaza_sErrKey); callaza_alNeaktualizovaneErrMessage.Add(callaza_RecordUpdateResult.CALLAZA_p_ErrorDescription);
                                            }
                                        }
                                        else
                                        {
                                            callaza_sErrKey = "AKC:" + callaza_sUVYAKC
                                                + " " + this.callaza_i_sUserTableNameMINVR + ":INVR=" + callaza_sUVYIR
                                                + " " + this.callaza_i_sUserTableNameMEM + ":EM=" + callaza_sUVYEM
                                                + ",IC=" + callaza_sUVYIC;
                                            callaza_alNeaktualizovane.Add(callaza_sErrKey); callaza_alNeaktualizovaneErrMessage.Add(callaza_ResultSP.CALLAZA_p_ErrorDescription);
                                        }
                                    }
                                    else
                                    {
                                        callaza_sErrKey = "AKC:" + callaza_sUVYAKC
                                            + " " + this.callaza_i_sUserTableNameMINVR + ":INVR=" + callaza_sUVYIR
                                            + " " + this.callaza_i_sUserTableNameMEM + ":EM=" + callaza_sUVYEM
                                            + ",IC=" + callaza_sUVYIC + " SVM:" + callaza_sUVYSVM + ",MD:" + callaza_sUVYMD;
                                        this.callaza_i_sErrMsg = this.callaza_i_sUserTableNameMPOH + ":" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode
                                            , base.CALLAZA_p_FormName, "CALLAZA_m_VykonatAkcie_08");

                                        // callaza_RecordUpdateResult here is the result of the
                                        // failed insert.
                                        callaza_alNeaktualizovane.Add(callaza_sErrKey); callaza_alNeaktualizovaneErrMessage.Add(this.callaza_i_sErrMsg + " " + callaza_RecordUpdateResult.CALLAZA_p_ErrorDescription);
                                    }
                                }
                                else
                                {
                                    // When template 7 returns no row or several, Col9 and Col10
                                    // are logged with message CALLAZA_m_VykonatAkcie_07, and no
                                    // transaction is started.
                                    callaza_sErrKey = "AKC:" + callaza_sUVYAKC
                                        + " " + this.callaza_i_sUserTableNameMINVR + ":INVR=" + callaza_sUVYIR
                                        + " " + this.callaza_i_sUserTableNameMEM + ":EM=" + callaza_sUVYEM
                                        + ",IC=" + callaza_sUVYIC + " SVM:" + callaza_sUVYSVM + ",MD:" + callaza_sUVYMD;
                                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode
                                        , base.CALLAZA_p_FormName, "CALLAZA_m_VykonatAkcie_07");

                                    callaza_alNeaktualizovane.Add(callaza_sErrKey); callaza_alNeaktualizovaneErrMessage.Add(this.callaza_i_sErrMsg);
                                }

                                // Rolls back whatever this case left open.
                                if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction) { CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack); }
                                break;
                            #endregion
                            // Any other action, empty included, archives the record and stamps
                            // action, date and row ID, with no code changes.
                            default:
                                #region Archivacia
                                callaza_iRieseny++;

                                CALLAZA_p_AddOn.CALLAZA_p_SboCompany.StartTransaction();

                                callaza_alParamsSP.Clear();

                                callaza_alParamsSP.Add(base.CALLAZA_m_ParseInt(callaza_sUVYEM));
                                callaza_alParamsSP.Add("1");
                                callaza_alParamsSP.Add("");
                                callaza_alParamsSP.Add(base.CALLAZA_p_SboCompany.UserSignature.ToString() + ",U_CALLAZA_POH,U_CALLAZA_PPRIZN");

                                callaza_ResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_Archivacia", callaza_alParamsSP);
                                if (!callaza_ResultSP.CALLAZA_p_IsError)
                                {
                                    base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKC"
                                        , callaza_i_sUserTableNameMEM, "U_CALLAZA_IAKC", callaza_sUVYAKC);
                                    base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKCD", callaza_i_sUserTableNameMEM, "U_CALLAZA_IAKCD"
                                        , (CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(
                                        CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateTimeToSql(System.DateTime.Now))));
                                    base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_INVR", callaza_i_sUserTableNameMEM, "U_CALLAZA_INVR", callaza_sUVYIR);

                                    callaza_RecordUpdateResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableNameMEM, callaza_sUVYEM, null, base.CALLAZA_p_AdditiveValues);
                                    if (!callaza_RecordUpdateResult.CALLAZA_p_IsError)
                                    {
                                        if (CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(this.callaza_i_sUpdateMINVR.Replace("callaza_parameter1", CALLAZA_m_EscapeSql(callaza_sUVYIR)), ref callaza_i_sErrMsg))
                                        {
                                            if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction)
                                            {
                                                CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                                callaza_iVykonanych++;
                                            }
                                        }
                                        else
                                        {
                                            callaza_sErrKey = "AKC:" + callaza_sUVYAKC
                                                + " " + this.callaza_i_sUserTableNameMINVR + ":INVR=" + callaza_sUVYIR
                                                + " " + this.callaza_i_sUserTableNameMEM + ":EM=" + callaza_sUVYEM
                                                + ",IC=" + callaza_sUVYIC;
                                            callaza_alNeaktualizovane.Add(callaza_sErrKey); callaza_alNeaktualizovaneErrMessage.Add(this.callaza_i_sErrMsg);
                                        }
                                    }
                                    else
                                    {
                                        callaza_sAddit = ",";
                                        for (int callaza_i = 0; callaza_i < base.CALLAZA_p_AdditiveValues.Count; callaza_i++)
                                        {
                                            callaza_sAddit += "," + base.CALLAZA_p_AdditiveValues[callaza_i].CALLAZA_p_Field + "=" + base.CALLAZA_p_AdditiveValues[callaza_i].CALLAZA_p_Value;
                                        }

                                        callaza_sErrKey = "AKC:" + callaza_sUVYAKC
                                            + " " + this.callaza_i_sUserTableNameMINVR + ":INVR=" + callaza_sUVYIR
                                            + " " + this.callaza_i_sUserTableNameMEM + ":EM=" + callaza_sUVYEM
                                            + ",IC=" + callaza_sUVYIC + callaza_sAddit;
                                        callaza_alNeaktualizovane.Add(callaza_sErrKey); callaza_alNeaktualizovaneErrMessage.Add(callaza_RecordUpdateResult.CALLAZA_p_ErrorDescription);
                                    }
                                }
                                else
                                {
                                    callaza_sErrKey = "AKC:" + callaza_sUVYAKC
                                        + " " + this.callaza_i_sUserTableNameMINVR + ":INVR=" + callaza_sUVYIR
                                        + " " + this.callaza_i_sUserTableNameMEM + ":EM=" + callaza_sUVYEM
                                        + ",IC=" + callaza_sUVYIC;
                                    callaza_alNeaktualizovane.Add(callaza_sErrKey); callaza_alNeaktualizovaneErrMessage.Add(callaza_ResultSP.CALLAZA_p_ErrorDescription);
                                }

                                if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction) { CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack); }

                                break;
                            #endregion
                        }

                        // The shared value list is cleared after every processed row, so values
                        // from a failed row never reach the next one.
                        base.CALLAZA_p_AdditiveValues.Clear();
                    }
                }

                // Only after at least one commit is the matrix reloaded, which also refreshes the
                // done count. The header status becomes "Y" when every row is done and "X"
                // otherwise. Example: 10 rows with 10 done give "Y", and 10 rows with 7 done give
                // "X".
                if (callaza_iVykonanych > 0)
                {
                    //aktualizacia matrix
                    base.CALLAZA_p_SboApplication.SetStatusBarMessage(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode
                        , base.CALLAZA_p_FormName, "CALLAZA_m_VykonatAkcie_06"), BoMessageTime.bmt_Short, false);
                    this.CALLAZA_m_MatrixNaplnenie();
                    //update INVH
                    string callaza_sUpdateMINVH = this.callaza_i_iAkcieVykonanePocet == this.callaza_i_clsMatrix.CALLAZA_m_RowsCount() ? "Y" : "X";
                    if (!CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(this.callaza_i_sUpdateMINVH.Replace("callaza_parameter2", callaza_sUpdateMINVH)
                        , ref callaza_i_sErrMsg))
                    {
                        base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_VykonatAkcie :: " + this.callaza_i_sErrMsg
                            , 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
                    }
                    else if (this.callaza_i_clsFZINV != null)
                    {
                        // On success the same status is shown in Col4 of the FZINV parent's
                        // current row.
                        this.callaza_i_clsFZINV.CALLAZA_p_Matrix.CALLAZA_m_SetCellValue("Col4", this.callaza_i_clsFZINV.CALLAZA_p_MatrixRow, callaza_sUpdateMINVH);
                    }
                }

                //report MSGBOX
                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VykonatAkcie_01");
                // par1 is rows tried, par2 rows committed and par3 rows logged as failed. Example:
                // 5 ticked rows with 3 commits and 2 failures give 5, 3 and 2.
                this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", callaza_iRieseny.ToString());
                this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par2%", callaza_iVykonanych.ToString());
                this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par3%", callaza_alNeaktualizovane.Count.ToString());

                base.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");

                //vytvorenie suboru a otvorenie notepad
                if (callaza_alNeaktualizovane.Count > 0)
                {
                    string callaza_sFilePath;
                    // The log is written only when a row failed, and the user may then open it.
                    this.CALLAZA_m_ZapisDoSuboruNeaktualizovane(out callaza_sFilePath, callaza_alNeaktualizovane, callaza_alNeaktualizovaneErrMessage);

                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VykonatAkcie_02");
                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", callaza_sFilePath);

                    // Button 1 (Yes) opens the log in Notepad, with the path quoted so spaces
                    // survive; a failure to start Notepad is ignored.
                    if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
                    {
                        try { Process.Start("notepad.exe", "\"" + callaza_sFilePath + "\""); }
                        catch{ }
                    }
                }

                // True even when rows failed; the counts in the message tell the user.
                RetVal = true;

            }
            catch (Exception ex) { base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_VykonatAkcie :: " + ex.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", ""); }
            finally
            {
                // Covers an exception thrown in the middle of a row: no transaction stays open
                // after the method ends.
                if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction) { CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack); }
                base.CALLAZA_p_SboApplication.SetStatusBarMessage("", BoMessageTime.bmt_Short, false);
            }
            return RetVal;
        }

        /// <summary>
        /// Writes one line per failed row, "key&lt;TAB&gt;message", taking the entries at the same
        /// index from both lists, so the lists must be the same length. Any error is rethrown with
        /// the method name, and the writer is closed in every case.
        /// </summary>
        private void CALLAZA_m_ZapisDoSuboruNeaktualizovane(out string callaza_a_sOutputFile, ArrayList callaza_a_alNeaktualizovane, ArrayList callaza_a_alNeaktualizovaneErrMessage)
        {
            StreamWriter streamWriter = null;
            callaza_a_sOutputFile = string.Empty;
            try
            {
                // The log path comes from the report directory and the form name.
                // CALLAZA_m_SetPath adds the txt extension. The file is overwritten on each run.
                callaza_a_sOutputFile = CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath + base.CALLAZA_p_FormName;
                callaza_a_sOutputFile = CALLAZA_p_Bussiness.CALLAZA_m_SetPath(callaza_a_sOutputFile, "txt");

                // false means an existing log is replaced, not appended to.
                streamWriter = new StreamWriter(callaza_a_sOutputFile, false);

                string callaza_sRiadok;

                for (int callaza_i = 0; callaza_i < callaza_a_alNeaktualizovane.Count; callaza_i++)
                {
                    callaza_sRiadok = callaza_a_alNeaktualizovane[callaza_i].ToString() + "\t" + callaza_a_alNeaktualizovaneErrMessage[callaza_i].ToString();
                    streamWriter.WriteLine(callaza_sRiadok);
                }
            }
            catch (Exception ex) { throw new Exception("CALLAZA_m_ZapisDoSuboruNeaktualizovane :: " + ex.Message); }
            finally { if (streamWriter != null) { streamWriter.Close(); } }
        }

        /// <summary>
        /// Type 1 is the load state: update disabled, actions and printing enabled. Type 2 is the
        /// changed state, the reverse. Any other value changes nothing.
        /// </summary>
        private void CALLAZA_m_HandleButtons(int callaza_a_iType)
        {
            try
            {
                switch (callaza_a_iType)
                {
                    case 1://load, after change akcia
                        base.CALLAZA_m_SwitchItemEnable("CALLAZA_BAKT", false);
                        base.CALLAZA_m_SwitchItemEnable("CALLAZA_BAKC", true);
                        base.CALLAZA_m_SwitchItemEnable("CALLAZA_BTP", true);
                        break;
                    case 2://rows change
                        base.CALLAZA_m_SwitchItemEnable("CALLAZA_BAKC", false);
                        base.CALLAZA_m_SwitchItemEnable("CALLAZA_BAKT", true);
                        base.CALLAZA_m_SwitchItemEnable("CALLAZA_BTP", false);
                        break;
                }
            }
            catch (Exception ex) { throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_HandleButtons :: " + ex.Message); }
        }

        /// <summary>
        /// Saves every changed row. Each tracked column is written to the field it maps to,
        /// together with U_CALLAZA_USER, in the row table keyed by ColID. Rows that fail stay in
        /// the change list so the next update retries them. Returns true only when none failed,
        /// which lets the caller reset the buttons.
        /// </summary>
        private bool CALLAZA_m_Aktualizacia()
        {
            bool RetVal = false;
            try
            {
                string callaza_sUVYEM = string.Empty;
                string callaza_sUVYIC = string.Empty;
                string callaza_sUVYIR = string.Empty;

                CALLAZA_RecordResult callaza_RecordUpdateResult;

                ArrayList callaza_alNeaktualizovane = new ArrayList();
                ArrayList callaza_alNeaktualizovaneErrMessage = new ArrayList();

                int callaza_iAktualizovanych = 0;
                int callaza_iRieseny = 0;

                string callaza_sErrKey = "";
                string callaza_sAddit = "";
                int callaza_iAdditIndex;

                ArrayList callaza_alNeaktualizovaneRows = new ArrayList();

                for (int callaza_iRowsChanged = 0; callaza_iRowsChanged < callaza_i_alZmenyRows.Count; callaza_iRowsChanged++)
                {
                    callaza_iRieseny++;

                    // Cleared per row so the list holds only this row's values.
                    base.CALLAZA_p_AdditiveValues.Clear();

                    // Entries are matrix row numbers added as ints by the event handlers.
                    callaza_iAdditIndex = Convert.ToInt32(callaza_i_alZmenyRows[callaza_iRowsChanged]);

                    callaza_sUVYEM = this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue("ColEM", callaza_iAdditIndex);
                    callaza_sUVYIC = this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col1", callaza_iAdditIndex);
                    callaza_sUVYIR = this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue("ColID", callaza_iAdditIndex);

                    // Hashtable order is not fixed, so the field order in the update and in error
                    // keys may vary; the values written are the same.
                    foreach (DictionaryEntry callaza_Entry in callaza_i_htZmenyColumns)
                    {
                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add(callaza_Entry.Value.ToString(), this.callaza_i_sUserTableNameMINVR
                            , callaza_Entry.Value.ToString(), this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue(callaza_Entry.Key.ToString(), callaza_iAdditIndex));
                    }
                    //kto to zmenil
                    base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_USER", this.callaza_i_sUserTableNameMINVR, "U_CALLAZA_USER", base.CALLAZA_p_SboCompany.UserSignature.ToString());

                    callaza_RecordUpdateResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableNameMINVR, callaza_sUVYIR, null, base.CALLAZA_p_AdditiveValues);
                    if (!callaza_RecordUpdateResult.CALLAZA_p_IsError) { callaza_iAktualizovanych++; }
                    else
                    {
                        callaza_alNeaktualizovaneRows.Add(callaza_iAdditIndex);

                        callaza_sAddit = "";
                        for (int callaza_i = 0; callaza_i < base.CALLAZA_p_AdditiveValues.Count; callaza_i++)
                        {
                            callaza_sAddit += "," + base.CALLAZA_p_AdditiveValues[callaza_i].CALLAZA_p_Field + "=" + base.CALLAZA_p_AdditiveValues[callaza_i].CALLAZA_p_Value;
                        }

                        // Example key for row ID 17, EM 5 and IC A1: "<row
                        // table>:INVR=17,field=value,... CALLAZA_MEM:EM=5,IC=A1".
                        callaza_sErrKey = this.callaza_i_sUserTableNameMINVR + ":INVR=" + callaza_sUVYIR + callaza_sAddit
                             + " " + this.callaza_i_sUserTableNameMEM + ":EM=" + callaza_sUVYEM
                             + ",IC=" + callaza_sUVYIC;
                        callaza_alNeaktualizovane.Add(callaza_sErrKey); callaza_alNeaktualizovaneErrMessage.Add(callaza_RecordUpdateResult.CALLAZA_p_ErrorDescription);
                    }
                }

                base.CALLAZA_p_AdditiveValues.Clear();

                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_Aktualizacia_01");
                callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_iRieseny.ToString());
                callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par2%", callaza_iAktualizovanych.ToString());
                callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par3%", callaza_alNeaktualizovane.Count.ToString());

                this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");

                // The change list is rebuilt from the failed rows only, so rows saved now are not
                // saved again.
                this.callaza_i_alZmenyRows.Clear();

                //vytvorenie suboru a otvorenie notepad
                if (callaza_alNeaktualizovane.Count > 0)
                {
                    string callaza_sFilePath;
                    for (int callaza_iRowsChanged = 0; callaza_iRowsChanged < callaza_alNeaktualizovaneRows.Count; callaza_iRowsChanged++)
                    {
                        this.callaza_i_alZmenyRows.Add(callaza_alNeaktualizovaneRows[callaza_iRowsChanged]);
                    }
                    
                    this.CALLAZA_m_ZapisDoSuboruNeaktualizovane(out callaza_sFilePath, callaza_alNeaktualizovane, callaza_alNeaktualizovaneErrMessage);

                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_Aktualizacia_02");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_sFilePath);
                    if (this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
                    {
                        try { Process.Start("notepad.exe", "\"" + callaza_sFilePath + "\""); }
                        catch { }
                    }
                }
                else { RetVal = true; }
            }
            catch (Exception ex) { base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_Aktualizacia :: " + ex.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", ""); }
            return RetVal;
        }


        /// <summary>
        /// Builds the report parameters (company database, message language and inventory number)
        /// in a new table on each print. The report is then shown on its own STA thread, so the
        /// event handler returns at once; STA is the apartment that Windows Forms and COM UI
        /// components need.
        /// </summary>
        private void CALLAZA_m_TlacProtokolu()
        {
            try
            {
                this.callaza_i_htParams = new Hashtable();
                this.callaza_i_htParams.Add("Schema@", this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.CompanyDB);//podla CompanyDB
                this.callaza_i_htParams.Add("@Jazyk", CALLAZA_Lang.CALLAZA_p_MessagesLng);
                this.callaza_i_htParams.Add("@CisInv", this.callaza_i_sINVH);

                //spustenie threadu
                Thread _Thread = new Thread(new ThreadStart(CALLAZA_m_ThreadTlac));
                _Thread.SetApartmentState(System.Threading.ApartmentState.STA);
                _Thread.Start();
            }
            catch (Exception ex) { base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_TlacProtokolu: " + ex.Message, 1, "", "", ""); }
        }

        /// <summary>
        /// This method runs on the worker thread started in CALLAZA_m_TlacProtokolu. It reports
        /// errors itself, because an exception that escaped here would end the thread with no
        /// message.
        /// </summary>
        private void CALLAZA_m_ThreadTlac()
        {
            try
            {
                // Uses the parameters that CALLAZA_m_TlacProtokolu stored in callaza_i_htParams.
                CALLAZA_ReportView oRV = new CALLAZA_ReportView(this.CALLAZA_p_AddOn);
                oRV.CALLAZA_m_ShowReport(this.callaza_i_sNameRpt, this.callaza_i_sLocation, this.callaza_i_htParams);
            }
            catch (Exception ex) { base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + ex.Message, 1, "", "", ""); }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside '...' both in SQL text and in
        /// DataTable.Select filters, which use the same escape; null is returned as is. Example:
        /// A'1 becomes A''1.
        /// </summary>
        private static string CALLAZA_m_EscapeSql(string callaza_a_sValue)
        {
            return callaza_a_sValue == null ? callaza_a_sValue : callaza_a_sValue.Replace("'", "''");
        }

        #endregion
    }
}
