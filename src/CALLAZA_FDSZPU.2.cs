/*
 * Prints a summary report over a date range with filters for asset kind, ordering, a detail flag
 * and a branch. On load, the dates are taken from add-on settings or from year-boundary helpers.
 * The branch combo is shown and filled only when branches are enabled. The two option items pick
 * either the plain report name or the "_E" variant. Edits to the two date fields are checked
 * against SQL date-time rules and rolled back to the last accepted value when invalid. Pressing
 * CALLAZA_BTL collects the parameters into instance fields. It then starts a separate STA thread
 * that reads those fields and shows the report, so the event handler does not wait for the viewer.
 */
using System;
using System.Linq;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Application;
using CALLAZA.Base.Menu;
using CALLAZA.Base.Item;
using CALLAZA.Base.Form;
using CALLAZA.Base.Matrix;
using System.Collections;
using System.Threading;

namespace CALLAZA.MAJETOK
{
    public class CALLAZA_FDSZPU : CALLAZA_Form
    {
        #region Constructors
        /// <summary>
        /// The add-on is assigned before the selects are read, because CALLAZA_p_Bussiness goes
        /// through CALLAZA_p_AddOn. Select 1 reads the add-on settings and select 2 reads the
        /// branch list.
        /// </summary>
        public CALLAZA_FDSZPU(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_sErrMsg = string.Empty;

            callaza_i_sNameRpt = "";
            callaza_i_sLocation = "";
            callaza_i_htParams = new Hashtable();

            callaza_i_sTypVystupu = "";

            // Keyed by item UID, this holds the last accepted value of each date field. It is
            // seeded at the end of CALLAZA_m_LoadForm and used to roll back invalid edits.
            callaza_i_htValueOld = new Hashtable();


            callaza_i_sSelectNastaveniaAddOnu = "";
            callaza_i_sSelectZoznamPobociek = "";

            callaza_i_clsAddOn = callaza_a_clsAddOn;

            callaza_i_sSelectNastaveniaAddOnu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectZoznamPobociek = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 2);
        }
        #endregion

        #region Properties
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        #endregion

