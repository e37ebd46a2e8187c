/*
 * Shows tabular results as tab-separated text in field "CALLAZA_TPS" and saves that text to a
 * file. When opened from a CALLAZA_FDMJNAS form, button "CALLAZA_BNEXT" asks for confirmation,
 * runs that parent's CALLAZA_m_MigraciaADN with "2", disables itself on success and shows the
 * returned table and message. Button "CALLAZA_BU" saves the text on a separate thread through the
 * add-on's save dialog, using the name set through CALLAZA_p_FileNameOut.
 */
using System;
using System.Data;
using System.Threading;

using SAPbouiCOM;

using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.DataSupply;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FTEXT : CALLAZA_Form
    {
        public CALLAZA_FTEXT(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            //Inicializuj chybovych hlaisok
            callaza_i_sErrMsg = string.Empty;
            // The output file name stays empty until CALLAZA_p_FileNameOut is set.
            callaza_i_sFileNameOut = "";

            //Odkaz na rodičovský CALLAZA_AddOn
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            this.CALLAZA_m_SettingParentForms();
            this.CALLAZA_m_SettingFormSelects();
        }

        #region Private Methods

        /// <summary>
        /// This matches the exact full type name, so a subclass of CALLAZA_FDMJNAS is not accepted.
        /// In that case callaza_i_clsFDMJNAS stays unassigned and "CALLAZA_BNEXT" does nothing.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            //Kontrola, či parent objekt je oprávnené typu pre nastavenie ako CALLAZA_FDMJNAS
            if (this.CALLAZA_p_ParentObject != null && this.CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FDMJNAS")
            {
                //Priradenie formulára CALLAZA_FDMJNAS
                callaza_i_clsFDMJNAS = (CALLAZA_FDMJNAS)this.CALLAZA_p_ParentObject;
            }
        }

        private void CALLAZA_m_SettingFormSelects()
        {
        }


        #endregion

        #region Public Properties

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return this.callaza_i_clsAddOn;
            }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        /// <summary>
        /// The file name can only be written, and it is read only as the default name for the save
        /// dialog.
        /// </summary>
        public string CALLAZA_p_FileNameOut
        {
            set
            {
                callaza_i_sFileNameOut = value;
            }
        }
        #endregion

        #region Protected Overriden Methods


        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                switch (pVal.ItemUID)
                {
                    case "CALLAZA_BNEXT":
                        if (callaza_i_clsFDMJNAS != null)
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE_01");
                            // MessageBox returns the 1-based index of the pressed button, so 1 is
                            // the yes button.
                            if (this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo,"") == 1)
                            {
                                System.Data.DataTable l_dtHodnoty;
                                // Only the button's enabled state depends on the result. The table
                                // and the message are shown in both cases.
                                if (callaza_i_clsFDMJNAS.CALLAZA_m_MigraciaADN("2", out l_dtHodnoty, out callaza_i_sErrMsg))
                                {
                                    base.CALLAZA_p_Items.get_Item("CALLAZA_BNEXT").CALLAZA_p_SboItem.Enabled = false;
                                }
                                this.CALLAZA_m_NaplnPS(l_dtHodnoty, true, callaza_i_sErrMsg, true);
                            }
                        }
                        break;
                    case "CALLAZA_BU":
                        this.CALLAZA_m_ZapisDoSuboru();
                        break;
                }
            }
            catch (Exception p_Ex)
            {
                BubbleEvent = false;
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(p_Ex.Message, 1, "", "", "");
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region Private Methods

        private void CALLAZA_m_LoadForm()
        {
            try
            {
                #region Nastavenie menu

                #region Zrusenie povolenia pouzivania lista ikon

                base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                #endregion

                #endregion
            }
            catch (Exception l_Ex)
            {
                throw l_Ex;
            }
        }

        private void CALLAZA_m_ZapisDoSuboru()
        {
            try
            {
                // Calling code gets control back without waiting for the dialog, and the thread is
                // marked STA because Windows file dialogs need a single-threaded apartment.
                Thread l_thrStartFind = new Thread(new ThreadStart(CALLAZA_m_ThreadZapisDoSuboru));
                l_thrStartFind.SetApartmentState(System.Threading.ApartmentState.STA);
                l_thrStartFind.Start();
            }
            catch (Exception l_Ex)
            {
                throw new Exception("CALLAZA_m_ZapisDoSuboru :: " + l_Ex.Message);
            }
        }

        private void CALLAZA_m_ThreadZapisDoSuboru()
        {
            try
            {
                EditText l_Text = (EditText)(base.CALLAZA_p_SboForm.Items.Item("CALLAZA_TPS").Specific);
                CALLAZA_p_AddOn.CALLAZA_m_SaveFileDialog(l_Text.String, CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath, callaza_i_sFileNameOut, "Súbory typu .txt", "txt", null);
            }
            catch (Exception l_Ex)
            {
                // This runs on a background thread, so the error is shown here.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox("CALLAZA_m_ThreadZapisDoSuboru :: " + l_Ex.Message);
            }
        }

        /// <summary>
        /// This joins the columns of each row with tabs and the rows with CRLF. l_sRow is empty
        /// before the first row, so there is no leading break. For example, rows (1,x) and (2,y)
        /// become "1\tx\r\n2\ty". When appending, the old text and a blank line come first. When
        /// callaza_a_bNastav is true, "CALLAZA_EPS" receives callaza_a_sHodnota.
        /// </summary>
        public void CALLAZA_m_NaplnPS(System.Data.DataTable callaza_a_dtHodnoty, bool callaza_a_bPridat, string callaza_a_sHodnota, bool callaza_a_bNastav)
        {
            try
            {
                string l_sCell;
                string l_sDel;
                string l_sRow = "";
                string l_sText = "";
                string l_sTextBefore = "";
                foreach (DataRow l_drRow in callaza_a_dtHodnoty.Rows)
                {
                    l_sCell = "";
                    l_sDel = "";
                    foreach (System.Data.DataColumn l_dcColumn in callaza_a_dtHodnoty.Columns)
                    {
                        l_sCell = l_sCell + l_sDel + l_drRow[l_dcColumn.ColumnName].ToString();
                        l_sDel = "\t";
                    }
                    l_sText = l_sText + l_sRow + l_sCell;
                    l_sRow = "\r\n";
                }
                EditText l_Text = (EditText)(base.CALLAZA_p_SboForm.Items.Item("CALLAZA_TPS").Specific);
                if (callaza_a_bPridat)
                {
                    l_sTextBefore = l_Text.String + "\r\n\r\n";
                }
                l_Text.String = l_sTextBefore + l_sText;
                if (callaza_a_bNastav)
                {
                    l_Text = (EditText)(base.CALLAZA_p_SboForm.Items.Item("CALLAZA_EPS").Specific);
                    l_Text.String = callaza_a_sHodnota;
                }
            }
            catch (Exception l_Ex)
            {
                throw l_Ex;
            }
        }

        /// <summary>
        /// This lets other code enable or disable "CALLAZA_BNEXT" again, for example after it has
        /// been disabled on success.
        /// </summary>
        public void CALLAZA_m_EnableBNEXT(bool callaza_a_bEnable)
        {
            try
            {
                base.CALLAZA_p_Items.get_Item("CALLAZA_BNEXT").CALLAZA_p_SboItem.Enabled = callaza_a_bEnable;
            }
            catch (Exception l_Ex)
            {
                throw l_Ex;
            }
        }
        #endregion

    }
}
