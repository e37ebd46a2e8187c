/*
 * Maintains the rows of the user table CALLAZA_MTU through one form: a matrix lists the stored
 * rows, and edit fields named CALLAZA_EC plus a number hold the row being edited. The constructor
 * reads two SQL texts from the form's XML source. The first fills the matrix, and the second looks
 * up an existing row by the value in CALLAZA_EC3. Double-clicking a matrix row copies its columns
 * into the edit fields, and the save button inserts or updates from those fields. The delete
 * button removes or marks the selected rows, and the clear button empties the fields, with each
 * write ending in a reload of the matrix.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Record;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// FZMTUE - Definície formátov exportu pri úpravách
    /// </summary>
    public class CALLAZA_FZMTUE : CALLAZA_Form
    {
        #region Premenne

        //##############
        CALLAZA_AddOn callaza_i_clsAddOn;
        //##############
        //Spolocná --
        //##############
        string callaza_i_sErrMsg = "";

        //##############
        //Tabulky
        //##############
        string callaza_i_sUserTableName = "CALLAZA_MTU";

        //##############
        //SQL
        //##############
        string callaza_i_sSelectNastavenie = "";
        /// <summary>
        /// Holds the second SQL text from the XML source; it contains the placeholder
        /// callaza_parameter, which the save method replaces with the value of CALLAZA_EC3 before
        /// running it.
        /// </summary>
        string callaza_i_sSelectExistujeNastavenie = "";

        #endregion

        #region Metody

        //##############
        //Konstruktor
        //##############
        public CALLAZA_FZMTUE(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject)
            :base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // The add-on is stored before the select texts are read, because CALLAZA_p_Bussiness
            // reaches the business object through this field and the next call depends on it.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // The SQL texts are read in the constructor, so they are in place before the load
            // event refreshes the matrix with the first of them.
            CALLAZA_m_SettingFormSelects();
        }

        private void CALLAZA_m_SettingFormSelects()
        {
            //##############################
            //Vytvoríme SQL selecty
            //##############################

            callaza_i_sSelectNastavenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 0);
            // Index 0 is the matrix listing and index 1 the lookup by CALLAZA_EC3; swapping them
            // would fill the matrix with the lookup query.
            callaza_i_sSelectExistujeNastavenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
        }
        
        //##############
        //Metody property
        //##############
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            // Resolved from the add-on on each access rather than kept in a field of this form.
            get { return callaza_i_clsAddOn.CALLAZA_p_Bussiness; }
        }
        #endregion

        #region Metody CALLAZA

        //####################
        //Udalosti formu
        //####################
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            string callaza_loc_sPrefix;

            // Takes the first ten characters of the item id as the prefix, so an id shorter than
            // ten characters throws here before the base handler runs.
            callaza_loc_sPrefix = pVal.ItemUID.Substring(0, 10);

            // Only edit fields whose id starts with CALLAZA_EC take the selected value; other
            // items still reach the base handler below.
            if (callaza_loc_sPrefix == "CALLAZA_EC")
            {
                // Only the FormatCode column of the chosen object is copied, and only into the
                // field that opened the list, because the second and third column names passed are
                // empty.
                CALLAZA_m_HandleChooseFromList(ref pVal, "FormatCode", "", "");
            }

            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        { 
            // Button ids pick the action; any other pressed item falls through to the base handler
            // with no extra work.
            switch (pVal.ItemUID) 
            {
                case "CALLAZA_BZM":
                    CALLAZA_m_VymazRiadku();
                    break;
                case "CALLAZA_BPR":
                    // CALLAZA_m_ModeUpdate runs on every press of CALLAZA_BPR, even when the
                    // mandatory-field test inside the save later stops the write.
                    CALLAZA_m_ModeUpdate();
                    CALLAZA_m_InsertRiadku();
                    break;
                case "CALLAZA_BVH":
                    CALLAZA_m_VyprazdnenieHodnot();
                    break;
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent) 
        {
            string callaza_loc_sItemUID;

            callaza_loc_sItemUID = pVal.ItemUID;

            //Matica
            if (callaza_loc_sItemUID == "CALLAZA_MMTU")
            {
                // Only a positive row number loads values; row 0 and below are ignored.
                if (pVal.Row > 0)
                {
                    CALLAZA_m_NacitanieHodnotRiadku(pVal.Row);
                }
            }

            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        private void CALLAZA_m_LoadForm()
        {
            // All six toolbar icons are passed false; saving, deleting and clearing on this form
            // go through its own buttons, handled in the item-pressed handler.
            CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);            

            foreach (CALLAZA_Item callaza_loc_clsItem in CALLAZA_p_Items)
            {
                // Each edit field except CALLAZA_EC4 gets a choose-from-list bound to the field's
                // number, such as CFL3 for CALLAZA_EC3, and limited to objects with a non-null
                // FormatCode.
                if (callaza_loc_clsItem.CALLAZA_p_ItemUID.IndexOf("CALLAZA_EC") == 0 && callaza_loc_clsItem.CALLAZA_p_ItemUID != "CALLAZA_EC4")
                {
                    CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, callaza_loc_clsItem.CALLAZA_p_ItemUID, callaza_loc_clsItem.CALLAZA_p_ItemUID.Replace("CALLAZA_EC", "CFL"), "1", "FormatCode", SAPbouiCOM.BoConditionOperation.co_NOT_NULL, "");
                }
            }

            // Passing true suppresses the loading begin and end messages while the form itself is
            // loading.
            CALLAZA_m_RefreshMatrix(true);
        }

        public void CALLAZA_m_RefreshMatrix(bool callaza_a_bLoadForm)
        {
            CALLAZA_Matrix callaza_loc_clsMatrix;

            try
            {
                // Outside form load a loading message is shown, its text taken from the language
                // table under the key CALLAZA_m_LoadingBegin_01.
                if (callaza_a_bLoadForm == false)
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_LOAD", "CALLAZA_m_LoadingBegin_01");
                    CALLAZA_m_LoadingBegin(callaza_i_sErrMsg);
                }

                callaza_loc_clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MMTU"];

                // Freezing the form keeps it from redrawing while the matrix is cleared and
                // refilled; the matching Freeze(false) comes after the update.
                CALLAZA_p_SboForm.Freeze(true);
                callaza_loc_clsMatrix.CALLAZA_m_Clear();
                // The rows come from the first SQL text read in the constructor.
                CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(CALLAZA_p_SboForm, "CALLAZA_MMTU", callaza_i_sSelectNastavenie);
                callaza_loc_clsMatrix.CALLAZA_m_SelectionModeAuto();
                callaza_loc_clsMatrix.CALLAZA_m_Update();
                CALLAZA_p_SboForm.Freeze(false);

                if (callaza_a_bLoadForm == false)
                {
                    // Closes the loading message opened above, again only outside form load.
                    CALLAZA_m_LoadingEnd();
                }
            }
            catch (Exception callaza_a_Exception)
            {
                // Errors pass to the caller; the delete and save methods, which call this, rethrow
                // them in turn.
                throw callaza_a_Exception;
            }
        }

        private void CALLAZA_m_NacitanieHodnotRiadku(int callaza_a_iRow)
        {
            string callaza_loc_sActualProcedureName;
            string callaza_loc_sItemValue;
            string callaza_loc_sItemUID;
            
            CALLAZA_Matrix callaza_loc_clsMatrix;
            DataTable callaza_loc_DataTable;

            callaza_loc_sActualProcedureName = "CALLAZA_m_NacitanieHodnotRiadku";

            try
            {
                callaza_loc_clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MMTU"];

                // Nothing is loaded unless the matrix has a selected row, so a double-click that
                // leaves no selection does nothing.
                if (callaza_loc_clsMatrix.CALLAZA_m_GetSelectedRows().Count > 0)
                {
                    // The record is read for the clicked row, not for the whole selection, and is
                    // used as a one-row table, which is why only Rows[0] is read below.
                    callaza_loc_DataTable = callaza_loc_clsMatrix.CALLAZA_m_GetRecord(callaza_a_iRow);

                    CALLAZA_p_SboForm.Freeze(true);                    

                    foreach (DataColumn callaza_loc_DataColumn in callaza_loc_DataTable.Columns)
                    {
                        // Col0 to Col2 are matrix bookkeeping: Col1 holds the code and Col2 the
                        // action type, as the delete method shows. Any other ColN maps to the
                        // field named CALLAZA_EC plus N, so Col5 fills CALLAZA_EC5.
                        if (callaza_loc_DataColumn.ColumnName != "Col0" && callaza_loc_DataColumn.ColumnName != "Col1" && callaza_loc_DataColumn.ColumnName != "Col2")
                        {
                            // Each value is taken through ToString, so a database null arrives in
                            // the field as an empty string.
                            callaza_loc_sItemValue = callaza_loc_DataTable.Rows[0][callaza_loc_DataColumn.ColumnName].ToString();
                            callaza_loc_sItemUID = "CALLAZA_EC" + callaza_loc_DataColumn.ColumnName.Replace("Col", "");
                            CALLAZA_p_Items[callaza_loc_sItemUID].CALLAZA_p_ValueConverted = callaza_loc_sItemValue;
                        }
                    }                    

                    CALLAZA_p_SboForm.Freeze(false);
                }
            }
            catch (Exception callaza_loc_Exception)
            {
                // Errors are shown to the user with the form name and procedure name instead of
                // being rethrown, so the double-click handler still goes on to its base call.
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + "." + callaza_loc_sActualProcedureName + ": " + callaza_loc_Exception.Message);
            }
        }

        private void CALLAZA_m_VymazRiadku()
        {
            CALLAZA_Matrix callaza_loc_clsMatrix;
            DataTable callaza_loc_DataTable;
            ArrayList callaza_loc_ArrRows;
            string callaza_loc_sCode;
            string callaza_loc_sActionType;
            CALLAZA_RecordResult callaza_loc_RecordResult;

            callaza_loc_clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MMTU"];

            try
            {
                // Several selected rows are handled in one pass; with none selected the method
                // writes nothing and only clears the additive values in finally.
                callaza_loc_ArrRows = callaza_loc_clsMatrix.CALLAZA_m_GetSelectedRows();

                if (callaza_loc_ArrRows.Count > 0)
                {
                    callaza_loc_DataTable = callaza_loc_clsMatrix.CALLAZA_m_GetRecords(callaza_loc_ArrRows);

                    // This value is written into U_CALLAZA_CALLAZA for rows that are marked as
                    // deleted and not removed. The finally block clears it so later saves do not
                    // carry it.
                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_CALLAZA", callaza_i_sUserTableName, "U_CALLAZA_CALLAZA", "DFD");

                    foreach (DataRow callaza_loc_DataRow in callaza_loc_DataTable.Rows)
                    {
                        callaza_loc_sCode = callaza_loc_DataRow["Col1"].ToString();
                        // The Col1 code is passed through CALLAZA_m_DoplnNaPocetZnakov with 8
                        // before it is used as the record key for the update or delete below.
                        callaza_loc_sCode = CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(callaza_loc_sCode, 8);
                        callaza_loc_sActionType = callaza_loc_DataRow["Col2"].ToString();

                        // Rows whose action type is CALLAZA are only updated with the marker
                        // value. Every other row is deleted outright.
                        if (callaza_loc_sActionType == "CALLAZA")
                        {
                            // Passes null in place of changed form items, so this write carries
                            // the marker set in the additive values above.
                            callaza_loc_RecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, callaza_loc_sCode, null, CALLAZA_p_AdditiveValues);
                        }
                        else
                        {
                            callaza_loc_RecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, callaza_loc_sCode);
                        }

                        // A failed row only shows its error; the loop goes on with the next
                        // selected row, and the matrix is still reloaded after the last one.
                        if (callaza_loc_RecordResult.CALLAZA_p_IsError == true)
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_RecordResult.CALLAZA_p_ErrorDescription);
                        }
                    }

                    // Reloaded once after all rows, with the loading message, so the matrix shows
                    // the table as it stands after the deletes and updates.
                    CALLAZA_m_RefreshMatrix(false);
                }
            }
            catch (Exception callaza_loc_Exception)
            {
                throw callaza_loc_Exception;
            }
            finally
            {
                // Runs on success and on error alike, so the marker added above does not stay in
                // the shared additive values.
                CALLAZA_p_AdditiveValues.Clear();
            }
        }

        private void CALLAZA_m_InsertRiadku()
        {
            string callaza_loc_sActionCreate = "";
            string callaza_loc_sSelect = "";
            string callaza_loc_sErrMsg = "";
            int callaza_loc_iInsert = 0;
            CALLAZA_DataSupply callaza_loc_DataSupply = null;
            CALLAZA_RecordResult callaza_loc_RecordResult = null;

            try
            {
                //Test of required fields
                if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_loc_sErrMsg))
                {
                    // Replaces callaza_parameter with the CALLAZA_EC3 value, a null value counting
                    // as empty; each single quote is doubled, so AB'C becomes AB''C inside the SQL
                    // text.
                    callaza_loc_sSelect = callaza_i_sSelectExistujeNastavenie.Replace("callaza_parameter", (CALLAZA_p_Items["CALLAZA_EC3"].CALLAZA_p_Value ?? "").Replace("'", "''"));
                    callaza_loc_DataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect);
                    callaza_loc_iInsert = 0;

                    // Exactly one match asks the user; zero or several matches leave the choice at
                    // 0, so the fields are inserted as a new row.
                    if (callaza_loc_DataSupply.CALLAZA_p_Rows.Count == 1)
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_InsertRiadku_01");
                        // MessageBox returns the number of the pressed button counted from 1, so
                        // Yes gives 1 and No gives 2.
                        callaza_loc_iInsert = CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo);
                    }

                    // 0 means insert and 1 means update the matched row; 2, from No, skips the
                    // write and leaves the matrix as it is.
                    if (callaza_loc_iInsert <= 1)
                    {
                        foreach (CALLAZA_Item callaza_loc_clsItem in CALLAZA_p_Items)
                        {
                            if (callaza_loc_clsItem.CALLAZA_p_ItemUID.IndexOf("CALLAZA_EC") == 0)
                            {
                                // Every CALLAZA_EC field is flagged as changed so
                                // CALLAZA_p_ItemsChanged carries all of them, not only those the
                                // user edited; an update therefore rewrites each of those columns
                                // from the form.
                                CALLAZA_p_Items[callaza_loc_clsItem.CALLAZA_p_ItemUID].CALLAZA_p_ValueChanged = true;
                            }
                        }                        
                        
                        switch (callaza_loc_iInsert)
                        {
                            case 0:
                                // callaza_loc_sActionCreate starts empty and is passed by ref into
                                // the insert.
                                callaza_loc_RecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordInsert(callaza_i_sUserTableName, ref callaza_loc_sActionCreate, CALLAZA_p_ItemsChanged);
                                break;
                            case 1:
                                // The key of the existing row comes from the ID column of the
                                // lookup result, so the second SQL text has to return a column
                                // named ID.
                                callaza_loc_sActionCreate = callaza_loc_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ID"].CALLAZA_p_Value;
                                callaza_loc_RecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, callaza_loc_sActionCreate, CALLAZA_p_ItemsChanged);
                                break;
                        }
                        
                        // Only a successful write reloads the matrix; on failure the error is
                        // shown and nothing here changes the edit fields.
                        if (callaza_loc_RecordResult.CALLAZA_p_IsError == false)
                        {
                            CALLAZA_m_RefreshMatrix(false);
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_RecordResult.CALLAZA_p_ErrorDescription);
                        }
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrMsg);
                }
            }
            catch (Exception callaza_loc_Exception)
            {
                throw callaza_loc_Exception;
            }
            finally
            {
                // The data supply is disposed whether the save succeeded, was skipped or threw; it
                // stays null when the mandatory test failed.
                if (callaza_loc_DataSupply != null)
                {
                    callaza_loc_DataSupply.Dispose();
                }
            }
        }

        private void CALLAZA_m_HandleChooseFromList(ref SAPbouiCOM.ItemEvent pVal, string callaza_loc_sColumn1, string callaza_loc_sColumn2, string callaza_loc_sColumn3, string callaza_a_sItem2 = "", string callaza_a_sItem3 = "")
        {
            SAPbouiCOM.DataTable callaza_loc_DataTable;

            try
            {
                // SelectedObjects holds the rows chosen in the list; only its first row, index 0,
                // is read below.
                callaza_loc_DataTable = pVal.SelectedObjects;                

                //Vystupom metody je v?bran? hodnota objektu CFR
                //Je vhodné pamätať, že namiesto názvu poľa používateľského dátového zdroja môže byť zvolený názov poľa databázovej tabuľky
                if (callaza_loc_DataTable != null)
                {
                    // The value in the column named by callaza_loc_sColumn1 goes into the item
                    // that raised the event.
                    CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted = Convert.ToString(callaza_loc_DataTable.GetValue(callaza_loc_sColumn1, 0));

                    // Extra items are filled only when column names are given; a third column name
                    // without a second fills nothing extra.
                    if (callaza_loc_sColumn2 != "" & callaza_loc_sColumn3 != "")
                    {
                        CALLAZA_m_NaplnItemyCFL(Convert.ToString(callaza_loc_DataTable.GetValue(callaza_loc_sColumn2, 0)), Convert.ToString(callaza_loc_DataTable.GetValue(callaza_loc_sColumn3, 0)), callaza_a_sItem2, callaza_a_sItem3);
                    }
                    else if (callaza_loc_sColumn2 != "")
                    {
                        CALLAZA_m_NaplnItemyCFL(Convert.ToString(callaza_loc_DataTable.GetValue(callaza_loc_sColumn2, 0)), "", callaza_a_sItem2, callaza_a_sItem3);
                    }                    
                }
            }
            catch (Exception callaza_a_Exception)
            {
                throw callaza_a_Exception;
            }
        }

        private void CALLAZA_m_NaplnItemyCFL(string callaza_a_sValue2, string callaza_a_sValue3, string callaza_a_sItem2, string callaza_a_sItem3)
        {
            try
            {
                // An empty item id skips that target, so a caller can fill only the second item by
                // passing an empty third id.
                if (callaza_a_sItem2 != "")
                {
                    CALLAZA_p_Items[callaza_a_sItem2].CALLAZA_p_ValueConverted = callaza_a_sValue2;
                }
                if (callaza_a_sItem3 != "")
                {
                    CALLAZA_p_Items[callaza_a_sItem3].CALLAZA_p_ValueConverted = callaza_a_sValue3;
                }
            }
            catch (Exception callaza_loc_Exception)
            {
                throw callaza_loc_Exception;
            }
        }

        private void CALLAZA_m_VyprazdnenieHodnot()
        {
            string callaza_loc_sActualProcedureName;

            callaza_loc_sActualProcedureName = "CALLAZA_m_VyprazdnenieHodnot";

            try
            {
                // The form is frozen while the fields are cleared, and unfrozen after the loop.
                CALLAZA_p_SboForm.Freeze(true);
                                
                foreach (CALLAZA_Item callaza_loc_clsItem in CALLAZA_p_Items)
                {
                    // The prefix CALLAZA_E is wider than CALLAZA_EC, so this clears every field
                    // whose id starts with it, including CALLAZA_EC4.
                    if (callaza_loc_clsItem.CALLAZA_p_ItemUID.IndexOf("CALLAZA_E") == 0)
                    {
                        // CALLAZA_p_Value is set directly here, while loading a row and the
                        // choose-from-list write CALLAZA_p_ValueConverted.
                        CALLAZA_p_Items[callaza_loc_clsItem.CALLAZA_p_ItemUID].CALLAZA_p_Value = "";
                    }
                }

                CALLAZA_p_SboForm.Freeze(false);
            }
            catch (Exception callaza_loc_Exception)
            {
                // Errors are reported in a message box and not rethrown, so the item-pressed
                // handler still reaches its base call.
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + "." + callaza_loc_sActualProcedureName + ": " + callaza_loc_Exception.Message);
            }
        }

        #endregion Metody CALLAZA
    }
}
