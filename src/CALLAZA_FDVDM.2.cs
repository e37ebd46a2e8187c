/*
 * Collects filter choices for a fixed-asset report on an SAP Business One form, checks them, and
 * opens the report on a separate thread. The load event sets up the controls. It configures the
 * cost-centre and project pickers and the blank combo entries, and shows or hides the branch
 * combo. Combo-select and button events copy user choices into the instance fields. Pressing item
 * "5" runs CALLAZA_m_TlacVDM, which turns those fields and item values into a parameter Hashtable.
 * The report name, location and parameters are shared fields: they are written on the UI thread
 * just before the worker thread starts, and the worker reads them back.
 */
using System;
using System.Collections;
using System.Threading;
using CALLAZA.Base;
using CALLAZA.Base.Bussiness;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FDVDM : CALLAZA_Form
    {
        public CALLAZA_FDVDM(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_sErrMsg = string.Empty;

            callaza_i_sObdobieOd = "";
            callaza_i_sObdobieDo = "";
            callaza_i_sAktualnyRok = "";
            callaza_i_sTypM = "";
            callaza_i_sOrder = "1";
            callaza_i_sMenuUID = "";
            callaza_i_sNameRpt = "";
            callaza_i_sLocation = "";

            callaza_i_htParams = new Hashtable();
            callaza_i_sItemKST = string.Empty;
            callaza_i_sTypVystupu = "";
            callaza_i_sSelectNastaveniaAddOnu = "";
            callaza_i_sSelectZoznamPobociek = "";

            // Must be assigned before the two lines below: CALLAZA_p_Bussiness goes through
            // CALLAZA_p_AddOn, which casts this field.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // Query 1 later fills the HZCV item in CALLAZA_m_LoadForm; query 2 supplies the branch
            // combo's values.
            callaza_i_sSelectNastaveniaAddOnu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectZoznamPobociek = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 2);
        }

        public CALLAZA_AddOn CALLAZA_p_AddOn
        { get { return (CALLAZA_AddOn)callaza_i_clsAddOn; } }
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        { get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; } }
        /// <summary>
        /// Raw value of the HZRV checkbox item; only "Y" selects the reduced report and hides the
        /// output-type options.
        /// </summary>
        public string CALLAZA_p_ZredVyst
        { get { return CALLAZA_p_Items["CALLAZA_HZRV"].CALLAZA_p_Value; } }
        /// <summary>
        /// Write-only; CALLAZA_m_Upravy compares the stored value against one menu id.
        /// </summary>
        public string CALLAZA_p_MenuUID
        { set { this.callaza_i_sMenuUID = value; } }

        /// <summary>
        /// Read by the child picker form opened from the CALLAZA_BKST button.
        /// </summary>
        public string CALLAZA_p_ItemKST
        { get { return this.callaza_i_sItemKST; } }

        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // This one message text is reused as the description of every blank combo entry
                // below and of the "-1" branch entry.
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");

                CALLAZA_p_Items["CALLAZA_BKST"].CALLAZA_p_SboButton.Image = CALLAZA_p_AddOn.CALLAZA_p_ImagesDirectoryPath + "CFL.bmp";


                // UseMltDims "N" restricts the cost-centre list to Active = "Y" rows and disables
                // the button. "Y" uses the same filter and leaves the button enabled. Any other
                // value, including empty, allows any non-empty OcrCode and disables the button.
                switch (CALLAZA_p_Bussiness.CALLAZA_m_GetOADM("UseMltDims"))
                {
                    case "N":
                        CALLAZA_m_HandleStredisko(true);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BKST", false);
                        break;
                    case "Y":
                        CALLAZA_m_HandleStredisko(true);
                        break;
                    default:
                        CALLAZA_m_HandleStredisko(false);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BKST", false);
                        break;
                }

                // Gives these combos an empty value; whatever is selected is passed unchanged as
                // @p_Umiestnenie, @p_ZodpOsoba and @p_DruhMajetkuHN.
                CALLAZA_p_Items["CALLAZA_CKUM"].CALLAZA_p_SboComboBox.ValidValues.Add("", callaza_i_sErrMsg);
                CALLAZA_p_Items["CALLAZA_CKOZ"].CALLAZA_p_SboComboBox.ValidValues.Add("", callaza_i_sErrMsg);
                CALLAZA_p_Items["CALLAZA_CDRM"].CALLAZA_p_SboComboBox.ValidValues.Add("", callaza_i_sErrMsg);

                CALLAZA_p_Items["CALLAZA_HPOL"].CALLAZA_p_Value = "Y";

                // The list id matches the edit item id, which lets the choose-from-list handler
                // index CALLAZA_p_Items by the list UID. The condition leaves out rows with an
                // empty PrjCode.
                CALLAZA_m_SetCFL_Item(base.CALLAZA_p_SboForm, "CALLAZA_EPRJ", "CALLAZA_EPRJ", "63", "PrjCode", BoConditionOperation.co_NOT_EQUAL, "PrjCode", "");

                // Declared outside the try so finally can dispose it; if the fetch throws, obj
                // stays null and disposal is skipped.
                CALLAZA_DataSupply obj = null;

                try
                {
                    obj = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectNastaveniaAddOnu);
                    // Reads only the first row, so the settings query must return at least one
                    // row, or Rows[0] fails and the exception leaves the load.
                    CALLAZA_p_Items["CALLAZA_HZCV"].CALLAZA_p_ValueConverted = obj.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HZCV"].CALLAZA_p_Value;
                }
                finally
                {
                    if (obj != null)
                        obj.Dispose();
                }

                // The branch label and combo are shown and filled only when branches are enabled.
                if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = true;
                    base.CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox, callaza_i_sSelectZoznamPobociek, false);
                }
                else
                {
                    CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = false;
                    CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = false;
                }
                // Added in both branches and then selected, so @p_Pobocka is "-1" unless the user
                // picks a branch; with the combo hidden it always stays "-1".
                CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox.ValidValues.Add("-1", callaza_i_sErrMsg);
                CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox.Select("-1", BoSearchKey.psk_ByValue);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The form's own controls are set up before the base load handling runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// These fields are written only here. A combo the user never changes keeps its constructor
        /// value, "" or "1" for the order, when the report is built.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_CAPA":
                    {
                        callaza_i_sObdobieOd = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(base.CALLAZA_p_SboForm, "CALLAZA_CAPA").ToString();
                        // Keeps the range ordered. If the new From is past To, To is moved up to
                        // match, for example From 9 with To 4 makes To 9. Both values are compared
                        // as integers through CALLAZA_m_ParseInt.
                        if (base.CALLAZA_m_ParseInt(callaza_i_sObdobieOd) > base.CALLAZA_m_ParseInt(CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(base.CALLAZA_p_SboForm, "CALLAZA_CAPD").ToString()))
                        {
                            CALLAZA_p_Items["CALLAZA_CAPD"].CALLAZA_p_SboComboBox.Select(callaza_i_sObdobieOd, BoSearchKey.psk_ByValue);
                        }
                        break;
                    }
                // Mirror of the From check: if From is greater than the new To, From is moved
                // down, for example To 3 with From 7 makes From 3.
                case "CALLAZA_CAPD":
                    {
                        callaza_i_sObdobieDo = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(base.CALLAZA_p_SboForm, "CALLAZA_CAPD").ToString();
                        if (base.CALLAZA_m_ParseInt(CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(base.CALLAZA_p_SboForm, "CALLAZA_CAPA").ToString()) > base.CALLAZA_m_ParseInt(callaza_i_sObdobieDo))
                        {
                            CALLAZA_p_Items["CALLAZA_CAPA"].CALLAZA_p_SboComboBox.Select(callaza_i_sObdobieDo, BoSearchKey.psk_ByValue);
                        }
                        break;
                    }
                case "CALLAZA_CARA":
                    {
                        callaza_i_sAktualnyRok = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(base.CALLAZA_p_SboForm, "CALLAZA_CARA").ToString();
                        break;
                    }
                case "CALLAZA_CVM":
                    {
                        callaza_i_sTypM = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(base.CALLAZA_p_SboForm, "CALLAZA_CVM").ToString();
                        break;
                    }

                case "CALLAZA_CORD":
                    {
                        callaza_i_sOrder = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(base.CALLAZA_p_SboForm, "CALLAZA_CORD").ToString();
                        break;
                    }
            }

            // Base handling runs for every item, including ones not listed above.
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // The print runs before the base press handling.
                case "5":
                    CALLAZA_m_TlacVDM();
                    break;
                case "CALLAZA_BPOS":
                    {
                        // The current form is passed to the new form, as it is for the cost-centre
                        // picker.
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZMOS", this);
                        break;
                    }
                case "CALLAZA_BKST":
                    {
                        // Turns the button id into its edit-field id (BKST to EKST). The child
                        // picker form reads that id through CALLAZA_p_ItemKST to know where to
                        // write its result.
                        callaza_i_sItemKST = pVal.ItemUID.Replace("CALLAZA_B", "CALLAZA_E");
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZSODIM", this, true);
                        break;
                    }
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Writes the chosen code into the edit item whose id equals the list UID, taking row 0 of
        /// the selection. Any exception, including on the cast or a missing column, is swallowed,
        /// and base handling still runs.
        /// </summary>
        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            IChooseFromListEvent objChooseFromListEvent = (IChooseFromListEvent)pVal;
            string sChooseFromListUID = objChooseFromListEvent.ChooseFromListUID;
            DataTable SelectedObjects = objChooseFromListEvent.SelectedObjects;

            try
            {
                switch (sChooseFromListUID)
                {
                    case "CALLAZA_EKST":
                        if (SelectedObjects != null)
                        {
                            try
                            {
                                CALLAZA_p_Items[sChooseFromListUID].CALLAZA_p_Value = SelectedObjects.GetValue("OcrCode", 0).ToString();
                            }
                            catch { }
                        }
                        break;
                    case "CALLAZA_EPRJ":
                        if (SelectedObjects != null)
                        {
                            try
                            {
                                CALLAZA_p_Items[sChooseFromListUID].CALLAZA_p_Value = SelectedObjects.GetValue("PrjCode", 0).ToString();
                                // Only when the form is in OK mode does the project choice also
                                // call CALLAZA_m_ModeUpdate.
                                if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                                    CALLAZA_m_ModeUpdate();
                            }
                            catch { }
                        }
                        break;

                }
            }
            catch { }

            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// The two option buttons set the suffix that is appended to the normal report name; "_E"
        /// for CALLAZA_OTVE, empty for CALLAZA_OTVT.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_OTVT":
                    callaza_i_sTypVystupu = "";
                    break;
                case "CALLAZA_OTVE":
                    callaza_i_sTypVystupu = "_E";
                    break;

                case "CALLAZA_HZRV":
                    // Example: HZRV is "Y", so Vysledok is false and the label and both
                    // output-type options are hidden. The reduced report does not use the suffix
                    // anyway.
                    bool Vysledok = true;
                    if (CALLAZA_p_ZredVyst == "Y")
                    {
                        Vysledok = false;
                    }
                    CALLAZA_p_Items["CALLAZA_LTVN"].CALLAZA_p_SboItem.Visible = Vysledok;
                    CALLAZA_p_Items["CALLAZA_OTVT"].CALLAZA_p_SboItem.Visible = Vysledok;
                    CALLAZA_p_Items["CALLAZA_OTVE"].CALLAZA_p_SboItem.Visible = Vysledok;
                    break;
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Clears the shared report fields, then checks mandatory items. On success it fills the
        /// parameters and starts the worker. Otherwise it shows the message text that
        /// CALLAZA_m_TestMandatoryItems returned.
        /// </summary>
        private void CALLAZA_m_TlacVDM()
        {
            try
            {
                callaza_i_sNameRpt = "";
                callaza_i_sLocation = "";

                this.callaza_i_htParams = new Hashtable();

                // Called before the mandatory-item check, so it runs even when the check fails.
                CALLAZA_m_ModeUpdate();

                if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_i_sErrMsg) == true)
                {
                    Hashtable htParams = new Hashtable();
                    htParams.Add("Schema@", CALLAZA_p_AddOn.CALLAZA_p_SboCompany.CompanyDB);
                    htParams.Add("@CurrentSchema", CALLAZA_p_AddOn.CALLAZA_p_SboCompany.CompanyDB);
                    htParams.Add("@p_OutTTable", "");

                    // Example: From 1 and To 3 give "1-3"; From 5 and To 5 give "5". Two untouched
                    // period combos both stay "" and give "".
                    if (callaza_i_sObdobieOd != callaza_i_sObdobieDo)
                        htParams.Add("@p_AktMes", callaza_i_sObdobieOd + "-" + callaza_i_sObdobieDo);
                    else
                        htParams.Add("@p_AktMes", callaza_i_sObdobieOd);

                    htParams.Add("@p_AktRok", callaza_i_sAktualnyRok);
                    htParams.Add("@p_Stredisko", CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value);
                    htParams.Add("@p_Projekt", CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value);
                    htParams.Add("@p_Umiestnenie", CALLAZA_p_Items["CALLAZA_CKUM"].CALLAZA_p_Value);
                    htParams.Add("@p_ZodpOsoba", CALLAZA_p_Items["CALLAZA_CKOZ"].CALLAZA_p_Value);
                    htParams.Add("@p_PolozkaOS", CALLAZA_p_Items["CALLAZA_EPOS"].CALLAZA_p_Value);
                    htParams.Add("@p_KodProdukcie", CALLAZA_p_Items["CALLAZA_EKPOS"].CALLAZA_p_Value);
                    htParams.Add("@p_DruhMajetku", callaza_i_sTypM);
                    // These keys are always sent, with fixed empty values.
                    htParams.Add("@p_TriedaUcet", "");
                    htParams.Add("@p_OdpisovaSkupina", "");
                    htParams.Add("@p_DruhMajetkuHN", CALLAZA_p_Items["CALLAZA_CDRM"].CALLAZA_p_Value);
                    htParams.Add("@p_Triedenie", callaza_i_sOrder);
                    htParams.Add("@p_BezZostCenaVyradeneho", CALLAZA_p_Items["CALLAZA_HZCV"].CALLAZA_p_Value);
                    htParams.Add("@p_Pobocka", CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                    htParams.Add("@p_Referencia1", CALLAZA_p_Items["CALLAZA_ERF1"].CALLAZA_p_Value);
                    htParams.Add("@p_DruhStrediska", "");
                    htParams.Add("@p_PrvaUrovenStrediska", "");

                    // The key has no "@" prefix, unlike the query parameters; the prefix appears
                    // to separate query inputs from other report settings. CALLAZA_HPOL is set to
                    // "Y" on load.
                    htParams.Add("_ZobrazPolozky", CALLAZA_p_Items["CALLAZA_HPOL"].CALLAZA_p_Value);
                    htParams.Add("@Jazyk", CALLAZA_Lang.CALLAZA_p_MessagesLng);

                    // Example: not reduced with CALLAZA_OTVE chosen gives name "VykazDM_Nove_E"
                    // with location "VykazDM_Nove"; the reduced report uses the same text for
                    // both.
                    if (CALLAZA_p_ZredVyst == "Y")
                    {
                        callaza_i_sNameRpt = "VykazDMreduk_Nove";
                        callaza_i_sLocation = "VykazDMreduk_Nove";
                    }
                    else
                    {
                        callaza_i_sNameRpt = "VykazDM_Nove" + callaza_i_sTypVystupu;
                        callaza_i_sLocation = "VykazDM_Nove";
                    }

                    // Set before the thread starts, because CALLAZA_m_ThreadTlac reads these three
                    // fields rather than taking arguments.
                    callaza_i_htParams = htParams;

                    // The report is shown on its own STA thread, so this handler returns without
                    // waiting for it.
                    Thread t = new Thread(CALLAZA_m_ThreadTlac);
                    t.SetApartmentState(ApartmentState.STA);
                    t.Start();
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Exceptions are caught here and shown in a message box prefixed with the form and method
        /// name. An unhandled exception on a worker thread would end the process.
        /// </summary>
        private void CALLAZA_m_ThreadTlac()
        {
            try
            {
                CALLAZA_ReportView objCALLAZA_ReportView = new CALLAZA_ReportView(CALLAZA_p_AddOn);
                objCALLAZA_ReportView.CALLAZA_m_ShowReport(callaza_i_sNameRpt, callaza_i_sLocation, callaza_i_htParams);
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + ex.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// Always enables the cost-centre edit first. true restricts the list to Active = "Y";
        /// false only excludes rows with an empty OcrCode. Any failure is rethrown with the form
        /// and method name prefixed.
        /// </summary>
        private void CALLAZA_m_HandleStredisko(bool callaza_a_bActive)
        {
            try
            {
                CALLAZA_m_SwitchItemEnable("CALLAZA_EKST", true);
                if (callaza_a_bActive)
                {
                    CALLAZA_m_SetCFL_Item(this.CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode", BoConditionOperation.co_EQUAL, "Active", "Y");
                }
                else
                {
                    CALLAZA_m_SetCFL_Item(this.CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode", BoConditionOperation.co_NOT_EQUAL, "OcrCode", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleStredisko:: " + ex.Message);
            }
        }

        public void CALLAZA_m_Upravy()
        {
            if (callaza_i_sMenuUID == "CALLAZA_MJ_TlacVykazDM_nove")
            {
                callaza_i_sOrder = "";
            }
        }
    }
}
