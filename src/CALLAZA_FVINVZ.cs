/*
 * Drives a report form with three panes: it sets up combo boxes, choose-from-list lookups and
 * visibility from company settings when the form loads, then on the print button turns the current
 * pane and filter fields into a report name and a parameter table. The folder buttons pick the
 * pane, and the pane picks the report and its pane-specific parameters. The print path first runs
 * CALLAZA_m_NastavenieUctov to fill CALLAZA_ETU1, then CALLAZA_m_TlacVDM builds the parameters and
 * starts a separate thread. That thread reads the report name, location, parameters and output
 * suffix from instance fields that the UI handlers set earlier.
 */
using System;
using System.Collections;
using System.Data;
using System.Threading;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// CALLAZA-FVINVZ
    /// </summary>
    public class CALLAZA_FVINVZ : CALLAZA_Form
    {
        /// <summary>
        /// Kept so the properties below can reach the add-on's business layer and application
        /// objects.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Holds the last message to show: first the form text used as the description of blank
        /// combo entries, later the error text set by the account and mandatory-field checks.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// Report name and location are set by CALLAZA_m_TlacVDM and read by the print thread,
        /// which extends the name with suffixes.
        /// </summary>
        private string callaza_i_sNameRpt = "";
        private string callaza_i_sLocation = "";
        /// <summary>
        /// Replaced, not cleared, on each print, so a thread already holding the previous table
        /// keeps reading that one.
        /// </summary>
        private Hashtable callaza_i_htParams = new Hashtable();

        /// <summary>
        /// Set only by the CALLAZA_BKST button and exposed through CALLAZA_p_ItemKST.
        /// </summary>
        private string callaza_i_sItemKST = string.Empty;

        #region case & properties
        /// <summary>
        /// Output suffix, either empty for the CALLAZA_OTVT option or "_E" for CALLAZA_OTVE;
        /// appended last to the report name.
        /// </summary>
        private string callaza_i_sTypVystupu = "";
        #endregion

        #region SQL Statements
        /// <summary>
        /// Queries loaded once in the constructor from the add-on's SQL source file by index 1 to
        /// 6, so each field depends on its index.
        /// </summary>
        private string callaza_i_sDM_SelectCTUValidValuesDB = "";
        private string callaza_i_sDM_SelectAcctCodePreSegmentovane = "";
        private string callaza_i_sSelectZoznamPobociek = "";
        private string callaza_i_sSelectDruhStrediska = "";
        private string callaza_i_sSelectZoznamUmiestneni = "";
        private string callaza_i_sSelectZoznamZodpOsob = "";
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public CALLAZA_FVINVZ(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            //priprava
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // The index order must match the entries in the SQL source file; swapping two calls
            // would give a combo box or the account lookup the wrong statement.
            callaza_i_sDM_SelectCTUValidValuesDB = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sDM_SelectAcctCodePreSegmentovane = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
            callaza_i_sSelectZoznamPobociek = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
            callaza_i_sSelectDruhStrediska = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
            callaza_i_sSelectZoznamUmiestneni = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
            callaza_i_sSelectZoznamZodpOsob = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
        }

        #region properties
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }

        /// <summary>
        /// Reached through the add-on each time, so it reflects whatever business object the add-on
        /// currently holds.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        public string CALLAZA_p_ItemKST
        {
            get
            {
                return callaza_i_sItemKST;
            }
        }

        #endregion

        /// <summary>
        /// Runs once per form load and fixes the initial state that the print and event handlers
        /// depend on: combo lists, default selections, lookup filters and item visibility.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");

                ((Button)CALLAZA_p_Items["CALLAZA_BKST"].CALLAZA_p_SboButton).Image = CALLAZA_p_AddOn.CALLAZA_p_ImagesDirectoryPath + "CFL.bmp";

                // UseMltDims decides both the cost-centre lookup filter and the button: "N" gives
                // the filter on Active = "Y" with CALLAZA_BKST disabled, "Y" gives the same filter
                // with the button enabled, and any other value gives a lookup over every non-empty
                // OcrCode with the button disabled.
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

                // Each combo is filled from its query and then given an extra blank-value entry
                // described by the form text, so the user can leave the filter empty and the
                // report gets "".
                CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CKUM"].CALLAZA_p_SboComboBox, callaza_i_sSelectZoznamUmiestneni, false);
                CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CKOZ"].CALLAZA_p_SboComboBox, callaza_i_sSelectZoznamZodpOsob, false);
                ((ComboBox)CALLAZA_p_Items["CALLAZA_CKUM"].CALLAZA_p_SboComboBox).ValidValues.Add("", callaza_i_sErrMsg);
                ((ComboBox)CALLAZA_p_Items["CALLAZA_CKOZ"].CALLAZA_p_SboComboBox).ValidValues.Add("", callaza_i_sErrMsg);
                ((ComboBox)CALLAZA_p_Items["CALLAZA_CORD21"].CALLAZA_p_SboComboBox).Select("-", BoSearchKey.psk_ByValue);

                // Default is "Y"; the CALLAZA_OTVE option later forces the same value and locks
                // it.
                CALLAZA_p_Items["CALLAZA_HPOL"].CALLAZA_p_Value = "Y";

                // CALLAZA_CTU is the source field that CALLAZA_m_NastavenieUctov maps into
                // CALLAZA_ETU1 before printing.
                CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CTU"].CALLAZA_p_SboComboBox, callaza_i_sDM_SelectCTUValidValuesDB, true);
                ((ComboBox)CALLAZA_p_Items["CALLAZA_CTU"].CALLAZA_p_SboComboBox).ValidValues.Add("", callaza_i_sErrMsg);
                ((ComboBox)CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_SboComboBox).ValidValues.Add("", callaza_i_sErrMsg);

                // Project lookup lists every project whose PrjCode is not empty.
                CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EPRJ", "CALLAZA_EPRJ", "63", "PrjCode", BoConditionOperation.co_NOT_EQUAL, "PrjCode", "");

                // The branch label and combo are shown only when branches are enabled, and only
                // then is the combo filled from the branch query.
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

                ((ComboBox)CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox).ValidValues.Add("-1", callaza_i_sErrMsg);
                ((ComboBox)CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox).Select("-1", BoSearchKey.psk_ByValue);

                CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CDST"].CALLAZA_p_SboComboBox, callaza_i_sSelectDruhStrediska, false);
                ((ComboBox)CALLAZA_p_Items["CALLAZA_CDST"].CALLAZA_p_SboComboBox).ValidValues.Add("", callaza_i_sErrMsg);

                // Hidden until the sort combos choose "1" under multi-dimension mode; see the
                // combo-select handler.
                CALLAZA_p_Items["CALLAZA_HHUS"].CALLAZA_p_SboItem.Visible = false;

                // Puts the focus on the date field as the form opens.
                CALLAZA_p_Items["CALLAZA_EDAT"].CALLAZA_p_SboItem.Click(BoCellClickType.ct_Regular);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        //////////////////////////////////////LOADFORM////////////////////////////////////////////////

        protected override void CALLAZA_m_FormLoadEvent()
        {
            // Items are prepared before the base load event runs.
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        //////////////////////////////////////BUTTONS////////////////////////////////////////////////

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Folder buttons only switch panes here, and the pane chosen is what CALLAZA_m_TlacVDM
            // and the print thread later use to pick the report: CALLAZA_FDM gives 2, CALLAZA_FKM
            // gives 3 and CALLAZA_FDKM gives 1.
            switch (pVal.ItemUID)
            {
                case "CALLAZA_FDM":
                    CALLAZA_p_SboForm.PaneLevel = 2;
                    break;
                case "CALLAZA_FKM":
                    CALLAZA_p_SboForm.PaneLevel = 3;
                    break;
                case "CALLAZA_FDKM":
                    CALLAZA_p_SboForm.PaneLevel = 1;
                    break;
                case "CALLAZA_BT":
                    // Account resolution must succeed before printing, because the print reads
                    // CALLAZA_ETU1 that it fills.
                    if (CALLAZA_m_NastavenieUctov(out callaza_i_sErrMsg))
                    {
                        CALLAZA_m_TlacVDM();
                    }
                    else
                    {
                        // Shown instead of printing when the account mapping fails; the text comes
                        // from CALLAZA_m_NastavenieUctov.
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    }
                    break;
                case "CALLAZA_BPOS":
                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZMOS", this);
                    break;
                case "CALLAZA_BKST":
                    // Remembers the edit field paired with the button ("CALLAZA_BKST" becomes
                    // "CALLAZA_EKST") for the selection form opened next, which reads it through
                    // CALLAZA_p_ItemKST.
                    callaza_i_sItemKST = pVal.ItemUID.Replace("CALLAZA_B", "CALLAZA_E");
                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZSODIM", this, true);
                    break;
            }

            // BubbleEvent is assigned only by the base call, for every item, after the switch has
            // run.
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        //////////////////////////////////////OPTION BUTTONS////////////////////////////////////////////////

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // The two options set the suffix read by the print thread; text output leaves
                // CALLAZA_HPOL editable, while "_E" forces it to "Y" and disables it.
                case "CALLAZA_OTVT":
                    callaza_i_sTypVystupu = "";
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HPOL", true);
                    break;
                case "CALLAZA_OTVE":
                    callaza_i_sTypVystupu = "_E";
                    CALLAZA_p_Items["CALLAZA_HPOL"].CALLAZA_p_ValueConverted = "Y";
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HPOL", false);
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Copies the first selected row of a lookup into its edit field; the lookup ID is the same
        /// as the target item UID.
        /// </summary>
        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            IChooseFromListEvent oCFLEvento = ((IChooseFromListEvent)(pVal));
            string sCFL_ID;
            sCFL_ID = oCFLEvento.ChooseFromListUID;
            SAPbouiCOM.DataTable VystupValues = null;

            VystupValues = oCFLEvento.SelectedObjects;

            try
            {
                switch (sCFL_ID)
                {
                    case "CALLAZA_EKST":
                        // The null check skips the event when no selection table is supplied; any
                        // failure while reading the value is caught and ignored, leaving the field
                        // unchanged.
                        if (VystupValues != null)
                        {
                            try
                            {
                                // Only row 0 is used, so with several selected rows the first
                                // wins.
                                CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value = (VystupValues.GetValue("OcrCode", 0)).ToString();
                            }
                            catch { }
                        }
                        break;
                    case "CALLAZA_EPRJ":
                        if (VystupValues != null)
                        {
                            try
                            {
                                CALLAZA_p_Items[sCFL_ID].CALLAZA_p_Value = (VystupValues.GetValue("PrjCode", 0)).ToString();
                                // CALLAZA_m_ModeUpdate is called only when the event reports the
                                // form in OK mode.
                                if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                                {
                                    CALLAZA_m_ModeUpdate();
                                }
                            }
                            catch { }
                        }
                        break;
                }
            }
            catch
            { }

            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            string sUIDItem;
            sUIDItem = pVal.ItemUID;

            // Reacts only to the two sort combos, and reads both current values, so choosing "1"
            // in either one is enough.
            if (sUIDItem == "CALLAZA_CORD11" || sUIDItem == "CALLAZA_CORD21")
            {
                switch (CALLAZA_p_Bussiness.CALLAZA_m_GetOADM("UseMltDims"))
                {
                    case "Y":
                        // Example: with UseMltDims "Y" and CALLAZA_CORD11 = "1", the box is shown;
                        // when both combos move away from "1", it is reset to "N" and hidden, so a
                        // hidden box never sends "Y".
                        if (CALLAZA_p_Items["CALLAZA_CORD11"].CALLAZA_p_Value == "1" || CALLAZA_p_Items["CALLAZA_CORD21"].CALLAZA_p_Value == "1")
                        {
                            CALLAZA_p_Items["CALLAZA_HHUS"].CALLAZA_p_SboItem.Visible = true;
                        }
                        else
                        {
                            CALLAZA_p_Items["CALLAZA_HHUS"].CALLAZA_p_Value = "N";
                            CALLAZA_p_Items["CALLAZA_HHUS"].CALLAZA_p_SboItem.Visible = false;
                        }
                        break;
                    // With multi-dimension mode off, the box is always reset and hidden, whatever
                    // the sort values.
                    default:
                        CALLAZA_p_Items["CALLAZA_HHUS"].CALLAZA_p_Value = "N";
                        CALLAZA_p_Items["CALLAZA_HHUS"].CALLAZA_p_SboItem.Visible = false;
                        break;
                }
            }
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }


        //////////////////////////////////////Print////////////////////////////////////////////////

        private void CALLAZA_m_TlacVDM()
        {
            try
            {
                string sTriedenie;

                // Shared fields are reset first so that a failed or skipped build does not reuse
                // the previous print's name or parameters.
                callaza_i_sNameRpt = "";
                callaza_i_sLocation = "";

                callaza_i_htParams = new Hashtable();

                sTriedenie = "";

                CALLAZA_m_ModeUpdate();

                // The mandatory test writes its message into callaza_i_sErrMsg, which is then
                // shown if it fails.
                if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_i_sErrMsg))
                {
                    // Built locally and only assigned to the shared field once every parameter is
                    // added, just before the thread starts.
                    Hashtable htParams = new Hashtable();

                    // Panes 1 and 2 send year-based parameters, while pane 3 sends a date range.
                    // For any other pane value no report name is set and only the common
                    // parameters below are added.
                    switch (CALLAZA_p_SboForm.PaneLevel)
                    {
                        case 1:
                        case 2:
                            // Pane 2 gives "InventurnyZoznamDM" and pane 1 gives
                            // "InventurnyZoznamDKM"; the location is always the same as the name.
                            callaza_i_sNameRpt = (CALLAZA_p_SboForm.PaneLevel == 2 ? "InventurnyZoznamDM" : "InventurnyZoznamDKM");
                            callaza_i_sLocation = (CALLAZA_p_SboForm.PaneLevel == 2 ? "InventurnyZoznamDM" : "InventurnyZoznamDKM");

                            htParams.Add("@p_AktMes", "");
                            htParams.Add("@p_AktRok", CALLAZA_p_Items["CALLAZA_EDAT"].CALLAZA_p_ValueConverted);
                            htParams.Add("@p_PolozkaOS", CALLAZA_p_Items["CALLAZA_EPOS"].CALLAZA_p_Value);
                            htParams.Add("@p_KodProdukcie", CALLAZA_p_Items["CALLAZA_EKPOS"].CALLAZA_p_Value);
                            htParams.Add("@p_OdpisovaSkupina", CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_Value);
                            htParams.Add("@p_DruhMajetkuHN", "");
                            sTriedenie = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CORD11").ToString();
                            // The sort key joins both combos, with an empty first value replaced
                            // by "-". Example: CALLAZA_CORD11 = "" and CALLAZA_CORD21 = "1" give
                            // "-1", while "1" and "-" give "1-".
                            sTriedenie = (sTriedenie == "" ? "-" : sTriedenie) + CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CORD21").ToString();
                            htParams.Add("@p_BezZostCenaVyradeneho", "");
                            // Passed as "Y" or "N"; the thread separately uses the same add-on
                            // flag to choose the report name.
                            htParams.Add("_PodporaCK", CALLAZA_p_AddOn.CALLAZA_p_PodporaCK ? "Y" : "N");

                            break;
                        case 3:

                            callaza_i_sNameRpt = "InventurnyZoznamKM";
                            callaza_i_sLocation = "InventurnyZoznamKM";

                            htParams.Add("@p_DatumOD", "");
                            htParams.Add("@p_DatumDO", CALLAZA_p_Items["CALLAZA_EDAT"].CALLAZA_p_ValueConverted);
                            sTriedenie = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CORD11").ToString();
                            sTriedenie = (sTriedenie == "" ? "-" : sTriedenie) + CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CORD21").ToString();
                            break;
                    }

                    // Hashtable.Add throws on a duplicate key, so these common keys must stay
                    // distinct from the pane-specific ones added above.
                    htParams.Add("_ZobrazPolozky", CALLAZA_p_Items["CALLAZA_HPOL"].CALLAZA_p_Value);
                    htParams.Add("@p_Stredisko", CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value);
                    htParams.Add("@p_Projekt", CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value);
                    htParams.Add("@p_Umiestnenie", CALLAZA_p_Items["CALLAZA_CKUM"].CALLAZA_p_Value);
                    htParams.Add("@p_ZodpOsoba", CALLAZA_p_Items["CALLAZA_CKOZ"].CALLAZA_p_Value);
                    htParams.Add("@p_DruhMajetku", "2");
                    htParams.Add("@p_Triedenie", sTriedenie);
                    // CALLAZA_ETU1 holds the account resolved by CALLAZA_m_NastavenieUctov just
                    // before this method ran.
                    htParams.Add("@p_TriedaUcet", CALLAZA_p_Items["CALLAZA_ETU1"].CALLAZA_p_Value);
                    htParams.Add("@p_Pobocka", CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                    htParams.Add("@p_DruhStrediska", CALLAZA_p_Items["CALLAZA_CDST"].CALLAZA_p_Value);
                    htParams.Add("@p_Referencia1", CALLAZA_p_Items["CALLAZA_ERF1"].CALLAZA_p_Value);
                    htParams.Add("@p_PrvaUrovenStrediska", CALLAZA_p_Items["CALLAZA_HHUS"].CALLAZA_p_Value);
                    htParams.Add("@Jazyk", CALLAZA_Lang.CALLAZA_p_MessagesLng);

                    callaza_i_htParams = htParams;

                    // The thread runs in a single-threaded apartment, as COM-based UI components
                    // need, and the handler returns without waiting for the report.
                    Thread oThread = new Thread(CALLAZA_m_ThreadTlac);
                    oThread.SetApartmentState(ApartmentState.STA);
                    oThread.Start();
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs on the print thread and reads the shared fields set by CALLAZA_m_TlacVDM; a second
        /// print started before this runs can overwrite them. Errors are shown in a message box
        /// because nothing on this thread can catch a rethrow.
        /// </summary>
        private void CALLAZA_m_ThreadTlac()
        {
            try
            {
                CALLAZA_ReportView reportFZoznM = new CALLAZA_ReportView(CALLAZA_p_AddOn);

                // Precedence is (support flag and pane not 1 and suffix empty) or pane 3, and true
                // adds nothing while false adds "_bezCK"; the output suffix comes last. Examples:
                // pane 2 with support and text output gives "InventurnyZoznamDM", pane 2 with "_E"
                // gives "InventurnyZoznamDM_bezCK_E", pane 3 with "_E" gives
                // "InventurnyZoznamKM_E", and pane 1 always gets "_bezCK".
                callaza_i_sNameRpt = callaza_i_sNameRpt + (CALLAZA_p_AddOn.CALLAZA_p_PodporaCK && CALLAZA_p_SboForm.PaneLevel != 1 && callaza_i_sTypVystupu == "" || CALLAZA_p_SboForm.PaneLevel == 3 ? "" : "_bezCK") + callaza_i_sTypVystupu;
                // The location stays unsuffixed while the name changes.
                reportFZoznM.CALLAZA_m_ShowReport(callaza_i_sNameRpt, callaza_i_sLocation, callaza_i_htParams);
            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + ex.Message);
            }
        }

        /// <summary>
        /// CALLAZA_EKST is enabled in both cases; only the lookup condition differs, either Active
        /// equal to "Y" or any non-empty OcrCode.
        /// </summary>
        private void CALLAZA_m_HandleStredisko(bool callaza_a_bActive)
        {
            try
            {
                CALLAZA_m_SwitchItemEnable("CALLAZA_EKST", true);

                if (callaza_a_bActive)
                {
                    CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode", BoConditionOperation.co_EQUAL, "Active", "Y");
                }
                else
                {
                    CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode", BoConditionOperation.co_NOT_EQUAL, "OcrCode", "");
                }
            }
            catch (Exception ex)
            {
                // Rethrown with the form and method name in front of the message; only the message
                // text of the original exception is kept.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleStredisko:: " + ex.Message);
            }
        }


        /// <summary>
        /// Copies each source field into its target field, through a database lookup when account
        /// segmentation is on. It returns true only when every target is filled, and otherwise
        /// returns false with a message in the out parameter; exceptions are turned into that
        /// message rather than thrown.
        /// </summary>
        private bool CALLAZA_m_NastavenieUctov(out string callaza_a_sErrorMessage)
        {
            bool bProcessEnd = false;
            callaza_a_sErrorMessage = "";

            // Each row pairs a target item with its source item. Length / 2 gives the row count,
            // so with the single pair shown the loops run once, for i = 0.
            string[,] CALLAZA_sItemUID = { { "CALLAZA_ETU1", "CALLAZA_CTU" } };
            Hashtable CALLAZA_hUsedGLAccountsToBePopulated = new Hashtable();

            try
            {
                for (int i = 0; i < (CALLAZA_sItemUID.Length / 2); i++)
                {
                    // Targets are cleared first, so on failure CALLAZA_ETU1 stays empty rather
                    // than keeping an old account.
                    CALLAZA_p_Items[CALLAZA_sItemUID[i, 0]].CALLAZA_p_Value = "";
                    // A duplicate source UID would make Add throw, and the catch below turns that
                    // into a false result.
                    CALLAZA_hUsedGLAccountsToBePopulated.Add(CALLAZA_sItemUID[i, 1], "");
                }

                if (CALLAZA_hUsedGLAccountsToBePopulated.Count > 0)
                {
                    if (CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation)
                    {
                        // The separator placeholder is replaced in the stored field itself, so
                        // later calls find it already substituted.
                        callaza_i_sDM_SelectAcctCodePreSegmentovane = callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ActSep", CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator);

                        string sSQLAll = "";
                        string sSQL = "";
                        string sSQLUnion = "";

                        for (int i = 0; i < (CALLAZA_sItemUID.Length / 2); i++)
                        {
                            if (CALLAZA_hUsedGLAccountsToBePopulated.ContainsKey(CALLAZA_sItemUID[i, 1]))
                            {
                                // Single quotes are doubled so that the value can sit inside a SQL
                                // string literal, and a null value becomes "". The first query
                                // gets no prefix, and each later one is prefixed with " UNION ".
                                sSQL = sSQLUnion + callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ItemINValue", (CALLAZA_p_Items[CALLAZA_sItemUID[i, 1]].CALLAZA_p_Value ?? "").Replace("'", "''"));
                                // Each query part labels its rows with the target UID, which the
                                // Select below uses to route each AcctCode back to its field.
                                sSQL = sSQL.Replace("callaza_ItemUIDOut", CALLAZA_sItemUID[i, 0]);
                                sSQLAll += sSQL;
                                sSQLUnion = " UNION ";
                            }
                        }

                        System.Data.DataTable dtUcty;
                        dtUcty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSQLAll);
                        if (dtUcty != null)
                        {
                            // The row count must equal the number of pairs; no match, or several
                            // matches for one value, leaves the targets empty and returns the
                            // language-specific error.
                            if (dtUcty.Rows.Count == CALLAZA_hUsedGLAccountsToBePopulated.Count)
                            {
                                for (int i = 0; i < (CALLAZA_sItemUID.Length / 2); i++)
                                {
                                    if (CALLAZA_hUsedGLAccountsToBePopulated.ContainsKey(CALLAZA_sItemUID[i, 1]))
                                    {
                                        // Takes the first row labelled with this target UID.
                                        CALLAZA_p_Items[CALLAZA_sItemUID[i, 0]].CALLAZA_p_Value = dtUcty.Select("ItemUID='" + CALLAZA_sItemUID[i, 0] + "'")[0]["AcctCode"].ToString();
                                    }
                                }
                                bProcessEnd = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
                            }
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
                        }
                    }
                    else
                    {
                        // Without segmentation no query runs and the source value is used as the
                        // account directly.
                        for (int i = 0; i < (CALLAZA_sItemUID.Length / 2); i++)
                        {
                            CALLAZA_p_Items[CALLAZA_sItemUID[i, 0]].CALLAZA_p_Value = CALLAZA_p_Items[CALLAZA_sItemUID[i, 1]].CALLAZA_p_Value;
                        }
                        bProcessEnd = true;
                    }
                }
                else
                {
                    // An empty pair table counts as success with nothing to fill.
                    bProcessEnd = true;
                }
            }
            catch (Exception ex)
            {
                // On an exception the result stays false, and any target already cleared or filled
                // keeps that state.
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_NastavenieUctov: " + ex.Message;
            }

            return bProcessEnd;
        }

    }
}
