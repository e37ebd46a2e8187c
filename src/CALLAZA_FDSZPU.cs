/*
 * Collects parameters for a summary report and shows it on a separate thread. Loading takes the
 * date range from the add-on settings query, or from the first and last day of the year when that
 * returns no rows. It shows and fills the branch combo only when branches are enabled, then adds
 * and selects a "-1" entry. Edits of the two dates are checked as SQL dates, and an invalid edit
 * reverts to the last accepted value. Two option buttons choose the report variant. The print
 * button stores the report name, location and parameters in fields that the worker thread reads.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using SAPbouiCOM;

using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using System.Threading;
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;

namespace CALLAZA.MAJETOK
{
    public class CALLAZA_FDSZPU : CALLAZA_Form
    {
        private CALLAZA_AddOn callaza_i_clsAddOn;
        
        private string callaza_i_sErrMsg = string.Empty;

        /// <summary>
        /// Written by CALLAZA_m_TlacSZPU before the worker thread starts and read by
        /// CALLAZA_m_ThreadTlac on that thread.
        /// </summary>
        private string callaza_i_sNameRpt = "";
        private string callaza_i_sLocation = "";
        private Hashtable callaza_i_htParams = new Hashtable();

        /// <summary>
        /// Suffix appended to the report name. It is empty for the first option and "_E" for the
        /// second.
        /// </summary>
        private string callaza_i_sTypVystupu = "";

        /// <summary>
        /// Last accepted value of each date item, keyed by item UID, used to revert an invalid
        /// edit.
        /// </summary>
        private Hashtable callaza_i_htValueOld = new Hashtable(); 


        /// <summary>
        /// Entry 1 of the SQL source gives the add-on settings with DatumOd and DatumDo columns.
        /// Entry 2 gives the branch list.
        /// </summary>
        private string callaza_i_sSelectNastaveniaAddOnu = "";
        private string callaza_i_sSelectZoznamPobociek = "";

        
        
        
        
        public CALLAZA_FDSZPU(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
       
            callaza_i_sSelectNastaveniaAddOnu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectZoznamPobociek = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
        }


        
        
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }



        private void CALLAZA_m_LoadForm()
        {
            CALLAZA_DataSupply callaza_o_clsDataSupply = null; 
            
            try
            {
                // Localized text used as the description of the "-1" branch entry.
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");

                callaza_o_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectNastaveniaAddOnu);

                // Only the first settings row is used.
                if ((callaza_o_clsDataSupply.CALLAZA_p_Rows.Count > 0))
                {
                    CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted = callaza_o_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumOd"].CALLAZA_p_Value;
                    CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted = callaza_o_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumDo"].CALLAZA_p_Value;
                }
                else
                {
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EOD", CALLAZA_p_Bussiness.CALLAZA_m_VratPrvyDenVRoku());
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EDO", CALLAZA_p_Bussiness.CALLAZA_m_VratPoslednyDenVRoku());
                }

                // The detail flag starts as "N".
                CALLAZA_p_Items["CALLAZA_HDPP"].CALLAZA_p_ValueConverted = "N";

                if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = true;

                    CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox, callaza_i_sSelectZoznamPobociek, false);
                }
                else
                {
                    CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = false;
                    CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = false;
                }
                
                // The "-1" entry is added whether or not branches are enabled. When they are, it
                // follows the values loaded from the database.
                CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox.ValidValues.Add("-1", callaza_i_sErrMsg);

                // The "-1" entry is selected by its value.
                CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox.Select("-1", BoSearchKey.psk_ByValue);

                
                // Seeds the revert values. Without them, the first invalid date edit would call
                // ToString on a missing entry and throw.
                callaza_i_htValueOld["CALLAZA_EOD"] = CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted;
                callaza_i_htValueOld["CALLAZA_EDO"] = CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if(callaza_o_clsDataSupply != null)
                {
                    callaza_o_clsDataSupply.Dispose();
                }
            }
        }

        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_BTL":
                    CALLAZA_m_TlacSZPU();
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // The first option allows the detail checkbox. The second switches to the "_E"
                // report, forces detail to "N" and disables it. For example, the report name then
                // becomes "SuhrnnaZostavaDM_PU_E".
                case "CALLAZA_OTVT":
                    callaza_i_sTypVystupu = "";
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HDPP", true);
                    break;
                case "CALLAZA_OTVE":
                    callaza_i_sTypVystupu = "_E";
                    CALLAZA_p_Items["CALLAZA_HDPP"].CALLAZA_p_ValueConverted = "N";
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HDPP", false);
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
                    // Only a real change is validated, so leaving an unchanged field does not
                    // revert it.
                    if (pVal.ItemChanged == true)
                    {
                        if (!CALLAZA_p_Bussiness.m_VerifySqlDateTime(CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted, out callaza_i_sErrMsg))
                        {
                            // An empty error text skips the message box, but the value is still
                            // reverted.
                            if (callaza_i_sErrMsg != "")
                            {
                                CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                            }
                            CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted = callaza_i_htValueOld[pVal.ItemUID].ToString();
                        }
                        else
                        {
                            // A valid value becomes the new revert point.
                            callaza_i_htValueOld[pVal.ItemUID] = CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted;
                        }
                    }
                    break;
            }

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }



        private void CALLAZA_m_TlacSZPU()
        {
            try
            {
                // The shared fields are reset, so a failed mandatory check leaves no parameters
                // from an earlier run.
                callaza_i_sNameRpt = "";
                callaza_i_sLocation = "";
                callaza_i_htParams = new Hashtable();

                string o_sErrMsg = "";

                CALLAZA_m_ModeUpdate();

                if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref o_sErrMsg))
                {
                    Hashtable o_htParams = new Hashtable();

                    // The branch is passed as the raw selected key, which is "-1" when no branch
                    // is chosen. The other values are passed converted.
                    o_htParams.Add("@d_DatumOD", CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted);
                    o_htParams.Add("@d_DatumDO", CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted);
                    o_htParams.Add("@p_DruhMajetku", CALLAZA_p_Items["CALLAZA_CVM"].CALLAZA_p_ValueConverted);
                    o_htParams.Add("@p_Triedenie", CALLAZA_p_Items["CALLAZA_CORD"].CALLAZA_p_ValueConverted);
                    o_htParams.Add("@Detail", CALLAZA_p_Items["CALLAZA_HDPP"].CALLAZA_p_ValueConverted);
                    o_htParams.Add("@p_Pobocka", CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                    o_htParams.Add("@Jazyk", CALLAZA_Lang.CALLAZA_p_MessagesLng);


                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TlacSZPU_01");

                    callaza_i_sNameRpt = "SuhrnnaZostavaDM_PU" + callaza_i_sTypVystupu;
                    callaza_i_sLocation = "SuhrnnaZostavaDM_PU";
                    callaza_i_htParams = o_htParams;

                    // The apartment state must be set before Start. The handler returns at once
                    // without waiting for the report.
                    Thread myThread = new Thread(new ThreadStart(CALLAZA_m_ThreadTlac));
                    myThread.SetApartmentState(ApartmentState.STA);
                    myThread.Start();
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(o_sErrMsg);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void CALLAZA_m_ThreadTlac()
        {
            try
            {
                CALLAZA_ReportView o_clsReportView = new CALLAZA_ReportView(this.CALLAZA_p_AddOn);
                o_clsReportView.CALLAZA_m_ShowReport(callaza_i_sNameRpt, callaza_i_sLocation, callaza_i_htParams);
            }
            catch (Exception ex)
            {
                // Exceptions on the worker thread are caught and shown here. An unhandled
                // exception on a thread would end the process.
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + ex.Message);
            }
        }
    }
}
