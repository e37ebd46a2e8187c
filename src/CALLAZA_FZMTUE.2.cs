using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;

using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;

using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FZMTUE : CALLAZA.Base.Form.CALLAZA_Form
    {
        /// <summary>
        /// KONŠTRUKTOR triedy CALLAZA_FZMTUE
        /// </summary>
        /// <param name="callaza_a_clsAddOn">implicitný parameter je objekt triedy CALLAZA_AddOn</param>
        /// <param name="callaza_a_sFormName">SKutočný názov formulára (cez funkciu CALLAZA_m_GetFormTypeName(callaza_a_iFormType))</param>
        /// <param name="callaza_a_ParentObject">CALLAZA_MENU</param>
        public CALLAZA_FZMTUE (CALLAZA_AddOn callaza_a_clsAddOn, String callaza_a_sFormName, Object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Cleared here so that no message from an earlier action is shown before a new lookup
            // fills it.
            callaza_i_sErrMsg = "";
            // User table that every insert, update and delete on this screen writes to.
            callaza_i_sUserTableName = "CALLAZA_MTU";
            callaza_i_sSelectNastavenie = "";
            callaza_i_sSelectExistujeNastavenie = "";
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // Both queries are read once, at construction. Later actions reuse these strings and
            // never read the SQL source again.
            CALLAZA_m_SettingFormSelects(); // nastavenie SELECTS pre konkrétny formulár
        }
        
        /// <summary>
        /// Procedúra pre nastavenie AQL dotazov ...
        /// </summary>
        private void CALLAZA_m_SettingFormSelects (){
            /*
            0 ... Select s hodnotami
            1 ... Select pre existenciu nastavenia
            */

            callaza_i_sSelectNastavenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 0);
            // Index 0 fills the grid. Index 1 checks whether a setting already exists and must
            // return an ID column, which the update path reads.
            callaza_i_sSelectExistujeNastavenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
        }

        /// <summary>
        /// IMPLICITNÝ parameter je objekt triedy CALLAZA_AddOn
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn {
            get {return callaza_i_clsAddOn;}
        }

        /// <summary>
        /// Objekt triedy CALLAZA_Bussiness
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness {
            get {return callaza_i_clsAddOn.CALLAZA_p_Bussiness;}
        }

        /// <summary>
        /// ÚVODNÉ procedúry formulára pre INIŠIALIZÁCIU premenných, objektu a pod., spúšťa sa pri stlačení FORM_LOAD
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent() {
            // The fields and grid are prepared before the base load runs.
            CALLAZA_m_LoadForm (); // naplnenie combov v paneli
            base.CALLAZA_m_FormLoadEvent();            
        }

        /// <summary>
        /// CHOOSE FROM LIST procedúra pred SAP akciou a zároveň pred všetkými inými procedúrami
        /// </summary>
        /// <param name="pVal">vracia udalosť</param>
        /// <param name="BubbleEvent">vracia bool hodnotu</param>
        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE (ref SAPbouiCOM.ItemEvent pVal, out Boolean BubbleEvent)
        {
            if(pVal.ItemUID.Substring(0,6) == "CALLAZA_EC"){
                CALLAZA_m_HandleChooseFromList(ref pVal, "FormatCode", "", "", "", "");
            }
            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// ITEM PRESSED procedúra pred SAP akciou a zároveň pred všetkými inými procedúrami
        /// </summary>
        /// <param name="pVal">vracia udalosť</param>
        /// <param name="BubbleEvent">vracia bool hodnotu</param>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE (ref SAPbouiCOM.ItemEvent pVal, out Boolean BubbleEvent)
        {
            switch (pVal.ItemUID) {
                case "CALLAZA_BZM":
                    CALLAZA_m_VymazRiadku();
                    break;
                case "CALLAZA_BPR":
                    // The form is put into update mode before the insert attempt, which then
                    // chooses between inserting and overwriting.
                    CALLAZA_m_ModeUpdate();
                    CALLAZA_m_InsertRiadku();
                    break;
                case "CALLAZA_BVH":
                    CALLAZA_m_VyprazdnenieHodnot();
                    break;
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// DOUBLE CLICK procedúra pred SAP akciou a zároveň pred všetkými inými procedúrami
        /// </summary>
        /// <param name="pVal">vracia udalosť</param>
        /// <param name="BubbleEvent">vracia bool hodnotu</param>
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE (ref SAPbouiCOM.ItemEvent pVal, out Boolean BubbleEvent)
        {
            // Row 0 is the header, so only data rows are loaded into the fields.
            if (pVal.ItemUID == "CALLAZA_MMTU" && pVal.Row > 0){
                CALLAZA_m_NacitanieHodnotRiadku(pVal.Row);
            }
            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// POMOCNÁ procedúra pre nastavenie FORM COMBO-INPUT-TEXT ..., naplnenia, atď.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            // All six toolbar icons are turned off. Rows are changed only through this form's own
            // buttons.
            CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
            foreach (CALLAZA_Item Item in CALLAZA_p_Items){
                // Each CALLAZA_EC field gets its own lookup, named from the field id. For example,
                // CALLAZA_EC5 uses CFL5. CALLAZA_EC4 gets no lookup.
                if (Item.CALLAZA_p_ItemUID.IndexOf("CALLAZA_EC") == 0 && Item.CALLAZA_p_ItemUID != "CALLAZA_EC4"){
                    CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, Item.CALLAZA_p_ItemUID, Item.CALLAZA_p_ItemUID.Replace("CALLAZA_EC","CFL"), "1", "FormatCode", BoConditionOperation.co_NOT_NULL, "");
                }
            }

            // Passing true skips the loading message, because the form is still being opened.
            CALLAZA_m_RefreshMatrix(true);            
        }

        /// <summary>
        /// POMOCNÁ procedúra pre RefreshMatrix
        /// </summary>
        public void CALLAZA_m_RefreshMatrix (Boolean callaza_a_bLoadForm)
        {
            try
            {
                // The loading message appears only on refreshes after an action, not on the first
                // load.
                if (!callaza_a_bLoadForm) {
                    callaza_i_sErrMsg =  CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_LOAD", "CALLAZA_m_LoadingBegin_01");
                    CALLAZA_m_LoadingBegin(callaza_i_sErrMsg);
                }

                CALLAZA_Matrix callaza_loc_clsMatrix = CALLAZA_p_Matrixes.Item("CALLAZA_MMTU");
                // The form stays frozen while the grid is cleared and refilled, so the rows are
                // not redrawn one by one.
                CALLAZA_p_SboForm.Freeze(true);
                // The old rows are removed first so the query result replaces them and is not
                // appended to them.
                callaza_loc_clsMatrix.CALLAZA_m_Clear();
                
                CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(CALLAZA_p_SboForm, "CALLAZA_MMTU", callaza_i_sSelectNastavenie);
                callaza_loc_clsMatrix.CALLAZA_m_SelectionModeAuto();
                callaza_loc_clsMatrix.CALLAZA_m_Update();

                CALLAZA_p_SboForm.Freeze(false);

                if (!callaza_a_bLoadForm) {
                    CALLAZA_m_LoadingEnd();
                }
                
            } catch (Exception ex){ throw ex; }            
        }

        /// <summary>
        /// POMOCNÁ procedúra pre načítanie hodnôt z riadku matice
        /// </summary>
        private void CALLAZA_m_NacitanieHodnotRiadku (int callaza_a_iRow)
        {
            String callaza_loc_sMethodName = "CALLAZA_m_NacitanieHodnotRiadku";
            try
            {
                CALLAZA_Matrix callaza_loc_clsMatrix = CALLAZA_p_Matrixes.Item("CALLAZA_MMTU");
                // Nothing is loaded when no row is selected, even after a double click on a data
                // row.
                if (callaza_loc_clsMatrix.CALLAZA_m_GetSelectedRows().Count > 0){
                    System.Data.DataTable callaza_loc_dtRiadok = callaza_loc_clsMatrix.CALLAZA_m_GetRecord(callaza_a_iRow);
                    CALLAZA_p_SboForm.Freeze(true);
                    foreach (System.Data.DataColumn col in callaza_loc_dtRiadok.Columns)
                    {
                       String colname = col.ColumnName;
                        // Col0, Col1 and Col2 have no matching input field and are skipped.
                        if (colname == "Col0" || colname == "Col1" || colname == "Col2")
                        {

                        }
                        else
                        {
                            String Bunka = callaza_loc_dtRiadok.Rows[0][col.ColumnName].ToString();
                           // The column name maps to its input field. For example, Col5 fills
                           // CALLAZA_EC5.
                           String bunkaid = "CALLAZA_EC" + col.ColumnName.Replace("Col", "");
                            CALLAZA_p_Items.Item(bunkaid).CALLAZA_p_ValueConverted = Bunka;
                        }
                    }
                    CALLAZA_p_SboForm.Freeze(false);
                }
            } catch (Exception ex){ 
                // Errors are shown in a message box and not rethrown, so a bad row cannot break
                // the double-click handling.
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + "." + callaza_loc_sMethodName + ": " + ex.Message, 1, "","",""); 
            }
        }

        /// <summary>
        /// POMOCNÁ procedúra pre vymazanie záznamu
        /// </summary>
        private void CALLAZA_m_VymazRiadku ()
        {
            try
            {
                CALLAZA_Matrix callaza_loc_clsMatrix = CALLAZA_p_Matrixes.Item("CALLAZA_MMTU");
                ArrayList callaza_loc_alRowsOfMatrix = callaza_loc_clsMatrix.CALLAZA_m_GetSelectedRows();
                // With no selected rows, nothing is changed and the grid is not refreshed.
                if (callaza_loc_alRowsOfMatrix.Count > 0){
                    System.Data.DataTable callaza_loc_dtRecords = callaza_loc_clsMatrix.CALLAZA_m_GetRecords(callaza_loc_alRowsOfMatrix);
                    // This extra value is used only by the update branch below. The finally block
                    // clears it so that it cannot leak into later saves.
                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_CALLAZA", callaza_i_sUserTableName, "U_CALLAZA_CALLAZA", "DFD");

                    foreach (DataRow row in callaza_loc_dtRecords.Rows)
                    {   
                        String predm = row["Col1"].ToString();
                        // The key from Col1 is passed through CALLAZA_m_DoplnNaPocetZnakov with
                        // length 8 before it is used as the record key.
                        predm = CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(predm,8);
                        CALLAZA_RecordResult callaza_loc_clsRecordResult;
                        // Rows whose Col2 holds "CALLAZA" are updated with the extra value and are
                        // not deleted. All other rows are deleted.
                        if (row["Col2"].ToString() == "CALLAZA"){
                            callaza_loc_clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, predm, null, CALLAZA_p_AdditiveValues);
                        }
                        else{
                            callaza_loc_clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, predm);
                        }
                        // A failed row is reported, and the loop goes on with the remaining rows.
                        if (callaza_loc_clsRecordResult.CALLAZA_p_IsError) {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_clsRecordResult.CALLAZA_p_ErrorDescription, 1, "","","");
                        }
                    }
                    // The grid is refreshed once, after all selected rows have been processed.
                    CALLAZA_m_RefreshMatrix (false);
                }
            } catch (Exception ex){ throw ex; }
            finally { CALLAZA_p_AdditiveValues.Clear(); }
        }

        /// <summary>
        /// POMOCNÁ procedúra pre insert záznamu
        /// </summary>
        private void CALLAZA_m_InsertRiadku ()
        {
            String callaza_loc_sID="", callaza_loc_sSelect = "", callaza_loc_sUpozornenie = "";
            Int32 callaza_loc_iOpakovat = 0;
            CALLAZA_RecordResult callaza_loc_clsRecordResult = null;
            CALLAZA_DataSupply callaza_loc_clsDataSupply = null;
            try
            {
                if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_loc_sUpozornenie)){
                    // The value of CALLAZA_EC3 is put into the existence query. A null value
                    // becomes empty. Single quotes are doubled so the value stays inside its SQL
                    // string literal.
                    callaza_loc_sSelect = callaza_i_sSelectExistujeNastavenie.Replace("callaza_parameter", (CALLAZA_p_Items.Item("CALLAZA_EC3").CALLAZA_p_Value ?? "").Replace("'", "''"));
                    callaza_loc_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect);
                    callaza_loc_iOpakovat = 0;
                    // Only exactly one existing row triggers the prompt. With zero or several
                    // rows, the value stays 0 and a new record is inserted.
                    if (callaza_loc_clsDataSupply.CALLAZA_p_Rows.Count == 1) {
                        /* 1. je upozornenie ... begin */
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_InsertRiadku_01");
                        // The message box returns 1 for Yes (overwrite) and 2 for No.
                        callaza_loc_iOpakovat = CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, Type: 1, Button1: CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, Button2: CALLAZA_p_Bussiness.CALLAZA_p_MessageNo);
                        /* 1. je upozornenie ... end */
                    }
                    // 0 means no prompt was shown and 1 means Yes. 2 (No) leaves the record
                    // untouched.
                    if (callaza_loc_iOpakovat <= 1){
                        // FORCE PRE DATA PROCESS TAK, ABY VIEDOL ZÁPIS ULOŽIŤ, HOCI SA ZMENILO IBA O NUĽA POLÍČOK (predpokladá sa, že nastal zásah v SAP BO
                        foreach (CALLAZA_Item Item in CALLAZA_p_Items){
                            if (Item.CALLAZA_p_ItemUID.IndexOf("CALLAZA_EC") == 0){ 
                                 CALLAZA_p_Items.Item(Item.CALLAZA_p_ItemUID).CALLAZA_p_ValueChanged = true; 
                            }
                        }

                        switch (callaza_loc_iOpakovat) { 
                            case 0: // INSERT
                                callaza_loc_clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordInsert(callaza_i_sUserTableName, out callaza_loc_sID, CALLAZA_p_ItemsChanged, null); 
                                break;  
                            case 1: // UPDATE
                                // The update targets the ID returned by the existence query, not a
                                // row in the grid.
                                callaza_loc_sID = callaza_loc_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ID"].CALLAZA_p_Value;
                                callaza_loc_clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, callaza_loc_sID, CALLAZA_p_ItemsChanged, null); 
                                break;
                        }
                        
                        // The grid is refreshed only after a successful save. On failure, the
                        // entered values stay in the fields.
                        if (!callaza_loc_clsRecordResult.CALLAZA_p_IsError){
                            CALLAZA_m_RefreshMatrix(false);
                        }
                        else{
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_clsRecordResult.CALLAZA_p_ErrorDescription, 1, "","","");
                        }
                    }
                }
                else{
                    // When mandatory fields are missing, the warning from the test is shown and
                    // nothing is saved.
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sUpozornenie, 1, "","","");
                }
            } catch (Exception ex){ throw ex; }
            finally {
                // The data supply is disposed even when the save throws.
                if (callaza_loc_clsDataSupply != null) { callaza_loc_clsDataSupply.Dispose();}
            }
        }

        /// <summary>
        /// POMOCNÁ procedúra pre ošetrenie FORM - ChooseFromList po stlačení na forme za účelom nastavenia stĺpcov z CFL do item-ov (item needitovateľný)
        /// </summary>
        /// <param name="pVal">Udalosť ItemEvent</param>
        private void CALLAZA_m_HandleChooseFromList(ref SAPbouiCOM.ItemEvent pVal, String callaza_loc_sColumn1, String callaza_loc_sColumn2, String callaza_loc_sColumn3, String callaza_a_sItem2, String callaza_a_sItem3)
        {
            try
            {   
                 // SelectedObjects is null when the lookup closes without a choice. In that case
                 // the field keeps its value.
                 SAPbouiCOM.DataTable oDataTable = ((SAPbouiCOM.ChooseFromListEvent)pVal).SelectedObjects;
                 if (oDataTable != null)
                 {
                     CALLAZA_Item callaza_loc_clsItem = this.CALLAZA_p_Items.Item(pVal.ItemUID);
                     // Only the first selected row (index 0) is used, even if several rows were
                     // chosen.
                     callaza_loc_clsItem.CALLAZA_p_ValueConverted = Convert.ToString(oDataTable.GetValue(callaza_loc_sColumn1, 0));
                     // The third column is used only when the second is also given.
                     if (callaza_loc_sColumn2 != "" & callaza_loc_sColumn3 != "")
                     {// Ak sú stĺby definované...
                         CALLAZA_m_NaplnItemyCFL(Convert.ToString(oDataTable.GetValue(callaza_loc_sColumn2, 0)),Convert.ToString(oDataTable.GetValue(callaza_loc_sColumn3, 0)),callaza_a_sItem2,callaza_a_sItem3);
                     }
                     else if (callaza_loc_sColumn2 != "")
                     {
                         CALLAZA_m_NaplnItemyCFL(Convert.ToString(oDataTable.GetValue(callaza_loc_sColumn2, 0)),"",callaza_a_sItem2,callaza_a_sItem3);
                     }
                 }
            }
            catch (Exception ex){
                 throw ex;
            }
        }

        /// <summary>
        /// POMOCNÁ procedúra pre plnenie itemu z CFL pri editovatenom poli...
                /// </summary>
                /// <param name="callaza_a_sValue2">ST1 Value</param>
        /// <param name="callaza_a_sValue3">ST2 Value</param>
        /// <param name="callaza_a_sItem2">Item 1 (kde sa má nasetovať hodnota callaza_a_sValue2)</param>
        /// <param name="callaza_a_sItem3">Item 2 (kde sa má nasetovať hodnota callaza_a_sValue3)</param>
        private void CALLAZA_m_NaplnItemyCFL(String callaza_a_sValue2, String callaza_a_sValue3, String callaza_a_sItem2, String callaza_a_sItem3)
        {
            try
            {
                 // An empty item id means that item is not filled.
                 if (callaza_a_sItem2 != ""){ this.CALLAZA_p_Items.Item(callaza_a_sItem2).CALLAZA_p_ValueConverted = callaza_a_sValue2; }
                 if (callaza_a_sItem3 != ""){ this.CALLAZA_p_Items.Item(callaza_a_sItem3).CALLAZA_p_ValueConverted = callaza_a_sValue3; }
            }
            catch (Exception ex){ throw ex; }
        }

        /// <summary>
        /// POMOCNÁ procedúra pre vyprázdnenie hodnôt na obrazovke
        /// </summary>
        private void CALLAZA_m_VyprazdnenieHodnot()
        {
            String callaza_loc_sMethodName = "CALLAZA_m_VyprazdnenieHodnot";
            try
            {
                // The prefix CALLAZA_E matches more ids than CALLAZA_EC, so every such field is
                // emptied, including CALLAZA_EC4.
                CALLAZA_p_SboForm.Freeze(true);

                foreach (CALLAZA_Item Item in CALLAZA_p_Items){
                    if (Item.CALLAZA_p_ItemUID.IndexOf("CALLAZA_E") == 0){
                        CALLAZA_p_Items.Item(Item.CALLAZA_p_ItemUID).CALLAZA_p_Value = "";   
                    }
                }
                   
                CALLAZA_p_SboForm.Freeze(false);
            } catch (Exception ex){ 
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + "." + callaza_loc_sMethodName + ": " + ex.Message, 1, "","",""); 
            }
        }
    }
}