        #region Eventy

        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == "CALLAZA_BTL")
            {
                this.CALLAZA_m_TlacSZPU();
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// The suffix is appended to the report name when printing. Choosing the Excel option makes
        /// the name "SuhrnnaZostavaDM_PU_E", and the detail flag is forced to "N" and locked.
        /// Choosing the PDF option re-enables the flag.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_OTVT":  //Otvor PDF reporty 
                    callaza_i_sTypVystupu = "";
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_HDPP", true);
                    break;

                case "CALLAZA_OTVE":  //Otvor Excelove reporty
                    callaza_i_sTypVystupu = "_E";
                    base.CALLAZA_p_Items.Item("CALLAZA_HDPP").CALLAZA_p_ValueConverted = "N";
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_HDPP", false);
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_EDO":
                case "CALLAZA_EOD":
                    if (pVal.ItemChanged)
                    {
                        // If verification fails, any message is shown and the field is restored
                        // from callaza_i_htValueOld. This relies on the entry seeded during load.
                        // A valid value becomes the new restore point.
                        if (!this.CALLAZA_p_Bussiness.m_VerifySqlDateTime(this.CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueConverted, out callaza_i_sErrMsg))
                        {
                            if (callaza_i_sErrMsg != "")
                                this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");

                            base.CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueConverted = callaza_i_htValueOld[pVal.ItemUID].ToString();
                        }
                        else
                        {
                            callaza_i_htValueOld[pVal.ItemUID] = base.CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueConverted;
                        }
                    }
                    break;
                default:
                    break;
            }

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region Metody

        private void CALLAZA_m_LoadForm()
        {
            CALLAZA_DataSupply callaza_l_dsNastaveniaAU = null;

            try
            {
                // callaza_i_sErrMsg is reused here as the caption of the "-1" branch entry added
                // further down.
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");

                callaza_l_dsNastaveniaAU = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectNastaveniaAddOnu);

                // The first settings row supplies DatumOd and DatumDo. With no rows, the dates
                // come from CALLAZA_m_VratPrvyDenVRoku and CALLAZA_m_VratPoslednyDenVRoku.
                if (callaza_l_dsNastaveniaAU.CALLAZA_p_Rows.Count > 0)
                {
                    base.CALLAZA_p_Items.Item("CALLAZA_EOD").CALLAZA_p_ValueConverted = callaza_l_dsNastaveniaAU.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumOd"].CALLAZA_p_Value;  //Odo
                    base.CALLAZA_p_Items.Item("CALLAZA_EDO").CALLAZA_p_ValueConverted = callaza_l_dsNastaveniaAU.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumDo"].CALLAZA_p_Value;  //Do
                }
                else
                {
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(base.CALLAZA_p_SboForm, "CALLAZA_EOD", CALLAZA_p_Bussiness.CALLAZA_m_VratPrvyDenVRoku());
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(base.CALLAZA_p_SboForm, "CALLAZA_EDO", CALLAZA_p_Bussiness.CALLAZA_m_VratPoslednyDenVRoku());
                }

                base.CALLAZA_p_Items.Item("CALLAZA_HDPP").CALLAZA_p_ValueConverted = "N";  //Podrobny prehlad

                if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    base.CALLAZA_p_Items.Item("CALLAZA_LBPL").CALLAZA_p_SboItem.Visible = true;
                    base.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_SboItem.Visible = true;

                    base.CALLAZA_m_SetItemValidValuesDB(base.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_SboComboBox, callaza_i_sSelectZoznamPobociek, false);
                }
                else
                {
                    base.CALLAZA_p_Items.Item("CALLAZA_LBPL").CALLAZA_p_SboItem.Visible = false;
                    base.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_SboItem.Visible = false;
                }

                // The "-1" entry is added and selected whether or not branches are enabled. A
                // hidden combo therefore still supplies "-1" as @p_Pobocka.
                base.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_SboComboBox.ValidValues.Add("-1", callaza_i_sErrMsg); // Bez pobočiek
                ((ComboBox)base.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_SboComboBox).Select("-1", BoSearchKey.psk_ByValue);

                // These are the baseline values that the validate handler restores to.
                callaza_i_htValueOld["CALLAZA_EOD"] = base.CALLAZA_p_Items.Item("CALLAZA_EOD").CALLAZA_p_ValueConverted; 
                callaza_i_htValueOld["CALLAZA_EDO"] = base.CALLAZA_p_Items.Item("CALLAZA_EDO").CALLAZA_p_ValueConverted; 
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (callaza_l_dsNastaveniaAU != null)
                    callaza_l_dsNastaveniaAU.Dispose();
            }
        }

        /// <summary>
        /// Resets the shared report fields, then checks mandatory items. The branch is passed by
        /// its raw value, while the other items are passed by their converted values.
        /// </summary>
        private void CALLAZA_m_TlacSZPU()
        {
            try
            {
                callaza_i_sNameRpt = "";
                callaza_i_sLocation = "";
                callaza_i_htParams = new Hashtable();
                string sError = "";

                this.CALLAZA_m_ModeUpdate();

                if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out sError))
                {
                    Hashtable callaza_l_htParams = new Hashtable();
                    callaza_l_htParams.Add("Schema@", CALLAZA_p_AddOn.CALLAZA_p_SboCompany.CompanyDB);
                    callaza_l_htParams.Add("@d_DatumOD", base.CALLAZA_p_Items.Item("CALLAZA_EOD").CALLAZA_p_ValueConverted);
                    callaza_l_htParams.Add("@d_DatumDO", base.CALLAZA_p_Items.Item("CALLAZA_EDO").CALLAZA_p_ValueConverted);
                    callaza_l_htParams.Add("@p_DruhMajetku", base.CALLAZA_p_Items.Item("CALLAZA_CVM").CALLAZA_p_ValueConverted);
                    callaza_l_htParams.Add("@p_Triedenie", base.CALLAZA_p_Items.Item("CALLAZA_CORD").CALLAZA_p_ValueConverted);
                    callaza_l_htParams.Add("@Detail", base.CALLAZA_p_Items.Item("CALLAZA_HDPP").CALLAZA_p_ValueConverted);
                    callaza_l_htParams.Add("@p_Pobocka", base.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);

                    callaza_l_htParams.Add("@Jazyk", CALLAZA_Lang.CALLAZA_p_MessagesLng);

                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TlacSZPU_01");  //Chyba pri zobrazení SZPU
                    
                    callaza_i_sNameRpt = "SuhrnnaZostavaDM_PU" + callaza_i_sTypVystupu;
                    callaza_i_sLocation = "SuhrnnaZostavaDM_PU";

                    // The report name, location and parameters are all assigned before Start, so
                    // the worker thread reads a complete set.
                    callaza_i_htParams = callaza_l_htParams;

                    // SetApartmentState must be called before Start. The viewer runs on its own
                    // STA thread, so the event handler returns without waiting for the report.
                    Thread thread = new Thread(CALLAZA_m_ThreadTlac);
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sError, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs on the worker thread and reads the fields set by CALLAZA_m_TlacSZPU. Errors are
        /// caught and shown in a message box with the form and method name, because an unhandled
        /// exception on this thread would end the process.
        /// </summary>
        private void CALLAZA_m_ThreadTlac()
        {
            try
            {
                CALLAZA_ReportView callaza_l_cReportView = new CALLAZA_ReportView(this.CALLAZA_p_AddOn);
                callaza_l_cReportView.CALLAZA_m_ShowReport(callaza_i_sNameRpt, callaza_i_sLocation, callaza_i_htParams);
            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + ex.Message, 1, "", "", "");
            }
        }

        #endregion
    }
}
