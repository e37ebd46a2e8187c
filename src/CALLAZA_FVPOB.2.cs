using System;
using SAPbouiCOM;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.SAPExtension;
using CALLAZA.Base;
using CALLAZA.Base.SqlExtension;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FVPOB : CALLAZA.Base.Form.CALLAZA_Form
    {
        #region Konstruktor

        /// <summary>
        /// The SQL texts are read from the form's SQL source file by index. Index 1 is the branch
        /// list, 2 is the main branch and counts, and 3 is the branch UPDATE.
        /// </summary>
        public CALLAZA_FVPOB(CALLAZA.MAJETOK.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_sErrMsg = string.Empty;
            callaza_i_sSelectZoznamPobociek = "";
            callaza_i_sSelectUdaje = "";
            callaza_i_sUpdatePobocka = "";

            //Nastavenie vlastného AddOn
            //Set custom AddOn
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            //Nastavenie Selectu pre Zoznam pobočiek
            callaza_i_sSelectZoznamPobociek = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);

            //Nastavenie Selectu pre Údaje
            callaza_i_sSelectUdaje = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);

            //Nastavenie Selectu pre Update pobočky
            callaza_i_sUpdatePobocka = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
        }

        #endregion Konstruktor

        #region Properties

        /// <summary>
        ///Properita pre prístup instancii triedy CALLAZA_AddOn
        ///<para> Lang: Sk </para>
        /// </summary>
        /// <returns>Returns a value instance of class CALLAZA_AddOn</returns>
        public CALLAZA.MAJETOK.CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }

        /// <summary>
        ///Properita pre prístup instancii triedy CALLAZA_Bussiness
        ///<para> Lang: Sk </para>
        /// </summary>
        /// <returns>
        ///Vráti hodnotu inštancie triedy CALLAZA_Bussiness    
        ///<para>  Returns a value instance of class CALLAZA_Bussiness </para>
        /// </returns>
        public CALLAZA.MAJETOK.CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        #endregion Properties

        #region Override Function
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // The form's own combo box and text are filled before the base load event runs.
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Only the button with UID "CALLAZA_BA" stores the branch. Other pressed items go
            // straight to the base handler, which also sets BubbleEvent.
            if (pVal.ItemUID == "CALLAZA_BA")
            {
                //Nastavenie pobočky
                CALLAZA_m_NastaveniePobocky();
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion Override Function

        #region Function

        /// <summary>
        /// This fills the branch combo box, preselects the current main branch by its value and
        /// writes the counts text. If the data query returns no rows, the combo box is left
        /// unselected and the text is left as it was.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            CALLAZA_DataSupply callaza_ls_Data = null;

            try
            {
                //Výplň CB
                CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox, callaza_i_sSelectZoznamPobociek, false);

                //Údaje
                callaza_ls_Data = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectUdaje);

                //Nastav hlavnú pobocku
                if (callaza_ls_Data.CALLAZA_p_Rows.Count > 0)
                    ((ComboBox)CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox).Select(callaza_ls_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["HlavnaP"].CALLAZA_p_Value, BoSearchKey.psk_ByValue);

                //Nastav záznam z databázy
                if (callaza_ls_Data.CALLAZA_p_Rows.Count > 0)
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");
                    // The form text fills %par1% to %par3% from the countD, countK and countC
                    // columns of the first data row only. Any further rows are ignored.
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_ls_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["countD"].CALLAZA_p_Value);
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par2%", callaza_ls_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["countK"].CALLAZA_p_Value);
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par3%", callaza_ls_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["countC"].CALLAZA_p_Value);

                    // This starts empty so %par4% disappears from the message when countP is zero
                    // or not positive.
                    string callaza_l_sPocPS = "";
                    //Ak je Pokladnica ps, tak vypíš
                    if(CALLAZA_m_ParseInt(callaza_ls_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["countP"].CALLAZA_p_Value) > 0)
                    {
                        callaza_l_sPocPS = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_02");
                        callaza_l_sPocPS = callaza_l_sPocPS.Replace("%par1%", callaza_ls_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["countP"].CALLAZA_p_Value);
                    }

                    // %par4% is always replaced, either with the countP sentence or with an empty
                    // string, so the placeholder never shows to the user.
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par4%", callaza_l_sPocPS);

                    CALLAZA_p_Items["CALLAZA_TTEXT"].CALLAZA_p_Value = callaza_i_sErrMsg;
                }
            }
            catch (Exception callaza_l_ex)
            {
                // Errors are shown in a message box instead of being rethrown, so the form still
                // opens.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_LoadForm():: " + callaza_l_ex.Message, 1, "", "", "");
            }
            finally
            {
                // The data supply is disposed even after a failure. The null check covers an
                // exception thrown before it was assigned.
                if(callaza_ls_Data != null) callaza_ls_Data.Dispose();
            }
        }

        private void CALLAZA_m_NastaveniePobocky()
        {
            try
            {
                //Doplnenie SQL UPDATE pobocky
                string callaza_l_sPobocka = CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_ValueConverted;
                // Doubling single quotes keeps a branch code containing an apostrophe from ending
                // the SQL string literal early. A null value is passed on unchanged to the
                // placeholder replacement below.
                if (callaza_l_sPobocka != null) callaza_l_sPobocka = callaza_l_sPobocka.Replace("'", "''");
                // Every occurrence of "callaza_parameter" in the UPDATE text from the SQL file is
                // replaced by the escaped branch code. The statement there must keep the
                // placeholder inside quotes for the escaping to hold.
                string callaza_l_sSelcet = callaza_i_sUpdatePobocka.Replace("callaza_parameter", callaza_l_sPobocka);

                // The UPDATE goes through the same data call as the selects, and its result is not
                // kept. Any exception from it skips the success message and falls through to the
                // failure message.
                CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelcet);

                //Výpis správy
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_NastaveniePobocky_01");
                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, "", "");
            }
            catch(Exception ex)
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_NastaveniePobocky_02") + ex.Message;
                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
        }
        #endregion Function
    }
}
