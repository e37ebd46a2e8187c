using CALLAZA.Base.Form;
using System;
using System.Collections;
using System.Data;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Form for recording incoming valuables. It keeps one row per entry in the user table
    /// CALLAZA_MEM, lists the incoming entries in the grid, and refreshes the parent overview after
    /// every save or delete.
    /// </summary>
    public class CALLAZA_FDPCP : CALLAZA_Form
    {
        #region Definicia premennych
        //rodičovský formulár
        private CALLAZA_FZPC callaza_i_clsFZPC;
        private CALLAZA_AddOn callaza_i_clsAddOn; //AddOn

        /// <summary>
        /// Code passed to the inventory-number procedure and written to U_CALLAZA_PEM when a new
        /// row is established. The outgoing form uses the same value.
        /// </summary>
        private string callaza_i_sCodeC = "C";
        /// <summary>
        /// Written to U_CALLAZA_PVP on save and substituted into the grid query. It separates
        /// incoming rows from outgoing ones, which the sibling form marks with "V".
        /// </summary>
        private string callaza_i_sCodePrijem = "P";
        private string callaza_i_sUserTableName = "CALLAZA_MEM"; //Názov používateľskej tabuľky

        private string callaza_i_sErrMsg = string.Empty;
        private string callaza_i_sSelectCeniny = "";
#endregion Definicia premennych

        #region Konstruktor pre tento formulár
        /// <summary>
        /// The parent must be resolved before the query is chosen. Both steps accept only a
        /// CALLAZA_FZPC parent, so any other parent leaves the parent reference null and the query
        /// empty.
        /// </summary>
        public CALLAZA_FDPCP(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, System.Object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            //nacitanie AddOn
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();
        }
        #endregion Konstruktor pre tento formulár

        #region Inicializačné metódy
        //Funkcia, ktorá načíta z parent objektu jednotlivé formy
        private void CALLAZA_m_SettingParentForms()
        {
            if (CALLAZA_p_ParentObject != null) //Skontrolujem, či som sem vôbec niečo poslal
            {
                //Zistím si typ forma, ktorý som do tejto funkcie poslal
                string callaza_l_sForm = CALLAZA_p_ParentObject.GetType().FullName;
                // Matched by full type name, so a subclass of CALLAZA_FZPC falls to the default
                // branch and is not stored.
                switch (callaza_l_sForm)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FZPC":
                        callaza_i_clsFZPC = (CALLAZA_FZPC)CALLAZA_p_ParentObject;
                        break;
                    default:
                        break;
                }
            }
        }

        //Funkcia, ktorá nastavuje výberové SQL
        private void CALLAZA_m_SettingFormSelects()
        {
            if (CALLAZA_p_ParentObject != null) //Skontrolujem, či som sem vôbec niečo poslal
            {
                //Zistím si typ forma, ktorý som do tejto funkcie poslal
                string callaza_l_sForm = CALLAZA_p_ParentObject.GetType().FullName;
                switch (callaza_l_sForm)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FZPC":
                        // Takes query number 1 from the form's SQL source file. The query is
                        // expected to contain the placeholder callaza_parameter, which the grid
                        // refresh replaces.
                        callaza_i_sSelectCeniny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion Inicializačné metódy

        #region Properties
        /// <summary>
        /// AddOn
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }

        /// <summary> 
        /// Skratka k obsluzným funkciám AddOn
        /// </summary> 
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return callaza_i_clsAddOn.CALLAZA_p_Bussiness;
            }
        }

        /// <summary>
        /// Referencia na rodičovský formulár. Patrí do neho toto okno
        /// </summary>
        public CALLAZA_FZPC CALLAZA_p_ParentFormFZPC
        {
            get
            {
                return callaza_i_clsFZPC;
            }
        }
        #endregion Properties

        protected override void CALLAZA_m_FormLoadEvent()
        {            
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Adding establishes a row in the table before the user confirms. If the form closes while
        /// that row is only established, the row is deleted here so an abandoned add leaves nothing
        /// behind.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished == true)
            {
                CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }           
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Only items flagged as changed go into the update on save, so every validated edit
            // must set this flag.
            CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Skips the lookup while the item collection is still empty.
            if (CALLAZA_p_Items.Count > 0)
            {
                CALLAZA_p_FocusedItem = CALLAZA_p_Items[pVal.ItemUID]; //nastavím nový zameraný objekt
            }
            base.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                //Ok button
                case "1":
                    // Mode 3 is add mode. In any other mode the OK button only passes through to
                    // the base handler.
                    if (pVal.FormMode == 3)//Mode Add New  
                    {
                        CALLAZA_m_InsertCeninyPrijem();
                    }
                    break;
                //Delete button
                case "5":
                    // Delete acts on the rows selected in the grid, not on the record being
                    // edited.
                    CALLAZA_m_DeleteSelectedCeniny();
                    break;
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Starting a new entry establishes the table row immediately so it has a key and an
        /// inventory number. The later OK press then only updates that row. If the demo check
        /// fails, the add is cancelled and the form goes back to OK mode.
        /// </summary>
        protected override void CALLAZA_m_RecordAdd_BeforeActionFALSE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            string callaza_l_sDemoErrMsg = "";

            if (CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness, out callaza_l_sDemoErrMsg)) // kontrola verzie demo
            {
                // All toolbar icons stay off while an entry is open, so no second add can start
                // before this one is saved or closed.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                CALLAZA_m_EnableItems();
                // The inventory number is placed on the form before the row is established. If the
                // procedure fails, this value is an empty string.
                string callaza_lt_sInvNumber = CALLAZA_m_GetInventarneCislo(callaza_i_sCodeC);
                CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value = callaza_lt_sInvNumber; //inventarne cislo
                // The category code is queued as an extra column value. The queue is cleared only
                // after the establish step succeeds.
                CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PEM", callaza_i_sUserTableName, "U_CALLAZA_PEM", callaza_i_sCodeC);
                string callaza_l_sErrMsg = "";
                CALLAZA.Base.Record.CALLAZA_RecordResult callaza_l_clsRecordEstablish = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out callaza_l_sErrMsg, CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);
                if (callaza_l_clsRecordEstablish.CALLAZA_p_IsError == false)
                {
                    CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_l_sErrMsg;
                    CALLAZA_p_AdditiveValues.Clear();
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsRecordEstablish.CALLAZA_p_ErrorDescription);
                }
                BubbleEvent = true;
            }
            else
            {
                BubbleEvent = false;
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                CALLAZA_m_ModeOk();
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sDemoErrMsg);
            }
            // The base add handling runs only when the demo check passed.
            if (BubbleEvent)
            {
                base.CALLAZA_m_RecordAdd_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }
        }
        #region Inicializačná forma

        //Nastavenie a načítanie objektov na inicializačnej forme
        private void CALLAZA_m_LoadForm()
        {
            // On open, only the second toolbar icon is enabled and the input items are locked
            // until an add starts.
            CALLAZA_m_SwitchToolBarIcons(false, true, false, false, false, false);
            
            CALLAZA_m_DisableItems();
            // druhy cenín z číselníka @CALLAZA_MCEN do povinného comba
            CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CKCEN"].CALLAZA_p_SboComboBox, CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2), true);

            CALLAZA_m_RefreshMatrix();
        }

        /// <summary>
        /// Funkcia vráti inventárne číslo pomocou funkcie v SQL.
        /// </summary>
        /// <param name="callaza_a_sCodeC"></param>
        /// <returns></returns>
        private string CALLAZA_m_GetInventarneCislo(string callaza_a_sCodeC)
        {
            string callaza_l_sInvnumber = "";
            try
            {
                ArrayList callaza_l_Params = new ArrayList();
                callaza_l_Params.Add(callaza_a_sCodeC);
                // The procedure name is built from the add-on prefix and code. For example, prefix
                // "X" with code "Y" calls sp_XY_GetINVCislo with the single parameter "C".
                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP callaza_l_clsSPResult = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo", callaza_l_Params);
                if (!callaza_l_clsSPResult.CALLAZA_p_IsError && !callaza_l_clsSPResult.CALLAZA_p_IsResultTableNullRows)
                {
                    // The number is read from the third column of the first result row. On error
                    // or when no rows come back, a message is shown and an empty string is
                    // returned.
                    callaza_l_sInvnumber = callaza_l_clsSPResult.CALLAZA_p_ResultTable.Rows[0][2].ToString();
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsSPResult.CALLAZA_p_ErrorDescription);
                }

            }
            catch (Exception callaza_l_eException)
            {
                throw callaza_l_eException;
            }
            return callaza_l_sInvnumber;
        }

        /// <summary>
        /// Funkcia vyprázdni hodnoty všetkých items a zruší ich príznak zmeny.
        /// </summary>
        public void CALLAZA_m_ResetItems()
        {
            try
            {
                //Freeze form
                CALLAZA_p_SboForm.Freeze(true);

                // Every item on the form is blanked, not only the editable ones.
                foreach (CALLAZA_Item callaza_l_Item in CALLAZA_p_Items)
                {
                    callaza_l_Item.CALLAZA_p_Value = "";
                }
                // Change flags are cleared after blanking, so the blanked values are not sent in
                // the next update.
                CALLAZA_p_Items.CALLAZA_m_ResetItemsChangedProperty();
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
            catch (Exception callaza_l_eException)
            {
                throw callaza_l_eException;
            }
        }


        /// <summary>
        /// Funkcia obnoví maticu.
        /// </summary>
        public void CALLAZA_m_RefreshMatrix()
        {
            try
            {
                //Maticu ziskam
                CALLAZA_Matrix matCeniny = CALLAZA_p_Matrixes["CALLAZA_MPSC"];

                CALLAZA_p_SboForm.Freeze(true);
                //Vyčistenie matice
                matCeniny.CALLAZA_m_Clear();

                // Fills the placeholder with "P", so callaza_parameter becomes P and the grid
                // lists only incoming entries.
                string strSelect = callaza_i_sSelectCeniny.Replace("callaza_parameter", callaza_i_sCodePrijem);

                //Nastavenie matice z datovej vrstvy s parametrami
                matCeniny.CALLAZA_m_SetMatrixFromDataSupply(strSelect);

                //Výber riadkov v matici
                matCeniny.CALLAZA_m_SelectionModeAuto();

                matCeniny.CALLAZA_m_Update();
                CALLAZA_p_SboForm.Freeze(false);
            }
            catch (Exception callaza_l_eException)
            {
                throw callaza_l_eException;
            }
        }
        //Funkcia na záznam cien
        private void CALLAZA_m_InsertCeninyPrijem()
        {
            string callaza_l_sValidateErrorMessage = "";
            try
            {
                //Kontrola povinných kľúčov
                if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_l_sValidateErrorMessage))
                {
                    // A zero or negative amount is rejected with a message, and nothing is
                    // written.
                    if (CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted) > 0)
                    {
                        //Prijem typ ID
                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PVP", callaza_i_sUserTableName, "U_CALLAZA_PVP", callaza_i_sCodePrijem);

                        CALLAZA.Base.Record.CALLAZA_RecordResult callaza_l_clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);

                        if (!callaza_l_clsRecordResult.CALLAZA_p_IsError)
                        {
                            // The order matters: lock the items and switch to OK mode before
                            // blanking them, then reload this grid and the parent overview so both
                            // show the new row.
                            CALLAZA_p_AdditiveValues.Clear();

                            CALLAZA_m_DisableItems();
                            CALLAZA_m_ModeOk();
                            CALLAZA_m_ResetItems();
                            CALLAZA_m_RefreshMatrix();
                            // The parent is refreshed even though it was set only for a
                            // CALLAZA_FZPC parent.
                            CALLAZA_p_ParentFormFZPC.CALLAZA_m_Refresh();
                            CALLAZA_m_SwitchToolBarIcons(false, true, false, false, false, false);
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription);
                        }
                    }
                    else
                    {
                        //Zadajte Objem s väčšou hodnotou ako 0
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_InsertCeninyPrijem_01");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sValidateErrorMessage);
                }
            }
            catch (Exception callaza_l_eException)
            {

                throw callaza_l_eException;
            }
        }
        //Funkcia na vymazanie vybraných cien
        private void CALLAZA_m_DeleteSelectedCeniny()
        {
            try
            {
                CALLAZA_Matrix matCeniny = CALLAZA_p_Matrixes["CALLAZA_MPSC"];

                //Vybrane riadky v matici
                ArrayList callaza_l_selRows = matCeniny.CALLAZA_m_GetSelectedRows();
                // With no rows selected, nothing is deleted and nothing is refreshed.
                if (callaza_l_selRows.Count > 0)
                {
                    foreach (DataRow callaza_lt_RecordsDataRow in matCeniny.CALLAZA_m_GetRecords(callaza_l_selRows).Rows)
                    {
                        //Nacitame hlavny kluc zo zaznamu v matici
                        string callaza_l_sRecordKey = callaza_lt_RecordsDataRow["Col1"].ToString();

                        // The key is brought to 8 characters before the delete, because the grid
                        // value may be shorter than the stored key.
                        callaza_l_sRecordKey = CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(callaza_l_sRecordKey, 8);

                        //Vymazanie zaznamu
                        CALLAZA.Base.Record.CALLAZA_RecordResult callaza_l_clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, callaza_l_sRecordKey);

                        // A failed delete shows its message, and the loop continues with the
                        // remaining rows. The grid and parent are refreshed once, after all
                        // selected rows have been processed.
                        if (callaza_l_clsRecordResult.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription);
                        }                        
                    }
                    CALLAZA_m_RefreshMatrix();
                    CALLAZA_p_ParentFormFZPC.CALLAZA_m_Refresh();
                }
            }
            catch (Exception callaza_l_eException)
            {

                throw callaza_l_eException;
            }
        }

        //Zakáže objekty na načítavacej forme
        private void CALLAZA_m_DisableItems()
        {
            ArrayList callaza_l_saZoznamItemov = new ArrayList();
            // The inventory number is locked here but never unlocked in the enable list, because
            // its value always comes from the procedure.
            callaza_l_saZoznamItemov.Add("CALLAZA_EIC"); //Inventárne číslo
            callaza_l_saZoznamItemov.Add("CALLAZA_EOCM");
            callaza_l_saZoznamItemov.Add("CALLAZA_EDOM");
            callaza_l_saZoznamItemov.Add("CALLAZA_TPPM");
            callaza_l_saZoznamItemov.Add("CALLAZA_CKCEN");
            CALLAZA_m_SwitchItemsEnable(callaza_l_saZoznamItemov, false);
        }

        //Povolí objekty na načítavacej forme
        private void CALLAZA_m_EnableItems()
        {
            ArrayList callaza_l_saZoznamItemov = new ArrayList();
            callaza_l_saZoznamItemov.Add("CALLAZA_EOCM");
            callaza_l_saZoznamItemov.Add("CALLAZA_EDOM");
            callaza_l_saZoznamItemov.Add("CALLAZA_TPPM");
            callaza_l_saZoznamItemov.Add("CALLAZA_CKCEN");
            CALLAZA_m_SwitchItemsEnable(callaza_l_saZoznamItemov, true);
        }

        #endregion Inicializačná forma

    }
}
