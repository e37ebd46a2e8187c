/*
 * Lets the user pick one entry from a combo box filled by query 1 and store it with update
 * statement 3. On load, the first row of query 2 preselects the combo through its HlavnaP column.
 * The same row fills the CALLAZA_TTEXT item from message _01 with the countD, countK and countC
 * values, adding message _02 with countP only when that count is above zero. Pressing CALLAZA_BA
 * substitutes the chosen value into the update and reports success or failure in a message box.
 */
using System;
using System.Windows.Forms;

using SAPbouiCOM;
using SAPbobsCOM;

using CALLAZA.Base.AddOn;
using CALLAZA.Base.Bussiness;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.JournalEntries;
using CALLAZA.Base.Menu;
using CALLAZA.Base.Record;
using CALLAZA.Base.StoredProcs;



namespace CALLAZA.MAJETOK
{
    // Form MAJETOK

    public class CALLAZA_FVPOB : CALLAZA.Base.Form.CALLAZA_Form
    {

        #region Atributes definition ============================================================

        private CALLAZA_AddOn callaza_i_clsAddOn;

        /// <summary>
        /// Reused both for the text shown on load and for the result messages of the update.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;

        /// <summary>
        /// SQL texts taken in the constructor by positions 1 to 3 of the form's SQL source file, in
        /// field order.
        /// </summary>
        private string callaza_i_sSelectZoznamPobociek = "";
        private string callaza_i_sSelectUdaje = "";
        private string callaza_i_sUpdatePobocka = "";

        #endregion

        #region Constructor & Properties ========================================================

        // Constructor
        public CALLAZA_FVPOB(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Set before the loads below, because CALLAZA_p_Bussiness reads through this field.
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            this.callaza_i_sSelectZoznamPobociek = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
            this.callaza_i_sSelectUdaje = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
            this.callaza_i_sUpdatePobocka = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 3);

        } //Constructor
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

        /// <summary>
        /// Fills the combo box and the text before the base load handling runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();

        } //CALLAZA_m_FormLoadEvent

        /// <summary>
        /// Only CALLAZA_BA is handled here; the base handler runs afterwards for every item.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_BA":
                    this.CALLAZA_m_NastaveniePobocky();
                    break;

                default:
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);

        } //CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE
        #endregion --------------------------------------------------------

        #region General methods =================================================================
        private void CALLAZA_m_LoadForm()
        {

            // Declared outside the try so the finally can dispose it whether or not the query ran.
            CALLAZA_DataSupply callaza_l_dsUdaje = null;
            try
            {
                //naplnenie comba
                base.CALLAZA_m_SetItemValidValuesDB(this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox, this.callaza_i_sSelectZoznamPobociek, false);

                // naplnenie popisu a vybranie combo boxu
                callaza_l_dsUdaje = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sSelectUdaje);
                // With no row from query 2, this code preselects nothing and leaves the text item
                // unchanged.
                if (callaza_l_dsUdaje.CALLAZA_p_Rows.Count > 0)
                {
                    ((SAPbouiCOM.ComboBox)this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox).Select(callaza_l_dsUdaje.CALLAZA_p_Rows[0].CALLAZA_p_Columns["HlavnaP"].CALLAZA_p_Value);

                    this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");
                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", callaza_l_dsUdaje.CALLAZA_p_Rows[0].CALLAZA_p_Columns["countD"].CALLAZA_p_Value);
                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par2%", callaza_l_dsUdaje.CALLAZA_p_Rows[0].CALLAZA_p_Columns["countK"].CALLAZA_p_Value);
                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par3%", callaza_l_dsUdaje.CALLAZA_p_Rows[0].CALLAZA_p_Columns["countC"].CALLAZA_p_Value);
                    string callaza_l_sPmajetok = "";
                    // The countP part is added only for a count above zero; otherwise %par4% is
                    // replaced by an empty string.
                    if (base.CALLAZA_m_ParseInt(callaza_l_dsUdaje.CALLAZA_p_Rows[0].CALLAZA_p_Columns["countP"].CALLAZA_p_Value) > 0)
                    {
                        callaza_l_sPmajetok = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_LoadForm_02");
                        callaza_l_sPmajetok = callaza_l_sPmajetok.Replace("%par1%", callaza_l_dsUdaje.CALLAZA_p_Rows[0].CALLAZA_p_Columns["countP"].CALLAZA_p_Value);
                    }

                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par4%", callaza_l_sPmajetok);

                    this.CALLAZA_p_Items["CALLAZA_TTEXT"].CALLAZA_p_Value = this.callaza_i_sErrMsg;
                }
            }
            catch (Exception callaza_a_exc)
            {
                // Load errors are shown, not rethrown, so the base load handling still runs.
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_LoadForm():: " + callaza_a_exc.Message);
            }
            finally
            {
                if (callaza_l_dsUdaje != null) callaza_l_dsUdaje.Dispose();
            }
        }//CALLAZA_m_LoadForm
         // metoda pre nastavenie pobocky
        private void CALLAZA_m_NastaveniePobocky()
        {
            try
            {
                // The combo's value, with quotes doubled and null taken as empty, replaces
                // callaza_parameter in statement 3, which runs through GetDataSupply. Success
                // shows message _01 with the OK caption, and any exception shows message _02
                // followed by the exception text with the Cancel caption.
                string callaza_l_sSQLSelect = this.callaza_i_sUpdatePobocka.Replace("callaza_parameter", (this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_ValueConverted ?? "").Replace("'", "''"));
                this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSQLSelect);

                this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_NastaveniePobocky_01");
                this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK);
            }
            catch (Exception callaza_a_exc)
            {
                this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_NastaveniePobocky_02") + callaza_a_exc.Message;
                this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
            }
        } //CALLAZA_m_NastaveniePobocky
        #endregion --------------------------------------------------------
    } //class
} //namespace
