/*
 * Shows a text report in the multi-line CALLAZA_TPS field and lets the user run a group migration
 * or save the text to a file. When the form is opened from CALLAZA_FDMJNAS, CALLAZA_BNEXT asks for
 * confirmation, calls the parent's migration, disables itself on success and appends the returned
 * table to the text through CALLAZA_m_NaplnPS. CALLAZA_BU saves the text on a separate STA thread
 * through the add-on's save dialog, using the default name set by CALLAZA_p_FileNameOut.
 */
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using SAPbouiCOM;
using System;

namespace CALLAZA.MAJETOK
{
    public class CALLAZA_FTEXT : CALLAZA.Base.Form.CALLAZA_Form
    {
        #region CALLAZA_m_SAP_B1_Completed_Code
        /// <summary>
        /// Parent set only when it is a CALLAZA_FDMJNAS; null otherwise.
        /// </summary>
        private CALLAZA_FDMJNAS callaza_i_clsFDMJNAS;

        private CALLAZA.MAJETOK.CALLAZA_AddOn callaza_i_clsAddOn;

        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// Suggested file name for the save dialog; empty unless it is set through
        /// CALLAZA_p_FileNameOut.
        /// </summary>
        private string callaza_i_sFileNameOut = "";
        #endregion

        #region CALLAZA_m_SAP_B1_Completed_Code_01
        public CALLAZA_FTEXT(CALLAZA.MAJETOK.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();
        }
        #endregion

        #region CALLAZA_m_Full_Constructor
        private void CALLAZA_m_SettingParentForms()
        {
            if (this.CALLAZA_p_ParentObject != null)
            {
                string sFormFulName = this.CALLAZA_p_ParentObject.GetType().FullName;
                switch (sFormFulName)
                {
                    // Group migration works only when the parent is exactly CALLAZA_FDMJNAS; with any
                    // other parent the migrate button does nothing.
                    case "CALLAZA.MAJETOK.CALLAZA_FDMJNAS":
                        callaza_i_clsFDMJNAS = (CALLAZA_FDMJNAS)this.CALLAZA_p_ParentObject;
                        break;
                }
            }
        }

        private void CALLAZA_m_SettingFormSelects()
        {
        }

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        public string CALLAZA_p_FileNameOut
        {
            set { callaza_i_sFileNameOut = value; }
        }
        #endregion

        #region CALLAZA_m_SAP_B1_Completed_Code_02
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }
        #endregion

        #region CALLAZA_m_Event_Handlers
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                switch (pVal.ItemUID)
                {
                    case "CALLAZA_BNEXT":
                        // SKUPINOVÁ MIGRÁCIA
                        if (callaza_i_clsFDMJNAS != null)
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE_01");
                            // Button 1 is the Yes caption; any other answer skips the migration.
                            if (this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo) == 1)
                            {
                                System.Data.DataTable dtHodnoty = null;

                                // The migration reports success through its return value and hands
                                // back the result table and the message text as out values.
                                if (callaza_i_clsFDMJNAS.CALLAZA_m_MigraciaADN("2", out dtHodnoty, out callaza_i_sErrMsg))
                                {
                                    // A successful run disables the button, so the migration
                                    // cannot be started twice from this form.
                                    this.CALLAZA_p_Items["CALLAZA_BNEXT"].CALLAZA_p_SboItem.Enabled = false;
                                }

                                // Results are appended to the existing text, and the message goes
                                // to CALLAZA_EPS whether or not the migration succeeded.
                                CALLAZA_m_NaplnPS(dtHodnoty, true, callaza_i_sErrMsg, true);
                            }
                        }
                        break;
                    case "CALLAZA_BU":
                        CALLAZA_m_ZapisDoSuboru();
                        break;
                    default:
                        break;
                }
            }
            catch(Exception ex)
            {
                // Errors are shown in a message box; the base handler below then runs and assigns
                // BubbleEvent.
                BubbleEvent = false;
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message);
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region CALLAZA_m_Methodes
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // Passes false for all six toolbar flags of the base form.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void CALLAZA_m_ZapisDoSuboru()
        {
            try
            {
                // The save dialog runs on a new STA thread, as the Windows common dialogs require;
                // the handler returns without waiting for that thread.
                System.Threading.Thread thread = new System.Threading.Thread(CALLAZA_m_ThreadZapisDoSuboru);
                thread.SetApartmentState(System.Threading.ApartmentState.STA);
                thread.Start();
            }
            catch(Exception e)
            {
                throw new System.Exception("CALLAZA_m_ZapisDoSuboru :: " + e.Message);
            }
        }

        private void CALLAZA_m_ThreadZapisDoSuboru()
        {
            try
            {
                // The text is read on the worker thread and passed with the reports directory, the
                // suggested name and a .txt filter to the add-on's save dialog.
                SAPbouiCOM.EditText sboTxb = (SAPbouiCOM.EditText)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_TPS").Specific;
                this.CALLAZA_p_AddOn.CALLAZA_m_SaveFileDialog(sboTxb.String, this.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath, callaza_i_sFileNameOut, "Súbory typu .txt", "txt");
            }
            catch (Exception e)
            {
                // The nested catch swallows failures of the message box itself, so no exception
                // leaves the worker thread, where an unhandled one would end the process.
                try
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox("CALLAZA_m_ThreadZapisDoSuboru :: " + e.Message);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Builds tab-separated columns and CRLF-separated rows from the table; for example, rows
        /// (A, B) and (C, D) give "A\tB\r\nC\tD". With callaza_a_bPridat the old text and a blank
        /// line are kept in front. With callaza_a_bNastav, callaza_a_sHodnota replaces the text in
        /// CALLAZA_EPS. A table with no rows adds empty text.
        /// </summary>
        public void CALLAZA_m_NaplnPS(System.Data.DataTable callaza_a_dtHodnoty, bool callaza_a_bPridat, string callaza_a_sHodnota, bool callaza_a_bNastav)
        {
            try
            {
                string sOddelovac = "";
                string sOddelovacStlpca;
                string sVypis = "";
                string sVypicStlpca;
                string sKomp = "";

                foreach (System.Data.DataRow drRiadok in callaza_a_dtHodnoty.Rows)
                {
                    sVypicStlpca = "";
                    sOddelovacStlpca = "";
                    foreach (System.Data.DataColumn dcStlpec in callaza_a_dtHodnoty.Columns)
                    {
                        // Values go through ToString, so a DBNull cell becomes an empty string.
                        sVypicStlpca = sVypicStlpca + sOddelovacStlpca + drRiadok[dcStlpec.ColumnName].ToString();
                        sOddelovacStlpca = "\t";
                    }

                    sVypis = sVypis + sOddelovac + sVypicStlpca;
                    sOddelovac = "\r\n";
                }
                SAPbouiCOM.EditText sboTxb = (SAPbouiCOM.EditText)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_TPS").Specific;
                if (callaza_a_bPridat)
                {
                    sKomp = sboTxb.String + "\r\n\r\n";
                }
                sboTxb.String = sKomp + sVypis;
                if (callaza_a_bNastav)
                {
                    sboTxb = (SAPbouiCOM.EditText)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EPS").Specific;
                    sboTxb.String = callaza_a_sHodnota;
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Lets callers enable or disable the migrate button from outside this form.
        /// </summary>
        public void CALLAZA_m_EnableBNEXT(bool callaza_a_bEnable)
        {
            try
            {
                this.CALLAZA_p_Items["CALLAZA_BNEXT"].CALLAZA_p_SboItem.Enabled = callaza_a_bEnable;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
